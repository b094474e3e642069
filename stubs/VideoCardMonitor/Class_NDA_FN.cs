// Stand-in for Class_NDA_FN, the wrapper of NVIDIA's driver API: the NVIDIA cards (PCI\VEN_10DE) of the card list as simulated cards, see Class_VGA_FN, and the G-Sync state.
namespace VideoCardMonitor
{
    /// <summary>
    /// Readings of one NVIDIA card
    /// </summary>
    public struct NDA_GraphicsInfo
    {
        public int GPU_Clock_Current;
        public int GPU_Usage;
        public int VRAM_Clock_Current;
    }

    /// <summary>
    /// Class_NDA_FN
    /// </summary>
    public class Class_NDA_FN : Class_VGA_FN
    {
        /// <summary>
        /// Readings by adapter index, refreshed by Monitor
        /// </summary>
        public NDA_GraphicsInfo[] Array_GraphicsInfo = new NDA_GraphicsInfo[0];

        private bool bGSync = false;

        public Class_NDA_FN(Class_Fun_VGA Fun_VGA)
            : base(Fun_VGA, "PCI\\VEN_10DE")
        {
        }

        public bool Init_NDA_Fn()
        {
            if (!Init_Fn())
            {
                return false;
            }
            Array_GraphicsInfo = new NDA_GraphicsInfo[Fun_VGA.List_VGA_AdapterSettings.Count];
            Monitor();
            return true;
        }

        public void Destroy_NDA_Fn()
        {
            Destroy_Fn();
        }

        /// <summary>
        /// Reads the clocks the cards run at; a simulated card runs no load, so its usage is 0.
        /// </summary>
        public void Monitor()
        {
            foreach (int i in List_Support_Index)
            {
                Array_GraphicsInfo[i].GPU_Clock_Current = Array_GPUClock[i];
                Array_GraphicsInfo[i].VRAM_Clock_Current = Array_MemoryClock[i];
                Array_GraphicsInfo[i].GPU_Usage = 0;
            }
        }

        /// <summary>
        /// The GPU clock the mode set
        /// </summary>
        public int Get_GPUClock(int AdapterIndex)
        {
            return Array_GPUClock[AdapterIndex];
        }

        public float Get_GetVoltage(int AdapterIndex)
        {
            return Voltage(AdapterIndex);
        }

        public bool Get_G_Sync_State()
        {
            return bGSync;
        }

        public void Set_G_Sync_State(bool state)
        {
            bGSync = state;
        }

        public void Set_IlluminationAll(int value)
        {
            SetLED("All", false, value);
        }

        public void Set_IlluminationSLI(int value)
        {
            SetLED("SLI", false, value);
        }

        public void Set_IlluminationGTX1(int value)
        {
            SetLED("GTX1", false, value);
        }

        public void Set_IlluminationGTX2(int value)
        {
            SetLED("GTX2", false, value);
        }

        /// <summary>
        /// The first argument of the last command to all LEDs (its on/off value or command); 1,
        /// on, before any.
        /// </summary>
        public int Get_Illumination()
        {
            LEDCommand command = GetLED("All");
            return command != null ? command.Arguments[0] : 1;
        }
    }
}
