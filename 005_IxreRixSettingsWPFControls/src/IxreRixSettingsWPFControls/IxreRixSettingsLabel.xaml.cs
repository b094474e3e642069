/*
 * Shows the current value of one setting in a Label and re-reads it whenever the settings handler
 * calls Notify. On load it reads the setting's type. For float and long settings it fills any
 * missing setting bounds from the stored traits. When no display range was given, it also copies
 * those bounds into Minimum and Maximum. UpdateLabel then reads the value by type: a float goes
 * through IxreRixSettingsUtils.Scale from the setting range to the display range, while long and
 * bool values are shown as read. A float can only be shown once SettingMinimum and SettingMaximum
 * hold values, which Loaded ensures.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SytaDex;

namespace IxreRixSettingsWPFControls
{
    [TemplatePart(Name = "PART_Label", Type = typeof(System.Windows.Controls.Label))]
    public partial class IxreRixSettingsLabel : SettingsUserControl
    {
        /// <summary>
        /// Lower bound of the displayed range; while it and Maximum both stay at their default 0,
        /// Loaded replaces them with the setting's own bounds.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Minimum",
                                        typeof(Double),
                                        typeof(IxreRixSettingsLabel),
                                        new UIPropertyMetadata(0.0));
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Maximum",
                                        typeof(Double),
                                        typeof(IxreRixSettingsLabel),
                                        new UIPropertyMetadata(0.0));
        /// <summary>
        /// Bounds of the stored setting value; null means take them from the setting's traits on
        /// load, while a value set beforehand is kept in place of the traits.
        /// </summary>
        public static readonly DependencyProperty SettingMinProperty =
            DependencyProperty.Register("SettingMinimum",
                                        typeof(Nullable<Double>),
                                        typeof(IxreRixSettingsLabel),
                                        new PropertyMetadata(null));
        public static readonly DependencyProperty SettingMaxProperty =
            DependencyProperty.Register("SettingMaximum",
                                        typeof(Nullable<Double>),
                                        typeof(IxreRixSettingsLabel),
                                        new PropertyMetadata(null));

        public Double Minimum
        {
            get
            {
                return (Double)this.GetValue(MinProperty);
            }
            set
            {
                this.SetValue(MinProperty, value);
            }
        }

        public Double Maximum
        {
            get
            {
                return (Double)this.GetValue(MaxProperty);
            }
            set
            {
                this.SetValue(MaxProperty, value);
            }
        }

        public Nullable<Double> SettingMinimum
        {
            get
            {
                return (Nullable<Double>)this.GetValue(SettingMinProperty);
            }
            set
            {
                this.SetValue(SettingMinProperty, value);
            }
        }

        public Nullable<Double> SettingMaximum
        {
            get
            {
                return (Nullable<Double>)this.GetValue(SettingMaxProperty);
            }
            set
            {
                this.SetValue(SettingMaxProperty, value);
            }
        }

        public IxreRixSettingsLabel()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs once the control is loaded, so the setting type and traits are read from
        /// SettingsHandler before the first UpdateLabel.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            EIxreRixSettingType eSetting;
            this.SettingsHandler.NSSetting.GetType(out eSetting);
            switch (eSetting)
            {
                case EIxreRixSettingType.IXRERIX_SETTING_FLOAT:
                    {
                        float defaultSetting, tmpMin, tmpMax;
                        // The default value is read but not used; only the bounds matter here.
                        // Example: traits 0 to 1 with Minimum and Maximum left at 0 give
                        // SettingMinimum 0, SettingMaximum 1, Minimum 0 and Maximum 1.
                        this.SettingsHandler.NSSetting.GetFloatTraits(out defaultSetting, out tmpMin, out tmpMax);
                        if (!this.SettingMinimum.HasValue) { this.SettingMinimum = tmpMin; }
                        if (!this.SettingMaximum.HasValue) { this.SettingMaximum = tmpMax; }
                        // Only the exact pair 0 and 0 counts as unset; a range such as 0 to 100
                        // given in XAML is left as it is.
                        if (this.Minimum == this.Maximum && this.Minimum == 0)
                        {
                            this.Minimum = (Double)this.SettingMinimum;
                            this.Maximum = (Double)this.SettingMaximum;
                        }
                    }
                    break;
                case EIxreRixSettingType.IXRERIX_SETTING_LONG:
                    {
                        // Long traits arrive as int and are widened to double when stored in the
                        // nullable bounds.
                        int defaultSetting, tmpMin, tmpMax;
                        this.SettingsHandler.NSSetting.GetLongTraits(out defaultSetting, out tmpMin, out tmpMax);
                        if (!this.SettingMinimum.HasValue) { this.SettingMinimum = tmpMin; }
                        if (!this.SettingMaximum.HasValue) { this.SettingMaximum = tmpMax; }
                        if (this.Minimum == this.Maximum && this.Minimum == 0)
                        {
                            this.Minimum = (Double)this.SettingMinimum;
                            this.Maximum = (Double)this.SettingMaximum;
                        }
                    }
                    break;
            }
            this.UpdateLabel();
        }

        /// <summary>
        /// Reads the setting afresh from SettingsHandler.NSSetting on each call and writes it to
        /// PART_Label.Content as a number or boolean; any other type leaves the label unchanged.
        /// </summary>
        private void UpdateLabel()
        {
            EIxreRixSettingType eSetting;
            int setting = 0;
            float fSetting = 0;
            bool bSetting = false;
            this.SettingsHandler.NSSetting.GetType(out eSetting);
            switch (eSetting)
            {
                case EIxreRixSettingType.IXRERIX_SETTING_FLOAT:
                    this.SettingsHandler.NSSetting.GetFloatSetting(out fSetting);
                    // The casts from the nullable bounds need both to have values, which Loaded
                    // supplies for float settings; Scale receives the raw value, then the setting
                    // range, then the display range.
                    double dSetting = IxreRixSettingsUtils.Scale(fSetting,
                                                                  (Double)this.SettingMinimum,
                                                                  (Double)this.SettingMaximum,
                                                                  this.Minimum,
                                                                  this.Maximum);
                    this.PART_Label.Content = dSetting;
                    break;
                case EIxreRixSettingType.IXRERIX_SETTING_LONG:
                    this.SettingsHandler.NSSetting.GetLongSetting(out setting);
                    this.PART_Label.Content = setting;
                    break;
                case EIxreRixSettingType.IXRERIX_SETTING_BOOL:
                    this.SettingsHandler.NSSetting.GetBoolSetting(out bSetting);
                    this.PART_Label.Content = bSetting;
                    break;
                default:
                    break;
            }
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Swaps in the Label from the applied template when it has one named PART_Label; otherwise
        /// the existing PART_Label reference stays in use.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Label la = this.GetTemplateChild("PART_Label") as Label;
            if (la != null)
            {
                this.PART_Label = la;
            }
        }

        /// <summary>
        /// IsBlind is raised only around the re-read and cleared straight after, so it is false
        /// again once Notify returns.
        /// </summary>
        public override void Notify(EIxreRixSetting eSetting)
        {
            this.SettingsHandler.IsBlind = true;
            this.UpdateLabel();
            this.SettingsHandler.IsBlind = false;
        }
    }
}
