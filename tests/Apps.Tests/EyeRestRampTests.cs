/*
 * Checks that FileAccess.ReadResourceRamp fills a gamma RAMP for each named ramp, comparing all
 * 256 entries with the text file copied beside the tests, whose lines read "red green blue".
 */
using System;
using System.IO;
using EyeRest;
using Xunit;

namespace Apps.Tests
{
    public class EyeRestRampTests
    {
        [Theory]
        [InlineData("lowlight")]
        [InlineData("eyecare")]
        [InlineData("gaming")]
        public void ReadResourceRamp_FillsEveryEntryFromItsFile(string name)
        {
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "EyeRest", "Ramps", name + ".txt"));
            Gdi32dll.RAMP ramp = new Gdi32dll.RAMP(0);

            EyeRest.FileAccess.ReadResourceRamp(ref ramp, name);

            Assert.Equal(256, lines.Length);
            for (int i = 0; i < 256; i++)
            {
                Assert.Equal(lines[i], ramp.Red[i] + " " + ramp.Green[i] + " " + ramp.Blue[i]);
            }
        }
    }
}
