// Stand-in shared by Class_ADL_FN and Class_NDA_FN, which stand in for the AMD and NVIDIA driver libraries: simulated cards whose clocks, fan and LED state are kept in memory.
using System;
using System.Collections.Generic;

namespace VideoCardMonitor
{
    /// <summary>
    /// The cards of one vendor among Class_Fun_VGA.List_VGA_AdapterSettings. An adapter index is
    /// an index into that list.
    /// </summary>
    public abstract class Class_VGA_FN
    {
        /// <summary>
        /// Factory clocks (MHz) and voltage (mV) of a simulated card, and its temperature (℃) at
        /// the factory clock.
        /// </summary>
        protected const int DEFAULT_GPU_CLOCK = 1500;
        protected const int DEFAULT_MEMORY_CLOCK = 7000;
        protected const int DEFAULT_VOLTAGE = 1000;
        protected const int DEFAULT_TEMPERATURE = 40;

        /// <summary>
        /// The last LED command of a target (All, SLI, GTX1 or GTX2).
        /// </summary>
        protected class LEDCommand
        {
            public int[] Arguments;
            public bool bOneShot;
        }

        protected readonly Class_Fun_VGA Fun_VGA;
        private readonly string sPNPPrefix;

        /// <summary>
        /// Support index List
        /// </summary>
        public List<int> List_Support_Index = new List<int>();

        /// <summary>
        /// The first card of the vendor, -1 without one
        /// </summary>
        public int MainAdapterIndex = -1;

        protected int[] Array_GPUClock;
        protected int[] Array_MemoryClock;
        protected int[] Array_Voltage;
        private bool bZeroFan = false;
        private readonly Dictionary<string, LEDCommand> Dictionary_LED = new Dictionary<string, LEDCommand>();

        protected Class_VGA_FN(Class_Fun_VGA Fun_VGA, string sPNPPrefix)
        {
            this.Fun_VGA = Fun_VGA;
            this.sPNPPrefix = sPNPPrefix;
        }

        /// <summary>
        /// Indexes the vendor's cards and puts them on their factory clocks; false when there is
        /// none.
        /// </summary>
        protected bool Init_Fn()
        {
            List_Support_Index.Clear();
            int iCount = Fun_VGA.List_VGA_AdapterSettings.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (Fun_VGA.List_VGA_AdapterSettings[i].PNPString.IndexOf(sPNPPrefix) == 0)
                {
                    List_Support_Index.Add(i);
                }
            }
            if (List_Support_Index.Count == 0)
            {
                MainAdapterIndex = -1;
                return false;
            }
            MainAdapterIndex = List_Support_Index[0];
            Array_GPUClock = new int[iCount];
            Array_MemoryClock = new int[iCount];
            Array_Voltage = new int[iCount];
            Set_None_Mode();
            return true;
        }

        protected void Destroy_Fn()
        {
            List_Support_Index.Clear();
            MainAdapterIndex = -1;
        }

        public void Set_None_Mode()
        {
            SetMode(s => (true, 0, 0, 0));
        }

        public void Set_OC_Mode()
        {
            SetMode(s => (s.Support_OC, s.Clock_OC, s.Memory_OC, s.Voltage_OC));
        }

        public void Set_Gaming_Mode()
        {
            SetMode(s => (s.Support_Gaming, s.Clock_Gaming, s.Memory_Gaming, s.Voltage_Gaming));
        }

        public void Set_Silent_Mode()
        {
            SetMode(s => (s.Support_Silent, s.Clock_Silent, s.Memory_Silent, s.Voltage_Silent));
        }

        /// <summary>
        /// Each card takes the clocks and voltage the mode gives it, where 0 keeps the factory
        /// value; a card that does not support the mode is left alone.
        /// </summary>
        private void SetMode(Func<VGA_AdapterSettings, (bool bSupport, int iClock, int iMemory, int iVoltage)> mode)
        {
            foreach (int i in List_Support_Index)
            {
                var setting = mode(Fun_VGA.List_VGA_AdapterSettings[i]);
                if (setting.bSupport)
                {
                    Array_GPUClock[i] = setting.iClock != 0 ? setting.iClock : DEFAULT_GPU_CLOCK;
                    Array_MemoryClock[i] = setting.iMemory != 0 ? setting.iMemory : DEFAULT_MEMORY_CLOCK;
                    Array_Voltage[i] = setting.iVoltage != 0 ? setting.iVoltage : DEFAULT_VOLTAGE;
                }
            }
        }

        /// <summary>
        /// Zero Frozr: the fans of the cards that support it stop.
        /// </summary>
        public void Set_ZeroFrozr(bool state)
        {
            bZeroFan = state;
        }

        /// <summary>
        /// GPU clock in percent of the factory clock
        /// </summary>
        public int Get_Performance(int AdapterIndex)
        {
            return Array_GPUClock[AdapterIndex] * 100 / DEFAULT_GPU_CLOCK;
        }

        public int Get_VRAM_Performance(int AdapterIndex)
        {
            return Array_MemoryClock[AdapterIndex] * 100 / DEFAULT_MEMORY_CLOCK;
        }

        /// <summary>
        /// A card runs warmer in proportion to its clock.
        /// </summary>
        public int Get_Temperature(int AdapterIndex)
        {
            return DEFAULT_TEMPERATURE * Array_GPUClock[AdapterIndex] / DEFAULT_GPU_CLOCK;
        }

        /// <summary>
        /// Fan percent from the card's fan curve at its temperature (the first point's below it);
        /// 0 while Zero Frozr stops it or without a curve.
        /// </summary>
        public int Get_GetFanSpeed(int AdapterIndex)
        {
            VGA_AdapterSettings settings = Fun_VGA.List_VGA_AdapterSettings[AdapterIndex];
            if ((bZeroFan && settings.bZero_Fan) || settings.VGA_FanSetting == null || settings.VGA_FanSetting.Length == 0)
            {
                return 0;
            }
            int iTemperature = Get_Temperature(AdapterIndex);
            int iPercent = settings.VGA_FanSetting[0].RPM_Percent;
            foreach (VGA_FanSetting point in settings.VGA_FanSetting)
            {
                if (point.Temperature <= iTemperature)
                {
                    iPercent = point.RPM_Percent;
                }
            }
            return iPercent;
        }

        /// <summary>
        /// The fan is the only noise of a simulated card: its percent.
        /// </summary>
        public int Get_Noise_Level(int AdapterIndex)
        {
            return Get_GetFanSpeed(AdapterIndex);
        }

        /// <summary>
        /// Voltage in volts
        /// </summary>
        protected float Voltage(int AdapterIndex)
        {
            return Array_Voltage[AdapterIndex] / 1000f;
        }

        protected void SetLED(string sTarget, bool bOneShot, params int[] Arguments)
        {
            Dictionary_LED[sTarget] = new LEDCommand() { Arguments = Arguments, bOneShot = bOneShot };
        }

        protected LEDCommand GetLED(string sTarget)
        {
            LEDCommand command;
            Dictionary_LED.TryGetValue(sTarget, out command);
            return command;
        }

        public void Set_IlluminationAllColor_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            SetLED("All", One, cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b);
        }

        public void Set_IlluminationAllColor_Music(int led, int bright, int r, int g, int b)
        {
            SetLED("All", false, led, bright, r, g, b);
        }

        public void Set_IlluminationGTX1Color_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            SetLED("GTX1", One, cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b);
        }

        public void Set_IlluminationGTX1Color_Music(int led, int bright, int r, int g, int b)
        {
            SetLED("GTX1", false, led, bright, r, g, b);
        }

        public void Set_IlluminationGTX2Color_RGB(int cmd, int led1, int led2, int ontime, int offtime, int time, int darktime, int bright, int r, int g, int b, bool One)
        {
            SetLED("GTX2", One, cmd, led1, led2, ontime, offtime, time, darktime, bright, r, g, b);
        }

        public void Set_IlluminationGTX2Color_Music(int led, int bright, int r, int g, int b)
        {
            SetLED("GTX2", false, led, bright, r, g, b);
        }
    }
}
