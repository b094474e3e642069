using System;
using System.Threading;
using System.Windows;

namespace VideoCardMonitor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex _mutex = null;

        public static bool bDebugMode = false;
        /// <summary>
        /// The key under HKLM\SOFTWARE\PELRAVEL\ActiveX_Service that MainWindow reads and writes.
        /// </summary>
        public static string sAppTitleName = "VideoCardMonitor";

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Make sure only one instance is running
            try
            {
                _mutex = Mutex.OpenExisting("VideoCardMonitorService");
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                _mutex = new Mutex(true, "VideoCardMonitorService");
            }

            for (int i = 0; i != e.Args.Length; ++i)
            {
                if (e.Args[i] == "/msidebug") bDebugMode = true;
            }
        }
    }
}
