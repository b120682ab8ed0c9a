using System;
using System.Windows;
using Zalvazo.Devices;
using Zalvazo.RATPro;
using SettingsPage = RATProS.Pages.Settings.Settings;

namespace RATProS.Example
{
    /// <summary>
    /// The host's part: shows the plug-in's Settings page in a window, starts it, and reports a
    /// stand-in mouse with the PMW3310 sensor, as the vendor's profile editor would.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application application = new Application();
            SettingsPage page = new SettingsPage();
            Window window = new Window { Title = "Mouse settings", Width = 800, Height = 600, Content = page };

            page.Initialize();
            page.ApplyLocalization();
            RatProSInterface.Instance.UpdateProfileDevice(new ProfileDevice(), RatProInterface.SupportedSensors.PIXART_PMW3310);

            application.Run(window);
        }
    }
}
