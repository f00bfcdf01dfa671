/*
 * Adapts the shared Mercury instrument layer to the SA instrument. It lazily creates the SA device
 * object and supplies SA-specific results files, zones, test lists, signal lists, auto-calibration
 * objects and a default tray. It also routes ribbon commands such as furnace toggling, tare and
 * auto-tuning to the device and services. Instrument records pass through ProcessRecord,
 * InitializeZone and PopulateResultsHeader into a ResultsFileSa, and ProcedureEnd keeps the last
 * file and its standard. Humidity verification standards are read from a binary file, merged with
 * seven built-in salt standards and shared with the test service; temperature standards are loaded
 * once and shared the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.GeneralUI;
using System.IO;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using System.IO.Compression;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.InstrumentMercurySa.Nodes;
using CalroVex.InstrumentMercurySa.ProcedureClasses;
using System.Globalization;
using CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.Utils;
using Prism.Regions;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosSa
{
    /// <summary>
    /// SA implementation of the common Mercury instrument. It also provides tool windows (the real
    /// time panel) and data import support: the import hooks fix the allowed variables, the zone
    /// procedure and ramp type, and the results file type used for imported data.
    /// </summary>
    public class TriosSaInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport
    {
        /// <summary>
        /// Real time panel, created at most once, on the first request while online, then handed
        /// out again on every later request.
        /// </summary>
        private MercuryRealTimePanel _panel = null;
		/// <summary>
		/// Cached humidity verification standards. It stays null until HumidityVerStandardList is
		/// first read or assigned, and the same list is pushed to the test service.
		/// </summary>
		private List<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard> _humidityList = null;

        // This is used to track the Results file and standard used for the Last Completed Procedure
        // when the procedure completes.
        ResultsFileSa _previousResultsFile = null;
        /// <summary>
        /// Standard of the test object in the last completed results file. It is reset to null at
        /// each procedure end and set again only when that file has both a document and a test
        /// object.
        /// </summary>
        Thermal.Mercury.InstrumentSupport.MercuryStandard _previousResultsStandard = null;
		/// <summary>
		/// Direction of the last furnace move that HandleCmd stopped, used to resume that direction
		/// later. Until the first stop it holds the enum's default value, which falls to the
		/// default case and opens the furnace.
		/// </summary>
		Thermal.Mercury.InstrumentSupport.MercuryMotionState _lastMotionState;

        /// <summary>
        /// Constructor for Generic Mercury Instrument
        /// </summary>
        static TriosSaInstrument()
        {
            // Runs once, before the first use of the type. The common thermal variables are loaded
            // before the three SA transformations are registered with the shared AnalysisManager,
            // so every instance sees the same registrations.
            CalroVex.ThermalCommon.ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            AnalysisManager.Instance.RegisterTransformation(new MercurySaContainer.transformation.SorptionIsothermGas4Transformation());
            AnalysisManager.Instance.RegisterTransformation(new MercurySaContainer.transformation.SorptionIsothermSATransformation());
            AnalysisManager.Instance.RegisterTransformation(new MercurySaContainer.transformation.HumidityVerificationTransformation());
        }
        /// <summary>
        /// Starts empty. Only the VariablesToHideFromUser property reads or replaces it.
        /// </summary>
        List<Guid> _variablesToHideFromUser = new List<Guid>();
        /// <summary>
        /// Used only by GetTestList(testMode) to serialize its reads of the SA test type lists.
        /// </summary>
        object lockObject = new object();

        #region Instrument Constructor
        /// <summary>
        /// Constructor for Generic Mercury Instrument
        /// </summary>
        /// <param name="uiHandler"></param>
        /// <param name="instAccess"></param>
        ///
        public TriosSaInstrument(CalroVex.General.IUIHandler uiHandler, INST_ACCESS instAccess) : base (uiHandler, instAccess)
        {
            // Replaces the process-wide bootstrapper with one bound to this instance, so the
            // instance constructed last owns it. The signal to variable dictionary is filled right
            // after, before any record is processed.
            AppCommonContainer.BootstrapperSingleton.TheBootstrapper = new MercurySaBootstrapper.Bootstrapper(this);
            SaSignalToVariableDictionary.PopulateSignalToVariableDictionary();
        }
        #endregion

        /// IInstrumentType requirements
        #region IInstrumentType Methods
        public override int TriosInstrumentProtocolVersion
        {
            get
            {
                // Fixed protocol version reported for the SA instrument layer.
                return 1;
            }
        }

        /// <summary>
        /// Used to indicate that we support custom tool windows, such as the real time panel
        /// We handle this windows here rather than "HandlesEmbeddedControl" because it was easier to implement
        /// it this way.  This can be changed if necessary.
        /// </summary>
        /// <param name="key"></param>
        /// <returns>flag indicating we support the embedded control (RealTimePanel)</returns>
        public override bool HandlesToolWindow(string key)
        {
            // The base handles its own keys. Only the exact key "MercuryRealTimePanel" is added
            // here, and the comparison is case sensitive.
            return base.HandlesToolWindow(key) || (key == "MercuryRealTimePanel");
        }

        /// <summary>
        /// Used to create various Tool Windows (sometimes known as Embedded Controls)  For Mercury we use this to
        /// create the Real Time Panel
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override IDockCntrl CreateToolWindow(string key)
        {
            IDockCntrl toolWindow = null;
            if (key == "MercuryRealTimePanel")
            {
                // The panel is built only when none exists yet and the instrument is online.
                // Offline with no earlier panel, the method returns null for this key.
                if (_panel == null && !InstAccess.offline)
                {
                    // The panel is wired to the control panel of the shared bootstrapper, which
                    // the constructor set to an SA bootstrapper.
                    _panel = new MercuryRealTimePanel((Bootstrapper as MercuryCommonBootstrapper.Bootstrapper).ControlPanel);
                    _panel.InitialWidth = 275;
                }
                if (_panel != null)
                {
                    // The width is reset on every request, so a panel handed out again starts at
                    // the 275 set when it was created.
                    _panel.ResetWidth();
                    toolWindow = _panel;
                }
            }
            else
            {
                // Every key other than the real time panel goes to the base class.
                toolWindow = base.CreateToolWindow(key);
            }

            return toolWindow;
        }


        /////<summary>
        /////Manages a static Singleton for the Thermal Instrument instance.
        /////</summary>
        public override Thermal.Mercury.InstrumentSupport.IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                // Lazy creation: the first read builds the SA device object, and later reads
                // return the same one.
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new InstrumentMercurySa.SAInstrument();
                    
                    // Syslog is initialized after the device object exists and before its logger
                    // is attached, so the logger is set up last.
                    InitializeSyslog();
                   
                    _theMercuryInstrument.Log = new AppCommonContainer.MercuryLogger();
                }
                return _theMercuryInstrument;
            }
        }


        /// <summary>
        /// Manages a static referent to the shared segment factory.
        /// </summary>
        public override Thermal.Mercury.InstrumentSupport.IInstrumentItemSegmentFactory TheMercurySegmentFactory
        {
            get
            {
                // Always the shared SA factory singleton. GetStringForNewZone uses the same
                // factory directly.
                return SAInstrumentItemSegmentFactory.Instance;
            }
        }


        /// <summary>
        /// TheInstrumentType property is used to get the type of instrument for which this is the instrument
        /// implementation
        /// </summary>
        public override InstrumentType InstrumentType
        {
            get
            {
                return InstrumentType.TriosSa;
            }
        }

        public List<Guid> AllowedVariablesForImport
        {
            get
            {
                // A new two-entry list on every read: experiment time in seconds, then
                // temperature. Callers may change it without affecting later reads.
                List<Guid> variables = new List<Guid>();
                variables.Add(CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds);
                variables.Add(VariableConstants.Temperature);

                return variables;
            }
        }
        /// <summary>
        /// Gets the list of variables that the instruments wants to hide from the user in displays the user can make
        /// </summary>
        protected override List<Guid> VariablesToHideFromUser
        {
            get
            {
                // Returns the live list, so callers that add to it change what the base class
                // hides.
                return _variablesToHideFromUser;
            }
            set
            {
                _variablesToHideFromUser = value;
            }
        }
        #endregion

        #region IActiveStandardsHandlerSupport
        /// <summary>
        /// All known signal ids
        /// </summary>
        /// <returns></returns>
        public override List<int> AllKnownSignals()
        {
            // Reading TheMercuryInstrument here creates the device object if it does not exist
            // yet. The keys come from the signals service entry for that instrument's type.
            return _theSignalsService.Keys(TheMercuryInstrument.GetInstrumentType).ToList();
        }

        /// <summary>
        /// Creates the specific cal summary by looking at the cortex. Add type for your specific type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override MercuryCommonCalibrationService.ICalibrationSummaryBase CreateCalSummaryFromInstrument(Thermal.Mercury.InstrumentSupport.CalibrationTypes type)
        {
            // add sa specific cals if needed
            (TheMercuryInstrument.Cortex as Thermal.Mercury.InstrumentSupport.IMercuryNode).GetCalibration(type);
            return null;
        }
        #endregion

        /// <summary>
        /// Returns a new instance of results file for mercury
        /// </summary>
        /// <returns></returns>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            // The new results file is stamped with the device's protocol version and the Cortex
            // common IDD version. Later decoding, such as the GET branch of ProcessRecord, reads
            // the protocol version from this file.
            return new ResultsFileSa()
            {
                InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
                InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
            };
        }

        protected override void ProcedureEnd(Thermal.Mercury.InstrumentSupport.IMercuryFile file, Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryProcedureStatus status)
        {
            // The base runs first, so the Results read below is whatever the base left current for
            // the finished procedure.
            base.ProcedureEnd(file, status);

            _previousResultsFile = Results as ResultsFileSa;

            // Cleared before the checks, so a file without a document or test object leaves no
            // standard from an earlier run.
            _previousResultsStandard = null;

            if (_previousResultsFile.Doc != null)
            {
                if (_previousResultsFile.TestObject != null)
                {
                    _previousResultsStandard = _previousResultsFile.TestObject.Standard;
                }
            }

        }

        public override CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase CreateSpecificCalSummary(Thermal.Mercury.InstrumentSupport.CalibrationTypes type, IResultsFile analysisFile)
        {
            CalroVex.MercuryCommonCalibrationService.ICalibrationSummaryBase o = null;

            // Only HumidityVerification produces a summary. Any other type returns null.
            if (Thermal.Mercury.InstrumentSupport.CalibrationTypes.HumidityVerification == type)
            {
                // Gets the SA view of the device object, the test service and the file being
                // analysed.
                o = new CalroVex.InstrumentTriosSa.CalibrationSummarySa.HumidityVerifyData(TheMercuryInstrument as InstrumentMercurySa.ISAInstrument, this.TheTestService, analysisFile);
            }
            return o;
        }

        /// <summary>
        /// Returns an extended list of signals for the signals view
        /// </summary>
        /// <returns></returns>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            // Starts empty, so the ContainsKey checks below only guard against repeated values
            // within one pass.
            Dictionary<int, string> tempList = new Dictionary<int, string>();
            // Any user level other than the exact string "Normal" gets the full SA enum list and
            // returns here, without the extended list below.
            if (InstAccess.userLevel != "Normal")
            {
                foreach (SaSignalIds sig in Enum.GetValues(typeof(SaSignalIds)))
                {
                    // Skips the zero member and SA_Pressure. Each other enum value is listed under
                    // its enum member name.
                    if ((int)sig != 0 && (int)sig != (int)SaSignalIds.SA_Pressure && !tempList.ContainsKey((int)sig))
                    {
                        tempList.Add((int)sig, sig.ToString());
                    }
                }

                return tempList;
            }

            // Normal users get only those extended signals that the signals service knows for this
            // instrument type. Each is labeled with its number in the current culture; for
            // example, signal 42 is shown as "42".
            foreach (int signal in SASignalLists.ExtendedList.Where(signal => _theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, signal))
                .Where(signal => !tempList.ContainsKey(signal)))
            {
                tempList.Add(signal, signal.ToString(CultureInfo.CurrentCulture));
            }


            return tempList;
        }

        /// <summary>
        /// Creates a default tray
        /// </summary>
        /// <returns></returns>
        public override List<MercuryCommonTestService.IThermalPan> GetDefaultTray()
        {
            // Builds 11 pans: position 0, then positions 1 through 10. Each is a quartz pan with
            // lid at the sample location, and the last two constructor arguments are zero.
            List<IThermalPan> pans = new List<IThermalPan>();
            pans.Add(new CalroVex.MercuryCommonTestService.Model.ThermalPan(0, Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.QuartzPanLid, Thermal.Mercury.InstrumentSupport.MercurySensorLocation.Sample, 0, 0));
            for(int i = 1; i <= 10; i++)
            {
                pans.Add(new ThermalPan(i, Thermal.Mercury.InstrumentSupport.TrayAndPans.MercuryPanTypesEnum.QuartzPanLid, Thermal.Mercury.InstrumentSupport.MercurySensorLocation.Sample, 0, 0));
            }
            return pans;
        }

        /// <summary>
        /// Returns a list of available test modes for TriosSa
        /// </summary>
        /// <returns></returns>
        public override List<KeyValuePair<Thermal.Mercury.InstrumentSupport.MercuryTestMode,string>> GetModeList(Thermal.Mercury.InstrumentSupport.ApplicationUserLevel userLevel = Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Advanced)
        {
                // Returns null for every user level, so callers get no mode list from this
                // instrument.
                return null;
        }

        /// <summary>
        /// Returns a list of available tests for TriosSa for a certain mode and user level
        /// </summary>
        /// <returns></returns>
        public override List<KeyValuePair<Thermal.Mercury.InstrumentSupport.MercuryProcedureType, string>> GetTestList(Thermal.Mercury.InstrumentSupport.MercuryTestMode testMode, Thermal.Mercury.InstrumentSupport.ApplicationUserLevel userLevel = Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Advanced)
        {
            // Only the mode selects the list: Calibration gets the calibration test types, and
            // every other mode gets the standard types. The user level is not consulted.
            lock (lockObject)
            {
                if (testMode == Thermal.Mercury.InstrumentSupport.MercuryTestMode.Calibration)
                {
                    return SaTestTypes.TestTypeCalibrationList;
                }
                else
                {
                    return SaTestTypes.TestTypeStandardList;
                }
            }
        }

        public override List<KeyValuePair<Thermal.Mercury.InstrumentSupport.MercuryProcedureType, string>> GetTestList()
        {
            // The overload with no arguments returns every SA test type, regardless of mode.
            return SaTestTypes.GetAllTypes();
        }

        /// <summary>
        /// Assuming the standard is supported, returns its name
        /// </summary>
        /// <param name="testType"></param>
        /// <returns></returns>
        public override string GetTestTypeName(Thermal.Mercury.InstrumentSupport.MercuryProcedureType testType)
        {
            // Only looks up the name in SaTestTypes.
            return SaTestTypes.GetName(testType);
        }
        public override MercuryCommonCalibrationService.ICalibrationSummaryBase ReadDerivedCalSummary(Thermal.Mercury.InstrumentSupport.CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
            // Returns null for every calibration type and reader; no derived summary is read from
            // the stream.
            return null;
        }

        /// <summary>
        /// Every imported step gets the same settings, a generic standard procedure with an
        /// isothermal ramp, whatever variables are passed.
        /// </summary>
        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            int temp = (int)Thermal.Mercury.InstrumentSupport.MercuryRampType.IsothermalRamp;
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType chunkTypeId = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.GenericStandard;
            step.ProcedureType = chunkTypeId;
            step.RampType = temp;
        }

        /// <summary>
        /// Returns an autocalibration object of the specified type for the test
        /// </summary>
        /// <param name="procedureType"></param>
        /// <returns></returns>
        protected override Mercury.General.AutoCalClasses.IAutoCalInterface CreateAutoCalFromProcedureType(Thermal.Mercury.InstrumentSupport.MercuryProcedureType procedureType, Guid guid)
        {
            // Only HumidityVerificationSA gets a working auto-calibration. Every other procedure
            // type gets an EmptyAutoCal bound to the same guid.
            switch (procedureType)
            {
                case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.HumidityVerificationSA:
                    // Passes the backing field, not TheMercuryInstrument, so this line does not
                    // trigger the lazy creation of the device object.
                    return new AutoCalClasses.HumidityVerAutoCal(_theMercuryInstrument, this.TheExecutionService, guid, TheNotificationService);
                default:
                    return new Mercury.General.AutoCalClasses.EmptyAutoCal(TheExecutionService, guid);
            }
        }

        public override bool ContinueSequence(ITest test)
        {
            // The base can stop the sequence first; the auto-calibration is asked only when the
            // base allows it.
            if (!base.ContinueSequence(test))
                return false;

            // A test with an empty guid always gets a fresh EmptyAutoCal.
            if (test.AutoCalibrationGuid == Guid.Empty)
            {
                _autoCal = new Mercury.General.AutoCalClasses.EmptyAutoCal(TheExecutionService, test.AutoCalibrationGuid);
            }
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
            {
                // A new auto-calibration object is created only when the guid changes. Consecutive
                // tests with the same guid reuse one object and the state it holds.
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);
            }


            // The result of the auto-calibration object's ContinueSequence is the final answer.
            bool result = _autoCal.ContinueSequence(test);
            return result;
        }

        protected override void ProcessRecord(Thermal.Mercury.InstrumentSupport.IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            #region Log

            // The base processes the record first; the switch below only adds SA decoding for two
            // record tags.
            base.ProcessRecord(r, resultsFile, backupPoint);

            switch (r.Tag)
            {
                // The tag is compared with its trailing space, so record tags are matched as four
                // characters.
                case "GET ":
                    Thermal.Mercury.InstrumentSupport.MercuryGetRecord getRecord = r as Thermal.Mercury.InstrumentSupport.MercuryGetRecord;
                    ResultsFileMercury resultsFileMercury = Results as ResultsFileMercury;
                    // Decoding happens only for GET records whose substatus says the Cortex client
                    // finished, and only while a Mercury results file is current.
                    if (getRecord != null && (getRecord.Substatus == (uint)Thermal.Mercury.InstrumentSupport.MercurySubstatus.CorteXClient_Finished))
                    {
                        if (resultsFileMercury != null)
                        {
                            Thermal.Mercury.InstrumentSupport.IMercuryProcedure procedure = new InstrumentMercuryTypesSa.Actions.Commands.Cortex.SACmdSetProcedureAction();

                            Exception exception;
                            // The first four bytes of the payload are skipped and the rest is
                            // decoded at the results file's protocol version. For example, 20
                            // bytes of data give 16 bytes starting at index 4. Data shorter than
                            // four bytes would make GetRange throw.
                            InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, getRecord.Data.Count - 4), resultsFileMercury.InstrumentProtocolVersion, out exception);
                        }
                    }
                    break;

                case "STAT":
                    Thermal.Mercury.InstrumentSupport.MercuryStatRecord statRecord = r as Thermal.Mercury.InstrumentSupport.MercuryStatRecord;
                    // Only procedure end status records are decoded.
                    if((statRecord.Substatus == (uint)Thermal.Mercury.InstrumentSupport.MercurySubstatus.MercuryStatus_ProcedureEnd))
                    {
                        Exception exception;
                        CalroVex.MercuryDeviceSupport.MercuryStatus procedure =
                            new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses.MercuryProcedureStatus();
                        // Like the GET branch, this skips the first four payload bytes, but
                        // decodes at the device object's protocol version rather than the results
                        // file's.
                        procedure.FromBinary(
                            statRecord.Data.GetRange(4, statRecord.Data.Count - 4),
                            TheMercuryInstrument.InstrumentProtocolVersion,
                            out exception);
                        
                    }
                    break;

            }
            #endregion Log
        }

        protected override string GetStringForNewZone(ISegment uiSegment, Thermal.Mercury.InstrumentSupport.MercurySgmtRecord instrumentSegment)
        {
            string stepString = "";
            // The raw segment record is turned into a segment object by the SA factory, so its Id
            // can be compared with the SA segment types.
            Thermal.Mercury.InstrumentSupport.IMercurySegment segment = instrumentSegment.CreateSegment(SAInstrumentItemSegmentFactory.Instance);

            // Only equilibrium abort segments get an SA label. Every other segment uses the base
            // text.
            if(segment.Id == (uint)Thermal.Mercury.InstrumentSupport.MercurySegmentType.EqmAbort)
            {
                if(uiSegment != null)
                {
                    // When the UI segment is present but is not an SaStepHumidityAbortSegment, the
                    // label stays an empty string.
                    CalroVex.MercuryCommonTestService.Model.SaStepHumidityAbortSegment s = uiSegment as CalroVex.MercuryCommonTestService.Model.SaStepHumidityAbortSegment;
                    if (s != null)
                    {
                        // Joins localized resource words with the segment's three values and
                        // second unit, in this order: step, first value with the percent RH unit,
                        // second value and its unit, "to", third value with a percent sign, then
                        // the abort wording.
                        stepString = ThermalResources.Properties.Resources.Step + " " + s.Value + ThermalResources.Properties.Resources.PercentRHUnit + " " + s.Value2 + " " + s.Units2 + " " + ThermalResources.Properties.Resources.to + " " + s.Value3 + " % " + ThermalResources.Properties.Resources.withAbort;
                    }

                }
                else
                {
                    // Without a UI segment, the label is the segment's own name.
                    stepString = segment.Name;
                }
            }
            else
            {
                stepString = base.GetStringForNewZone(uiSegment, instrumentSegment);
            }

            return stepString;
        }

        protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
        {
            if (procedure == null)
            {
                // Nothing is written when there is no procedure, not even the base header.
                return;
            }

            // The base header is written before the SA sample fields, which are skipped when the
            // file or its sample is not of the SA and thermal types.
            base.PopulateResultsHeader(resultsFile, procedure);

            ResultsFileSa resultsFileSa = resultsFile as ResultsFileSa;

            if (resultsFileSa == null)
            {
                return;
            }

            ThermalCommon.SampleThermal thermalSample = resultsFileSa.Sample as ThermalCommon.SampleThermal;

            if (thermalSample == null)
            {
                return;
            }
            
            // reference values are cleared, sample values come from the current test
            thermalSample.ReferencePanMass = 0.0d;
            thermalSample.ReferenceSize = 0.0d;
            thermalSample.ReferencePanNumber = 0;

			// Masses from the current test's sample pan are divided by one million. For example, a
			// stored value of 2,500,000 is written as 2.5.
			thermalSample.SamplePanMass = TheExecutionService.CurrentTest.SamplePan.PanMass.DoubleValue / 1000000.0;
            thermalSample.SampleSize = TheExecutionService.CurrentTest.SamplePan.SampleMass.DoubleValue / 1000000.0;
            // The pan number comes from the current test, not from the pan object.
            thermalSample.SamplePanNumber = TheExecutionService.CurrentTest.SamplePanNumber;
        }


        /// <summary>
        /// Creates a ResultsZone to fit a given procedure on a resultsFile
        /// </summary>
        /// <param name="procedure">Procedure object triggering the creation of the ResultsZone</param>
        /// <param name="resultsFile">corresponding ResultsFile</param>
        /// <returns></returns>
        protected override IResultsZone InitializeZone(Thermal.Mercury.InstrumentSupport.IMercuryProcedure procedure, IResultsFile resultsFile)
        {
            // The procedure's template type chooses the zone procedure type and ramp type below.
            CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType procType = procedure.TemplateType;
            List<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryProcedureType> proceduresToExclude = new List<Thermal.Mercury.InstrumentSupport.MercuryProcedureType>();
            
            IResultsZone initialZone = null;

            // Calibration procedures get a calibration zone with every default variable and no
            // ramp type set here.
            if (procedure.IsCalibration || proceduresToExclude.Contains(procedure.TemplateType))
            {
                initialZone = resultsFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Calibration, ResultsFile.AddDefaultVariables.AddAll);
            }
            else
            {
                // Non-calibration procedures first get a generic standard zone, whose ramp type
                // the switch then sets according to the procedure type.
                initialZone = resultsFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.GenericStandard, ResultsFile.AddDefaultVariables.AddAll);

                switch (procType)
                {	
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.Isothermal:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.IsothermalRamp;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.TempCorr:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.TemperatureCorrection;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.HumidityRampIsothermalTemp:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.HumidityRampIsothermalTemp;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.PowerScale:
                        // PowerScale adds a further, generic ramp zone, and that zone is the one
                        // returned with its ramp type set.
                        initialZone = resultsFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.GenericRamp, ResultsFile.AddDefaultVariables.AddAll);
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.TemperatureRampIsothermalHumidity;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.IsothermalResonance:
                        // IsothermalResonance likewise adds its own zone type and returns that
                        // zone instead.
                        initialZone = resultsFile.AddZone(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.IsothermalResonance, ResultsFile.AddDefaultVariables.AddAll);
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.TemperatureRampIsothermalHumidity;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.TemperatureRampConstantHumidity:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.TemperatureRampConstantHumidity;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.CalFactor:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.Calibration;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.HumidityVerificationSA:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.StepSquare;
                        break;
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.TempRampResUsingFreqReg:
                        initialZone.RampType = (int)CalroVex.Thermal.Mercury.InstrumentSupport.MercuryRampType.ResTempRampWithFreqReg;
                        break;
                    // These three procedure types keep the generic standard zone with no ramp type
                    // set here.
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.FreqRegRelHumOCap:
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.RelHum:
                    case Thermal.Mercury.InstrumentSupport.MercuryProcedureType.ConstantHumidityOCapTemp:
                        break;
                    default:
                        break;
                }

                // Procedure type values at or above Count are only logged as a debug message; the
                // zone built above is still returned.
                if (procType >= Thermal.Mercury.InstrumentSupport.MercuryProcedureType.Count)
                    TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + procType.ToString());
            }

            return initialZone;
        }

        #region AU
        protected override void LoadInInstrumentSpecificUserViews()
        {
            // The region manager is resolved from the bootstrapper's container; the form region is
            // then navigated to the SA form view.
            IRegionManager rm = Prism.Unity.UnityContainerHelper.TryResolve<IRegionManager>(Bootstrapper.Container);
            rm.RequestNavigate("FormRegion", "SaFormView");
        }

        public override List<int> GetUserLevelSignals(Thermal.Mercury.InstrumentSupport.ApplicationUserLevel userLevel)
        {
            // A new empty list for every user level.
            return new List<int>();
        }

        #endregion

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // The base gets the first chance at every command; the SA commands below are checked
            // only when the base declines.
            if (base.HandleCmd(mi))
            {
                return true;
            }

            bool result = false;

            var fep = TheMercuryInstrument.FEP;
            var autoSampler = TheMercuryInstrument.AutoSampler;

            switch (mi.MenuCmd)
            {
                case "ViewParameters":
                    // The command counts as handled even when the application does not host tool
                    // windows and nothing is toggled.
                    result = true;
                    {
                        IToolWindowHost host = MainApp.App as IToolWindowHost;
                        if (host != null)
                        {
                            host.ToggleToolWindowViewState("MercuryRealTimePanel");
                        }
                    }
                        break;

                case "StopAfterRun":
                        // Both stop commands run their execution service command with a null
                        // parameter and report the command as handled.
                        TheExecutionService.StopAfterCurrent.Execute(null);
                        result = true;
                        break;

                case "StopAndContinueNext":
                        TheExecutionService.StopCurrentContinueNext.Execute(null);
                        result = true;
                        break;

                case "FileCopyExperiment":
                    result = true;
                    if (MainApp.App is IDocViewApp)
                    {
                        List<IAppDoc> docs = (MainApp.App as IDocViewApp).GetSelectedDocuments();
                        // With no selected documents, the menu item is disabled and the command
                        // still counts as handled.
                        if(docs == null || docs.Count == 0)
                        {
                            mi.Enabled = false;
                            result = true;
                            break;
                        }
                        if (docs.Count > 0)
                        {
                            // All tests are unselected first, so afterwards only the newly queued
                            // tests are selected.
                            TheTestService.UnselectAll();
                            foreach (IAppDoc doc in docs)
                            {
                                if(doc is IResults && ((doc as IResults).Results is ResultsFileSa))
                                {
                                    // Each SA results document is queued as Scheduled when the
                                    // device is connected, or as Pending otherwise.
                                    SendTestFromResultsFileToQueue(TheMercuryInstrument.IsConnected ? Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Scheduled : Thermal.Mercury.InstrumentSupport.MercuryTestStatus.Pending, (doc as IResults).Results as ResultsFileMercury, true);
                                }
                                else
                                {
                                    TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue");
                                    // The first document that is not an SA results file ends the
                                    // command here. Documents already queued stay queued, but the
                                    // current test is not notified and the context does not
                                    // switch.
                                    return true;
                                }
                            }
                            (TheTestService as MercuryCommonTestService.ICurrenTestSupport).NotifyCurrent();

                            // After queueing, the application switches to the Experiments context.
                            if (MainApp.App is IDocViewApp)
                            {
                                (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                            }
                        }
                    }
                    break;

                case "FurnaceAction":
                    result = true;
                    // Holds the localized word for the action taken, used only in the log line
                    // below. It stays empty when the autosampler is not an SA node.
                    string s = "";

                    if(TheMercuryInstrument.AutoSampler is ISAASNode)
                    {
                        // Toggles the furnace from its position: open closes it, and closed opens
                        // it. While it is moving, the motion is stopped and its direction
                        // remembered.
                        switch((TheMercuryInstrument.AutoSampler as ISAASNode).FurnacePositionState)
                        {
                            case Thermal.Mercury.InstrumentSupport.MercuryFurnacePositionState.Open:
                                s = ThermalResources.Properties.Resources.Close;
                                (TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceClose();
                                break;
                            case Thermal.Mercury.InstrumentSupport.MercuryFurnacePositionState.Closed:
                                s = ThermalResources.Properties.Resources.Open;
                                (TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceOpen();
                                break;
                            case Thermal.Mercury.InstrumentSupport.MercuryFurnacePositionState.Moving:
                            // Motion states other than Close, Open and Stopped match no case, so
                            // nothing is sent.
                            switch ((TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceMotionState)
                            {
                                case Thermal.Mercury.InstrumentSupport.MercuryMotionState.Close:
                                    _lastMotionState = Thermal.Mercury.InstrumentSupport.MercuryMotionState.Close;
                                    s = ThermalResources.Properties.Resources.stop;
                                    (TheMercuryInstrument.AutoSampler as ISAASNode).StopMotion(null);
                                    break;
                                case Thermal.Mercury.InstrumentSupport.MercuryMotionState.Open:
                                    s = ThermalResources.Properties.Resources.stop;
                                    _lastMotionState = Thermal.Mercury.InstrumentSupport.MercuryMotionState.Open;
                                    (TheMercuryInstrument.AutoSampler as ISAASNode).StopMotion(null);
                                    break;
                                case Thermal.Mercury.InstrumentSupport.MercuryMotionState.Stopped:
                                        // Resumes the remembered direction. For example, a furnace
                                        // stopped while closing closes again when pressed next.
                                        // Any other remembered value opens it.
                                        switch (_lastMotionState)
                                        {
                                            case Thermal.Mercury.InstrumentSupport.MercuryMotionState.Close:
                                                s = ThermalResources.Properties.Resources.Close;
                                                (TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceClose();
                                                break;
                                            case Thermal.Mercury.InstrumentSupport.MercuryMotionState.Open:
                                                s = ThermalResources.Properties.Resources.Open;
                                                (TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceOpen();
                                                break;
                                            default:
                                                s = ThermalResources.Properties.Resources.Open;
                                                (TheMercuryInstrument.AutoSampler as ISAASNode).FurnaceOpen();
                                                break;
                                        };//end switch  (_lastMotionState)
                                    break;
                            }
                            break;
                        }
                    }

                    // Logged for every FurnaceAction press, with s empty when no action was taken.
                    TheNotificationService.LogDebugButtonPressMessage("Furnace toggled to: " + s + " from the ribbon");
                    break;

                case "TareButton":
                        TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");

                        // Opens the tare view; the same log line is written before and after.
                        TheApplicationService.MakeTarePreweighVisible(TarePreweigh.Tare);
                        TheNotificationService.LogDebugButtonPressMessage("Tare button pressed from the ribbon");

                    result = true;
                    break;

                case "FurnaceAutoTuning":
                    result = true;
                    {
                        // Builds a furnace auto-tuning calibration sequence on the SA view of the
                        // device object.
                        CalroVex.InstrumentMercurySa.Calibration.FurnaceAutoTuning tuner = new CalroVex.InstrumentMercurySa.Calibration.FurnaceAutoTuning(TheMercuryInstrument as InstrumentMercurySa.ISAInstrument);
                        tuner.BuildCalibrationSequence();
                    }
                    break;
                case "HumidityAutoTuning":
                    result = true;
                    {
                        {
                            // The same pattern as furnace tuning, for humidity.
                            CalroVex.InstrumentMercurySa.Calibration.HumidityAutoTuning tuner = new CalroVex.InstrumentMercurySa.Calibration.HumidityAutoTuning(TheMercuryInstrument as InstrumentMercurySa.ISAInstrument);
                            tuner.BuildCalibrationSequence();
                        }
                    }
                    break;

                default:
                    // Unknown commands return false, so the caller can offer them to another
                    // handler.
                    result = false;
                    break;
            }
            return result;
        }


        
        
        /// <summary>
        /// Used to tweak various Menu Items like adjusting there Icons, etc
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>true if the menu item was handled</returns>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            // As in HandleCmd, the base gets the first chance to adjust the menu item.
            if (base.TweakMenuItem(mi) == true)
            {
                return true;
            }

            IDocViewApp docViewApp = MainApp.App as IDocViewApp;
            // Without a document view application, nothing can be adjusted and false is returned.
            if (docViewApp == null) return false;

            // The selection is read once and shared by the FileCopyExperiment and transformation
            // cases.
            List<IAppDoc> appDocs = docViewApp.DocumentManager.GetSelectedDocuments();

            bool handled = false;
            switch (mi.MenuCmd)
            {
                case "StopAfterRun":
                    {
                        // Both stop commands are enabled only while a test is running.
                        mi.Enabled = IsRunning;
                        handled = true;
                        break;
                    }

                case "StopAndContinueNext":
                    {
                        mi.Enabled = IsRunning;
                        handled = true;
                        break;
                    }

                case "TareChunk":
                    {
                        mi.Visible = true;
                        handled = true;
                        break;
                    }

                case "TareButton":
                case "PreweighButton":
                    {
                        mi.Visible = true;
                        // With an available autosampler, tare and preweigh are always enabled;
                        // otherwise they follow the device's CanTare.
                        if (TheMercuryInstrument.AutoSampler.IsAvailable)
                        {
                            mi.Enabled = true;
                        }
                        else
                        {
                            mi.Enabled = TheMercuryInstrument.CanTare;
                        }
                        
                        handled = true;
                        break;
                    }

                case "FurnaceAction":
                    {
                        // The flag only becomes false when the Cortex is busy outside the TGA
                        // standby progress mode. For example, busy in standby keeps it true, while
                        // busy in any other mode disables the button.
                        bool moving = true;
                        if(TheMercuryInstrument.Cortex.InstrumentIsBusy && !TheMercuryInstrument.Cortex.ProgressMode.isSet(Thermal.Mercury.InstrumentSupport.MercuryProgressModeEnum.Mercury_progress_mode_tga_standby))
                        {
                            moving = false;
                        }
                        // The furnace button also needs the autosampler online.
                        mi.Enabled = TheMercuryInstrument.AutoSampler.IsOnline && moving;
                        handled = true;
                    }
                    break;

                case "FileCopyExperiment":
                    bool dataAvailable = true;
                    // An empty selection disables copying.
                    if(appDocs.Count == 0)
                    {
                        mi.Enabled = false;
                        handled = true;
                        break;
                    }

                    foreach (IAppDoc appDoc in appDocs)
                    {
                        // Documents that are not results documents are skipped and do not affect
                        // the flag.
                        if (appDoc is CalroVex.CommonComponents.ResultsHandler.IResults)
                        {
                            ResultsFileSa rfs = (appDoc as CalroVex.CommonComponents.ResultsHandler.IResults).Results as ResultsFileSa;
                            // Any results document that is not an SA file, or that has no
                            // instrument layer procedure, disables copying for the whole
                            // selection.
                            if (rfs == null || rfs.InstrumentLayerProcedure == null)
                            {
                                dataAvailable = false;
                                break;
                            }
                        }                            
                    }
                    mi.Enabled = dataAvailable;
                    handled = true;
                    
                    break;

                case "ResultsManagerHumidityVerSetTransformation":
                    // Visibility and enabled state are set together, so the item is hidden
                    // whenever the transformation cannot apply.
                    mi.Enabled = mi.Visible = CanBeTransformed(mi.MenuCmd, appDocs);
                    handled = true;
                    break;
            }

            return handled;
        }

        private bool CanBeTransformed(string command, List<IAppDoc> docs)
        {
            List<IResultsFile> results = new List<IResultsFile>();
            for (int i = 0; i < docs.Count; i++)
            {
                // Collects the results file of each selected document, in selection order.
                results.Add((docs[i] as IResults).Results);
            }
            if (command == "ResultsManagerHumidityVerSetTransformation")
            {
                // A new transformation instance decides whether the collected files can be
                // transformed; any other command returns false.
                return (new MercurySaContainer.transformation.HumidityVerificationTransformation()).CanTransform(results);
            }

            return false;

        }
        protected override MercuryCommonTestService.IThermalPan CreateThermalPan()
        {
            // A default pan for the common code to fill in.
            return new CalroVex.MercuryCommonTestService.Model.ThermalPan();
        }

        public IResultsFile CreateResultsFileForImport()
        {
            // Imported data is stored in a file marked with the furnace range and the SA
            // instrument type, and the fixed short value 13603 is passed as given.
            return new ResultsFileDataImport(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentRange.Furnace, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.TriosSaInstrumentType, (short)13603);
        }

        public override bool Connect()
        {
            // Reading the property loads the humidity standards on the first call, and they are
            // pushed to the test service before the base connect runs.
            TheTestService.StandardHumidityVerificationList = HumidityVerStandardList;
            // The return value only repeats the base result.
            bool result = base.Connect();
            
            if (result)
            {                       
                return true;
            }

            return false;
        }

        #region TemperatureStandards

        private List<Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard> _temperatureStandardList;

        /// <summary>
        /// Loaded on first read (the stored list, with no defaults to add) and pushed to the test
        /// service, so both hold the same list.
        /// </summary>
        public override List<Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard> TemperatureStandardsList
        {
            get
            {
                if (_temperatureStandardList == null)
                {
                    _temperatureStandardList = GetTemperatureStandardsList();
                    TheTestService.TemperatureStandardList = _temperatureStandardList;
                }
                return _temperatureStandardList;
            }
            set
            {
                // The setter pushes the list to the test service as well. Assigning null therefore
                // clears both, and the next read reloads the list from
                // GetTemperatureStandardsList.
                _temperatureStandardList = value;
                TheTestService.TemperatureStandardList = value;
            }
        }

        /// <summary>
        /// The SA calibrates temperature at a single point and has no melting or Curie standards.
        /// </summary>
        public override List<Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards
        {
            // A new empty list on every read.
            get { return new List<Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard>(); }
        }

        public override List<Thermal.Mercury.InstrumentSupport.MercuryTemperatureKCellStandard> GetTemperatureStandardTable()
        {
            // Returns the cached list object itself, so changes made by callers change the cached
            // list.
            return TemperatureStandardsList;
        }

        /// <summary>
        /// CTE standards belong to expansion measurements, which this instrument does not make.
        /// </summary>
        public override List<Thermal.Mercury.InstrumentSupport.MercuryCTEStandard> CTEStandardList
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override List<Thermal.Mercury.InstrumentSupport.MercuryCTEStandard> DefaultCTEStandards => throw new NotSupportedException();

        /// <summary>
        /// The SA test keeps no sample information beyond what the common code clears.
        /// </summary>
        protected override void ClearTestsSampleInfo(ITest test)
        {
        }

        #endregion

        #region HumidityVerStandards

        public List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard> HumidityVerStandardList
        {
            get
            {
                // Lazy load: the first read loads the list from disk or defaults and pushes it to
                // the test service, so the test service and this property share one list object.
                if (_humidityList == null)
                {
                    _humidityList = GetHumidityVerStandardsList();
                    TheTestService.StandardHumidityVerificationList = _humidityList;
                }
                return _humidityList;
            }
            set
            {
                // Assigning also pushes to the test service; assigning null makes the next read
                // load the list again.
                _humidityList  = value;
                TheTestService.StandardHumidityVerificationList = value;
            }
        }

        /// <summary>
        /// Reads the standards currently stored on disk.  If the list is missing any entries from the 
        /// default list, add them.  If not, return the list on disk.
        /// </summary>
        /// <returns></returns>
        private List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard> GetHumidityVerStandardsList()
        {
            List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard> tempList = new List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard>();

            // The file lives under the all-users application data folder for this instrument type,
            // at Misc\HumidityStandards.std. When it is missing, the defaults are returned without
            // any notification.
            if (System.IO.File.Exists(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, this.InstrumentTypeName) + @"\Misc\HumidityStandards.std"))
            {
                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, this.InstrumentTypeName) + @"\Misc\HumidityStandards.std", System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        BinaryReader br = new BinaryReader(fs);

                        // File layout: a 32-bit count followed by that many standards, each read
                        // at the device object's protocol version. A count of zero or less reads
                        // nothing, which leaves only the defaults after the merge below.
                        int size = br.ReadInt32();
                        for (int i = 0; i < size; ++i)
                        {
                            Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard std = new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard();
                            std.ReadFromBinary(br, TheMercuryInstrument.InstrumentProtocolVersion);
                            tempList.Add(std);
                        }
                        br.Close();
                        fs.Close();
                    }

                   
                    // Adds each default whose Standard id is not already in the file. For example,
                    // a file holding only the magnesium and potassium chloride entries gains the
                    // other five defaults.
                    foreach (Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard item in DefaultHumidityVerStandards.Where(item => tempList.All(x => x.Standard != item.Standard)))
                    {
                        tempList.Add(item);
                    }

                    // The merged list is sorted ascending by DefaultDeliquescencePoint, whether
                    // the entries came from the file or from the defaults.
                    tempList = tempList.OrderBy(x => x.DefaultDeliquescencePoint).ToList();

                    return tempList;
                }
                catch (Exception)
                {
                    // Any exception while reading or merging discards the entries read so far and
                    // falls through to the defaults. The notification uses the temperature
                    // standards resource text.
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1174, ThermalResources.Properties.Resources.FailedToLoadTempStandards);
                }
            }
            
            // A copy of the seven defaults, used when the file is missing or unreadable.
            tempList = new List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard>(DefaultHumidityVerStandards);
            return tempList;
        }

        #region StandardsList

        public List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard> DefaultHumidityVerStandards
        {
            get
            {
                // Builds new objects on every read, so callers can change the returned standards
                // without affecting later reads. Each entry pairs a default standard id with a
                // localized salt name and a percentage value.
                return new List<Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard>
                {
                    
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.LiCl_11_3_z, ThermalResources.Properties.Resources.LithiumChloride, 11.3f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.MgCl_32_8_z, ThermalResources.Properties.Resources.MagnesiumChloride,32.8f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.NaBr_57_6_z, ThermalResources.Properties.Resources.SodiumBromide, 57.6f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.KI_68_9_z, ThermalResources.Properties.Resources.PotassiumIodide,68.9f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.NaCl_75_3_z, ThermalResources.Properties.Resources.SodiumChloride, 75.3f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.KCl_84_2_z, ThermalResources.Properties.Resources.PotassiumChloride,84.2f),
                    new Thermal.Mercury.InstrumentSupport.MercuryHumidityStandard(Thermal.Mercury.InstrumentSupport.DefaultStandardsEnum.KNO3_93_6_z, ThermalResources.Properties.Resources.PotassiumNitrate,93.6f)
                    
                };
            }
        }

        
        #endregion
        #endregion

        protected override ITestService CreateSpecificTestService()
        {
            // Reading TheMercuryInstrument here creates the device object if needed, and the new
            // test service receives it together with the units, application, notification and
            // signals services.
            return new MercurySATestService.SaTestService(TheUnitsService, TheMercuryInstrument, TheApplicationService, TheNotificationService, TheSignalsService);
        }
    }
}
