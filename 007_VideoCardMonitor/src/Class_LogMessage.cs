using System;
using System.IO;

namespace VideoCardMonitor
{
    /// <summary>
    /// Class_LogMessage
    /// </summary>
    public class Class_LogMessage
    {
        /// <summary>
        /// Log file in the user's temp folder
        /// </summary>
        private static readonly string sLogFile = Path.Combine(Path.GetTempPath(), "VideoCardMonitor.log");
        private static readonly object logLocker = new object();

        /// <summary>
        /// Appends a timestamped line to the log; a write that fails is dropped.
        /// </summary>
        public void WriteErrLog(string sMessage)
        {
            try
            {
                lock (logLocker)
                {
                    File.AppendAllText(sLogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + sMessage + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
