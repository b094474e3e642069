using System;
using SytaDex;

namespace IxreRixSettingsWPFControls.ProfileControls
{
    /// <summary>
    /// Wraps an engine profile for the profile controls: shown as the profile's name, and equal to
    /// any wrapper of the same profile ID.
    /// </summary>
    public class NSProfile
    {
        private readonly Guid _id;

        public NSProfile(IProfile profile)
        {
            INSProfile = profile;
            profile.GetId(out _id);
        }

        public Guid ID
        {
            get { return _id; }
        }

        public IProfile INSProfile { get; private set; }

        public override string ToString()
        {
            string name;
            INSProfile.GetName(out name);
            return name;
        }

        public override bool Equals(object obj)
        {
            NSProfile other = obj as NSProfile;
            return other != null && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }
    }
}
