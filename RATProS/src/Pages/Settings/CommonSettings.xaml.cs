/*
 * Shows the mouse's own lift-off height and Rotax controls with their captions, and ties them to
 * the host's language changes and to a CommonSettingsViewModel held in DataContext. Initialize
 * subscribes to the language event and then starts both child controls and the view model, and
 * Uninitialize undoes the same steps in the same order.
 */
using System.Windows.Controls;
using Pr0fileEditorForms;
using RATProS.ViewModels;
using Zalvazo.CustomArgs;
using Zalvazo.ProfileEvents;

namespace RATProS.Pages.Settings
{
    /// <summary>
    /// Interaction logic for CommonSettings.xaml: the mouse's own settings, lift-off height and
    /// Rotax, which are not part of a profile.
    /// </summary>
    public partial class CommonSettings : UserControl
    {
        public CommonSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext must already hold a CommonSettingsViewModel when Initialize or Uninitialize
        /// runs; the cast throws on any other type, and a null DataContext fails at the view
        /// model's call.
        /// </summary>
        private CommonSettingsViewModel ViewModel
        {
            get { return (CommonSettingsViewModel)DataContext; }
        }

        public void ApplyLocalizationStrings()
        {
            w_liftHeightCaption.Text = Localize.LiftHeight.ToUpper();
            w_rotaxCaption.Text = Localize.Rotax.ToUpper();
            w_resetMouse.Content = Localize.ResetMouse.ToUpper();
            w_windowsSettings.Content = Localize.WindowsMouseSettings.ToUpper();
        }

        /// <summary>
        /// Pair each call with Uninitialize.
        /// </summary>
        public void Initialize()
        {
            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
            w_liftHeight.Initialize();
            w_rotax.Initialize();
            ViewModel.Initialize();
        }

        public void Uninitialize()
        {
            EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
            w_liftHeight.Uninitialize();
            w_rotax.Uninitialize();
            ViewModel.Uninitialize();
        }

        /// <summary>
        /// Runs on each LanguageChanged the host raises, so the captions follow a language switch
        /// made while the control is shown.
        /// </summary>
        private void Event_LanguageChanged(NoArgs args)
        {
            ApplyLocalizationStrings();
        }
    }
}
