/*
 * IxreRixSettingsOnOff.xaml.cs + .xaml
 * 
 * Purpose: User control to wrap a CheckBox, handling IxreRix Settings logic automatically
 * 
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    [TemplatePart(Name = "PART_CheckBox", Type = typeof(System.Windows.Controls.CheckBox))]
    public partial class IxreRixSettingsOnOff : SettingsUserControl
    {
        /// <summary>
        /// Mirrors the checkbox state; defaults to true, and any change, including one from a
        /// binding, is pushed into PART_CheckBox by OnStateChanged.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State",
                                        typeof(Boolean),
                                        typeof(IxreRixSettingsOnOff),
                                        new PropertyMetadata(true, IxreRixSettingsOnOff.OnStateChanged));


        /// <summary>
        /// Raised after the settings have been written, with the inner checkbox as sender.
        /// </summary>
        public event EventHandler Checked;
        public event EventHandler Unchecked;

        public Boolean State
        {
            get
            {
                return (Boolean)this.GetValue(StateProperty);
            }
            set
            {
                this.SetValue(StateProperty, value);
            }
        }

        public IxreRixSettingsOnOff()
        {
            this.InitializeComponent();
        }

        public IxreRixSettingsOnOff(bool bExpertMode)
            : base(bExpertMode)
        {
            this.InitializeComponent();
        }    

        /// <summary>
        /// Setting IsChecked here raises the checkbox's Checked or Unchecked event, which in turn
        /// writes the new state to every setting unless the handler is muted.
        /// </summary>
        private static void OnStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IxreRixSettingsOnOff nso = (IxreRixSettingsOnOff)d;
            nso.PART_CheckBox.IsChecked = (Boolean)e.NewValue;
        }

        /// <summary>
        /// Does nothing for a missing or non-bool setting. The checkbox is set from the stored
        /// value before its handlers are attached and while the handler is muted, so loading never
        /// writes the value back. SetCurrentValue updates State without replacing a binding on it.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsSettingValid)
            {
                return;
            }

            this.SettingsHandler.IsMuted = true;

            Boolean bSetting;
            this.SettingsHandler.NSSetting.GetBoolSetting(out bSetting);
            this.PART_CheckBox.IsChecked = bSetting;
            this.SetCurrentValue(StateProperty, bSetting);

            this.PART_CheckBox.Checked += new System.Windows.RoutedEventHandler(this.PART_CheckBox_Checked);
            this.PART_CheckBox.Unchecked += new System.Windows.RoutedEventHandler(this.PART_CheckBox_Unchecked);

            this.SettingsHandler.IsMuted = false;
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!this.IsSettingValid)
            {
                return;
            }
            // Removing a new delegate for the same method and instance detaches the one added in
            // Loaded, since delegates compare by target and method.
            this.PART_CheckBox.Checked -= new System.Windows.RoutedEventHandler(this.PART_CheckBox_Checked);
            this.PART_CheckBox.Unchecked -= new System.Windows.RoutedEventHandler(this.PART_CheckBox_Unchecked);
        }

        private void PART_CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (!this.IsSettingValid)
            {
                return;
            }
            // The settings are written before State and the public event, so listeners see the
            // stored value already updated.
            this.UpdateNSSetting();
            this.SetCurrentValue(StateProperty, true);

            if (this.Checked != null)
            {
                this.Checked(sender, e);
            }
        }

        private void PART_CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!this.IsSettingValid)
            {
                return;
            }
            this.UpdateNSSetting();
            this.SetCurrentValue(StateProperty, false);
            
            if (this.Unchecked != null)
            {
                this.Unchecked(sender, e);
            }
        }

        public override void Notify(EIxreRixSetting eSetting)
        {
            if (!this.IsSettingValid)
            {
                return;
            }
            this.UpdateCheckBox();
        }

        /// <summary>
        /// True only when a setting is attached and its type is bool; every handler checks this
        /// first, so the control stays inert otherwise.
        /// </summary>
        private bool IsSettingValid
        {
            get
            {
                if (this.SettingsHandler.NSSetting == null)
                {
                    return false;
                }
                EIxreRixSettingType type;
                this.SettingsHandler.NSSetting.GetType(out type);
                if (type != EIxreRixSettingType.IXRERIX_SETTING_BOOL)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Writes the checkbox state to every setting in NSSettingList and skips those that already
        /// match. Example: three settings holding true, false, true with the box checked lead to a
        /// single SetBoolSetting(true), on the second.
        /// </summary>
        private void UpdateNSSetting()
        {
            if (this.SettingsHandler.IsMuted)
            {
                return;
            }
            foreach (ISetting setting in this.SettingsHandler.NSSettingList)
            {
                Boolean value;
                setting.GetBoolSetting(out value);
                Boolean chk = this.PART_CheckBox.IsChecked.Value;
                if (value != chk)
                {
                    setting.SetBoolSetting(chk);
                }
            }
        }

        /// <summary>
        /// Compares with the primary setting only. The handler is muted while the checkbox changes,
        /// so the resulting Checked or Unchecked call does not write back to the settings list.
        /// </summary>
        private void UpdateCheckBox()
        {
            Boolean value = this.PART_CheckBox.IsChecked.Value;
            Boolean bSetting;
            this.SettingsHandler.NSSetting.GetBoolSetting(out bSetting);
            if (value != bSetting)
            {
                this.SettingsHandler.IsMuted = true;
                this.PART_CheckBox.IsChecked = bSetting;
                this.SettingsHandler.IsMuted = false;
            }
        }

        /// <summary>
        /// Keeps the existing PART_CheckBox unless the applied template supplies a CheckBox with
        /// that name.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            CheckBox cb = this.GetTemplateChild("PART_CheckBox") as CheckBox;
            if (cb != null)
            {
                this.PART_CheckBox = cb;
            }
        }
    }
}
