using System;
using System.Collections.Generic;
using System.IO;

namespace VideoCardMonitor
{
    /// <summary>
    /// Class_ParseCfg
    /// </summary>
    public class Class_ParseCfg
    {
        /// <summary>
        /// Support rows, section [Graphics]
        /// </summary>
        public List<string> List_Graphics = new List<string>();

        /// <summary>
        /// Rows with a BIOS number, section [GraphicsNumber]
        /// </summary>
        public List<string> List_GraphicsNumber = new List<string>();

        /// <summary>
        /// Reads VideoCardMonitor.cfg beside the exe into the two lists, in file order. Blank lines,
        /// lines starting with ';' and rows outside the two sections are skipped; a missing file
        /// leaves both lists empty.
        /// </summary>
        public void ParseCfgFile()
        {
            List_Graphics.Clear();
            List_GraphicsNumber.Clear();
            string sCfgFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoCardMonitor.cfg");
            if (!File.Exists(sCfgFile))
            {
                return;
            }
            List<string> List_Section = null;
            foreach (string sLine in File.ReadAllLines(sCfgFile))
            {
                string sRow = sLine.Trim();
                if (sRow.Length == 0 || sRow.StartsWith(";"))
                {
                    continue;
                }
                if (sRow.StartsWith("["))
                {
                    List_Section = sRow == "[Graphics]" ? List_Graphics : sRow == "[GraphicsNumber]" ? List_GraphicsNumber : null;
                }
                else if (List_Section != null)
                {
                    List_Section.Add(sRow);
                }
            }
        }
    }
}
