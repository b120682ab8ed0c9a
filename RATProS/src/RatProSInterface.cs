using System;

using Zalvazo.Devices;
using Zalvazo.RATPro;

namespace RATProS
{
    /// <summary>
    /// The plug-in's entry, called by the host: it holds the connected mouse and the settings of
    /// its sensor, and writes them to the mouse.
    /// </summary>
    public sealed class RatProSInterface
    {
        private static readonly RatProSInterface s_instance = new RatProSInterface();

        private readonly PMW3310.SensorSettings m_sensorSettings = new PMW3310.SensorSettings();

        private RatProSInterface()
        {
        }

        #region Properties

        public static RatProSInterface Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The connected mouse; null while none is.
        /// </summary>
        public ProfileDevice ProfileDevice { get; private set; }

        public RatProInterface.SupportedSensors Sensor { get; private set; }

        #endregion

        public event EventHandler ProfileDeviceUpdated;

        #region Public Methods

        /// <summary>
        /// Called by the host when a mouse arrives, or with null when it leaves.
        /// </summary>
        public void UpdateProfileDevice(ProfileDevice device, RatProInterface.SupportedSensors sensor)
        {
            ProfileDevice = device;
            Sensor = sensor;

            EventHandler handler = ProfileDeviceUpdated;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public SensorProfileSettings GetSensorSettings(RatProInterface.SupportedSensors sensor)
        {
            return m_sensorSettings;
        }

        public SensorProfileSettings GetSensorSettings()
        {
            return GetSensorSettings(Sensor);
        }

        /// <summary>
        /// Writes each packet of the settings' feature block to the mouse, then asks it to store them.
        /// </summary>
        public void InvokeSaveProfile()
        {
            foreach (byte[] packet in m_sensorSettings.ToFeatureBlock())
                ProfileDevice.SetFeature(packet);

            RatProInterface.SendSaveToDevice(ProfileDevice);
        }

        public void InvokeResetSettings()
        {
            m_sensorSettings.ResetToDefaults();
        }

        /// <summary>
        /// Puts the settings back to defaults and writes them to the mouse, when one is connected.
        /// </summary>
        public void ResetToFactoryDefaults()
        {
            InvokeResetSettings();

            if (ProfileDevice != null)
                InvokeSaveProfile();
        }

        #endregion
    }
}
