/*
 * Loads and saves test procedures as versioned binary files, and manages the service's current and
 * running tests, how tests are filtered by status, and appending copies of selected tests.
 * LoadProcedure reads a version marker through ReadProcedureFileVersion and then takes one of
 * three routes: a whole-file legacy read, the version-4-or-lower reader, or the
 * version-5-or-higher reader. Each route deserializes into a procedure obtained from
 * GetProcedureForDeserializingProcedureFile and copies the result into Current through a cloned
 * test passed through UpdateImportedTest. SaveProcedure writes a version 6 header in the same
 * field order that the version 5-or-higher reader consumes. The Current, Running,
 * IsEditingRunningSegments and FilterType setters cancel pending segment edits or clear selections
 * before they raise change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Diagnostics;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using RequestCenter;

using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Thermal.Common;
using CalroVex.Thermal.Mercury;

using CalroVex.ThermalResources.Properties;

using CalroVex.MercuryCommonApplicationService;

using CalroVex.CommonComponents.PyThunk;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model
{
    public abstract partial class TestService : SelfService<ITestService>, ITestService
    {
        /// <summary>
        /// Takes the next id from the shared _testId counter, which Append also advances, and
        /// starts every new test in Design status.
        /// </summary>
        public ITest CreateNew(IMercuryInstrument instrumentService = null)
        {
            ITest test = CreateTest();

            test.Id = _testId++;
            test.Status = MercuryTestStatus.Design;
           
            return test;
        }

        public ITest Current
        {
            get => _current;
            set
            {
                // Assigning a test with the same ProcedureId as the current one is ignored, so
                // pending segment edits are kept and no notifications fire.
                if (_current != null && value != null && _current.ProcedureId == value.ProcedureId)
                {
                    return;
                }

                // Pending design-segment edits are cancelled before the swap so they are not
                // applied to the new test.
                if (IsEditingSegments)
                {
                    CancelEdit(SegmentCollection.EditableSegments);
                }

              
                RaisePropertyChanged(value, ref _current, () => Current);
                // CurrentSegmentCollection is derived from Current, so its binding must be
                // refreshed whenever Current changes.
                RaisePropertyChanged(nameof(CurrentSegmentCollection));
                if (_current != null)
                {
                    _current.UpdateTemplate = true;
                }
            }
        }

        /// <summary>
        /// Returns null, not an empty collection, when there is no current test or procedure, so
        /// bindings must tolerate null.
        /// </summary>
        public virtual ObservableCollection<ISegment> CurrentSegmentCollection
        {
            get
            {
                if (Current == null || Current.Procedure == null)
                {
                    return null;
                }

                return Current.Procedure.Segments;
            }
        }

        public bool UpdateCurrent
        {
            get => _updateCurrent;

            set
            {
                _updateCurrent = value;
                RaisePropertyChanged(nameof(UpdateCurrent));
            }
        }



        /// <summary>
        /// Raises the Current notification without going through the setter, so the same-procedure
        /// check and edit cancellation are skipped.
        /// </summary>
        public void NotifyCurrent()
        {
            RaisePropertyChanged(nameof(Current));
        }

        /// <summary>
        /// Uses the Scheduled filter while the instrument is connected and Design otherwise, and
        /// calls Create before loading because LoadProcedure writes into Current.
        /// </summary>
        public void LoadProcedureAndCreateTest(string filename)
        {
            FilterType = InstrumentService.IsConnected ? MercuryCommonTestService.Model.Enums.FilterType.Scheduled : MercuryCommonTestService.Model.Enums.FilterType.Design;
            Create();
            this.LoadProcedure(filename);
        }

        /// <param name="filename">full path and file name of procedure</param>
        public void LoadProcedure(string filename)
        {
            string procedureName = string.Empty;
            // The model starts as Unknown because it is only known once the v6 header has been
            // read by the version 5-or-higher reader.
            MercuryInstrumentTypes thisInstrument = _instrumentService.GetInstrumentType;
            MercuryInstrumentModels model = MercuryInstrumentModels.Unknown;
            try
            {
                // A missing file returns silently, without any notification.
                if (!System.IO.File.Exists(filename))
                    return;

                // Opened read-only with FileShare.Read; the using block disposes the reader and
                // stream on every early return.
                using (BinaryReader reader = new BinaryReader(System.IO.File.Open(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read)))
                {
                    // Returns -2 for XML or an unreadable header, -1 for a file without the
                    // versioned marker (the stream is then rewound to 0), and otherwise the
                    // version int that follows the marker.
                    int procedureFileVersion = ReadProcedureFileVersion(reader);

                    // With the default hook this lookup uses the connected instrument's own type,
                    // so it only fails if the instrument service returns no procedure.
                    var procedure = this.GetProcedureForDeserializingProcedureFile(_instrumentService.GetInstrumentType, model, procedureFileVersion);
                    if (procedure == null)
                    {
                        NotificationService.LogErrorMessage(1181, string.Format(Resources.FailedToLoadInstrumentProcedure, InstrumentService.GetLocalizedInstrumentType(_instrumentService.GetInstrumentType)));
                        return;
                    }

                    if (procedureFileVersion == -2) // XML file
                    {
                        NotificationService.LogErrorMessage(1181, (Resources.FailedToLoadProcedure + ": ") + Resources.IncorrectDataFormat);
                        return;
                    }

                    Exception readException = null;
                    // In the legacy route FromFile re-reads the whole file by name rather than
                    // through reader; the result is converted even when the read failed, but
                    // Current is left untouched unless it succeeded.
                    if (procedureFileVersion == -1)
                    {
                        var success = InstrumentItemBase.FromFile(procedure, filename, InstrumentService.InstrumentProtocolVersion, out readException);
                        procedure = ConvertProcedureFileProcedureToInstrumentProcedure(thisInstrument, procedure, procedureFileVersion);

                        if (!success)
                        {
                            return;
                        }

                        // Current is cloned so the import runs on a copy; only the imported
                        // procedure is copied back. If Current is null this throws and the outer
                        // catch logs a load failure.
                        ITest theFileTest = (ITest) Current.Clone();

                        theFileTest.FromInstrument(procedure);
                        theFileTest = UpdateImportedTest(theFileTest);

                        // The legacy format stores no procedure type, so the test type is set to
                        // DSC.
                        Current.TestType = MercuryProcedureType.DSC;
                        Current.ProcedureName = procedureName;
                        Current.Procedure = (Procedure)theFileTest.Procedure.Clone();
                        // The temporary test is disposed only after its procedure has been cloned
                        // into Current.
                        theFileTest.Dispose();

                        NotificationService.LogInfoMessage(1014, string.Format(Resources.NotifyLoadedProcedureFileSuccessfully, filename));
                        return;
                    }

                    // SaveProcedure writes version 6, the highest this reader accepts; a file with
                    // version 7 is rejected with the higher-version message.
                    if (procedureFileVersion > 6) 
                    {
                        NotificationService.LogErrorMessage(1181, (Resources.FailedToLoadProcedure + ": ") + Resources.FileFromHigherVersionUknownFormat);
                        return;
                    }

                    // Versions up to 4 go to the older reader and versions 5 and 6 to the newer
                    // one, which re-reads the instrument type from the stream.
                    if (procedureFileVersion <= 4)
                    {
                        this.ReadProcedureFileV4OrLower(thisInstrument, procedureFileVersion, procedure, reader, filename);
                    }
                    else 
                    {
                        this.ReadProcedureFileV5OrHigher(procedureFileVersion, reader);
                    }
                
                    NotificationService.LogInfoMessage(1014, string.Format(Resources.NotifyLoadedProcedureFileSuccessfully, filename));
                }
            }
            catch (Exception e)
            {
                NotificationService.LogErrorMessage(1181, string.Format(Resources.FailedToLoadProcedureMercury, filename, (Resources.IncorrectDataFormat)));
                NotificationService.LogDebugMessage("Failure to Read Procedure details: " + e);
            }
        }

        /// <summary>
        /// Reads the older layout: a procedure type int32; from version 2 a name string; from
        /// version 3 an instrument type int32 that replaces the passed procedure; and then either a
        /// length-prefixed byte block (before version 4) or a direct binary item read (version 4).
        /// </summary>
        private void ReadProcedureFileV4OrLower(MercuryInstrumentTypes instrumentType, int version, IMercuryProcedure procedure, BinaryReader reader, string fileName)
        {
            // Repeats the caller's version check so that this method never reads a newer layout.
            if (version > 4)
            {
                return;
            }

            bool success = false;
            string procedureName = String.Empty;

            var procedureType = (MercuryProcedureType)reader.ReadInt32();
            if (version >= 2)
            {
                procedureName = reader.ReadString();
            }

            if (version >= 3)
            {
                // Overwrites the instrumentType parameter so that the lookup and the later
                // conversion use the type stored in the file.
                instrumentType = (MercuryInstrumentTypes)reader.ReadInt32();

                procedure = GetProcedureForDeserializingProcedureFile(instrumentType, MercuryInstrumentModels.Unknown, version);
                if (procedure == null)
                {
                    NotificationService.LogErrorMessage(1181, string.Format(Resources.FailedToLoadInstrumentProcedure, InstrumentService.GetLocalizedInstrumentType(instrumentType)));
                    return;
                }
            }

            if (version < 4)
            {
                // The int32 length is read first and that many bytes follow; for example, a length
                // of 120 consumes the next 120 bytes. Decoding uses the application's protocol
                // version, not the instrument's.
                success = InstrumentItemBase.FromBinary(procedure, reader.ReadBytes(reader.ReadInt32()).ToList(), this.ApplicationService.ApplicationInstrumentProtocolVersion, out var exception);
                if (exception != null)
                {
                    // The exception is logged, but success still comes from the return value of
                    // FromBinary.
                    NotificationService.LogErrorMessage(1181, string.Format(Resources.FailedToLoadProcedureMercury, fileName, exception.Message), true, exception);
                }
            }

            // Only the version 4 route passes the procedure through
            // ConvertProcedureFileProcedureToInstrumentProcedure.
            if (version == 4)
            {
                MercuryInstrumentItemBinaryReader.ReadFromBinary(procedure, reader);
                procedure = ConvertProcedureFileProcedureToInstrumentProcedure(instrumentType, procedure, version);
                success = true;
            }

            // Current keeps its previous content unless one of the routes above reported success.
            if (success)
            {
                ITest theFileTest = (ITest)Current.Clone();

                theFileTest.FromInstrument(procedure);
                theFileTest = UpdateImportedTest(theFileTest);

                Current.TestType = procedureType;
                Current.ProcedureName = procedureName;
                Current.Procedure = (Procedure)theFileTest.Procedure.Clone();
                theFileTest.Dispose();
            }
        }

        private void ReadProcedureFileV5OrHigher(int version, BinaryReader reader)
        {
            this.ReadProcedureFileV5OrHigherEx(version, reader);
        }

        /// <summary>
        /// Reads, in order, the instrument type int32, the model int32 (version 6 only), the binary
        /// procedure item and then the legacy test section; this must stay in step with the order
        /// of the writes in SaveProcedure.
        /// </summary>
        private void ReadProcedureFileV5OrHigherEx(int version, BinaryReader reader)
        {
            if (version < 5)
            {
                return;
            }

            MercuryInstrumentModels model = MercuryInstrumentModels.Unknown;

            MercuryInstrumentTypes instrumentType = (MercuryInstrumentTypes)reader.ReadInt32();
            if (version > 5)
            {
                model = (MercuryInstrumentModels)reader.ReadInt32();
            }

            IMercuryProcedure procedure = GetProcedureForDeserializingProcedureFile(instrumentType, model, version);
            if (procedure == null)
            {
                // The model's localized name is used when the file stored one, and the instrument
                // type's name otherwise.
                NotificationService.LogErrorMessage(1181, string.Format(Resources.FailedToLoadInstrumentProcedure, (model != MercuryInstrumentModels.Unknown) ? InstrumentService.GetLocalizedInstrumentTypeFromModel(model) : InstrumentService.GetLocalizedInstrumentType(instrumentType)));
                PyNotify.PostErrorAbort(PyNotifyId.FormatError);
                return;
            }

            MercuryInstrumentItemBinaryReader.ReadFromBinary(procedure, reader);

            procedure = ConvertProcedureFileProcedureToInstrumentProcedure(instrumentType, procedure, version);

            // A fresh test receives the procedure and the trailing legacy section, and Current
            // takes its settings through FromLoadProcedure before the procedure itself is
            // imported.
            ITest procedureNew = this.CreateTest();
            procedureNew.FromInstrument(procedure);
            ((ILegacyFormatReadable)procedureNew).Read(reader, null, null);

            Current.FromLoadProcedure(procedureNew);

            // The procedure is imported again on a clone of the updated Current, so
            // UpdateImportedTest sees Current's settings, and only its procedure is copied back.
            var theFileTest1 = (ITest) Current.Clone();
            theFileTest1.FromInstrument(procedure);

            var theFileTest = UpdateImportedTest(theFileTest1);

            Current.Procedure = (Procedure)theFileTest.Procedure.Clone();

            // Validation runs after the procedure has been replaced, so it checks the loaded
            // procedure.
            Current.ValidateTest();

            Current.ProcedureName = theFileTest.ProcedureName;

            Console.WriteLine(Current.ProcedureName);

            // Both temporary tests are disposed after their data has been cloned into Current.
            procedureNew.Dispose();
            theFileTest.Dispose();
        }

        /// <summary>
        /// By default the procedure is returned unchanged; derived services can override this to
        /// turn a file procedure into one their instrument accepts.
        /// </summary>
        protected virtual IMercuryProcedure ConvertProcedureFileProcedureToInstrumentProcedure(
            MercuryInstrumentTypes instrumentType,
            IMercuryProcedure procedure,
            int version)
        {
            return procedure;
        }

        /// <summary>
        /// Returns null whenever the file's instrument type differs from the connected one, and
        /// callers treat null as a load failure. Otherwise it returns a UserDefined procedure from
        /// the instrument service. The model and version are not used here.
        /// </summary>
        protected virtual IMercuryProcedure GetProcedureForDeserializingProcedureFile(
            MercuryInstrumentTypes instrumentType,
            MercuryInstrumentModels model,
            int version)
        {
            if (instrumentType != _instrumentService.GetInstrumentType)
            {
                return null;
            }

            return _instrumentService.GetProcedureOfType(MercuryProcedureType.UserDefined, 0.0f, 0.0f);
        }

        /// <summary>
        /// Compares the leading bytes with VersionedStringBytes; on a match the next int32 is the
        /// version. Otherwise it rewinds and reads a length-prefixed string, and a string
        /// containing "xml" means an XML file.
        /// </summary>
        private int ReadProcedureFileVersion(BinaryReader reader)
        {
            try
            {
                if (reader.ReadBytes(VersionedStringBytes.Length).SequenceEqual(VersionedStringBytes))
                {
                    return reader.ReadInt32();
                }

                reader.BaseStream.Position = 0;

                if (reader.ReadString().Contains("xml"))
                {
                    return -2; // to know that the file is an XML and not to read it as the old Binary file
                }
            }
            catch
            {
                // Any read error, for example a file shorter than the marker, is treated like XML
                // so that the file is not parsed as legacy binary.
                return -2;
            }

            // Rewinds so that a legacy file is read from its first byte.
            reader.BaseStream.Position = 0;
            return -1;
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The header is written as marker string,
        /// version 6, instrument type and model, followed by the binary procedure and then the
        /// legacy test section.
        /// </summary>
        public void SaveProcedure(string filename)
        {
            try
            {

                using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    // leaveOpen is true, so the stream is closed by the outer using and not by the
                    // writer.
                    using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs, new System.Text.UTF8Encoding(), true))
                    {
                        using (LegacyTriFileFormatWriter triFileWriter = new LegacyTriFileFormatWriter(bw, true))
                        {
                            bw.Write("VERSIONED");
                            bw.Write(6);
                            bw.Write((int)InstrumentService.GetInstrumentType); //for version 3
                            bw.Write((int)InstrumentService.Cortex.Model); //for version 6

                            MercuryInstrumentItemBinaryWriter.WriteToBinary(Current.ToInstrument(true), bw);
                            ((IWritable)Current).Write(triFileWriter, null, null, null);
                        }
                    }
                }
                NotificationService.LogInfoMessage(1012, string.Format(Resources.NotifySavedProcedureFileSuccessfully, filename));
            }
            catch (Exception ex)
            {
                NotificationService.LogErrorMessage(1182, string.Format(Resources.FailedToSaveProcedureMercury, filename, ex.Message));
            }

            // Runs after both a successful and a failed save.
            NotifyFirstScheduledIfPresent();
        }
        #region TestTemplatesAndManagement

        public event EventHandler CurrentTestTypeChanged;

        /// <summary>
        /// Returns null when there is no running test or procedure, like CurrentSegmentCollection.
        /// </summary>
        public virtual ObservableCollection<ISegment> RunningSegmentCollection
        {
            get
            {
                if (Running == null || Running.Procedure == null)
                {
                    return null;
                }

                return Running.Procedure.Segments;
            }
        }

        public bool IsEditingRunningSegments
        {
            get => _isEditingRunningSegments;
            private set
            {
                // This setter needs the instrument service even when it only clears the flag.
                if (_instrumentService == null)
                {
                    throw new NullReferenceException();
                }
                // Leaving running-segment edit mode while disconnected shows a warning, but the
                // flag is still cleared.
                if (_isEditingRunningSegments && !value && !_instrumentService.IsConnected)
                {
                    CalroVex.Utils.TAMessageBox.Show("Instrument Not Connected!  Please Connect!", "Not Connected",
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
                // Entering running-segment edit mode cancels an ongoing design-segment edit.
                if (value && IsEditingSegments)
                {
                    CancelEdit(SegmentCollection.EditableSegments);
                }


                _isEditingRunningSegments = value;
                RaisePropertyChanged(nameof(IsEditingRunningSegments));
            }
        }

        public ITest Running
        {
            get => _running;
            private set
            {
                // Running-test segment edits are cancelled on every assignment, even when the same
                // test is assigned again.
                CancelEdit(SegmentCollection.Running_Test);
                RaisePropertyChanged(value, ref _running, () => Running);
                RaisePropertyChanged(nameof(RunningSegmentCollection));
            }
        }

        public ITest NextScheduled(ITest test)
        {
            // Skips the list up to and including the given test and returns the first Scheduled
            // test after it; it returns null if the test is not in the list or no Scheduled test
            // follows.
            return _tests.SkipWhile(t => t != test).Skip(1).FirstOrDefault(t => t.Status == MercuryTestStatus.Scheduled);
        }

        public ITest FirstScheduled => _tests.FirstOrDefault(test => test.Status == MercuryTestStatus.Scheduled);

        /// <summary>
        /// GetListFilteredTests puts Running tests first, so this returns a running test before any
        /// scheduled one.
        /// </summary>
        public ITest FirstTestInRunningQueue => this.GetListFilteredTests(MercuryCommonTestService.Model.Enums.FilterType.Scheduled).FirstOrDefault();

        public bool HasScheduled => FirstScheduled != null;

        public bool HasDesigned => _tests.FirstOrDefault(test => test.Status == MercuryTestStatus.Design) != null;

        public MercuryCommonTestService.Model.Enums.FilterType FilterType
        {
            set
            {
                // The value and the trace are recorded before the early returns, so _filterType
                // always changes, while selection changes and notification only happen when the
                // filter delegate actually changes.
                _filterType = value;

                Trace.WriteLine("TestService filter type changed to " + value.ToString());

                if (value == MercuryCommonTestService.Model.Enums.FilterType.All && Filter == null)
                {
                    return;
                }
                if (value == MercuryCommonTestService.Model.Enums.FilterType.Incomplete && Filter == (FilterDelegate)IncompleteFilter)
                {
                    return;
                }
                if (value == MercuryCommonTestService.Model.Enums.FilterType.Scheduled && Filter == (FilterDelegate)ScheduledFilter)
                {
                    return;
                }
                if (value == MercuryCommonTestService.Model.Enums.FilterType.Design && Filter == (FilterDelegate)DesignFilter)
                {
                    return;
                }

                // Runs before the delegate is swapped so that hidden selections do not survive the
                // filter change.
                UnselectAllUnfiltered();

                switch (value)
                {
                    case MercuryCommonTestService.Model.Enums.FilterType.Incomplete:
                        Filter = IncompleteFilter;
                        break;
                    case MercuryCommonTestService.Model.Enums.FilterType.Scheduled:
                        Filter = ScheduledFilter;
                        break;
                    case MercuryCommonTestService.Model.Enums.FilterType.Design:
                        Filter = DesignFilter;
                        break;
                    // All and any other value remove the filter.
                    default:
                        Filter = null;
                        break;
                }

                Trace.WriteLine("TestService Filter changed to " + Filter);
                RaisePropertyChanged(nameof(FilterType));
            }

            get => _filterType;
        }

        public List<ITest> GetListFilteredTests(MercuryCommonTestService.Model.Enums.FilterType filterType)
        {
            var list = new List<ITest>();

            // For Scheduled, Running tests come first and then tests whose status name equals the
            // filter name; for example, [Scheduled A, Running B, Scheduled C] gives [B, A, C].
            if (filterType == MercuryCommonTestService.Model.Enums.FilterType.Scheduled)
            {
                var s = _tests.Where(x => x.Status == MercuryTestStatus.Running);
                list.AddRange(s);
            }
            list.AddRange(_tests.Where(i => i.Status.ToString() == filterType.ToString())
                .ToList<ITest>());

            return list;
        }

        public string RemainingRunningQueueTime
        {
            get
            {
                TimeSpan tQueue = GetRemainingTime(MercuryCommonTestService.Model.Enums.FilterType.Scheduled);

                // Hours come from the floored TotalHours so they do not wrap at a day: 1 day 2 h 3
                // min 4 s formats as "26:03:04".
                return $"{Math.Floor(tQueue.TotalHours):00}:{tQueue.Minutes:00}:{ tQueue.Seconds:00}";
            }
        }

        public string RemainingDesignQueueTime
        {
            get
            {
                TimeSpan tQueue = GetRemainingTime(MercuryCommonTestService.Model.Enums.FilterType.Design);

                return $"{Math.Floor(tQueue.TotalHours):00}:{tQueue.Minutes:00}:{ tQueue.Seconds:00}";
            }
        }
        #endregion

        public CalroVex.MercuryCommonSignalsService.ISignalsService SignalService
        {
            get { return _signalService; }
            set
            {
                _signalService = value;
                RaisePropertyChanged("SignalService");
            }
        }

        public void OnDelete(MercuryCommonTestService.Model.Enums.FilterType filterType)
        {
            // The filterType argument is not used; the call goes to another OnDelete overload with
            // null.
            OnDelete(null);
        }

        public bool CanAppend(MercuryCommonTestService.Model.Enums.FilterType filterType)
        {
            // Appending is refused while the Incomplete filter is active, whatever the argument;
            // otherwise at least one test must be in the requested list.
            if (this.FilterType == MercuryCommonTestService.Model.Enums.FilterType.Incomplete)
            {
                return false;
            }
            return GetListFilteredTests(filterType).Count != 0;
        }

        public void Append(MercuryCommonTestService.Model.Enums.FilterType filterType)
        {
            var list = GetListFilteredTests(filterType);

            if (list.Count == 0)
                return;

            // Selected tests are cloned in _tests order, and each clone gets a new id from the
            // shared counter and is unselected.
            var selected = new List<ITest>(_tests.Where(x => x.IsSelected));
            var newSelectedList = new List<ITest>();
            foreach (var test in selected)
            {
                var test2 = (ITest)test.Clone();
                // AutoCalibrationGuid is explicitly copied onto clones of Autocal tests.
                if (test.TestType == MercuryProcedureType.Autocal)
                {
                    test2.AutoCalibrationGuid = test.AutoCalibrationGuid;
                }

                test2.Id = _testId++;

                test2.IsSelected = false;
                if (test2.Status == MercuryTestStatus.Running)
                {
                    // A running test's clone takes the status with the same name as filterType, so
                    // for Scheduled it is queued again as Scheduled.
                    test2.Status = (MercuryTestStatus)Enum.Parse(typeof(MercuryTestStatus), filterType.ToString());
                }

                list = GetListFilteredTests(filterType);

            if (InstrumentService.AutoSampler != null && _instrumentService.AutoSampler.IsAvailable && _applicationService.PluginDelegate.Model != InstrumentModels.MercuryDSCPlus)
            {
                // The pan number follows the last pan in the filtered list and wraps after
                // PanNumberMax: last pan 5 gives 6 (when PanNumberMax is above 5), and last pan
                // PanNumberMax gives 1.
                test2.SamplePanNumber = (list.Last().SamplePanNumber % PanNumberMax) + 1;
            }

            this.UpdateSampleInfoFromAppend(filterType, test2);
            test2.UpdateTestToCurrentParameters();
            newSelectedList.Add(test2);
            }


            // The clones are added only after the loop, then the last test in the refreshed
            // filtered list is selected.
            UnselectAll();
            this.BaseAddTest(newSelectedList);
            list = GetListFilteredTests(filterType);
            list.Last().IsSelected = true;

        }

        /// <summary>
        /// By default the appended copy's sample and pan masses are cleared; derived services can
        /// override this.
        /// </summary>
        protected virtual void UpdateSampleInfoFromAppend(MercuryCommonTestService.Model.Enums.FilterType filterType, ITest clone)
        {
            clone.SamplePan.SampleMass.DoubleValue = 0.0;
            clone.SamplePan.PanMass.DoubleValue = 0.0;
        }

        #region Implementation of IRequestHandler

        /// <summary>
        /// The argument is not used; appending uses the current FilterType.
        /// </summary>
        private void OnAppend(object arg)
        {
            NotificationService.LogDebugMessage("TS: Test Service Asked to Append Selected");
            Append(this.FilterType);
        }


        /// <summary>
        /// Same rule as the typed overload, applied to the current FilterType.
        /// </summary>
        public bool CanAppend(object arg)
        {
            if (this.FilterType == MercuryCommonTestService.Model.Enums.FilterType.Incomplete)
            {
                return false;
            }
            return GetListFilteredTests(this.FilterType).Count != 0;
        }

        #endregion

    }
}
