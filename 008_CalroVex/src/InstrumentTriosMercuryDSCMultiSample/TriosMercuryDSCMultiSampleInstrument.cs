/*
 * Adapts the single-sample Mercury DSC instrument to a variant with sample positions A, B and C.
 * The static constructor registers multi-sample analysis transformations, and the instance
 * constructor fills a signal-to-variable map and creates the command proxy. The lazily built
 * TheMercuryInstrument feeds three calibration-summary factories, which choose multi-sample
 * classes for Temperature and Kcell and shared DSC or Cp classes for the other types. While a test
 * runs, ProcessRecord swaps in the procedure carried by one kind of GET record, and
 * PopulateResultsHeader copies B and C sample details from the current test. At the end of a
 * non-calibration results file, the document is passed through the file-splitter and zone-splitter
 * transformations, and ExtraSignalList builds the signal choices for the user level, cell, heat
 * flow type and samples in use.
 */
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDsc.ProcedureClasses;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentTriosMercuryDSC.AutoCalClasses;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.AutoCalClasses;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Temperature;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationTransforms.Tzero;
using CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiSampleTransforms;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.AppCommonContainer;
using CalroVex.ThermalCommon;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Utils;
using IDSCInstrument = CalroVex.InstrumentMercuryDSC.IDSCInstrument;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    /// <summary>
    /// Adds results-manager defaults and an end-of-results-file action to the inherited DSC
    /// instrument behaviour.
    /// </summary>
    public class TriosMercuryDSCMultiSampleInstrument:TriosMercuryDSCInstrument, ISupportCustomResultManagerDefaults, ISupportEndOfResultFileAction
    {

        #region Static Constructors

        /// <summary>
        /// Runs once per process, before the type is first used, so each transformation is
        /// registered a single time however many instruments are constructed.
        /// </summary>
        static TriosMercuryDSCMultiSampleInstrument()
        {

            //initialize the analayzers for this instrument. 
            //All analyzers for this instrument should be contained in this assembly and registered here.
            ThermalCommonVariablesLoader.Instance.EnsureLoaded();
            // The variables loader is made ready above before these registrations, so the
            // transformations are added after it.
            AnalysisManager.Instance.RegisterTransformation(new MercuryTzeroMultiSampleTransformation());
            AnalysisManager.Instance.RegisterTransformation(new MercuryTempMultiCalSetTransformationDsc());
            AnalysisManager.Instance.RegisterTransformation(new MercuryMultiDscHeatCapCalTransformation());
            AnalysisManager.Instance.RegisterTransformation(new MultiSampleFileSplitterTransformation());
            AnalysisManager.Instance.RegisterTransformation(new MultiSampleZoneSplitterTransformation());
            AnalysisManager.Instance.RegisterTransformation(new MultiBaselineVerificationManufacturingTransformation());
        }

        #endregion

        #region Constructor

        public TriosMercuryDSCMultiSampleInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
            :
            base(uiHandler, instAccess, true)
        {

            // Any exception from filling the dictionary is discarded, so construction always goes
            // on to create the command proxy even if the map is incomplete.
            try
            {
                MultiDscSignalToVariableDictionary.PopulateSignalToVariableDictionary();
            }
            catch (Exception )
            {
                // ignored
            }
            
            // The proxy is given this instance, so commands it runs go back through this
            // instrument's overrides.
            _command_proxy = new MercuryDSCInstrRunProxy(this);

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Builds the multi-sample device object on first read and caches it in the field that
        /// later reads return.
        /// </summary>
        public override Thermal.Mercury.InstrumentSupport.IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new CalroVex.InstrumentMercuryDSCMultiSample.DSCMultiSampleInstrument();

                    // Syslog is initialised after the device object exists and before its logger
                    // is assigned, and both happen only on the first read.
                    InitializeSyslog();


                    _theMercuryInstrument.Log = new MercuryLogger();

                }
                return _theMercuryInstrument;
            }
        }

        #endregion

        /// <summary>
        /// Every instance shares the same factory singleton.
        /// </summary>
        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory => DSCInstrumentItemSegmentFactory.Instance;

        /// <summary>
        /// Reads a calibration summary from a binary stream and returns null when the read reports
        /// failure. If the caller gives no test service, a new instrument-specific one is created
        /// for this call only.
        /// </summary>
        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
            ICalibrationSummaryBase calSum;
            bool rtn;

            ITestService serviceToUse = testService ?? CreateInstrumentSpecificTestService();

            switch (type)
            {
                // Temperature and Kcell reads are wrapped, so an exception becomes a null result
                // instead of propagating.
                case CalibrationTypes.Temperature:

                    calSum = new MultiTempCalData(TheMercuryInstrument as IDSCInstrument, serviceToUse);
                    try
                    {
                        rtn = calSum.Read(reader, null, null);
                    }
                    catch
                    {
                        rtn = false;
                    }
                    break;
                case CalibrationTypes.Kcell:

                    calSum = new MultiKcellCalData(TheMercuryInstrument as IDSCInstrument, serviceToUse);
                    try
                    {
                        rtn = calSum.Read(reader, null, null);
                    }
                    catch
                    {
                        rtn = false;
                    }
                    break;
                // The three Cp types share one class and, unlike the cases above, let read
                // exceptions reach the caller.
                case CalibrationTypes.DirectCp:
                case CalibrationTypes.RevCp:
                case CalibrationTypes.MasterCp:
                    calSum = new CpCalData(TheMercuryInstrument as IDSCInstrument, serviceToUse);
                    rtn = calSum.Read(reader, null, null);
                    break;
                // Every other type, Tzero included, is read as a general DSC summary without an
                // exception guard.
                default:
                    calSum = new DscCalData(TheMercuryInstrument as IDSCInstrument, serviceToUse);
                    rtn = calSum.Read(reader, null, null);
                    break;
            }

            // A false from Read discards the half-filled summary object and returns null.
            if (rtn == false)
                return null;
            else return calSum;

        }

        /// <summary>
        /// Builds an empty summary tied to a results file, using the instrument's own test service
        /// rather than a caller-supplied one. Types without a case here return null.
        /// </summary>
        public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile)
        {
            switch (type)
            {
                case CalibrationTypes.Tzero:
                case CalibrationTypes.VerifyTzero:
                    return new DscCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, type);
                case CalibrationTypes.Kcell:
                    return new MultiKcellCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile);
                case CalibrationTypes.Temperature:
                    return new MultiTempCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile);
                // Direct and reverse Cp pass their own type through to the shared Cp class, and
                // MasterCp below passes its type explicitly.
                case CalibrationTypes.DirectCp:
                case CalibrationTypes.RevCp:
                    return new CpCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, type);
                case CalibrationTypes.MasterCp:
                    return new CpCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, CalibrationTypes.MasterCp);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a blank multi-sample experiment whose current and original procedures are two
        /// separate action objects, with empty preamble text fields and a test id of zero.
        /// </summary>
        public override IResultsFile CreateExperiment()
        {
            ResultsFileMercury experiment = new ResultsFileMercuryDscMultiSample();
            experiment.InstrumentLayerProcedure = new DSCCmdSetProcedureAction(true);
            experiment.OriginalInstrumentLayerProcedure = new DSCCmdSetProcedureAction(true);
            experiment.ProcedurePreamble = new MercuryProcedurePreamble(false);
            experiment.ProcedureEpilogue = new MercuryProcedureEpilogue();
            experiment.ProcedurePreamble.AbsoluteFilePath = "";
            experiment.ProcedurePreamble.Test_Name = "";
            experiment.ProcedurePreamble.Test_SampleName = "";
            experiment.ProcedurePreamble.Test_ProcedureName = "";
            experiment.ProcedurePreamble.Test_Id = 0u;
            return experiment;
        }

        #region Public Properties

        /// <summary>
        /// Identifies this class as the multi-sample DSC type, which the import file below also
        /// uses.
        /// </summary>
        public override InstrumentType InstrumentType => InstrumentType.DSCMultiSample;

        public override string InstrumentTypeName => "X3 DSC";
        #endregion

        /// <summary>
        /// Lets the base class handle every record first, then also treats one GET substatus as
        /// carrying the procedure stored with the data.
        /// </summary>
        protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            base.ProcessRecord(r, resultsFile, backupPoint);

            // The tag is four characters, so the trailing space is part of the comparison.
            if (r.Tag == "GET ")
            {
                var get = r as MercuryGetRecord;
                if(get.Substatus == 0x01000015u)
                {
                    var resFile = Results as ResultsFileMercury;
                    var newProcedure = (IMercuryProcedure)new DSCCmdSetProcedureAction(true);
                    // The first four bytes of the GET payload are skipped, and the remainder is
                    // decoded as a procedure using the results file's protocol version.
                    MercuryDeviceSupport.InstrumentItemBase.FromBinary(newProcedure, ((MercuryRecord)get).Data.GetRange(4, ((MercuryRecord)get).Data.Count - 4), resFile.InstrumentProtocolVersion, out _);
                    TheNotificationService.LogDebugMessage("Results File Procedure GUID: " + _procedure?.ProcedureGuid);
                    TheNotificationService.LogDebugMessage("Results File Procedure.dat get record GUID: " + newProcedure.ProcedureGuid);
                    
                    // When a procedure is already held, its sample-use flags are copied into the
                    // results scalars, and GUID or signal-list differences are only logged, so
                    // processing continues either way. The new procedure also inherits the held
                    // TemplateType before replacing it. With no held procedure, the decoded one is
                    // stored as it is.
                    if (_procedure != null)
                    {
                        // The setup section is cast to the multi-sample type, so the decoded
                        // procedure must carry multi-sample setup data.
                        _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.UseSampleA].SetValue(((DSCMultiSampleSetupSectionData)newProcedure.SetupSection).UseSampleA);
                        _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.UseSampleB].SetValue(((DSCMultiSampleSetupSectionData)newProcedure.SetupSection).UseSampleB);
                        _resultsFile.ScalarPool.MainBucket[ThermalScalarIds.UseSampleC].SetValue(((DSCMultiSampleSetupSectionData)newProcedure.SetupSection).UseSampleC);

                        // A GUID mismatch is logged as error 9999 with the flag set to true, but
                        // the procedure is still replaced below.
                        if (newProcedure.ProcedureGuid != _procedure.ProcedureGuid)
                        {
                            TheNotificationService.LogErrorMessage(9999, "Assert sent since procedure ID mismatch procedure id in procedure in data file", true);
                        }
                  
                        if(_procedure.SignalSection.Count != newProcedure.SignalSection.Count)
                        {
                            // mismatch
                            TheNotificationService.LogDebugMessage("MISMATCHED SIGNAL LIST IN TRIOS PROCEDURE DURING TEST IN PROCESSRECORD!!!!!");
                        }

                        // Only the first signal entry is compared, so differences later in a list
                        // of equal length go unlogged.
                        if (_procedure.SignalSection[0] != newProcedure.SignalSection[0])
                        {
                            TheNotificationService.LogDebugMessage("MISMATCHED SIGNAL LIST IN TRIOS PROCEDURE DURING TEST IN PROCESSRECORD!!!!!");
                        }

                        //  New procedure doesn't know it's a TOL or TTL procedure
                       newProcedure.TemplateType = _procedure.TemplateType;
                       
                    }

                    //this ensures that the template type is set in the procedure read from the results file in the case of a Tol or Ttl rerun
                    _procedure = newProcedure;
                }
            }
        }

        /// <summary>
        /// The base method is called for its side effects and its result is discarded. A
        /// multi-sample file is returned stamped with the device's protocol and common IDD
        /// versions.
        /// </summary>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            base.CreateNewResultsFile();
            return new ResultsFileMercuryDscMultiSample() { InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion, InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion };
        }

        /// <summary>
        /// Import files are created with a fixed range and the multi-sample instrument type.
        /// </summary>
        public override IResultsFile CreateResultsFileForImport()
        {
            return new ResultsFileDataImport(InstrumentRange.INSTRUMENT_RANGE_X_500, InstrumentType.DSCMultiSample, 13571);
        }

        /// <summary>
        /// A null procedure leaves the header untouched. Otherwise the base fills the common
        /// fields, and then the B and C names, pan numbers, masses and sample-use flags are copied.
        /// </summary>
        protected override void PopulateResultsHeader(IResultsFile resultsFile, IInstrumentItem procedure)
        {
            if (procedure == null)
                return;

            base.PopulateResultsHeader(resultsFile, procedure);

            // The results file's sample must be an X3Sample for the assignments below.
            X3Sample sample = ((ResultsFile)(resultsFile as ResultsFileMercury)).Sample as X3Sample;
            sample.BName = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleBName;
            sample.CName = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleCName;
            // Pan and sample masses from the test are scaled by the micro-to-unit multiplier
            // before they are stored.
            sample.SampleBPanMass = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleBPan.PanMass.DoubleValue * TestConstants.DbMultiplierFromMicroToUnit;
            sample.SampleBSize = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleBPan.SampleMass.DoubleValue * TestConstants.DbMultiplierFromMicroToUnit;
            sample.SampleBPanNumber = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleBPanNumber;
            sample.SampleCPanMass = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleCPan.PanMass.DoubleValue * TestConstants.DbMultiplierFromMicroToUnit;
            sample.SampleCSize = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleCPan.SampleMass.DoubleValue * TestConstants.DbMultiplierFromMicroToUnit;
            sample.SampleCPanNumber = ((IDscMultiSampleSupport)TheExecutionService.CurrentTest).SampleCPanNumber;

            // The use flags come from the current test's procedure, not from the procedure
            // argument.
            sample.UseSampleA = ((IDscProcedure)TheExecutionService.CurrentTest.Procedure).UseSampleA;
            sample.UseSampleB = ((IDscProcedure)TheExecutionService.CurrentTest.Procedure).UseSampleB;
            sample.UseSampleC = ((IDscProcedure)TheExecutionService.CurrentTest.Procedure).UseSampleC;
        }

        /// <summary>
        /// Builds a summary from the calibration stored on the Cortex node. It returns null when
        /// nothing is stored, when the type has no case, or when construction throws.
        /// </summary>
        public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {

             Thermal.Mercury.InstrumentSupport.IMercuryCalibrationBinaryReadableWritable binaryData = TheMercuryInstrument.Cortex.GetCalibration(type);

            if (binaryData == null) return null;

            try
            {
                switch (type)
                {
                    case CalibrationTypes.Tzero:
                    case CalibrationTypes.VerifyTzero:
                        #pragma warning disable S1905
                            return new DscCalData(TheMercuryInstrument as IDSCInstrument, binaryData);
                        #pragma warning restore S1905
                    case CalibrationTypes.Temperature:
                        #pragma warning disable S1905
                            // Temperature and Kcell summaries are given this instrument object,
                            // while the other types are given the inner device object.
                            return new MultiTempCalData(this, binaryData);
                        #pragma warning restore S1905
                    case CalibrationTypes.Kcell:
                         #pragma warning disable S1905
                            return new MultiKcellCalData(this, binaryData);
                        #pragma warning restore S1905
                    case CalibrationTypes.DirectCp:
                    case CalibrationTypes.RevCp:
                    case CalibrationTypes.MasterCp:
                        #pragma warning disable S1905
                            return new CpCalData(TheMercuryInstrument as IDSCInstrument, binaryData);
                        #pragma warning restore S1905
                }
            }
            catch (Exception)
            {
                //swallow
            }
            return null;
        }

        /// <summary>
        /// Any item the base has already adjusted is left alone. Otherwise the camera view command
        /// is hidden and disabled, and the return value tells whether this call handled the item.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool status = base.TweakMenuItem(mi);
            if (status)
                return true; // we've already been transformed, skip this

            if (mi.MenuCmd == "ViewCamera")
            {
                mi.Enabled = false;
                mi.Visible = false;
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an
        /// ISupportCustomResultManagerDefaults reference.
        /// </summary>
        IResultsManagerDefaultSettings ISupportCustomResultManagerDefaults.GetDefaultResultsManagerSettings()
        {
            return new ResultsManagerMultiDscDefaultSettings();
        }

        /// <summary>
        /// Each read of the property creates a new helper.
        /// </summary>
        public override FileTokenHelper TokenHelper => new MercuryDSCMultiSampleFileTokenHelper();

        /// <summary>
        /// Uses the backing field instead of the property, so TheMercuryInstrument must have been
        /// read at least once, or a null device is passed.
        /// </summary>
        protected override IAutoCalInterface GetTzeroAutoCal(Guid guid)
        {
            return new TZeroVerifyAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
        }
        /// <summary>
        /// Like the Tzero method, this passes the backing field, which holds a device only after
        /// the property has been read.
        /// </summary>
        protected override IAutoCalInterface GetTempAutoCal(Guid guid)
        {
            return new TempVerifyAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
        }

        // Interface implementation
        public override bool PerformEndResultFileTask(object item = null)
        {
            // The end-of-file task needs a multi-sample results file, and a null or different
            // results type fails here with false. Calibration and verification runs go straight to
            // the base task. Other runs are optionally split into files, always zone-split, and
            // then finish in the base task only when file splitting is off.
            if (!(Results is ResultsFileMercuryDscMultiSample))
            {
                TheNotificationService.LogDebugMessage("Perform End Result File Task failed due to Results being null");
                return false;
            }

            if (((ResultsFileMercury) Results).TestObject == null)
            {
                TheNotificationService.LogDebugMessage(@"Perform End Result File Task failed due to Test Object being null");
                return false;
            }

            // Calibration or verification files skip both splitters. If the base task throws, only
            // the inner exception is logged and false is returned.
            if (DscTestTypes.IsCalibrationOrVerficiation(((ResultsFileMercury) Results).TestObject.TestType))
            {
                try
                {
                    return base.PerformEndResultFileTask(null);
                }
                catch (Exception e)
                {
                    TheNotificationService.LogDebugMessage(@"Base class perform end result file task threw an exception: " + e.InnerException);
                    return false;
                }
            }

            // The user preference defaults to true when it is unset, so file splitting is on
            // unless turned off.
            bool bEnableFileBreaking = (bool)MainApp.App.Prefs.GetUserSetting("MultiSampleFileSplitting", true);
            // A document manager exists only when the application is a document-view app, and
            // without one no transformation can run.
            CalroVex.Utils.IDocumentManager dockManager = MainApp.App is IDocViewApp ? ((IDocViewApp)MainApp.App).DocumentManager : null;

            if (dockManager == null)
            {
                TheNotificationService.LogDebugMessage(@"Perform end result file task Dock Manager is null");
                return false;
            }

            if (bEnableFileBreaking)
            {
                if (Results.Doc == null)
                {
                    TheNotificationService.LogDebugMessage(@"Perform end result file task Results.Doc is null");
                    return false;
                }

                try
                {
                    // Every document the splitter produces is saved and has the batch selections
                    // applied, which requires the application to implement IPerformBatchOnDoc. A
                    // failure anywhere in this step returns false before zone splitting.
                    var subDocs = dockManager.Transform(new List<IAppDoc> { Results.Doc }, @"DscMultiSampleFileSplitterTransformation");
                    if (subDocs.Count > 0)
                    {
                        foreach (IAppDoc document in subDocs)
                        {
                            ((IAppDocEx)document).Save(null);
                            ((IPerformBatchOnDoc)MainApp.App).ApplyBatchSelectionsToDoc((IResultsDoc)document);
                        }
                    }
                }
                catch (Exception e)
                {
                    TheNotificationService.LogDebugMessage(@"Perform end result file task threw exception in transformation MultiSampleFileSplitter: " + e);
                    return false;
                }
            }

            try
            {
                // Zone splitting runs whether or not file splitting is on, and its returned
                // documents are not used here.
                dockManager.Transform(new List<IAppDoc> { Results.Doc }, @"DscMultiSampleZoneSplitterTransformation");
            }
            catch (Exception e)
            {
                TheNotificationService.LogDebugMessage(@"Perform end result file task threw exception in transformation DscMultiSampleZoneSplitterTransformation: " + e);
                return false;
            }

            // With splitting on, the task ends here without the base task. For example, with the
            // preference false, the zone split runs and the base task's result is returned.
            if (bEnableFileBreaking)
            {
                return true;
            }
            return base.PerformEndResultFileTask(null);
        }

        /// <summary>
        /// Returns signal numbers mapped to display text for the selection list. It draws on the
        /// extended list from the Cortex node, cell type, heat flow type, modulation and the sample
        /// positions in use.
        /// </summary>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            var signallist = new Dictionary<int, string>();

            // This branch returns early, so none of the later filtering applies. It lists every
            // DSCSignalIds value except 0 and 620 that the signals service knows for this
            // instrument type, keyed by number and named by enum name.
            if (InstAccess.userLevel != @"Normal") // hack if user level is not defined display everything as usual
            {
                foreach (DSCSignalIds signal in Enum.GetValues(typeof(DSCSignalIds)))
                {
                    if ((int)signal != 0 && (int)signal != 620 && _theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, (int)signal))
                        signallist.Add((int)signal, signal.ToString());
                }
                return signallist;
            }

            // The list from the Cortex node is changed in place by the steps below.
            var xsignallist = TheMercuryInstrument.Cortex.GetExtendedSignals();

            // Extended-range cells drop signals 222, 223 and 265 if present.
            if (((DSCFEPNode)TheMercuryInstrument.FEP).CellType == CellTypes.EXTENDED_RANGE)
            {
                if (xsignallist.Contains(222))
                    xsignallist.Remove(222);
                
                if (xsignallist.Contains(223))
                    xsignallist.Remove(223);
                
                if (xsignallist.Contains(265))
                    xsignallist.Remove(265);
            }

            // Only single-sample devices add a heat-flow-specific list, and anything other than
            // the two Ultra types gets the T1 list.
            if (!(TheMercuryInstrument as DSCInstrument).IsMultiSample)
            {
                switch (((DSCCortexNode)TheMercuryInstrument.Cortex).HeatFlowType)
                {
                    case MercuryHeatFlowType.UltraT:
                        xsignallist.AddRange(SignalLists.ExtendedT4Signals);
                        break;
                    case MercuryHeatFlowType.UltraTPremier:
                        xsignallist.AddRange(SignalLists.ExtendedT4PSignals);
                        break;
                    default:
                        xsignallist.AddRange(SignalLists.ExtendedT1Signals);
                        break;
                }
            }

            // Modulated runs add the modulated extended signals, plus a multi-sample set on
            // multi-sample devices, skipping numbers already present.
            if (modulated)
            {
                foreach (int signal in SignalLists.ModulatedExtendedSignals.Where(signal => !xsignallist.Contains(signal)))
                {
                    xsignallist.Add(signal);
                }

                if ((TheMercuryInstrument as DSCInstrument).IsMultiSample)
                {
                    foreach (int signal in SignalLists.MsModulatedExtendedSignals.Where(signal => !xsignallist.Contains(signal)))
                    {
                        xsignallist.Add(signal);
                    }
                }
                
            }

            // Only numbers known to the signals service are kept, and duplicates are skipped. The
            // display text here is the number itself, so signal 222 appears as "222".
            foreach (var signal in xsignallist)
            {
                if (_theSignalsService.ContainsKey(TheMercuryInstrument.GetInstrumentType, signal) && !signallist.ContainsKey(signal))
                    signallist.Add(signal, signal.ToString()); // make sure we don't have redundant signals
            }

            // On multi-sample devices, a signal whose metadata ties it to any pan position that is
            // switched off on the Cortex node is removed.
            if ((TheMercuryInstrument as DSCInstrument).IsMultiSample) // if it's a multi sample remove unused samples fromt the list
            {
                var signalEnumerate = TheSignalsService.GetEnumerator(MercuryInstrumentTypes.RootInstrument);

                // The loop iterates over a copy, so entries can be removed from signallist while
                // it runs.
                foreach (var signal in new List<KeyValuePair<int, string>>(signallist))
                {
                    // FirstOrDefault on key-value pairs yields a default pair with a null Value
                    // when the key is missing, and the check below then skips that signal.
                    var tmp = signalEnumerate.FirstOrDefault(x => x.Key == signal.Key);

                    if (tmp.Value == null || tmp.Value.MetaData == null)
                        continue;
                    if (!(tmp.Value.MetaData is IMercuryDSCMultiSampleVariableAssociations meta))
                        continue;

                    if (meta.SampleLocation.Any(x => x == SampleLocationEnum.PanPositionA) && !(((DSCMultiSampleCortexNode)TheMercuryInstrument.Cortex).UseSampleA))
                    {
                        // The entry is found by its text, which is unique in this path because
                        // each text is its own number.
                        signallist.Remove(signallist.FirstOrDefault(x => x.Value == signal.Value).Key);
                    }
                    if (meta.SampleLocation.Any(x => x == SampleLocationEnum.PanPositionB) && !(((DSCMultiSampleCortexNode)TheMercuryInstrument.Cortex).UseSampleB))
                    {
                        signallist.Remove(signallist.FirstOrDefault(x => x.Value == signal.Value).Key);
                    }
                    if (meta.SampleLocation.Any(x => x == SampleLocationEnum.PanPositionC) && !(((DSCMultiSampleCortexNode)TheMercuryInstrument.Cortex).UseSampleC))
                    {
                        signallist.Remove(signallist.FirstOrDefault(x => x.Value == signal.Value).Key);
                    }
                }
            }

            // In the normal-user path the result holds only numbers the signals service
            // recognises, with no number listed twice.
            return signallist;
        }

    }
}
