/*
 * A settings panel for the PMW3310 sensor's lift height. It reads and writes the value through the
 * shared SensorSettings object for that sensor. It also runs an on-device calibration when the
 * mode control changes to calibrated. The panel stays disabled until a profile device with the
 * PMW3310 sensor is reported, and Initialize must be called to hook the language, device, mode and
 * settings events that Uninitialize later removes. During calibration, a background thread sends
 * the calibrate command and then polls the device status once per second. Meanwhile, the UI thread
 * sits in a modal dialog that the thread closes or rewrites through the Dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Pr0fileEditorForms;

using Zalvazo.Branding.Mainstream;
using Zalvazo.CustomArgs;
using Zalvazo.Devices;
using Zalvazo.Devices.Sensors;
using Zalvazo.ProfileEvents;
using Zalvazo.RATPro;

using MessageBox = Zalvazo.Branding.Mainstream.MessageBox;
using Pmw3310Sensor = Zalvazo.Devices.Sensors.PMW3310;

namespace RATProS.PMW3310
{
    public partial class LiftHeight : UserControl
    {
        #region Public Methods

        public LiftHeight()
        {
            InitializeComponent();
            // Starts disabled so nothing is edited before Event_ProfileDeviceUpdated confirms a
            // matching device.
            IsEnabled = false;

            m_sensorSettings = (SensorSettings)RatProSInterface.Instance.GetSensorSettings(RatProInterface.SupportedSensors.PIXART_PMW3310);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ApplyLocalizationStrings();

            // A 0 to 1 range with 0.1 ticks gives eleven stops: 0, 0.1, …, 1.0 mm.
            w_liftHeight.Slider.Minimum = 0;
            w_liftHeight.Slider.Maximum = 1;
            w_liftHeight.Slider.MinimumText = 0.ToString() + " mm";
            w_liftHeight.Slider.MaximumText = 1.ToString() + " mm";
            w_liftHeight.Slider.TickFrequency = 0.1;
            w_liftHeight.DistanceMultiplier = SensorSettings.LIFT_HEIGHT_MULTIPLIER;
        }

        public void Initialize()
        {
            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            RatProSInterface.Instance.ProfileDeviceUpdated += Event_ProfileDeviceUpdated;
            w_liftHeight.ModeChange += Event_LiftHeight_ModeChange;
            m_sensorSettings.LiftHeightUpdated += Event_SensorSettings_LiftHeightUpdated;
        }

        public void Uninitialize()
        {
            EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
            RatProSInterface.Instance.ProfileDeviceUpdated -= Event_ProfileDeviceUpdated;
            w_liftHeight.ModeChange -= Event_LiftHeight_ModeChange;
            m_sensorSettings.LiftHeightUpdated -= Event_SensorSettings_LiftHeightUpdated;
        }

        #endregion

        #region Private Methods

        private ProfileDevice Device { get { return RatProSInterface.Instance.ProfileDevice; } }

        /// <summary>
        /// Apply is only offered in non-dynamic mode.
        /// </summary>
        private void UpdateUi()
        {
            if (w_liftHeight.IsDynamic)
            {
                w_apply.IsEnabled = false;
            }
            else
            {
                w_apply.IsEnabled = true;
            }
        }

        private void InitializeCalibrationDialog()
        {
            m_calibrationDialog.Title = "Calibrating sensor";
            m_calibrationDialog.Text = "The calibration process takes about 1 second.";
            m_calibrationDialog.CancelVisibility = Visibility.Visible;
            m_calibrationDialog.OkVisibility = Visibility.Collapsed;

            m_calibrationDialog.Visibility = Visibility.Collapsed;
            // The dialog is owned by the application's first window and centred on it.
            m_calibrationDialog.Owner = Application.Current.Windows[0];
            m_calibrationDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        private void ApplyLocalizationStrings()
        {
            w_apply.Content = Localize.Apply.ToUpper();

            w_description.Text = Localize.LiftHeight_PMW3310_Description;
        }


        private void LoadUiValues()
        {
            GetLiftHeight();

            UpdateUi();
        }

        /// <summary>
        /// Copies both the height and the calibrated flag from the settings object into the
        /// control.
        /// </summary>
        private void GetLiftHeight()
        {
            double liftHeight;
            bool isCalibrated;

            m_sensorSettings.GetLiftHeight(Device, out liftHeight, out isCalibrated);
            w_liftHeight.Value = liftHeight;
            w_liftHeight.IsCalibrated = isCalibrated;
        }

        private void SetLiftHeight()
        {
            m_sensorSettings.SetLiftHeight(Device, w_liftHeight.Value, w_liftHeight.IsCalibrated);
        }

        /// <summary>
        /// Reads the feature report with id 207. Byte 1 is kept as the lift detection value and
        /// byte 2 is returned as the status.
        /// </summary>
        private Pmw3310Sensor.LiftDetectionStatus GetStatus()
        {
            byte[] data = Device.GetFeature(207);

            m_settings.LiftDetectionValue = data[1];

            return (Pmw3310Sensor.LiftDetectionStatus)data[2];
        }

        /// <summary>
        /// Builds a buffer one byte longer than LiftDetectionSize, puts the report id 207 in byte 0
        /// and writes the command's firmware bytes from offset 1 onward.
        /// </summary>
        private void SendCommand(Pmw3310Sensor.LiftDetectionCommands command)
        {
            byte[] data = new byte[m_settings.LiftDetectionSize + 1];

            data[0] = 207;
            m_settings.SetLiftDetectionCommandFirmwareValues(ref data, 1, command);

            Device.SetFeature(data);
        }

        /// <summary>
        /// The polling thread is started before ShowDialog. ShowDialog blocks here until the dialog
        /// is closed, either by the thread on success or by the user, and only then is the cancel
        /// handler removed.
        /// </summary>
        private void StartCalibration()
        {
            m_calibrationDialog = new MessageBox();
            m_calibrationDialog.CancelClick += Event_CalibrationDialog_CancelClick;
            InitializeCalibrationDialog();

            new Thread(Thread_DetectCalibration).Start();
            m_calibrationDialog.ShowDialog();

            m_calibrationDialog.CancelClick -= Event_CalibrationDialog_CancelClick;
        }

        #endregion

        #region Events

        private void Event_LiftHeight_ModeChange(object sender, RoutedEventArgs e)
        {
            UpdateUi();
        }

        /// <summary>
        /// Background thread, so it will not keep the process alive. It exits when cancel is
        /// signalled, or when the status is anything other than Calibrating.
        /// </summary>
        private void Thread_DetectCalibration()
        {
            Thread.CurrentThread.Name = "Thread_DetectCalibration";
            Thread.CurrentThread.IsBackground = true;

            bool completed = false;
            SendCommand(Pmw3310Sensor.LiftDetectionCommands.Calibrate);

            while (!completed)
            {
                // WaitOne returns true as soon as the cancel event is set; on timeout it returns
                // false after 1000 ms and the status is polled.
                if (m_cancelCalibration.WaitOne(1000))
                {
                    return;
                }

                Pmw3310Sensor.LiftDetectionStatus status = GetStatus();
                switch (status)
                {
                    case Pmw3310Sensor.LiftDetectionStatus.On:
                        Dispatcher.Invoke(() => { m_calibrationDialog.Close(); });
                        completed = true;
                        break;

                    case Pmw3310Sensor.LiftDetectionStatus.CalibrationFailed:
                        Dispatcher.Invoke(delegate
                        {
                            m_calibrationDialog.Text = "Sensor calibration failed.";
                            m_calibrationDialog.OkVisibility = Visibility.Visible;
                            m_calibrationDialog.CancelVisibility = Visibility.Collapsed;
                        });
                        completed = true;
                        break;

                    // Still calibrating: keep looping.
                    case Pmw3310Sensor.LiftDetectionStatus.Calibrating:
                        break;
                    // Any unexpected status is shown in the dialog, and the sensor is put back
                    // into Auto mode and saved to the device, on the UI thread.
                    default:
                        Dispatcher.Invoke(delegate
                        {
                            m_calibrationDialog.Text = string.Format("Sensor calibration failed. {0}", status);
                            m_calibrationDialog.OkVisibility = Visibility.Visible;
                            m_calibrationDialog.CancelVisibility = Visibility.Collapsed;

                            SendCommand(Pmw3310Sensor.LiftDetectionCommands.Auto);
                            RatProInterface.SendSaveToDevice(Device);
                        });
                        completed = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Setting the event stops the polling thread at its next wait. The sensor is then returned
        /// to Auto mode and saved.
        /// </summary>
        private void Event_CalibrationDialog_CancelClick(object sender, RoutedEventArgs e)
        {
            m_cancelCalibration.Set();
            SendCommand(Pmw3310Sensor.LiftDetectionCommands.Auto);
            RatProInterface.SendSaveToDevice(Device);
        }

        private void Event_ProfileDeviceUpdated(object sender, EventArgs e)
        {
            // Disabled first, so any early return below leaves the panel disabled.
            IsEnabled = false;

            if (RatProSInterface.Instance.ProfileDevice == null) return;
            if (RatProSInterface.Instance.Sensor != RatProInterface.SupportedSensors.PIXART_PMW3310) return;

            IsEnabled = true;

            LoadUiValues();
        }

        private void Event_LanguageChanged(NoArgs args)
        {
            ApplyLocalizationStrings();
        }

        private void Event_Apply_Click(object sender, RoutedEventArgs e)
        {
            SetLiftHeight();
        }

        private void Event_SensorSettings_LiftHeightUpdated(object sender, EventArgs e)
        {
            GetLiftHeight();
        }

        /// <summary>
        /// If the control is calibrated, calibration is started; otherwise Auto mode is sent and
        /// saved straight away.
        /// </summary>
        private void Event_ModeChanged(object sender, RoutedEventArgs e)
        {
            if (w_liftHeight.IsCalibrated)
            {
                StartCalibration();
            }
            else
            {
                SendCommand(Pmw3310Sensor.LiftDetectionCommands.Auto);
                RatProInterface.SendSaveToDevice(Device);
            }
        }

        #endregion

        readonly Pmw3310Sensor m_settings = new Pmw3310Sensor();
        readonly AutoResetEvent m_cancelCalibration = new AutoResetEvent(false);
        SensorSettings m_sensorSettings;
        MessageBox m_calibrationDialog;
    }
}
