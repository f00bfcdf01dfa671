/*
 * Decides whether the connected instrument's embedded code is behind the firmware files kept under
 * the application folder, and opens the update dialogs. RefreshStatus and both update methods
 * start with refreshStatus. It waits for the version entries in the SuperTart dictionary to stop
 * reading -1 and then runs doSynch. doSynch scans the local and remote directories and compares
 * the version times stored on the instrument with dates parsed from local version files. It sets
 * SynchStatus to the first stage that is behind, checked in the order kernel, PIC, support, and
 * queues the out-of-date files in updateList, which it clears at the start of each run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using Toc09Def = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI
{
    public class AresCodeSyncher : CodeSyncher, IAresCodeSynch
    {
        /// <summary>
        /// The instrument whose connection, dictionary, type and notifications every method here
        /// uses; it is set once in the constructor.
        /// </summary>
        private readonly AresG2Instrument ares;

        /// <summary>
        /// Retry limit and pause in milliseconds used by waitForVersionUpdate.
        /// </summary>
        private const int maxRetries = 50;
        private const int sleepyTime = 50;
        /// <summary>
        /// Firmware folders relative to Prefs.ExePath; firmwarePath picks the DDMA one only for DMA
        /// instruments.
        /// </summary>
        private const string aresFirmwareDir = @"Firmware\Ares-G2";
        private const string dmaFirmwareDir = @"Firmware\DDMA";

        /// <summary>
        /// External PRT box excitation types.
        /// </summary>
        private readonly Toc09Def.TocDef[] extPrtTD = new Toc09Def.TocDef[] { Toc09Def.TocDef.TOCDEF_extPrt1Excite,
            Toc09Def.TocDef.TOCDEF_extPrt2Excite,
            Toc09Def.TocDef.TOCDEF_extPrt3Excite,
            Toc09Def.TocDef.TOCDEF_extPrt4Excite };
        /// <summary>
        /// Filled by doSynch, getPICUpdateStatus and cloneExtPRTBoxUpdate. It is readonly, so the
        /// list returned by UpdateList stays the same object across refreshes.
        /// </summary>
        private readonly List<UpdateClassItem> updateList = new List<UpdateClassItem>();
        /// <summary>
        /// getPICUpdateStatus never treats a remote PIC version time as out of date unless that
        /// time is later than this floor.
        /// </summary>
        private readonly DateTime minPICUpdateDate = new DateTime(2008, 4, 20);
        /// <summary>
        /// Floor for support dates. A support version time at or below it makes
        /// getSupportFileDateTime fall back to the ARES_EN.STR write date, and that fallback never
        /// returns less than this value.
        /// </summary>
        private readonly DateTime minFileDate = new DateTime(2000, 1, 1);

        /// <summary>
        /// The base class gets the connection point and the firmware folder before this.ares is
        /// assigned, which is why firmwarePath is static and takes the instrument. SynchStatus
        /// stays Unknown until a refresh settles it.
        /// </summary>
        public AresCodeSyncher(AresG2Instrument ares)
            : base(ares.ConnectionPoint, firmwarePath(ares))
        {
            this.SynchStatus = SynchState.Unknown;
            this.PICUpdateCount = 0;
            this.ares = ares;
            // The version objects waitForVersionUpdate and doSynch read, where the firmware has them.
            foreach (Toc09Def.TocDef td in TartStringUtils.PicVerId.Concat(new[] { Toc09Def.TocDef.TOCDEF_appVerIDodxStr, Toc09Def.TocDef.TOCDEF_appVerIDozxStr }))
                if (ares.IsOnline && ares.SuperTart.HasTocDef(td))
                    ares.SuperTart.TartDic.Add(td, true);
        }

        /// <summary>
        /// An offline instrument is reported Current without any file scan. When online, doSynch
        /// runs only if every version entry leaves -1 in time. On a timeout SynchStatus keeps the
        /// value it had, which is Unknown on first use.
        /// </summary>
        private void refreshStatus()
        {
            if (this.ares.IsOnline)
            {
                if (waitForVersionUpdate())
                {
                    this.doSynch();
                }
            }
            else
            {
                this.SynchStatus = SynchState.Current;
            }
        }

        /// <summary>
        /// Refresh my Sync state by scanning files in from local directory and 
        /// syncing up by scanning remote version files.
        /// </summary>
        public void RefreshStatus( )
        {
            this.refreshStatus();
        }

        #region IAresCodeSynch

        public SynchState SynchStatus { get; set; }

        /// <summary>
        /// Number of local PIC files newer than the instrument. doSynch counts it only when the CE
        /// and DSP versions are current; in the kernel case it keeps its previous value.
        /// </summary>
        public int PICUpdateCount { get; set; }

        public List<UpdateClassItem> UpdateList
        {
            get { return updateList; }
        }

        /// <summary>
        /// Refreshes the status, then asks the user; answering No does nothing more. The status is
        /// set to Current only when the form reports Updated. In that case the scalars are also
        /// told to reload PIC code, and a reset notice is shown and logged as CommForceSyncNeeded.
        /// </summary>
        public void DoPICUpdate()
        {
            //Scan local firmware directory.
            this.refreshStatus();
            if (MessageBox.Show(Resources.TartUpdatePICPrompt,
                Resources.TartUpdatePICTitle,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                TartEmbeddedUpdateForm aresPICForm = new TartEmbeddedUpdateForm(this.ares);
                aresPICForm.ShowDialog();
                if (aresPICForm.Updated)
                {
                    this.SynchStatus = SynchState.Current;
                    ((this.ares.GeneralScalars as AresTartScalars)).UpdatePICCode();
                    MessageBox.Show(Resources.TartUpdatePICReset,
                        Resources.TartUpdatePICTitle);
                    this.ares.Notify(NotificationLevel.Info,
                        TartInstrError.CommForceSyncNeeded,
                        Resources.TartUpdateResetRequired);
                }
            }
        }

        /// <summary>
        /// Unlike DoPICUpdate, this opens the update form without asking. A failed update only
        /// shows a message. After a successful one, the support file date is pushed into
        /// TOCDEF_AppTimeVersionStr. The next doSynch compares that entry with
        /// getSupportFileDateTime, so it no longer reports UpdateSupport for the same files.
        /// </summary>
        public void DoKernelUpdate()
        {
            //Scan local firmware directory.
            this.refreshStatus();

            bool updateSupportTime = true;
            TartEmbeddedUpdateForm aresForm = new TartEmbeddedUpdateForm(this.ares);
            aresForm.ShowDialog();
            if (aresForm.UpdateStatus == FormUpdateStatus.DoneError)
                MessageBox.Show(Resources.AresCodeSyncher_DoKernelUpdate_Embedded_code_update_failed___See_notification_log_for_additional_information,
                    Resources.TartUpdatePICTitle);
            if (aresForm.Updated)
            {
                if (updateSupportTime)
                {
                    //Set support pkg time to latest file.
                    DateTime supportTime = getSupportFileDateTime();
                    this.ares.SuperTart.PushIntObject(Toc09Def.TocDef.TOCDEF_AppTimeVersionStr, TartStringUtils.DateTimeToVersionInt(supportTime));
                }
                MessageBox.Show(Resources.TartUpdateResetRequired, Resources.TartUpdatePICTitle);
            }
        }

        /// <summary>
        /// Logs the status text at Info level, then one Debug entry for each pending update item.
        /// Unknown, and any state not listed, keep the TartUpdateStatusUnknown text.
        /// </summary>
        public void NotifyMsg()
        {
            string msg = Resources.TartUpdateStatusUnknown;
            switch (this.SynchStatus)
            {
                case SynchState.Current:
                    msg = Resources.TartUpdateStatusNone;
                    break;
                case SynchState.UpdateKernel:
                    msg = Resources.TartUpdateStatusKernel;
                    break;
                case SynchState.UpdatePIC:
                    msg = Resources.TartUpdateStatusPIC; ;
                    break;
                case SynchState.UpdateSupport:
                    msg = Resources.TartUpdateStatusSupport;
                    break;
                case SynchState.Disabled:
                    msg = Resources.TartUpdateStatusDisabled;
                    break;

            }
            this.ares.Notify(NotificationLevel.Info, TartInstrError.CommForceSyncNeeded, msg);
            foreach (UpdateClassItem item in updateList)
            {
                this.ares.Notify(NotificationLevel.Debug, TartInstrError.CommFileSynchInfo, item.ToString());
            }
        }

        /// <summary>
        /// Uses the same state-to-text mapping as NotifyMsg but logs nothing.
        /// </summary>
        public string SynStateMsg
        {
            get
            {
                string msg = Resources.TartUpdateStatusUnknown;

                switch (this.SynchStatus)
                {
                    case SynchState.Current:
                        msg = Resources.TartUpdateStatusNone;
                        break;
                    case SynchState.UpdateKernel:
                        msg = Resources.TartUpdateStatusKernel;
                        break;
                    case SynchState.UpdatePIC:
                        msg = Resources.TartUpdateStatusPIC; ;
                        break;
                    case SynchState.UpdateSupport:
                        msg = Resources.TartUpdateStatusSupport;
                        break;
                    case SynchState.Disabled:
                        msg = Resources.TartUpdateStatusDisabled;
                        break;
                }
                return msg;
            }
        }
        #endregion
        private void doSynch()
        {
            // Each scan starts as Current with an empty list; later steps only move the status to
            // a stage that needs work.
            this.SynchStatus = SynchState.Current;
            updateList.Clear();
            //Scan local firmware directory.
            this.UpdateLocalDirectory();
            bool areFilesTransferred;
            //Update remote directory file list.
            bool worked =
                this.UpdateRemoteDirectory(out areFilesTransferred);
            // Without a remote file list no comparison can be made, so the status becomes Disabled
            // and updateList stays empty.
            if (!worked)
            {
                this.ares.Notify(NotificationLevel.Info,
                    TartInstrError.CommConfigurationError);
                this.SynchStatus = SynchState.Disabled;
                return;
            }
            //Get remote CE and DSP version times.
            DateTime remCETime = this.tdToDateTime(Toc09Def.TocDef.TOCDEF_appVerIDozxStr);
            DateTime tempCETime = getCEVersionFileDateTime();

            DateTime remDSPTime = this.tdToDateTime(Toc09Def.TocDef.TOCDEF_appVerIDodxStr);
            DateTime tempDSPTime = this.getDSPVersionFileDateTime();

            // An older CE or DSP time on the instrument means a kernel update. For example, a
            // remote CE time one day before the local CE version file date gives UpdateKernel even
            // when DSP matches, and the PIC count is then skipped.
            if (remCETime < tempCETime || remDSPTime < tempDSPTime)
            {
                //Current version file mismatch.
                this.SynchStatus = SynchState.UpdateKernel;
                foreach (string fileName in this.FilesLocal)
                {
                    DateTime verTime = tempCETime;
                    DateTime remTime = remCETime;
                    TartStringUtils.UpdateFileType updateType = TartStringUtils.GetFileType(fileName);
                    // DSP files are queued with the DSP id and DSP times. Unknown files get
                    // TOCDEF_NEK_version with the CE times, and Kernel files get the CE id and CE
                    // times. Other file types are not queued here.
                    if (updateType == TartStringUtils.UpdateFileType.DSP ||
                        updateType == TartStringUtils.UpdateFileType.Kernel ||
                        updateType == TartStringUtils.UpdateFileType.Unknown)
                    {
                        //Version mismatch update file.
                        Toc09Def.TocDef  dataType = Toc09Def.TocDef.TOCDEF_appVerIDozxStr;
                        if (updateType == TartStringUtils.UpdateFileType.DSP)
                        {
                            dataType = Toc09Def.TocDef.TOCDEF_appVerIDodxStr;//DSP version id.
                            verTime = tempDSPTime;
                            remTime = remDSPTime;
                        }
                        else if (updateType == TartStringUtils.UpdateFileType.Unknown)
                        {
                            dataType = Toc09Def.TocDef.TOCDEF_NEK_version;//bogus value.
                        }
                        UpdateClassItem updateItem = new UpdateClassItem(fileName, dataType,
                            verTime, remTime);
                        updateList.Add(updateItem);
                    }
                }
            }
            else
            {
                //Count PIC updates
                this.PICUpdateCount = 0;
                // getPICUpdateStatus queues an item for each PIC file it counts, so the count and
                // the list grow together.
                foreach (string fileName in this.FilesLocal)
                {
                    if (getPICUpdateStatus(fileName) == true)
                        this.PICUpdateCount++;
                }
                if (this.PICUpdateCount > 0)
                {
                    //Current CE/DSP version files match local.
                    this.SynchStatus = SynchState.UpdatePIC;
                    // Cloning runs only when at least one PIC file is out of date.
                    this.cloneExtPRTBoxUpdate();
                }
            }
            //Remove any Embedded code files not in remote directory
            List<UpdateClassItem> removeList = new List<UpdateClassItem>();
            foreach (UpdateClassItem item in updateList)
            {
                if (item.TD == Toc09Def.TocDef.TOCDEF_appVerIDodxStr ||
                    item.TD == Toc09Def.TocDef.TOCDEF_appVerIDozxStr)
                {
                    bool b = FilesRemote.Contains(item.FileName);
                    if (!b)
                        removeList.Add(item);
                }
            }
            foreach (UpdateClassItem item in removeList)
                updateList.Remove(item);
                
            // Runs only when neither kernel nor PIC work was found. A local support date later
            // than TOCDEF_AppTimeVersionStr queues every Unknown-type local file with the support
            // times.
            if (this.SynchStatus == SynchState.Current)
            {
                //All other versions match local.  Check for support updates.
                DateTime tempSupportTime = getSupportFileDateTime();
                DateTime remSupportTime = tdToDateTime(Toc09Def.TocDef.TOCDEF_AppTimeVersionStr);
                if (tempSupportTime > remSupportTime)
                {
                    //Current version file mismatch.
                    this.SynchStatus = SynchState.UpdateSupport;
                    foreach (string fileName in this.FilesLocal)
                    {
                        TartStringUtils.UpdateFileType updateType =
                            TartStringUtils.GetFileType(fileName);
                        if (updateType == TartStringUtils.UpdateFileType.Unknown)
                        {
                            FileInfo f = new FileInfo(Path.Combine(localPath, fileName));
                            //Check for support files.
                            UpdateClassItem updateItem = new UpdateClassItem(fileName,
                                Toc09Def.TocDef.TOCDEF_NEK_version, tempSupportTime,
                                remSupportTime);
                            updateList.Add(updateItem);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Makes sure all four external PRT excitation ids are queued when any one of them is. It
        /// takes the first queued item with one of those ids, then clones it once for each id that
        /// is still missing, replacing the file name's first character with that id's PIC prefix.
        /// For example, with only the extPrt2 item queued, clones for extPrt1, extPrt3 and extPrt4
        /// are added, each keeping the rest of the file name.
        /// </summary>
        private void cloneExtPRTBoxUpdate()
        {
            List<Toc09Def.TocDef> tdList = new List<Toc09Def.TocDef>(this.extPrtTD);
            UpdateClassItem item = null;
            foreach (UpdateClassItem referenceItem in updateList)
            {
                if (this.extPrtTD.Contains(referenceItem.TD))
                {
                    item = referenceItem;
                    break;
                }
            }
            if (item != null)
            {
                foreach (UpdateClassItem localItem in updateList)
                {
                    if (tdList.Contains(localItem.TD))
                        tdList.Remove(localItem.TD);
                }
                foreach (Toc09Def.TocDef td in tdList)
                {
                    UpdateClassItem cloneItem = (UpdateClassItem)item.Clone();
                    cloneItem.TD = td;
                    cloneItem.FileName = UpdateClassItem.getPICPrefix(td).ToString() + item.FileName.Substring(1);
                    updateList.Add(cloneItem);
                }
            }
        }

        /// <summary>
        /// Matches local files by first character, ignoring case, against the first character of
        /// versionStr, and lets IsPicFile parse each Version-type match. All matches are parsed
        /// into the same variable, so a later file can overwrite an earlier one. With no match the
        /// result is default(DateTime).
        /// </summary>
        private DateTime getVersionFileDateTime([Localizable(false)]string versionStr)
        {
            char verStrEnd = versionStr.ToLower()[0];
            Toc09Def.TocDef td = Toc09Def.TocDef.TOCDEF_NEK_version;
            DateTime verStrDate = new DateTime();
            foreach (string fileName in this.FilesLocal)
            {
                if (fileName.ToLower()[0] == verStrEnd)
                {
                    if (TartStringUtils.GetFileType(fileName) ==
                        TartStringUtils.UpdateFileType.Version)
                        TartStringUtils.IsPicFile(fileName, ref verStrDate, ref td);
                }
            }
            return verStrDate;
        }

        /// <summary>
        /// Picks the first letter of the DSP version file for this instrument type: z for DMA, y
        /// for AresG1, x for every other type.
        /// </summary>
        private DateTime getDSPVersionFileDateTime()
        {
            switch (this.ares.InstrumentType)
            {
                case InstrumentType.DMA:
                    return getVersionFileDateTime("z");
                case InstrumentType.AresG1:
                    return getVersionFileDateTime("y");
                default:
                    return getVersionFileDateTime("x");
            }
        }

        /// <summary>
        /// CE version files start with v on DMA instruments and with w on every other type.
        /// </summary>
        private DateTime getCEVersionFileDateTime()
        {
            switch (this.ares.InstrumentType)
            {
                case InstrumentType.DMA:
                    return getVersionFileDateTime("v");
                default:
                    return getVersionFileDateTime("w");
            }
        }

        /// <summary>
        /// Takes the support date from the u version file. When no such file exists, the default
        /// date is below minFileDate, so the ARES_EN.STR write date is used instead.
        /// </summary>
        private DateTime getSupportFileDateTime()
        {
            DateTime verStrDate = getVersionFileDateTime("u");
            if (verStrDate <= minFileDate)
            {
                verStrDate = getAresStrFileDateTime();
            }
            return verStrDate;
        }

        /// <summary>
        /// Returns the date part of the last write time of ARES_EN.STR when it is later than
        /// minFileDate. An older time, or any exception from the lookup, leaves minFileDate, which
        /// doSynch then compares with the remote support time.
        /// </summary>
        private DateTime getAresStrFileDateTime()
        {
            string aresStrfileStr = Path.Combine(this.localPath, "ARES_EN.STR");
            DateTime verStrDate = this.minFileDate;
            try
            {
                DateTime fileTime = System.IO.File.GetLastWriteTime(aresStrfileStr).Date;
                if (fileTime > this.minFileDate)
                    verStrDate = fileTime;
            }
            catch (Exception)
            {
                //Bogus date to force update
            }

            return verStrDate;
        }
        /// <summary>
        /// Returns true only for a PIC file that IsPicFile accepts, where the instrument's time for
        /// the returned id is later than minPICUpdateDate and earlier than the file's parsed date.
        /// In that case it also queues the file with both times.
        /// </summary>
        private bool getPICUpdateStatus(string fileName)
        {
            if (TartStringUtils.GetFileType(fileName) == TartStringUtils.UpdateFileType.PIC)
            {
                DateTime verStrDate = new DateTime();
                Toc09Def.TocDef td = Toc09Def.TocDef.TOCDEF_NEK_version;
                if (TartStringUtils.IsPicFile(fileName, ref verStrDate, ref td) == true)
                {
                    DateTime tempVerStrDate = tdToDateTime(td);
                    if (tempVerStrDate > minPICUpdateDate)
                    {
                        if (tempVerStrDate < verStrDate)
                        {
                            //Add PRT box cal to update list.  The other PRT box calibrations will
                            //be automatically synchronized to this file since they will have the same
                            //version file number.
                            UpdateClassItem updateItem = new UpdateClassItem(fileName, td,
                                verStrDate, tempVerStrDate);
                            updateList.Add(updateItem);
                            return true;

                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Converts a version integer from the dictionary to a date; a missing key is converted as
        /// 0 instead of throwing.
        /// </summary>
        private DateTime tdToDateTime(Toc09Def.TocDef td)
        {
            int picverid = 0;
            if (this.ares.SuperTart.TartDic.HasKey(td))
                picverid = this.ares.SuperTart.TartDic.GetTV(td).GetInt();
            DateTime tempPICdate = TartStringUtils.VersionIntToDateTime(picverid);
            return tempPICdate;
        }

        /// <summary>
        /// Wait a while for the remote version file times to update.  This can be a delay because
        /// the ref count from the client has not bee incremented to zero for the ref count in
        /// the server.
        /// 
        /// NOTE: NO COMMUNCATOR CALLS BECAUSE IN SM THREAD....RECURSION
        /// </summary>
        /// <returns></returns>
        private bool waitForVersionUpdate()
        {
            // The same ids the constructor registers: the PicVerId set plus the two app version
            // ids.
            List<Toc09Def.TocDef> verIdTDs = new List<Toc09Def.TocDef>(TartStringUtils.PicVerId);
            verIdTDs.Add(Toc09Def.TocDef.TOCDEF_appVerIDodxStr);
            verIdTDs.Add(Toc09Def.TocDef.TOCDEF_appVerIDozxStr);
            bool isValid;
            int retries = 0;
            // The retry count is post-incremented in the loop test, so a dictionary that never
            // settles gets 51 checks, with about 51 × 50 = 2550 ms of sleep in total. A -1 on any
            // id ends that pass early and forces another pass.
            do
            {
                isValid = true;
                Thread.Sleep(sleepyTime);
                //NO NOT MAKE COMMUNICATOR CALLS !!!!!!!
                foreach (Toc09Def.TocDef td in verIdTDs)
                {
                    int ts = this.ares.SuperTart.TartDic.GetTV(td).GetInt();
                    if (ts == -1)
                    {
                        isValid = false;
                        break;
                    }
                }
            } while (!isValid && (retries++) < maxRetries);
            return isValid;
        }

        /// <summary>
        /// For example, a DMA instrument resolves to ExePath combined with Firmware\DDMA; every
        /// other type uses Firmware\Ares-G2.
        /// </summary>
        private static string firmwarePath(AresG2Instrument ares)
        {
            string subDir = (ares.InstrumentType == InstrumentType.DMA) ? dmaFirmwareDir : aresFirmwareDir;
            string appPath = Path.Combine(ares.Prefs.ExePath, subDir);
            return appPath;
        }
        /// <summary>
        /// These explicit interface members forward to the base class, so callers holding an
        /// IAresCodeSynch reach the base upload, validate and flush behaviour.
        /// </summary>
        bool IAresCodeSynch.UploadFile(string fileName)
        {
            return base.UploadFile(fileName);
        }

        FileSynchStatus IAresCodeSynch.ValidateFile(string fileName)
        {
            return base.ValidateFile(fileName);
        }

        void IAresCodeSynch.FlushTempFiles()
        {
            base.FlushTempFiles();
        }
    }
}
