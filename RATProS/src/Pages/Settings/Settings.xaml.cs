/*
 * Hosts the profile settings page and the common settings page, showing each only while its radio
 * button is checked. The Checked and Unchecked handlers toggle a page between Visible and
 * Collapsed. Localization, initialization and teardown calls are forwarded to both pages in turn,
 * profile first.
 */
using System.Windows;
using System.Windows.Controls;

namespace RATProS.Pages.Settings
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        public Settings()
        {
            InitializeComponent();
        }

        private void Event_ProfileSettingsRadioChecked(object sender, RoutedEventArgs e)
        {
		    // The radio handlers can fire while InitializeComponent is still parsing the markup,
		    // before the page field is assigned, so the null check skips that early call.
		    if (w_profileSettingsPage != null)
                w_profileSettingsPage.Visibility = Visibility.Visible;
        }

        private void Event_ProfileSettingsRadioUnchecked(object sender, RoutedEventArgs e)
        {
            if (w_profileSettingsPage != null)
                w_profileSettingsPage.Visibility = Visibility.Collapsed;
        }

        private void Event_CommonSettingsRadioButtonUnchecked(object sender, RoutedEventArgs e)
        {
            if (w_commonSettingsPage != null)
                w_commonSettingsPage.Visibility = Visibility.Collapsed;
        }

        private void Event_CommonSettingsRadioButtonChecked(object sender, RoutedEventArgs e)
        {
		    if (w_commonSettingsPage != null)
                w_commonSettingsPage.Visibility = Visibility.Visible;
        }

        public void ApplyLocalization()
        {
            // Assumes InitializeComponent has run, since these forwarding methods dereference both
            // page fields with no null check.
            w_profileSettingsPage.ApplyLocalizationStrings();
            w_commonSettingsPage.ApplyLocalizationStrings();
        }

        public void Initialize()
        {
            w_profileSettingsPage.Initialize();
            w_commonSettingsPage.Initialize();
        }

        /// <summary>
        /// Mirrors Initialize, forwarding to the same two pages in the same order.
        /// </summary>
        public void Uninitialize()
        {
            w_profileSettingsPage.Uninitialize();
            w_commonSettingsPage.Uninitialize();
        }
    }
}
