using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Prism;
using Prism.Regions;
using Prism.Unity;
using CalroVex.AppCommonBootstrapper;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.InstrumentMercuryTma;
using CalroVex.InstrumentMercuryTmaRH;
using CalroVex.InstrumentMercuryTmaRH.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTma;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosTma;
using CalroVex.InstrumentTriosTma.AutoCalClasses;
using CalroVex.InstrumentTriosTmaRH.Transforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.AutoCalClasses;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;


using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tma.TmaRH.Model.InstrumentService.InstrumentMercuryTmaRH;


using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.InstrumentTriosTmaRH
{
    /// <summary>
    /// Class for TMA RH instrument
    /// </summary>
    public class TriosTmaRHInstrument : TriosTmaInstrument
    {
        #region fields
        /// <summary>
        /// CTE analysis limits and the single-point value shared by all three default standards;
        /// each access to DefaultCTEStandards builds new standard objects from them.
        /// </summary>
        private static float LowerCTELimit = 30.0f;
        private static float UpperCTELimit = 110.0f;
        private static float SinglePointValue = 50.0f;

        /// <summary>
        /// Reference expansion coefficients keyed by temperature in 25-degree steps from 0 to 150,
        /// the same range passed as 150 and 0 to the CTE standards below. These dictionaries are
        /// public and mutable, so any change made to them affects every standard built afterwards.
        /// </summary>
        public static Dictionary<float, float> AluminiumDictRH = new Dictionary<float, float>()
        {
            {0, 22.60f},
            {25, 23.10f},
            {50, 23.60f},
            {75, 24.05f},
            {100, 24.50f},
            {125, 25.00f},
            {150, 25.50f}
        };

        public static Dictionary<float, float> PlatinumDictRH = new Dictionary<float, float>()
        {
            {0, 8.85f},
            {25, 8.93f},
            {50, 9.01f},
            {75, 9.095f},
            {100, 9.18f},
            {125, 9.28f},
            {150, 9.38f}
        };

        public static Dictionary<float, float> CopperDictRH = new Dictionary<float, float>()
        {
            {0, 16.31f},
            {25, 16.59f},
            {50, 16.87f},
            {75, 17.15f},
            {100, 17.43f},
            {125, 17.71f},
            {150, 17.99f}
        };

        private object lockObject = new object();
        #endregion fields

        static TriosTmaRHInstrument()
        {
            // The static constructor runs once per AppDomain, so the sorption transformation is
            // registered once, before the first instance or static member is used.
            AnalysisManager.Instance.RegisterTransformation(new SorptionIsothermTmaRHTransformation());
        }
        #region constructors

        /// <summary>
        /// instance of TMA RH instrument constructor
        /// </summary>
        /// <param name="uiHandler"> UI handler</param>
        /// <param name="instAccess">Instrument Access</param>
        public TriosTmaRHInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
            : base(uiHandler,instAccess)
        {
            // The constructor replaces the process-wide bootstrapper singleton, so the instrument
            // constructed most recently is the one the container uses.
            CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper = new CalroVex.TmaBootstrapper.Bootstrapper(this);
            TmaRHSignalToVariableDictionary.PopulateTMARHSignalToVariableDictionary();
        }
        #endregion constructors

        #region methods

        /// <summary>
        ///  this method adds empty zones to the results file for test types which have not signals coming from the instrument but needs to be plotted.
        ///  <param name="rf">Referance to result file</param>
        ///  <returns>bool flag whether new zones are required or not</returns>
        /// </summary>
        public override bool AddEmptyZones(IResultsFile rf)
        {
            // Do not use ResultsFileTMARH because it does not work with DMA files when selecting open with TMARH file
            if (rf == null || !(rf is ResultsFileMercuryTMARH))
                return false;

            var r = rf as ResultsFileMercuryTMARH;
            if(r.TestObject == null) return false;
            return r.TestObject.TestType == MercuryProcedureType.SorptionIsothermTmaRH;
        }

        #region overrides from Tri.Device
        /// <summary>
        /// Gets The Mercury TMARH Instrument
        /// </summary>
        public override IMercuryInstrument TheMercuryInstrument
        {
            get
            {
                // The instrument is created lazily on first access. Syslog is initialised before
                // the logger is attached. This getter takes no lock, so two threads reading it at
                // the same moment could each build an instance.
                if (_theMercuryInstrument == null)
                {
                    _theMercuryInstrument = new MercuryTmaRHInstrument();
                    InitializeSyslog();
                    _theMercuryInstrument.Log = new MercuryLogger();
                }
                return _theMercuryInstrument;
            }
        }

        /// <summary>
        /// Get the Mercury TMARH Segment Factory
        /// </summary>
        public override IInstrumentItemSegmentFactory TheMercurySegmentFactory
        {
            get { return TMARHInstrumentItemSegmentFactory.Instance; }
        }

        /// <summary>
        /// Gets the Mercury protocol version
        /// </summary>
        public override int TriosInstrumentProtocolVersion
        {
            // The protocol version is fixed at 1 for this instrument.
            get { return 1; }
        }

        /// <summary>
        /// initialize all signal value in to dictionary
        /// </summary>
        /// <param name="modulated">Boolean indicating modulated</param>
        public override Dictionary<int, string> ExtraSignalList(bool modulated)
        {
            Dictionary<int, string> tempList = new Dictionary<int, string>();
            // Any user level other than exactly "Normal", compared with case, takes the service
            // branch and lists every TmaRH signal by enum name except STATUS and the humidity
            // signal.
            if (InstAccess.userLevel != "Normal")
            {
                // add the extended signals for service mode
                foreach (int i in Enum.GetValues(typeof(TmaRHSignalIds)))
                {
                    if ((i != (int)TmaRHSignalIds.STATUS) &&
                        (i != (int)TmaRHSignalIds.MERCURY_GENERAL_RHHUMIDITY))
                        tempList.Add(i, ((TmaRHSignalIds)i).ToString());
                }
                return tempList;
            }

            List<int> signalList = new List<int>();
            signalList.AddRange(TmaRHSignalLists.TmaRHExtendedSignalList);
            // In normal mode an extended signal is listed only when the signals service knows it
            // for this instrument type, and it is labelled by its numeric id rather than a name.
            // The duplicate check guards against the extended list holding the same id twice,
            // since Dictionary.Add throws on a repeated key.
            foreach (int id in signalList.Where(signal => _theSignalsService.ContainsKey((TheMercuryInstrument).GetInstrumentType, signal)).Where(signal => !tempList.ContainsKey(signal)))
            {
                tempList.Add(id, id.ToString(CultureInfo.CurrentCulture));
            }

            return tempList;
        }

        /// <summary>
        /// List of all know signals.
        /// </summary>
        /// <returns>all know signals</returns>
        public override List<int> AllKnownSignals()
        {
            return _theSignalsService.Keys((TheMercuryInstrument).GetInstrumentType).ToList();
        }

        /// <summary>
        /// Description: Populate the actual test list to be shown depending on the mode and user level.
        /// </summary>
        /// <param name="testMode">See enum MercuryTestMode</param>
        /// <param name="userLevel">Instrument user level</param>
        /// <returns></returns>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.OPERATOR)
        {
            // The list is rebuilt under a lock on every call, so concurrent callers never share
            // one list instance.
            lock (lockObject)
            {
                List<KeyValuePair<MercuryProcedureType, string>> tests = new List<KeyValuePair<MercuryProcedureType, string>>();
                // Calibration mode lists only the calibration tests and skips the standard
                // and service types entirely.
                if (testMode == MercuryTestMode.Calibration)
                {
                    tests.AddRange(TmaRHTestTypes.TestTypeCalibrationList);
                    return tests;
                }
                tests.AddRange(TmaRHTestTypes.GetStandardTypes());
                // This compares the instance's UserLevel, not the userLevel parameter, so the
                // argument passed in has no effect on which tests are listed. Lower enum values
                // rank higher here: service types appear for SERVICE and any level ordered before
                // it.
                if (UserLevel <= UserLevels.SERVICE)
                    tests.AddRange(TmaRHTestTypes.GetServiceTypes());
                return tests;
            }
        }

        /// <summary>
        /// Gets all test types
        /// </summary>
        /// <returns>List of all test types</returns>
        public override List<KeyValuePair<MercuryProcedureType, string>> GetTestList()
        {
            return TmaRHTestTypes.GetAllTypes();
        }

        /// <summary>
        /// Description: Populate the actual test mode list.
        /// </summary>
        /// <param name="userLevel">Instrument user level</param>
        /// <returns>Test mode list</returns>
        public override List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.OPERATOR)
        {
            return TmaTestModes.GetModeList(userLevel);
        }

        /// <summary>
        /// Look for the name for a given test type
        /// </summary>
        /// <param name="testType">test type</param>
        /// <returns>test name as a string (test.TheName on MercuryTmaTestDictionary or MercuryTmaCalibrationTestDictionary)</returns>
        public override string GetTestTypeName(MercuryProcedureType testType)
        {
            return TmaRHTestTypes.GetName(testType);
        }

        /// <summary>
        /// Gets a list for the signals visible or hidden, depending of the UserLevel
        /// </summary>
        /// <param name="userLevel">Instrument user level</param>
        /// <returns>list of signals</returns>
        public override List<int> GetUserLevelSignals(ApplicationUserLevel userLevel)
        {
            // No signals are filtered by user level for this instrument, whatever level is passed.
            return new List<int>();
        }

        /// <summary>
        /// Initialize zone
        /// </summary>
        /// <param name="procedure">Mercury procedure</param>
        /// <param name="resultsFile">reference to IResultsFile</param>
        /// <returns>IResultsZone to be returned to base class</returns>
        protected override IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile)
        {
            var procedureType = procedure.TemplateType;
            var isolatedCalibrationProcedures = new List<MercuryProcedureType>()
            {
                MercuryProcedureType.CalibrationCTE
            };

            IResultsZone rz;

            // Calibration procedures, and CalibrationCTE even when it is not flagged as a
            // calibration, get a time/temperature zone instead of a TMA zone; add any other type
            // that must be handled this way to the list above.
            if (procedure.IsCalibration || isolatedCalibrationProcedures.Contains(procedure.TemplateType))
            {
                rz = resultsFile.AddZone(ProcedureType.TIME_TEMP_NON_TMA, ResultsFile.AddDefaultVariables.TIME_EFFECTIVE | ResultsFile.AddDefaultVariables.TIME_ACTUAL, FromExperiment.IGNORE_EXPERIMENT);
                // Only CalibrationCTE receives a non-zero ramp type in the calibration branch; every
                // other calibration zone keeps ramp type 0.
                if (procedureType == MercuryProcedureType.CalibrationCTE)
                    //Setting non-zero to stop the zone label from being shown as "ramp end and/or abortmode" 
                    rz.RampType = (int)ResultsRampType.RF_RampType_Time_TMA;
                else
                    rz.RampType = 0;
            }
            else
            {
                rz = resultsFile.AddZone(ProcedureType.MOD_TMA_ND1, ResultsFile.AddDefaultVariables.TIME_EFFECTIVE | ResultsFile.AddDefaultVariables.TIME_ACTUAL, FromExperiment.IGNORE_EXPERIMENT);
                switch (procedureType)
                {

                    case MercuryProcedureType.Expansion:
                        rz.RampType = (int)ResultsRampType.RF_RampType_Expansion_TMA;
                        break;
                    case MercuryProcedureType.Penetration:
                        rz.RampType = (int)ResultsRampType.RF_RampType_Penetration_TMA;
                        break;
                    case MercuryProcedureType.Constant_Feed:
                        rz.RampType = (int)ResultsRampType.RF_RampType_ConstantForce_TMA;
                        break;
                    case MercuryProcedureType.StressRelaxation:
                        rz.RampType = (int)ResultsRampType.RF_RampType_StressRelaxation_TMA;
                        break;
                    case MercuryProcedureType.TENSILE:
                        rz.RampType = (int)ResultsRampType.RF_RampType_Tensile_TMA;
                        break;
                    case MercuryProcedureType.Mod_Expansion:
                        rz.RampType = (int)ResultsRampType.RF_RampType_ModulatedExpansion_TMA;
                        break;
                    case MercuryProcedureType.Mod_Penetration:
                        rz.RampType = (int)ResultsRampType.RF_RampType_ModulatedPenetration_TMA;
                        break;
                    case MercuryProcedureType.Dynamic_Force:
                        rz.RampType = (int)ResultsRampType.RF_RampType_DynamicForce_TMA;
                        break;
                    case MercuryProcedureType.Dynamic_Strain:
                        rz.RampType = (int)ResultsRampType.RF_RampType_DynamicStrain_TMA;
                        break;
                    case MercuryProcedureType.SORPTION_ISOTHERM_SLOW:
                        rz.RampType = (int)ResultsRampType.RF_RampType_SorptionSlowTmaRH;
                        break;
                    case MercuryProcedureType.SORPTION_ISOTHERM_FAST:
                        rz.RampType = (int)ResultsRampType.RF_RampType_SorptionFastTmaRH;
                        break;
                    case MercuryProcedureType.QUASI_STATIC_THERMOMECHANICAL_ANALYSIS:
                        rz.RampType = (int)ResultsRampType.RF_RampType_QuasiStaticThermomechanicalAnalysis_TMA;
                        break;
                    case MercuryProcedureType.Creep:
                        rz.RampType = (int)ResultsRampType.RF_RampType_Creep_TMA;
                        break;
                    case MercuryProcedureType.Multi_Strain:
                        rz.RampType = (int)ResultsRampType.RF_RampType_MultiStrain_TMA;
                        break;
                    case MercuryProcedureType.MultiFrequencyStrain:
                        rz.RampType = (int)ResultsRampType.RF_RampType_MultiFrequencyStrain_TMA;
                        break;
                    case MercuryProcedureType.Stress_Strain:
                        rz.RampType = (int)ResultsRampType.RF_RampType_StressStrain_TMA;
                        break;
                    default:
                        rz.RampType = (int)ResultsRampType.RF_RampType_Unknown;
                        break;
                }
                // Procedure types numbered 87 or higher get only a debug log entry; the zone is
                // still returned with whatever ramp type the switch assigned, so an unrecognised
                // type is recorded but never stops zone creation.
                if ((int)procedureType >= 87)
                {
                    TheNotificationService.LogDebugMessage("Unknown Procedure Type found in InitializeZone: " + procedureType.ToString(), false);
                }
            }

            return rz;
        }

        public override bool ContinueSequence(ITest test)
        {
            // The base class gets the first say; when it declines, the auto-cal is neither
            // replaced nor consulted.
            if (!base.ContinueSequence(test))
                return false;

            // An empty calibration GUID always resets to an empty auto-cal. A new auto-cal is
            // built only when the GUID differs from the current one, so consecutive tests sharing
            // a GUID keep the same auto-cal and whatever state it holds.
            if (test.AutoCalibrationGuid == Guid.Empty)
                _autoCal = new EmptyAutoCal(TheExecutionService, test.AutoCalibrationGuid);
            else if (test.AutoCalibrationGuid != _autoCal.Guid)
                _autoCal = CreateAutoCalFromProcedureType(test.TestType, test.AutoCalibrationGuid);


            return _autoCal.ContinueSequence(test);
        }

        /// <summary>
        /// Standard CTE list
        /// </summary>
        public override List<MercuryCTEStandard> DefaultCTEStandards
        {
            get
            {
                // A fresh list is returned on every read, so a caller that edits it leaves the
                // defaults untouched.
                return new List<MercuryCTEStandard>
                {
                    new MercuryCTEStandard(DefaultStandardsEnum.Aluminum, Resources.Aluminum, 150, 0, TriosTmaRHInstrument.AluminiumDictRH, CTEAnalysisModelSelection.DEFAULT, UpperCTELimit, LowerCTELimit, SinglePointValue),
                    new MercuryCTEStandard(DefaultStandardsEnum.Platinum, Resources.Platinum, 150, 0, TriosTmaRHInstrument.PlatinumDictRH, CTEAnalysisModelSelection.DEFAULT, UpperCTELimit, LowerCTELimit, SinglePointValue),
                    new MercuryCTEStandard(DefaultStandardsEnum.Copper, Resources.Copper, 150, 0, TriosTmaRHInstrument.CopperDictRH, CTEAnalysisModelSelection.DEFAULT, UpperCTELimit, LowerCTELimit, SinglePointValue)
                };
            }
        }

        protected override IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid)
        {
            IAutoCalInterface returnType;
            switch (procedureType)
            {
                case MercuryProcedureType.CalibrationCTE:

                    // This uses the backing field directly, so it is null if TheMercuryInstrument
                    // has never been read.
                    returnType = new CTECalAutoCal(_theMercuryInstrument, TheExecutionService, guid, TheNotificationService);
                    break;
                default:
                    returnType = new EmptyAutoCal(TheExecutionService, guid);
                    break;
            }
            return returnType;
        }

        #endregion overrides from Tri.Device
        #region overrides from TriosInstrument

        /// <summary>
        /// Create new results file for this instrument
        /// </summary>
        /// <returns></returns>
        public override ResultsFileMercury CreateNewResultsFile()
        {
            // The base call runs for whatever side effects it has; its result is thrown away and
            // replaced with a TMARH results file that is stamped with the instrument's protocol
            // and IDD versions.
            base.CreateNewResultsFile();

            return new ResultsFileMercuryTMARH
            {
                InstrumentProtocolVersion = TheMercuryInstrument.InstrumentProtocolVersion,
                InstrumentCommonIDDVersion = TheMercuryInstrument.Cortex.CommonIDDVersion
            };
        }

        /// <summary>
        /// Get instrument type
        /// </summary>
        public override InstrumentType InstrumentType
        {
            get { return InstrumentType.TMARH; }
        }

        /// <summary>
        /// Connect to tma instrument
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            // The CTE standard list is handed to the test service before connecting, so it is
            // already in place whether the connection succeeds or fails.
            TheTestService.StandardCTEList = CTEStandardList;
            if (base.Connect())
                return true;

            return false;
        }
        #endregion overrides from TMAInstrument
        #region overrides
        /// <summary>
        /// Process record from instrument
        /// </summary>
        /// <param name="r">Returned record from instrument</param>
        /// <param name="resultsFile">reference to IResultsFile</param>
        /// <param name="backupPoint"></param>
        protected override void ProcessRecord(IMercuryRecord r, IResultsFile resultsFile = null, bool backupPoint = true)
        {
            // The base class handles the record first; the tag-specific work below runs after it.
            base.ProcessRecord(r, resultsFile, backupPoint);
            switch (r.Tag)
            {
                case "GET ": // Call back from Get

                    MercuryGetRecord getRecord = r as MercuryGetRecord;
                    Mercury.General.ResultsFileMercury resultsFileMercury =Results as Mercury.General.ResultsFileMercury;
                    // Only GET replies with this substatus carry a procedure. The first 4 bytes of
                    // the data are skipped before decoding, so the payload must be at least 4
                    // bytes long or GetRange throws. Nothing is decoded when there is no Mercury
                    // results file.
                    if (getRecord != null && getRecord.Substatus == 0x06000001u)
                    {
                        Exception exception;
                        IMercuryProcedure procedure = new TMACmdSetProcedureAction();
                        if (resultsFileMercury != null)
                            InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, 
                                getRecord.Data.Count - 4), resultsFileMercury.InstrumentProtocolVersion, out exception);
                    }
                    break;

                case "BLOB": // Call back from Data Blob
                    break;

                case "STAT": // Callback from Status
                    MercuryStatRecord statusRecord = r as MercuryStatRecord;
                    // The status record is decoded only for this substatus, using the same 4-byte
                    // skip. The cast is not null-checked, so a "STAT" record that is not a
                    // MercuryStatRecord throws here.
                    if (statusRecord.Substatus == 0x00020003u)
                    {
                        Exception exception;
                        new MercuryProcedureStatus().FromBinary(statusRecord.Data.GetRange(4,
                            statusRecord.Data.Count - 4), TheMercuryInstrument.InstrumentProtocolVersion, out exception);
                    }
                    break;

                case "SGMT": // Segment callback
                    break;
            }
        }

        /// <summary>
        ///  Gets the string corresponding to a segment
        /// </summary>
        /// <param name="uiSegment">This is the representation of the UI TMA Segment</param>
        /// <param name="instrumentSegment"> This is the hardware level TMA Segment. </param>
        /// <returns>String representing the segment</returns>
        protected override string GetStringForNewZone(ISegment uiSegment, MercurySgmtRecord instrumentSegment)
        {
            string name = "";


            var segment = instrumentSegment.CreateSegment(TMARHInstrumentItemSegmentFactory.Instance);
            // Segments with this id get a humidity step-with-abort label, for example "Step 50%RH
            // 10 min to 5 % with abort". When uiSegment is not null but is some other segment
            // type, the name is left empty.
            if (segment.Id == 0x00030083u)
            {
                if (uiSegment != null)
                {
                    if (uiSegment is TmaRHStepHumidityAbortSegment)
                    {
                        var abortSegment = uiSegment as TmaRHStepHumidityAbortSegment;
                        name = Resources.Step
                               + " "
                               + abortSegment.Value
                               + Resources.PercentRHUnit
                               + " "
                               + abortSegment.Value2
                               + " "
                               + abortSegment.Units2
                               + " "
                               + Resources.to
                               + " "
                               + abortSegment.Value3
                               + " % "
                               + Resources.withAbort;
                    }
                }
                else
                {
                    // With no UI segment, the hardware segment's own name is used.
                    name = segment.Name;
                }
            }
            else
            {
                name = base.GetStringForNewZone(uiSegment, instrumentSegment);
            }

            return name;
        }

        /// <summary>
        /// Allowed variables for imported file
        /// </summary> 
        public List<Guid> AllowedVariablesForImport
        {
            get
            {
                return new List<Guid>
                {
                    VariableConstants.ExperimentTimeSeconds,
                    VariableConstants.Temperature,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdDimensionChange_um,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdFepForceRequested_N,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdFepCumulativeForceRequested_N,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdSampleGasFlowRate_mLperMin,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdFepInitialLength_um,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdFepStress_MPa,
                    CalroVex.ThermalCommon.ThermalVariableConstants.IdFepStrain_Percent
                 };
            }
        }

        #endregion overrides from TMAInstrument
        
        /// <summary>
        /// CreateCalSummaryFromInstrument
        /// </summary>
        /// <param name="type">TMARH CalibrationTypes</param>
        /// <returns>calibration summary, or null</returns>
        public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {
            IMercuryCalibrationBinaryReadableWritable cordexCalibration =
                        TheMercuryInstrument.Cortex.GetCalibration(type);

            if (cordexCalibration == null)
                return null;

            try
            {
                // Only the two CTE calibration types produce a summary. Any exception raised while
                // building it is logged, and the method returns null, the same result as an
                // unsupported type or no calibration on the instrument.
                if (type == CalibrationTypes.CTE || type == CalibrationTypes.MTMACTE)
                    return new CalroVex.InstrumentTriosTma.CalibrationSummaryTma.TmaCTECalData(this, cordexCalibration);
            }
            catch (Exception ex)
            {
                TheNotificationService.LogDebugMessage("Could not build calibration summary from instrument for " + type + ": " + ex, false);
            }
            return null;
        }

        /// <summary>
        /// Read the derived calibration summary
        /// </summary>
        /// <param name="type">calibration type</param>
        /// <param name="reader">binary reader with cal summary data</param>
        /// <param name="testService">test service</param>
        /// <returns>returns cal summary</returns>
        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null)
        {
            ICalibrationSummaryBase summary = null;
            bool read = false;
            // When no test service is supplied, an instrument-specific one is created for this
            // read.
            var testServiceToUse = testService ?? CreateInstrumentSpecificTestService();
            if (type == CalibrationTypes.MTMACTE || type == CalibrationTypes.CTE)
            {
                summary = new CalroVex.InstrumentTriosTma.CalibrationSummaryTma.TmaCTECalData(this.TheMercuryInstrument as IMercuryTmaInstrument, testServiceToUse);
                read = summary.Read(reader, null, null);
            }
            else
            {
                // Every type that is not CTE is read as temperature calibration data.
                summary = new CalroVex.InstrumentTriosTma.CalibrationSummaryTma.TmaTempCalData(this.TheMercuryInstrument as IMercuryTmaInstrument, testServiceToUse);
                read = summary.Read(reader, null, null);
            }

            // A summary that fails to read is discarded, so a null return covers both read
            // failures and empty data.
            if (!read)
                return null;

            return summary;
        }

        /// <summary>
        /// Loads up the views into the form region based on the tests selected.
        /// The function looks into the MercuryProcedure and find out the tests and 
        /// loads up the correct view.
        /// </summary>
        protected override void LoadInInstrumentSpecificUserViews()
        {
            // TryResolve may return null, and that case is not checked before navigating.
            IRegionManager regionManager = UnityContainerHelper.TryResolve<IRegionManager>(this.Bootstrapper.Container);
            regionManager.RequestNavigate("FormRegion", "TmaFormView");
        }

        #region CreateSpecificCalSummary Method
        /// <summary>
        /// CreateSpecificCalSummary
        /// </summary>
        /// <param name="type">TriosTma CalibrationTypes</param>
        /// <param name="analysisFile">Analysis results file</param>
        /// <returns>CalibrationSummaryBase</returns>
        public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile)
        {
            // Only the CTE calibration types are supported; every other type yields null.
            if (type == CalibrationTypes.MTMACTE || type == CalibrationTypes.CTE)
                return new CalroVex.InstrumentTriosTma.CalibrationSummaryTma.TmaCTECalData(TheMercuryInstrument as IMercuryTmaInstrument, TheTestService, analysisFile, type);
            
            return null;
        }
        #endregion CreateSpecificCalSummary Method
        #endregion methods
    }
}
