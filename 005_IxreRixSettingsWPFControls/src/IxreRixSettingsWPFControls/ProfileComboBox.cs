/*
 * A WPF combo box that lists every profile held by the shared settings control
 * `s_IxreRixSettings`, shows the profile one application is using, and gives that application a
 * profile when the user picks one. The application is opened from `ApplicationName` on `Loaded`
 * and again whenever that property changes, and with no application the box is disabled. `Loaded`
 * registers the box as a notification client and fills the list, and `Unloaded` unregisters it.
 * Notifications are queued on the dispatcher: application changes and profile additions or
 * removals reload or reselect the list, and profile setting changes are raised again as
 * `SettingChanged`. While the code sets `SelectedItem` itself, `_bUpdateUI` stops the selection
 * handler from writing that profile back.
 */
using SytaDex;
using IxreRixSettingsWPFControls.ProfileControls;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;


namespace IxreRixSettingsWPFControls
{
    public class ProfileComboBox : ComboBox, SytaDex.INotificationClient
    {
        /// <summary>
        /// Defaults to `SettingsUserControl.DefaultProfileId` and has no change callback, so the
        /// selection handler writes it, but setting it from outside does not move the selection.
        /// </summary>
        public static readonly DependencyProperty ProfileIdProperty = DependencyProperty.Register("ProfileId", typeof(Guid), typeof(ProfileComboBox), new PropertyMetadata(SettingsUserControl.DefaultProfileId));
        /// <summary>
        /// The default value "Default" never runs `OnApplicationNameChanged`, which is why the
        /// `Loaded` handler also opens the application; each later change reopens it and reselects
        /// at once.
        /// </summary>
        public static readonly DependencyProperty ApplicationNameProperty = DependencyProperty.Register("ApplicationName", typeof(string), typeof(ProfileComboBox), new PropertyMetadata("Default", new PropertyChangedCallback(OnApplicationNameChanged)));

        /// <summary>
        /// Raised on the dispatcher thread by `ProfileSettingChanged`, with the profile ID and
        /// setting from the notification.
        /// </summary>
        public event ProfileSettingChangedEvent SettingChanged;

        /// <summary>
        /// When this is null, `UpdateSelectedProfile` disables the box and the selection handler
        /// skips `SetProfile`.
        /// </summary>
        private IApplication _application = null;


        static void OnApplicationNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProfileComboBox combobox = (ProfileComboBox)d;

            string name = (string)e.NewValue;

            if (name != null)
            {
                // `OpenApplication` fills the field through its out parameter.
                IxreRixSettingsControl.s_IxreRixSettings.OpenApplication(name, out combobox._application);
            }
            else
            {
                combobox._application = null;
            }

            combobox.UpdateSelectedProfile();
        }

        public string ApplicationName
        {
            get
            {
                return (string)GetValue(ApplicationNameProperty);
            }
            set
            {
                SetValue(ApplicationNameProperty, value);
            }
        }

        public Guid ProfileId
        {
            get
            {
                return (Guid)GetValue(ProfileIdProperty);
            }
            set
            {
                SetValue(ProfileIdProperty, value);
                
            }
        }

        /// <summary>
        /// Cleared and refilled by `LoadProfiles`, and the same instance is set as `ItemsSource`
        /// again each time.
        /// </summary>
        private ObservableCollection<NSProfile> _profiles = new ObservableCollection<NSProfile>();
        
        public ObservableCollection<NSProfile> Profiles { get { return _profiles; } }

        private NSProfile _profile;

        /// <summary>
        /// True only while `UpdateSelectedProfile` sets `SelectedItem`. During that time the
        /// selection handler records the application's own profile but does not call `SetProfile`
        /// with it.
        /// </summary>
        private bool _bUpdateUI = false;

        public ProfileComboBox()
        {
            this.Loaded += ProfileComboBox_Loaded;
            this.Unloaded += ProfileComboBox_Unloaded;
            this.SelectionChanged += ProfileComboBox_SelectionChanged;
        }

        void ProfileComboBox_Loaded(object sender, RoutedEventArgs e)
        {

            SytaDex.Control control = IxreRixSettingsControl.s_IxreRixSettings;

            // this cannot be passed by ref, so it goes through a local
            SytaDex.INotificationClient client = this;

            control.RegisterNotificationClient(ref client);

            // Registered once per load, as Unloaded unregisters once.
            LoadApplication();
            // Must come after `LoadApplication`, because `LoadProfiles` ends in
            // `UpdateSelectedProfile`, which reads `_application`.
            LoadProfiles();


        }

        void ProfileComboBox_Unloaded(object sender, RoutedEventArgs e)
        {
            SytaDex.Control control = IxreRixSettingsControl.s_IxreRixSettings;

            // this cannot be passed by ref, so it goes through a local
            SytaDex.INotificationClient client = this;
            
            control.UnregisterNotificationClient(ref client);
        }

        void ProfileComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting `SelectedItem` to null adds no item, so in that case `_profile` and
            // `ProfileId` keep their earlier values.
            if (e.AddedItems.Count > 0)
            {
                _profile = (NSProfile)e.AddedItems[0];

                // Updated for every added item, including ones set by `UpdateSelectedProfile`.
                ProfileId = _profile.ID;

                if (!_bUpdateUI)
                {
                    if (_application != null)
                    {
                        IProfile newProfile = null;
                        // A fresh `IProfile` is opened by ID from the settings control and then
                        // assigned to the application.
                        IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(_profile.ID, out newProfile);
                        _application.SetProfile(newProfile);
                    }
                }
            }
        }

        private void LoadProfiles()
        {
            Profiles.Clear();

            int count = 0;
            
            // Enumerate all profiles
            IxreRixSettingsControl.s_IxreRixSettings.GetProfileCount(out count);


            // Indexes run from 0 to count - 1, so a count of 0 leaves the list empty.
            for (int i = 0; i < count; i++)
            {
                IProfile profile = null;
                IxreRixSettingsControl.s_IxreRixSettings.GetProfile(i, out profile);

                Profiles.Add(new NSProfile(profile));
            }
            
            this.ItemsSource = Profiles;


            UpdateSelectedProfile();
        }

        private void UpdateSelectedProfile() 
        {
            IProfile profile = null;
            
            // Without an application the box is disabled and the current selection is left as it
            // is.
            if(_application == null)
            {
                IsEnabled = false;
                return;
            }

            IsEnabled = true;

            // work around to prevent segfault of the audioapplicationdata com dll using on LoadProfiles
            _bUpdateUI = true;

            _application.GetProfile(out profile);

            if (profile != null)
            {
                _profile = new NSProfile(profile);

                // This is a new wrapper, not an entry of `Profiles`, so the combo box can select
                // it only if `NSProfile` equality matches one of the listed items.
                SelectedItem = _profile;
            }
            else
            {
                // If the application reports no profile, the selection is cleared.
                _profile = null;

                SelectedItem = null;
            }

            _bUpdateUI = false;
        }

        private void LoadApplication()
        {
            IApplication app = null;
            // The application ApplicationName names ("Default" unless it was set before loading),
            // or none for a null name, as OnApplicationNameChanged does.
            if (ApplicationName != null)
            {
                IxreRixSettingsControl.s_IxreRixSettings.OpenApplication(ApplicationName, out app);
            }

            _application = app;

            return;
        }

        private void SetProfileOnApplication()
        {
            if (_profile != null)
            {
                if (_application != null)
                {
                    _application.SetProfile(_profile.INSProfile);
                }
            }
        }

        public void ApplicationChanged(Guid appId)
        {
            // Work is queued on the control's dispatcher at Normal priority, so the control is
            // only touched on the thread that owns it, whichever thread sends the notification.
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        UpdateSelectedProfile();

                    }));
        }

        public void ProfileAdded(Guid profileId)
        {
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        // The reload picks up the new profile, and the selection is then read
                        // again from the application.
                        LoadProfiles();
                        UpdateSelectedProfile();
                    }));
        }

        public void ProfileRemoved(Guid profileId)
        {
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        LoadProfiles();
                        UpdateSelectedProfile();
                    }));

        }

        /// <summary>
        /// This handler and the empty ones after it, up to `ProfileChanged`, ignore their
        /// notifications.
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
            Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Normal,
                new Action(
                    delegate()
                    {
                        // If no handler is attached, nothing is raised.
                        if (SettingChanged != null)
                            SettingChanged(this, profileId, value);
                    }));

        }


        private void ComboBox1_SelectedIndexChanged(Object sender, EventArgs e)
        {

        }
    }
}
