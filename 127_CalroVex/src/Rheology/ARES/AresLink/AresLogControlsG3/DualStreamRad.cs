/*
 * Saves one data stream to a RAD file. It asks the user for a path, downloads the stream's raw
 * binary file from the instrument over SFTP into a local temp file, and then hands that file to
 * PointDumper for conversion. OnSaveToRad starts the copy without awaiting it, so it returns while
 * the download is still running. The copy logs progress, timing and rate through the shared log.
 * It always tries to delete the temp file at the end.
 */
using System;
using System.Linq;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.AresLog.AresLogControlsG3;
using System.Windows.Forms;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;

namespace CalroVex.Rheology.ARES.AresLink.AresLogControlsG3
{
  public class DualStreamRad
  {

    const string dataFile1 = "/media/mmcblk1p1/stream1Data.bin",
                 dataFile2 = "/media/mmcblk1p1/stream2Data.bin",
                 username = "root",
                 password = "";
    const int port = 22;

    readonly string radFileName;
    readonly string connectionString;

    readonly ILogMsg msg;
    readonly ISuperTartDB tart;

    public static string OnSaveToRad(ILogMsg logMsg, ISuperTartDB tart, int channel, string defaultPath)
    {
      SaveFileDialog radDialog = new SaveFileDialog();
      radDialog.Filter = "TRIOS Rad File|*.rad";
      radDialog.Title = "Save Data to RAD file";
      radDialog.FileName = (defaultPath);
      // The default path is split so the dialog opens in its directory with its file name filled
      // in.
      radDialog.InitialDirectory = Path.GetDirectoryName(defaultPath);
      radDialog.FileName = Path.GetFileName(defaultPath);
      if (radDialog.ShowDialog() == DialogResult.OK)
      {
        defaultPath = radDialog.FileName;
        DualStreamRad radFile = new DualStreamRad(logMsg, tart, radDialog.FileName);
        // This async void call is not awaited. The method returns the chosen path while the copy
        // continues, and any exception is handled inside copyDataStream.
        radFile.copyDataStream(channel);
      }
      return defaultPath;
    }

    public DualStreamRad(ILogMsg logMsg, ISuperTartDB tart, string fileName)
    {
      this.tart = tart;
      msg = logMsg;
      connectionString = tart.ServerString;
      msg.Append("DualStreamRad fileName <" + fileName + ">");
      radFileName = fileName;
    }

    private async void copyDataStream(int channel)
    {

      // Channel 0 reads the first stream file; every other channel value reads the second.
      string sourceFile = channel == 0 ? dataFile1 : dataFile2;
      // Creates an empty temp file. The outer finally deletes it whether the copy succeeds or
      // fails.
      string destFile = Path.GetTempFileName();
      try
      {
      // If the object is not a boxed Int64, the cast throws and the outer catch logs the failure.
      long pts = (Int64)tart.GetObject(channel == 0 ? TocDef.TRS_FLAT_POINT_COUNT1 : TocDef.TRS_FLAT_POINT_COUNT2);

      // Setup so we can do some status updates every few seconds
      DateTime lastUpdate = DateTime.Now;

      // Connect to the Linux SSH Server
      SFTPConnector sftp = new SFTPConnector(connectionString, port, username, password);

      sftp.Client.Connect();   // this is setup as a blocking call but does have a timeout.
      try
      {

      // Read file attributes to get the size
      long readFileSize = sftp.Client.GetAttributes(sourceFile).Size;
      msg.Append("Channel: " + channel.ToString() + " Points: " + pts.ToString("N0"));
      msg.Append($"Downloading " + readFileSize.ToString("N0") + " bytes from " + sourceFile);

      await Task.Run(() =>   // start a thread for copying the file
      {

        msg.Append("Copy remote file: " + sourceFile + " --> " + destFile);

        // Do the copy and also do a progress callback so we can update the user on status

        Stopwatch watch = new Stopwatch();
        watch.Start();
        // The callback updates lastUpdate from the worker thread, so progress is logged at most
        // once every two seconds. For example, 5,242,880 of 10,485,760 bytes logs "5,120kB
        // (50.0%)". An unknown size of 0 reports 0%.
        sftp.CopyFile2(sourceFile, destFile, (Downloaded) =>
        {
          DateTime now = DateTime.Now;
          TimeSpan timeSpan = now - lastUpdate;
          UInt64 kiloBytesDownloaded = Downloaded / 1024;
          if (timeSpan.TotalSeconds > 2)
          {
            double progress = readFileSize > 0 ? 100.0 * Downloaded / readFileSize : 0;
            string progressMsg = $"  Progress: " +
                                kiloBytesDownloaded.ToString("N0") +
                                "kB (" + progress.ToString("F1") + "%)";
            // add to the log message 
            msg.Append(progressMsg);
            lastUpdate = now;
          }
        });
        watch.Stop();

        double elapsedSec = watch.Elapsed.TotalSeconds;
        // This gives decimal megabytes per second. For example, 20,000,000 bytes in 4 s gives
        // 5.000 MB/s.
        double rate = readFileSize / elapsedSec / 1000000;
        int pps = (int)(pts / elapsedSec);
        msg.Append("Channel " + channel.ToString() + " Download completed.  Points: " + pts.ToString("N0") + " Time: " + elapsedSec.ToString("F1") + " [s]");
        msg.Append("  Rate: " + rate.ToString("F3") + " [MB/s] pps: " + pps.ToString("N0"));
        msg.Append("Writing to " + radFileName);
        // The range is points 0 to pts; the dumper uses its end value as the point count to
        // request.
        PointDumper pd = new PointDumper(msg, tart, channel, 0, pts);

        pd.DumpRangeRad(radFileName, destFile);  // write the whole file

      });
      }
      finally
      {
        // Closes the SFTP session even when the copy or the dump throws.
        sftp.CloseConnector();
      }
      }
      catch (Exception ex)
      {
        // Failures are only logged, never rethrown, because nothing awaits this async void method.
        msg.Append("Save to RAD failed: " + ex.Message);
      }
      finally
      {
      File.Delete(destFile);
      msg.Append("Delete temp file: " + destFile);
      }
    }
  
  }
}
