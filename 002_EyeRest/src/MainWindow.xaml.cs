/*
 * Runs a window that is shown or hidden according to a Debug registry value, and applies scene
 * changes that come from a SceneMode registry value or from four buttons. If App.bDebugMode is
 * set, the window is simply shown. Otherwise the constructor reads both values once, then starts
 * two WMI RegistryValueChangeEvent watchers. Their handlers run on a WMI thread and pass the
 * window changes, scene calls and the close request to the Dispatcher. Window_Closed stops and
 * disposes whichever watchers were created.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Management;
using Microsoft.Win32;

namespace EyeRest
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Created only when App.bDebugMode is false, so it stays null in debug mode and
        /// Window_Closed checks for null.
        /// </summary>
        private System.Management.ManagementEventWatcher DebugModeWatcher;
        private System.Management.ManagementEventWatcher SceneModeWatcher;


        public MainWindow()
        {
            InitializeComponent();         
         
            // In this branch no registry value is read and no watcher starts, so later registry
            // writes have no effect on the window.
            if (App.bDebugMode == true)
            {
                Visibility = Visibility.Visible;
                WindowState = WindowState.Normal;
                Opacity = 100;
            }
            else
            {
                int DebugMode = 0;
                // GetValue returns the default 0 when the value is missing and null when the key
                // is missing; Convert.ToInt32 turns null into 0, so both cases hide the window.
                DebugMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest","Debug",0));
                if (DebugMode > 0)
                {
                    Visibility = Visibility.Visible;
                    WindowState = WindowState.Normal;
                    Opacity = 100;
                }
                else
                {
                    // Writes Debug back as a DWORD 0, so the value exists with a known type from
                    // now on.
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "Debug", 0, RegistryValueKind.DWord);
                    Visibility = System.Windows.Visibility.Hidden;
                    WindowState = WindowState.Minimized;
                    Opacity = 0;
                }
                //Monitor Debug Register Value
                WqlEventQuery DebugModeQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' " +
                "AND KeyPath='SOFTWARE\\\\PELRAVEL\\\\ActiveX_Service\\\\EyeRest' AND ValueName='Debug'");
                // Started only after the first read, so the constructor's own write above does not
                // reach the handler; later changes run DebugModeWatcher_EventArrived on a WMI
                // thread.
                DebugModeWatcher = new System.Management.ManagementEventWatcher(DebugModeQuery);
                DebugModeWatcher.EventArrived += new System.Management.EventArrivedEventHandler(DebugModeWatcher_EventArrived);
                DebugModeWatcher.Start();


                int SceneMode = 0;
                SceneMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "SceneMode", 0));

                // Values below STANDARD (1), including a missing value, are not applied and are
                // reset to 0. For example, a stored 3 is passed to App.SetSceneMode and left in
                // place.
                if (SceneMode >= (int)ScenaMax.SceneSelection.STANDARD)
                {
                    App.SetSceneMode(SceneMode);
                    // After 255 is passed on, it is cleared to 0 so the next start does not see it
                    // again; SceneModeWatcher starts later, so this write raises no event.
                    if(SceneMode == 255)
                    {
                        // clear register value
                        Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "SceneMode", 0, RegistryValueKind.DWord);
                    }
                }
                else
                {
                    //Initialize RegsetKey 
                    Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "SceneMode", 0, RegistryValueKind.DWord);
                }

                //Monitor SceneMode Register Value
                WqlEventQuery SceneModeQuery = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' " +
                "AND KeyPath='SOFTWARE\\\\PELRAVEL\\\\ActiveX_Service\\\\EyeRest' AND ValueName='SceneMode'");
                SceneModeWatcher = new System.Management.ManagementEventWatcher(SceneModeQuery);
                SceneModeWatcher.EventArrived += new System.Management.EventArrivedEventHandler(SceneModeWatcher_EventArrived);
                SceneModeWatcher.Start();
            }

        }
        private void DebugModeWatcher_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
        {
            int DebugMode = 0;
            // The registry is read on the WMI thread; only the window property changes are sent to
            // the Dispatcher.
            DebugMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "Debug", 0));
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (DebugMode > 0)
                {
                    Visibility = Visibility.Visible;
                    WindowState = WindowState.Normal;
                    Opacity = 100;
                }
                else
                {
                    Visibility = System.Windows.Visibility.Hidden;
                    WindowState = WindowState.Minimized;
                    Opacity = 0;
                }
            }));
        }


        /// <summary>
        /// Unlike startup, every value except 255 is passed on, including 0. The call is handed
        /// from the WMI thread to the window's Dispatcher.
        /// </summary>
        private void SceneModeWatcher_EventArrived(object sender, System.Management.EventArrivedEventArgs e)
        {
            int SceneMode = 0;
            SceneMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\PELRAVEL\ActiveX_Service\EyeRest", "SceneMode", 0));

            if (SceneMode != 255)
            {
                this.Dispatcher.Invoke(new Action(() => App.SetSceneMode(SceneMode)));
            }
            else
            {
                // close debug window
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new DispatcherDelegateWindowClose(CloseWindow));
            }

        }
        /// <summary>
        /// Gives Dispatcher.Invoke a concrete delegate type for CloseWindow.
        /// </summary>
        private delegate void DispatcherDelegateWindowClose();

        void CloseWindow()
        {
            // Closing raises Window_Closed, which stops and disposes both watchers.
            Close();
        }
        
        #region Events

        /// <summary>
        /// The buttons call App.SetSceneMode directly with the fixed numbers 0 to 3 and do not
        /// write SceneMode to the registry.
        /// </summary>
        private void Standard_Click(object sender, RoutedEventArgs e)
        {
            App.SetSceneMode(0);
        }

        private void Cinema_Click(object sender, RoutedEventArgs e)
        {
            App.SetSceneMode(1);
        }

        private void EyeCare_Click(object sender, RoutedEventArgs e)
        {
            App.SetSceneMode(2);
        }

        private void Gaming_Click(object sender, RoutedEventArgs e)
        {
            App.SetSceneMode(3);
        }
        #endregion

        /// <summary>
        /// Stop is called before Dispose on each watcher; either may be null if the window was
        /// built in debug mode.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (DebugModeWatcher != null)
            {
                DebugModeWatcher.Stop();
                DebugModeWatcher.Dispose();
            }

            if (SceneModeWatcher != null)
            {
                SceneModeWatcher.Stop();
                SceneModeWatcher.Dispose();
            }
        }



    }
}
