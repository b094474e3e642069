using System;

namespace EyeRest
{
    /// <summary>
    /// The dynamic ramp of the cinema scene. Each SetGamma samples the screen, picks the ramp
    /// that suits its mean brightness and moves one step toward it, so the picture changes
    /// gradually.
    /// </summary>
    public static class AdjustHdr
    {
        /// <summary>
        /// Gamma of ramp 0, and the step between ramps: 0.6 lifts dark scenes, 1.0 (the middle,
        /// RAMP_NEUTRAL) is the identity and 1.4 compresses bright ones.
        /// </summary>
        const double GAMMA_FIRST = 0.6;
        const double GAMMA_STEP = 0.1;
        const int RAMP_COUNT = 9;
        const int RAMP_NEUTRAL = 4;
        /// <summary>
        /// Sample points a side of the grid read from the screen.
        /// </summary>
        const int SAMPLE_GRID = 8;

        static Gdi32dll.RAMP[] Array_Ramps = null;
        static int[] Array_SampleX = null;
        static int[] Array_SampleY = null;
        static int iCurrentIndex = RAMP_NEUTRAL;

        /// <summary>
        /// Places the sample grid on the screen of ScenaMax.DesktopDC.
        /// </summary>
        public static void InitData()
        {
            int iWidth = Gdi32dll.GetDeviceCaps(ScenaMax.DesktopDC, Gdi32dll.HORZRES);
            int iHeight = Gdi32dll.GetDeviceCaps(ScenaMax.DesktopDC, Gdi32dll.VERTRES);
            Array_SampleX = new int[SAMPLE_GRID];
            Array_SampleY = new int[SAMPLE_GRID];
            for (int i = 0; i < SAMPLE_GRID; i++)
            {
                // Cell centres, so no point lies on the screen's edge.
                Array_SampleX[i] = (2 * i + 1) * iWidth / (2 * SAMPLE_GRID);
                Array_SampleY[i] = (2 * i + 1) * iHeight / (2 * SAMPLE_GRID);
            }
            iCurrentIndex = RAMP_NEUTRAL;
        }

        /// <summary>
        /// Builds the ramps, each channel 65535 * (i / 255) ^ gamma.
        /// </summary>
        public static void InitHdr()
        {
            Array_Ramps = new Gdi32dll.RAMP[RAMP_COUNT];
            for (int r = 0; r < RAMP_COUNT; r++)
            {
                double gamma = GAMMA_FIRST + GAMMA_STEP * r;
                Array_Ramps[r] = new Gdi32dll.RAMP(0);
                for (int i = 0; i < 256; i++)
                {
                    Array_Ramps[r].Red[i] = Array_Ramps[r].Green[i] = Array_Ramps[r].Blue[i]
                        = (ushort)Math.Round(65535 * Math.Pow(i / 255.0, gamma));
                }
            }
        }

        /// <summary>
        /// One step of the dynamic ramp. Does nothing before InitData and InitHdr or after ClearUp,
        /// or when no point of the screen could be read.
        /// </summary>
        public static void SetGamma()
        {
            if (Array_Ramps == null || Array_SampleX == null)
            {
                return;
            }
            long lSum = 0;
            int iCount = 0;
            foreach (int y in Array_SampleY)
            {
                foreach (int x in Array_SampleX)
                {
                    uint color = Gdi32dll.GetPixel(ScenaMax.DesktopDC, x, y);
                    if (color == 0xFFFFFFFF)
                    {
                        continue;
                    }
                    // Luma of 0x00BBGGRR, 0 to 255.
                    lSum += ((color & 0xFF) * 299 + ((color >> 8) & 0xFF) * 587 + ((color >> 16) & 0xFF) * 114) / 1000;
                    iCount++;
                }
            }
            if (iCount == 0)
            {
                return;
            }
            // A dark screen asks for ramp 0, a mid-grey one for the neutral ramp, a bright one for
            // the last.
            int iTarget = (int)Math.Round((double)lSum / iCount * (RAMP_COUNT - 1) / 255);
            if (iTarget > iCurrentIndex)
            {
                iCurrentIndex++;
            }
            else if (iTarget < iCurrentIndex)
            {
                iCurrentIndex--;
            }
            Gdi32dll.SetDeviceGammaRamp(ScenaMax.DesktopDC, ref Array_Ramps[iCurrentIndex]);
        }

        public static void ResetIndex()
        {
            iCurrentIndex = RAMP_NEUTRAL;
        }

        /// <summary>
        /// Frees the ramps and the sample grid; SetGamma does nothing afterwards.
        /// </summary>
        public static void ClearUp()
        {
            Array_Ramps = null;
            Array_SampleX = null;
            Array_SampleY = null;
        }
    }
}
