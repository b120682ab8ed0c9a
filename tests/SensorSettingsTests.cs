/*
 * Tests for SensorSettings on its own, without the shared interface. They cover the default
 * assignments, the rule that each button holds one feature and each feature one button, and the
 * byte layout of the feature block. They also cover saving to and loading from an XML Profile
 * element, and writing lift height and rotax to a ProfileDevice and reading them back. Each test
 * builds its own settings object, so the tests share no state.
 */
using System;
using System.Linq;
using System.Xml;
using RATProS.Controller;
using RATProS.PMW3310;
using Xunit;
using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;

namespace Tests
{
    public class SensorSettingsTests
    {
        /// <summary>
        /// Builds a new document whose root is a Profile element, lets Serialize write into it, and
        /// returns that root. The tests then edit it or pass it to Deserialize.
        /// </summary>
        private static XmlElement Save(SensorSettings settings)
        {
            XmlDocument document = new XmlDocument();
            XmlElement profile = document.CreateElement("Profile");
            document.AppendChild(profile);
            settings.Serialize(document, profile);
            return profile;
        }

        [Fact]
        public void Defaults_AssignCycleAndPrecisionAimAndDpiModes()
        {
            // Each setting is scrambled first, so the asserts show ResetToDefaults restores it
            // rather than merely leaving it unchanged.
            SensorSettings settings = new SensorSettings();
            settings.DpiUpButtonId = ButtonId.DpiCycleButton;
            settings.SensorData.DpiValues.Clear();
            settings.PrecisionAim.Value = new DpiValue(3000);

            settings.ResetToDefaults();

            Assert.Equal(ButtonId.DpiCycleButton, settings.DpiCycleButtonId);
            Assert.Equal(ButtonId.UnSelected, settings.DpiUpButtonId);
            Assert.Equal(ButtonId.UnSelected, settings.DpiDownButtonId);
            Assert.Equal(ButtonId.PrecisionAimButton, settings.PrecisionAimButtonId);
            Assert.Equal(SensorSettings.DefaultDpiValues.Select(v => v.Dpi), settings.SensorData.DpiValues.Select(v => v.Dpi));
            Assert.Equal(SensorSettings.DefaultPrecisionAim.Dpi, settings.PrecisionAim.Value.Dpi);
            // Every default DPI value must lie between 50 and 5000 inclusive.
            Assert.All(SensorSettings.DefaultDpiValues, v => Assert.InRange(v.Dpi, 50u, 5000u));
        }

        [Fact]
        public void Assignments_KeepOneHolderPerFeatureAndUnSelectedOnlyClears()
        {
            SensorSettings settings = new SensorSettings();

            // The precision-aim button takes DPI cycle: it loses precision aim, and the cycle
            // button loses DPI cycle.
            settings.DpiCycleButtonId = ButtonId.PrecisionAimButton;
            Assert.Equal(ButtonId.PrecisionAimButton, settings.DpiCycleButtonId);
            Assert.Equal(ButtonId.UnSelected, settings.PrecisionAimButtonId);

            // Here DpiCycleButton already holds no feature. Assigning UnSelected afterwards only
            // empties DPI up and does not take DPI cycle away from the precision-aim button.
            settings.DpiUpButtonId = ButtonId.DpiCycleButton;
            settings.DpiUpButtonId = ButtonId.UnSelected;
            Assert.Equal(ButtonId.UnSelected, settings.DpiUpButtonId);
            Assert.Equal(ButtonId.PrecisionAimButton, settings.DpiCycleButtonId);
        }

        [Fact]
        public void FeatureBlock_HoldsEachButtonAndItsFeatureAfterTheHeader()
        {
            SensorSettings settings = new SensorSettings();
            settings.DpiDownButtonId = ButtonId.DpiCycleButton;

            // Assert.Single requires the block to be exactly one packet.
            byte[] packet = Assert.Single(settings.ToFeatureBlock());

            // Three header bytes come first, then one (button, feature) pair per button. With DPI
            // down on the cycle button, that button's pair carries DPIDown and the cycle feature
            // appears nowhere.
            Assert.Equal(new byte[] { 0x01, 0x06, 0x01,
                (byte)ButtonId.DpiCycleButton, (byte)FeatureMapping.Id.DPIDown,
                (byte)ButtonId.PrecisionAimButton, (byte)FeatureMapping.Id.PrecisionAim }, packet);
        }

        [Fact]
        public void Xml_SavesAndLoadsTheMapping()
        {
            SensorSettings saved = new SensorSettings();
            saved.DpiUpButtonId = ButtonId.PrecisionAimButton;
            XmlElement profile = Save(saved);

            SensorSettings loaded = new SensorSettings();
            // The fresh settings start from their defaults, so only a value actually read from the
            // file can produce the asserted DPI-up mapping.
            Assert.True(loaded.Deserialize(profile));

            Assert.Equal(ButtonId.PrecisionAimButton, loaded.DpiUpButtonId);
            Assert.Equal(ButtonId.DpiCycleButton, loaded.DpiCycleButtonId);
            Assert.Equal(ButtonId.UnSelected, loaded.PrecisionAimButtonId);
        }

        [Fact]
        public void Xml_ButtonsMissingFromTheFileComeBackEmpty()
        {
            XmlElement profile = Save(new SensorSettings());
            // Drops the first button entry under FeatureMapping. The DPI cycle button then loads
            // as UnSelected even though its default is DpiCycleButton, so a missing entry clears
            // the button rather than keeping its default.
            profile["FeatureMapping"].RemoveChild(profile["FeatureMapping"].FirstChild);

            SensorSettings loaded = new SensorSettings();
            Assert.True(loaded.Deserialize(profile));

            Assert.Equal(ButtonId.UnSelected, loaded.DpiCycleButtonId);
            Assert.Equal(ButtonId.PrecisionAimButton, loaded.PrecisionAimButtonId);
            // Skip(3) drops the header. The first pair now carries feature 0, while the second
            // still maps to PrecisionAim.
            Assert.Equal(new byte[] { 1, 0, 2, (byte)FeatureMapping.Id.PrecisionAim }, loaded.ToFeatureBlock().Single().Skip(3));
        }

        [Fact]
        public void Xml_WithoutAMappingLeavesTheAssignments()
        {
            XmlDocument document = new XmlDocument();
            XmlElement profile = document.CreateElement("Profile");
            // This Profile element has no FeatureMapping child. Deserialize returns false and
            // leaves the earlier DPI-up assignment and the precision-aim default untouched.
            SensorSettings loaded = new SensorSettings();
            loaded.DpiUpButtonId = ButtonId.DpiCycleButton;

            Assert.False(loaded.Deserialize(profile));

            Assert.Equal(ButtonId.DpiCycleButton, loaded.DpiUpButtonId);
            Assert.Equal(ButtonId.PrecisionAimButton, loaded.PrecisionAimButtonId);
        }

        [Fact]
        public void LiftHeightAndRotax_AreWrittenToTheMouseAndReadBack()
        {
            SensorSettings settings = new SensorSettings();
            ProfileDevice device = new ProfileDevice();
            object liftSender = null, rotaxSender = null;
            settings.LiftHeightUpdated += (sender, e) => liftSender = sender;
            settings.RotaxUpdated += (sender, e) => rotaxSender = sender;

            double height;
            bool calibrated;
            // A new device reads back as height 0 and not calibrated.
            settings.GetLiftHeight(device, out height, out calibrated);
            Assert.Equal(0d, height);
            Assert.False(calibrated);

            settings.SetLiftHeight(device, 0.7, true);
            settings.SetRotaxValue(device, -25);

            settings.GetLiftHeight(device, out height, out calibrated);
            // The height is compared to 6 decimal places, so rounding on the way to the mouse may
            // change it slightly. Both update events must come from the settings object itself.
            Assert.Equal(0.7, height, 6);
            Assert.True(calibrated);
            Assert.Equal(-25d, settings.GetRotaxValue(device));
            Assert.Same(settings, liftSender);
            Assert.Same(settings, rotaxSender);
        }
    }
}
