// Stand-in for the host's events and localized strings (the vendor's profile editor): the
// language-changed event that the host raises, and the English strings that the plug-in shows.
using System;

namespace Zalvazo.CustomArgs
{
    public class NoArgs
    {
    }
}

namespace Zalvazo.ProfileEvents
{
    public static class EventsInstance
    {
        public static HostEvents Events { get; } = new HostEvents();
    }

    public class HostEvents
    {
        public HostEvent<Zalvazo.CustomArgs.NoArgs> LanguageChanged { get; } = new HostEvent<Zalvazo.CustomArgs.NoArgs>();
    }

    public class HostEvent<T>
    {
        private Action<T> m_handlers;

        public void Register(Action<T> handler)
        {
            m_handlers += handler;
        }

        public void Unregister(Action<T> handler)
        {
            m_handlers -= handler;
        }

        /// <summary>
        /// Called by the host when the event happens.
        /// </summary>
        public void Raise(T args)
        {
            Action<T> handlers = m_handlers;
            if (handlers != null)
                handlers(args);
        }
    }
}

namespace Pr0fileEditorForms
{
    public static class Localize
    {
        public static string AngleSnap { get { return "Angle snap"; } }
        public static string Apply { get { return "Apply"; } }
        public static string DpiCycle { get { return "DPI cycle"; } }
        public static string DpiCycleButton { get { return "DPI cycle button"; } }
        public static string DpiDown { get { return "DPI down"; } }
        public static string DpiSwitch { get { return "DPI switch"; } }
        public static string DpiSwitch_Description { get { return "Choose the buttons that cycle the DPI modes or step them up and down."; } }
        public static string DpiUp { get { return "DPI up"; } }
        public static string LiftHeight { get { return "Lift-off height"; } }
        public static string LiftHeight_PMW3310_Description { get { return "Set the height at which the sensor stops tracking, or let it detect the surface automatically."; } }
        public static string MouseResponseDpi { get { return "DPI"; } }
        public static string PollRate { get { return "Poll rate"; } }
        public static string PrecisionAim { get { return "Precision aim"; } }
        public static string PrecisionAimButton { get { return "Precision aim button"; } }
        public static string PrecisionAimDpi_Description { get { return "Choose the button that holds the precision aim DPI while pressed."; } }
        public static string Reset { get { return "Reset"; } }
        public static string ResetMouse { get { return "Reset mouse"; } }
        public static string ResetProfile { get { return "Reset profile"; } }
        public static string ResetToDefaults { get { return "Reset to defaults"; } }
        public static string ResetToFactoryDefaults { get { return "Reset to factory defaults"; } }
        public static string ResetToFactoryDefaults_Description { get { return "All settings return to their factory values. Continue?"; } }
        public static string Rotax { get { return "Rotax"; } }
        public static string Rotax_Description { get { return "Rotate the sensor's axes to match the way you hold the mouse."; } }
        public static string Unselected { get { return "Unassigned"; } }
        public static string WindowsMouseSettings { get { return "Windows mouse settings"; } }
    }
}
