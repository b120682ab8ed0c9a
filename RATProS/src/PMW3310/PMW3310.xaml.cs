/*
 * A WPF user control for editing profile settings of one sensor model. The constructor fetches
 * that sensor's settings object and binds each tab's control to its defaults and to references
 * into that object. It then registers with the settings object each tab content that implements
 * IProfileSetting, and keeps them in a local list. Apply saves five controls and then shows the
 * explorer, while Reset Profile calls Reset on them. The factory-defaults button is enabled only
 * while a profile device is present.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Zalvazo.RATPro;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Helpers;
using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;
using RATProS;
using RATProS.Controller;

namespace RATProS.PMW3310
{
    public partial class Settings : UserControl, ISensorProfile
    {
        /// <summary>
        /// Filled once by the constructor; ApplyLocalizationStrings and LoadFromSettings iterate
        /// it.
        /// </summary>
        private List<IProfileSetting> m_settingList = new List<IProfileSetting>();

        public Settings()
        {
            InitializeComponent();

            // The explicit cast throws InvalidCastException if the returned object is not a
            // SensorSettings.
            var settings = (SensorSettings)RatProSInterface.Instance.GetSensorSettings(SensorId);

            // Controls get their references here, before the loop below registers them with the
            // settings object.
            Initialize(settings);

            foreach (var tabItem in w_settingsTab.Items)
            {
                // Each item must be a TabItem or the cast throws; tabs whose content yields no
                // IProfileSetting are skipped.
                var iface = GeneralHelpers.FindInterface<IProfileSetting>(((TabItem)tabItem).Content as UIElement);
                if (iface != null)
                {
                    m_settingList.Add(iface);
                    settings.AddProfileSetting(iface);
                }
            }

            // The button's enabled state changes only when this event fires, so until then it
            // keeps the state set in markup.
            RatProSInterface.Instance.ProfileDeviceUpdated += Event_ProfileDeviceUpdated;
        }

        void Event_ProfileDeviceUpdated(object sender, EventArgs e)
        {
            if(RatProSInterface.Instance.ProfileDevice != null)
            {
                w_factoryDefaults.IsEnabled = true;
            }
            else
            {
                w_factoryDefaults.IsEnabled = false;
            }
        }

        public RatProInterface.SupportedSensors SensorId
        {
            get { return RatProInterface.SupportedSensors.PIXART_PMW3310; }
        }

        public override string ToString()
        {
            return ("Pixart PMW3310");
        }

        public void ApplyLocalizationStrings()
        {
            foreach (var setting in m_settingList)
            {
                setting.ApplyLocalizationStrings();
            }
            w_dpiTab.Header = Pr0fileEditorForms.Localize.MouseResponseDpi.ToUpper();
            w_dpiSwitchTab.Header = Pr0fileEditorForms.Localize.DpiSwitch.ToUpper();
            w_precisionAimTab.Header = Pr0fileEditorForms.Localize.PrecisionAim.ToUpper();
            w_pollRateTab.Header = Pr0fileEditorForms.Localize.PollRate.ToUpper();
            w_angleSnapTab.Header = Pr0fileEditorForms.Localize.AngleSnap.ToUpper();
            w_resetProfile.Content = Pr0fileEditorForms.Localize.ResetProfile.ToUpper();
            w_apply.Content = Pr0fileEditorForms.Localize.Apply.ToUpper();
            w_factoryDefaults.Content = Pr0fileEditorForms.Localize.ResetToFactoryDefaults.ToUpper();
        }

        /// <summary>
        /// Loads every registered setting control from the sensor settings again.
        /// </summary>
        public void LoadFromSettings()
        {
            foreach (var setting in m_settingList)
                setting.LoadFromSettings();
        }

        void Initialize(SensorSettings settings)
        {
            // Allowed DPI runs from 50 to 5000 in steps of 50, giving (5000 - 50) / 50 + 1 = 100
            // selectable values.
            w_dpi.Control.DpiMinimum = 50u;
            w_dpi.Control.DpiMaximum = 5000u;
            w_dpi.Control.DpiStep = 50u;
            w_dpi.Default = SensorSettings.DefaultDpiValues;
            w_dpi.SettingReference = settings.SensorData.DpiValues;

            // By default only the cycle action has a button; DPI up and down start unassigned.
            w_dpiButtons.DpiCycleDefault = ButtonId.DpiCycleButton;
            w_dpiButtons.DpiDownDefault = ButtonId.UnSelected;
            w_dpiButtons.DpiUpDefault = ButtonId.UnSelected;
            w_dpiButtons.SettingReference = settings.FeatureMap;

            w_precisionAim.DpiMinimum = 50u;
            w_precisionAim.DpiMaximum = 5000u;
            w_precisionAim.DpiStep = 50u;
            w_precisionAim.DefaultButtonId = ButtonId.PrecisionAimButton;
            w_precisionAim.SettingReference = settings.PrecisionAim;
            // Precision aim also holds the FeatureMap given to w_dpiButtons, so both controls work
            // on one map.
            w_precisionAim.FeatureMapReference = settings.FeatureMap;
            w_precisionAim.Default = SensorSettings.DefaultPrecisionAim;

            w_pollRate.Default = PollRate.Hz.Hz1000;
            w_pollRate.SettingReference = settings.SensorData.PollRate;

            w_angleSnap.Default = false;
            w_angleSnap.SettingReference = settings.SensorData.AngleSnap;
        }

        private void Event_ApplyClicked(object sender, RoutedEventArgs e)
        {
            // Saving names the five controls directly instead of going through m_settingList.
            w_dpi.SaveToSettings();
            w_dpiButtons.SaveToSettings();
            w_precisionAim.SaveToSettings();
            w_pollRate.SaveToSettings();
            w_angleSnap.SaveToSettings();

            // The explorer is shown only after all five saves have run.
            Mainstream.Instance.IsExplorerVisible = true;
        }

        private void Event_ResetProfileClicked(object sender, RoutedEventArgs e)
        {
            // Calls Reset on the same five controls that Apply saves, in the same order.
            w_dpi.Reset();
            w_dpiButtons.Reset();
            w_precisionAim.Reset();
            w_pollRate.Reset();
            w_angleSnap.Reset();
        }

        private void Event_FactoryResetClicked(object sender, RoutedEventArgs e)
        {
            // Factory reset goes through the interface; no control on this page is reset or
            // reloaded here.
            RatProSInterface.Instance.ResetToFactoryDefaults();
        }
    }
}
