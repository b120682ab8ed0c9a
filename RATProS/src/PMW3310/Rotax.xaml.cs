/*
 * A settings panel for the Rotax value of the PMW3310 sensor settings, shown on a slider limited
 * to -30 through 30. Values are read from and written to the shared SensorSettings object for the
 * current profile device. External changes arrive through RotaxUpdated, which is hooked in the
 * constructor and therefore stays subscribed for the control's lifetime. Initialize and
 * Uninitialize handle only the language and device events.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Pr0fileEditorForms;
using Zalvazo.CustomArgs;
using Zalvazo.Devices;
using Zalvazo.ProfileEvents;
using Zalvazo.RATPro;

namespace RATProS.PMW3310
{
    public partial class Rotax : UserControl
    {
        #region Public Methods

        public Rotax()
        {
            InitializeComponent();
            IsEnabled = false;

            // Settings
            m_sensorSettings = (SensorSettings)RatProSInterface.Instance.GetSensorSettings(RatProInterface.SupportedSensors.PIXART_PMW3310);
            // Subscribed here rather than in Initialize, so Uninitialize never removes it.
            m_sensorSettings.RotaxUpdated += Event_SensorSettings_RotaxUpdated;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ApplyLocalizationStrings();

            w_rotax.Minimum = -30;
            w_rotax.Maximum = 30;
            w_rotax.MinimumText = (-30d).ToString();
            w_rotax.MaximumText = 30d.ToString();
        }

        public void Initialize()
        {
            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            RatProSInterface.Instance.ProfileDeviceUpdated += Event_ProfileDeviceUpdated;
        }

        public void Uninitialize()
        {
            EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
            RatProSInterface.Instance.ProfileDeviceUpdated -= Event_ProfileDeviceUpdated;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only resets the slider to 0; nothing reaches the device until Apply or the apply button
        /// calls SetRotax.
        /// </summary>
        public void ResetToDefaults()
        {
            w_rotax.Value = 0;
        }

        public void Apply()
        {
            SetRotax();
        }

        #endregion

        #region Private Methods

        private ProfileDevice Device { get { return RatProSInterface.Instance.ProfileDevice; } }


        private void ApplyLocalizationStrings()
        {
            w_apply.Content = Localize.Apply.ToUpper();

            w_description.Text = Localize.Rotax_Description;
        }
        
        
        private void LoadUiValues()
        {
            GetRotax();
        }

        private void GetRotax()
        {
            w_rotax.Value = m_sensorSettings.GetRotaxValue(Device);
        }

        private void SetRotax()
        {
            m_sensorSettings.SetRotaxValue(Device, w_rotax.Value);
        }

        #endregion

        #region Events

        /// <summary>
        /// Notifications from a sender that is not a SensorSettings are ignored.
        /// </summary>
        private void Event_SensorSettings_RotaxUpdated(object sender, EventArgs e)
        {
            var ss = sender as SensorSettings;
            if (ss != null)
            {
                w_rotax.Value = ss.GetRotaxValue(Device);
            }
        }

        /// <summary>
        /// Unlike the lift height panel, any non-null profile device enables this panel; the sensor
        /// type is not checked.
        /// </summary>
        private void Event_ProfileDeviceUpdated(object sender, EventArgs e)
        {
            IsEnabled = false;

            if (RatProSInterface.Instance.ProfileDevice == null) return;

            IsEnabled = true;

            LoadUiValues();
        }

        private void Event_LanguageChanged(NoArgs args)
        {
            ApplyLocalizationStrings();
        }

        private void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            SetRotax();
        }

        #endregion

        SensorSettings m_sensorSettings;
    }
}
