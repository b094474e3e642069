// Stand-in for Class_ADL_FN, the wrapper of AMD's display library (ADL): the AMD cards (PCI\VEN_1002) of the card list as simulated cards, see Class_VGA_FN.
namespace VideoCardMonitor
{
    /// <summary>
    /// Readings of one AMD card
    /// </summary>
    public struct ADL_GraphicsInfo
    {
        public int GPU_Clock_Current;
        public int GPU_Usage;
        public int Memory_Clock;
    }

    /// <summary>
    /// Class_ADL_FN
    /// </summary>
    public class Class_ADL_FN : Class_VGA_FN
    {
        /// <summary>
        /// Readings by adapter index, refreshed by Monitor
        /// </summary>
        public ADL_GraphicsInfo[] Array_GraphicsInfo = new ADL_GraphicsInfo[0];

        public Class_ADL_FN(Class_Fun_VGA Fun_VGA)
            : base(Fun_VGA, "PCI\\VEN_1002")
        {
        }

        public bool Init_ADL_Fn()
        {
            if (!Init_Fn())
            {
                return false;
            }
            Array_GraphicsInfo = new ADL_GraphicsInfo[Fun_VGA.List_VGA_AdapterSettings.Count];
            Monitor();
            return true;
        }

        public void Destroy_ADL_Fn()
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
                Array_GraphicsInfo[i].Memory_Clock = Array_MemoryClock[i];
                Array_GraphicsInfo[i].GPU_Usage = 0;
            }
        }

        public float Get_Current_Vol(int AdapterIndex)
        {
            return Voltage(AdapterIndex);
        }

        public void Set_IlluminationAll(int cmd, int led1, int led2, int ontime, int offtime, int chgtime, int darktime, int duty, bool One)
        {
            SetLED("All", One, cmd, led1, led2, ontime, offtime, chgtime, darktime, duty);
        }

        public void Set_IlluminationGTX1(int cmd, int led1, int led2, int ontime, int offtime, int chgtime, int darktime, int duty, bool One)
        {
            SetLED("GTX1", One, cmd, led1, led2, ontime, offtime, chgtime, darktime, duty);
        }

        public void Set_IlluminationGTX2(int cmd, int led1, int led2, int ontime, int offtime, int chgtime, int darktime, int duty, bool One)
        {
            SetLED("GTX2", One, cmd, led1, led2, ontime, offtime, chgtime, darktime, duty);
        }

        /// <summary>
        /// A simulated one-shot effect is over at once: true when the last command of the target
        /// was one-shot.
        /// </summary>
        public bool CheckLEDOneShotOverAll()
        {
            return IsOneShot("All");
        }

        public bool CheckLEDOneShotOverVGA1()
        {
            return IsOneShot("GTX1");
        }

        public bool CheckLEDOneShotOverVGA2()
        {
            return IsOneShot("GTX2");
        }

        private bool IsOneShot(string sTarget)
        {
            LEDCommand command = GetLED(sTarget);
            return command != null && command.bOneShot;
        }
    }
}
