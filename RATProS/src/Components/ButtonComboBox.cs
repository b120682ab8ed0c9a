using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Pr0fileEditorForms;
using RATProS.Controller;

namespace RATProS.Components
{
    /// <summary>
    /// A choice of one mouse button: one item per ButtonId, in the enum's order, UnSelected first.
    /// </summary>
    public class ButtonComboBox : ComboBox
    {
        public ButtonComboBox()
        {
            foreach (ButtonId id in Enum.GetValues(typeof(ButtonId)))
                Items.Add(new ComboBoxItem { Tag = id, Content = id.ToString() });
            SelectedIndex = 0;
        }

        #region Public Properties

        public ButtonId ButtonId
        {
            get { return SelectedItem == null ? ButtonId.UnSelected : (ButtonId)((ComboBoxItem)SelectedItem).Tag; }
            set { SelectedItem = Items.Cast<ComboBoxItem>().First(item => (ButtonId)item.Tag == value); }
        }

        /// <summary>
        /// The selected button's picture; null for UnSelected.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                if (ButtonId == ButtonId.UnSelected)
                    return null;
                return new BitmapImage(new Uri(string.Format("pack://application:,,,/RATProS;component/src/Images/{0}.png", ButtonId)));
            }
        }

        #endregion

        #region Public Methods

        public void SetImage(Image target)
        {
            target.Source = Image;
        }

        public void ApplyLocalizationStrings()
        {
            // In the order of the items, which is the enum's.
            string[] names = { Localize.Unselected, Localize.DpiCycleButton, Localize.PrecisionAimButton };
            for (int item = 0; item < Items.Count; item++)
                ((ComboBoxItem)Items[item]).Content = names[item];
        }

        #endregion
    }
}
