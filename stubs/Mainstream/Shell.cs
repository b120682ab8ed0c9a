// Stand-in for the host program's shell and its WPF controls (the vendor's profile editor):
// plain controls that let the plug-in's pages run, with only the members that the plug-in calls.
using System;
using System.Windows;
using System.Windows.Controls;
using Zalvazo.Devices.Sensors;

namespace Zalvazo.Branding.Mainstream
{
    /// <summary>
    /// The host's main window state.
    /// </summary>
    public class Mainstream
    {
        public static Mainstream Instance { get; } = new Mainstream();

        public bool IsExplorerVisible { get; set; }
    }

    /// <summary>
    /// A text with an OK and a Cancel button. A click raises the button's event and then closes
    /// the box, unless a handler already closed it.
    /// </summary>
    public class MessageBox : Window
    {
        private readonly TextBlock m_text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(10) };
        private readonly Button m_ok = new Button { Content = "OK", MinWidth = 80, Margin = new Thickness(10) };
        private readonly Button m_cancel = new Button { Content = "Cancel", MinWidth = 80, Margin = new Thickness(10) };
        private bool m_closed;

        public MessageBox()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(m_ok);
            buttons.Children.Add(m_cancel);
            StackPanel root = new StackPanel();
            root.Children.Add(m_text);
            root.Children.Add(buttons);
            Content = root;

            m_ok.Click += (sender, e) => Event_ButtonClick(OkClick, e);
            m_cancel.Click += (sender, e) => Event_ButtonClick(CancelClick, e);
            Closed += (sender, e) => m_closed = true;
        }

        public event RoutedEventHandler OkClick;

        public event RoutedEventHandler CancelClick;

        public string Text
        {
            get { return m_text.Text; }
            set { m_text.Text = value; }
        }

        public Visibility OkVisibility
        {
            get { return m_ok.Visibility; }
            set { m_ok.Visibility = value; }
        }

        public Visibility CancelVisibility
        {
            get { return m_cancel.Visibility; }
            set { m_cancel.Visibility = value; }
        }

        private void Event_ButtonClick(RoutedEventHandler handler, RoutedEventArgs e)
        {
            if (handler != null)
                handler(this, e);
            if (!m_closed)
                Close();
        }
    }

    /// <summary>
    /// One slider per DPI mode; modes count from 1.
    /// </summary>
    public class DpiControl : UserControl
    {
        private readonly StackPanel m_modes = new StackPanel();

        public DpiControl()
        {
            Content = m_modes;
        }

        public uint DpiMinimum { get; set; }

        public uint DpiMaximum { get; set; }

        public uint DpiStep { get; set; }

        public int DpiModes
        {
            get { return m_modes.Children.Count; }
            set
            {
                while (m_modes.Children.Count > value)
                    m_modes.Children.RemoveAt(m_modes.Children.Count - 1);
                while (m_modes.Children.Count < value)
                    m_modes.Children.Add(new Slider { IsSnapToTickEnabled = true, AutoToolTipPlacement = System.Windows.Controls.Primitives.AutoToolTipPlacement.TopLeft });
            }
        }

        /// <summary>
        /// Applies the current range and step to the mode's slider, then shows the value there.
        /// </summary>
        public void SetDpiValue(DpiValue value, int mode)
        {
            Slider slider = (Slider)m_modes.Children[mode - 1];
            slider.Minimum = DpiMinimum;
            slider.Maximum = DpiMaximum;
            slider.TickFrequency = DpiStep;
            slider.Value = value.Dpi;
        }

        public DpiValue GetDpiValue(int mode)
        {
            return new DpiValue((uint)Math.Round(((Slider)m_modes.Children[mode - 1]).Value));
        }
    }

    /// <summary>
    /// A slider with captions for its two ends.
    /// </summary>
    public class TextSlider : Slider
    {
        public string MinimumText { get; set; }

        public string MaximumText { get; set; }
    }

    public class Rotax : TextSlider
    {
    }

    /// <summary>
    /// The PMW3310 lift-off height: a height slider in millimetres and a calibrated/automatic
    /// mode switch. ModeChange is raised only when the user switches the mode.
    /// </summary>
    public class LiftHeight_PMW3310 : UserControl
    {
        private readonly CheckBox m_calibrated = new CheckBox { Content = "Calibrated" };

        public LiftHeight_PMW3310()
        {
            Slider = new TextSlider { IsSnapToTickEnabled = true };
            m_calibrated.Click += (sender, e) =>
            {
                if (ModeChange != null)
                    ModeChange(this, e);
            };
            StackPanel panel = new StackPanel();
            panel.Children.Add(m_calibrated);
            panel.Children.Add(Slider);
            Content = panel;
        }

        public event RoutedEventHandler ModeChange;

        public TextSlider Slider { get; private set; }

        /// <summary>
        /// Steps per millimetre: Value is rounded to one such step.
        /// </summary>
        public double DistanceMultiplier { get; set; } = 1;

        public double Value
        {
            get { return Math.Round(Slider.Value * DistanceMultiplier) / DistanceMultiplier; }
            set { Slider.Value = value; }
        }

        public bool IsCalibrated
        {
            get { return m_calibrated.IsChecked == true; }
            set { m_calibrated.IsChecked = value; }
        }

        public bool IsDynamic
        {
            get { return !IsCalibrated; }
        }
    }
}

namespace Zalvazo.Branding.Mainstream.Components.SettingsTabControl
{
    public class SettingsTabControl : TabControl
    {
    }
}

namespace Zalvazo.Helpers
{
    public static class GeneralHelpers
    {
        /// <summary>
        /// Returns the element, or else its first logical descendant, that is a T; null if none is.
        /// </summary>
        public static T FindInterface<T>(UIElement element) where T : class
        {
            if (element == null)
                return null;
            T found = element as T;
            if (found != null)
                return found;
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                found = FindInterface<T>(child as UIElement);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
