/*
 * Lets the user save the instrument firmware's log archive to a local gzip file. Download builds a
 * default path from the preferences data folder, the instrument type name, the serial number and
 * the current time, and offers it in a save dialog. If the user confirms, the transfer runs on a
 * worker task and the result is reported to the user through a notification dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3.AresFileClient;
using CalroVex.Utils;
using static CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon
{
    public class DownloadLogArchive
    {
        public static void Download()
        {
            FileIdent lastLogArchive = FileIdent.FW_LOG_ARCHIVE;
            string logArchiveExt = "gz";

            // The instrument and its database wrapper come from the global application object, so
            // this assumes an ARES G3 instrument is connected.
            IAresG3Instrument instrument = (MainApp.App as IHasInstrument).Instrument as IAresG3Instrument;
            ISuperTartDB tart = instrument.SuperTart;

            IPreferences prefs = MainApp.App.Prefs;
            DateTime dateTimeNow = System.DateTime.Now;
            string folderName = Path.Combine(prefs.DataPath, instrument.InstrumentTypeName);
            // Time fields are not zero-padded, so a time of 9:05:03 becomes "9-5-3".
            string timestamp = $"{dateTimeNow.Year}-{dateTimeNow.Month}-{dateTimeNow.Day}  {dateTimeNow.Hour}-{dateTimeNow.Minute}-{dateTimeNow.Second}";
            string defaultFileName = $"{instrument.SerialNumber}-Log-{timestamp}.{logArchiveExt}";
            string logFileName = Path.Combine(folderName, defaultFileName);

            SaveFileDialog dlgOpenFile = new SaveFileDialog
            {
                Title = Resources.DownloadLog_Title,
                Filter = Resources.DownloadLog_Filter,
                DefaultExt = logArchiveExt,
                InitialDirectory = folderName,
                FileName = defaultFileName
            };

            // Cancelling the dialog does nothing and no file is requested.
            if (dlgOpenFile.ShowDialog() == DialogResult.OK)
            {
                logFileName = dlgOpenFile.FileName;
                DebugNotify("DownloadLogArchive() DOWNLOAD: " + logFileName);
                // The task is not awaited, so Download returns at once and the success or failure
                // dialog appears later from the worker thread.
                Task task = Task.Run(() =>
                {
                    // Fetches the log archive file to the chosen path; both outcomes use
                    // notification code 29303 and differ only in level and message.
                    if (tart.GetCalibrtionFileName(lastLogArchive, logFileName)) MainAppNotify.NotifyDialog(Information, 29303, Resources.DownloadLog_Success + logFileName, null, false);
                    else MainAppNotify.NotifyDialog(Critical, 29303, Resources.DownloadLog_Fail, null, false);
                }); // Run
            }
        }

        private static void DebugNotify(string msg)
        {
            MainAppNotify.NotifyNoDialogDebug(msg);
        }
    }
}
