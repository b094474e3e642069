/*
 * Runs a single-instance WPF background process that finds which of two native settings components
 * is installed, initializes the matching part of ObnenexLib.dll, and releases it on exit.
 * Application_Startup takes a named mutex, scans two lists of uninstall registry keys for a
 * DisplayVersion, and records the matching key path and an init flag in static fields.
 * AppSetCurrentProfileName and AppSetVRState read those fields on every call and recheck that the
 * component still reports a version before calling into the library. Application_Exit undoes each
 * initialization that startup performed and resets the APIVer registry value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;

namespace ObnenexMonitor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a field for the life of the process so the named mutex stays open; later
        /// instances detect this one by opening it by name.
        /// </summary>
        private Mutex _mutex;

        /// <summary>
        /// Set right after the matching Init call returns. Application_Exit uses them to pair each
        /// Init with one Uninit, and the App* wrappers make no native call while they are false.
        /// </summary>
        private static bool bInitObnenex = false;
        private static bool bInitObnenexVR = false;

        /// <summary>
        /// Uninstall key path where DisplayVersion was found at startup; it stays empty when no key
        /// matched, and the matching init flag is then false.
        /// </summary>
        public static string sObnenexRegPath = "";
        public static string sObnenexVRRegPath = "";

        [DllImport(@"ObnenexLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void InitObnenexSettings();

        [DllImport(@"ObnenexLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void UninitObnenexSettings();

        [DllImport(@"ObnenexLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void InitObnenexVRSettings();

        [DllImport(@"ObnenexLib.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern void UninitObnenexVRSettings();

        /// <summary>
        /// The profile name crosses the boundary as a BSTR in both directions, and the bool results
        /// are marshaled as one-byte values.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        public static extern void GetCurrentProfileName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] out string str);

        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool SetCurrentProfileName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string str);

        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool GetRenderState();

        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool SetRenderState([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Bool)] bool bRenderState);

        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool SetVRStateEnable();

        [System.Runtime.InteropServices.DllImport(@"ObnenexLib.dll", SetLastError = true)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        public static extern bool SetVRStateDisable();

        /// <summary>
        /// Candidate uninstall keys for the main component, tried in order; the first one with a
        /// non-empty DisplayVersion is taken.
        /// </summary>
        private List<string> ObnenexRegistryKeys = new List<string>()
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{c91e8b2b-d766-452f-a564-632eb0c9083a}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{c86c5226-abea-46b1-b302-7f10ca311ce7}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{05c7b70a-5d25-419a-9b71-76900393b641}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{38ee2d7b-ccc4-4b57-86e2-3d32eb0c2afe}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{1d61a949-2913-4469-a587-847b2e9cbf41}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{81509228-88dc-4584-ae60-e95f40a7030d}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{9f687246-58e1-42c1-b02c-49def572faa8}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{8da975d5-9ed1-4f73-8fb7-96f3e9b2100f}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{01d181cf-8af5-492c-b8c3-faa7c205c420}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{97024b50-cc9a-4c2b-9272-aea1246e6bba}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{2c2e5bf3-1d6e-491f-b41f-b11b9ddc8db1}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{1aa9ce3c-690b-48d4-bf01-6b7055504765}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{cf4de9b2-a4ef-4569-8d99-d2fdd3b85cea}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{7acff911-8114-44bf-8400-0d29c4c3841c}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{7990154e-d2b0-4247-b52f-cc0299653b35}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{b08c4225-445c-4e26-9105-3f60e1af6af3}"
        };

        /// <summary>
        /// The VR component is scanned separately, so either component can be present without the
        /// other.
        /// </summary>
        private List<string> ObnenexVRRegistryKeys = new List<string>()
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{72de99fd-06be-4630-bc3c-b947e843a326}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{cb762380-efd6-408a-9f90-0c66625b1799}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{48d3cec6-b2e7-49ee-b6a3-dd29e0335b07}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{11cb3406-ad82-401a-8494-166defd90562}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{2b61caff-3f7a-49af-9884-da3da0cf4610}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{d6102f25-bb0e-4444-bda7-cc349c8d95a5}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{29dcab99-1f56-4497-aeb0-d8eeecf554e2}",
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{3d84610f-4cfb-4165-aa15-bb859bd0f0e3}"
        };

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            System.Threading.Thread.Sleep(500);
            try
            {
                // Single-instance check: the mutex must be found on all three attempts, one second
                // apart, before this process exits. If it disappears partway, say before the
                // second attempt, OpenExisting throws and this process creates and takes the mutex
                // instead.
                for (int i = 0; i < 3; i++)
                {
                    _mutex = Mutex.OpenExisting("ObnenexMonitor");
                    // Only the handle opened here is closed; the other process keeps its own
                    // handle.
                    _mutex.Close();
                    System.Threading.Thread.Sleep(1000);
                }

                Environment.Exit(0);
            }
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {
                // initiallyOwned is true, and from here on later instances find this mutex with
                // OpenExisting.
                _mutex = new Mutex(true, "ObnenexMonitor");
            }

            string sObnenexVersion = "";
            // When no key matches, sObnenexVersion ends as the empty string read for the last key,
            // which skips initialization below.
            foreach (string sRegPath in ObnenexRegistryKeys)
            {
                sObnenexVersion = RegistryReadValue(RegistryHive.LocalMachine, sRegPath, "DisplayVersion");
                if (sObnenexVersion != "")
                {
                    sObnenexRegPath = sRegPath;
                    break;
                }
            }

            if (sObnenexVersion != "")
            {
                InitObnenexSettings();
                bInitObnenex = true;

                // APIVer is set to 2 only when the main component was initialized;
                // Application_Exit sets it back to 0.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"APIVer", 2, RegistryValueKind.DWord);
            }

            string sObnenexVRVersion = "";
            foreach (string sRegPath in ObnenexVRRegistryKeys)
            {
                sObnenexVRVersion = RegistryReadValue(RegistryHive.LocalMachine, sRegPath, "DisplayVersion");
                if (sObnenexVRVersion != "")
                {
                    sObnenexVRRegPath = sRegPath;
                    break;
                }
            }

            if (sObnenexVRVersion != "")
            {
                InitObnenexVRSettings();
                bInitObnenexVR = true;
            }

            // With neither component found there is nothing to drive, so the process exits.
            if ((!bInitObnenex) && (!bInitObnenexVR))
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Reads a string value from the 32-bit registry view and falls back to the 64-bit view
        /// only when the subkey is absent there. If the subkey exists in the 32-bit view but lacks
        /// the value, the result is empty and the 64-bit view is not checked. A missing key or
        /// value yields an empty string; a value of a non-string type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static string RegistryReadValue(RegistryHive hKey, string sRegPath, string sValueName)
        {
            string regValue = "";
            RegistryKey baseKey = RegistryKey.OpenBaseKey(hKey, RegistryView.Registry32);
            using (RegistryKey sk = baseKey.OpenSubKey(sRegPath, false))
            {
                if (sk != null)
                {
                    regValue = (string)sk.GetValue(sValueName, "");
                }
                else
                {
                    baseKey = RegistryKey.OpenBaseKey(hKey, RegistryView.Registry64);
                    using (RegistryKey sk1 = baseKey.OpenSubKey(sRegPath, false))
                    {
                        if (sk1 != null)
                        {
                            regValue = (string)sk1.GetValue(sValueName, "");
                        }
                    }
                }
            }

            return regValue;
        }

        /// <summary>
        /// Returns the library result only when the main component was initialized and its
        /// uninstall key still has a DisplayVersion; otherwise it returns true without a native
        /// call, so callers cannot tell a skipped call from a successful one.
        /// </summary>
        public static bool AppSetCurrentProfileName(string sProfileName)
        {
            if (bInitObnenex)
            {
                string sObnenexVersion = RegistryReadValue(RegistryHive.LocalMachine, sObnenexRegPath, "DisplayVersion");
                if (sObnenexVersion != "")
                {
                    return SetCurrentProfileName(sProfileName);
                }
            }

            return true;
        }

        /// <summary>
        /// Chooses the enable or disable export from IsEnable under the same two checks as
        /// AppSetCurrentProfileName; the native results are ignored and the method returns true in
        /// every case.
        /// </summary>
        public static bool AppSetVRState(bool IsEnable)
        {
            if (bInitObnenexVR)
            {
                string sObnenexVRVersion = RegistryReadValue(RegistryHive.LocalMachine, sObnenexVRRegPath, "DisplayVersion");
                if (sObnenexVRVersion != "")
                {
                    if (IsEnable)
                    {
                        SetVRStateEnable();
                    }
                    else
                    {
                        SetVRStateDisable();
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Each Uninit runs only if its Init ran at startup. APIVer is reset to 0 even when only
        /// the VR component was initialized, although startup wrote 2 only for the main component.
        /// </summary>
        private void Application_Exit(object sender, ExitEventArgs e)
        {
            if (bInitObnenex)
            {
                UninitObnenexSettings();
            }

            if (bInitObnenexVR)
            {
                UninitObnenexVRSettings();
            }

            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"APIVer", 0, RegistryValueKind.DWord);
        }
    }
}
