using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Firmware update handler for AR instrument.
    /// </summary>
    internal class FirmwareUpdateHandler : IFirmwareUpdateHandler
    {
        #region Private Constants

        /// <summary>
        /// Number of connection attempts TryReconnect makes before it records a reconnect failure.
        /// </summary>
        private const int MaxTryCount = 3;

        /// <summary>
        /// Firmware bytes go to the instrument in chunks of at most this many bytes; the last chunk
        /// holds the remainder.
        /// </summary>
        private const int FirmwareBufferLength = 100;

        #endregion

        #region Private Fields

        private FirmwareUpdateState _status;

        /// <summary>
        /// Progress lines the AR instrument must send in this order after the firmware data. Each
        /// timeout is in seconds and is multiplied by 1000 when read; any other line in place of
        /// the expected one fails the update, since none of these allows other replies.
        /// </summary>
        private static readonly FirmwareUpdateExpectedReply[] ExpectedReplies =
        {
            new FirmwareUpdateExpectedReply("Erasing", 5, false, Properties.Resources.FirmwareUpdateErasing),
            new FirmwareUpdateExpectedReply("Programing", 60, false, Properties.Resources.FirmwareUpdateProgramming),
            new FirmwareUpdateExpectedReply("Program complete", 300, false,
                Properties.Resources.FirmwareUpdateProgramComplete)
        };

        #endregion

        /// <summary>
        /// The same instrument is held twice: once through the interface and once as the concrete
        /// type that the update steps use.
        /// </summary>
        public FirmwareUpdateHandler(ArInstrument instrument)
        {
            Instrument = instrument;
            ArInstrument = instrument;
        }

        #region Public Events

        /// <summary>
        /// Fired when the status changes.
        /// </summary>
        public event EventHandler<FirmwareUpdateEventArgs> StatusChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// The touchscreen of the instrument the update handler is associated with.
        /// </summary>
        public ArTouchscreen Touchscreen { get; set; }

        public IInstrumentAr Instrument { get; private set; }

        public string FirmwarePath
        {
            get
            {
                // DHR-family instruments choose their folder from the firmware instrument type;
                // every other instrument reads from the AR folder under the executable path.
                if (ArInstrument.IsDhrInstrument)
                    switch (((ArRequiredControl) ArInstrument.RequiredControlInternal).FirmwareInstrumentType)
                    {
                        case "HRA": return
                                System.IO.Path.Combine(ArInstrument.Preferences.ExePath, @"Firmware\DHR X0");
                        case "DHRA": return
                            System.IO.Path.Combine(ArInstrument.Preferences.ExePath, @"Firmware\DHR");
                        // Any DHR type other than "HRA" or "DHRA" falls back to the DCR folder.
                        default:
                            return
                                System.IO.Path.Combine(ArInstrument.Preferences.ExePath, @"Firmware\DCR");
                    }

                return
                    System.IO.Path.Combine(ArInstrument.Preferences.ExePath, @"Firmware\AR");
            }
        }

        public string TouchscreenPath
        {
            get
            {
                // DirectoryInfo Class
                // Provides instance methods for the creation, moving and enumeration of directories and subdirectories.
                var firmwareDir = new DirectoryInfo(Utils.MainApp.App.Prefs.FirmwarePath + @"\MercuryTouchscreen\");

                // Returns an array of FileInfo objects representing the files in the current directory.
                var jarFiles = firmwareDir.GetFiles("*.jar", SearchOption.TopDirectoryOnly);
                // Null when the folder has no usable jar file, which makes HasTouchscreenUpdate
                // and the update method do nothing.
                string jarPath;

                // Finds the highest version number in the files in the current directory
                // and retrieves the corresponding jarPath.
                GetLatestJarVersion(jarFiles, out jarPath);

                // Returns the file path of the latest version of the Touch Screen Firmware File.
                return jarPath;
            }
        }

        public bool HasTouchscreenUpdate
        {
            get
            {
                // Verify the Touchscreen is available. NOTE: On old systems, the Touchscreen will be NULL.
                if (Touchscreen == null || TouchscreenPath == null)
                    return false;

                // A touchscreen that reports no version is always offered the update, and users at
                // Applications level or higher get it even when the version is not newer.
                if (Touchscreen.TouchscreenAppVersion == null || NewTouchscreenVersionNumber > Touchscreen.TouchscreenAppVersion ||
                    Utils.MainApp.App.UserLevel <= Utils.UserLevels.Applications)
                    return true;
                else
                    return false;
            }
        }

        public FirmwareUpdateState Status
        {
            get { return _status; }
            private set
            {
                // The event fires only when the state actually changes, so setting the same state
                // again sends no notification.
                if (_status != value)
                {
                    _status = value;
                    OnStatusChanged(_status, string.Empty, 0, 0);
                }
            }
        }

        public ArInstrument ArInstrument { get; private set; }

        public ActualCommsError FailReason { get; private set; }

        public int MinimumFirmwareVersion => ArInstrument.MinimumFirmwareVersion;

        public int DesiredFirmwareVersion => ArInstrument.DesiredFirmwareVersion;

        #endregion

        /// <summary>
        /// Gets AR Comms associated with this instrument.
        /// </summary>
        private IArComms Comms => ArInstrument.Comms;

        /// <summary>
        /// Highest whole percentage reported so far while sending data; progress events are
        /// throttled so they fire only when it goes up.
        /// </summary>
        private int PercentComplete { get; set; }

        /// <summary>
        /// Get the version number of the newest Touchscreen firmware available to become an update.
        /// </summary>
        public string NewTouchscreenVersion
        {
            get
            {
                // DirectoryInfo Class
                // Provides instance methods for the creation, moving and enumeration of directories and subdirectories.
                var firmwareDir = new DirectoryInfo(Utils.MainApp.App.Prefs.FirmwarePath + @"\MercuryTouchscreen\");

                // Returns an array of FileInfo objects representing the files in the current directory.
                var jarFiles = firmwareDir.GetFiles("*.jar", SearchOption.TopDirectoryOnly);
                string jarPath;

                // Returns the highest version number in the files in the current directory.
                return GetLatestJarVersion(jarFiles, out jarPath);
            }
        }

        /// <summary>
        /// Get the version number (System.Version) of the newest Touchscreen firmware available to become an update.
        /// </summary>
        public Version NewTouchscreenVersionNumber
        {
            get
            {
                // Initiates the outputting inner Version.
                var toucscreenVersion = new Version();

                try
                {
                    // Extract the version number (extract from jar file name)
                    // Example jar file names: "MercuryTouchscreen-3.9.0.1079.jar", "MercuryTouchscreen-v1.7.jar"
                    var jarName = Path.GetFileNameWithoutExtension(TouchscreenPath);
                    // For a "v" name seen by a lower-level user this stays empty, so new
                    // Version("") throws and the catch returns 0.0.0.0.
                    var newVersion = "";

                    // Ensure the version number extracted has the correct format
                    // In case of "MercuryTouchscreen-v1.7.jar"
                    if (jarName.Contains("v"))
                    {
                        // Only privileged users get a version for this file; otherwise the empty
                        // version string fails to parse and 0.0.0.0 is returned.
                        if (Utils.MainApp.App.UserLevel <= Utils.UserLevels.Applications)
                        {
                            // Set the version number in a correct format (for instance: "1.0.0.7")
                            newVersion = "1.0.0." + jarName.Substring(jarName.IndexOf("v") + 1);
                        }
                    }
                    // In case of "MercuryTouchscreen-3.9.0.1079.jar"
                    else
                    {
                        // Set the version number in a correct format (for instance: "3.9.0.1079")
                        newVersion = jarName.Substring(jarName.IndexOf("-") + 1);
                    }

                    // Format the Current Ar Instrument Version Number to pass it on comparing between versions
                    toucscreenVersion = new Version(newVersion);
                    // A name with no "-" keeps the whole name, which fails to parse and also gives
                    // 0.0.0.0.
                    return toucscreenVersion;
                }
                catch (Exception)
                {
                    // Continuity if format is wrong or jar file is missing
                    return toucscreenVersion;
                }
            }
        }

        #region Public Methods

        public ReadOnlyCollection<int> GetAvailableVersions()
        {
            List<int> versions = new List<int>();
            try
            {
                var firmwareDir = new DirectoryInfo(FirmwarePath);

                // Firmware files are named "<type>.<version>", and the numeric extension is the
                // version, for example "ABC.123" gives 123.
                var fileName = ((ArRequiredControl) ArInstrument.RequiredControlInternal).FirmwareInstrumentType + ".*";

                var firmwareFiles = firmwareDir.GetFiles(fileName, SearchOption.TopDirectoryOnly);

                foreach (var firmwareFile in firmwareFiles)
                {
                    var extensionStr = firmwareFile.Extension;
                    if ((extensionStr.Length > 0) && (extensionStr[0] == '.'))
                    {
                        extensionStr = extensionStr.Substring(1);
                        int version;
                        // NumberStyles.None accepts digits only, so signs, spaces and non-numeric
                        // extensions are skipped rather than raising an error.
                        if (int.TryParse(extensionStr, NumberStyles.None, CultureInfo.InvariantCulture, out version))
                        {
                            versions.Add(version);
                        }
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {

            }

            // A missing folder yields an empty list rather than an exception. The list is in file
            // order, not sorted.
            return new ReadOnlyCollection<int>(versions);
        }

        public void Update(int version)
        {
            // The update runs on its own thread so the caller does not block; the thread copies
            // the caller's culture so formatted messages stay consistent.
            var thread = new Thread(UpdateFirmwareMethod)
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                Name = "AR Firmware update"
            };

            thread.Start(version);
        }

        /// <summary>
        /// Spawns a background thread to handle the firmware update process.
        /// </summary>
        public void UpdateTouchscreen()
        {
            var thread = new Thread(UpdateTouchscreenMethodWithComplete)
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                Name = "AR Firmware update"
            };

            thread.Start();
        }

        /// <summary>
        /// Updates touchscreen and send connection complete afterwards.
        /// </summary>
        private void UpdateTouchscreenMethodWithComplete()
        {
            // The flag is set for the whole touchscreen update. An exception from the update would
            // leave it set, because there is no finally here.
            ArInstrument.InFirmwareUpdate = true;
            UpdateTouchscreenMethod();
            ArInstrument.InFirmwareUpdate = false;
        }

        public void CheckStoredSmartSwapSerialNumber()
        {
            var instrument = Instrument as ArInstrument;
            instrument?.CheckStoredSmartSwapSerialNumber();
        }

        /// <summary>
        /// Updates the touchscreen.
        /// </summary>
        private void UpdateTouchscreenMethod(bool sendComplete = true)
        {
            // Verify the Touchscreen is available. NOTE: On old systems, the Touchscreen will be NULL.
            if (Touchscreen == null || TouchscreenPath == null)
                return;

            // Computed once so the version reported below matches the version checked here.
            var newVersion = NewTouchscreenVersionNumber;

            if (Touchscreen.TouchscreenAppVersion == null || newVersion > Touchscreen.TouchscreenAppVersion ||
                Utils.MainApp.App.UserLevel <= Utils.UserLevels.Applications)
            {
                Status = FirmwareUpdateState.StartingTouchscreen;
                OnStatusChanged(FirmwareUpdateState.StartingTouchscreen, newVersion.ToString(), 0, 0);

                // The callback reports each block. Completed is set only when the last byte is
                // sent and the caller asked for completion.
                Touchscreen.Upgrade(File.ReadAllBytes(TouchscreenPath), (position, count) =>
                {
                    Status = FirmwareUpdateState.SendingData;
                    OnStatusChanged(FirmwareUpdateState.SendingData, Properties.Resources.FirmwareUpdateSendingData,
                        position, count);

                    // Passing false (the instrument firmware path) keeps the state from reaching
                    // Completed before the main firmware has been sent.
                    if (position == count && sendComplete)
                        Status = FirmwareUpdateState.Completed;
                });
            }
        }

        /// <summary>
        /// Main method for performing firmware updates.
        /// </summary>
        /// <param name="versionObject">Number version of the file extension to program. (e.g. ABC.123 version = 123) </param>
        private void UpdateFirmwareMethod(object versionObject)
        {
            ArInstrument.InFirmwareUpdate = true;
            // The touchscreen is updated first, and without sending Completed, so the overall
            // state finishes only after the instrument firmware.
            UpdateTouchscreenMethod(false);

            var versionNumber = (int) versionObject;

            // Background instrument activity is paused so it cannot share the comms channel while
            // the firmware data is streamed.
            ArInstrument.SuspendBackground(false);

            try
            {
                OnStatusChanged(FirmwareUpdateState.StartingFirmware, "Updating Firmware", 0, 0);

                // Sending starts only if comms became available within the normal timeout;
                // otherwise the method goes straight to Completed with no message.
                var commsState = ArInstrument.Comms.WaitCommsAvailable(true, false, ArInstrument.Comms.GetTimeoutDuration(-1));

                if (commsState == ArCommsErrorCode.None)
                {
                    SendFirmware(versionNumber);

                    if (FailReason.IsNoError)
                    {
                        if (ArInstrument.IsDhrInstrument)
                        {
                            WaitForRepliesDhr();
                        }
                        else
                        {
                            WaitForRepliesAr();
                        }
                    }

                    if (FailReason.IsNoError)
                    {
                        Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Details, 33100,
                            string.Format(CultureInfo.CurrentCulture, Properties.Resources.FirmwareUpdated,
                                ArInstrumentBase.FormatFirmwareVersion(versionNumber)), null, false);

                        // Inform the software to stop all repeated prompting during close, etc
                        // because the firmware has just been updated.
                        ArInstrument.FirmwareUpdateCompleted = true;
                        
                        // The connection is closed after programming because the instrument now
                        // needs a restart to run the new firmware.
                        ArInstrument.CloseConnection();

                        Utils.TAMessageBox.Show(
                            string.Format(CultureInfo.CurrentCulture,
                                                 Properties.Resources.RestartTRIOSPromptAfterFirmwareUpdate,
                                                 ArInstrumentBase.FormatFirmwareVersion(versionNumber)),
                            "Example Labs TRIOS", MessageBoxIcon.Asterisk, "");
                    }
                }
            }
            catch (Exception err)
            {
                Utils.MainAppNotify.NotifyDialog(NotificationLevel.Error, 33105,
                    string.Format(CultureInfo.CurrentCulture,
                        Properties.Resources.FirmwareException, err),
                    null, false, false);

                // Background activity is resumed only on the exception path; after a successful
                // update the connection is closed instead.
                ArInstrument.Comms.CommsInUse = false;
                ArInstrument.ResumeBackground();
            }
            finally
            {
                ArInstrument.InFirmwareUpdate = false;
            }

            // Reached on success, on failure and after an exception, so listeners always get a
            // final Completed state.
            Status = FirmwareUpdateState.Completed;
        }

        /// <summary>
        /// Sends the command to the instrument that a firmware update is about to happen.
        /// </summary>
        private void SendCommand()
        {
            Status = FirmwareUpdateState.SendingCommand;

            // The instrument must answer with "Download now" before any file bytes are sent. Any
            // other first reply is recorded as a response error.
            var request = new CommsRequest("FWUPDATE", CommsRequestFlags.ResyncMessage, Comms) {TimeoutTime = 5000};
            FailReason = request.Request();

            if (FailReason.IsNoError)
                if (!request.GetReply(0).Contains("Download now"))
                    FailReason = new ActualCommsError(ArCommsErrorCode.ResponseError, request.GetReply(0), request.Command);
        }

        /// <summary>
        /// Sends the firmware file to the instrument
        /// </summary>
        /// <param name="version">Version number of the file to program. (e.g. ABC.123 version = 123) </param>
        private void SendFirmware(int version)
        {
            Status = FirmwareUpdateState.SendingData;

            var path = System.IO.Path.Combine(FirmwarePath, ((ArRequiredControl) ArInstrument.RequiredControlInternal).FirmwareInstrumentType + "." + version.ToString(CultureInfo.InvariantCulture));

            // 16-bit sum of every firmware byte; it wraps modulo 65536. For example, bytes 0xFF,
            // 0x02 give 0x0101.
            ushort total = 0;
            //check to make sure that the file exists, then send it to the instrument.
            if (File.Exists(path))
            {
                //we are good to go, so send the firmware.
                bool success = true;
                // Holds the comms error code after a normal send, or one of the specific codes set
                // when file access fails.
                ushort errorCode = 0;
                string errorReason = string.Empty;

                try
                {
                    using (var reader = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        using (var binaryReader = new BinaryReader(reader))
                        {
                            //open the file reader and send the file to the instrument
                            long size = reader.Length;
                            long offset = 0;

                            //Send the upgrade command
                            SendCommand();

                            if (FailReason.IsNoError)
                            {
                                OnStatusChanged(_status, Properties.Resources.FirmwareUpdateSendingData, offset, size);
                                PercentComplete = 0;

                                byte[] buffer;
                                while (offset < size)
                                {
                                    // For a 250-byte file the chunks are 100, 100 and 50 bytes.
                                    int bytesToRead = size - offset > FirmwareBufferLength
                                        ? FirmwareBufferLength
                                        : (int) (size - offset);

                                    buffer = binaryReader.ReadBytes(bytesToRead);

                                    //total up the bytes
                                    for (int ix = 0; ix < bytesToRead; ix++)
                                        total += buffer[ix];

                                    // A write failure stops sending at once, and the checksum is
                                    // not sent.
                                    if (!Comms.Write(buffer, bytesToRead, 0))
                                    {
                                        errorReason = Properties.Resources.FirmwareFailedToWrite;
                                        success = false;
                                        break;
                                    }

                                    offset += bytesToRead;

                                    UpdatePosition(offset, size);
                                }

                                if (success)
                                {
                                    // The checksum follows the data as two bytes, high byte first,
                                    // for example total 0x1234 is sent as 0x12, 0x34.
                                    buffer = new byte[2];
                                    buffer[0] = (byte) (total >> 8);
                                    buffer[1] = (byte) (total & 0xFF);

                                    if (!Comms.Write(buffer, 2, 0))
                                    {
                                        errorReason = Properties.Resources.FirmwareFailedToWrite;
                                        success = false;
                                    }
                                }
                            }
                        }
                    }
                    errorCode = this.Comms.LastErrorCode;
                }
                catch (UnauthorizedAccessException ex)
                {
                    errorCode = 35214;
                    errorReason = String.Format(Properties.Resources.UnauthorizedAccess, path);
                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, errorCode, errorReason, ex, false);
                    success = false;
                }
                catch (PathTooLongException ex)
                {
                    errorCode = 35215;
                    errorReason = String.Format(Properties.Resources.FirmwareUpdatePathTooLong, path);
                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, errorCode, errorReason, ex, false);
                    success = false;
                }
                catch (IOException ex)
                {
                    errorCode = 35216;
                    errorReason = String.Format(Properties.Resources.FirmwareUpdateIoFailed, ex);
                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, errorCode, errorReason, ex, false);
                    success = false;
                }
                catch (SecurityException ex)
                {
                    errorCode = 35217;
                    errorReason = string.Format(Properties.Resources.SecurityException, ex);
                    Utils.MainAppNotify.NotifyNoDialog(NotificationLevel.Error, errorCode, errorReason, ex, false);
                    success = false;
                }

                // An earlier failure from SendCommand is kept, so it is not replaced by the more
                // general file error.
                if (!success && FailReason.IsNoError)
                {
                    FailReason = new ActualCommsError(errorCode, errorReason, "FIRMWARE");
                }
            }
            else
            {
                var errorReason = string.Format(CultureInfo.CurrentCulture, Properties.Resources.FirmwareFileMissing,
                    path);
                FailReason = new ActualCommsError((ushort) 33104,
                    errorReason, string.Empty);
            }
        }

        private void UpdatePosition(long position, long count)
        {
            if (count > 0)
            {
                // Integer truncation: 99.9% is reported as 99, and 100 is reached only when
                // position equals count.
                int percentageComplete = (int) (((double) position / count) * 100);

                if (percentageComplete > PercentComplete)
                {
                    OnStatusChanged(_status, Properties.Resources.FirmwareUpdateSendingData, position, count);
                    PercentComplete = percentageComplete;
                }
            }
        }

        private void WaitForRepliesAr()
        {
            Status = FirmwareUpdateState.Updating;

            string errorReply = string.Empty;
            var comErrorCode = ArCommsErrorCode.None;
            int receivedIndex = 0;

            while ((receivedIndex < ExpectedReplies.Length) && (comErrorCode == ArCommsErrorCode.None))
            {
                // ReadLine takes milliseconds, so the table's 300-second step waits up to 5
                // minutes.
                if (Comms.ReadLine(ExpectedReplies[receivedIndex].Timeout * 1000))
                {
                    string str = Comms.GetString();

                    if (!string.IsNullOrEmpty(str))
                    {
                        if (str.Contains(ExpectedReplies[receivedIndex].Text))
                        {
                            OnStatusChanged(_status, ExpectedReplies[receivedIndex].DisplayText, 0, 0);
                            receivedIndex++;
                        }
                        else
                        {
                            if (!ExpectedReplies[receivedIndex].AllowOtherReplies)
                            {
                                comErrorCode = ArCommsErrorCode.ResponseError;
                                errorReply = str;
                            }
                        }

                        if (comErrorCode != ArCommsErrorCode.None)
                            break;
                    }
                    else
                    {
                        // An empty line ends the wait with no error, so the update is treated as
                        // successful even if some expected replies never arrived.
                        break;
                    }
                }
                else
                {
                    // A read timeout or failure turns the comms error code into the fail reason
                    // and ends the loop.
                    comErrorCode = (ArCommsErrorCode) Comms.LastErrorCode;
                }
            }

            FailReason = new ActualCommsError(comErrorCode, errorReply, "FWUPDATE");

            Status = FirmwareUpdateState.ProgramCompleted;
        }

        private void WaitForRepliesDhr()
        {
            Status = FirmwareUpdateState.Updating;

            string errorReply = string.Empty;
            var comErrorCode = ArCommsErrorCode.None;

            while (comErrorCode == ArCommsErrorCode.None)
            {
                // Each progress line may take up to 11 minutes.
                if (Comms.ReadLine(60 * 11 * 1000))
                {
                    var str = Comms.GetString();

                    if (!string.IsNullOrEmpty(str))
                    {
                        // The expected message is two comma separated numbers. Since the
                        // numbers both fit in the type ushort, parse them as ushorts
                        var areNumbers = false;
                        ushort updateStage = 0;
                        ushort gateStatus = 0;
                        var splitString = str.Split(',');
                        if (splitString.Length == 2)
                            if (ushort.TryParse(splitString[0], NumberStyles.Integer,
                                    CultureInfo.InvariantCulture, out updateStage))
                                if (ushort.TryParse(splitString[1], NumberStyles.Integer,
                                        CultureInfo.InvariantCulture, out gateStatus))
                                    areNumbers = true;


                        if (areNumbers)
                        {
                            OnStatusChanged(_status,
                                string.Format(Properties.Resources.FirmwareUpdateSection, updateStage, gateStatus),
                                0, 0);
                            // Programming is finished when both numbers are equal, for example
                            // "5,5"; a line such as "3,5" only updates the status.
                            if (updateStage == gateStatus)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Any line that is not exactly two unsigned 16-bit numbers stops the
                            // update with a response error.
                            comErrorCode = ArCommsErrorCode.ResponseError;
                            errorReply = str;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    comErrorCode = (ArCommsErrorCode) Comms.LastErrorCode;
                }
            }

            FailReason = new ActualCommsError(comErrorCode, errorReply, "FWUPDATE");

            Status = FirmwareUpdateState.ProgramCompleted;
        }

        private void TryReconnect()
        {
            Status = FirmwareUpdateState.TryingToReconnect;

            IPAddress ipAddr;
            // Reconnection is tried only for connection points that parse as an IP address;
            // otherwise this does nothing beyond setting the status.
            if (IPAddress.TryParse(ArInstrument.ConnectionPoint, out ipAddr))
            {
                int tryCount = 0;
                do
                {
                    Comms.Disconnect();
                    // Each attempt waits 20 s, so three failed attempts take about a minute.
                    Thread.Sleep(20000); // Wait 20s before retrying
                    Comms.Connect(ipAddr, ConnectionTypes.Normal);

                    tryCount++;
                } while (!Comms.IsConnected && tryCount < MaxTryCount);

                if (!Comms.IsConnected)
                {
                    FailReason = new ActualCommsError((ushort) 33103,
                        Properties.Resources.FirmwareReconnectFailed, string.Empty);
                }
                else
                {
                    // Wait until we receive a reply from the instrument
                    // The instrument will return an error while it is booting up.

                    var waitingForCommLoop = true;
                    var request = new CommsRequest("READ GAP", CommsRequestFlags.ResyncMessage, Comms)
                        {TimeoutTime = 5000};
                    do
                    {
                        var commsError = request.Request();
                        if (commsError.IsNoError)
                            waitingForCommLoop = false;
                        else
                        {
                            // Error 30033 is retried without any delay. Any other error, or
                            // success, ends the wait.
                            if (commsError.IsActualCommsError &&
                                commsError.ErrorCode == 30033) { }
                            else
                                waitingForCommLoop = false;
                        }
                    } while (waitingForCommLoop);
                }
            }
        }

        private void OnStatusChanged(FirmwareUpdateState newStatus, string textToDisplay, long bytesSent,
            long totalBytes)
        {
            StatusChanged?.Invoke(this,
                new FirmwareUpdateEventArgs(newStatus, textToDisplay, bytesSent, totalBytes));
        }

        /// <summary>
        /// Scan the given jar files and retrieve the version number and the file path of the latest version.
        /// </summary>
        /// <param name="jarFiles">The jar files to check.</param>
        /// <param name="jarPath">File path of the Touchscreen firmware with highest version.</param>
        /// <returns>Returns the version number of the Touchscreen firmware with the highest version.</returns>
        private string GetLatestJarVersion(FileInfo[] jarFiles, out string jarPath)
        {
            // Initiates versionNumber representing the file not found
            var versionNumber = Properties.Resources.FileNotFound;

            // Initiates the outputting path
            jarPath = null;

            // With no files, this returns the FileNotFound resource text and jarPath stays null.
            if (null == jarFiles || 0 == jarFiles.Length)
                return versionNumber;

            // Initiates the outputting inner Version.
            Version versionBefore = null;

            // Loop through all the ".jar" files prefixed by MercuryTouchscreen in the above directory.
            foreach( var jarFile in jarFiles)
            {
                try
                {
                    // Extract the version number (extract from jar file name)
                    // Example jar file names: "MercuryTouchscreen-3.9.0.1079.jar", "MercuryTouchscreen-v1.7.jar"
                    var jarName = Path.GetFileNameWithoutExtension(jarFile.FullName);
                    Version versionBefore2 = null;

                    // Ensure the version number extracted has the correct format
                    // In case of "MercuryTouchscreen-v1.7.jar"
                    if (jarName.Contains('v'))
                    {
                        // Verify user level
                        if (Utils.MainApp.App.UserLevel > Utils.UserLevels.Applications)
                            // Ignore "MercuryTouchscreen-v1.7.jar"
                            continue;

                        // Set the version number in a correct format (for instance: "1.0.0.7")
                        var versionString = jarName.Substring(jarName.IndexOf('v') + 1);

                        // In order to ensure this jarFile is with the valid format, convert the 'versionString' into an Integer.
                        // If there is any issue, the "int.Parse" throws an error and that makes the below "versionBefore2" not updated.
                        var dummyNumber = int.Parse(versionString);

                        // "1.0.0.7"
                        versionNumber = "1.0.0." + versionString;

                        // Format this Firmware Version Number to pass it on comparing between jarFiles
                        versionBefore2 = new Version(versionNumber);
                    }
                    // In case of "MercuryTouchscreen-3.9.0.1079.jar"
                    else
                    {
                        // Set the version number in a correct format (for instance: "3.9.0.1079")
                        versionNumber = jarName.Substring(jarName.IndexOf("-") + 1);

                        // Format this Firmware Version Number to pass it on comparing between jarFiles
                        versionBefore2 = new Version(versionNumber);
                    }

                    // Update the current jarPath with this jarFile once this version is the latest among jar files.
                    if (versionBefore == null || (versionBefore2 != null && versionBefore2 > versionBefore))
                    {
                        versionBefore = versionBefore2;

                        jarPath = jarFile.FullName;

                        // Resets the returned text to the best version so far, because
                        // versionNumber was overwritten by the current file.
                        if (versionBefore != null) versionNumber = versionBefore.ToString();
                    }
                }
                catch (Exception)
                {
                    // Stop scanning if format is wrong or jar file is missing
                    return versionNumber;
                }
            }

            return versionNumber;
        }

        #endregion

        #region Private Structures

        /// <summary>
        /// Immutable description of one progress line the AR instrument is expected to send.
        /// </summary>
        private struct FirmwareUpdateExpectedReply
        {
            private readonly string _text;

            private readonly int _timeout;

            private readonly bool _allowOtherReplies;

            private readonly string _displayText;

            public FirmwareUpdateExpectedReply(string text, int timeout, bool allowOtherReplies, string displayText)
            {
                _text = text;
                _timeout = timeout;
                _allowOtherReplies = allowOtherReplies;
                _displayText = displayText;
            }

            public string Text => _text;

            public int Timeout => _timeout;

            public bool AllowOtherReplies => _allowOtherReplies;

            public string DisplayText => _displayText;
        }

        #endregion
    }
}
