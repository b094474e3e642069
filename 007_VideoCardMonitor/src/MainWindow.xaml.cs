/*
 * Runs a mostly hidden WPF window that applies graphics card modes, G-Sync and fan settings
 * through Class_Fun_VGA, driven by values under one HKLM registry key named after
 * App.sAppTitleName. The constructor reads the config and checks that the installed card is on its
 * list. It records the result in the registry value Support, initialises the card, applies the
 * mode stored in the registry and starts a one-second polling timer. WMI RegistryValueChangeEvent
 * watchers then react when another process writes Debug, VRMode or VGAMode: Debug shows or hides
 * the window, VRMode switches between VR settings and the chosen mode, and VGAMode picks the mode
 * or, at 255, closes the window. Window_Closed stops the watchers, restores the defaults and stops
 * the timer before Destroy releases the card.
 */
using System;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace VideoCardMonitor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Signature for CloseWindow, so the VGAMode handler can queue it on the Dispatcher.
        /// </summary>
        private delegate void DispatcherDelegateWindowClose();        

        /// <summary>
        /// Filled by ParseCfgFile in the constructor; its List_Graphics and List_GraphicsNumber
        /// decide whether the card is supported.
        /// </summary>
        public Class_ParseCfg ParseCfg;
        /// <summary>
        /// Shared by the timer thread, the WMI handler threads and the UI thread; every mode change
        /// and every poll goes through this one object.
        /// </summary>
        public Class_Fun_VGA Fun_VGA;

        /// <summary>
        /// Created only when the card is listed and Init_VGA succeeds, so it stays null otherwise.
        /// </summary>
        private System.Timers.Timer AppTimer = null;
        /// <summary>
        /// Held by each Monitor tick and by Window_Closed while it stops the timer, so no tick runs
        /// once the window is closing.
        /// </summary>
        private readonly object MonitorLock = new object();

        /// <summary>
        /// Created only for a supported card when App.bDebugMode is false, so it may be null at
        /// close; the same holds for VRModeWatcher.
        /// </summary>
        private ManagementEventWatcher DebugModeWatcher = null;
        private ManagementEventWatcher VRModeWatcher = null;
        /// <summary>
        /// Created in every case, so VGAMode 255 can close the window even when the card is
        /// unsupported.
        /// </summary>
        private ManagementEventWatcher VgaModeWatcher = null;

        /// <summary>
        /// G-Sync state read right after Init_VGA, and restored when VR mode ends and when the
        /// window closes.
        /// </summary>
        private bool bGSyncDefault = false;


        public MainWindow()
        {
            InitializeComponent();

            ParseCfg = new Class_ParseCfg();
            // Must run before Compare_Support_VGA, which reads the lists this fills.
            ParseCfg.ParseCfgFile();

            Fun_VGA = new Class_Fun_VGA();
            Fun_VGA.Support_VGA = Fun_VGA.Compare_Support_VGA(ParseCfg.List_Graphics, ParseCfg.List_GraphicsNumber);            

            if (Fun_VGA.Support_VGA)
            {
                // Publishes the list match as a DWORD in the shared key; the else branch writes 0
                // there, together with zeroed VRMode and VGAMode.
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "Support", 1, RegistryValueKind.DWord);
                // Support_VGA is overwritten with the result of Init_VGA, so every later check of
                // it means both listed and initialised.
                Fun_VGA.Support_VGA = Fun_VGA.Init_VGA();
                if (Fun_VGA.Support_VGA)
                {
                    bGSyncDefault = Fun_VGA.Get_G_Sync_State();

                    // The interval is in milliseconds; Enabled = true starts it, and Elapsed then
                    // fires on a thread-pool thread, not the UI thread.
                    AppTimer = new System.Timers.Timer(1000);
                    AppTimer.Elapsed += OnTimedEvent;
                    AppTimer.Interval = 1000;
                    AppTimer.Enabled = true;                    
                }
            }
            else
            {
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "Support", 0, RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VRMode", 0, RegistryValueKind.DWord);
                Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0, RegistryValueKind.DWord);
            }
            
            if (Fun_VGA.Support_VGA)
            {
                // In debug mode the window is shown, the stored mode is not applied at startup,
                // and neither the Debug nor the VRMode watcher is created.
                if (App.bDebugMode)
                {
                    //Debug Window Show
                    this.Visibility = Visibility.Visible;
                    WindowState = WindowState.Normal;
                    this.Opacity = 100;
                }
                else
                {
                    int iDebugState = 0;
                    // A missing value yields the default 0, so a key without Debug counts as
                    // hidden.
                    iDebugState = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "Debug", 0));
                    if (iDebugState > 0)
                    {
                        this.Visibility = Visibility.Visible;
                        WindowState = WindowState.Normal;
                        this.Opacity = 100;
                    }
                    else
                    {
                        // Writes Debug as a DWORD 0, creating the value if it was absent.
                        Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "Debug", 0, RegistryValueKind.DWord);
                        //Debug Window Hide
                        this.Visibility = Visibility.Hidden;
                        WindowState = WindowState.Minimized;
                        this.Opacity = 0;
                    }

                    // Each backslash of the key path is doubled in the WQL literal because WQL
                    // treats backslash as an escape, and the C# literal doubles them again.
                    WqlEventQuery QueryDebugMode = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\PELRAVEL\\\\ActiveX_Service\\\\" + App.sAppTitleName + "' AND ValueName='Debug'");
                    DebugModeWatcher = new ManagementEventWatcher(QueryDebugMode);
                    DebugModeWatcher.EventArrived += new EventArrivedEventHandler(DebugModeWatcher_EventArrived);
                    DebugModeWatcher.Start();
                    
                    // VRMode takes precedence: any nonzero value applies the VR settings and
                    // leaves VGAMode unapplied until VRMode returns to 0.
                    int iVRMode = 0;
                    iVRMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VRMode", 0));
                    if (iVRMode == 0)
                    {
                        Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VRMode", 0, RegistryValueKind.DWord);

                        int iVGAMode = 0;
                        iVGAMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0));
                        // VGAMode codes are 0 none, 1 OC, 2 gaming and 3 silent; any other value
                        // is rewritten to 0 and treated as none, so a stored 7 becomes 0.
                        if (iVGAMode == 0)
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0, RegistryValueKind.DWord);
                            Fun_VGA.Set_None_Mode(false);
                        }
                        else if (iVGAMode == 1)
                        {
                            Fun_VGA.Set_OC_Mode(false);
                        }
                        else if (iVGAMode == 2)
                        {
                            Fun_VGA.Set_Gaming_Mode(false);
                        }
                        else if (iVGAMode == 3)
                        {
                            Fun_VGA.Set_Silent_Mode(false);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0, RegistryValueKind.DWord);
                            Fun_VGA.Set_None_Mode(false);
                        }
                    }
                    else
                    {
                        // The same VR settings as the VRMode handler applies.
                        Fun_VGA.Set_VR_VirtualMode(false);
                        Fun_VGA.Set_G_Sync_State(false);
                        Fun_VGA.Set_ZeroFrozr(false);
                        Fun_VGA.bVGA_FanMonitor = true;
                    }
                    
                    WqlEventQuery QueryVRMode = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\PELRAVEL\\\\ActiveX_Service\\\\" + App.sAppTitleName + "' AND ValueName='VRMode'");
                    VRModeWatcher = new ManagementEventWatcher(QueryVRMode);
                    VRModeWatcher.EventArrived += new EventArrivedEventHandler(VRModeWatcher_EventArrived);
                    VRModeWatcher.Start();                    
                }
            }

            WqlEventQuery QueryVGAMode = new WqlEventQuery("SELECT * FROM RegistryValueChangeEvent WHERE Hive='HKEY_LOCAL_MACHINE' AND KeyPath='SOFTWARE\\\\PELRAVEL\\\\ActiveX_Service\\\\" + App.sAppTitleName + "' AND ValueName='VGAMode'");
            VgaModeWatcher = new ManagementEventWatcher(QueryVGAMode);
            VgaModeWatcher.EventArrived += new EventArrivedEventHandler(VgaModeWatcher_EventArrived);
            VgaModeWatcher.Start();             
        }

        //Refresh HW monitor data
        private void OnTimedEvent(object sender, EventArgs e)
        {
            // A failed poll is dropped, and the next tick one second later tries again. A tick
            // queued before the timer was stopped does nothing.
            lock (MonitorLock)
            {
                if (!AppTimer.Enabled)
                {
                    return;
                }
                try
                {
                    // The lock also keeps ticks from overlapping: if Monitor takes longer than the
                    // one-second interval, the next tick waits at the lock instead of running
                    // alongside it.
                    Fun_VGA.Monitor();                
                }
                catch (Exception)
                {

                }
            }
        }

        void DebugModeWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            int iDebugState = 0;
            // WMI delivers this event on a background thread, so the registry is read here and
            // only the window changes are marshalled to the UI thread with a blocking Invoke.
            iDebugState = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "Debug", 0));
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (iDebugState > 0)
                {
                    this.Visibility = Visibility.Visible;
                    WindowState = WindowState.Normal;
                    this.Opacity = 100;
                }
                else
                {
                    //Debug Window Hide
                    this.Visibility = Visibility.Hidden;
                    WindowState = WindowState.Minimized;
                    this.Opacity = 0;
                }
            }));
        }

        /// <summary>
        /// Runs for every VGAMode change, even for an unsupported card. The event names the changed
        /// value but does not carry it, so both values are read again.
        /// </summary>
        void VgaModeWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            int iVRMode = 0;
            iVRMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VRMode", 0));
            
            int iVGAMode = 0;
            iVGAMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0));
            
            // While VR mode is on, a new VGAMode is not applied here; the VRMode handler applies
            // it when VR ends, because it reads VGAMode again.
            if (iVRMode == 0)
            {
                if (iVGAMode == 0)
                {
                    Fun_VGA.Set_None_Mode(false);
                }
                else if (iVGAMode == 1)
                {
                    Fun_VGA.Set_OC_Mode(false);
                }
                else if (iVGAMode == 2)
                {
                    Fun_VGA.Set_Gaming_Mode(false);
                }
                else if (iVGAMode == 3)
                {
                    Fun_VGA.Set_Silent_Mode(false);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0, RegistryValueKind.DWord);
                    Fun_VGA.Set_None_Mode(false);
                }
            }

            // Tests the value read above, not the registry, so 255 still closes the window after
            // the else branch has rewritten VGAMode to 0. With VRMode nonzero, 255 closes without
            // any mode being applied.
            if (iVGAMode == 255)
            {
                // Close must run on the UI thread that owns the window. It is queued, not waited
                // for, because Window_Closed stops this watcher, which waits for this handler.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new DispatcherDelegateWindowClose(CloseWindow)); 
            }
        }

        void VRModeWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // Leaving VR (0) re-applies the stored VGAMode, then restores G-Sync to its startup
            // state, turns ZeroFrozr on and stops fan monitoring; entering VR reverses those last
            // three and turns the virtual mode off.
            int iVRMode = 0;
            iVRMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VRMode", 0));
            if (iVRMode == 0)
            {
                int iVGAMode = 0;
                iVGAMode = Convert.ToInt32(Microsoft.Win32.Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0));
                if (iVGAMode == 0)
                {
                    Fun_VGA.Set_None_Mode(false);
                }
                else if (iVGAMode == 1)
                {
                    Fun_VGA.Set_OC_Mode(false);
                }
                else if (iVGAMode == 2)
                {
                    Fun_VGA.Set_Gaming_Mode(false);
                }
                else if (iVGAMode == 3)
                {
                    Fun_VGA.Set_Silent_Mode(false);
                }
                else
                {
                    Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\PELRAVEL\\ActiveX_Service\\" + App.sAppTitleName, "VGAMode", 0, RegistryValueKind.DWord);
                    Fun_VGA.Set_None_Mode(false);
                }
                // The same G-Sync, ZeroFrozr and fan-monitor values Window_Closed restores, so
                // leaving VR and closing leave these settings alike.
                Fun_VGA.Set_G_Sync_State(bGSyncDefault);
                Fun_VGA.Set_ZeroFrozr(true);
                Fun_VGA.bVGA_FanMonitor = false;
            }
            else
            {
                Fun_VGA.Set_VR_VirtualMode(false);
                Fun_VGA.Set_G_Sync_State(false);
                Fun_VGA.Set_ZeroFrozr(false);
                Fun_VGA.bVGA_FanMonitor = true;
            }            
        }

        /// <summary>
        /// Target of the queued close from the VGAMode handler; Close raises Window_Closed on the
        /// UI thread.
        /// </summary>
        private void CloseWindow()
        {
            this.Close();
        }


        /// <summary>
        /// The buttons call the same setters as the registry handlers but do not write VGAMode, so
        /// the stored value does not follow a mode chosen here.
        /// </summary>
        private void OverClock_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_OC_Mode(false);
        }

        private void Gaming_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_Gaming_Mode(false);
        }

        private void Silent_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_Silent_Mode(false);
        }

        private void None_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_None_Mode(false);
        }

        private void G_Sync_Enable_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_G_Sync_State(true);
        }

        private void G_Sync_Disable_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_G_Sync_State(false);
        }

        /// <summary>
        /// Fan monitoring is turned off whenever ZeroFrozr is turned on and back on when it is
        /// turned off, the same pairing the VR handlers and close use.
        /// </summary>
        private void Zero_Frozr_Enable_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_ZeroFrozr(true);
            Fun_VGA.bVGA_FanMonitor = false;
        }
        private void Zero_Frozr_Disable_Click(object sender, RoutedEventArgs e)
        {
            Fun_VGA.Set_ZeroFrozr(false);
            Fun_VGA.bVGA_FanMonitor = true;
        }

        /// <summary>
        /// Order matters: the watchers stop first, so no handler changes a setting after the
        /// defaults below are applied. The timer stops next, and Destroy runs last, once nothing
        /// else calls into Fun_VGA.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Created whatever the support, so released whatever the support.
            VgaModeWatcher.Stop();
            VgaModeWatcher.Dispose();

            // DebugModeWatcher and VRModeWatcher can exist only on this path, and even here they
            // are null in debug mode, hence the null checks.
            if (Fun_VGA.Support_VGA)
            {
                if (DebugModeWatcher != null)
                {
                    DebugModeWatcher.Stop();
                    DebugModeWatcher.Dispose();
                }

                if (VRModeWatcher != null)
                {
                    VRModeWatcher.Stop();
                    VRModeWatcher.Dispose();
                }

                // Leaves the card in no mode, with G-Sync as found at startup, ZeroFrozr on and
                // fan monitoring off.
                Fun_VGA.Set_None_Mode(false);
                Fun_VGA.Set_G_Sync_State(bGSyncDefault);
                Fun_VGA.Set_ZeroFrozr(true);
                Fun_VGA.bVGA_FanMonitor = false;

                // Not null here, because Support_VGA is true only after Init_VGA succeeded and the
                // timer was created. Taking the lock waits for a running tick.
                lock (MonitorLock)
                {
                    AppTimer.Enabled = false;
                }
            }

            if (Fun_VGA != null)
            { 
                Fun_VGA.Destroy();                           
            }            
        }
    }
    

    /// <summary>
    /// Both strings are marshalled as COM BSTRs when this struct is passed to native code.
    /// </summary>
    public struct ADL_DriverInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string CatalystVersion;

        [MarshalAs(UnmanagedType.BStr)]
        public string DriverVer;        
    }

    /// <summary>
    /// One clock value for each of the OC, gaming and silent modes.
    /// </summary>
    public struct ClockSetting
    {
        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;
    }

    public struct FanSetting
    {
        public int RPM_Percent;
    }

    public enum DEVICE_INDEX
    {
        DEV_MKeys_L = 0,
        DEV_MKeys_S = 1,
        DEV_MKeys_L_White = 2,
        DEV_MKeys_M_White = 3,
        DEV_MMouse_L = 4
    }

    /// <summary>
    /// Effects 0 to 12 are numbered in sequence; the multi effects start at 0xE0 and run to 0xE3,
    /// and EFF_OFF is 0xFE.
    /// </summary>
    public enum EFF_INDEX
    {
        EFF_FULL_ON = 0,  // Normal On
        EFF_BREATH,		  // Breath
        EFF_BREATH_CYCLE, // Breath Cycle
        EFF_SINGLE,		  // Single Key
        EFF_WAVE,		  // Wave
        EFF_RIPPLE,		  // Ripple      
        EFF_CROSS,        // Cross
        EFF_RAIN,         // Rain         
        EFF_STAR,         // Star
        EFF_SNAKE,        // Snake         
        EFF_REC,          // Rectangle
        EFF_SPECTRUM,     // Spectrum       
        EFF_RAPID_FIRE,   // Rapid Fire

        EFF_MULTI_1 = 0xE0,
        EFF_MULTI_2,
        EFF_MULTI_3,
        EFF_MULTI_4,
        EFF_OFF = 0xFE
    }

    enum PELRAVELDeviceId 
    {
        KB = 0,
        Mouse = 1,
        KB_and_Mouse = 2        
    }

    /// <summary>
    /// Numbering starts at 1; no member has the value 0.
    /// </summary>
    enum PELRAVELStyleId 
    {                
        SpiralRainbow = 1,
        RainbowWave = 2,
        Visor = 3,
        Rain = 4,
        ColorShift = 5,
        ColorPulse = 6,
        ColorWave = 7,
        Ripple = 8,
        Wave = 9,
        SolidColor = 10,
        RainbowPulse = 11,
        SingleBlink = 12,
        DoubleBlink = 13,
        RapidBlink = 14,
        AlternatingRapidBlink = 15,
        Heartbeat = 16,
        OffBeat = 17,
        Breathe = 18,
        SlowBreathe = 19,
        SlowLongBreathe = 20
    }

    /// <summary>
    /// Implicit values run from 0 to 4.
    /// </summary>
    public enum GSKILL_EFF_INDEX
    {
        NoAnimation = 0,
        Breathing,
        ColorCycle,
        Ripple,
        Wave
    }

    public struct MemoryClockSetting
    {
        public int MemoryClock_OC;
        public int MemoryClock_Gaming;
        public int MemoryClock_Silent;
    }


    /// <summary>
    /// Per-adapter profile: clock, voltage and memory values for each of the three modes, flags for
    /// which modes and controls apply, and a fan table.
    /// </summary>
    public struct VGA_AdapterSettings
    {
        public string AdapterName;
        public string PNPString;
        public int Clock_OC;
        public int Clock_Gaming;
        public int Clock_Silent;
        public string BIOSNumber;
        public string AdapterType;
        public VGA_FanSetting[] VGA_FanSetting;
        public bool Support_OC;
        public bool Support_Gaming;
        public bool Support_Silent;
        public bool bControlFan;        
        public bool bControlLED;
        public bool bNewClockSetting;
        public bool bNewVoltageGet;
        public bool bZero_Fan;
        public int iControlColorLED;
        public int iPower_Limit;
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
        public int Memory_OC;
        public int Memory_Gaming;
        public int Memory_Silent; 
    }


    /// <summary>
    /// One fan table entry, pairing a temperature with a fan speed percentage.
    /// </summary>
    public struct VGA_FanSetting 
    {
        public int Temperature;
        public int RPM_Percent;
    }

    /// <summary>
    /// A display adapter as WMI lists it, with the ids taken from its PNPDeviceID.
    /// </summary>
    public struct WMI_VGA
    {
        public string Name;
        public string PNPDeviceID;
        public string VID;
        public string DID;
        public string SSID;
        public string SVID;
    }

    public struct VoltageSetting
    {
        public int Voltage_OC;
        public int Voltage_Gaming;
        public int Voltage_Silent;
    }   
}
