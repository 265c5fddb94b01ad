/*
 * Appends timestamped lines to a log file in the user's temp folder.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace FenbeRa.WWPlugins.Feeds
{
    internal class Log
    {
        internal static void WriteLine(string text)
        {
            FileInfo fileInfo =
                new FileInfo(Path.Combine(Path.GetTempPath(), FenbeRa.WWPlugins.Feeds.Properties.Resources.LogFile));

            // AppendText creates the file if it does not exist; the file is opened and closed on
            // every call.
            using (StreamWriter logFile = fileInfo.AppendText())
            {
                // The timestamp uses local time in the current culture's format.
                logFile.WriteLine(DateTime.Now.ToString() + ": " + text);
            }
        }
    }
}
