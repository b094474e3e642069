/*
 * Switches the display among scene gamma ramps and brightness levels through GDI device gamma
 * ramps on the screen DC. The constructor reads the live ramp and sets identity standard and
 * custom ramps. It loads the low-light, eye-care and gaming ramps from resources and starts a 500
 * ms poll. This poll follows brightness changes while the standard scene is active. Each
 * Enable*Scene method records the previous scene, may copy the live ramp into rampStandard, and
 * then applies its own ramp, HDR state and brightness. Release restores the standard scene and
 * returns the screen DC.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace EyeRest
{
    /// <summary>
    /// Scene ramps are static and shared. rampStandard is refreshed from the live display only when
    /// leaving STANDARD without the low-light ramp, or CUSTOM, so neither a scene ramp nor the
    /// low-light ramp is ever saved as the standard one.
    /// </summary>
    public class ScenaMax
    {
        public ScenaMax()
        {
            // Has to run first: it fills rampCurrent, reads Brightness, and gets DesktopDC, which
            // the ramp calls below rely on.
            InitializingScene(); //明碼 - 初始化

            CreateDefaultRamp();
            CreateStaticRamp();

            //Detect Current Scene

            timerDetectCurrent.Interval = TimeSpan.FromMilliseconds(500);
            timerDetectCurrent.Tick += timerDetectCurrent_Tick;
            timerDetectCurrent.Start();
      

            //Dynamic HDR
            AdjustHdr.InitData();
            CreateDynamicHdrRamp();
            // The HDR timer is set up here but not started; EnableDynamicHdr starts it only when
            // the cinema scene is chosen.
            timerDynamicHdr.Interval = TimeSpan.FromMilliseconds(500);
            timerDynamicHdr.Tick += timerDynamicHdr_Tick;

        }

        #region private
        private void InitializingScene()
        {
            // 光碼Initialization
            for (int i = 0; i < 256; i++)
            {
                // Builds an identity ramp: i = 0 gives 255, i = 128 gives 33023, and i = 255 gives
                // 65535. rampCurrent keeps this if the screen ramp can't be read below.
                rampCurrent.Red[i] = rampCurrent.Green[i] = rampCurrent.Blue[i] = (ushort)((i + 1) * 256 - 1);
            }

            //明碼

            customSliderValue.Add(new double[] { 100, 50, 50, 50 });
            // The list gets four entries, each a separate array, so a change to one entry does not
            // affect the others.
            customSliderValue.Add(new double[] { 100, 50, 50, 50 });
            customSliderValue.Add(new double[] { 100, 50, 50, 50 });
            customSliderValue.Add(new double[] { 100, 50, 50, 50 });

            if (Brightness.InitBrightness() == false)
            {
                // If brightness can't be initialised, every brightness step in this class is
                // skipped, because each one checks IsEnabled.
                Brightness.IsEnabled = false;
            }

            //Default Ramp Settings by DesktopDC 光碼
            bool bIsFailed = false;
            // GetDC with a zero window handle returns a DC for the whole screen; it is kept in the
            // static DesktopDC until Release.
            DesktopDC = User32dll.GetDC(IntPtr.Zero);
            if (DesktopDC == IntPtr.Zero)
            {
                bIsFailed = true;
            }
            else
            {
                if (Gdi32dll.GetDeviceGammaRamp(DesktopDC, ref rampCurrent) == false)
                {
                    bIsFailed = true;
                }
            }
        }

        // Create Default Ramp + LowLight Mode
        private void CreateDefaultRamp()
        {
            //Standard default
            for (int i = 0; i < 256; i++)
            {
                // The standard and custom ramps both start as the same identity curve;
                // rampStandard is later replaced by the live ramp when leaving STANDARD or CUSTOM.
                rampStandard.Red[i]
                    = rampStandard.Green[i]
                    = rampStandard.Blue[i]
                    = rampCustom.Red[i]
                    = rampCustom.Green[i]
                    = rampCustom.Blue[i]
                    = (ushort)((i + 1) * 256 - 1);
            }

            //LowLight ramp read as resource
            FileAccess.ReadResourceRamp(ref rampLowLight, "lowlight");
        }

        // Create rampEyeCare, rampGaming
        private void CreateStaticRamp()
        {
            //EyeCare ramp read as resource
            FileAccess.ReadResourceRamp(ref rampEyeCare, "eyecare");
            for (int i = 0; i < rampEyeCare.Blue.Length; ++i)
            {
                // Scales every blue entry to 80 percent, so the top entry 65535 becomes 52428.
                rampEyeCare.Blue[i] = (ushort)(rampEyeCare.Blue[i] * 0.8);//0.8預防調整ramp後藍色破表
            }

            //Gaming ramp read as resource
            FileAccess.ReadResourceRamp(ref rampGaming, "gaming");
        }

        //HDR - Dynamic Ramp 明碼
        private void CreateDynamicHdrRamp()
        {
            AdjustHdr.InitHdr();
        }
        #endregion

        #region Public
        /// <summary>
        /// STANDARD starts at 1, so the members are 1 to 5; MainWindow compares SceneMode against
        /// STANDARD on this basis.
        /// </summary>
        public enum SceneSelection { STANDARD = 1, CINEMA, EYECARE, GAMING, CUSTOM };
        /// <summary>
        /// NONE is -1, so ALL through BLUE are 0 to 3.
        /// </summary>
        public enum RGBSelection { NONE = -1, ALL, RED, GREEN, BLUE };

        public void EnableStandardScene()
        {
            previousScene = CurrentScene;
            CurrentScene = SceneSelection.STANDARD;

            // Capture what is on screen only when leaving standard (unless the low-light ramp is
            // on) or custom. Leaving cinema, eye care or gaming keeps the earlier standard ramp.
            if ((previousScene == SceneSelection.STANDARD && isLowLightEnabled == false) || previousScene == SceneSelection.CUSTOM)
                GetGammaRamp(ref rampStandard);

            // Applies rampStandard and may switch to the low-light ramp, depending on the stored
            // brightness.
            ResetFactoryDefault();
        }

        public void EnableCinemaScene()
        {
            previousScene = CurrentScene;
            CurrentScene = SceneSelection.CINEMA;

            if ((previousScene == SceneSelection.STANDARD && isLowLightEnabled == false) || previousScene == SceneSelection.CUSTOM)
                GetGammaRamp(ref rampStandard);

            // Cinema keeps the live ramp and only starts the HDR timer, which then calls
            // AdjustHdr.SetGamma every 500 ms.
            EnableDynamicHdr();

            // 明碼 Brightness Auto adjustment
            if (Brightness.IsEnabled == true)
                Brightness.SetBrightness(Brightness.BrightnessLevel[(int)(Brightness.BrightnessLevel.Length * 0.8 - 1)]);
        }

        public void EnableEyeCareScene()
        {
            previousScene = CurrentScene;
            CurrentScene = SceneSelection.EYECARE;

            if ((previousScene == SceneSelection.STANDARD && isLowLightEnabled == false) || previousScene == SceneSelection.CUSTOM)
                GetGammaRamp(ref rampStandard);
            // HDR is stopped before the fixed ramp is set, so the next timer tick cannot overwrite
            // it.
            DisableDynamicHdr();

            SetGammaRamp(ref rampEyeCare);

            // 明碼 Brightness Auto adjustment
            if (Brightness.IsEnabled == true)
                Brightness.SetBrightness(Brightness.BrightnessLevel[(int)(Brightness.BrightnessLevel.Length * 0.5 - 1)]);
        }

        public void EnableGamingScene()
        {
            previousScene = CurrentScene;
            CurrentScene = SceneSelection.GAMING;

            if ((previousScene == SceneSelection.STANDARD && isLowLightEnabled == false) || previousScene == SceneSelection.CUSTOM)
                GetGammaRamp(ref rampStandard);
            DisableDynamicHdr();

            SetGammaRamp(ref rampGaming);

            // 明碼 Brightness Auto Adjustment
            if (Brightness.IsEnabled == true)
                Brightness.SetBrightness(Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1]);
        }

        //明碼
        bool GetGammaRamp(ref Gdi32dll.RAMP ramp)
        {
            // After Release sets DesktopDC to zero, this gets the screen DC again, so ramp reads
            // still work later.
            if (DesktopDC == IntPtr.Zero)
            {
                DesktopDC = User32dll.GetDC(IntPtr.Zero);
            }
            return Gdi32dll.GetDeviceGammaRamp(DesktopDC, ref ramp);
        }
        //明碼
        bool SetGammaRamp(ref Gdi32dll.RAMP ramp)
        {
            if (DesktopDC == IntPtr.Zero)
            {
                DesktopDC = User32dll.GetDC(IntPtr.Zero);
            }
            // Returns the GDI result; every caller in this class ignores it, so a failed set
            // leaves the earlier ramp on screen.
            return Gdi32dll.SetDeviceGammaRamp(DesktopDC, ref ramp);
        }

        //明碼
        void ResetFactoryDefault()
        {
            //Disable HDR
            DisableDynamicHdr();
            rampCurrent = rampStandard;

            SetGammaRamp(ref rampStandard);
            // Cleared first and set again only if the stored brightness is low, so the flag always
            // matches the ramp that was applied last.
            isLowLightEnabled = false;
            // Auto brightness adjustment
            if (Brightness.IsEnabled == true && standardBrightness != 0)
            {
                Brightness.SetBrightness(standardBrightness);
                // Brightness is taken as a fraction of the top level; for example, 30 out of a top
                // level of 100 gives 0.3, which is below 0.4, so the low-light ramp replaces the
                // standard one.
                double t = (double)(standardBrightness) / Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1];
                if (t < 0.4)
                {
                    rampCurrent = rampLowLight;

                    SetGammaRamp(ref rampLowLight);
                    isLowLightEnabled = true;
                }
            }
        }

        //Dynamic HDR functions 明碼
        void EnableDynamicHdr()
        {
            // Guarded so a repeated cinema selection does not restart the timer.
            if (isHdrEnabled == false)
            {
                isHdrEnabled = true;
                timerDynamicHdr.Start();
            }
        }

        //Dynamic HDR functions 明碼
        public void DisableDynamicHdr()
        {
            if (isHdrEnabled == true)
            {
                isHdrEnabled = false;
                timerDynamicHdr.Stop();
                // Resets AdjustHdr's position, so the next enable starts from the beginning.
                AdjustHdr.ResetIndex();
            }
        }

        //明碼
        public void Release()
        {
            // The standard ramp is put back while the DC is still valid, before the timers stop
            // and the DC is released.
            EnableStandardScene();

            //HDR ramp release memory 明碼
            AdjustHdr.ClearUp();
            timerDynamicHdr.Stop();

            timerDetectCurrent.Stop();

            // The screen DC from GetDC goes back once nothing reads or writes ramps any more.
            User32dll.ReleaseDC(IntPtr.Zero, DesktopDC);
            DesktopDC = IntPtr.Zero;
        }

        #endregion


        #region Events

        private void timerDetectCurrent_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the work and restarted at the end, so each 500 ms wait
            // counts from the end of the last tick.
            timerDetectCurrent.Stop();

            // Keeps rampCurrent in step with what is on screen, including changes made outside
            // this class.
            GetGammaRamp(ref rampCurrent);
     
            if (Brightness.IsEnabled && Brightness.GetBrightness())
            {
                // Acts only when the standard scene was kept, not just entered, and only when the
                // brightness differs from the last stored level.
                if (CurrentScene == SceneSelection.STANDARD && previousScene == SceneSelection.STANDARD)
                {
                    if (standardBrightness != Brightness.CurrentBrightness)
                    {
                        standardBrightness = Brightness.CurrentBrightness;

                        //Use lowlight mode for brightness below 40%
                        double t = (double)(standardBrightness) / Brightness.BrightnessLevel[Brightness.BrightnessLevel.Length - 1];
                        // Uses the same 40 percent cutoff as ResetFactoryDefault, so a manual
                        // brightness change switches the ramp the same way a scene reset does.
                        isLowLightEnabled = t < 0.4;
                        if (t < 0.4)
                        {
                            SetGammaRamp(ref rampLowLight);
                        }
                        else
                        {
                            SetGammaRamp(ref rampStandard);
                        }
                    }
                }
                // Only stores the custom brightness; it applies no ramp and no brightness.
                if (CurrentScene == SceneSelection.CUSTOM && (previousScene == SceneSelection.STANDARD || previousScene == SceneSelection.CUSTOM))
                {
                    if (customBrightness != Brightness.CurrentBrightness)
                    {
                        customBrightness = Brightness.CurrentBrightness;
                    }
                }
            }


       


            timerDetectCurrent.Start();
        }

        //Dynamic HDR - Gamma functions 明碼
        private void timerDynamicHdr_Tick(object sender, EventArgs e)
        {
            timerDynamicHdr.Stop();
            AdjustHdr.SetGamma();

            timerDynamicHdr.Start();
        }

        #endregion


        #region Variables

        /// <summary>
        /// Shared by all instances and released only by Release.
        /// </summary>
        static internal IntPtr DesktopDC = IntPtr.Zero;

        /// <summary>
        /// Zero means no level has been read yet; ResetFactoryDefault then leaves brightness and
        /// ramp unchanged.
        /// </summary>
        int standardBrightness = 0;
        int customBrightness = 0;
        //明碼
        static Gdi32dll.RAMP rampStandard = new Gdi32dll.RAMP(0);
        static internal Gdi32dll.RAMP rampCustom = new Gdi32dll.RAMP(0);
        static Gdi32dll.RAMP rampCurrent = new Gdi32dll.RAMP(0);

        //HDR Varaibles 明碼
        public static bool isHdrEnabled = false;

        /// <summary>
        /// True while the standard scene shows the low-light ramp in place of rampStandard.
        /// </summary>
        bool isLowLightEnabled = false;

        static internal Gdi32dll.RAMP rampEyeCare = new Gdi32dll.RAMP(0);
        static internal Gdi32dll.RAMP rampGaming = new Gdi32dll.RAMP(0);
        static internal Gdi32dll.RAMP rampLowLight = new Gdi32dll.RAMP(0);

        System.Windows.Threading.DispatcherTimer timerDetectCurrent = new System.Windows.Threading.DispatcherTimer();

        //Dynamic HDR Timer 明碼
        System.Windows.Threading.DispatcherTimer timerDynamicHdr = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Both start as STANDARD, so the poll follows brightness right away, and the first scene
        /// change copies the live ramp into rampStandard.
        /// </summary>
        SceneSelection previousScene = SceneSelection.STANDARD;
        SceneSelection CurrentScene = SceneSelection.STANDARD;

        // 明碼
        static internal List<double[]> customSliderValue = new List<double[]>();
        static internal RGBSelection customRGBSelection = RGBSelection.NONE;

        #endregion
    }
}
