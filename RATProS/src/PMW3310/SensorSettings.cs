using System;
using System.Collections.Generic;
using System.Xml;

using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;

namespace RATProS.PMW3310
{
    /// <summary>
    /// The PMW3310's profile settings, and its lift-off height and Rotax, which live on the mouse.
    /// </summary>
    public class SensorSettings : SensorProfileSettings
    {
        /// <summary>
        /// Report: byte 1 the lift-off height in tenths of a millimetre, byte 2 non-zero when
        /// calibrated.
        /// </summary>
        public const byte LIFT_HEIGHT_REPORT_ID = 0xD0;

        /// <summary>
        /// Report: byte 1 the Rotax angle in degrees, signed.
        /// </summary>
        public const byte ROTAX_REPORT_ID = 0xD1;

        /// <summary>
        /// Lift-off height steps per millimetre.
        /// </summary>
        public const int LIFT_HEIGHT_MULTIPLIER = 10;

        public static readonly DpiValue[] DefaultDpiValues = new DpiValue[DPI_MODES] { new DpiValue(400), new DpiValue(800), new DpiValue(1600) };

        public static readonly DpiValue DefaultPrecisionAim = new DpiValue(200);

        private readonly List<IProfileSetting> m_profileSettings = new List<IProfileSetting>();

        public SensorSettings()
        {
            SensorData = new SensorData();
            PrecisionAim = new Zalvazo.Devices.Sensors.PrecisionAim();
            ResetToDefaults();
        }

        #region Properties

        public SensorData SensorData { get; private set; }

        public Zalvazo.Devices.Sensors.PrecisionAim PrecisionAim { get; private set; }

        #endregion

        public event EventHandler LiftHeightUpdated;

        public event EventHandler RotaxUpdated;

        #region Public Methods

        /// <summary>
        /// Keeps the control and loads it from these settings at once; it is loaded again after
        /// each Deserialize.
        /// </summary>
        internal void AddProfileSetting(IProfileSetting setting)
        {
            m_profileSettings.Add(setting);
            setting.LoadFromSettings();
        }

        public override void ResetToDefaults()
        {
            base.ResetToDefaults();
            CopyDpiValues(DefaultDpiValues, SensorData.DpiValues);
            PrecisionAim.Value = DefaultPrecisionAim.Clone();
        }

        public override bool Deserialize(XmlNode parent)
        {
            bool result = base.Deserialize(parent);
            foreach (IProfileSetting setting in m_profileSettings)
                setting.LoadFromSettings();
            return result;
        }

        public void GetLiftHeight(ProfileDevice device, out double liftHeight, out bool isCalibrated)
        {
            byte[] data = device.GetFeature(LIFT_HEIGHT_REPORT_ID);
            liftHeight = (double)data[1] / LIFT_HEIGHT_MULTIPLIER;
            isCalibrated = data[2] != 0;
        }

        public void SetLiftHeight(ProfileDevice device, double liftHeight, bool isCalibrated)
        {
            device.SetFeature(new byte[] { LIFT_HEIGHT_REPORT_ID, (byte)Math.Round(liftHeight * LIFT_HEIGHT_MULTIPLIER), (byte)(isCalibrated ? 1 : 0) });
            Raise(LiftHeightUpdated);
        }

        public double GetRotaxValue(ProfileDevice device)
        {
            return (sbyte)device.GetFeature(ROTAX_REPORT_ID)[1];
        }

        public void SetRotaxValue(ProfileDevice device, double degrees)
        {
            device.SetFeature(new byte[] { ROTAX_REPORT_ID, (byte)(sbyte)Math.Round(degrees) });
            Raise(RotaxUpdated);
        }

        #endregion

        #region Private Methods

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
    }
}
