/*
 * Keeps the native settings in step with two registry values under the shared ActiveX_Service key:
 * Profile, which holds a profile name or the words Standard or close, and VRState, where 1 means
 * enabled. The constructor applies both values once and normalizes them, then starts a WMI
 * RegistryValueChangeEvent watcher for each. The watcher handlers reread the value and call
 * App.AppSetCurrentProfileName or App.AppSetVRState. Writing close to Profile clears the profile
 * and closes the window, and Window_Closed then stops and disposes both watchers.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ObnenexMonitor.Properties;
using System.Management;
using System.Windows.Controls;
using Microsoft.Win32;

namespace ObnenexMonitor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Used with Dispatcher.BeginInvoke so that CloseWindow runs on the UI thread.
        /// </summary>
        private delegate void DispatcherDelegateWindowClose();
        private ManagementEventWatcher ObnenexProfileWatcher;
        private ManagementEventWatcher ObnenexVRStateWatcher;

        public MainWindow()
        {
            InitializeComponent();

            // A missing key gives null, which Convert.ToString turns into an empty string.
            // Standard maps to an empty profile name, while an empty value or a leftover close is
            // rewritten as empty. This write happens before the profile watcher starts, so it does
            // not raise the handler.
            string sProfileName = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", ""));
            if ((sProfileName != "") && (sProfileName != "Standard") && (sProfileName != "close"))
            {
                App.AppSetCurrentProfileName(sProfileName);
            }
            else if (sProfileName == "Standard")
            {
                sProfileName = "";
                App.AppSetCurrentProfileName(sProfileName);
            }
            else
            {
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", "", RegistryValueKind.String);
            }

            // Backslashes in the key path are doubled inside the WQL string literal. Events from
            // this watcher arrive on a WMI thread, not the UI thread.
            WqlEventQuery obnenexProfileQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\PELRAVEL\\ActiveX_Service\\Obnenex' AND ValueName='Profile'");
            ObnenexProfileWatcher = new ManagementEventWatcher(obnenexProfileQuery);
            ObnenexProfileWatcher.EventArrived += new EventArrivedEventHandler(ObnenexProfileWatcher_EventArrived);
            ObnenexProfileWatcher.Start();

            // A missing key or value gives 0. Any value other than 1 disables VR and is written
            // back as 0, so a stored 2 becomes 0.
            int nVRState = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"VRState", 0));
            if (nVRState == 1)
            {
                App.AppSetVRState(true);
            }
            else
            {
                App.AppSetVRState(false);

                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"VRState", 0, RegistryValueKind.DWord);
            }

            WqlEventQuery obnenexVRStateQuery = new WqlEventQuery(@"SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\PELRAVEL\\ActiveX_Service\\Obnenex' AND ValueName='VRState'");
            ObnenexVRStateWatcher = new ManagementEventWatcher(obnenexVRStateQuery);
            ObnenexVRStateWatcher.EventArrived += new EventArrivedEventHandler(ObnenexVRStateWatcher_EventArrived);
            ObnenexVRStateWatcher.Start();
        }

        void ObnenexVRStateWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The event data is not read; the current value is fetched again. Unlike the
            // constructor, a value other than 1 is not rewritten to 0 here.
            int nVRState = Convert.ToInt32(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"VRState", 0));
            if (nVRState == 1)
            {
                App.AppSetVRState(true);
            }
            else
            {
                App.AppSetVRState(false);
            }
        }

        private void ObnenexProfileWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string sProfileName = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", ""));
            if ((sProfileName != "") && (sProfileName != "Standard") && (sProfileName != "close"))
            {
                App.AppSetCurrentProfileName(sProfileName);
            }
            else if (sProfileName == "close")
            {
                // close is the shutdown request. The handler clears the profile and resets the
                // value, then closes the window through the Dispatcher because it runs off the UI
                // thread. The close is queued, not waited for, because Window_Closed stops this
                // watcher, which waits for this handler.
                sProfileName = "";
                App.AppSetCurrentProfileName(sProfileName);
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", "", RegistryValueKind.String);
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DispatcherDelegateWindowClose(CloseWindow));
            }
            else if (sProfileName == "Standard")
            {
                sProfileName = "";
                // Standard selects the default profile, which is passed to the library as an empty
                // name.
                App.AppSetCurrentProfileName(sProfileName);
            }
            else if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", null) == null)
            {
                // This is reached only for an empty or missing value, since every other non-empty
                // string matched above. Only a missing value is written: writing an empty one
                // again would raise this event again.
                Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\Obnenex", @"Profile", "", RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Runs on the UI thread through the dispatcher; closing the window raises Window_Closed.
        /// </summary>
        void CloseWindow()
        {
            Close();
        }

        /// <summary>
        /// Each watcher is stopped before it is disposed, so no further events arrive.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            ObnenexProfileWatcher.Stop();
            ObnenexProfileWatcher.Dispose();

            ObnenexVRStateWatcher.Stop();
            ObnenexVRStateWatcher.Dispose();
        }
    }
}
