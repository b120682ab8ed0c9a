// Stand-in for the vendor's mouse library (assembly Zalvazo.RATPro): the sensors it supports,
// the save request to the mouse, and the DPI, poll rate and angle snap setting controls.
using System;
using System.Windows.Controls;
using Zalvazo.Branding.Mainstream;
using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;
using SensorAngleSnap = Zalvazo.Devices.Sensors.AngleSnap;
using SensorPollRate = Zalvazo.Devices.Sensors.PollRate;

namespace Zalvazo.RATPro
{
    public static class RatProInterface
    {
        /// <summary>
        /// The report that asks the mouse to store its current settings.
        /// </summary>
        public const byte SAVE_REPORT_ID = 0x0B;

        public enum SupportedSensors
        {
            PIXART_PMW3310
        }

        public static void SendSaveToDevice(ProfileDevice device)
        {
            device.SetFeature(new byte[] { SAVE_REPORT_ID, 0x01 });
        }
    }
}

namespace Zalvazo.RATPro.Components
{
    /// <summary>
    /// The DPI modes: one mode of Control per value.
    /// </summary>
    public class Dpi : ContentControl
    {
        private DpiValues m_settingReference;

        public Dpi()
        {
            Control = new DpiControl();
            Content = Control;
        }

        public DpiControl Control { get; private set; }

        public DpiValue[] Default { get; set; }

        public DpiValues SettingReference
        {
            get { return m_settingReference; }
            set
            {
                m_settingReference = value;
                Show(value.ToArray());
            }
        }

        public void SaveToSettings()
        {
            m_settingReference.Clear();
            for (int mode = 1; mode <= Control.DpiModes; mode++)
                m_settingReference.Add(Control.GetDpiValue(mode));
        }

        public void Reset()
        {
            Show(Default);
        }

        private void Show(DpiValue[] values)
        {
            Control.DpiModes = values.Length;
            for (int mode = 1; mode <= values.Length; mode++)
                Control.SetDpiValue(values[mode - 1], mode);
        }
    }

    public class PollRate : ComboBox
    {
        private SensorPollRate m_settingReference;

        public PollRate()
        {
            ItemsSource = Enum.GetValues(typeof(SensorPollRate.Hz));
        }

        public SensorPollRate.Hz Default { get; set; }

        public SensorPollRate SettingReference
        {
            get { return m_settingReference; }
            set
            {
                m_settingReference = value;
                SelectedItem = value.Value;
            }
        }

        public void SaveToSettings()
        {
            m_settingReference.Value = (SensorPollRate.Hz)SelectedItem;
        }

        public void Reset()
        {
            SelectedItem = Default;
        }
    }

    public class AngleSnap : CheckBox
    {
        private SensorAngleSnap m_settingReference;

        public bool Default { get; set; }

        public SensorAngleSnap SettingReference
        {
            get { return m_settingReference; }
            set
            {
                m_settingReference = value;
                IsChecked = value.Value;
            }
        }

        public void SaveToSettings()
        {
            m_settingReference.Value = IsChecked == true;
        }

        public void Reset()
        {
            IsChecked = Default;
        }
    }
}
