/*
 * Abstract base for calibration services. It tracks calibration summaries, the default and user
 * calibration sets kept as files on the instrument, and the commands that run, queue or schedule
 * calibration tests. Calibration sets are written to binary and sent through Cortex. When they are
 * read back, any set that names a calibration missing from AllCalibrations is dropped or rebuilt,
 * and the result is written back. Derived classes supply the tests, input checks and last-used
 * persistence, which the command handlers call in the order gather, save last used, check inputs,
 * then queue. Cortex property changes recompute which summaries are applied, and external requests
 * run their work through App.InvokeForUI.
 */
using RequestCenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using ICommand = System.Windows.Input.ICommand;
using CalroVex.Common.General;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService.Enums;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// Derived classes must implement test gathering, input checks, last-used loading and saving,
    /// validation and per-type selection; this class drives them from commands, tab changes and
    /// requests.
    /// </summary>
    public abstract class CalibrationService : SelfService<ICalibrationService>, ICalibrationService
    {
        public string LastUsedFilePath { get; set; }
        public ICalibrationServiceTriosPluginDelegate TriosPluginDelegate { get; set; }
        /// <summary>
        /// The constructor subscribes to PropertyChanged on the instance assigned at construction;
        /// assigning another instance later only raises this notification.
        /// </summary>
        public ITestService TestService
        {
            get { return _testService; }
            set
            {
                _testService = value;
                RaisePropertyChanged("TestService");
            }
        }
        public IMercuryInstrument Instrument
        {
            get { return _instrument; }
            set
            {
                _instrument = value;
                RaisePropertyChanged("Instrument");
            }
        }
        /// <summary>
        /// All four commands are created in the constructor; only RunAll has a can-execute
        /// predicate, which is re-evaluated when Cortex busy state or Instrument.CanRun changes.
        /// </summary>
        public ICommand RunAll { get; set; }
        public ICommand QueueAll { get; set; }
        public ICommand SchedAll { get; set; }
        public ICommand ClearLastUsedCalFile { get; set; }

        protected readonly ISchedulingService SchedulingService;
        protected readonly IUnitsService UnitsService;
        /// <summary>
        /// Set to true only while the "OnQueueAllCommand" request runs, so CheckForInputs is asked
        /// to be silent and the confirmation dialog is skipped.
        /// </summary>
        protected bool _silentQueueAll = false;
        protected readonly IExecutionService ExecutionService;
        /// <summary>
        /// Called on the first entry into a setup-type tab, by the "LoadLastUsedTests" request, and
        /// at the start of SelectCalibrationTypes.
        /// </summary>
        public abstract void LoadLastUsedTests();
        public abstract List<ITest> GatherTests();
        protected abstract void ValidateAllTests();
        /// <summary>
        /// The setter has no equality check, so every assignment raises both notifications and
        /// re-prunes the user sets, even when the same list is assigned again.
        /// </summary>
        public List<ICalibrationSummaryBase> AllCalibrations
        {
            get { return _allCalibrations; }
            set
            {
                _allCalibrations = value;
                RaisePropertyChanged("AllCalibrations");
                RaisePropertyChanged("DefaultCalibrations");

                // UpdateUserSets matches against AllCalibrations, so it must run after the backing
                // field is replaced.
                UpdateUserSets();
                NotificationService.LogDebugMessage("All Calibrations List Changed");
            }
        }
        /// <summary>
        /// Removes every user set that references at least one (type, GUID) pair not found in
        /// AllCalibrations. It iterates the original list while removing from a copy, which avoids
        /// changing a list during enumeration. Example: a set holding {Tzero: g1, CellConstant: g2}
        /// when only g1 is present is removed. The first missing pair is enough, hence the break.
        /// </summary>
        private void UpdateUserSets()
        {
            List<ICalSet> newUser = new List<ICalSet>(UserCalibrationSets);
            foreach (ICalSet set in UserCalibrationSets)
            {
                foreach (var cal in set.Calibrations.Where(cal => !AllCalibrations.Any(x => x.InstrumentResponse.GUID == cal.Value && x.InstrumentResponse.CalibrationType == cal.Key)))
                {
                    newUser.Remove(set);
                    break;
                }
            }
            // Always a new list reference, so the setter raises UserCalibrationSets and
            // AvailableCalSets even when nothing was removed.
            UserCalibrationSets = newUser;
        }
        /// <summary>
        /// Assigning the current tab does nothing. The first entry into any of the five setup-type
        /// tabs triggers a one-time LoadLastUsedTests. The flag is cleared before the connection
        /// check, so a first entry while disconnected uses up that one load.
        /// </summary>
        public SelectedCalibrationTab SelectedCalTab
        {
            get { return _selectedCalTab; }
            set
            {
                if (_selectedCalTab == value)
                {
                    return;
                }
                _selectedCalTab = value;
                if (value == SelectedCalibrationTab.Setup || value == SelectedCalibrationTab.Tzero || value == SelectedCalibrationTab.Temperature || value == SelectedCalibrationTab.HeatCapacity || value == SelectedCalibrationTab.CellConstant)
                {
                    if (_firstEntryCalSetup)
                    {
                        _firstEntryCalSetup = false;
                        if (!_instrument.IsConnected)
                        {
                            RaisePropertyChanged("SelectedCalTab");
                            return;
                        }
                        // A failed load is only logged, leaving whatever tests the derived class
                        // already holds, and the tab change still completes.
                        try
                        {
                            LoadLastUsedTests();
                        }
                        catch (Exception e)
                        {
                            NotificationService.LogDebugMessage("Could not load last used calibration file due to exception, defaulting to new experiments: " + e);
                        }
                    }
                }
                RaisePropertyChanged("SelectedCalTab");
            }
        }
        /// <summary>
        /// Lazily falls back to ApplicationService.DefaultSavePath on first read; assigning null
        /// makes the next read take the default again.
        /// </summary>
        public string FileDirectory
        {
            get { return _fileDirectory ?? (_fileDirectory = ApplicationService.DefaultSavePath); }
            set
            {
                _fileDirectory = value;
                RaisePropertyChanged("FileDirectory");
            }
        }
        /// <summary>
        /// Builds a Default-type set from summaries whose IsApplied is true, keyed by calibration
        /// type. The first applied summary of a type wins and later ones are logged and skipped.
        /// Example: applied Tzero g1, Tzero g2 and CellConstant g3 give {Tzero: g1, CellConstant:
        /// g3}.
        /// </summary>
        protected virtual ICalSet CreateDefaultsFromApplied()
        {
            CalSet set = new CalSet(CalSetType.Default, Resources.DefaultFileName);
            foreach (var calSummary in AllCalibrations.Where(x => x.IsApplied == true).ToList())
            {
                if (set.Calibrations.ContainsKey(calSummary.InstrumentResponse.CalibrationType))
                {
                    NotificationService.LogDebugMessage("Found duplicate applied cal types when creating defaults from applied: " + calSummary.InstrumentResponse.CalibrationType + ", " + calSummary.InstrumentResponse.GUID);
                    continue;
                }
                set.Calibrations.Add(calSummary.InstrumentResponse.CalibrationType, calSummary.InstrumentResponse.GUID);
            }
            return set;
        }
        /// <summary>
        /// DefaultCalibrations and AvailableCalSets are derived from this set, so they are notified
        /// as well; assigning the same reference raises nothing.
        /// </summary>
        public ICalSet DefaultCalibrationSet
        {
            get { return _defaultCalibrationSet; }
            set
            {
                if (_defaultCalibrationSet == value)
                {
                    return;
                }
                _defaultCalibrationSet = value;
                RaisePropertyChanged("DefaultCalibrationSet");
                RaisePropertyChanged("DefaultCalibrations");
                RaisePropertyChanged("AvailableCalSets");
            }
        }

        /// <summary>
        /// Returns clones of the AllCalibrations summaries that match each (type, GUID) pair of the
        /// set, in the set's enumeration order. Pairs with no match are skipped silently, and a
        /// null set yields an empty list. The Any check ensures FirstOrDefault never returns null
        /// before Clone is called.
        /// </summary>
        public List<ICalibrationSummaryBase> GetCalSummariesFromCalSet(ICalSet set)
        {
            List<ICalibrationSummaryBase> summaries = new List<ICalibrationSummaryBase>();
            if (set == null)
            {
                return summaries;
            }
            foreach (KeyValuePair<CalibrationTypes, Guid> calGuidType in set.Calibrations)
            {
                if (AllCalibrations.Any(x => x.InstrumentResponse.GUID == calGuidType.Value && x.InstrumentResponse.CalibrationType == calGuidType.Key))
                {
                    //clone so our changes to the calibrations in the list don't change what is stored in the cal sets themselves.
                    summaries.Add((ICalibrationSummaryBase)AllCalibrations.FirstOrDefault(x => x.InstrumentResponse.GUID == calGuidType.Value && x.InstrumentResponse.CalibrationType == calGuidType.Key).Clone());
                }
            }
            return summaries;
        }

        /// <summary>
        /// AvailableCalSets is computed from this list, so it is notified too; assigning the same
        /// reference raises nothing.
        /// </summary>
        public List<ICalSet> UserCalibrationSets
        {
            get { return _userSets; }
            set
            {
                if (_userSets == value)
                {
                    return;
                }
                _userSets = value;
                RaisePropertyChanged("UserCalibrationSets");
                RaisePropertyChanged("AvailableCalSets");
            }
        }
        /// <summary>
        /// Reads the default or user file from the instrument, then parses it. If either step
        /// fails, the default case rebuilds the default set from applied calibrations and still
        /// returns true without writing it. A failed user-file load returns false and leaves the
        /// current user sets in place.
        /// </summary>
        public bool LoadCalibrationSetFile(CalSetType type)
        {
            MercuryFile file = new MercuryFile(Instrument, type == CalSetType.Default ? MercuryKnownFileType.DefaultCalSet : MercuryKnownFileType.UserCalSet);

            //if we failed to read the file
            if (!Instrument.Cortex.ReadFile(file) || !ReadCalSetFile(file))
            {
                //if we failed and were trying to read the default file
                if (file.FileType == MercuryKnownFileType.DefaultCalSet)
                {
                    DefaultCalibrationSet = CreateDefaultsFromApplied();//update the set to the current cals.
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the default set from what is applied now and, through AddCalibrationSet, writes
        /// it to the instrument.
        /// </summary>
        public void UpdateDefaultSet()
        {
            AddCalibrationSet(CreateDefaultsFromApplied());
        }

        /// <summary>
        /// Maps the file type to the list to write; the user file gets every user set, and any
        /// other file type returns false.
        /// </summary>
        private bool SaveCalibrationSet(MercuryKnownFileType fileType)
        {
            if (fileType == MercuryKnownFileType.UserCalSet)
            {
                return WriteCalSetsToInstrument(UserCalibrationSets);
            }
            if (fileType == MercuryKnownFileType.DefaultCalSet)
            {
                return WriteCalSetsToInstrument(new List<ICalSet>(){DefaultCalibrationSet});
            }
            return false;
        }

        /// <summary>
        /// A Default-type set replaces the current default and only the default file is written.
        /// Any other set is appended to a new copy of the list, so the setter sees a new reference
        /// and notifies, and the whole user list is rewritten. Duplicates are not checked, and the
        /// write result is discarded.
        /// </summary>
        public void AddCalibrationSet(ICalSet set)
        {
            if (set.Type == CalSetType.Default)
            {
                DefaultCalibrationSet = set;
                SaveCalibrationSet(MercuryKnownFileType.DefaultCalSet);
                return;
            }
            List<ICalSet> userCalibrationSets = new List<ICalSet>(UserCalibrationSets) { set };
            UserCalibrationSets = userCalibrationSets;
            SaveCalibrationSet(MercuryKnownFileType.UserCalSet);
        }

        /// <summary>
        /// File layout: a default file holds exactly one serialized set with no count. A user file
        /// holds an Int32 count followed by that many sets. A one-element list whose set is
        /// Default-type goes to the default file; anything else goes to the user file, so an empty
        /// user list writes only a count of 0 (4 bytes). Any exception returns false.
        /// </summary>
        private bool WriteCalSetsToInstrument(List<ICalSet> sets)
        {
            try
            {
                CalSetType mode;
                using (MemoryStream stream = new MemoryStream())
                {
                    BinaryWriter writer = new BinaryWriter(stream);
                    Object args = new Object();
                    if (sets.Count == 1 && sets[0].Type == CalSetType.Default)
                    {
                        mode = CalSetType.Default;
                        sets[0].FastWrite(writer, args);
                    }
                    else
                    {
                        mode = CalSetType.User;
                        writer.Write(sets.Count);
                        foreach (ICalSet set in sets)
                        {
                            set.FastWrite(writer, args);
                        }
                    }

                    MercuryFile file = new MercuryFile(mode == CalSetType.User ? MercuryKnownFileType.UserCalSet : MercuryKnownFileType.DefaultCalSet);
                    // The whole serialized buffer becomes the file payload before the write is
                    // attempted.
                    file.Data.AddRange(stream.ToArray());
                    if (!Instrument.Cortex.WriteFile(file))
                    {
                        NotificationService.LogDebugMessage("Failed Writing the Cal Set file: " + mode);
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Parses a file read from the instrument. Anything under 4 bytes is rejected, since even
        /// an empty user file carries a 4-byte count. A default file is replaced by the
        /// applied-derived set when any of its calibrations is missing. User sets referencing
        /// missing calibrations are dropped. Deserialization exceptions are logged and return
        /// false. If anything changed, the corrected data is written back and that write decides
        /// the result.
        /// </summary>
        private bool ReadCalSetFile(IMercuryFile file)
        {
            MemoryStream stream = null;
            bool didChange = false;
            try
            {
                stream = new MemoryStream(file.Data.ToArray());
                BinaryReader reader = new BinaryReader(stream);
                if (reader.BaseStream.Length < 4) //error, the file should be 4 bytes minimum
                {
                    return false;
                }
                if (file.FileType == MercuryKnownFileType.DefaultCalSet)
                {
                    CalSet cal = new CalSet(reader);
                    // The setter fires its notifications here, before the name is overwritten on
                    // the next line.
                    DefaultCalibrationSet = cal;
                    DefaultCalibrationSet.Name = Resources.DefaultFileName;

                    //if there are calibrations in the default cal set that do not match the current AllCalibrations then just replace the default cals set with what is currently applied
                    if (cal.Calibrations.Where(cal2 => !AllCalibrations.Any(x => x.InstrumentResponse.GUID == cal2.Value && x.InstrumentResponse.CalibrationType == cal2.Key)).Any())
                    {
                        DefaultCalibrationSet = CreateDefaultsFromApplied();
                        didChange = true;
                    }
                }
                else
                {
                    // The count comes from the file; a bad count makes CalSet construction throw,
                    // and the catch returns false.
                    int count = reader.ReadInt32();
                    List<ICalSet> list = new List<ICalSet>();
                    for (int i = 0; i < count; i++)
                    {
                        CalSet set = new CalSet(reader);
                        list.Add(set);
                    }
                    // Sets are removed from a copy so the loop over the freshly read list is not
                    // disturbed.
                    List<ICalSet> updateList = new List<ICalSet>(list);
                    foreach (ICalSet set in list)
                    {
                        foreach (var cal in set.Calibrations.Where(cal => !AllCalibrations.Any(x => x.InstrumentResponse.GUID == cal.Value && x.InstrumentResponse.CalibrationType == cal.Key)))
                        {
                            updateList.Remove(set);
                            didChange = true;
                            break;
                        }
                    }
                    UserCalibrationSets = updateList;
                }
            }
            catch (Exception)
            {
                NotificationService.LogDebugMessage("Failed to deserialize cal set file: " + file.FileType);
                return false;
            }
            finally
            {
                // Runs on every path, including the early false returns inside the try.
                if (stream != null)
                {
                    stream.Close();
                }
            }
            //if either of the cal set files had changes (see above), then we need to write them back ot the instrument
            if (didChange)
            {
                // The write-back happens after the stream is closed, and its success becomes this
                // method's result.
                return SaveCalibrationSet(file.FileType);
            }
            return true;
        }
        public List<ICalibrationSummaryBase> SelectedCalibrations
        {
            get { return _selectedCalibrations; }
            set
            {
                _selectedCalibrations = value;
                RaisePropertyChanged("SelectedCalibrations");
            }
        }
        public List<ICalSet> AvailableCalSets
        {
            // Built fresh on every read: the default set first, followed by the user sets, which
            // is why both setters raise AvailableCalSets.
            get { var set = new List<ICalSet>(); set.Add(DefaultCalibrationSet); set.AddRange(UserCalibrationSets); return set; }
        }
        public List<CalibrationTypes> SupportedCalibrationTypes
        {
            // Returns a new empty list on every call in this class.
            get { return new List<CalibrationTypes>(); }
        }

        protected INotificationService NotificationService;
        protected IApplicationService ApplicationService;

        /// <summary>
        /// One-shot flag for the first entry into a setup-type tab; it is never set back to true
        /// here.
        /// </summary>
        private bool _firstEntryCalSetup = true;
        private IMercuryInstrument _instrument;
        private List<ICalibrationSummaryBase> _allCalibrations;
        /// <summary>
        /// Instrument and TestService are assigned before the event subscriptions that use them.
        /// The other services are resolved from the container, and the commands exist before any
        /// handler can call AssertCanExecuteChanges.
        /// </summary>
        public CalibrationService(IMercuryInstrument instrumentService, ITestService testService, IExecutionService executionService)
        {
            Instrument = instrumentService;
            TestService = testService;
            ExecutionService = executionService;
            RunAll = new StrongDelegateCommand<object>(OnRunAllCommand, CanRunAllCommand);
            SchedAll = new StrongDelegateCommand<object>(OnSchedAllCommand);
            QueueAll = new StrongDelegateCommand<object>(OnQueueAllCommand);
            ClearLastUsedCalFile = new StrongDelegateCommand<object>(OnClearLastUsed);
            UnitsService = Resolve<IUnitsService>();
            NotificationService = Resolve<INotificationService>();
            ApplicationService = Resolve<IApplicationService>();
            SchedulingService = Resolve<ISchedulingService>();

            TestService.PropertyChanged += (sender, args) =>
            {
                // A change of segment source can affect every test's parameters, so all tests are
                // revalidated through the derived class.
                if (args.PropertyName == "SegmentSource")
                {
                    ValidateAllTests();
                }
            };
            Instrument.Cortex.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "InstrumentIsBusy")
                {
                    AssertCanExecuteChanges();
                }
                // Every Cortex property change is forwarded, not only InstrumentIsBusy;
                // CortexPropertyChanged does its own filtering.
                CortexPropertyChanged(sender, args);
            };
            Instrument.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "CanRun")
                {
                    AssertCanExecuteChanges();
                }
            };
        }

        /// <summary>
        /// A null list is ignored; otherwise ValidateTest is called on each test in order.
        /// </summary>
        protected void ValidateListTests(List<ITest> tests)
        {
            if (tests == null)
            {
                return;
            }
            foreach (ITest test in tests)
            {
                test.ValidateTest();
            }
        }
        /// <summary>
        /// Handles only requests whose Facility is "CalibrationService", and runs the command
        /// through App.InvokeForUI. Because handled is set inside the delegate, the returned value
        /// reflects the command only if the delegate has run by the time InvokeForUI returns.
        /// Unknown commands leave it false.
        /// </summary>
        public bool HandleRequestInvoke(IRequest request)
        {
            bool handled = false;
            if (!request.Facility.Equals("CalibrationService"))
            {
                return false;
            }
            App.InvokeForUI(new NoArgumentDelgate(() =>
            {
                switch (request.Command)
                {
                    case "BREAK":
                        handled = true;
                        return;
                    case "SelectTab":
                        // Unlisted tab names change nothing but the request is still reported as
                        // handled.
                        switch (request.Info["Tab"])
                        {
                            case "Data":
                                SelectedCalTab = SelectedCalibrationTab.Data;
                                break;
                            case "Compliance":
                                SelectedCalTab = SelectedCalibrationTab.Compliance;
                                break;
                            case "Force":
                                SelectedCalTab = SelectedCalibrationTab.Force;
                                break;
                            case "Manufacturing":
                                SelectedCalTab = SelectedCalibrationTab.Manufacturing;
                                break;
                            case "Setup":
                                SelectedCalTab = SelectedCalibrationTab.Setup;
                                break;
                            case "Weight":
                                SelectedCalTab = SelectedCalibrationTab.Weight;
                                break;
                        }
                        handled = true;
                        return;
                    case "LoadLastUsedTests":
                        LoadLastUsedTests();
                        handled = true;
                        return;
                    case "OnQueueAllCommand":
                        // The flag makes CheckForInputs silent and suppresses the confirmation
                        // dialog for this call only.
                        _silentQueueAll = true;
                        OnQueueAllCommand(null);
                        _silentQueueAll = false;
                        handled = true;
                        return;
                }
            }));
            return handled;
        }

        public virtual bool HandleRequest(IRequest request)
        {
            return HandleRequestInvoke(request);
        }

        /// <summary>
        /// Only RunAll has a can-execute predicate, so it is the only command re-evaluated.
        /// </summary>
        private void AssertCanExecuteChanges()
        {
            StrongDelegateCommandHelper.ReEvaluateCanExecuteCommand(RunAll, Dispatcher);
        }

        /// <summary>
        /// Each call gives the single test its own new GUID.
        /// </summary>
        protected ITest ApplyGUID(ITest test)
        {
            test.AutoCalibrationGuid = Guid.NewGuid();
            return test;
        }
        /// <summary>
        /// All tests in the list share one new GUID, grouping them. Example: three tests all
        /// receive the same id, and an empty list is returned unchanged.
        /// </summary>
        protected List<ITest> ApplyGUID(List<ITest> tests)
        {
            Guid id = Guid.NewGuid();
            for (int i = 0, n = tests.Count; i < n; i++)
            {
                tests[i].AutoCalibrationGuid = id;
            }
            return tests;
        }
        /// <summary>
        /// GUIDs are applied only when the autosampler is available; otherwise the tests come back
        /// untouched.
        /// </summary>
        protected List<ITest> ApplyGuidIfSequencing(List<ITest> tests)
        {
            if (!Instrument.AutoSampler.IsAvailable)
            {
                return tests;
            }
            return ApplyGUID(tests);
        }
        protected ITest ApplyGuidIfSequencing(ITest test)
        {
            if (!Instrument.AutoSampler.IsAvailable)
            {
                return test;
            }
            return ApplyGUID(test);
        }

        /// <summary>
        /// Writes the instrument-format header and then the test configuration. ReadTestFromStream
        /// reads these parts in the same order, so the two methods must change together.
        /// </summary>
        protected void AddTestToStream(BinaryWriter writer, ITest test)
        {
            //Add the test header
            MercuryInstrumentItemBinaryWriter.WriteToBinary((IInstrumentItemBinaryWritable)test.ToInstrument(true), writer);
            //then add the test config via the custom EAV data format writer
            using (LegacyTriFileFormatWriter customWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                test.Write(customWriter, null);
            }
        }
        /// <summary>
        /// Reads the header into the instrument's NewTest procedure, creates a Loaded test and
        /// marks it Complete, then copies the header and reads the configuration. Signals are
        /// rebuilt as (id, name) pairs from the instrument's own procedure for the test's type, so
        /// names match the connected instrument rather than the stream.
        /// </summary>
        protected ITest ReadTestFromStream(BinaryReader reader)
        {
            IMercuryProcedure proc = Instrument.GetProcedureOfType(MercuryProcedureType.NewTest);
            MercuryInstrumentItemBinaryReader.ReadFromBinary(proc, reader);
            ITest test = TestService.CreateTest(MercuryTestStatus.Loaded);
            test.Status = MercuryTestStatus.Complete;
            test.FromInstrument(proc);
            test.Read(reader, null, null);

            //The test we just loaded will have parameters from the file. We need to update them to what the 
            //instrument sent us with regards to versionCompatibility. This is so that if we open an experiment
            //from the file system, the parameters display correctly for the instrument it is loaded onto.
            test.UpdateTestToCurrentParameters();

            List<KeyValuePair<int, string>> signals = Instrument.GetProcedureOfType(test.TestType).SignalSection
                .Select(signal => new KeyValuePair<int, string>(signal, Instrument.SignalIdToName(signal))).ToList();
            test.Procedure.Signals = signals.ToArray();

            return test;
        }

        /// <summary>
        /// A test is Queued when the instrument is connected and Pending otherwise. Parameters are
        /// refreshed before TestService.Add, and the logged count is the full list length.
        /// </summary>
        protected void SendToRunningQueue(List<ITest> tests)
        {
            //set the tests to 'Queued' state
            foreach (var test in tests)
            {
                test.Status = Instrument.IsConnected ? MercuryTestStatus.Queued : MercuryTestStatus.Pending;
                //update the test to current parameters before adding to the running queue so the right device state will be saved for it.
                test.UpdateTestToCurrentParameters();
                TestService.Add(test);
                //tests added to the running queue sshould always be selected so their status gets updated, and the app knows to export their data
                test.IsSelected = true;
            }

            NotificationService.LogInfoMessage(2021, string.Format(Resources.ExperimentsSentToRunningQueue, tests.Count));
        }

        /// <summary>
        /// Reacts only to NodeInitialized or to a property named after a CalibrationTypes member,
        /// and does nothing until the node is initialized and AllCalibrations is loaded. A summary
        /// is marked applied when the instrument's calibration of its type has the same GUID.
        /// Example: Cortex Tzero is g1, so summary Tzero g1 is applied, Tzero g0 is not, and a type
        /// absent from Cortex is not.
        /// </summary>
        protected virtual void CortexPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName != "NodeInitialized" && !Enum.IsDefined(typeof(CalibrationTypes), args.PropertyName))
            {
                //ignore non-cal properties from the node
                return;
            }

            if (!Instrument.Cortex.NodeInitialized)
            {
                return;
            }

            if (AllCalibrations==null)
            {
                return;
            }

            // The copy holds the same summary objects, so the IsApplied changes below show through
            // it. Reassigning it at the end gives a new reference that raises notifications and
            // re-prunes user sets.
            List<ICalibrationSummaryBase> allCalibrations = new List<ICalibrationSummaryBase>(AllCalibrations);

            foreach (ICalibrationSummaryBase calibrationSummary in allCalibrations)
            {
                if (_instrument.Cortex.Calibrations.ContainsKey(calibrationSummary.InstrumentResponse.CalibrationType))
                {
                    AllCalibrations[AllCalibrations.IndexOf(calibrationSummary)].IsApplied = _instrument.Cortex.Calibrations[calibrationSummary.InstrumentResponse.CalibrationType].GUID ==
                                                                                             calibrationSummary.InstrumentResponse.GUID;
                }
                else
                {
                    AllCalibrations[AllCalibrations.IndexOf(calibrationSummary)].IsApplied = false;
                }
            }

            AllCalibrations = allCalibrations;
        }

        /// <summary>
        /// RunAll is enabled only when Cortex is not busy and the instrument reports it can run.
        /// </summary>
        private bool CanRunAllCommand(object arg)
        {
            return !Instrument.Cortex.InstrumentIsBusy && Instrument.CanRun;
        }

        /// <summary>
        /// Tests are gathered and saved as last used before the input check, so the selection
        /// persists even when the check fails. The same list is queued, then passed to
        /// ExecutionService.Start, and a started message is shown.
        /// </summary>
        protected virtual void OnRunAllCommand(object arg)
        {
            List<ITest> tests = GatherTests();
            SaveTestsToLastUsedFile();
            if (!CheckForInputs())
            {
                return;
            }

            SendToRunningQueue(tests);

            ExecutionService.Start.Execute(tests);

            TAMessageBox.Show(App.MainForm, Resources.CalibrationStartTitle, Resources.CalitionStartedMessage, MessageBoxIcon.Asterisk);
        }

        public abstract void SaveTestsToLastUsedFile();

        protected abstract bool CheckForInputs(bool silent = false);

        /// <summary>
        /// Saves before gathering, unlike run and queue, and hands the tests to the scheduling
        /// dialog without queuing them.
        /// </summary>
        protected virtual void OnSchedAllCommand(object arg)
        {
            SaveTestsToLastUsedFile();
            List<ITest> tests = GatherTests();
            if (!CheckForInputs())
            {
                return;
            }
            SchedulingService.PopUpAddNewSchedule(tests);
        }

        /// <summary>
        /// Queues without starting execution. The message resource holds two '|'-separated
        /// variants: a count of 1 uses the first, any other count the second. Example: 3 tests
        /// select the second with 3. Answering Yes switches the view to Experiments; silent mode
        /// skips the dialog and the switch.
        /// </summary>
        protected virtual void OnQueueAllCommand(object arg)
        {
            List<ITest> tests = GatherTests();
            SaveTestsToLastUsedFile();
            if (!CheckForInputs(_silentQueueAll))
            {
                return;
            }

            SendToRunningQueue(tests);

            int totalTestsAfterQueueTests = tests.Count;
            string[] textOptions = Resources.CalibrationSentToRunningQueueFormat.Split('|');

            if (!_silentQueueAll)
            {
                if (TAMessageBox.Show(App.MainForm, Resources.CalibrationGeneratedTitle,
                        String.Format(totalTestsAfterQueueTests == 1 ? textOptions[0] : textOptions[1],
                            totalTestsAfterQueueTests), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk,
                        () => { return CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Mercury_MercuryCommonCalibrationService_ModalDialogDefaultResultProvider>().MercuryCommonCalibrationService_CalibrationService_PromptCalibrationGenerated(); }) !=
                    DialogResult.Yes)
                {
                    return;
                }

                //switch the tabs to Experiments.
                ApplicationService.SetTriosViewContext("Experiments");
            }
        }

        /// <summary>
        /// Reloads the last-used tests, selects each requested type through the derived class, and
        /// returns the gathered tests without queuing them; QueueCalibrations queues separately.
        /// </summary>
        public List<ITest> SelectCalibrationTypes(CalibrationTypes[] calibrationTypes)
        {
            LoadLastUsedTests();
            foreach (CalibrationTypes type in calibrationTypes)
            {
                SelectCalibrationType(type);
            }
            return GatherTests();
        }

        public void QueueCalibrations(List<ITest> tests)
        {
            SendToRunningQueue(tests);
        }

        public abstract void SelectCalibrationType(CalibrationTypes calibrationType);

        private void OnClearLastUsed(object obj)
        {
            // Writes a newly constructed AppDefaultValues file with no data added here. The write
            // result is ignored, and listeners are told to reinitialize through a "ReInitialize"
            // property notification.
            MercuryFile tempfile = new MercuryFile(MercuryKnownFileType.AppDefaultValues);
            Instrument.Cortex.WriteFile(tempfile);
            RaisePropertyChanged("ReInitialize");
        }

        /// <summary>
        /// Wraps the request-handling lambda for App.InvokeForUI.
        /// </summary>
        private delegate void NoArgumentDelgate();

        /// <summary>
        /// The default set starts as an empty Default-type set named from resources, so
        /// AvailableCalSets holds at least this entry before any file is read.
        /// </summary>
        private ICalSet _defaultCalibrationSet = new CalSet(CalSetType.Default, Resources.DefaultFileName);
        private List<ICalSet> _userSets = new List<ICalSet>();
        private List<ICalibrationSummaryBase> _selectedCalibrations = new List<ICalibrationSummaryBase>();
        private SelectedCalibrationTab _selectedCalTab;
        private string _fileDirectory;
        private ITestService _testService;
    }
}
