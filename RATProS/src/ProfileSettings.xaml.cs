using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;
using Zalvazo.CustomArgs;
using Zalvazo.ProfileEvents;
using Zalvazo.Branding.Mainstream;
using Zalvazo.RATPro;
using RATProS.Components;

namespace RATProS
{
    /// <summary> 
    /// ProfileSettings
    /// </summary>
    public partial class ProfileSettings : UserControl
    {
        #region Properties
        /// <summary>
        /// Singleton instance of the Profile Settings control
        /// </summary>
        internal static ProfileSettings Instance
        {
            get
            {
                // Created lazily on first access. The constructor is public, so other instances
                // can still exist.
                if (instance == null)
                {
                    instance = new ProfileSettings();
                }

                return instance;
            }
        }

        /// <summary>
        /// Current Profile Device
        /// </summary>
        private Zalvazo.Devices.ProfileDevice ProfileDevice
        {
            get
            {
                return RatProSInterface.Instance.ProfileDevice;
            }
        }
        #endregion

        #region Private Members

        private static ProfileSettings instance;

        /// <summary>
        /// Constructor
        /// </summary>
        public ProfileSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Apply Control Localization strings
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Strings are set once the template is applied and again on each LanguageChanged
            // event.
            ApplyLocalizationStrings();
        }

        /// <summary>
        /// Apply Localization strings to the page
        /// </summary>
        public void ApplyLocalizationStrings()
        {
			w_pixart_PMW3310.ApplyLocalizationStrings();
			w_reset.Content = Pr0fileEditorForms.Localize.Reset.ToUpper();
			w_apply.Content = Pr0fileEditorForms.Localize.Apply.ToUpper();
        }

        /// <summary>
        /// Resets the page to default values
        /// </summary>
        public void ResetToDefaults()
        {
			// A direct cast, so a sensor-settings object of another type throws here instead of
			// yielding null.
			PMW3310.SensorSettings ss = (PMW3310.SensorSettings) RatProSInterface.Instance.GetSensorSettings(RatProInterface.SupportedSensors.PIXART_PMW3310);
            // This resets the sensor's settings object, not the page controls.
            ss.ResetToDefaults();
        }

        /// <summary>
        /// Pair each call with Uninitialize, which removes the same handler method.
        /// </summary>
        public void Initialize()
        {
            // attach signal handlers
            EventsInstance.Events.LanguageChanged.Register(Event_LanguageChanged);
         
        }

        public void Uninitialize()
        {
            // detach signal handlers
            EventsInstance.Events.LanguageChanged.Unregister(Event_LanguageChanged);
        }

        /// <summary>
        /// Un-assign duplicate button ComboBox entries to keep it unique
        /// </summary>
        /// <param name="controlList">Array of all button combobox on page</param>
        /// <param name="master">Master cb to use for assignment check</param>
        internal static void UnassignDuplicateFeatureAssignments(List<ButtonComboBox> controlList, ButtonComboBox master)
        {
            // quit if no master button specified
            if (master == null)
            {
                return;
            }

            // quit if master is unselected
            if (master.ButtonId == Controller.ButtonId.UnSelected)
            {
                // UnSelected is not an assignment, so any number of boxes may share it; stopping
                // here leaves them all untouched.
                return;
            }

            // for all combo boxes
            foreach (ButtonComboBox cb in controlList)
            {
                // if we are not looking at the master cb, and the button assignments coincide, then mark the entry as unselected
                if ((cb != master) && (master.ButtonId == cb.ButtonId))
                {
                    // Only other boxes are cleared and the master keeps its value. Matching is by
                    // reference, so e.g. if the master and two others hold the same ButtonId, both
                    // others become UnSelected.
                    cb.ButtonId = Controller.ButtonId.UnSelected;
                }
            }
        }

        /// <summary>
        /// This only changes explorer visibility and writes no sensor settings.
        /// </summary>
        private void Apply()
        {
            // force explorer to be permanently visible
            Mainstream.Instance.IsExplorerVisible = true;
        }

        /// <summary>
        /// Callback for LanguageChanged Events
        /// </summary>
        private void Event_LanguageChanged(NoArgs _args)
        {
            this.ApplyLocalizationStrings();
        }

        /// <summary>
        /// Callback for "Reset" Click Event
        /// </summary>
        private void Event_Reset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ResetToDefaults();
        }

        /// <summary>
        /// Callback for "Apply" Click Event
        /// </summary>
        private void Event_Apply_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Apply();
        }
        #endregion
    }
}
