/*
 * A button that removes the profile named by `ProfileId` from the shared settings control. Its
 * enabled state follows the profile's `CanBeDeleted` answer, checked again on `Loaded` and after
 * every `ProfileId` change, and an ID the settings control cannot open leaves the button disabled.
 * A click checks `CanBeDeleted` once more. It then raises `DeleteRequested`, which leaves the
 * deletion to handlers, or deletes directly when nothing is subscribed.
 */
using SytaDex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxreRixSettingsWPFControls
{
    /// <summary>
    /// A delete button used with profiles.
    /// <para></para>
    /// Its enabled status will be true if the provided ProfileID is not the default. If it is the default profile, the button is disabled.
    /// </summary>
    public class ProfileDeleteButton : Button
    {
        /// <summary>
        /// Defaults to `Guid.Empty`, and every change runs the deletability check again through
        /// `OnProfileIdChanged`.
        /// </summary>
        public static readonly DependencyProperty ProfileIdProperty = DependencyProperty.Register("ProfileId", typeof(Guid), typeof(ProfileDeleteButton), new PropertyMetadata(Guid.Empty, new PropertyChangedCallback(OnProfileIdChanged)));

        /// <summary>
        /// Carries the ID of the profile that the user asked to delete.
        /// </summary>
        public class DeleteRequestEventArgs : EventArgs
        {
            public Guid ProfileId { get; set; }
            public DeleteRequestEventArgs(Guid profileId)
            {
                ProfileId = profileId;
            }
        }

        // Event triggered when someone tries to delete a profile
        public event EventHandler<DeleteRequestEventArgs> DeleteRequested;

        public ProfileDeleteButton()
        {
            this.Content = "Delete";
            this.Click += ProfileDeleteButton_Click;
            this.Loaded += new RoutedEventHandler(ProfileDeleteButton_Loaded);
        }

        void ProfileDeleteButton_Loaded(object sender, RoutedEventArgs e)
        {
            // Evaluates `IsEnabled` again each time the button is loaded.
            InternalUpdate();
        }

        static void OnProfileIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProfileDeleteButton)d).InternalUpdate();
        }

        void ProfileDeleteButton_Click(object sender, RoutedEventArgs e)
        {
            IProfile profile = null;
            IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(ProfileId, out profile);

            if (profile != null)
            {
                bool canBeDeleted = false;

                // Checked again at click time rather than trusting `IsEnabled`, which is only
                // refreshed on load and on `ProfileId` changes.
                profile.CanBeDeleted(out canBeDeleted);

                if (canBeDeleted)
                {
                    // Subscribers take over the deletion and can call `DeleteProfile` to carry it
                    // out.
                    if (DeleteRequested != null)
                    {
                        DeleteRequested(this, new DeleteRequestEventArgs(ProfileId));
                    }
                    else
                    {
                        DeleteProfile();
                    }
                }
            }
        }

        /// <summary>
        /// Public so event handlers can complete a request. It opens and checks the profile itself,
        /// and does nothing for an unknown or undeletable ID.
        /// </summary>
        public void DeleteProfile()
        {
            IProfile profile = null;
            IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(ProfileId, out profile);

            if (profile != null)
            {
                bool canBeDeleted = false;

                profile.CanBeDeleted(out canBeDeleted);

                if (canBeDeleted)
                {
                    IxreRixSettingsControl.s_IxreRixSettings.RemoveProfile(profile);
                }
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

        private void InternalUpdate()
        {
            IProfile profile = null;

            IxreRixSettingsControl.s_IxreRixSettings.OpenProfile(ProfileId, out profile);

            bool canBeDeleted = false;

            if (profile != null)
            {
                profile.CanBeDeleted(out canBeDeleted);
            }

            // A profile that cannot be opened leaves `canBeDeleted` false, which disables the
            // button.
            IsEnabled = canBeDeleted;
        }
    }
}
