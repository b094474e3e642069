/*
 * Keeps a single instance of the application running, and exits at startup unless WMI finds a
 * matching Plug and Play device and the ObnenexControl can be created. On success it records 3
 * under "APIVer" in the 32-bit registry view, and Application_Exit sets that value back to 0. The
 * static helpers switch profiles and toggle a global effect through the shared NH3Controller. That
 * controller stays null until startup creates it, so AppSetCurrentProfileName and AppSetVRState
 * guard on bInitObnenex3, while the SetNH3 methods they call do not.
 */
using System;
using System.Management;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace ObnenexMonitor
{
    public partial class App : Application
    {
        /// <summary>
        /// Named mutex kept for the application's lifetime so a later instance finds it already
        /// present.
        /// </summary>
        private Mutex _mutex;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // When the name already exists, another instance holds it, so this process quits
                // at once.
                _mutex = Mutex.OpenExisting("ObnenexMonitor");
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Created with initial ownership, so this instance now claims the name.
                _mutex = new Mutex(true, "ObnenexMonitor");
            }

            if (CheckNH3APOExist())
            {
                try
                {
                    bInitObnenex3 = true;
                    NH3Controller = new ObnenexAPILib.ObnenexControl();
                    RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", "APIVer", 3,
                        RegistryView.Registry32);
                }
                catch
                {
                    bInitObnenex3 = false;
                }
            }

            // Reached with the flag false when no device matched or the controller constructor
            // threw.
            if (!bInitObnenex3)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Returns null when the key or value is missing, and also on any exception.
        /// </summary>
        public static object RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName,
            RegistryView hKeyView = RegistryView.Default)
        {
            try
            {
                using (RegistryKey RootHKey = RegistryKey.OpenBaseKey(hKey, hKeyView))
                using (RegistryKey MyKey = RootHKey.OpenSubKey(sRegPath, false))
                {
                    if (MyKey != null)
                        return MyKey.GetValue(sValueName, null);
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// CreateSubKey builds any missing path, and all errors are silently ignored.
        /// </summary>
        public static void RegistryWriteValue(RegistryHive hKey, string sRegPath, string sValueName, object oValue,
            RegistryView hKeyView = RegistryView.Default)
        {
            try
            {
                using (RegistryKey RootHKey = RegistryKey.OpenBaseKey(hKey, hKeyView))
                using (RegistryKey MyKey = RootHKey.CreateSubKey(sRegPath))
                {
                    if (MyKey != null) MyKey.SetValue(sValueName, oValue);
                }
            }
            catch
            {
            }
        }

        public static bool AppSetCurrentProfileName(string sProfileName)
        {
            if (bInitObnenex3)
            {
                // An empty name falls back to the profile that was active before the last switch.
                // Example: current "Music", call "Game" switches and stores "Music"; a later call
                // with "" switches back to "Music" and stores "Game".
                if (sProfileName != "")
                    SetNH3ProfileName(sProfileName);
                else
                    SetNH3ProfileName(sNH3DefaultProfile);
            }

            // Returns true whether or not the switch happened.
            return true;
        }

        public static bool AppSetVRState(bool IsEnable)
        {
            if (bInitObnenex3)
            {
                SetNH3VRState(IsEnable);
            }

            return true;
        }

        public static bool SetNH3ProfileName(string sProfileName)
        {
            Array allProfiles = Array.CreateInstance(typeof(int), 0);
            int dwCount = 0;
            try
            {
                // If listing profiles fails, no profile is changed and false is returned.
                NH3Controller.GetAllProfiles(out allProfiles, out dwCount);
            }
            catch
            {
                return false;
            }

            for (int i = 0; i < dwCount; ++i)
            {
                // An element that is not a string becomes null and matches no name.
                string sName = allProfiles.GetValue(i) as string;
                if (String.Compare(sName, sProfileName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    try
                    {
                        // sNH3DefaultProfile takes the profile being replaced, only once the switch
                        // is made.
                        string sCurrentProfile;
                        NH3Controller.GetCurrentProfile(out sCurrentProfile);
                        if (String.Compare(sCurrentProfile, sProfileName, StringComparison.InvariantCultureIgnoreCase) != 0)
                        {
                            NH3Controller.SetCurrentProfile(sProfileName);
                            sNH3DefaultProfile = sCurrentProfile;
                        }
                    }
                    catch
                    {
                    }

                    // True once the name is found, even if reading or setting the current profile
                    // threw.
                    return true;
                }
            }

            // No listed profile matched the requested name.
            return false;
        }

        public static bool SetNH3VRState(bool IsEnable)
        {
            bool isHTC = false;
            try
            {
                // The global effect is changed only when the controller reports this flag as true;
                // the result is true in every case.
                NH3Controller.IsHTCViveOptimized(out isHTC);
                if (isHTC)
                {
                    NH3Controller.SetGlobalFx(IsEnable);
                }
            }
            catch
            {
            }

            return true;
        }

        bool CheckNH3APOExist()
        {
            ManagementObjectSearcher searcherPnP = null;
            // Up to 31 attempts, sleeping one second after each failed construction.
            for (int i = 0; searcherPnP == null && i <= 30; ++i)
            {
                try
                {
                    searcherPnP = new ManagementObjectSearcher(@"root\CIMV2",
                        @"SELECT DeviceID FROM Win32_PnPEntity WHERE ClassGuid='{5c4c3332-344d-483c-8739-259e934c9cc8}'");
                    if (searcherPnP != null)
                        break;
                }
                catch (Exception)
                {
                    searcherPnP = null;
                    Thread.Sleep(1000);
                }
            }

            if (searcherPnP == null)
                return false;
            foreach (ManagementObject queryObj in searcherPnP.Get())
            {
                string sDevID = (string) queryObj.Properties["DeviceID"].Value;
                // Case-insensitive substring match on each returned DeviceID; the first hit is
                // enough.
                if (sDevID.IndexOf(@"MISALIN_NH3APO", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    return true;
            }

            return false;
        }

        void Application_Exit(object sender, ExitEventArgs e)
        {
            // Writes 0 to the same value in the same 32-bit view that startup set to 3.
            RegistryWriteValue(RegistryHive.LocalMachine, @"SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", "APIVer", 0,
                RegistryView.Registry32);
        }


        /// <summary>
        /// Set only during startup, and read by the App-level wrappers before they touch
        /// NH3Controller.
        /// </summary>
        private static bool bInitObnenex3 = false;
        public static string sObnenexRegPath = "";
        public static string sObnenexVRRegPath = "";
        public static ObnenexAPILib.ObnenexControl NH3Controller = null;
        /// <summary>
        /// Empty until the first successful switch to a different profile.
        /// </summary>
        public static string sNH3DefaultProfile = "";
    }
}
