using Zalvazo.RATPro;
using RATProS.ViewModels.Settings;
using RATProS.PMW3310;
using Zalvazo.WPF_ControlLib.MVVM;

namespace RATProS.ViewModels {
	public class CommonSettingsViewModel : ViewModelBase {
		/// <summary>
		/// The default constructor supplies a new hardware service.
		/// </summary>
		public CommonSettingsViewModel()
			: this(new ProfiledDeviceHardwareService()) {
		}

		public CommonSettingsViewModel(
			ProfiledDeviceHardwareService hardwareService) {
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
			SensorSettings ratProSensor = (SensorSettings)(RatProSInterface.Instance.GetSensorSettings());
		}

		public void Uninitialize() {
		}

		void Command_ResetMouse() {
		}
	}
}
