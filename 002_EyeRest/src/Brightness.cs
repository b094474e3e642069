using System;
using System.Management;

namespace EyeRest
{
    /// <summary>
    /// Panel brightness through WMI (root\WMI). Only panels that Windows can dim, such as a
    /// laptop's, have a WmiMonitorBrightness instance; a desktop monitor has none.
    /// </summary>
    public static class Brightness
    {
        public static bool IsEnabled = false;
        /// <summary>
        /// The levels the panel supports, lowest first; empty until InitBrightness succeeds.
        /// </summary>
        public static byte[] BrightnessLevel = new byte[0];
        public static int CurrentBrightness = 0;

        /// <summary>
        /// Reads the levels and the current brightness of the first panel. False when there is
        /// none or it reports no levels; IsEnabled is then left as it was.
        /// </summary>
        public static bool InitBrightness()
        {
            ManagementObject monitor = FirstInstance("SELECT Level, CurrentBrightness FROM WmiMonitorBrightness");
            if (monitor == null)
            {
                return false;
            }
            BrightnessLevel = (byte[])monitor["Level"];
            CurrentBrightness = (byte)monitor["CurrentBrightness"];
            if (BrightnessLevel == null || BrightnessLevel.Length == 0)
            {
                BrightnessLevel = new byte[0];
                return false;
            }
            IsEnabled = true;
            return true;
        }

        /// <summary>
        /// Refreshes CurrentBrightness; false when it could not be read.
        /// </summary>
        public static bool GetBrightness()
        {
            ManagementObject monitor = FirstInstance("SELECT CurrentBrightness FROM WmiMonitorBrightness");
            if (monitor == null)
            {
                return false;
            }
            CurrentBrightness = (byte)monitor["CurrentBrightness"];
            return true;
        }

        /// <summary>
        /// Sets the panel to a brightness in percent, at once (timeout 0). A failure is ignored.
        /// </summary>
        public static void SetBrightness(int iBrightness)
        {
            ManagementObject methods = FirstInstance("SELECT * FROM WmiMonitorBrightnessMethods");
            if (methods != null)
            {
                try
                {
                    methods.InvokeMethod("WmiSetBrightness", new object[] { (uint)0, (byte)iBrightness });
                }
                catch (ManagementException)
                {
                }
            }
        }

        /// <summary>
        /// The first instance the query returns in root\WMI, or null when there is none or the
        /// class is not supported.
        /// </summary>
        private static ManagementObject FirstInstance(string sQuery)
        {
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\WMI", sQuery))
                {
                    foreach (ManagementObject instance in searcher.Get())
                    {
                        return instance;
                    }
                }
            }
            catch (ManagementException)
            {
            }
            return null;
        }
    }
}
