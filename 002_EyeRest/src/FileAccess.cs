using System.Globalization;
using System.IO;

namespace EyeRest
{
    /// <summary>
    /// Reads the ramp data shipped inside EyeRest.
    /// </summary>
    public static class FileAccess
    {
        /// <summary>
        /// Fills the ramp from the embedded resource Ramps\name.txt: 256 lines of "red green blue",
        /// each 0 to 65535.
        /// </summary>
        public static void ReadResourceRamp(ref Gdi32dll.RAMP ramp, string name)
        {
            using (Stream stream = typeof(FileAccess).Assembly.GetManifestResourceStream("EyeRest.Ramps." + name + ".txt"))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    for (int i = 0; i < 256; i++)
                    {
                        string[] values = reader.ReadLine().Split(' ');
                        ramp.Red[i] = ushort.Parse(values[0], CultureInfo.InvariantCulture);
                        ramp.Green[i] = ushort.Parse(values[1], CultureInfo.InvariantCulture);
                        ramp.Blue[i] = ushort.Parse(values[2], CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
