/*
 * Tests Class_ParseCfg.ParseCfgFile against a VideoCardMonitor.cfg written into the program
 * folder, which Dispose deletes after each test. The first test expects comment, blank and header
 * lines to be dropped, and rows to be trimmed and kept in order under their section. The second
 * test expects a missing file to leave both lists empty.
 */
using System;
using System.IO;
using VideoCardMonitor;
using Xunit;

namespace Apps.Tests
{
    /// <summary>
    /// Class_ParseCfg reads VideoCardMonitor.cfg beside the program, here the test's own folder.
    /// </summary>
    public class VideoCardCfgTests : IDisposable
    {
        private readonly string _file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoCardMonitor.cfg");

        public void Dispose()
        {
            File.Delete(_file);
        }

        [Fact]
        public void ParseCfgFile_FillsEachListWithItsSectionsRowsInOrder()
        {
            // Lines starting with ';' are comments, and the padded row and whitespace-only line
            // test trimming and skipping.
            File.WriteAllLines(_file, new[]
            {
                "; card list",
                "[Graphics]",
                "; VID|DID|SSID|SVID|Name",
                "10DE|1B80|3362|1462|First",
                "",
                "  1002|67DF|3417|1462|Second  ",
                "[GraphicsNumber]",
                "; VID|DID|SSID|SVID|BIOSNumber|Name",
                "10DE|1B81|3301|1462|86.04.50.00.70|Third",
                "   ",
                "1002|687F|3681|1462|016.001.001.000|Fourth"
            });
            Class_ParseCfg cfg = new Class_ParseCfg();

            cfg.ParseCfgFile();

            Assert.Equal(new[] { "10DE|1B80|3362|1462|First", "1002|67DF|3417|1462|Second" }, cfg.List_Graphics);
            Assert.Equal(new[] { "10DE|1B81|3301|1462|86.04.50.00.70|Third", "1002|687F|3681|1462|016.001.001.000|Fourth" }, cfg.List_GraphicsNumber);
        }

        [Fact]
        public void ParseCfgFile_MissingFileLeavesBothListsEmpty()
        {
            // File.Delete does nothing when the file is absent, so this makes the file missing
            // whatever state the folder is in.
            File.Delete(_file);
            Class_ParseCfg cfg = new Class_ParseCfg();

            cfg.ParseCfgFile();

            Assert.Empty(cfg.List_Graphics);
            Assert.Empty(cfg.List_GraphicsNumber);
        }
    }
}
