/*
 * A user control around a list box, `PART_ListBox`, that lists every profile held by the shared
 * settings control and selects the one `Application` currently uses. Choosing a different item
 * assigns that profile to `Application`. `Loaded` opens the default application, registers the
 * control as a notification client, fills the list and selects, and `Unloaded` unregisters it.
 * Add, delete and reset click handlers duplicate, remove or reset the selected profile.
 * Notifications for an application change or for a profile being added or removed are queued on
 * the dispatcher, which rebuilds the list and the selection there.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using SytaDex;
using IxreRixSettingsWPFControls.ProfileControls;
using System.Collections.ObjectModel;

namespace IxreRixSettingsWPFControls
{
    [TemplatePart(Name = "PART_ListBox", Type = typeof(ListBox))]
    public partial class ProfileListBox : UserControl, SytaDex.INotificationClient
    {
        /// <summary>
        /// Each change reselects through `OnApplicationChanged`. There is no default value, so this
        /// is null until `Loaded` opens the default application.
        /// </summary>
        public static readonly DependencyProperty ApplicationProperty = DependencyProperty.Register("Application", typeof(IApplication), typeof(ProfileListBox), new PropertyMetadata(new PropertyChangedCallback(OnApplicationChanged)));
        /// <summary>
        /// Its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ProfileNameProperty = DependencyProperty.Register("ProfileName", typeof(string), typeof(ProfileListBox), new PropertyMetadata(new PropertyChangedCallback(OnProfileNameChanged)));
        /// <summary>
        /// `UpdateSelectedProfile` writes the ID of the application's profile here, even when no
        /// list item matches it.
        /// </summary>
        public static readonly DependencyProperty CurrentProfileIdProperty = DependencyProperty.Register("CurrentProfileId", typeof(Guid), typeof(ProfileListBox));

        /// <summary>
        /// Bound once as the list box's `ItemsSource` and refilled in place by `LoadProfiles`.
        /// </summary>
        private ObservableCollection<NSProfile> _profiles = new ObservableCollection<NSProfile>();
        /// <summary>
        /// The list item last chosen or matched. It is null when the application's profile is not
        /// in the list, and right after a delete.
        /// </summary>
        private NSProfile _profile;

        /// <summary>
        /// Builds the wrappers in the settings control's index order and leaves the selection to
        /// callers. They follow it with `UpdateSelectedProfile`, or, in `ProfileAdded`, select the
        /// item directly.
        /// </summary>
        private void LoadProfiles()
        {
            _profiles.Clear();

            int count = 0;

            // Enumerate all profiles
            IxreRixSettingsControl.s_IxreRixSettings.GetProfileCount(out count);

            for (int i = 0; i < count; i++)
            {
                IProfile profile = null;
                IxreRixSettingsControl.s_IxreRixSettings.GetProfile(i, out profile);

                _profiles.Add(new NSProfile(profile));
            }
        }

        /// <summary>
        /// Selects the list's own item for the application's current profile. _profile is that
        /// item before it is selected, so the selection handler does not set it on the application.
        /// </summary>
        private void UpdateSelectedProfile()
        {
            // Until an application is set, neither the selection nor `CurrentProfileId` changes.
            if (Application == null)
            {
                return;
            }

            IProfile profile = null;
            Application.GetProfile(out profile);

            _profile = null;

            if (profile != null)
            {
                NSProfile current = new NSProfile(profile);
                CurrentProfileId = current.ID;

                // `IndexOf` relies on `NSProfile` equality, so this new wrapper finds the list's
                // own item only when equality matches. Otherwise `_profile` stays null and the
                // selection is cleared.
                int index = _profiles.IndexOf(current);
                if (index >= 0)
                {
                    _profile = _profiles[index];
                }
            }

            PART_ListBox.SelectedItem = _profile;
        }

        static void OnApplicationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProfileListBox)d;
            control.UpdateSelectedProfile();
        }

        static void OnProfileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public IApplication Application
        {
            get { return (IApplication)GetValue(ApplicationProperty); }
            set { SetValue(ApplicationProperty, value); }
        }

        public Guid CurrentProfileId
        {
            get { return (Guid)GetValue(CurrentProfileIdProperty); }
            set 
            {
                SetValue(CurrentProfileIdProperty, value); }
        }

        public string ProfileName
        {
            get { return (string)GetValue(ProfileNameProperty); }
            set { SetValue(ProfileNameProperty, value); }
        }

        public Guid ProfileId
        {
            // Reads the selected item, not `CurrentProfileId`, and needs `_profile` to be
            // non-null.
            get { return _profile.ID; }
        }

        public ProfileListBox()
        {
            this.InitializeComponent();

            // Bound once, since `LoadProfiles` changes the collection in place.
            PART_ListBox.ItemsSource = _profiles;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Load first application
            IApplication application = null;

            // Setting `Application` here runs `UpdateSelectedProfile` before the list is filled,
            // so nothing matches yet. The call after `LoadProfiles` makes the real selection.
            IxreRixSettingsControl.s_IxreRixSettings.OpenDefaultApplication(out application);

            Application = application;

            SytaDex.Control control = IxreRixSettingsControl.s_IxreRixSettings;

            // this cannot be passed by ref, so it goes through a local
            SytaDex.INotificationClient client = this;

            // `Unloaded` unregisters this same instance.
            control.RegisterNotificationClient(ref client);

            LoadProfiles();
            UpdateSelectedProfile();
        }

        void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            SytaDex.Control control = IxreRixSettingsControl.s_IxreRixSettings;

            // this cannot be passed by ref, so it goes through a local
            SytaDex.INotificationClient client = this;

            control.UnregisterNotificationClient(ref client);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template's `PART_ListBox` replaces the current list only when it exists and is a
            // `ListBox`; otherwise the existing list is kept.
            var list = GetTemplateChild("PART_ListBox") as ListBox;

            if (list != null)
            {
                PART_ListBox = list;
            }
        }

        private void SetProfileOnApplication()
        {
            // Does nothing unless both a chosen item and an application exist.
            if (_profile != null)
            {
                if (Application != null)
                {
                    Application.SetProfile(_profile.INSProfile);
                }
            }
        }

        public void ApplicationChanged(Guid appId)
        {
            System.Console.WriteLine("ProfileSelector ApplicationChanged");

            // Dispatch call as it can cause conflict, with object currently used in another form.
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
        /// Searches the engine's list for the new profile, then on the window's thread reloads
        /// _profiles and selects the list's own item for it. _profile is that item before it is
        /// selected, so the selection handler does not set it on the application.
        /// </summary>
        public void ProfileAdded(Guid profileId)
        {
            int count = 0;

            IxreRixSettingsControl.s_IxreRixSettings.GetProfileCount(out count);

            // The search runs on the calling thread, and for each ID match a reload and a
            // selection are queued on the dispatcher.
            for (int i = 0; i < count; i++)
            {
                IProfile profile = null;
                IxreRixSettingsControl.s_IxreRixSettings.GetProfile(i, out profile);

                Guid id;
                profile.GetId(out id);

                if (profileId == id)
                {
                    NSProfile added = new NSProfile(profile);

                    System.Console.WriteLine("ProfileSelector ApplicationChanged");

                    // Dispatch call as it can cause conflict, with object currently used in another form.
                    Dispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Normal,
                        new Action(
                            delegate()
                            {
                                // The reload replaces every wrapper, so the added profile is found
                                // again in the new list by equality before it is selected.
                                LoadProfiles();

                                int index = _profiles.IndexOf(added);
                                if (index >= 0)
                                {
                                    _profile = _profiles[index];
                                    PART_ListBox.SelectedItem = _profile;
                                }
                            }));
                }
            }
        }

        public void ProfileRemoved(Guid profileId)
        {
            // The reload drops the removed profile, then the application's profile is selected
            // again.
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
        /// This handler and the empty ones after it, through `ProfileSettingChanged`, ignore their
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
        }

        private void PART_ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = e.AddedItems;

            // An added item is stored and assigned to the application only if it differs from
            // `_profile`. This is why a user's pick reaches the application, while code that sets
            // `_profile` before changing the selection does not.
            for (int i = 0; i < items.Count; i++)
            {
                NSProfile profile = (NSProfile)items[i];

                if (_profile != profile)
                {
                    _profile = profile;

                    SetProfileOnApplication();
                }
            }
        }

        private void PART_ListBox_AddClick(object sender, RoutedEventArgs e)
        {
            if (_profile != null)
            {
                IProfile out_profile = null;
                // The copy returned here is not kept. After the reload, the selection goes back to
                // the application's profile rather than to the copy.
                IxreRixSettingsControl.s_IxreRixSettings.DuplicateProfile(_profile.ID, out out_profile);

                LoadProfiles();
                UpdateSelectedProfile();
            }
        }

        private void PART_ListBox_DelClick(object sender, RoutedEventArgs e)
        {
            if (_profile != null)
            {
                // After removal, `_profile` is cleared, and the reload and `UpdateSelectedProfile`
                // set it to the item for whatever profile the application now reports.
                // `SetProfileOnApplication` then assigns that item back; if no item matches,
                // nothing is assigned.
                IxreRixSettingsControl.s_IxreRixSettings.RemoveProfile(_profile.INSProfile);

                _profile = null;

                LoadProfiles();
                UpdateSelectedProfile();

                SetProfileOnApplication();
            }
        }

        private void PART_ListBox_ResetClick(object sender, RoutedEventArgs e)
        {
            if (_profile != null)
            {
                bool canBeReset = false;

                // The profile is reset only when it allows it, and the list is not reloaded
                // afterwards.
                _profile.INSProfile.CanBeReset(out canBeReset);

                if (canBeReset)
                {
                    _profile.INSProfile.Reset();
                }
            }
        }
    }
}
