/*
 * Allows only one running instance by checking for a named system mutex, and turns on a debug flag
 * from the command-line arguments. It maps a numeric scene mode onto a shared ScenaMax object that
 * is created on first use and released at exit.
 */
using System;
using System.Windows;
using System.Threading;

namespace EyeRest
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex _mutex = null;

        public static ScenaMax scena;
        public static bool bDebugMode = false;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Make sure only one instance is running 
            try
            {
                // This succeeds only when another process already holds the name, so the new
                // instance exits at once.
                _mutex = Mutex.OpenExisting("EyeRestService");
                Environment.Exit(0);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // The name does not exist yet, so create the mutex already owned, so later
                // launches find it.
                _mutex = new Mutex(true, "EyeRestService");
            }

            for (int i = 0; i != e.Args.Length; ++i)
            {
                // This is an exact, case-sensitive match, and other arguments are ignored.
                if (e.Args[i] == "/msidebug") bDebugMode = true;
            }
        }

        public static void SetSceneMode(int iSceneMode) 
        {
            // Created on the first call and reused by later calls.
            if (scena == null) scena = new ScenaMax();

            switch (iSceneMode)
            {
                case 1:
                    {
                        scena.EnableCinemaScene();
                        break;
                    }
                case 2:
                    {
                        scena.EnableEyeCareScene();
                        break;
                    }
                case 3:
                    {
                        scena.EnableGamingScene();
                        break;
                    }
                // Any other value, such as 0 or 7, selects the standard scene.
                default:
                    {
                        scena.EnableStandardScene();
                        break;
                    }

            }
            
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // It is null if SetSceneMode was never called.
            if (scena != null)
            {
                scena.Release();
            }
        }
    }
}
