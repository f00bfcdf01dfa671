/*
 * Keeps scheduled sequence and weight-calibration entries as a list that sorts by scheduled time,
 * saves itself to an XML file named for the instrument serial, and starts the job an entry names.
 * On save, each item's localized frequency text is turned into a fixed English key, and on load
 * the key is turned back. Load also drops entries whose .sseq and .swcal files are both missing,
 * then saves again if any were dropped. Running an entry either queues and starts a .sseq file, or
 * sends a .swcal file's settings over XML-RPC and starts calibration or verification, using a 100
 * ms timer and a state-change handler to run verify after calibrate. Notifications and a log file
 * shared under a named mutex record each step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using System.Xml;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral.Scheduling
{
    /// <summary>
    /// The class is also its own comparer, so a new empty instance can be passed to Sort. The
    /// comparison reads only its two arguments and uses no instance state.
    /// </summary>
    public class ScheduleItemList : List<ScheduleItem>, IComparer<ScheduleItem>
    {
        /// <summary>
        /// Set to the instrument accessor by LoadAndRunScheduledSequence. CheckIdle and
        /// OnWeightCalStatusChanged both use its Startup, so they depend on that method having run
        /// first.
        /// </summary>
        private iiAccessor _acc;
        /// <summary>
        /// Built once when the type is initialized, from LocalSequencePath at that moment. All
        /// three log methods use this path and coordinate across processes through the named mutex
        /// ACCESS_SCHEDULE_LOG_FILE.
        /// </summary>
        internal static string LogFileName = string.Format("{0}\\Schedule\\Settings\\SequenceSchedule.log", iiAccessor.LocalSequencePath);
        public delegate void UpdateGridView();
        public event UpdateGridView UpdateGridViewEvent;
        public delegate void UpdateLogView();
        public event UpdateLogView UpdateLogViewEvent;
        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the UI message loop. While it runs, it
        /// re-reads InstrumentState into WeightStatus every 100 ms.
        /// </summary>
        private Timer _timer = new Timer() { Interval = 100 };
        /// <summary>
        /// Holds the settings read from the most recent .swcal file. OnWeightCalStatusChanged reads
        /// its Calibrate and Verify flags later, after the run has started.
        /// </summary>
        private SavedWeightCal _weightCalInfo = new SavedWeightCal();

        /// <summary>
        /// The latest InstrumentState string set from the status block, fetched when a weight-cal
        /// run starts and again on every timer tick.
        /// </summary>
        private TAStringSet WeightStatus { get; set; }

        /// <summary>
        /// Returns a sorted copy, so this list's own order is left untouched.
        /// </summary>
        public List<ScheduleItem> TheNextScheduledList
        {
            get
            {
                List<ScheduleItem> result = new List<ScheduleItem>();
                List<ScheduleItem> tempList = new List<ScheduleItem>(this);
                // The new empty instance serves only as the comparer; nothing of its own is read.
                IComparer<ScheduleItem>comparer = new ScheduleItemList();
                tempList.Sort(comparer);
                foreach (ScheduleItem item in tempList)
                {
                    // Skips disabled items and items whose ScheduledDateTime is DateTime.MaxValue.
                    // For example, enabled items at 09:00, MaxValue and 08:00 give [08:00, 09:00].
                    if (item.Enabled && item.ScheduledDateTime != DateTime.MaxValue)
                        result.Add(item);
                }
                return result;
            }
        }

        /// <summary>
        /// Scans the list in order and returns the first item whose Id matches, or null if none
        /// does.
        /// </summary>
        internal ScheduleItem GetItemByGuid(Guid id)
        {
            foreach (ScheduleItem item in this)
            {
                if (item.Id.Equals(id))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Overwrites the per-serial XML file with copies of the items, so the live items keep
        /// their localized Frequence text while the copies carry English keys. Any failure is
        /// reported as a notification rather than thrown. When refreshGrid is true, the schedule
        /// tab grid is refreshed even if the save failed.
        /// </summary>
        internal void SaveScheduleList(bool refreshGrid)
        {
            iiAccessor acc = iiAccessor.GetDesignAccessor(null);
            // LoadScheduleList builds this same path, so the serial ties each saved list to one
            // instrument.
            string filePath = string.Format("{0}\\Schedule\\Settings\\ScheduledList_{1}.xml", iiAccessor.LocalSequencePath, acc.Startup.InstSerial);
            string settingsPath = Path.GetDirectoryName(filePath);
            //Find or create Settings dir
            if (settingsPath != null && !Directory.Exists(settingsPath))
                Directory.CreateDirectory(settingsPath);

            ScheduleItemList serializeItemList = new ScheduleItemList();
            // Only the fields listed here are copied. Any other ScheduleItem property is written
            // with its default value.
            serializeItemList.AddRange(this.Select(scheduleItem => new ScheduleItem
                {
                    Enabled = scheduleItem.Enabled,
                    WeightCal = scheduleItem.WeightCal,
                    Sequence = scheduleItem.Sequence,
                    Frequence = scheduleItem.Frequence,
                    Time = scheduleItem.Time,
                    BeginDate = scheduleItem.BeginDate,
                    EndDate = scheduleItem.EndDate,
                    Id = scheduleItem.Id
                }));
            foreach (ScheduleItem item in this)
            {
                // The copies were built in the same order as this list, so the index found here
                // also addresses the matching copy.
                int index = IndexOf(item);
                // Text that matches none of the four resource strings falls back to Weekly. For
                // example, an unrecognized value is saved as "Weekly".
                String tempfrequence = "Weekly";
                if (item.Frequence == Resources.Weekly)
                    tempfrequence = "Weekly";
                if (item.Frequence == Resources.StringDaily)
                    tempfrequence = "Daily";
                if (item.Frequence == Resources.Once)
                    tempfrequence = "Once";
                if (item.Frequence == Resources.Monthly)
                    tempfrequence = "Monthly";
                serializeItemList[index].Frequence = tempfrequence;
               
            }
            StreamWriter streamWriter = null;
            try
            {
                // The serializer is built from this list's runtime type and writes
                // serializeItemList, the copy that holds the English keys.
                XmlSerializer serializer = new XmlSerializer(GetType());
                streamWriter = new StreamWriter(filePath);
                
                serializer.Serialize(streamWriter, serializeItemList);
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.SAVE_SCHELIST_FAILED, "Save scheduled sequence list: " + e.Message, e, false);
            }
            finally
            {
                // Closing in finally releases the file handle even when serialization throws.
                if (streamWriter != null)
                    streamWriter.Close();
            }
            if (refreshGrid)
                ThermalScheduleTab.TabCtrl.RefreshDataGridView();
        }

        /// <summary>
        /// Clears the list first, so a missing file or a failed read leaves it empty. If the read
        /// fails partway, the items already added stay. Each saved item is kept only if its .sseq
        /// or .swcal file still exists. Its English key is mapped back to the localized resource
        /// string.
        /// </summary>
        internal void LoadScheduleList()
        {
            Clear();
            iiAccessor acc = iiAccessor.GetDesignAccessor(null);
            string filePath = string.Format("{0}\\Schedule\\Settings\\ScheduledList_{1}.xml", iiAccessor.LocalSequencePath, acc.Startup.InstSerial);
            if (File.Exists(filePath))
            {
                StreamReader streamReader = null;
                try
                {
                    streamReader = new StreamReader(filePath);
                    string filexml = streamReader.ReadToEnd();
                    iiAccessor iimod = iiAccessor.GetDesignAccessor(null);
                    // Item files are looked up in this folder. The XML text is then deserialized
                    // with the instrument type and data-file flag, and a result that is not a
                    // ScheduleItemList becomes null and adds nothing.
                    string schedulepath = string.Format("{0}\\Schedule\\", iiAccessor.LocalSequencePath);

                    //load scheduleitemlist
                    ScheduleItemList listitem = iiAccessor.DeserializeXmlStringToObject(GetType(), filexml, iimod.Startup.InstType, iimod.IsDataFileAccessor()) as ScheduleItemList;

                    // Closed here so the file is no longer open when SaveScheduleList rewrites it
                    // below. Closing again in finally does no harm.
                    streamReader.Close();
                    bool found = false;
                    if (listitem != null)
                    {
                        foreach (ScheduleItem item in listitem)
                        {
                            // Sequence is the file stem. For example, Sequence "Cal1" checks
                            // Schedule\Cal1.sseq and Schedule\Cal1.swcal, and the item is dropped
                            // only if both are missing.
                            string schedulesequencefilepath = schedulepath + item.Sequence + ".sseq";
                            string schedulecalfilepath = schedulepath + item.Sequence + ".swcal";
                            //try find sequence file
                            if (!File.Exists(schedulesequencefilepath) && !File.Exists(schedulecalfilepath))
                            {
                                // Records that at least one item was dropped, which triggers the
                                // save further down.
                                found = true;
                                continue;
                            }
                            // An unknown key becomes the localized Weekly string, the same
                            // fallback the save side uses.
                            string temp = "Weekly";
                            if (item.Frequence == "Weekly")
                                temp = Resources.Weekly;
                            if (item.Frequence == "Daily")
                                temp = Resources.StringDaily;
                            if (item.Frequence == "Once")
                                temp = Resources.Once;
                            if (item.Frequence == "Monthly")
                                temp = Resources.Monthly;
                            item.Frequence = temp;
                            Add(item);
                        }
                    }
                    if (found)
                    {
                        // Writes back only the kept items, so dropped entries do not come back on
                        // the next load. This also refreshes the grid.
                        SaveScheduleList(true);
                    }
                }
                catch (Exception e)
                {
                    // Items added before the exception stay in the list.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.LOAD_SCHELIST_FAILED, "Load scheduled sequence list: " + e.Message, e, false);
                }
                finally
                {
                    if (streamReader != null)
                        streamReader.Close();

                }
            }
        }

        /// <summary>
        /// Orders items by ScheduledDateTime alone, earliest first. Equal times compare as 0, and
        /// List.Sort is not stable, so tied items can end up in either order.
        /// </summary>
        int IComparer<ScheduleItem>.Compare(ScheduleItem x, ScheduleItem y)
        {
            int result = x.ScheduledDateTime.CompareTo(y.ScheduledDateTime);
            if (result == 0)
            {
                return x.ScheduledDateTime.CompareTo(y.ScheduledDateTime);
            }
            return result;
        }

        /// <summary>
        /// Logs the attempt, then prefers Schedule\&lt;Sequence&gt;.sseq. Only when that file is
        /// missing does it try the .swcal weight-calibration file, and it returns without a message
        /// if neither exists. Neither path starts anything unless the instrument reports idle.
        /// </summary>
        internal void LoadAndRunScheduledSequence(ScheduleItem item)
        {
            // This must be set before CheckIdle runs below, because CheckIdle queries through
            // _acc.Startup.
            _acc = iiAccessor.GetInstAccessor(null);
            string lognotify = string.Format(Resources.LoadingScheduledSequenceFmt, item.Sequence, item.Frequence.ToLower(), item.ScheduledDateTime);
            WriteScheduleNotification(NotificationLevel.Good, (UInt16)TAThermalCommonCodes.LOAD_SCHEDULE_SEQUENCE, Resources.LoadingScheduledSequence, lognotify);
            string filepath = string.Format("{0}\\Schedule\\", iiAccessor.LocalSequencePath);
            string seqfilepath = string.Format("{0}{1}.sseq", filepath, item.Sequence);
            if (!File.Exists(seqfilepath))
            {
                string weightcalfilepath = string.Format("{0}{1}.swcal", filepath, item.Sequence);
                if (!File.Exists(weightcalfilepath))
                {
                    return;
                }

                // Checked before any .swcal setting is sent, so a busy instrument receives no
                // preference changes.
                if (!CheckIdle())
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (UInt16)1168, Resources.FailedStartSchedWeightCal, null, false);
                    return;
                }

                LoadAndRunAutoWeightCal(weightcalfilepath);
            }
            else
            {
                // The number of procedures already queued before loading. If it is 0, the start is
                // logged and then the run starts; otherwise the run starts first and is logged
                // after. In both cases, loading zero procedures is reported as a failure.
                int iStartLoadingIndex = _acc.procedureGUIDs.Length;
                // Appends the file's procedures to ExperimentQueue. The code treats null as a
                // failed load and an empty array as nothing added.
                string[] temp = _acc.LoadFromASequenceFile(seqfilepath, "ExperimentQueue", false);
                if (temp == null)
                {
                    lognotify = string.Format(Resources.LoadScheduledSequenceFailedFmt, item.Sequence);
                    WriteScheduleNotification(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.LOAD_SCHEDULE_SEQUENCE_FAILED, Resources.LoadScheduledSequenceFailed, lognotify);
                }
                else
                {
                    // Idle is checked only after loading, so on a busy instrument the appended
                    // procedures stay queued but are not started.
                    if (!CheckIdle())
                    {
                
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Bad, (UInt16)TAThermalCommonCodes.Failed_To_Start_Sequence, Resources.FailedStartSequenceInstrumentNotIdle, null, false);
                        return;
                    }
                    if(iStartLoadingIndex == 0)
                    {
                        if (temp.Length > iStartLoadingIndex)
                        {
                            // Uses the singular format when exactly one procedure was loaded. For
                            // example, 3 loaded uses StartScheduledSequenceFmt with 3 and the
                            // sequence name.
                            lognotify = string.Format(temp.Length == 1 ? Resources.StartScheduledSequenceFmt1 : Resources.StartScheduledSequenceFmt, temp.Length, item.Sequence);
                            WriteScheduleNotification(NotificationLevel.Good, (UInt16)TAThermalCommonCodes.START_SCHEDULE_SEQUENCE, Resources.StartScheduledSequence, lognotify);
                            _acc.StartRunSequence(_acc.Startup);
                        }
                        else
                        {
                            lognotify = string.Format(Resources.LoadScheduledSequenceFailedFmt, item.Sequence);
                            WriteScheduleNotification(NotificationLevel.Error, (UInt16)1166, Resources.LoadScheduledSequenceFailed, lognotify);
                            
                        }
                    }
                    else if (temp.Length > 0)
                    {
                        _acc.StartRunSequence(_acc.Startup);
                        lognotify = string.Format(temp.Length == 1 ? Resources.StartScheduledSequenceFmt1 : Resources.StartScheduledSequenceFmt, temp.Length, item.Sequence);
                        WriteScheduleNotification(NotificationLevel.Good, (UInt16)TAThermalCommonCodes.START_SCHEDULE_SEQUENCE, Resources.StartScheduledSequence, lognotify);
                    }
                    else
                    {
                        lognotify = string.Format(Resources.LoadScheduledSequenceFailedFmt, item.Sequence);
                        WriteScheduleNotification(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.LOAD_SCHEDULE_SEQUENCE_FAILED, Resources.LoadScheduledSequenceFailed, lognotify);
                    }
                    // Raised only on the .sseq path, after a non-null load on an idle instrument.
                    // This includes the case where nothing was started.
                    if (UpdateGridViewEvent != null)
                        UpdateGridViewEvent();
                    

                 }
            }
        }

        /// <summary>
        /// The timer is started once the XML is read. It is stopped on a failed calibrate start,
        /// on the calibrate-only path and on the verify-only path; otherwise it keeps running until
        /// OnWeightCalStatusChanged stops it.
        /// </summary>
        private void LoadAndRunAutoWeightCal(string weightCalFile)
        {
            // Takes a snapshot before the .swcal file is read. If XmlReader.Create or Deserialize
            // throws, the exception leaves this method before the timer starts.
            WeightStatus = iiAccessor.GetObjectField("InstrumentState", iiAccessor.StatusBlockParameters) as TAStringSet;

            //Load saved weight calibration
            iiAccessor acc = iiAccessor.GetInstAccessor(null);
            

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(SavedWeightCal));
            using (XmlReader reader = XmlReader.Create(weightCalFile))
            {
                _weightCalInfo = (SavedWeightCal)xmlSerializer.Deserialize(reader);
                // Removing the handler before adding it keeps exactly one TimerTick subscription
                // when a later .swcal run calls this again.
                _timer.Tick -= TimerTick;
                _timer.Tick += TimerTick;
                _timer.Start();
                //pan1
                var intSet = new TAIntSet(_weightCalInfo.PanFixture1);
                // These four preference writes copy the pan fixture numbers, weight differential
                // and verify criteria to the instrument before any command starts. They are sent
                // whatever the Calibrate and Verify flags hold.
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightCalPanNumber1", typeof(TAIntSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            intSet
                        });
                //pan2
                intSet = new TAIntSet(_weightCalInfo.PanFixture2);
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightCalPanNumber2", typeof(TAIntSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            intSet
                        });
                //WEIGHTCALDIFF
                var doubleSet = new TADoubleSet(_weightCalInfo.WeightDifferential);
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightDifferential", typeof(TADoubleSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            doubleSet
                        });

                //PANDIFFRATIO
                doubleSet = new TADoubleSet(_weightCalInfo.VerifyCriteria);
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.PanDiffRatio", typeof(TADoubleSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            doubleSet
                        });

                // Calibrate takes precedence. With both flags set, calibration starts here and
                // verification is started later from OnWeightCalStatusChanged. With neither flag
                // set, only the preferences are written and the timer keeps running.
                if (_weightCalInfo.Calibrate)
                {
                    // Setting WeightCalVerify to false makes the AutoCal command run calibration
                    // alone.
                    var boolSet = new TABoolSet(false); //only calibrate
                    TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightCalVerify", typeof(TABoolSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            boolSet
                        });
                    //start calibration
                    if (!(bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.StartCommand", typeof(bool), acc.Startup,
                                                new object[] { "TGA.ControlPanel.Command.Type.AutoCal" }))
                    {
                        // The start failed, so the timer is stopped and unsubscribed, and no
                        // status handler is attached.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.START_AUTOWEIGHT_CAL_FAILED, Resources.FailedAutoWeightCal, null, false);
                        _timer.Stop();
                        _timer.Tick -= TimerTick;
                    }
                    else if (_weightCalInfo.Calibrate && _weightCalInfo.Verify)
                    {
                        // Both flags are set, so the handler waits for the instrument to return to
                        // idle. If the initial lookup gave null, nothing is attached and the timer
                        // stays running.
                        if (WeightStatus != null)
                            WeightStatus.ValueChanged += OnWeightCalStatusChanged;
                    }
                    else
                    {
                        // Calibrate-only run: no follow-up is needed, so the timer stops.
                        _timer.Stop();
                        _timer.Tick -= TimerTick;
                    }
                }
                else if (_weightCalInfo.Verify)
                {                    
                    //start verification
                    var boolSet = new TABoolSet(true); //only verify
                    // Setting WeightCalVerify to true makes VerifyCal check the calibration
                    // without recalibrating.
                    TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightCalVerify", typeof(TABoolSet), acc.Startup, new object[]
                        {
                            TACommandType.SET,
                            boolSet
                        });
                    if (!(bool) TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.StartCommand", typeof (bool),
                                                                   acc.Startup,
                                                                   new object[]
                                                                       {
                                                                           "TGA.ControlPanel.Command.Type.VerifyCal"
                                                                       }))
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                                                     (UInt16) TAThermalCommonCodes.START_AUTOWEIGHT_VERIFY_FAILED,
                                                     Resources.FailedAutoWeightVerification, null, false);
                    }
                    // On the verify-only path the timer stops whether or not the start succeeded.
                    _timer.Stop();
                    _timer.Tick -= TimerTick;
                }
            }
        }

        /// <summary>
        /// Fills WriteScheduleSequenceNotifyFormat with the short date, long time, serial, dotted
        /// IP, type and description, in that order. The result is posted as a notification without
        /// a dialog; nothing is written to the log file.
        /// </summary>
        public void WriteScheduleNotification(NotificationLevel notifyLevel, UInt16 notifyCode, string type, string description)
        {
            iiAccessor acc = iiAccessor.GetDesignAccessor(null);
            string description2 = string.Format(Resources.WriteScheduleSequenceNotifyFormat,
                new object[]
                {
                    System.DateTime.Now.ToShortDateString(), 
                    System.DateTime.Now.ToLongTimeString(),
                    acc.Startup.InstSerial,
                    acc.Startup.InstDotIP,
                    type,
                    description
                });
            MainAppNotify.NotifyNoDialog(notifyLevel, notifyCode, description2, null, false);
        }

        /// <summary>
        /// Replaces WeightStatus with a new status-block lookup on every tick.
        /// </summary>
        private void TimerTick(object sender, EventArgs e)
        {
            WeightStatus = iiAccessor.GetObjectField("InstrumentState", iiAccessor.StatusBlockParameters) as TAStringSet;
        } 

        /// <summary>
        /// Runs on InstrumentState changes after a calibrate-and-verify start, and acts only once
        /// the state text is Common.State.Instrument.Idle. If WeightCalStatus then reads
        /// TGA.State.WeightCalibration.DoneWgtCal, it turns WeightCalVerify on and starts
        /// VerifyCal. In every case it then stops the timer and detaches itself, so verification is
        /// started at most once.
        /// </summary>
        private void OnWeightCalStatusChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            // Copies the new value in first so that ValueText reflects this change.
            WeightStatus.value = e.NewValue;
            if (WeightStatus.ValueText == "Common.State.Instrument.Idle")
            {
                // weight cal is done. 
                if (_weightCalInfo.Calibrate && _weightCalInfo.Verify)
                {
                    TAStringSet statussetEventOut = iiAccessor.GetObjectField("WeightCalStatus", iiAccessor.StatusBlockParameters) as TAStringSet;
                    if ((statussetEventOut != null) && (statussetEventOut.ValueText == "TGA.State.WeightCalibration.DoneWgtCal"))
                    {
                        var boolSet = new TABoolSet(true);
                        // Uses _acc as set by LoadAndRunScheduledSequence.
                        TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Preferences.WeightCalVerify", typeof(TABoolSet), _acc.Startup, new object[]
                            {
                                TACommandType.SET,
                                boolSet
                            });
                        if (!(bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.ControlPanel.StartCommand", typeof(bool), _acc.Startup,new object[] { "TGA.ControlPanel.Command.Type.VerifyCal" }))
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (UInt16)TAThermalCommonCodes.START_AUTOWEIGHT_VERIFY_FAILED, Resources.FailedAutoWeightVerification, null, false);
                        }
                    }
                    // Also runs when calibration did not end with DoneWgtCal, so that outcome ends
                    // the chain without verifying.
                    _timer.Stop();
                    _timer.Tick -= TimerTick;
                    WeightStatus.ValueChanged -= OnWeightCalStatusChanged;
                }
            }
        }

        /// <summary>
        /// Appends one formatted entry and a blank line to the shared log while holding the named
        /// mutex, so writers in other processes and the other log methods cannot interleave. A
        /// write failure becomes an error notification. UpdateLogViewEvent is raised afterwards
        /// whether or not the write succeeded.
        /// </summary>
        public void WriteScheduleLog(string type, string description)
        {            
            bool createdNew;
            iiAccessor acc = iiAccessor.GetDesignAccessor(null);
            // createdNew is not used. The mutex is opened or created unowned and then acquired by
            // WaitOne.
            var mutex = new System.Threading.Mutex(false, "ACCESS_SCHEDULE_LOG_FILE", out createdNew);
            try 
            {
                mutex.WaitOne();
                // ClearLogKeepLasetRecords counts each occurrence of "IP: " as one entry, so
                // trimming depends on this format producing that text once per entry.
                string logNotify = string.Format(Resources.WriteScheduleSequenceLogFormat,
                                                 new object[]                                                     {
                                                         System.DateTime.Now.ToShortDateString(), 
                                                         System.DateTime.Now.ToLongTimeString(),
                                                         acc.Startup.InstSerial,
                                                         acc.Startup.InstDotIP,
                                                         type,
                                                         description
                                                     });
                // Appending creates the file if it is missing, and the Seek puts the new text
                // after any existing content.
                using (var streamWriter = new StreamWriter(LogFileName, true))
                {
                    streamWriter.BaseStream.Seek(0, SeekOrigin.End);
                    streamWriter.WriteLine(logNotify);
                    streamWriter.WriteLine();
                }
            }
            catch (Exception e)
            {
                string logNotification = Resources.WriteToScheuleLogFailed + e.Message;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,  (UInt16)(TAThermalCommonCodes.WRITE_SCHEDULE_LOG_FAILED), 
                                             logNotification, e, false);
            }
            finally
            {
                // Released and closed in finally, so the mutex is freed even when formatting or
                // writing throws.
                mutex.ReleaseMutex();
                mutex.Close();
            }
            if (UpdateLogViewEvent != null)
                UpdateLogViewEvent();       
            
        }

        /// <summary>
        /// Empties the log under the same named mutex. FileMode.Truncate throws if the file does
        /// not exist, and that error, like any other, is swallowed and leaves the file as it was.
        /// No view event is raised.
        /// </summary>
        public static void ClearScheduleLogFile()
        {
            bool createdNew;
            var mutex = new System.Threading.Mutex(false, "ACCESS_SCHEDULE_LOG_FILE", out createdNew);
            try
            {
                mutex.WaitOne();
                FileStream fs = File.Open(LogFileName, FileMode.Truncate);
                fs.Close();
            }
            catch (Exception )
            {
            }
            finally
            {
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Trims the log to its last keepRecords entries and rewrites the file under the mutex.
        /// Every error is swallowed and leaves the file unchanged. A keepRecords of 0 or 1 keeps
        /// only the last entry, and a value larger than the entry count leaves the file whole.
        /// </summary>
        internal void ClearLogKeepLasetRecords(int keepRecords)
        {
            if (!File.Exists(LogFileName))
                return;
            StreamReader streamReader = null;
            StreamWriter streamWriter = null;
            bool createdNew;
            var mutex = new System.Threading.Mutex(false, "ACCESS_SCHEDULE_LOG_FILE", out createdNew);
            try
            {
                mutex.WaitOne();
                streamReader = new StreamReader(LogFileName);
                string strlog = streamReader.ReadToEnd();
                streamReader.Close();
                int count = keepRecords;
                // Walks back from the last "IP: ". For example, with 5 entries and keepRecords 2,
                // count goes from 2 to 1 and index stops at the 4th occurrence, so entries 4 and 5
                // are kept.
                int index = strlog.LastIndexOf("IP: ");
                while (index >= 0 && count > 1)
                {
                    count--;
                    index = strlog.LastIndexOf("IP: ", index - 1);
                }
                if (index > 0)
                {
                    // Moves back to the line break before the line that holds that "IP: " and
                    // keeps everything after it. If no line break comes before it, nothing is
                    // rewritten.
                    index = strlog.LastIndexOfAny(new char[] { '\n' }, index - 1);
                    if (index > 0)
                    {
                        strlog = strlog.Substring(index + 1);
                        // Overwrites the file with the kept tail. The mutex is still held, so no
                        // other writer can interleave.
                        streamWriter = new StreamWriter(LogFileName);
                        streamWriter.Write(strlog);
                    }
                }

            }
            catch (Exception )
            {
            }
            finally
            {
                if (streamReader != null)
                    streamReader.Close();
                if (streamWriter != null)
                    streamWriter.Close();
                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads InstrumentState over XML-RPC through _acc.Startup. The instrument counts as idle
        /// if the lowercased value contains "idle" anywhere, so "Idle" or "InstrumentIdle" pass and
        /// "Running" fails.
        /// </summary>
        private bool CheckIdle()
        {
            //when run sequence should check idle
            var sinstrumentState = TAXmlRpcProxyBase.CallRemoteMethod("Instrument.StatusBlock.StatusParameters.InstrumentState", typeof(TAStringSet), _acc.Startup, new object[]
                        {
                            TACommandType.GET
                        }) as TAStringSet;
            if (sinstrumentState.value.ToLower().Contains("idle") == false)
            {
                return false;
            }
            return true;
        }
    }
}
