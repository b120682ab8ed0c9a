/*
 * Tests for the plug-in's shared RatProSInterface instance and its view models. Each test starts
 * with no mouse attached and the settings reset, and attaches a new ProfileDevice for a PMW3310
 * only when it needs one. It then changes button assignments on the shared SensorSettings and
 * reads back the feature reports the plug-in wrote to that device. A save is confirmed by two
 * checks: report 0x01 must match the single packet from ToFeatureBlock, and the save report must
 * be present. Dispose detaches the mouse again so the next test in the collection starts clean.
 */
using System;
using System.Linq;
using RATProS;
using RATProS.Controller;
using RATProS.PMW3310;
using RATProS.ViewModels;
using Xunit;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Devices;
using Zalvazo.RATPro;

namespace Tests
{
    /// <summary>
    /// These share RatProSInterface.Instance, so they run one at a time, each from no mouse.
    /// </summary>
    [Collection("RatProSInterface")]
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// This field is set before the constructor runs, so it holds the instance's settings
        /// object and not a copy made after the reset. The first test asserts that
        /// GetSensorSettings for PMW3310 returns this same object, so a change made here is a
        /// change to what the plug-in saves.
        /// </summary>
        private readonly SensorSettings m_settings = (SensorSettings)RatProSInterface.Instance.GetSensorSettings();

        public PluginTests()
        {
            // Detaching and then resetting gives every test the same starting point, whatever the
            // previous test left attached or assigned. The reset runs with no device attached, so
            // it cannot write to a mouse.
            RatProSInterface.Instance.UpdateProfileDevice(null, RatProInterface.SupportedSensors.PIXART_PMW3310);
            RatProSInterface.Instance.InvokeResetSettings();
        }

        public void Dispose()
        {
            // Without this, a device attached by one test would still receive writes triggered by
            // the next test.
            RatProSInterface.Instance.UpdateProfileDevice(null, RatProInterface.SupportedSensors.PIXART_PMW3310);
        }

        /// <summary>
        /// The returned device is what the test reads back through GetFeature. Attaching a device
        /// also raises ProfileDeviceUpdated and enables the view-model commands.
        /// </summary>
        private ProfileDevice Connect()
        {
            ProfileDevice device = new ProfileDevice();
            RatProSInterface.Instance.UpdateProfileDevice(device, RatProInterface.SupportedSensors.PIXART_PMW3310);
            return device;
        }

        /// <summary>
        /// Single throws if ToFeatureBlock ever yields more than one packet. The second check
        /// expects the two bytes that SendSaveToDevice writes.
        /// </summary>
        private void AssertSaved(ProfileDevice device)
        {
            Assert.Equal(m_settings.ToFeatureBlock().Single(), device.GetFeature(0x01));
            Assert.Equal(new byte[] { RatProInterface.SAVE_REPORT_ID, 0x01 }, device.GetFeature(RatProInterface.SAVE_REPORT_ID));
        }

        [Fact]
        public void DeviceArrivalAndRemoval_RaiseTheUpdate()
        {
            // The handler is attached after the constructor's own detach, so that call is not
            // counted.
            int updates = 0;
            EventHandler counter = (sender, e) => updates++;
            RatProSInterface.Instance.ProfileDeviceUpdated += counter;

            ProfileDevice device = Connect();
            Assert.Same(device, RatProSInterface.Instance.ProfileDevice);
            Assert.Equal(RatProInterface.SupportedSensors.PIXART_PMW3310, RatProSInterface.Instance.Sensor);
            Assert.Same(m_settings, RatProSInterface.Instance.GetSensorSettings(RatProInterface.SupportedSensors.PIXART_PMW3310));

            // Expected count: one update for the attach and one for this detach, 2 in all. The
            // handler is removed only after this call so that the second update is counted.
            RatProSInterface.Instance.UpdateProfileDevice(null, RatProInterface.SupportedSensors.PIXART_PMW3310);
            RatProSInterface.Instance.ProfileDeviceUpdated -= counter;
            Assert.Null(RatProSInterface.Instance.ProfileDevice);
            Assert.Equal(2, updates);
        }

        [Fact]
        public void SaveProfile_WritesTheFeatureBlockAndTheSaveReport()
        {
            ProfileDevice device = Connect();
            // The precision-aim button now takes DPI up and gives up precision aim. In the block,
            // byte 5 is the button of the second (button, feature) pair, after the three header
            // bytes and the first pair.
            m_settings.DpiUpButtonId = ButtonId.PrecisionAimButton;

            RatProSInterface.Instance.InvokeSaveProfile();

            AssertSaved(device);
            Assert.Equal((byte)ButtonId.PrecisionAimButton, device.GetFeature(0x01)[5]);
        }

        [Fact]
        public void ResetSettings_PutsTheDefaultsBackWithoutWriting()
        {
            ProfileDevice device = Connect();
            m_settings.DpiCycleButtonId = ButtonId.UnSelected;

            RatProSInterface.Instance.InvokeResetSettings();

            Assert.Equal(ButtonId.DpiCycleButton, m_settings.DpiCycleButtonId);
            // A save writes 0x01 at this index, so 0 here shows the reset sent no save to the
            // mouse.
            Assert.Equal(0, device.GetFeature(RatProInterface.SAVE_REPORT_ID)[1]);
        }

        [Fact]
        public void FactoryReset_WritesTheDefaultsOnlyToAConnectedMouse()
        {
            // With no device attached, a factory reset still restores the defaults in memory. Only
            // the second call, with a mouse attached, is expected to write and save.
            m_settings.PrecisionAimButtonId = ButtonId.UnSelected;
            RatProSInterface.Instance.ResetToFactoryDefaults();
            Assert.Equal(ButtonId.PrecisionAimButton, m_settings.PrecisionAimButtonId);

            ProfileDevice device = Connect();
            m_settings.PrecisionAimButtonId = ButtonId.UnSelected;
            RatProSInterface.Instance.ResetToFactoryDefaults();

            Assert.Equal(ButtonId.PrecisionAimButton, m_settings.PrecisionAimButtonId);
            AssertSaved(device);
        }

        [Fact]
        public void ProfileSettingsViewModel_CommandsNeedAMouseAndApplySaves()
        {
            ProfileSettingsViewModel viewModel = new ProfileSettingsViewModel();
            int changes = 0;
            // Counts re-evaluations of ApplyCommand. Attaching the mouse must raise the event
            // exactly once.
            viewModel.ApplyCommand.CanExecuteChanged += (sender, e) => changes++;
            Assert.False(viewModel.ApplyCommand.CanExecute(null));
            Assert.False(viewModel.ResetProfile.CanExecute(null));
            Assert.False(viewModel.ResetToFactoryCommand.CanExecute(null));

            ProfileDevice device = Connect();
            Assert.Equal(1, changes);
            Assert.True(viewModel.IsDeviceAvailable);
            Assert.True(viewModel.ApplyCommand.CanExecute(null));
            Assert.True(viewModel.ResetToFactoryCommand.CanExecute(null));

            m_settings.DpiDownButtonId = ButtonId.DpiCycleButton;
            // Cleared first so that the later assertion shows Apply itself made the explorer
            // visible.
            Mainstream.Instance.IsExplorerVisible = false;
            viewModel.ApplyCommand.Execute(null);
            AssertSaved(device);
            Assert.True(Mainstream.Instance.IsExplorerVisible);

            // The profile reset puts the DPI-down button back to UnSelected, its default.
            viewModel.ResetProfile.Execute(null);
            Assert.Equal(ButtonId.UnSelected, m_settings.DpiDownButtonId);
        }

        [Fact]
        public void CommonSettingsViewModel_ResetMousePutsRotaxAndLiftDetectionBack()
        {
            CommonSettingsViewModel viewModel = new CommonSettingsViewModel();
            viewModel.Initialize();
            // Run once with no mouse attached, so the test fails if ResetMouse throws without a
            // device.
            viewModel.ResetMouseCommand.Execute(null);

            ProfileDevice device = Connect();
            m_settings.SetLiftHeight(device, 0.4, true);
            m_settings.SetRotaxValue(device, 12);
            int rotaxUpdates = 0;
            EventHandler counter = (sender, e) => rotaxUpdates++;
            m_settings.RotaxUpdated += counter;

            // Expected result: calibration is switched off while the stored height of 0.4 stays,
            // rotax returns to 0, and RotaxUpdated is raised exactly once.
            viewModel.ResetMouseCommand.Execute(null);
            m_settings.RotaxUpdated -= counter;

            double height;
            bool calibrated;
            m_settings.GetLiftHeight(device, out height, out calibrated);
            Assert.False(calibrated);
            Assert.Equal(0.4, height, 6);
            Assert.Equal(0d, m_settings.GetRotaxValue(device));
            Assert.Equal(1, rotaxUpdates);
        }

        [Fact]
        public void SupportViewModel_LinksStartFromTheSupportAddress()
        {
            SupportViewModel viewModel = new SupportViewModel();
            // The base address is the contact link with its trailing "contact" removed. Substring
            // throws if that link is shorter than the suffix.
            string baseUrl = viewModel.ContactSupportUri.Substring(0, viewModel.ContactSupportUri.Length - "contact".Length);

            Assert.EndsWith("/", baseUrl);
            Assert.True(Uri.IsWellFormedUriString(baseUrl, UriKind.Absolute));
            // Each of the six links must be exactly the base address followed by its fixed suffix,
            // in this order.
            Assert.Equal(
                new[] { "progmanual", "qsg", "software", "profiles", "knowledgebase", "ticket" }.Select(s => baseUrl + s),
                new[] { viewModel.ProgManualUri, viewModel.QsgSupportUri, viewModel.SoftwareSupportUri, viewModel.ProfilesSupportUri, viewModel.KnowledgebaseSupportUri, viewModel.TicketSupportUri });
        }
    }
}
