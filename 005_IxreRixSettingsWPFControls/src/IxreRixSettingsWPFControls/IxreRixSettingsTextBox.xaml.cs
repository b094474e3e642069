/*
 * IxreRixSettingsTextBox.xaml.cs + .xaml
 * 
 * Purpose: User control to wrap a TextBox for string, number and percentage settings
 * 
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    [TemplatePart(Name = "PART_TextBox", Type = typeof(System.Windows.Controls.TextBox))]
    public partial class IxreRixSettingsTextBox : SettingsUserControl
    {
        /// <summary>
        /// Invalid while the typed text does not parse for the setting or lies outside its range,
        /// Default while the value is the setting's default, else Valid.
        /// </summary>
        public static readonly DependencyProperty ValueStateProperty =
            DependencyProperty.Register("ValueState",
                                        typeof(TextBoxValueState),
                                        typeof(IxreRixSettingsTextBox),
                                        new PropertyMetadata(TextBoxValueState.ValueState_Valid));

        public TextBoxValueState ValueState
        {
            get
            {
                return (TextBoxValueState)this.GetValue(ValueStateProperty);
            }
            // Only the control sets the state, from UpdateTextBox and UpdateNSSetting; a binding
            // can read it but not change it.
            private set
            {
                this.SetValue(ValueStateProperty, value);
            }
        }

        /// <summary>
        /// The flag goes unchanged to SettingsUserControl, which decides which engine the settings
        /// are read from.
        /// </summary>
        public IxreRixSettingsTextBox(bool bExpertMode)
            : base(bExpertMode)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The box is filled once the control is loaded, so it does not stay empty until the first
        /// engine notification arrives.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.UpdateTextBox();
        }

        /// <summary>
        /// Any change notification reloads the text from the engine, which replaces whatever the
        /// user has typed but not yet committed.
        /// </summary>
        public override void Notify(EIxreRixSetting eSetting)
        {
            this.UpdateTextBox();
        }

        /// <summary>
        /// Enter commits the text without moving focus; keys other than Enter are ignored here.
        /// </summary>
        private void PART_TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.UpdateNSSetting();
            }
        }

        /// <summary>
        /// Leaving the box also commits, so pressing Enter and then tabbing away writes the same
        /// value twice.
        /// </summary>
        private void PART_TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            this.UpdateNSSetting();
        }

        /// <summary>
        /// Shows the value of the first setting.
        /// </summary>
        private void UpdateTextBox()
        {
            ISetting setting = this.SettingsHandler.NSSetting;
            // With no setting bound, the text and ValueState keep their current values.
            if (setting == null)
            {
                return;
            }
            EIxreRixSettingType type;
            setting.GetType(out type);
            // A type that is not number, percentage or string leaves the text as it was, and
            // CheckText then reports it Invalid.
            switch (type)
            {
                case EIxreRixSettingType.eIxreRixSettingTypeNumber:
                    {
                        float value;
                        setting.GetFloatSetting(out value);
                        // ToString and the float.TryParse in CheckText both use the current
                        // culture, so the shown text parses back to the same number.
                        this.PART_TextBox.Text = value.ToString();
                        break;
                    }
                case EIxreRixSettingType.eIxreRixSettingTypePercentage:
                    {
                        int value;
                        setting.GetLongSetting(out value);
                        this.PART_TextBox.Text = value.ToString();
                        break;
                    }
                case EIxreRixSettingType.eIxreRixSettingTypeString:
                    {
                        string value;
                        setting.GetStringSetting(out value);
                        this.PART_TextBox.Text = value;
                        break;
                    }
            }
            // bWrite is false, so this only recomputes the state of the text just shown and writes
            // nothing back.
            this.ValueState = CheckText(setting, this.PART_TextBox.Text, false);
        }

        /// <summary>
        /// Writes the typed value to every setting of the list for which it is valid. Skipped while
        /// muted.
        /// </summary>
        private void UpdateNSSetting()
        {
            // While the handler is muted, committed text is neither written nor validated.
            if (this.SettingsHandler.IsMuted || this.SettingsHandler.NSSettingList == null)
            {
                return;
            }
            foreach (ISetting setting in this.SettingsHandler.NSSettingList)
            {
                // Each setting is checked against its own range: with ranges 0..10 and 0..100, the
                // text "50" is written only to the second.
                TextBoxValueState state = CheckText(setting, this.PART_TextBox.Text, true);
                // ValueState follows only the first setting; if NSSetting is not in the list, the
                // state stays unchanged.
                if (setting == this.SettingsHandler.NSSetting)
                {
                    this.ValueState = state;
                }
            }
        }

        /// <summary>
        /// The state of the text for this setting; when bWrite is set, a valid value is written.
        /// </summary>
        private static TextBoxValueState CheckText(ISetting setting, string text, bool bWrite)
        {
            EIxreRixSettingType type;
            setting.GetType(out type);
            switch (type)
            {
                case EIxreRixSettingType.eIxreRixSettingTypeNumber:
                    {
                        float value, defaultValue, min, max;
                        setting.GetFloatTraits(out defaultValue, out min, out max);
                        // The bounds are inclusive: with min 0 and max 100, "100" passes, while
                        // "150" or "abc" returns Invalid before anything is written.
                        if (!float.TryParse(text, out value) || value < min || value > max)
                        {
                            return TextBoxValueState.ValueState_Invalid;
                        }
                        if (bWrite)
                        {
                            setting.SetFloatSetting(value);
                        }
                        // Default needs exact float equality, so 0.1 typed against a default
                        // computed as 0.1000001 shows as Valid.
                        return value == defaultValue ? TextBoxValueState.ValueState_Default : TextBoxValueState.ValueState_Valid;
                    }
                case EIxreRixSettingType.eIxreRixSettingTypePercentage:
                    {
                        int value, defaultValue, min, max;
                        setting.GetLongTraits(out defaultValue, out min, out max);
                        // int.TryParse rejects "50.5" and "50%", so a percentage must be typed as
                        // a whole number.
                        if (!int.TryParse(text, out value) || value < min || value > max)
                        {
                            return TextBoxValueState.ValueState_Invalid;
                        }
                        if (bWrite)
                        {
                            setting.SetLongSetting(value);
                        }
                        return value == defaultValue ? TextBoxValueState.ValueState_Default : TextBoxValueState.ValueState_Valid;
                    }
                case EIxreRixSettingType.eIxreRixSettingTypeString:
                    {
                        string defaultValue;
                        setting.GetStringTraits(out defaultValue);
                        // Strings have no range, so any text is written, including an empty one.
                        if (bWrite)
                        {
                            setting.SetStringSetting(text);
                        }
                        // The comparison is ordinal and case-sensitive.
                        return text == defaultValue ? TextBoxValueState.ValueState_Default : TextBoxValueState.ValueState_Valid;
                    }
                default:
                    return TextBoxValueState.ValueState_Invalid;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // When the template has a part of that name it replaces the box held in PART_TextBox;
            // otherwise the field keeps its earlier value.
            TextBox tb = this.GetTemplateChild("PART_TextBox") as TextBox;
            if (tb != null)
            {
                this.PART_TextBox = tb;
            }
        }
    }
}
