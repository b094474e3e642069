/*
 * Finds graphics adapters through WMI and matches them against two caller-supplied support tables.
 * It then hands each matched vendor to one of two back ends, ADL_FN or NDA_FN, and offers one set
 * of mode, illumination and reading methods on top of them. Compare_Support_VGA fills
 * List_VGA_AdapterSettings, and Init_VGA only finds adapters in that list, so it has to run
 * afterwards; Monitor is then called repeatedly and Destroy tears the back ends down. Every
 * forwarding method checks the matching Init_... status flag before it calls a back end, and the
 * readings ask ADL_FN first when both back ends are ready. State is shared through public fields
 * such as VGA_Mode, Set_Mode_Restart, Support_VGA and the Fan_VeryCool counters, which Monitor
 * advances by one on each call.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Management;


namespace VideoCardMonitor
{
    /// <summary>
    /// Class_Fun_VGA
    /// </summary>
    public class Class_Fun_VGA : Class_LogMessage
    {

        #region Variable
        /// <summary>
        /// HW monitor support
        /// </summary>
        public bool bVGA_FanMonitor = false;

        /// <summary>
        /// VGA Support
        /// </summary>
        public bool Support_VGA = false;

        /// <summary>
        /// AMD class
        /// </summary>
        public Class_ADL_FN ADL_FN = null;

        /// <summary>
        /// Nvidia class
        /// </summary>
        public Class_NDA_FN NDA_FN = null;

        /// <summary>
        /// Initial AMD VGA
        /// </summary>
        public bool Init_VGA_AMD_Status = false;

        /// <summary>
        /// Initial Nvidia VGA
        /// </summary>
        public bool Init_VGA_NVIDIA_Status = false;

        /// <summary>
        /// Found AMD Illumination
        /// </summary>
        public bool Init_AMD_Illumination = false;

        /// <summary>
        /// Found Nvidia Illumination
        /// </summary>
        public bool Init_NVIDIA_Illumination = false;

        /// <summary>
        /// Found RBL bar
        /// </summary>
        public bool Init_NVIDIA_SLI_Illumination = false;

        /// <summary>
        /// Found RBL Logo
        /// </summary>
        public bool Init_NVIDIA_RGB_Illumination = false;

        /// <summary>
        /// Control All Illumination
        /// </summary>
        public bool Init_Control_Illumination_All = false;

        /// <summary>
        /// Control Nvidia SLI Illumination
        /// </summary>
        public bool Init_Control_Illumination_SLI = false;

        /// <summary>
        /// Control GPU 1 Illumination
        /// </summary>
        public bool Init_Control_Illumination_GTX1 = false;

        /// <summary>
        /// Control GPU 1 Illumination back side
        /// </summary>
        public bool Init_Control_Illumination_GTX1_Back = false;

        /// <summary>
        /// Control GPU 1 Illumination side
        /// </summary>
        public bool Init_Control_Illumination_GTX1_Side = false;

        /// <summary>
        /// Control GPU 1 Illumination front side
        /// </summary>
        public bool Init_Control_Illumination_GTX1_Front = false;

        /// <summary>
        /// Control GPU 2 Illumination
        /// </summary>
        public bool Init_Control_Illumination_GTX2 = false;

        /// <summary>
        /// Control GPU 2 Illumination back side
        /// </summary>
        public bool Init_Control_Illumination_GTX2_Back = false;

        /// <summary>
        /// Control GPU 2 Illumination side
        /// </summary>
        public bool Init_Control_Illumination_GTX2_Side = false;

        /// <summary>
        /// Control GPU 2 Illumination front side
        /// </summary>
        public bool Init_Control_Illumination_GTX2_Front = false;

        /// <summary>
        /// Control MB Sync Illumination
        /// </summary>
        public bool Init_Control_Illumination_MB = false;

        /// <summary>
        /// Control MB Sync Illumination 
        /// </summary>
        public bool Init_Control_Illumination_Mystic = false;

        /// <summary>
        /// Control Logo Illumination
        /// </summary>
        public bool Init_Control_Illumination_LOGO = false;

        /// <summary>
        /// Control MOS Sync Illumination
        /// </summary>
        public bool Init_Control_Illumination_MOS = false;

        /// <summary>
        /// Control Audio Sync Illumination
        /// </summary>
        public bool Init_Control_Illumination_Audio = false;

        /// <summary>
        /// Control PCIE Illumination
        /// </summary>
        public bool Init_Control_Illumination_PCIE = false;

        /// <summary>
        /// Control PCIE, MOS Illumination
        /// </summary>
        public bool Init_Control_Illumination_Extend = false;

        /// <summary>
        /// GPU Illumination Breathing Counts for All
        /// </summary>
        public int Breathing_Illumination_Run_All_Counts;

        /// <summary>
        /// GPU Illumination Breathing Counts for ATI PCIE
        /// </summary>
        public int Breathing_Illumination_Run_SLI_Counts;

        /// <summary>
        /// GPU Illumination Breathing Counts for Nvidia PCIE
        /// </summary>
        public int Breathing_Illumination_Run_GTX1_Counts;

        /// <summary>
        /// GPU Illumination Breathing Counts for Nvidia PCIE
        /// </summary>
        public int Breathing_Illumination_Run_GTX2_Counts;

        /// <summary>
        /// GPU Illumination Breathing for All
        /// </summary>
        public int Breathing_Illumination_Run_All_Value = 10;

        /// <summary>
        /// GPU Illumination Breathing for ATI PCIE
        /// </summary>
        public int Breathing_Illumination_Run_SLI_Value = 10;

        /// <summary>
        /// GPU Illumination Breathing for Nvidia PCIE
        /// </summary>
        public int Breathing_Illumination_Run_GTX1_Value = 10;

        /// <summary>
        /// GPU Illumination  Breathing for Nvidia PCIE
        /// </summary>
        public int Breathing_Illumination_Run_GTX2_Value = 10;

        /// <summary>
        /// Fan Very Cool run counts
        /// </summary>
        public int Fan_VeryCool_Run_Counts = 0;

        /// <summary>
        /// Fan Very cool mode wait next method run
        /// </summary>
        public int Fan_VeryCool_WaitNext_Counts = 0;

        /// <summary>
        /// Fan Very Cool mode status
        /// </summary>
        public bool Fan_VeryCool_Status = false;

        /// <summary>
        /// Fan Very cool mode wait next method run status
        /// </summary>
        public bool Fan_VeryCool_WaitNext_Status = false;

        /// <summary>
        /// Fan snow mode status
        /// </summary>
        public bool Fan_Snow = false;

        /// <summary>
        /// App running status
        /// </summary>
        public bool App_Status = true;

        /// <summary>
        /// GPU mode
        /// </summary>
        public string VGA_Mode = "";

        /// <summary>
        /// Default Gaming Mode
        /// </summary>
        public bool Default_GamingMode = false;

        /// <summary>
        /// Default OC Mode
        /// </summary>
        public bool Default_OCMode = false;

        /// <summary>
        /// Support temperature LED
        /// </summary>
        public bool Color_VGA_Mode = false;

        /// <summary>
        /// Set mode method restart
        /// </summary>
        public bool Set_Mode_Restart = false;

        /// <summary>
        /// Special board name
        /// </summary>
        public string VGAName;

        /// <summary>
        /// Special board name 2
        /// </summary>
        public string VGAName2;
        /// <summary>
        /// Support WDDM 2.0
        /// </summary>
        public bool VR_VGA_Support = false;

        /// <summary>
        /// WMI VGA List
        /// </summary>
        public List<WMI_VGA> List_WMI_VGA = new List<WMI_VGA>();

        /// <summary>
        /// Support index List
        /// </summary>
        public List<Int32> List_Support_Index = new List<Int32>();
        /// <summary>
        /// Scratch holders for the four hexadecimal ID fields cut out of each PNPDeviceID in
        /// GetWMI. They are overwritten for every controller and matter only as the values copied
        /// into the WMI_VGA record being built.
        /// </summary>
        private string Temp_VID = "";
        private string Temp_DID = "";
        private string Temp_SSID = "";
        private string Temp_SVID = "";
        /// <summary>
        /// Monitor overwrites this on every call with the primary screen's device name, trimmed at
        /// its first NUL character. The initial value stays in place until Monitor has run once.
        /// </summary>
        public string Main_Display = @"\\\\.\\DISPLAYxx";
        /// <summary>
        /// Compare_Support_VGA fills this with one entry per support-table line that matched a
        /// detected adapter, and Init_VGA reads it to decide which back ends to create. It is
        /// cleared only when both the WMI list and List_Support are non-empty, so a call that
        /// returns false early leaves the earlier contents in place.
        /// </summary>
        public List<VGA_AdapterSettings> List_VGA_AdapterSettings = new List<VGA_AdapterSettings>();

        #endregion
        /// <summary>
        /// Rotation is 0 and the colours after it count up by one in declared order, so Red is 1,
        /// Blue is 5 and White is 8.
        /// </summary>
        public enum ColorMode
        {
            Rotation = 0,
            Red,
            Orange,
            Yellow,
            Green,
            Blue,
            Indigo,
            Purple,
            White
        }
        /// <summary>
        /// Each member carries an explicit code and the codes are not contiguous (OFF 0x13, ON
        /// 0x15). Adding 1 to one member therefore does not give the next member.
        /// </summary>
        private enum LEDMode
        {
            OFF = 0x13,
            ON = 0x15,
            Play = 0x21,
            POP = 0x22,
            Movie = 0x23,
            RAP = 0x24
        }
        /// <summary>
        /// The codes are explicit and not in ascending declared order: Marquee (0x1D) is declared
        /// after DoubleFlashing (0x1E). Sorting by value gives a different order from the
        /// declaration.
        /// </summary>
        private enum illuminationmode
        {
            NoAnimation = 0x0,
            BlinkOff = 0x18,
            Breathing = 0x1B,
            Flashing = 0x1C,
            DoubleFlashing = 0x1E,
            Marquee = 0x1D,
            Random = 0x1F,
            Gaming = 0x40,
            Stack = 0x41,
            Wave = 0x42,
            Rainbow = 0x43,
            Meteor = 0x44,
            Lightning = 0x45,
            CPUTemp = 0x46,
            Music = 0x47
        }

        /// <summary>
        /// Get WMI 
        /// </summary>
        public List<WMI_VGA> GetWMI()
        {          
            // The shared List_WMI_VGA is cleared and refilled in place, and that same instance is
            // returned. A list a caller got from an earlier call therefore changes when GetWMI
            // runs again. Only ManagementException is caught; after such a failure the list may be
            // empty or partly filled, and it is still returned.
            List_WMI_VGA.Clear();
            try
            {
                // The using statements dispose both the searcher and the result collection when
                // the loop ends, including when an exception leaves it.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_VideoController"))
                using (ManagementObjectCollection collection = searcher.Get())
                foreach (ManagementObject videoController in collection)
                {                  
                    // default(WMI_VGA) is built up field by field, which works because WMI_VGA is
                    // a value type. The finished copy is what gets added to the list.
                    WMI_VGA Temp_VGA = default(WMI_VGA);
                    Temp_VGA.Name = videoController["Name"].ToString();
                    Temp_VGA.PNPDeviceID = videoController["PNPDeviceID"].ToString();

                    // Each ID is a fixed-width window after its marker. For a PNPDeviceID such as
                    // PCI\VEN_ABCD&DEV_1234&SUBSYS_5678EF90&REV_00, VID is ABCD and DID is 1234.
                    // The eight characters after SUBSYS_ split into SSID 5678 and SVID EF90.
                    // Joined with '|', these four values form the key Compare_Support_VGA looks
                    // for at the start of each support-table line.
                    Temp_VID = Temp_VGA.PNPDeviceID.Substring(Temp_VGA.PNPDeviceID.IndexOf("VEN_") + 4, 4);
                    Temp_DID = Temp_VGA.PNPDeviceID.Substring(Temp_VGA.PNPDeviceID.IndexOf("DEV_") + 4, 4);
                    Temp_SSID = Temp_VGA.PNPDeviceID.Substring(Temp_VGA.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8).Substring(0, 4);
                    Temp_SVID = Temp_VGA.PNPDeviceID.Substring(Temp_VGA.PNPDeviceID.IndexOf("SUBSYS_") + 7, 8).Substring(4, 4);

                    Temp_VGA.VID = Temp_VID;
                    Temp_VGA.DID = Temp_DID;
                    Temp_VGA.SSID = Temp_SSID;
                    Temp_VGA.SVID = Temp_SVID;
                    // Only controllers whose upper-cased Name contains one of these four keywords
                    // are kept. Every other controller is dropped here and never reaches the
                    // support-table matching.
                    if (Temp_VGA.Name.ToUpper().IndexOf("ATI") >= 0 || Temp_VGA.Name.ToUpper().IndexOf("AMD") >= 0 || Temp_VGA.Name.ToUpper().IndexOf("RADEON") >= 0 || Temp_VGA.Name.ToUpper().IndexOf("NVIDIA") >= 0)
                    {
                        List_WMI_VGA.Add(Temp_VGA);
                    }
                }
            }
            catch (ManagementException ex)
            {
                WriteErrLog(string.Format("GetWMI ManagementException Message:{0}.", ex.Message));
            }
            return List_WMI_VGA;
        }
        /// <summary>
        /// Compare WMI with support list
        /// </summary>
        public bool Compare_Support_VGA(List<string> List_Support, List<string> List_GraphicsNumber)
        {
            // This local refers to the shared List_WMI_VGA field returned by GetWMI, and inside
            // this method it hides the WMI_VGA type name.
            List<WMI_VGA> WMI_VGA = GetWMI();
            if (WMI_VGA != null && WMI_VGA.Count > 0)
            {
                for (int i = 0; i < WMI_VGA.Count; i++)
                {
                    // This first pass only logs each detected adapter with its 1-based position.
                    // An adapter whose VID is neither of these two IDs stays in the list but gets
                    // no log line.
                    if (WMI_VGA[i].VID.Equals("1002"))
                    {
                        WriteErrLog("Detection Graphics results >> " + (i + 1).ToString() + ". Manufacturer : AMD, Name : " + WMI_VGA[i].Name + ", PNPDeviceID : " + WMI_VGA[i].PNPDeviceID);
                    }
                    else if (WMI_VGA[i].VID.Equals("10DE"))
                    {
                        WriteErrLog("Detection Graphics results >> " + (i + 1).ToString() + ". Manufacturer : NVIDIA, Name : " + WMI_VGA[i].Name + ", PNPDeviceID : " + WMI_VGA[i].PNPDeviceID);
                    }
                }
            }
            // Matching needs at least one detected adapter and a non-empty List_Support.
            // List_GraphicsNumber has no null check and its Count is read further down, so it must
            // not be null when matching runs.
            if (WMI_VGA != null && WMI_VGA.Count > 0 && List_Support != null && List_Support.Count > 0)
            {
                List_VGA_AdapterSettings.Clear();
                // FanRpmCounts is reset for each adapter and parsed again from each matching line,
                // so one line's value never carries over to another.
                int FanRpmCounts = 0;
                for (int i = 0; i < WMI_VGA.Count; i++)
                {
                    FanRpmCounts = 0;
                    for (int j = 0; j < List_Support.Count; j++)
                    {
                        // A line matches when it begins with the adapter's VID|DID|SSID|SVID key.
                        // Each matching line adds its own entry, so duplicate lines for one card
                        // give duplicate settings. After the key, a List_Support line holds: [4]
                        // name, [5..7] OC, Gaming and Silent clocks, [8] adapter type, [9]
                        // fan-point count N, then N temperature/percent pairs from [10], then
                        // optional fields at fixed indices 16 to 24.
                        if (List_Support[j].IndexOf(WMI_VGA[i].VID + "|" + WMI_VGA[i].DID + "|" + WMI_VGA[i].SSID + "|" + WMI_VGA[i].SVID) == 0)
                        {
                            string[] ArraySupport = List_Support[j].Split('|');
                            string tempCMD = "";                    
                            // A line needs at least eleven fields. A shorter line is skipped
                            // silently, with no entry and no log line.
                            if (ArraySupport.Length > 10)
                            {
                                // Entries start from defaults: empty BIOS number, all three modes
                                // supported, memory offsets 0, power limit 100, and LED control
                                // and zero-fan off. The optional fields further down overwrite
                                // these only when the line is long enough to hold them.
                                VGA_AdapterSettings VGA_Default = default(VGA_AdapterSettings);
                                VGA_Default.BIOSNumber = "";
                                VGA_Default.AdapterName = ArraySupport[4];
                                VGA_Default.PNPString = WMI_VGA[i].PNPDeviceID;
                                VGA_Default.Clock_OC = Int32.Parse(ArraySupport[5]);
                                VGA_Default.Clock_Gaming = Int32.Parse(ArraySupport[6]);
                                VGA_Default.Clock_Silent = Int32.Parse(ArraySupport[7]);
                                VGA_Default.AdapterType = ArraySupport[8];
                                VGA_Default.Memory_OC = 0;
                                VGA_Default.Memory_Gaming = 0;
                                VGA_Default.Memory_Silent = 0;
                                VGA_Default.bZero_Fan = false;
                                VGA_Default.iControlColorLED = 0;
                                VGA_Default.Support_OC = true;
                                VGA_Default.Support_Gaming = true;
                                VGA_Default.Support_Silent = true;
                                VGA_Default.iPower_Limit = 100;
                                VGA_Default.bControlLED = false;
                                // A clock of -1 marks that mode as unsupported for this card. A
                                // clock of 0 instead sets the class-wide Default_GamingMode or
                                // Default_OCMode flag. This method only ever sets those two flags
                                // and never clears them, so one matching card with a 0 clock
                                // leaves them true for the whole object.
                                if (VGA_Default.Clock_OC == -1)
                                {
                                    VGA_Default.Support_OC = false;
                                }
                                if (VGA_Default.Clock_Gaming == -1)
                                {
                                    VGA_Default.Support_Gaming = false;
                                }
                                if (VGA_Default.Clock_Silent == -1)
                                {
                                    VGA_Default.Support_Silent = false;
                                }
                                if (VGA_Default.Clock_Gaming == 0)
                                {
                                    Default_GamingMode = true;
                                }
                                if (VGA_Default.Clock_OC == 0)
                                {
                                    Default_OCMode = true;
                                }
                                // tempCMD starts as the three raw clock fields in brackets, for
                                // example "(1500 1450 1400)". The fan curve is added to it later
                                // for the support log line.
                                tempCMD = string.Format("({0} {1} {2})", ArraySupport[5], ArraySupport[6], ArraySupport[7]);
                                // Int32.Parse throws FormatException on non-numeric text, and this
                                // method catches nothing. One malformed numeric field therefore
                                // ends the whole comparison with an exception instead of a false
                                // result.
                                FanRpmCounts = Int32.Parse(ArraySupport[9]);
                                bool Check_FanRpmCounts = true;
                                // The fan table needs at least 10 + 2N fields. With N = 3 the line
                                // must have at least 16 fields, and the pairs are read from
                                // indices 10/11, 12/13 and 14/15. If the line is too short, no
                                // table is set and Check_FanRpmCounts turns false, but the entry
                                // is still added below. With N of 0 or less, no table is built and
                                // VGA_FanSetting stays null.
                                if (FanRpmCounts > 0)
                                {
                                    if (ArraySupport.Length >= (10 + FanRpmCounts * 2))
                                    {
                                        VGA_FanSetting[] tempFanSetting = new VGA_FanSetting[FanRpmCounts];
                                        for (int k = 0; k < FanRpmCounts; k++)
                                        {
                                            tempFanSetting[k] = new VGA_FanSetting();
                                            tempFanSetting[k].Temperature = Int32.Parse(ArraySupport[10 + 2 * k]);
                                            tempFanSetting[k].RPM_Percent = Int32.Parse(ArraySupport[10 + 2 * k + 1]);
                                        }
                                        VGA_Default.VGA_FanSetting = tempFanSetting;
                                    }
                                    else
                                    {
                                        Check_FanRpmCounts = false;
                                    }
                                }
                                // Each optional trailing field is read only if the line reaches
                                // it. Index 16 sets bControlFan only when it is exactly 1. Index
                                // 17 gives bControlLED (true for any value of 1 or more) and also
                                // the raw iControlColorLED. Indices 18 to 20 are memory offsets,
                                // 21 is bNewClockSetting, 22 is bZero_Fan, 23 is iPower_Limit and
                                // 24 is bNewVoltageGet. These positions are fixed whatever N is,
                                // so they follow the fan table directly only when N is 3.
                                if (ArraySupport.Length > 17)
                                {
                                    VGA_Default.bControlFan = (Int32.Parse(ArraySupport[16]) == 1);
                                    VGA_Default.bControlLED = (Int32.Parse(ArraySupport[17]) >= 1);
                                    VGA_Default.iControlColorLED = (Int32.Parse(ArraySupport[17]));
                                }
                                if (ArraySupport.Length > 20)
                                {
                                    VGA_Default.Memory_OC = Int32.Parse(ArraySupport[18]);
                                    VGA_Default.Memory_Gaming = Int32.Parse(ArraySupport[19]);
                                    VGA_Default.Memory_Silent = Int32.Parse(ArraySupport[20]);                                                          
                                }
                                if (ArraySupport.Length > 21)
                                {
                                    VGA_Default.bNewClockSetting = (Int32.Parse(ArraySupport[21]) == 1);                                   
                                }
                                if (ArraySupport.Length > 22)
                                {
                                    VGA_Default.bZero_Fan = (Int32.Parse(ArraySupport[22]) == 1);
                                }
                                if (ArraySupport.Length > 23)
                                {
                                    VGA_Default.iPower_Limit = Int32.Parse(ArraySupport[23]);
                                }
                                if (ArraySupport.Length > 24)
                                {
                                    VGA_Default.bNewVoltageGet = (Int32.Parse(ArraySupport[24]) == 1); 
                                }
                                // The entry is added even when the fan table failed its length
                                // check; only the log line below differs.
                                List_VGA_AdapterSettings.Add(VGA_Default);
                                
                                if (Check_FanRpmCounts)
                                {
                                    // For three points this appends " (50℃ : 30%, 70℃ : 60%, 85℃ :
                                    // 100%", and the log call closes the bracket. When
                                    // VGA_FanSetting is null the null test ends the loop at once
                                    // and nothing is appended.
                                    for (int k = 0; VGA_Default.VGA_FanSetting != null && k < VGA_Default.VGA_FanSetting.Length; k++)
                                    {
                                        if (k == 0)
                                        {
                                            tempCMD += (" (" + VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%, ");
                                        }
                                        else if (k == VGA_Default.VGA_FanSetting.Length - 1)
                                        {
                                            tempCMD += (VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%");
                                        }
                                        else
                                        {
                                            tempCMD += (VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%, ");
                                        }
                                    }
                                    // The logged number is the adapter's 1-based position in the
                                    // WMI list, not the position of the line in the support table.
                                    WriteErrLog((i+1).ToString() + " : " + VGA_Default.AdapterName + " graphics card support. " + tempCMD + ")");
                                }
                                else
                                {
                                    WriteErrLog(VGA_Default.AdapterName + " graphics card parameter error.");
                                }
                            }
                        }
                    }
                    // The second table uses the same scheme shifted one field to the right: [4] is
                    // the BIOS number, [5] the name, [6..8] the clocks, [9] the adapter type and
                    // [10] the fan-point count N, with pairs starting at [11]. A card can match
                    // lines in both tables and then gets one entry from each.
                    for (int j = 0; j < List_GraphicsNumber.Count; j++)
                    {
                        if (List_GraphicsNumber[j].IndexOf(WMI_VGA[i].VID + "|" + WMI_VGA[i].DID + "|" + WMI_VGA[i].SSID + "|" + WMI_VGA[i].SVID) == 0)
                        {                                                   
                            string[] ArraySupport = List_GraphicsNumber[j].Split('|');
                            string tempCMD = "";                           
                            // A line here needs at least twelve fields. Entries from this table
                            // also have their three voltage fields set explicitly to 0, on top of
                            // the defaults the first table uses.
                            if (ArraySupport.Length > 11)
                            {
                                VGA_AdapterSettings VGA_Default = default(VGA_AdapterSettings);
                                VGA_Default.BIOSNumber = ArraySupport[4];
                                VGA_Default.AdapterName = ArraySupport[5];
                                VGA_Default.PNPString = WMI_VGA[i].PNPDeviceID;
                                VGA_Default.Clock_OC = Int32.Parse(ArraySupport[6]);
                                VGA_Default.Clock_Gaming = Int32.Parse(ArraySupport[7]);
                                VGA_Default.Clock_Silent = Int32.Parse(ArraySupport[8]);
                                VGA_Default.AdapterType = ArraySupport[9];
                                VGA_Default.Voltage_OC = 0;
                                VGA_Default.Voltage_Gaming = 0;
                                VGA_Default.Voltage_Silent = 0;
                                VGA_Default.Memory_OC = 0;
                                VGA_Default.Memory_Gaming = 0;
                                VGA_Default.Memory_Silent = 0;
                                VGA_Default.bZero_Fan = false;
                                VGA_Default.iControlColorLED = 0;
                                VGA_Default.Support_OC = true;
                                VGA_Default.Support_Gaming = true;
                                VGA_Default.Support_Silent = true;
                                VGA_Default.iPower_Limit = 100;
                                VGA_Default.bControlLED = false;
                                if (VGA_Default.Clock_OC == -1)
                                {
                                    VGA_Default.Support_OC = false;
                                }
                                if (VGA_Default.Clock_Gaming == -1)
                                {
                                    VGA_Default.Support_Gaming = false;
                                }
                                if (VGA_Default.Clock_Silent == -1)
                                {
                                    VGA_Default.Support_Silent = false;
                                }
                                if (VGA_Default.Clock_Gaming == 0)
                                {
                                    Default_GamingMode = true;
                                }
                                if (VGA_Default.Clock_OC == 0)
                                {
                                    Default_OCMode = true;
                                }
                                tempCMD = string.Format("({0} {1} {2})", ArraySupport[6], ArraySupport[7], ArraySupport[8]);
                                FanRpmCounts = Int32.Parse(ArraySupport[10]);                              
                                bool Check_FanRpmCounts = true;
                                // Same fan-table rule with the base moved to 11. For example, N =
                                // 2 needs at least 15 fields and reads the pairs at 11/12 and
                                // 13/14.
                                if (FanRpmCounts > 0)
                                {
                                    if (ArraySupport.Length >= (11 + FanRpmCounts * 2))
                                    {
                                        VGA_FanSetting[] tempFanSetting = new VGA_FanSetting[FanRpmCounts];
                                        for (int k = 0; k < FanRpmCounts; k++)
                                        {
                                            tempFanSetting[k] = new VGA_FanSetting();
                                            tempFanSetting[k].Temperature = Int32.Parse(ArraySupport[11 + 2 * k]);
                                            tempFanSetting[k].RPM_Percent = Int32.Parse(ArraySupport[11 + 2 * k + 1]);
                                        }
                                        VGA_Default.VGA_FanSetting = tempFanSetting;
                                    }
                                    else
                                    {
                                        Check_FanRpmCounts = false;
                                    }
                                }
                                // The optional fields sit one index later than in List_Support: 17
                                // is fan control, 18 LED, 19 to 21 memory offsets, 22 new clock
                                // setting, 23 zero fan and 24 power limit. This table has no
                                // bNewVoltageGet field, so that flag keeps its default of false.
                                if (ArraySupport.Length > 18)
                                {
                                    VGA_Default.bControlFan = (Int32.Parse(ArraySupport[17]) == 1);
                                    VGA_Default.bControlLED = (Int32.Parse(ArraySupport[18]) >= 1);
                                    VGA_Default.iControlColorLED = (Int32.Parse(ArraySupport[18]));
                                }
                                if (ArraySupport.Length > 21)
                                {
                                    VGA_Default.Memory_OC = Int32.Parse(ArraySupport[19]);
                                    VGA_Default.Memory_Gaming = Int32.Parse(ArraySupport[20]);
                                    VGA_Default.Memory_Silent = Int32.Parse(ArraySupport[21]);
                                }
                                if (ArraySupport.Length > 22)
                                {
                                    VGA_Default.bNewClockSetting = (Int32.Parse(ArraySupport[22]) == 1);
                                }
                                if (ArraySupport.Length > 23)
                                {
                                    VGA_Default.bZero_Fan = (Int32.Parse(ArraySupport[23]) == 1);
                                }
                                if (ArraySupport.Length > 24)
                                {
                                    VGA_Default.iPower_Limit = Int32.Parse(ArraySupport[24]);
                                }
                                List_VGA_AdapterSettings.Add(VGA_Default);

                                if (Check_FanRpmCounts)
                                {
                                    for (int k = 0; VGA_Default.VGA_FanSetting != null && k < VGA_Default.VGA_FanSetting.Length; k++)
                                    {
                                        if (k == 0)
                                        {
                                            tempCMD += (" (" + VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%, ");
                                        }
                                        else if (k == VGA_Default.VGA_FanSetting.Length - 1)
                                        {
                                            tempCMD += (VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%");
                                        }
                                        else
                                        {
                                            tempCMD += (VGA_Default.VGA_FanSetting[k].Temperature + "℃ : " + VGA_Default.VGA_FanSetting[k].RPM_Percent + "%, ");
                                        }
                                    }
                                    WriteErrLog((i + 1).ToString() + " : " + VGA_Default.AdapterName + " graphics card support. " + tempCMD + ")");
                                }
                                else
                                {
                                    WriteErrLog(VGA_Default.AdapterName + " graphics card parameter error.");
                                }
                            }
                        }
                    }
                }
                // Returns true if at least one entry was built from either table. A card whose
                // matching lines were all too short adds nothing here.
                if (List_VGA_AdapterSettings != null && List_VGA_AdapterSettings.Count > 0)
                {
                    return true;
                }
            }
            // Reached when there was no detected adapter, no support list, or no line long enough
            // to match; the same message covers all three cases.
            WriteErrLog("No graphics card support.");
            return false;
        }        
        /// <summary>
        /// Initial AMD and Nvidia graphics
        /// </summary>
        public bool Init_VGA()
        {
            // Walks the settings built by Compare_Support_VGA and picks a back end from the vendor
            // prefix at the start of PNPString. A back end is created only when it is missing or
            // its earlier initialisation failed. Calling Init_VGA again therefore retries failures
            // but leaves a working back end alone. Entries with any other prefix are ignored.
            if (List_VGA_AdapterSettings != null)
            {
                bool Find_AMD_Graphics = false;
                bool Find_Nvidia_Graphics = false;
                for (int i = 0; i < List_VGA_AdapterSettings.Count; i++)
                {
                    if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_1002") == 0)
                    {
                        Find_AMD_Graphics = true;
                        WriteErrLog("Found AMD");
                        // Several entries for this vendor lead to at most one successful
                        // initialisation. Each retry replaces ADL_FN with a new instance that is
                        // given this object.
                        if (ADL_FN == null || (ADL_FN != null && !Init_VGA_AMD_Status))
                        {
                            ADL_FN = new Class_ADL_FN(this);
                            WriteErrLog("Initial AMD");
                            Init_VGA_AMD_Status = ADL_FN.Init_ADL_Fn();
                            // List_Support_Index is replaced by the back end's list on every
                            // initialisation. When both vendors are initialised in the same call,
                            // the list of the one reached last in the loop is kept.
                            List_Support_Index = ADL_FN.List_Support_Index;
                            if (Init_VGA_AMD_Status)
                            {
                                WriteErrLog("AMD initial OK");
                            }
                            else
                            {
                                WriteErrLog("AMD initial fail");
                            }
                        }
                    }
                    else if (List_VGA_AdapterSettings[i].PNPString.IndexOf("PCI\\VEN_10DE") == 0)
                    {
                        Find_Nvidia_Graphics = true;
                        WriteErrLog("Found Nvidia");
                        // Same create-or-retry rule as above, using NDA_FN and
                        // Init_VGA_NVIDIA_Status.
                        if (NDA_FN == null || (NDA_FN != null && !Init_VGA_NVIDIA_Status))
                        {
                            NDA_FN = new Class_NDA_FN(this);
                            WriteErrLog("Initial Nvidia");
                            Init_VGA_NVIDIA_Status = NDA_FN.Init_NDA_Fn();
                            List_Support_Index = NDA_FN.List_Support_Index;
                            if (Init_VGA_NVIDIA_Status)
                            {
                                WriteErrLog("Nvidia initial OK");
                            }
                            else
                            {
                                WriteErrLog("Nvidia initial fail");
                            }
                        }
                    }
                }
                // Fails if any vendor found in the settings did not initialise, even when the
                // other one did. It also fails when List_Support_Index is empty. Example: one card
                // of each vendor with only ADL_FN succeeding returns false, yet ADL_FN stays
                // usable because its status flag is true.
                if (Find_AMD_Graphics && !Init_VGA_AMD_Status)
                {
                    return false;
                }
                if (Find_Nvidia_Graphics && !Init_VGA_NVIDIA_Status)
                {
                    return false;
                }
                if (List_Support_Index.Count == 0)
                {
                    return false;
                }
                return true;
            }
            // Reached only when the public List_VGA_AdapterSettings field has been set to null
            // from outside.
            return false;
        }
        /// <summary>
        /// Serialises concurrent Monitor calls; no other method in this class takes this lock.
        /// </summary>
        Object locker = new object();
        /// <summary>
        /// Monitor for GPU
        /// </summary>
        public void Monitor()
        {
            lock (locker)
            {
                // Each call refreshes Main_Display and lets every ready back end run its own
                // Monitor. It clears Support_VGA when neither back end has a main adapter, and
                // advances the very-cool counters by one tick.
                Int32 TempInt = 0;
                WriteErrLog("   ");
                WriteErrLog("=== VGA Monitor ===");           

                TempInt = 0;
                Main_Display = Screen.PrimaryScreen.DeviceName;
                // Only the part of the device name before its first NUL is kept. A NUL at index 0
                // is not trimmed because the test is > 0. The log line above shows the value
                // before trimming.
                TempInt = Main_Display.IndexOf('\0');
                WriteErrLog("Main_Display : " + Main_Display);
                if (TempInt > 0)
                {                   
                    Main_Display = Main_Display.Substring(0, TempInt);
                }

                if (ADL_FN != null && Init_VGA_AMD_Status)
                {
                    WriteErrLog("ADL Monitor");
                    ADL_FN.Monitor();
                }
                if (NDA_FN != null && Init_VGA_NVIDIA_Status)
                {
                    WriteErrLog("NDA Monitor");
                    NDA_FN.Monitor();
                }
                // This only ever clears Support_VGA, never sets it. When neither back end has a
                // MainAdapterIndex of 0 or more, Support_VGA stays false until other code sets it
                // again.
                if (!(ADL_FN != null && ADL_FN.MainAdapterIndex > -1) && !(NDA_FN != null && NDA_FN.MainAdapterIndex > -1))
                {
                    if (Support_VGA)
                    {
                        Support_VGA = false;
                    }
                }

                // Very-cool is a two-phase counter driven by Monitor calls. After VeryCool(), the
                // active phase ends on the 31st call, when the count passes 30, and the wait phase
                // begins. The wait check comes next in the same call, so that call already counts
                // as wait tick 1, and the wait ends once its count passes 300. The real duration
                // depends on how often Monitor is called.
                if (Fan_VeryCool_Status)
                {
                    Fan_VeryCool_Run_Counts += 1;
                    if (Fan_VeryCool_Run_Counts > 30)
                    {
                        Fan_VeryCool_Status = false;
                        Fan_VeryCool_Run_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = true;
                    }
                }
                if (Fan_VeryCool_WaitNext_Status)
                {
                    Fan_VeryCool_WaitNext_Counts += 1;
                    if (Fan_VeryCool_WaitNext_Counts > 300)
                    {
                        Fan_VeryCool_WaitNext_Counts = 0;
                        Fan_VeryCool_WaitNext_Status = false;
                    }
                }
            }
        }
        /// <summary>
        /// Very Cool
        /// </summary>
        public void VeryCool()
        {
            // Restarts the active phase from zero. A wait phase that is already running is not
            // cleared, so both status flags can be true at once.
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_Status = true;       
        }
        /// <summary>
        /// Very cool reset
        /// </summary>
        public void VeryCool_Reset()
        {
            // Clears both phases and their counters. Each mode setter calls this unless its bAuto
            // argument is true.
            Fan_VeryCool_Run_Counts = 0;
            Fan_VeryCool_WaitNext_Counts = 0;
            Fan_VeryCool_Status = false;
            Fan_VeryCool_WaitNext_Status = false;
        }
        /// <summary>
        /// Set board support Zero Frozr
        /// </summary>
        /// <param name="state">Enable or Disable</param>
        public void Set_ZeroFrozr(bool state)
        {
            // Forwards to every back end whose status flag is set, so with both vendors ready both
            // get the same state.
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                NDA_FN.Set_ZeroFrozr(state);
            }
            if (ADL_FN != null && Init_VGA_AMD_Status)
            {
                ADL_FN.Set_ZeroFrozr(state);              
            }
        }
        /// <summary>
        /// Set VR Virtual Mode
        /// </summary>
        /// <param name="bAuto">Normal Mode or hotkey</param>
        public void Set_VR_VirtualMode(bool bAuto = false)
        {
            // VGA_Mode records "VR", but the back ends receive their Set_OC_Mode call. When
            // Set_Mode_Restart is true, only the mode string and the very-cool reset take effect
            // and nothing is sent to a back end.
            VGA_Mode = "VR";
            if (!bAuto)
            {
                VeryCool_Reset();
            }          
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN!=null)
                {
                    ADL_FN.Set_OC_Mode();
                }
                if (Init_VGA_NVIDIA_Status && NDA_FN != null)
                {
                    NDA_FN.Set_OC_Mode();
                }
            }
        }
        /// <summary>
        /// Set None Mode
        /// </summary>
        /// <param name="bAuto">Normal Mode or hotkey</param>
        public void Set_None_Mode(bool bAuto = false)
        {
            // Same pattern as the other mode setters: record the mode name, reset very-cool unless
            // bAuto is true, then forward to each ready back end unless Set_Mode_Restart is set.
            VGA_Mode = "None";
            if (!bAuto)
            {
                VeryCool_Reset();
            }
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null)
                {
                    ADL_FN.Set_None_Mode();
                }
                if (Init_VGA_NVIDIA_Status && NDA_FN != null)
                {
                    NDA_FN.Set_None_Mode();
                }
            }
        }
        /// <summary>
        /// Set OC Mode
        /// </summary>
        /// <param name="bAuto">Normal Mode or hotkey</param>
        public void Set_OC_Mode(bool bAuto = false)
        {
            // Sends the same back-end call as Set_VR_VirtualMode; the two differ only in the
            // string stored in VGA_Mode.
            VGA_Mode = "OC";
            if (!bAuto)
            {
                VeryCool_Reset();
            }
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null)
                {
                    ADL_FN.Set_OC_Mode();
                }
                if (Init_VGA_NVIDIA_Status && NDA_FN != null)
                {
                    NDA_FN.Set_OC_Mode();
                }
            }
        }
        /// <summary>
        /// Set Gaming Mode
        /// </summary>
        /// <param name="bAuto">Normal Mode or hotkey</param>
        public void Set_Gaming_Mode(bool bAuto = false)
        {
            // VGA_Mode changes even when no back end is ready, so it can name a mode that was
            // never applied.
            VGA_Mode = "Gaming";
            if (!bAuto)
            {
                VeryCool_Reset();
            }
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null)
                {
                    ADL_FN.Set_Gaming_Mode();
                }
                if (Init_VGA_NVIDIA_Status && NDA_FN != null)
                {
                    NDA_FN.Set_Gaming_Mode();
                }
            }
        }
        /// <summary>
        /// Set Silent Mode
        /// </summary>
        /// <param name="bAuto">Normal Mode or hotkey</param>
        public void Set_Silent_Mode(bool bAuto = false)
        {
            // With bAuto true, an active or waiting very-cool phase survives this mode change.
            VGA_Mode = "Silent";
            if (!bAuto)
            {
                VeryCool_Reset();
            }
            if (!Set_Mode_Restart)
            {
                if (Init_VGA_AMD_Status && ADL_FN != null)
                {
                    ADL_FN.Set_Silent_Mode();
                }
                if (Init_VGA_NVIDIA_Status && NDA_FN != null)
                {
                    NDA_FN.Set_Silent_Mode();
                }
            }
        }
        /// <summary>
        /// Get_G_Sync_State.
        /// </summary>
        public bool Get_G_Sync_State()
        {
            // Only NDA_FN answers; without a ready NDA_FN the result is false.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                return NDA_FN.Get_G_Sync_State();
            }
            return false;
        }
        /// <summary>
        /// Set_G_Sync
        /// </summary>
        /// <param name="state">Enable or Disable</param>
        public void Set_G_Sync_State(bool state)
        {
            // Does nothing when NDA_FN is not ready; ADL_FN is never asked.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_G_Sync_State(state);
            }
        }
        /// <summary>
        /// Set Illumination for all
        /// </summary>
        /// <param name="value">Enable or Disable</param>
        public void Set_IlluminationAll(int value)
        {
            // This one-argument overload reaches only NDA_FN, while the multi-argument overload
            // below reaches only ADL_FN. The caller's choice of overload therefore decides which
            // back end can react.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationAll(value);
            }
        }
        /// <summary>
        /// Set Illumination for all
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="One">oneshot</param>
        public void Set_IlluminationAll(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            // The timing arguments and One go to ADL_FN unchanged; unlike the _RGB setters, there
            // is no colour scaling here.
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationAll(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
            }
        }
        /// <summary>
        /// Set Illumination for all RGB
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="time">lega changetime</param>
        /// <param name="darktime">lega darktime</param>
        /// <param name="bright">lega bightness</param>
        /// <param name="r">lega custom red</param>
        /// <param name="g">lega custom green</param>
        /// <param name="b">lega custom blue</param>
        /// <param name="One">lega oneshot</param>
        public void Set_IlluminationAllColor_RGB(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            // Each colour channel is scaled as (c / 8) + 1 with integer division before it is
            // forwarded. 0 becomes 1, the default 32 becomes 5 and 255 becomes 32, so 0..255 maps
            // to 1..32. Both ready back ends get the same scaled values.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationAllColor_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationAllColor_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);              
            }
        }
        /// <summary>
        /// Set Illumination for all RGB Music
        /// </summary>
        public void Set_IlluminationAllColor_Music(int led, int bright, int r, int g, int b)
        {          
            // Same per-channel scaling as the _RGB setters, for example r = 100 gives 13. led and
            // bright are passed through unchanged.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationAllColor_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationAllColor_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);               
            }
        }
        /// <summary>
        /// Set ATI SLI Illumination
        /// </summary>
        /// <param name="value">Enable or Disable</param>
        public void Set_IlluminationSLI(int value)
        {
            // Only NDA_FN has this call, so nothing happens when only ADL_FN is ready.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationSLI(value);
            }
        }
        /// <summary>
        /// Set GTX 1030 GPU 1 Illumination
        /// </summary>
        /// <param name="value">Enable or Disable</param>        
        public void Set_IlluminationGTX1(int value)
        {
            // This single-value overload reaches NDA_FN only; the multi-argument overload below
            // reaches ADL_FN only.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationGTX1(value);
            }
        }
        /// <summary>
        /// Set GTX1
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="One">oneshot</param>
        public void Set_IlluminationGTX1(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            // The timing arguments are forwarded to ADL_FN unchanged, and nothing happens when
            // only NDA_FN is ready.
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationGTX1(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
            }
        }
        /// <summary>
        /// Set GTX1 RGB
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="time">lega changetime</param>
        /// <param name="darktime">lega darktime</param>
        /// <param name="bright">lega bightness</param>
        /// <param name="r">lega custom red</param>
        /// <param name="g">lega custom green</param>
        /// <param name="b">lega custom blue</param>
        /// <param name="One">lega oneshot</param>
        public void Set_IlluminationGTX1Color_RGB(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                // r, g and b are scaled the same way as in Set_IlluminationAllColor_RGB; the other
                // arguments pass through as given.
                NDA_FN.Set_IlluminationGTX1Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);               
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationGTX1Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);              
            }
        }
        /// <summary>
        /// Set GTX1 RGB Music
        /// </summary>
        public void Set_IlluminationGTX1Color_Music(int led, int bright, int r, int g, int b)
        {           
            // The division truncates, so g = 7 gives 1 while g = 8 gives 2.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                NDA_FN.Set_IlluminationGTX1Color_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationGTX1Color_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);               
            }
        }
        /// <summary>
        /// Set GTX 1030 GPU 2 Illumination
        /// </summary>
        /// <param name="value">Enable or Disable</param>
        public void Set_IlluminationGTX2(int value)
        {
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                // As with GTX1, the single-value form reaches NDA_FN only.
                NDA_FN.Set_IlluminationGTX2(value);
            }
        }
        /// <summary>
        /// Set GTX2
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="One">oneshot</param>
        public void Set_IlluminationGTX2(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int chgtime = 4, int darktime = 0, int duty = 0, bool One = false)
        {
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                // Forwards to ADL_FN only; with only NDA_FN ready nothing happens.
                ADL_FN.Set_IlluminationGTX2(cmd, led1, led2, ontime, offtime, chgtime, darktime, duty, One);
            }
        }
        /// <summary>
        /// Set GTX2 RGB
        /// </summary>
        /// <param name="cmd">OFF, ON, Other except NA_control</param>
        /// <param name="led1">led1 colormode</param>
        /// <param name="led2">led2 colormode</param>
        /// <param name="ontime">lega ontime</param>
        /// <param name="offtime">lega offtime</param>
        /// <param name="time">lega changetime</param>
        /// <param name="darktime">lega darktime</param>
        /// <param name="bright">lega bightness</param>
        /// <param name="r">lega custom red</param>
        /// <param name="g">lega custom green</param>
        /// <param name="b">lega custom blue</param>
        /// <param name="One">lega oneshot</param>
        public void Set_IlluminationGTX2Color_RGB(int cmd, int led1, int led2, int ontime = 0, int offtime = 0, int time = 4, int darktime = 0, int bright = 0, int r = 32, int g = 32, int b = 32, bool One = false)
        {
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                // Same channel scaling as the other _RGB setters: the default 32 per channel is
                // sent as 5.
                NDA_FN.Set_IlluminationGTX2Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);               
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationGTX2Color_RGB(cmd, led1, led2, ontime, offtime, time, darktime, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1, One);               
            }
        }
        /// <summary>
        /// Set GTX2 RGB Music
        /// </summary>
        public void Set_IlluminationGTX2Color_Music(int led, int bright, int r, int g, int b)
        {           
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                // Sends the same scaled channels to both ready back ends, NDA_FN first.
                NDA_FN.Set_IlluminationGTX2Color_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);
            }
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                ADL_FN.Set_IlluminationGTX2Color_Music(led, bright, (r / 8) + 1, (g / 8) + 1, (b / 8) + 1);              
            }
        }
        /// <summary>
        /// Get Illumination State
        /// </summary>
        public int Get_Illumination()
        {
            // Returns 100 when NDA_FN is not ready. ADL_FN is not consulted, so when only ADL_FN
            // is ready callers always see 100.
            if (Init_VGA_NVIDIA_Status && NDA_FN != null)
            {
                return NDA_FN.Get_Illumination();
            }
            return 100;
        }

        /// <summary>
        /// Check_LED_Oneshot_OverALL.
        /// </summary>
        public bool CheckLEDOneShotOverAll()
        {
            // These three one-shot checks ask only ADL_FN and return false when it is not ready. A
            // false result therefore also covers the case where no back end was asked at all.
            bool currentstate = false;
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                currentstate = ADL_FN.CheckLEDOneShotOverAll();
            }
            return currentstate;
        }
        /// <summary>
        /// Check_LED_Oneshot_OverVGA1.
        /// </summary>
        public bool CheckLEDOneShotOverVGA1()
        {
            bool currentstate = false;
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                currentstate = ADL_FN.CheckLEDOneShotOverVGA1();
            }
            return currentstate;
        }
        /// <summary>
        /// Check_LED_Oneshot_OverVGA2.
        /// </summary>
        public bool CheckLEDOneShotOverVGA2()
        {
            bool currentstate = false;
            if (Init_VGA_AMD_Status && ADL_FN != null)
            {
                currentstate = ADL_FN.CheckLEDOneShotOverVGA2();
            }
            return currentstate;
        }

        /// <summary>
        /// Get Current GPU Clock
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int GetCurrentGPUClock(int AdapterIndex)
        {
            // Readings prefer ADL_FN: when both back ends are ready and have a main adapter,
            // NDA_FN is never asked. AdapterIndex indexes the chosen back end's Array_GraphicsInfo
            // directly, so it must be valid for that array. The result is 0 when neither back end
            // is ready.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].GPU_Clock_Current;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].GPU_Clock_Current;
            }
            return 0;          
        }
        /// <summary>
        /// Get GPU Clock Set
        /// </summary>
        public int GetGPUClockSet()
        {
            // With ADL_FN ready, this returns the fixed value 999 rather than a reading. With
            // NDA_FN, it reports the clock of NDA_FN's own main adapter and takes no caller index.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return 999;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_GPUClock(NDA_FN.MainAdapterIndex); 
            }
            return 0;          
        }       
        /// <summary>
        /// Get_GPU_Usage
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int Get_GPU_Usage(int AdapterIndex)
        {
            // Reads the GPU_Usage field of the chosen back end's Array_GraphicsInfo entry, with
            // the same ADL_FN-first choice.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].GPU_Usage;               
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].GPU_Usage;
            }            
            return 0;
        }
        /// <summary>
        /// Get_Performance
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int Get_Performance(int AdapterIndex)
        {
            // Delegates to the back end's Get_Performance. The 0 returned when no back end is
            // ready looks the same as a real reading of 0.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Performance(AdapterIndex);
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_Performance(AdapterIndex);
            }
            return 0;          
        }
        /// <summary>
        /// Get_Temperature
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int Get_Temperature(int AdapterIndex)
        {
            // Same ADL_FN-first selection; a result of 0 may mean that no back end was ready.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Temperature(AdapterIndex);               
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_Temperature(AdapterIndex);
            }
            return 0;          
        }
        /// <summary>
        /// Get_Current_Fan
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>       
        public int Get_Current_Fan(int AdapterIndex)
        {
            // Maps to each back end's Get_GetFanSpeed, and the value is returned as that back end
            // reports it.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_GetFanSpeed(AdapterIndex);
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_GetFanSpeed(AdapterIndex);
            }
            return 0;
        }
        /// <summary>
        /// Get_Current_Vol
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>      
        public float Get_Current_Vol(int AdapterIndex)
        {
            // The two back ends are reached through differently named calls, Get_Current_Vol and
            // Get_GetVoltage, and either result is returned as a float.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Current_Vol(AdapterIndex);
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_GetVoltage(AdapterIndex);
            }
            return 0;
        }     
        /// <summary>
        /// Get_Noise_Level
        /// </summary>
        public int Get_Noise_Level()
        {
            // Takes no index: each back end is asked about its own MainAdapterIndex.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_Noise_Level(ADL_FN.MainAdapterIndex);
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_Noise_Level(NDA_FN.MainAdapterIndex);
            }
            return 0;
        }
        /// <summary>
        /// Get Current VRAM Clock
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int GetCurrentVRAMClock(int AdapterIndex)
        {
            // The field differs per back end: Memory_Clock for ADL_FN and VRAM_Clock_Current for
            // NDA_FN.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Array_GraphicsInfo[AdapterIndex].Memory_Clock;
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Array_GraphicsInfo[AdapterIndex].VRAM_Clock_Current;
            }
            return 0;
        }
        /// <summary>
        /// Get_VRAM_Performance
        /// </summary>
        /// <param name="AdapterIndex">GPU number</param>
        public int Get_VRAM_Performance(int AdapterIndex)
        {
            // Same ADL_FN-first choice as the other readings, delegating to each back end's
            // Get_VRAM_Performance.
            if (ADL_FN != null && Init_VGA_AMD_Status && ADL_FN.MainAdapterIndex > -1)
            {
                return ADL_FN.Get_VRAM_Performance(AdapterIndex);
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status && NDA_FN.MainAdapterIndex > -1)
            {
                return NDA_FN.Get_VRAM_Performance(AdapterIndex);
            }
            return 0;
        }
        /// <summary>
        /// Destroy ADL and NDA objects
        /// </summary>
        public void Destroy()
        {
            // Tears down only back ends that initialised successfully. The references and status
            // flags are left as they are, so a later Init_VGA sees those back ends as already
            // initialised and does not recreate them.
            if (ADL_FN!=null && Init_VGA_AMD_Status)
            {
                ADL_FN.Destroy_ADL_Fn();
            }
            if (NDA_FN != null && Init_VGA_NVIDIA_Status)
            {
                NDA_FN.Destroy_NDA_Fn();
            }
        }
    }
}
