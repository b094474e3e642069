using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    /// <summary>
    /// Editor of a real-array setting: one box per element.
    /// </summary>
    public class FloatArrayControl : SettingsUserControl
    {
        private readonly StackPanel _panel = new StackPanel() { Orientation = Orientation.Horizontal };

        /// <summary>
        /// Built in expert mode, like the other editors of StoreSettingsPanel, so it reads a
        /// device's store too.
        /// </summary>
        public FloatArrayControl()
            : base(true)
        {
            this.Content = _panel;
            this.Loaded += FloatArrayControl_Loaded;
        }

        void FloatArrayControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateBoxes();
        }

        public override void Notify(EIxreRixSetting eSetting)
        {
            this.UpdateBoxes();
        }

        /// <summary>
        /// Shows the values of the first setting; the boxes are made again when the count changes.
        /// </summary>
        private void UpdateBoxes()
        {
            ISetting setting = this.SettingsHandler.NSSetting;
            if (setting == null)
            {
                return;
            }
            float[] values;
            setting.GetRealArraySetting(out values);
            if (_panel.Children.Count != values.Length)
            {
                _panel.Children.Clear();
                for (int i = 0; i < values.Length; i++)
                {
                    TextBox box = new TextBox() { MinWidth = 40, Tag = i };
                    box.KeyDown += Box_KeyDown;
                    box.LostFocus += Box_LostFocus;
                    _panel.Children.Add(box);
                }
            }
            for (int i = 0; i < values.Length; i++)
            {
                ((TextBox)_panel.Children[i]).Text = values[i].ToString();
            }
        }

        private void Box_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.WriteElement((TextBox)sender);
            }
        }

        private void Box_LostFocus(object sender, RoutedEventArgs e)
        {
            this.WriteElement((TextBox)sender);
        }

        /// <summary>
        /// Writes the edited element to every setting of the list. Text that is not a number puts
        /// the boxes back to the values.
        /// </summary>
        private void WriteElement(TextBox box)
        {
            if (this.SettingsHandler.IsMuted || this.SettingsHandler.NSSettingList == null)
            {
                return;
            }
            float value;
            if (!float.TryParse(box.Text, out value))
            {
                this.UpdateBoxes();
                return;
            }
            int index = (int)box.Tag;
            foreach (ISetting setting in this.SettingsHandler.NSSettingList)
            {
                float[] values;
                setting.GetRealArraySetting(out values);
                if (values[index] != value)
                {
                    values[index] = value;
                    setting.SetRealArraySetting(values);
                }
            }
        }
    }
}
