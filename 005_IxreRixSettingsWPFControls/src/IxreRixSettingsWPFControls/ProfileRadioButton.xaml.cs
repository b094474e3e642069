/*
 * ProfileRadioButton.xaml.cs + .xaml
 * 
 * Purpose: To wrap a RadioButton with extra functionality related to profile selection
 * 
 */
using SytaDex;
using System;
using System.Windows;
using System.Windows.Controls;

namespace IxreRixSettingsWPFControls
{
    [TemplatePart(Name = "PART_RadioButton", Type = typeof(System.Windows.Controls.RadioButton))]
    public partial class ProfileRadioButton : UserControl, INotificationClient
    {
        /// <summary>
        /// Application whose current profile decides whether this button is checked; a change
        /// refreshes the button.
        /// </summary>
        public static readonly DependencyProperty ApplicationProperty =
            DependencyProperty.Register("Application",
                                        typeof(IApplication),
                                        typeof(ProfileRadioButton),
                                        new PropertyMetadata(OnApplicationChanged));
        /// <summary>
        /// Name of the profile this button stands for; a change resolves it against the profile
        /// list and then refreshes the button.
        /// </summary>
        public static readonly DependencyProperty ProfileNameProperty =
            DependencyProperty.Register("ProfileName",
                                        typeof(String),
                                        typeof(ProfileRadioButton),
                                        new PropertyMetadata(OnProfileNameChanged));
        /// <summary>
        /// Set to the ID of the application's current profile on each refresh; starts at
        /// SettingsUserControl.DefaultProfileId.
        /// </summary>
        public static readonly DependencyProperty CurrentProfileIdProperty =
            DependencyProperty.Register("CurrentProfileId",
                                        typeof(Guid),
                                        typeof(ProfileRadioButton),
                                        new PropertyMetadata(SettingsUserControl.DefaultProfileId));

        /// <summary>
        /// Profile matched by ProfileName, or null when no profile of that name was found.
        /// </summary>
        private ProfileControls.NSProfile _profile;

        public event EventHandler Checked;
        public event EventHandler Unchecked;

        private static void OnApplicationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProfileRadioButton prb = (ProfileRadioButton)d;
            if (prb != null) prb.UpdateRadioButton();
        }

        private static void OnProfileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProfileRadioButton prb = (ProfileRadioButton)d;
            if (prb != null)
            {
                prb.SetProfile((string)e.NewValue);
                prb.UpdateRadioButton();
            }
        }

        public IApplication Application
        {
            get
            {
                return (IApplication)this.GetValue(ApplicationProperty);
            }
            set
            {
                this.SetValue(ApplicationProperty, value);
            }
        }
        public Guid CurrentProfileId
        {
            get
            {
                return (Guid)this.GetValue(CurrentProfileIdProperty);
            }
            set
            {
                this.SetValue(CurrentProfileIdProperty, value);
            }
        }

        public string ProfileName
        {
            get
            {
                return (string)this.GetValue(ProfileNameProperty);
            }

            set
            {
                this.SetValue(ProfileNameProperty, value);
            }
        }

        /// <summary>
        /// Reads _profile directly, so it needs ProfileName to have matched a profile.
        /// </summary>
        public Guid ProfileId
        {
            get
            {
                return this._profile.ID;
            }
        }

        public ProfileRadioButton()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Assigning the default application goes through OnApplicationChanged and refreshes the
        /// button when the value differs. The button is disabled and cleared when no profile
        /// matched. Handlers are attached only after this initial state is set, so loading does not
        /// push a profile to the application. Registration as a notification client comes last; the
        /// interface is copied to a local because the call takes it by ref.
        /// </summary>
        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            IApplication nsApplication = null;
            IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultApplication(out nsApplication);
            this.Application = nsApplication;
            if (this._profile == null)
            {
                this.PART_RadioButton.IsChecked = false; this.PART_RadioButton.IsEnabled = false;
            }
            else
            {
                this.UpdateRadioButton();
            }

            this.PART_RadioButton.Checked += new System.Windows.RoutedEventHandler(this.PART_RadioButton_Checked);
            this.PART_RadioButton.Unchecked += new System.Windows.RoutedEventHandler(this.PART_RadioButton_Unchecked);

            INotificationClient pIClient = this;
            IxreRixSettingsControl.s_IxreRixSettings.RegisterNotificationClient(ref pIClient);
        }

        /// <summary>
        /// Mirrors Loaded: detaches both handlers and unregisters, so notifications stop reaching
        /// an unloaded control.
        /// </summary>
        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.PART_RadioButton.Checked -= new System.Windows.RoutedEventHandler(this.PART_RadioButton_Checked);
            this.PART_RadioButton.Unchecked -= new System.Windows.RoutedEventHandler(this.PART_RadioButton_Unchecked);
            INotificationClient pIClient = this;
            IxreRixSettingsControl.s_IxreRixSettings.UnregisterNotificationClient(ref pIClient);
        }

        /// <summary>
        /// Checking the button makes its profile the application's profile; the public events pass
        /// this control as sender rather than the inner RadioButton.
        /// </summary>
        private void PART_RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.SetProfileOnApplication();
            if (this.Checked != null)
            {
                this.Checked(this, e);
            }
        }

        private void PART_RadioButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.Unchecked != null)
            {
                this.Unchecked(this, e);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RadioButton rb = this.GetTemplateChild("PART_RadioButton") as RadioButton;
            if (rb != null)
            {
                this.PART_RadioButton = rb;
            }
        }

        /// <summary>
        /// Scans the global profile list in index order and keeps the first profile whose name
        /// equals profileName exactly, case included. Any exception while reading the list is
        /// swallowed and treated as no match, which leaves _profile null and the button disabled.
        /// Example: profiles named A, B, B with profileName B select index 1.
        /// </summary>
        private void SetProfile(string profileName)
        {
            try
            {
                int cProfiles = 0;
                IxreRixSettingsControl.s_IxreRixSettings.GetProfileCount(out cProfiles);
                for (int iProfile = 0; iProfile < cProfiles; ++iProfile)
                {
                    IProfile nsProfile = null;
                    IxreRixSettingsControl.s_IxreRixSettings.GetProfile(iProfile, out nsProfile);

                    string nsProfileName = null;
                    nsProfile.GetName(out nsProfileName);

                    if (nsProfileName == profileName)
                    {
                        this._profile = new ProfileControls.NSProfile(nsProfile);
                        this.PART_RadioButton.IsEnabled = true;
                        return;
                    }
                }
            }
            catch { }
            this._profile = null;
            this.PART_RadioButton.IsEnabled = false;
        }

        /// <summary>
        /// Does nothing until both a profile and an application are known. Otherwise it wraps the
        /// application's current profile, records its ID, and checks the button only when that
        /// profile equals this one. Once handlers are attached, checking raises
        /// PART_RadioButton_Checked, which sets the same profile on the application.
        /// </summary>
        private void UpdateRadioButton()
        {
            if (this._profile != null && this.Application != null)
            {
                IProfile appProfile;
                this.Application.GetProfile(out appProfile);
                ProfileControls.NSProfile profileApp = new ProfileControls.NSProfile(appProfile);
                this.CurrentProfileId = profileApp.ID;
                if (profileApp.Equals(this._profile) == true)
                {
                    this.PART_RadioButton.IsChecked = true;
                }
                else
                {

                    this.PART_RadioButton.IsChecked = false;
                }
            }
        }

        private void SetProfileOnApplication()
        {
            if (this._profile != null && this.Application != null)
            {
                this.Application.SetProfile(this._profile.INSProfile);
            }
        }

        /// <summary>
        /// Notifications may arrive on another thread, so the refresh is queued on the dispatcher
        /// of the thread that owns the RadioButton.
        /// </summary>
        public void ApplicationChanged(Guid appId)
        {
            Console.WriteLine("ProfileSelector ApplicationChanged");
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                this.UpdateRadioButton();
            }));
        }

        /// <summary>
        /// Profile additions are ignored, so a button whose name had no match stays disabled until
        /// ProfileName changes or a profile is removed.
        /// </summary>
        public void ProfileAdded(Guid profileId)
        {
        }

        /// <summary>
        /// Re-resolves ProfileName so that a removed profile leaves _profile null and disables the
        /// button; the checked state is not refreshed here.
        /// </summary>
        public void ProfileRemoved(Guid profileId)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                this.SetProfile(this.ProfileName);
            }));
        }


        /// <summary>
        /// The remaining notifications are received but need no action from this control.
        /// </summary>
        public void GlobalSettingChanged(EIxreRixSetting value)
        {
        }

        public void GlobalStreamListChanged()
        {
        }

        public void ApplicationAdded(Guid appId)
        {
        }

        public void ApplicationRemoved(Guid appId)
        {
        }

        public void ApplicationSettingChanged(Guid appId, EIxreRixSetting value)
        {
        }

        public void ApplicationStreamListChanged(Guid profileId)
        {
        }

        public void ProfileChanged(Guid profileId)
        {
        }

        public void ProfileSettingChanged(Guid profileId, EIxreRixSetting value)
        {
        }
    }
}
