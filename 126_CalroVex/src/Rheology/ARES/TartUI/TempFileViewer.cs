/*
 * Shows text by writing it to a randomly named .txt file in the temp folder and starting that file
 * with Process.Start, on a thread-pool task so the caller does not wait.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.TartUI
{
    internal class TempFileViewer
    {
        internal static void ViewTempFileText(string s)
        {
            Task.Run(() =>
            {
                string tempFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
                File.WriteAllText(tempFile, s);
                Process p = Process.Start(tempFile);
            });
        }

        internal static void ViewDSPCmdLog(ISuperTartDB tart)
        {
            Task.Run(()=>
            {
                string data = string.Empty;
                // The log is shown only when the call returns true; a false result shows nothing.
                if (tart.GetDSPCommandLog(out data))
                {
                    TempFileViewer.ViewTempFileText(data);
                }
            });
        }
    }
}
