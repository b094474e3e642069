// Stand-in for ObnenexAPILib, the COM API of the Obnenex audio driver: a small profile list, the current profile and the global effect state, kept in memory.
using System;
using System.Collections.Generic;

namespace ObnenexAPILib
{
    public class ObnenexControl
    {
        private readonly List<string> _profiles = new List<string>() { "Music", "Movie", "Gaming" };
        private string _currentProfile = "Music";
        private bool _globalFx = false;

        public void GetAllProfiles(out Array profiles, out int count)
        {
            profiles = _profiles.ToArray();
            count = _profiles.Count;
        }

        public void GetCurrentProfile(out string profile)
        {
            profile = _currentProfile;
        }

        /// <summary>
        /// Names match without regard to case.
        /// </summary>
        public void SetCurrentProfile(string profile)
        {
            _currentProfile = _profiles.Find(p => String.Compare(p, profile, StringComparison.InvariantCultureIgnoreCase) == 0);
        }

        /// <summary>
        /// The device this stands in for is an HTC Vive optimized one.
        /// </summary>
        public void IsHTCViveOptimized(out bool optimized)
        {
            optimized = true;
        }

        public void SetGlobalFx(bool enable)
        {
            _globalFx = enable;
        }
    }
}
