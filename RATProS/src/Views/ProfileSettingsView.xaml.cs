/*
 * Profile settings tab view whose tab headers and button captions come from Localize strings in
 * upper case. The text is set when the template is applied and again on each LanguageChanged
 * event, which the constructor registers for.
 */
using System.Windows;
using System.Windows.Controls;
using Pr0fileEditorForms;
using ProfileEvents = Zalvazo.ProfileEvents;

namespace RATProS.Views {
	public partial class ProfileSettingsView : UserControl {
		public ProfileSettingsView() {
			// Required to initialize variables
			InitializeComponent();
			ProfileEvents.EventsInstance.Events.LanguageChanged.Register(
				Event_LanguageChanged);
		}

		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			ApplyLocalization();
		}

		void ApplyLocalization() {
			w_dpiTab.Header = Localize.MouseResponseDpi.ToUpper();
			w_dpiSwitchTab.Header = Localize.DpiSwitch.ToUpper();
			w_pollRateTab.Header = Localize.PollRate.ToUpper();
			w_angleSnap.Header = Localize.AngleSnap.ToUpper();
			w_precisionAim.Header = Localize.PrecisionAim.ToUpper();
			w_apply.Content = Localize.Apply.ToUpper();
			w_resetProfile.Content = Localize.Reset.ToUpper();
			w_factoryDefaults.Content =
				Localize.ResetToFactoryDefaults.ToUpper();
		}

		/// <summary>
		/// Runs the same update, so a language switch renames tabs and buttons without rebuilding
		/// the view.
		/// </summary>
		void Event_LanguageChanged(Zalvazo.CustomArgs.NoArgs argument) {
			ApplyLocalization();
		}
	}
}
