using Zalvazo.RATPro;
using RATProS.ViewModels.Settings;
using RATProS.PMW3310;
using Zalvazo.WPF_ControlLib.MVVM;

namespace RATProS.ViewModels {
	public class CommonSettingsViewModel : ViewModelBase {
		readonly ProfiledDeviceHardwareService m_hardwareService;
		SensorSettings m_sensorSettings;

		/// <summary>
		/// The default constructor supplies a new hardware service.
		/// </summary>
		public CommonSettingsViewModel()
			: this(new ProfiledDeviceHardwareService()) {
		}

		public CommonSettingsViewModel(
			ProfiledDeviceHardwareService hardwareService) {
			m_hardwareService = hardwareService;

			// -- commands -- //
			ResetMouseCommand = new DelegateCommand((a) => Command_ResetMouse(),
				null);

			// Opens the operating system's mouse settings through the main.cpl control panel
			// applet.
			WindowsSettingsCommand = new DelegateCommand(
				(a) => System.Diagnostics.Process.Start("main.cpl"),
				null);

			// -- settings view model -- //
			LiftHeightSetting = new LiftOffHeightViewModel();
			RotaxSettingViewModel = new RotaxViewModel();
		}

		public LiftOffHeightViewModel LiftHeightSetting { get; private set; }

		public RotaxViewModel RotaxSettingViewModel { get; private set; }

		public DelegateCommand ResetMouseCommand { get; private set; }

		public DelegateCommand WindowsSettingsCommand { get; private set; }

		public void Initialize() {
			m_sensorSettings = (SensorSettings)RatProSInterface.Instance.GetSensorSettings();
		}

		public void Uninitialize() {
		}

		/// <summary>
		/// Puts Rotax back to 0 and lift-off detection back to automatic on the connected mouse,
		/// keeping its height; the settings' events refresh both pages. Without a mouse it does
		/// nothing.
		/// </summary>
		void Command_ResetMouse() {
			var device = m_hardwareService.Device;
			if (device == null) {
				return;
			}

			double liftHeight;
			bool isCalibrated;
			m_sensorSettings.GetLiftHeight(device, out liftHeight, out isCalibrated);
			m_sensorSettings.SetLiftHeight(device, liftHeight, false);
			m_sensorSettings.SetRotaxValue(device, 0);
		}
	}
}
