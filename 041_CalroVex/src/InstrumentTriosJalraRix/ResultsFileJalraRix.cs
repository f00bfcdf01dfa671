/*
 * Turns the instrument's stored GET records into parameter lists for export: procedure, signals,
 * configuration, versions, calibration and the buoyancy compensation log. Each GET record is a
 * binary response found by its substatus number. It also fetches the signals and test services
 * from the document's instrument on first use. Each decoding step drops the first four bytes of a
 * record's data and passes the rest to a response type's FromBinary. When a read completes,
 * OnFastReadComplete runs ProcessBuoyancyCompensatedSignals, which checks stored weights, groups
 * zones into PREP, RUN1 and RUN2 at zones named PrepEnd and Measure1, pairs run steps and writes
 * corrected-weight columns into RUN1 steps. Boolean scalars in ScalarPool record which of the two
 * correction stages is done, so neither is repeated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentGartanorTypesTga;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using TGACmdSetProcedureAction = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGACmdSetProcedureAction;
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.ZenvoTor;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.JalraRix.Model.InstrumentGartanorTypesTga;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Resources = CalroVex.ThermalResources.Properties.Resources;
using TGASetupSectionData = CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX.TGASetupSectionData;
using ResultsMatrixCalculatorJalraRix = CalroVex.InstrumentTriosRuboTGA.ResultsMatrixCalculatorRuboTga;
using JalraRixPrintHelper = CalroVex.InstrumentTriosMercuryTGA.MercuryTgaPrintHelper;

namespace CalroVex.InstrumentTriosJalraRix
{
    /// <summary>
    /// Results file for the JalraRix instrument type. It adds decoding of that instrument's GET
    /// records and the two-stage buoyancy correction to what ResultsFileMercury supplies.
    /// </summary>
    public class ResultsFileJalraRix : ResultsFileMercury
    {
        #region Fields and Constructors

        /// <summary>
        /// Cached by the SignalsService getter on its first successful lookup; a null result is not
        /// cached, so the lookup is retried on the next call.
        /// </summary>
        private ISignalsService _signalsService;
        /// <summary>
        /// Created on first use by the TestService getter and released in Dispose, which also sets
        /// it back to null.
        /// </summary>
        private ITestService _testService;
        /// <summary>
        /// Keys of the runs dictionary built by PreBuoyancyCorrectionFindRuns; public so a caller
        /// can build its own dictionary and pass it to ProcessBuoyancyCompensatedSignals.
        /// </summary>
        public const string PrepMarker   = "PREP";
        public const string Run1Marker = "RUN1";
        public const string Run2Marker = "RUN2";

        /// <summary>
        /// Compared by exact string equality with record.Tag in AddRecord, so the trailing space is
        /// part of the match.
        /// </summary>
        private const string GetRecordTag = "GET ";
        /// <summary>
        /// Substatus numbers that select GET records from a bucket; every lookup in this class
        /// takes the first record whose Substatus equals one of these values.
        /// </summary>
        private const uint TareSubstatus = 16818184;
        private const uint SampleWeightSubstatus = 16818185;
        private const uint PrepEndWeightSubstatus = 16818186;
        private const uint MeasureWeightESubstatus = 16818187;
        private const uint MeasureWeightFSubstatus = 16818188;
        private const uint MeasureWeightGSubstatus = 16818189;
        private const uint CalibrationSubstatus = 16818190;
        private const uint PreTestWeightSubstatus = 16818191;
        private const uint StandbyRoomConditionSubstatus = 16818193;
        private const uint GasTypeSelectedSubstatus = 16818194;
        private const uint GasLineName750Substatus = 16818197;
        private const uint ConditionsSettings750Substatus = 16818198;
        /// <summary>
        /// Procedure record: read by GetProcedureParameters, GetLocalizedSignalsList and AddRecord.
        /// </summary>
        private const uint ProcedureSubstatus = 33554433;
        /// <summary>
        /// The four version substatus values are read only by GetVersionParameters, each producing
        /// at most one version entry.
        /// </summary>
        private const uint PcuVersionSubstatus = 50343936;
        private const uint PcuBootloaderVersionSubstatus = 50343939;
        private const uint TransducerVersionSubstatus = 50335744;
        private const uint TransducerBootloaderVersionSubstatus = 50335747;

        /// <summary>
        /// Fixed type identifier returned to the base class for this results file type.
        /// </summary>
        protected override short ObjectTypeId 
        {
            get { return 13813; }
        }

        /// <summary>
        /// Extends the base metadata with the procedure GUID and a reference pan number, but only
        /// when a procedure exists and its setup section is a TGASetupSectionData; otherwise the
        /// base dictionary is returned unchanged.
        /// </summary>
        public override Dictionary<string, string> Metadata
        {
            get
            {
                var baseData = base.Metadata;

                if (InstrumentLayerProcedure == null)
                {
                    return baseData;
                }

                var pcuSetup = InstrumentLayerProcedure.SetupSection as TGASetupSectionData;

                if (pcuSetup == null)
                {
                    return baseData;
                }

                // The key is written with the indexer, so an existing procedureGUID entry is
                // overwritten rather than causing an exception.
                baseData["procedureGUID"] = pcuSetup.ProcedureID.ToString();

                // For this instrument the reference pan number is always reported as the text "0".
                baseData["referencepannumber"] = "0";

                return baseData;
            }
        }

        /// <summary>
        /// Clone and CloneSelectedZones create instances through this constructor, so the copies
        /// start with the same instrument type before CopyFrom runs.
        /// </summary>
        public ResultsFileJalraRix()
        {
            InstrumentType = InstrumentType.JalraRix;
        }
        #endregion

        #region Instance Properties

        /// <summary>
        /// Returns null when there is no document or when its instrument is not a
        /// TriosMercuryCommonInstrument; the service is taken from that instrument's
        /// TheSignalsService.
        /// </summary>
        public override ISignalsService SignalsService
        {
            get
            {
                if (_signalsService != null)
                {
                    return _signalsService;
                }

                if (Doc == null)
                {
                    return null;
                }

                var inst = Doc.Instrument as TriosMercuryCommonInstrument;

                if (inst == null)
                {
                    return null;
                }

                _signalsService = inst.TheSignalsService;

                return _signalsService;
            }
        }

        /// <summary>
        /// Returns null once Dispose has set _isDisposing, so no new service is created during or
        /// after disposal. Otherwise it builds a ZenvoTor once and reuses it.
        /// </summary>
        public override ITestService TestService
        {
            get
            {
                if (_isDisposing)
                {
                    return null;
                }

                if (_testService != null)
                {
                    return _testService;
                }

                if (Doc == null)
                {
                    return null;
                }
                
                // The same instrument supplies the units, instrument, application and notification
                // services for the new test service.
                var inst = Doc.Instrument as TriosMercuryCommonInstrument;

                // SignalsService is evaluated here, so the signals service is resolved and cached
                // before the test service is built around it.
                _testService = new ZenvoTor.ZenvoTor(inst.TheUnitsService, inst.TheMercuryInstrument, inst.TheApplicationService, inst.TheNotificationService, SignalsService);

                // The instrument object itself becomes the plugin delegate of the test service;
                // the explicit cast requires it to implement ITestServiceTriosPluginDelegate.
                _testService.TriosPluginDelegate = (ITestServiceTriosPluginDelegate)inst;

                return _testService; 
            }
        }

        #endregion 

        #region Virtual Overrides

        /// <summary>
        /// Factory hook for the base class: supplies the set-procedure command type used for this
        /// instrument.
        /// </summary>
        public override MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return new TGACmdSetProcedureAction();
        }

        /// <summary>
        /// Supplies the shared singleton segment factory instead of creating a new one per call.
        /// </summary>
        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            return JalraRixInstrumentItemSegmentFactory.Instance;
        }

        /// <summary>
        /// The only extra content this type adds to the list is the buoyancy compensation log
        /// section.
        /// </summary>
        public override void PopulateListEx(List<MercuryGetRecord> getBucket, IParameterInformationList parameterList)
        {
            GetBuoyancyCompensationLog(getBucket, parameterList);
        }

        /// <summary>
        /// Builds the procedure section: procedure name and test type come from ProcedurePreamble,
        /// and the sample name, notes, project and operator come from Sample. The procedure record
        /// is looked up and decoded first.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            var pcuData = getBucket.FirstOrDefault(x => x.Substatus == ProcedureSubstatus);

            var pcuProcedureSetupResponse = new TGACmdGetProcedureAction();

            Exception ex;

            // GetRange(4, Count - 4) skips the first four bytes of the payload before decoding.
            pcuProcedureSetupResponse.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

            var procedurePreamble = ProcedurePreamble;

            var parameterInformationList = new ParameterInformationList(
                    exportModes,
                    ParameterInformation.CreateString(procedurePreamble.Test_ProcedureName, null, Resources.ProcedureName, default(Guid), "ProcedureName"),
                    ParameterInformation.CreateString(Sample.Name, null, Resources.SampleName, default(Guid), "SampleName"),
                    ParameterInformation.CreateString(Sample.Notes, null, Resources.Comments, default(Guid), "Comments"),
                    ParameterInformation.CreateString(Sample.Project, null, Resources.ProjectName, default(Guid), "ProjectName"),
                    ParameterInformation.CreateString(Sample.Operator, null, Resources.Operator, default(Guid), "Operator"),
                    ParameterInformation.CreateString(TgaTestTypes.GetName(procedurePreamble.Test_TestType), null, Resources.TestType, default(Guid), "TestType")
                );

            if (TestObject != null)
            {
                // The verification criterion is added only when a test object exists and its
                // temperature criterion is not exactly 0.0f.
                if (!TestObject.VerificationCriteriaTemperature.Equals(0.0f))
                {
                    // Example: a criterion of 1.5 gives "± 1.50 " followed by the DegreesC
                    // resource text; "N2" always shows two decimals in the current culture.
                    parameterInformationList.Add(ParameterInformation.CreateString(string.Format("{0} {1} " + Resources.DegreesC, "±", TestObject.VerificationCriteriaTemperature.ToString("N2")), null, Resources.VerificationCriteria, default(Guid), "VerificationCriteria"));
                }
            }

            return parameterInformationList;
        }

        /// <summary>
        /// Builds an id-to-label map from every signal the signals service lists for this
        /// instrument type, then emits one "Signal N" entry per id in the decoded procedure's
        /// signal section, in that section's order.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            var pcuData = getBucket.FirstOrDefault(x => x.Substatus == ProcedureSubstatus);

            var pcuProcedureSetupResponse = new TGACmdGetProcedureAction();

            Exception ex;

            pcuProcedureSetupResponse.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

            var signalDictionary = new Dictionary<int, string>();

            // Variable preferences decide which name form GetCurrentName returns when a signal has
            // no description.
            var variablePreferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            foreach (var signal in SignalsService.GetEnumerator(MercuryInstrumentTypes.JalraRix))
            {
                var inMemVar = signal.Value;
                // The variable is looked up by the display id of the in-memory variable; it is
                // used only when the description is empty.
                var variable = VariablesManager.Instance.FindVariable(signal.Value.VariableDisplay.Id);
                    
                // Labels prefer the signal's own description. Either way the units are appended in
                // parentheses unless empty; for example, description "Weight" with units "mg"
                // gives "Weight (mg)".
                if (signal.Value.Description != "")
                {
                    // Dictionary.Add throws ArgumentException if the enumeration yields the same
                    // key twice.
                    signalDictionary.Add(signal.Key, signal.Value.Description + (inMemVar.Units == "" ? "" : (" (" + inMemVar.Units + ")")));
                }
                else 
                {
                    signalDictionary.Add(signal.Key, variable.GetCurrentName(variablePreferences, "{0}", null) + ((inMemVar.Units == "") ? "" : (" (" + inMemVar.Units + ")")));
                }
            }

            // Ids not in the map fall back to the JalraRixSignalIds enum name, or to the number
            // itself when the enum has no such member. The position comes from IndexOf plus one,
            // so labels are 1-based and a repeated id gets its first position. The query is
            // deferred, so the labels are built when the caller enumerates the result.
            return pcuProcedureSetupResponse.SignalSection.Select(signal => new
            {
                signalId = signal,
                localizedString = signalDictionary.TryGetValue(signal, out string tmp) ? tmp : ((JalraRixSignalIds)signal).ToString(),
            }).Select(e => ParameterInformation.CreateString(e.localizedString, null, string.Format(Resources.Signal, pcuProcedureSetupResponse.SignalSection.IndexOf(e.signalId) + 1), default(Guid), "Signal"));
        }

        /// <summary>
        /// Starts from the base configuration parameters. Gas and standby/room conditions are then
        /// added in one of two layouts chosen by the "instrumenttype" metadata value; any other
        /// value adds nothing further.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {

            // Created with the caller's export modes, so items added below follow the same export
            // settings as the base items.
            var rv = new ParameterInformationList(exportModes);

            rv.AddRange(base.GetConfigurationParameters(getBucket, exportModes));

            // Each title is "label (unit)". The same title and key are used whether a value,
            // Unknown, Uncontrolled or OFF is written, so the exported key set stays stable.
            string standByTitle  = $"{Resources.StandbyT} ({Resources.UnitDegC})";
            string standByPTitle = $"{Resources.StandbyP} ({Resources.Unitbar})";
            string standByFTitle = $"{Resources.StandbyF} ({Resources.UnitMlperMin})";
            string roomTitle     = $"{Resources.RoomT} ({Resources.UnitDegC})";
            string roomPTitle    = $"{Resources.RoomP} ({Resources.Unitbar})";
            string roomFTitle    = $"{Resources.RoomF} ({Resources.UnitMlperMin})";


            // Metadata is rebuilt on each access, and its indexer throws KeyNotFoundException if
            // the base metadata lacks "instrumenttype".
            if (Metadata["instrumenttype"] == "HP-TGA75")
            {
                //get the gas types
                var pcuGasTypeResponse = new TGAGDMGetGasTypeSelectedResponse();

                var pcuData = getBucket.FirstOrDefault(x => x.Substatus == GasTypeSelectedSubstatus);

                // The gas type response is decoded only when the record exists and its data is
                // exactly 166 bytes long; otherwise all three gas lines are reported as Unknown.
                if (pcuData != null && pcuData.Data.Count() == 166)
                {
                    Exception ex;
                    pcuGasTypeResponse.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                   
                    rv.Add(ParameterInformation.CreateString(pcuGasTypeResponse.GasLine1, InstrumentConfiguration.Gas1Type, Resources.Gas1, default(Guid), "Gas1Type"));
                    rv.Add(ParameterInformation.CreateString(pcuGasTypeResponse.GasLine2, InstrumentConfiguration.Gas2Type, Resources.Gas2, default(Guid), "Gas2Type"));
                    rv.Add(ParameterInformation.CreateString(pcuGasTypeResponse.GasLine3, InstrumentConfiguration.Gas3Type, Resources.Gas3, default(Guid), "Gas3Type"));
                }
                else
                {
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.Gas1, default(Guid), "Gas1Type"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.Gas2, default(Guid), "Gas2Type"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, Resources.Gas3, default(Guid), "Gas3Type"));
                }

                // get the Standby / Room Temp Conditions  
                var pcuStandbyConditionsResponse = new TGAGDMGetStandbyRoomConditionResponse();

                // The same local is reused for the next record lookup; each lookup replaces the
                // previous record reference.
                pcuData = getBucket.FirstOrDefault(x => x.Substatus == StandbyRoomConditionSubstatus);

                if (pcuData != null)
                {
                    Exception ex;
                    pcuStandbyConditionsResponse.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                    // Each standby quantity is reported as a number only when its enable flag is
                    // set; otherwise the text Uncontrolled is written under the same title and
                    // key.
                    if (pcuStandbyConditionsResponse.StandbyTEnable)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                pcuStandbyConditionsResponse.StandbyT,
                                InstrumentConfiguration.StandByTemperature,
                                standByTitle,
                                pcuStandbyConditionsResponse.StandbyT.ToString(),
                                default(Guid),
                                "StandbyT",
                                false,
                                null,
                                Resources.UnitDegC
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.Uncontrolled, null, standByTitle, default(Guid), "StandbyT"));
                    }

                    if (pcuStandbyConditionsResponse.StandbyPEnable)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                pcuStandbyConditionsResponse.StandbyP,
                                InstrumentConfiguration.StandByPressure,
                                standByPTitle,
                                pcuStandbyConditionsResponse.StandbyP.ToString(),
                                default(Guid),
                                "StandbyP",
                                false,
                                null,
                                Resources.Unitbar
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.Uncontrolled, null, standByPTitle, default(Guid), "StandbyP"));
                    }

                    if (pcuStandbyConditionsResponse.StandbyFEnable)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                pcuStandbyConditionsResponse.StandbyF,
                                InstrumentConfiguration.StandByFlow,
                                standByFTitle,
                                pcuStandbyConditionsResponse.StandbyF.ToString(),
                                default(Guid),
                                "StandbyF",
                                false,
                                null,
                                Resources.UnitMlperMin
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.Uncontrolled, null, standByFTitle, default(Guid), "StandbyF"));
                    }

                    // Room temperature, pressure and flow have no enable flags and are always
                    // written as numbers; they fill the BuoyancyReference configuration entries.
                    rv.Add( ParameterInformation.CreateSingle(
                            pcuStandbyConditionsResponse.RoomT,
                            InstrumentConfiguration.BuoyancyReferenceTemperature,
                            roomTitle,
                            pcuStandbyConditionsResponse.RoomT.ToString(),
                            default(Guid),
                            "RoomT",
                            false,
                            null,
                            Resources.UnitDegC
                            )
                        );

                    rv.Add( ParameterInformation.CreateSingle(
                            pcuStandbyConditionsResponse.RoomP,
                            InstrumentConfiguration.BuoyancyReferencePressure,
                            roomPTitle,
                            pcuStandbyConditionsResponse.RoomP.ToString(),
                            default(Guid),
                            "RoomP",
                            false,
                            null,
                            Resources.Unitbar
                            )
                        );

                    rv.Add( ParameterInformation.CreateSingle(
                            pcuStandbyConditionsResponse.RoomF,
                            InstrumentConfiguration.BuoyancyReferenceFlow,
                            roomFTitle,
                            pcuStandbyConditionsResponse.RoomF.ToString(),
                            default(Guid),
                            "RoomF",
                            false,
                            null,
                            Resources.UnitMlperMin
                            )
                        );
                }
                else
                {
                    // Without the standby/room record, all six condition entries are still
                    // emitted, as Unknown.
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, standByTitle, default(Guid), "StandbyT"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, standByPTitle, default(Guid), "StandbyP"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, standByFTitle, default(Guid), "StandbyF"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, roomTitle, default(Guid), "RoomT"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, roomPTitle, default(Guid), "RoomP"));
                    rv.Add(ParameterInformation.CreateString(Resources.Unknown, null, roomFTitle, default(Guid), "RoomF"));
                }
            }
            
            if (Metadata["instrumenttype"] == "HP-TGA750")
            {
                // Gas / Standby / Room Conditions
                var pcuGasNamesResponse = new TGAGDMGetGasLineName750Response();

                var pcuData = getBucket.FirstOrDefault(x => x.Substatus == GasLineName750Substatus);

                if (pcuData != null)
                {
                    Exception ex;
                    pcuGasNamesResponse.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                    // Indexes 0 to 3, so the decoded GasLineNames must hold at least four entries;
                    // its index 0 is reported as Gas 1.
                    rv.Add(ParameterInformation.CreateString(pcuGasNamesResponse.GasLineNames[0], InstrumentConfiguration.Gas1Type, Resources.Gas1, default(Guid), "Gas1Type"));
                    rv.Add(ParameterInformation.CreateString(pcuGasNamesResponse.GasLineNames[1], InstrumentConfiguration.Gas2Type, Resources.Gas2, default(Guid), "Gas2Type"));
                    rv.Add(ParameterInformation.CreateString(pcuGasNamesResponse.GasLineNames[2], InstrumentConfiguration.Gas3Type, Resources.Gas3, default(Guid), "Gas3Type"));
                    rv.Add(ParameterInformation.CreateString(pcuGasNamesResponse.GasLineNames[3], InstrumentConfiguration.Gas4Type, Resources.Gas4Type, default(Guid), "Gas4Type"));
                }

                var pcuStandbyRoomConditions750 = new TGAGDMGetSettings750Response();

                pcuData = getBucket.FirstOrDefault(x => x.Substatus == ConditionsSettings750Substatus);

                if (pcuData != null)
                {
                    Exception ex;
                    pcuStandbyRoomConditions750.FromBinary(pcuData.Data.GetRange(4, pcuData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                    var standByF2Title = string.Format(Resources.StandbyLine, 2) + " (" + Resources.UnitMlperMin + ")";
                    var standByF3Title = string.Format(Resources.StandbyLine, 3) + " (" + Resources.UnitMlperMin + ")";
                    var standByF4Title = string.Format(Resources.StandbyLine, 4) + " (" + Resources.UnitMlperMin + ")";
                    var roomF2Title = string.Format(Resources.RoomLine, 2) + " (" + Resources.UnitMlperMin + ")";
                    var roomF3Title = string.Format(Resources.RoomLine, 3) + " (" + Resources.UnitMlperMin + ")";
                    var roomF4Title = string.Format(Resources.RoomLine, 4) + " (" + Resources.UnitMlperMin + ")";

                    var standbyConditions = pcuStandbyRoomConditions750.StandbyConditions;

                    // For the standby heater and pressure control, an off state is reported as
                    // Uncontrolled; disabled gas-line flows below are reported as OFF instead.
                    if (standbyConditions.HeaterOff)
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.Uncontrolled, null, standByTitle, default(Guid), "StandbyT"));
                    }
                    else
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                standbyConditions.Temperature,
                                InstrumentConfiguration.StandByTemperature,
                                standByTitle,
                                standbyConditions.Temperature.ToString(),
                                default(Guid),
                                "StandbyT",
                                false,
                                null,
                                Resources.UnitDegC
                            ));
                    }

                    if (standbyConditions.PControlOff)
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.Uncontrolled, null, standByPTitle, default(Guid), "StandbyP"));
                    }
                    else
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                standbyConditions.Pressure,
                                InstrumentConfiguration.StandByPressure,
                                standByPTitle,
                                standbyConditions.Pressure.ToString(),
                                default(Guid),
                                "StandbyP",
                                false,
                                null,
                                Resources.Unitbar
                            ));
                    }
                        
                    if (standbyConditions.Flow2Enabled)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                standbyConditions.Flow2,
                                InstrumentConfiguration.StandByGasLine2Flow,
                                standByF2Title,
                                standbyConditions.Flow2.ToString(),
                                default(Guid),
                                "StandbyF2",
                                false,
                                null,
                                Resources.UnitMlperMin
                            ));
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, standByF2Title, default(Guid), "StandbyF2"));
                    }

                    if (standbyConditions.Flow3Enabled)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                standbyConditions.Flow3,
                                InstrumentConfiguration.StandByGasLine3Flow,
                                standByF3Title,
                                standbyConditions.Flow3.ToString(),
                                default(Guid),
                                "StandbyF3",
                                false,
                                null,
                                Resources.UnitMlperMin
                            ));
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, standByF3Title, default(Guid), "StandbyF3"));
                    }

                    if (standbyConditions.Flow4Enabled)
                    {
                        rv.Add( ParameterInformation.CreateSingle(
                                standbyConditions.Flow4,
                                InstrumentConfiguration.StandByGasLine4Flow,
                                standByF4Title,
                                standbyConditions.Flow4.ToString(),
                                default(Guid),
                                "StandbyF4",
                                false,
                                null,
                                Resources.UnitMlperMin
                            ));
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, standByF4Title, default(Guid), "StandbyF4"));
                    }

                    // Room temperature and pressure are always numeric here, while each room flow
                    // depends on its own line's enable flag.
                    var roomConditions = pcuStandbyRoomConditions750.RoomConditions;

                    rv.Add(
                        ParameterInformation.CreateSingle(
                            roomConditions.Temperature,
                            InstrumentConfiguration.BuoyancyReferenceTemperature,
                            roomTitle,
                            roomConditions.Temperature.ToString(),
                            default(Guid),
                            "RoomT",
                            false,
                            null,
                            Resources.UnitDegC
                            )
                        );

                    rv.Add(
                        ParameterInformation.CreateSingle(
                            roomConditions.Pressure,
                            InstrumentConfiguration.BuoyancyReferencePressure,
                            roomPTitle,
                            roomConditions.Pressure.ToString(),
                            default(Guid),
                            "RoomP",
                            false,
                            null,
                            Resources.Unitbar
                            )
                        );

                    if (roomConditions.Flow2Enabled)
                    {
                        rv.Add(
                            ParameterInformation.CreateSingle(
                                roomConditions.Flow2,
                                InstrumentConfiguration.BuoyancyReferenceGasLine2Flow,
                                roomF2Title,
                                roomConditions.Flow2.ToString(),
                                default(Guid),
                                "RoomF2",
                                false,
                                null,
                                Resources.UnitMlperMin
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, roomF2Title, default(Guid), "RoomF2"));
                    }

                    if (roomConditions.Flow3Enabled)
                    {
                        rv.Add(
                            ParameterInformation.CreateSingle(
                                roomConditions.Flow3,
                                InstrumentConfiguration.BuoyancyReferenceGasLine3Flow,
                                roomF3Title,
                                roomConditions.Flow3.ToString(),
                                default(Guid),
                                "RoomF3",
                                false,
                                null,
                                Resources.UnitMlperMin
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, roomF3Title, default(Guid), "RoomF3"));
                    }

                    if (roomConditions.Flow4Enabled)
                    {
                        rv.Add(
                            ParameterInformation.CreateSingle(
                                roomConditions.Flow4,
                                InstrumentConfiguration.BuoyancyReferenceGasLine4Flow,
                                roomF4Title,
                                roomConditions.Flow4.ToString(),
                                default(Guid),
                                "RoomF4",
                                false,
                                null,
                                Resources.UnitMlperMin
                                )
                            );
                    }
                    else
                    {
                        rv.Add(ParameterInformation.CreateString(Resources.OFF, null, roomF4Title, default(Guid), "RoomF4"));
                    }
                }
            }

            return rv;
        }

         /// <summary>
         /// Starts from the base version parameters, then adds up to four version strings. Each is
         /// added only when its record is present.
         /// </summary>
         public override IEnumerable<ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            var rv = new ParameterInformationList(exportModes, base.GetVersionParameters(getBucket, exportModes));

            // Cortex
            var pcuVersionData = getBucket.FirstOrDefault(x => x.Substatus == PcuVersionSubstatus);

            // A new response object is made before each record, so a missing record cannot reuse
            // the previous record's decoded version.
            var pcuVersionSetupResponse = new MercuryGetVersionResponse();

            if (pcuVersionData != null)
            {
                Exception ex;

                pcuVersionSetupResponse.FromBinary(pcuVersionData.Data.GetRange(4, pcuVersionData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                // The version text is whatever MercuryGetVersionResponse.ToString returns for the
                // decoded data.
                rv.Add(ParameterInformation.CreateString(pcuVersionSetupResponse.ToString(), InstrumentConfigurationVersions.PCU, Resources.PCUVersion, default(Guid), "PCUVersion"));
            }

            // Cortex Bootloader
            pcuVersionSetupResponse = new MercuryGetVersionResponse();

            pcuVersionData = getBucket.FirstOrDefault(x => x.Substatus == PcuBootloaderVersionSubstatus);

            if (pcuVersionData != null)
            {
                Exception ex;

                pcuVersionSetupResponse.FromBinary(pcuVersionData.Data.GetRange(4, pcuVersionData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                // Bootloader labels are built as two resource strings separated by a space, for
                // example PCU then Bootloader.
                rv.Add(ParameterInformation.CreateString(pcuVersionSetupResponse.ToString(), InstrumentConfigurationVersions.PCUBootloader, string.Format("{0} {1}", Resources.PCU, Resources.Bootloader), default(Guid), "PCUBootloader"));
            }

            // Transducer
            pcuVersionSetupResponse = new MercuryGetVersionResponse();

            pcuVersionData = getBucket.FirstOrDefault(x => x.Substatus == TransducerVersionSubstatus);

            if (pcuVersionData != null)
            {
                Exception ex;

                pcuVersionSetupResponse.FromBinary(pcuVersionData.Data.GetRange(4, pcuVersionData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                rv.Add(ParameterInformation.CreateString(pcuVersionSetupResponse.ToString(), InstrumentConfigurationVersions.Transducer, Resources.TransducerVersion, default(Guid), "TransducerVersion"));
            }

            // Transducer Bootloader
            pcuVersionSetupResponse = new MercuryGetVersionResponse();

            pcuVersionData = getBucket.FirstOrDefault(x => x.Substatus == TransducerBootloaderVersionSubstatus);

            if (pcuVersionData != null)
            {
                Exception ex;

                pcuVersionSetupResponse.FromBinary(pcuVersionData.Data.GetRange(4, pcuVersionData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                rv.Add(ParameterInformation.CreateString(pcuVersionSetupResponse.ToString(), InstrumentConfigurationVersions.TransducerBootloader, string.Format("{0} {1}", Resources.Transducer, Resources.Bootloader), default(Guid), "TransducerBootloader"));
            }
            return rv;
        }

        /// <summary>
        /// The section header and the collection start and end are always written. One element is
        /// added only when the calibration record exists, so without it the Calibrations collection
        /// is empty.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        { 
            var parameterInformationList = new ParameterInformationList (
                exportModes,
                ParameterInformation.CreateSection(Resources.WeightCalibration, default(Guid), default(OptionalArgument<string>), "weightcalibration"),
                ParameterInformation.CreateCollectionStart(InstrumentConfiguration.Calibrations));
            var calibrationResponse = new GetWeightResponse();
            var calibrationData      = getBucket.FirstOrDefault(x => x.Substatus == CalibrationSubstatus); 
            
            Exception ex;

            if (calibrationData != null)
            {
                // Both branch items depend on this decode; ex is not examined, so a failed decode
                // still emits the element with whatever Current then holds.
                calibrationResponse.FromBinary(calibrationData.Data.GetRange(4, calibrationData.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                parameterInformationList.Add(ParameterInformation.CreateCollectionElementStart());
                // This name entry is created with ParameterInformationExportMode.Export only,
                // unlike the factor entry below, which uses the default mode arguments.
                parameterInformationList.Add(ParameterInformation.CreateString(Resources.WeightCalibration, Calibration.Name, default(OptionalArgument<string>), default(Guid), null, false, null, null, ParameterInformationExportMode.Export));
                parameterInformationList.Add(ParameterInformation.CreateDouble(calibrationResponse.Current, Calibration.CalibrationFactor, Resources.CalibrationFactor, calibrationResponse.Current.ToString(), default(Guid), "CalibrationFactor"));
            }
            parameterInformationList.Add(ParameterInformation.CreateCollectionEnd(InstrumentConfiguration.Calibrations));
            return parameterInformationList; 
        }

        /// <summary>
        /// Writes the buoyancy compensation log section with the tare and sample weights, then each
        /// of the prep end, pre-test and measure E/F/G weights whose record exists. One response
        /// object is reused, each decode overwriting the last.
        /// </summary>
        public void GetBuoyancyCompensationLog(List<MercuryGetRecord> getBucket, IParameterInformationList parameterList)
        {
            var ctrlTareWeightResponse = new GetWeightResponse();

            parameterList.Add(ParameterInformation.CreateSection(Resources.BuoyancyCompensationLog, default(Guid), default(OptionalArgument<string>), "BuoyancyCompensationLog"));

            // Tare
            var ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == TareSubstatus);

            Exception ex;

            // The tare and sample weight records are read without a presence check, so the bucket
            // must contain both for this method to complete.
            ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

            // Weights are written as the raw decoded Weight via ToString, without the 1.0e-6
            // scaling AddRecord applies to the sample size.
            parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.TareWeight, default(Guid), "TareValue")); 

            //SampleWeight
            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == SampleWeightSubstatus);

            ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

            parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.SampleWeight, default(Guid), "SampleWeight"));

            // Prep End Weight C, Pre-Test Weight D, Measure Weights E, F and G
            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == PrepEndWeightSubstatus);

            // From here on each weight is optional: a missing record only leaves that entry out of
            // the log.
            if (ctrlTareWeightBinaryData != null)
            {
                ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.PrepEndWeightC, default(Guid), "PrepEndWeight"));
            }

            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == PreTestWeightSubstatus);

            if (ctrlTareWeightBinaryData != null)
            {
                ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.PreTestWeightD, default(Guid), "PreTestWeightD"));
            }

            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == MeasureWeightESubstatus);

            if (ctrlTareWeightBinaryData != null)
            {
                ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.MeasureWeightE, default(Guid), "MeasureWeightE"));
            }

            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == MeasureWeightFSubstatus);

            if (ctrlTareWeightBinaryData != null)
            {
                ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.MeasureWeightF, default(Guid), "MeasureWeightF"));
            }

            ctrlTareWeightBinaryData = getBucket.FirstOrDefault(x => x.Substatus == MeasureWeightGSubstatus);

            if (ctrlTareWeightBinaryData != null)
            {
                ctrlTareWeightResponse.FromBinary(ctrlTareWeightBinaryData.Data.GetRange(4, ctrlTareWeightBinaryData.Data.Count() - 4), InstrumentProtocolVersion, out ex);

                parameterList.Add(ParameterInformation.CreateString(ctrlTareWeightResponse.Weight.ToString(), null, Resources.MeasureWeightG, default(Guid), "MeasureWeightG"));
            }
        }

        /// <summary>
        /// Creates the test object that deserialization fills, bound to
        /// Dispatcher.CurrentDispatcher. That dispatcher belongs to the calling thread and is
        /// created for it if the thread has none.
        /// </summary>
        protected override ITest CreateEmptyTestForDeserializing()
        {
            var inst = Doc.Instrument as TriosMercuryCommonInstrument;

            return new JalraRixTest(TestService, System.Windows.Threading.Dispatcher.CurrentDispatcher, inst.TheUnitsService, 
                            inst.TheMercuryInstrument, 
                            inst.TheApplicationService,
                            MercuryTestStatus.Created);
        }

        /// <summary>
        /// This is the main interface for creating the correct calculator. It always takes the
        /// entire results matrix and the calculator can pick which zone it calculates from.
        /// </summary>
        /// <param name="matrix">The matrix from which the calculator will be based</param>
        /// <returns>A calculator</returns>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            // Key is also locked by Clone and CloneSelectedZones, so calculator creation and
            // copying of this file do not interleave.
            lock (Key)
            {
                // Rejects a null matrix before a calculator is constructed around it.
                CheckParameter.ForNull(matrix, null);

                // need to get the class from this Assembly
                return new ResultsMatrixCalculatorJalraRix(matrix);
            }
        }

        #endregion
         
        #region Overriden Methods

        /// <summary>
        /// Lets the base class store the record first, then handles two GET record kinds: the
        /// sample weight record sets the sample size, and the procedure record makes sure the pan
        /// type scalar exists in the main bucket.
        /// </summary>
        public override void AddRecord(IMercuryRecord record)
        {
            base.AddRecord(record);

            // Note: we only get this if the procedure has completed sucessfully 
            if (record.Tag == GetRecordTag)
            {
                var getRecord = record as MercuryGetRecord;

                if (getRecord != null)
                {
                    try
                    {
                        // The switch ignores every substatus other than these two.
                        switch (getRecord.Substatus)
                        {
                            case SampleWeightSubstatus:
                                //  unit is microgram, scalar is in gram
                                Exception exception;
                                var ctrlTareWeightResponse = new GetWeightResponse();
                                // The size is set only when FromBinary returns true. Example: a
                                // decoded weight of 2500 gives 2500 × 1.0e-6 = 0.0025 as
                                // SampleSize.
                                if (ctrlTareWeightResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception))
                                    (Sample as SampleThermal).SampleSize = (double)ctrlTareWeightResponse.Weight * 1.0e-6;
                                break;

                            case ProcedureSubstatus:
                                var pcuProcedureSetupResponse = new TGACmdGetProcedureAction();
                                pcuProcedureSetupResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                                // The Contains check keeps a repeated procedure record from adding
                                // PanTypeId to the main bucket twice.
                                if (!ScalarPool.MainBucket.Contains(ThermalScalarIds.PanTypeId))
                                    ScalarPool.MainBucket.Add(ThermalScalarIds.PanTypeId);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from decoding or the casts is reported as a High-level
                        // notification without a dialog, and the record stays added by the base
                        // call.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.High, (ushort)ApplicationError.CortexExceptionCreatingScalarBucket, "Exception creating scalar bucket in results file: " + ex, null);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a copy of this results file
        /// </summary>
        /// <returns>A copy of this single instance</returns>
        public override object Clone()
        {
            // The copy is built under the same lock as CreateCalculator, and CopyFrom fills the
            // new instance from this one.
            lock (Key)
            {
                ResultsFileJalraRix result = new ResultsFileJalraRix();
                result.CopyFrom(this);
                return result;
            }
        }

        /// <summary>
        /// Like the clone method, but only clones the selected zones
        /// </summary>
        /// <param name="zoneIndices">A list of indices of the zones to clone</param>
        /// <returns>A copy of this single instance filtered to contain only the selected zones</returns>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                ResultsFileJalraRix result = new ResultsFileJalraRix();
                // Only the zones whose indices are listed are copied into the new instance.
                result.CopyFromSelectedZones(this, zoneIndices);
                return result;
            }
        }

        /// <summary>
        /// Returns a new print helper for the current document on every call.
        /// </summary>
        protected override MercuryPrintHelper GetPrintHelper()
        {
            return new JalraRixPrintHelper(Doc);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Sample is cast to SampleThermal for each value, so a sample of another type throws
        /// InvalidCastException here.
        /// </summary>
        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            summaryScalars[ScalarIds.ThermalPanType].SetValue(((SampleThermal)Sample).PanType);
            summaryScalars[ScalarIds.ThermalSamplePanNumber].SetValue(((SampleThermal)Sample).SamplePanNumber);
            summaryScalars[ScalarIds.ThermalSampleSize].SetValue(((SampleThermal)Sample).SampleSize);
        }

        /// <summary>
        /// Stored as a scalar so the flag travels with the file's scalar pool; the getter treats a
        /// missing scalar as false.
        /// </summary>
        public bool BuoyancyCorrectionApplied
        {
            get { return ScalarPool.ContainsScalar(ThermalScalarIds.RuboTGABuoyancyCorrectedWeightCalculated) && ScalarPool[ThermalScalarIds.RuboTGABuoyancyCorrectedWeightCalculated].GetBool(); }
            set { ScalarPool[ThermalScalarIds.RuboTGABuoyancyCorrectedWeightCalculated].SetValue(value); }
        }

        /// <summary>
        /// Same pattern for the secondary stage: false when the scalar is missing, otherwise the
        /// stored bool.
        /// </summary>
        public bool BuoyancySecondaryCorrectionApplied
        {
            get { return ScalarPool.ContainsScalar(ThermalScalarIds.RuboTGABuoyancyCorrectedWeightSecondaryCorrectionPerformed) && ScalarPool[ThermalScalarIds.RuboTGABuoyancyCorrectedWeightSecondaryCorrectionPerformed].GetBool(); }
            set { ScalarPool[ThermalScalarIds.RuboTGABuoyancyCorrectedWeightSecondaryCorrectionPerformed].SetValue(value); }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// True only when the scalar exists and its double value is neither NaN nor zero; for
        /// example NaN, 0 or a missing id all give false.
        /// </summary>
        private bool WeightPresentAndNonZero(Guid id)
        {
            return ScalarPool.ContainsScalar(id) && !double.IsNaN(ScalarPool[id].GetDouble()) && ScalarPool[id].GetDouble() != 0d;
        }

        /// <summary>
        /// Sends a Low-level notification naming this file and the reason given in message.
        /// </summary>
        private void NotifyBuoyancyCorrectionNotPerformed(string message)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Low,
                (ushort)JalraRixErrors.BuoyancyCorrectionNotPossible,
                string.Format(Resources.HPTGABuoyancyCorrectionNotPossible, FullFileName, message));
        }

        /// <summary>
        /// Fills the pre-test weight D from its GET record when the scalar is missing or zero. It
        /// then requires weights C, D, E and G to be present and non-zero. These feed the primary
        /// formula, where C is a divisor and D and E form the denominator.
        /// </summary>
        private bool PreBuoyancyCorrectionCheckWeights()
        {
            var result = true;
            
            if (!WeightPresentAndNonZero(ThermalScalarIds.RunStabilizedWeightD))
            {
                var response = new GetWeightResponse();
                // The query is deferred and re-run on each FirstOrDefault call, and it selects
                // records whose substatus matches the pre-test weight.
                var records = Records.OfType<MercuryGetRecord>().ToList().Select(item => item).Where(x => x.Substatus == PreTestWeightSubstatus);
                if (records.FirstOrDefault() != null)
                {
                    Exception ex;
                    response.FromBinary(records.FirstOrDefault().Data.GetRange(4, records.FirstOrDefault().Data.Count() - 4), InstrumentProtocolVersion, out ex);
                }
                // Without a matching record, the weight of a fresh, undecoded response is stored;
                // the check below then decides whether that value counts as usable.
                ScalarPool[ThermalScalarIds.RunStabilizedWeightD].SetValue(response.Weight);
            }

            // Weight F is not part of this check.
            if (!WeightPresentAndNonZero(ThermalScalarIds.RunStabilizedWeightC) ||
                !WeightPresentAndNonZero(ThermalScalarIds.RunStabilizedWeightD) ||
                !WeightPresentAndNonZero(ThermalScalarIds.RunStabilizedWeightE) ||
                !WeightPresentAndNonZero(ThermalScalarIds.RunStabilizedWeightG))
            {
                NotifyBuoyancyCorrectionNotPerformed(Resources.HPTGABuoyancyCorrectionMissingWeights);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Prep has not been performed if PREP marker is not present. 
        /// If there is no data then assume Prep has not done a before the 
        /// start of RUN, otherwise it is Run
        /// </summary>
        /// <param name="runs"></param>
        public bool PreBuoyancyCorrectionFindRuns(out Dictionary<string, List<IResultsZone>> runs)
        {
            // Walks the zones in order. Zones before PrepEnd go to PREP, zones after PrepEnd to
            // RUN1, and zones after Measure1 to RUN2; the two marker zones are not stored.
            // Example: Equil, PrepEnd, Ramp, Iso, Measure1, Ramp, Iso gives PREP [Equil], RUN1
            // [Ramp, Iso], RUN2 [Ramp, Iso].
            var result = true;

            runs = new Dictionary<string, List<IResultsZone>>();

            var currentRunTag = PrepMarker;

            runs[currentRunTag] = new List<IResultsZone>();

            foreach (var zone in this)
            {
                switch (zone.Name)
                {
                    case "PrepEnd":
                        currentRunTag = Run1Marker;
                        // A repeated marker replaces that list with a new one, so zones gathered
                        // under the earlier marker of the same name are dropped.
                        runs[currentRunTag] = new List<IResultsZone>();
                        break;
                    case "Measure1":
                        currentRunTag = Run2Marker;
                        runs[currentRunTag] = new List<IResultsZone>();
                        break;
                    default:
                        runs[currentRunTag].Add(zone);
                        break;
                }
            }

            // Success needs both markers; runs is assigned even when false is returned.
            if (!runs.ContainsKey(Run1Marker) || !runs.ContainsKey(Run2Marker))
            {
                NotifyBuoyancyCorrectionNotPerformed(Resources.HPTGABuoyancyCorrectionMissingMarkers);
                result = false;
            }
            return result;
        }

        private bool PreBuoyancyCorrectionCheckRuns(Dictionary<string, List<IResultsZone>> runs)
        {
            // Drops steps whose name has no match in the other run, then pairs the remaining steps
            // by index, not by name. Example: RUN1 [A, B, C] and RUN2 [A, B, D] both become [A,
            // B]. This mutates the lists in runs, including a dictionary passed in by a caller.
            var result = true;

            // The two lists are computed before any removal, so each filter sees the other run's
            // full list.
            var extraUnbalancedSteps = runs[Run1Marker].Where(
                p1 => runs[Run2Marker].All(
                    p2 => p2.Name != p1.Name)).ToList();

            var extraBalancedSteps = runs[Run2Marker].Where(
                p2 => runs[Run1Marker].All(
                    p1 => p1.Name != p2.Name)).ToList();

            foreach (var zone in extraUnbalancedSteps)
            {
                runs[Run1Marker].Remove(zone);
            }

            foreach (var zone in extraBalancedSteps)
            {
                runs[Run2Marker].Remove(zone);
            }

            // After filtering, each name in one run appears in the other, so a shorter RUN2 can
            // only come from names repeated in RUN1. Extra trailing RUN2 steps are ignored by the
            // loops below, which count RUN1.
            if (runs[Run2Marker].Count < runs[Run1Marker].Count)
            {
                NotifyBuoyancyCorrectionNotPerformed(Resources.HPTGABuoyancyCorrectionTooFewSubtractionSteps);
                result = false;
            }

            if (result)
            {
                // The output columns are reset to NaN for every paired step before any values are
                // written; the primary columns are kept once the primary correction has been
                // applied. A re-run therefore never leaves stale values in steps that are later
                // skipped.
                for (var zoneIndex = 0; zoneIndex < runs[Run1Marker].Count; zoneIndex++)
                {
                    var run1 = runs[Run1Marker][zoneIndex];
                    var run2 = runs[Run2Marker][zoneIndex];

                    // While the primary correction is not applied, its four columns are created
                    // and reset to NaN. The buoyancy-and-volume columns below are reset on every
                    // call. RUN2 steps get the same columns, but values are written only into RUN1
                    // steps.
                    if (!BuoyancyCorrectionApplied)
                    {
                        AddVariableIfMissingAndEnsureStored(run1, VariableConstants.BuoyancyCorrectedWeight);
                        AddVariableIfMissingAndEnsureStored(run1, VariableConstants.BuoyancyCorrectedWeightPercent);
                        AddVariableIfMissingAndEnsureStored(run1, ThermalVariableConstants.TemperatureDifference);
                        AddVariableIfMissingAndEnsureStored(run1, VariableConstants.PressureDifference);
                    }
                    AddVariableIfMissingAndEnsureStored(run1, VariableConstants.BuoyancyAndVolumeCorrectedWeight);
                    AddVariableIfMissingAndEnsureStored(run1, VariableConstants.BuoyancyAndVolumeCorrectedWeightPercent);

                    if (!BuoyancyCorrectionApplied)
                    {
                        AddVariableIfMissingAndEnsureStored(run2, VariableConstants.BuoyancyCorrectedWeight);
                        AddVariableIfMissingAndEnsureStored(run2, VariableConstants.BuoyancyCorrectedWeightPercent);
                        AddVariableIfMissingAndEnsureStored(run2, ThermalVariableConstants.TemperatureDifference);
                        AddVariableIfMissingAndEnsureStored(run2, VariableConstants.PressureDifference);
                    }
                    AddVariableIfMissingAndEnsureStored(run2, VariableConstants.BuoyancyAndVolumeCorrectedWeight);
                    AddVariableIfMissingAndEnsureStored(run2, VariableConstants.BuoyancyAndVolumeCorrectedWeightPercent);
                }

                // The secondary correction needs at least 5 points per step, so shorter step pairs are dropped.
                for (var zoneIndex = runs[Run1Marker].Count - 1; zoneIndex >= 0; zoneIndex--)
                {
                    var run1 = runs[Run1Marker][zoneIndex];
                    var run2 = runs[Run2Marker][zoneIndex];
                    // Iterating from the end lets RemoveAt run without shifting indices not yet
                    // visited. The pairs are dropped after the NaN reset above, so they keep NaN
                    // columns, and the primary correction also skips them.
                    if (run1.Matrix.PointCount < 5 || run2.Matrix.PointCount < 5)
                    {
                        runs[Run1Marker].RemoveAt(zoneIndex);
                        runs[Run2Marker].RemoveAt(zoneIndex);
                    }
                }
            }

            return result;
        }

        /*
         * This method applies buoyancy correction to the steps of the first run by subtracting the matching
         * steps of the second run.
         * 
         * The weight, temperature and pressure signals of both runs are required. The buoyancy-corrected weight,
         * its percentage and the temperature and pressure differences are stored in the steps of the first run.
         */
        public void ProcessBuoyancyCompensatedSignals(Dictionary<string, List<IResultsZone>> runs = null, double weightDifferenceAdjustment = 0d)
        {
            // shouldAbort is set only when a primary attempt fails its checks, and then the
            // secondary stage does not run. weightDifferenceAdjustment is subtracted from every
            // RUN1 minus RUN2 weight difference. When runs is supplied, the zone walk is skipped
            // but the weight and run checks still apply.
            var shouldAbort = false;
            var correctionPerformed = false;

            // When the primary flag is already set, this whole block is skipped and runs stays as
            // passed, possibly null.
            if (!BuoyancyCorrectionApplied)
            {
                var result = PreBuoyancyCorrectionCheckWeights();

                //  if weights present, check prep has been done
                if (result && runs == null)
                {
                    result = PreBuoyancyCorrectionFindRuns(out runs);
                }

                if (result)
                {
                    result = PreBuoyancyCorrectionCheckRuns(runs);
                }

                if (result)
                {
                    correctionPerformed = true;

                    for (var zoneIndex = 0; zoneIndex < runs[Run1Marker].Count; zoneIndex++)
                    {
                        var run1 = runs[Run1Marker][zoneIndex];
                        var run2 = runs[Run2Marker][zoneIndex];

                        // RUN1's point count is used for both runs' signal reads and for the
                        // output arrays.
                        var pointCount = run1.Matrix.PointCount;

                        var run1Weight = run1.Matrix.GetDoubles(ThermalVariableConstants.Weight, 0, pointCount, true);
                        var run2Weight = run2.Matrix.GetDoubles(ThermalVariableConstants.Weight, 0, pointCount, true);

                        var run1Temp = run1.Matrix.GetDoubles(VariableConstants.Temperature, 0, pointCount, true);
                        var run2Temp = run2.Matrix.GetDoubles(VariableConstants.Temperature, 0, pointCount, true);

                        var run1Press = run1.Matrix.GetDoubles(ThermalVariableConstants.Pressure, 0, pointCount, true);
                        var run2Press = run2.Matrix.GetDoubles(ThermalVariableConstants.Pressure, 0, pointCount, true);

                        var buoyancyCompensatedWeight = new double[pointCount];
                        var buoyancyCompensatedWeightPercent = new double[pointCount];
                        var temperatureDifference = new double[pointCount];
                        var pressureDifference = new double[pointCount];

                        // The percent is computed first because the absolute weights are derived
                        // from it, not from the raw weights.
                        buoyancyCompensatedWeightPercent = CalculateBuoyancyCompensatedWeightPercents(run1Weight, run2Weight, weightDifferenceAdjustment);
                        buoyancyCompensatedWeight = CalculateBuoyancyCompensatedWeights(buoyancyCompensatedWeightPercent);

                        for (var i = 0; i < run1.Matrix.PointCount; i++)
                        {
                            // Differences are RUN1 minus RUN2 at the same point index, so the
                            // pairing assumes both steps are sampled point for point alike.
                            temperatureDifference[i] = run1Temp[i] - run2Temp[i];
                            pressureDifference[i] = run1Press[i] - run2Press[i];
                        }

                        // GetVariableIndex finds these columns because
                        // PreBuoyancyCorrectionCheckRuns added them to each paired step
                        // beforehand.
                        run1.Matrix.SetValues(run1.Matrix.GetVariableIndex(VariableConstants.BuoyancyCorrectedWeight), 0, pointCount, buoyancyCompensatedWeight);
                        run1.Matrix.SetValues(run1.Matrix.GetVariableIndex(VariableConstants.BuoyancyCorrectedWeightPercent), 0, pointCount, buoyancyCompensatedWeightPercent);
                        run1.Matrix.SetValues(run1.Matrix.GetVariableIndex(ThermalVariableConstants.TemperatureDifference), 0, pointCount, temperatureDifference);
                        run1.Matrix.SetValues(run1.Matrix.GetVariableIndex(VariableConstants.PressureDifference), 0, pointCount, pressureDifference);
                    }

                    MainAppNotify.NotifyNoDialog(NotificationLevel.Low,
                                                 (ushort)JalraRixErrors.BuoyancyCorrectionPerformed,
                                                 string.Format(Resources.HPTGABuoyancyCorrectionPerformed,
                                                 FullFileName));

                    // The flag is set only after every paired step is written, so a failure in the
                    // loop leaves the primary correction marked as not applied.
                    BuoyancyCorrectionApplied = true;
                }
                else
                {
                    shouldAbort = true;
                }
            }

            // When the primary stage ran in this call, runs is already filtered and is reused.
            // Otherwise runs is rebuilt with the same checks, and a caller-supplied runs is used
            // as given.
            if (!BuoyancySecondaryCorrectionApplied && !shouldAbort)
            {
                var result = true;

                if (runs == null)
                {
                    result = PreBuoyancyCorrectionCheckWeights();

                    //  if weights present, check prep has been done
                    if (result && runs == null)
                    {
                        result = PreBuoyancyCorrectionFindRuns(out runs);
                    }

                    if (result)
                    {
                        result = PreBuoyancyCorrectionCheckRuns(runs);
                    }
                }

                if (result)
                {
                    // The secondary stage reads the BuoyancyCorrectedWeightPercent column, so it
                    // relies on values from the primary stage.
                    PerformSecondaryBuoyancyCorrection(runs);

                    MainAppNotify.NotifyNoDialog(NotificationLevel.Low,
                        (ushort)JalraRixErrors.BuoyancySecondaryCorrectionPerformed,
                        string.Format(Resources.HPTGABuoyancySecondaryCorrectionPerformed,
                        FullFileName));

                    BuoyancySecondaryCorrectionApplied = true;
                }
            }

            // Zone backups are refreshed only when the primary stage ran in this call, and only
            // for RUN1 steps, the ones that received values.
            if (correctionPerformed)
            {
                for (var zoneIndex = 0; zoneIndex < runs[Run1Marker].Count; zoneIndex++)
                {
                    runs[Run1Marker][zoneIndex].RefreshBackupWithNewVariables();
                }
            }
        }

        /// <summary>
        /// Adds the column as all NaN when absent, clears the WriteMask and Empty unstored flags,
        /// then overwrites every point with NaN. GetColumnFlag takes the variable id, while
        /// ClearColumnFlag takes the column index.
        /// </summary>
        private void AddVariableIfMissingAndEnsureStored(IResultsZone zone, Guid variable)
        {
            if (!zone.Matrix.ContainsVariable(variable))
            {
                zone.Matrix.AddVariable(variable, ResultsColumn.DefaultValueType.AllNaN);
            }

            if (zone.Matrix.GetColumnFlag(variable, ResultsColumnUnstoredFlags.WriteMask))
            {
                zone.Matrix.ClearColumnFlag(zone.Matrix.GetVariableIndex(variable), ResultsColumnUnstoredFlags.WriteMask);
            }

            if (zone.Matrix.GetColumnFlag(variable, ResultsColumnUnstoredFlags.Empty))
            {
                zone.Matrix.ClearColumnFlag(zone.Matrix.GetVariableIndex(variable), ResultsColumnUnstoredFlags.Empty);
            }

            var length = zone.Matrix.PointCount;
            var values = new double[length];
            for (var i = 0; i < length; i++)
            {
                values[i] = double.NaN;
            }
            zone.Matrix.SetValues(zone.Matrix.GetVariableIndex(variable), 0, length, values);
        }

        /// <summary>
        /// Scalars C, G, D and E are read as floats and scaled by 1E-6; the matrix weights are used
        /// unscaled. Example with scaled values C = 10, G = 0.5, D = 10 and E = 2: the offset is
        /// 95. A difference of 8 gives 8 / 8 × 95 + 5 = 100, and a difference of 4 gives 52.5.
        /// </summary>
        private double[] CalculateBuoyancyCompensatedWeightPercents(double[] run1, double[] run2, double weightDifferenceAdjustment = 0d)
        {
            // The loop length comes from run1, so run2 must hold at least as many values.
            int runLength = run1.Length;
            var buoyancyCompensatedWeight = new double[runLength];
            var baselineCorrection = ScalarPool[ThermalScalarIds.RunStabilizedWeightC].GetFloat() * 1E-6;
            double deadLoadMassAtTemperature = ScalarPool[ThermalScalarIds.RunStabilizedWeightG].GetFloat() * 1E-6;

            double SampleMass = ScalarPool[ThermalScalarIds.RunStabilizedWeightD].GetFloat() * 1E-6;
            double SampleConst = ScalarPool[ThermalScalarIds.RunStabilizedWeightE].GetFloat() * 1E-6;

            // Zero-valued C is excluded by the weight check before this point. The offset is the
            // percent share of C not taken up by G.
            double massPercentOffset = (baselineCorrection - deadLoadMassAtTemperature) / baselineCorrection * 100;

            for (var i = 0; i < runLength; i++)
            {
                var fn1 = run1[i] - run2[i] - weightDifferenceAdjustment;
                buoyancyCompensatedWeight[i] = fn1 / (SampleMass - SampleConst) * massPercentOffset + (100.0 - massPercentOffset);
            }

            return buoyancyCompensatedWeight;
        }

        /// <summary>
        /// Converts each percent back to an absolute value relative to scaled weight C. Example:
        /// 52.5 percent of C = 10 gives 5.25.
        /// </summary>
        private double[] CalculateBuoyancyCompensatedWeights(double[] buoyancyCompensatedWeightPercent)
        {
            var runLength = buoyancyCompensatedWeightPercent.Length;
            var buoyancyCompensatedWeight = new double[runLength];

            double baselineCorrection = ScalarPool[ThermalScalarIds.RunStabilizedWeightC].GetFloat() * 1E-6;

            for (int i = 0; i < runLength; i++)
            {
                buoyancyCompensatedWeight[i] = buoyancyCompensatedWeightPercent[i] / 100.0 * baselineCorrection;
            }

            return buoyancyCompensatedWeight;
        }

        //  Secondary buoyancy and volume correction
        private void PerformSecondaryBuoyancyCorrection(Dictionary<string, List<IResultsZone>> runs)
        {
            // For each RUN1 step with a large enough temperature rise, fits both runs' weight
            // curves and finds where their slopes agree best. It shifts and stretches RUN2's
            // weights around that point, subtracts them from RUN1's weights and writes the result
            // as the buoyancy-and-volume corrected columns.
            for (var runIndex = 0; runIndex < runs[Run1Marker].Count; runIndex++)
            {
                var run = runs[Run1Marker][runIndex];

                var pointCount = run.Matrix.PointCount;
                var heatingStartTemperature = run.Matrix.GetDouble(VariableConstants.Temperature, 0);
                var heatingEndTemperature = run.Matrix.GetDouble(VariableConstants.Temperature, pointCount - 1);

                // Only steps whose last temperature exceeds the first by more than 25 are
                // corrected; cooling, flat or smaller ramps keep the NaN values set earlier.
                if (heatingEndTemperature - heatingStartTemperature > 25)
                {
                    // Column order in the TAMatrix is fixed by this list: 0 is time, 1 is weight
                    // and 2 is the primary corrected percent.
                    var pointsToRead = new List<Guid>() { VariableConstants.ExperimentTimeSeconds, ThermalVariableConstants.Weight, VariableConstants.BuoyancyCorrectedWeightPercent };
                    var targetRun1BalanceSignal = new TAMatrix(run.Matrix, pointsToRead);

                    double startTime1 = targetRun1BalanceSignal[0, 0];
                    // Time is made relative to the first point and divided by 60; for example a
                    // time 90 after the start becomes 1.5.
                    targetRun1BalanceSignal.SubtractFromColumn(0, startTime1);
                    targetRun1BalanceSignal.DivideColumnBy(0, 60.0);

                    int maxV1Index = 0;
                    targetRun1BalanceSignal.GetMax(1, out maxV1Index);

                    // The step is skipped unless RUN1's weight maximum lies beyond the sixth
                    // point; run1's polynomial is then built only up to that index.
                    if (maxV1Index > 5)
                    {
                        var doubleMaxWeight1 = targetRun1BalanceSignal[maxV1Index, 1];

                        var polyV1 = new Polynomial(targetRun1BalanceSignal, 0, 1, 5, 0, maxV1Index);

                        var run2 = runs[Run2Marker][runIndex];
                        var pC = run2.Matrix.PointCount;
                        var targetRun2BalanceSignal = new TAMatrix(run2.Matrix, pointsToRead);

                        double startTime2 = targetRun2BalanceSignal[0, 0];
                        targetRun2BalanceSignal.SubtractFromColumn(0, startTime2);
                        targetRun2BalanceSignal.DivideColumnBy(0, 60.0);

                        // RUN2's polynomial is built over its full point count, with 7 where
                        // RUN1's uses 5.
                        var polyV2 = new Polynomial(targetRun2BalanceSignal, 0, 1, 7, 0, pC);

                        // Despite the names, the loop keeps the index where the absolute slope
                        // difference is smallest; the strict less-than keeps the first index on
                        // ties. The search covers only the shorter of the two point counts.
                        double doubleMaxXr = double.PositiveInfinity;
                        int ind_xrmax = -1;

                        int xIterLimit = Math.Min(pointCount, pC);
                        for (var j = 0; j < xIterLimit; j++)
                        {
                            double polyVx = polyV1.GetSlope(targetRun1BalanceSignal[j, 0]);
                            double polyVxo = polyV2.GetSlope(targetRun2BalanceSignal[j, 0]);

                            double doubleTempXr = polyVx - polyVxo;
                            if (Math.Abs(doubleTempXr) < doubleMaxXr)
                            {
                                doubleMaxXr = Math.Abs(doubleTempXr);
                                ind_xrmax = j;
                            }
                        }

                        // Horizontal shift of the 2nd run before Switchover Time:
                        double doubleMaxWeight2Init = targetRun1BalanceSignal[0, 1];
                        // RUN2's starting weight. Adding the difference moves RUN2 so both runs
                        // start at RUN1's first weight; for example starts of 12.0 and 10.0 add
                        // 2.0 to every RUN2 weight.
                        double doubleMinWeight2Init = targetRun2BalanceSignal[0, 1];
                        double doubleWeightDiffBefore = doubleMaxWeight2Init - doubleMinWeight2Init;
                        targetRun2BalanceSignal.AddToColumn(1, doubleWeightDiffBefore);

                        // Deformation of 2nd run after Switchrun time:
                        double doubleMaxWeightBalance = targetRun1BalanceSignal[ind_xrmax, 1];
                        double doubleMinWeightBalance = targetRun2BalanceSignal[ind_xrmax, 1];
                        // 1 + (x − 1) equals x, so this is the ratio of the two runs' drops from
                        // RUN1's first weight at the matched point. Example: a start of 12, RUN1
                        // at 11 and shifted RUN2 at 11.5 give (11 − 12) / (11.5 − 12) = 2.
                        double doubleDeformation = 1 + (((doubleMaxWeightBalance - doubleMaxWeight2Init) / (doubleMinWeightBalance - doubleMaxWeight2Init)) - 1);
                        // Sized by RUN1's point count; only the first xIterLimit entries are set
                        // and used.
                        var vSlopeDeviation = new TAVector(pointCount);

                        // Use the full deformation up to the Switchover Time point:
                        for (var j = 0; j <= ind_xrmax; j++)
                        {
                            vSlopeDeviation[j] = doubleDeformation;
                        }

                        // Exactly after the Switchover Time point, start increment the value of vSlopeDeviation
                        var doubleMaxXrValue = targetRun1BalanceSignal[ind_xrmax, 2];
                        var doubleMinXrValue = targetRun1BalanceSignal[xIterLimit - 1, 2];

                        // Starting again at the matched index gives the same value there, then the
                        // factor moves linearly with column 2 from the deformation to 1 at the
                        // last point. Example: deformation 2, column 2 at 90 at the match and 60
                        // at the end: a point at 75 gets 1.5.
                        for (var j = ind_xrmax; j < xIterLimit; j++)
                        {
                            double temp2 = ((targetRun1BalanceSignal[j, 2] - doubleMinXrValue) / (doubleMaxXrValue - doubleMinXrValue)) * (doubleDeformation - 1) + 1;
                            vSlopeDeviation[j] = temp2;
                        }

                        for (var j = 0; j < xIterLimit; j++)
                        {
                            // Each RUN2 weight's distance from RUN2's original first weight is
                            // scaled by that point's factor.
                            var doubleTemp3 = ((targetRun2BalanceSignal[j, 1] - doubleMinWeight2Init) * vSlopeDeviation[j]) + doubleMinWeight2Init;
                            targetRun2BalanceSignal[j, 1] = doubleTemp3;
                        }

                        //  Subtract back, so we don't offset the compensated weight
                        targetRun2BalanceSignal.SubtractFromColumn(1, doubleWeightDiffBefore);

                        // Column 1 of the RUN1 copy now holds RUN1 weight minus the deformed RUN2
                        // weight, which the percent mapping below reads.
                        for (var j = 0; j < xIterLimit; j++)
                        {
                            targetRun1BalanceSignal[j, 1] = targetRun1BalanceSignal[j, 1] - targetRun2BalanceSignal[j, 1];
                        }

                        //  calculate complete buoyancy corrected mass
                        double InitialMassPercent = ScalarPool[ThermalScalarIds.RunStabilizedWeightC].GetDouble() * 1E-6;
                        double DeformationMass = ScalarPool[ThermalScalarIds.RunStabilizedWeightG].GetDouble() * 1E-6;
                        double SpecConst = (InitialMassPercent - DeformationMass) / InitialMassPercent;

                        var correctedWeightPercents = new double[xIterLimit];
                        var correctedWeights = new double[xIterLimit];

                        for (var i = 0; i < xIterLimit; i++)
                        {
                            // Same percent mapping as CalculateBuoyancyCompensatedWeightPercents,
                            // but the difference is normalised by run1's raw weight at its maximum
                            // point. That is the value at [maxV1Index, 1], which the variable
                            // doubleMaxWeight1 holds.
                            var doubleTemp = ((targetRun1BalanceSignal[i, 1] / doubleMaxWeight1) * SpecConst + (1.0 - SpecConst)) * 100;
                            correctedWeightPercents[i] = doubleTemp;
                            // Example: a normalised difference of 0.5 with SpecConst 0.95 gives
                            // (0.475 + 0.05) × 100 = 52.5 percent, and with C = 10 a weight of
                            // 5.25.
                            var doubleTemp2 = InitialMassPercent * doubleTemp / 100;
                            correctedWeights[i] = doubleTemp2;
                        }
   
                        // Only the first xIterLimit points are written; any later points of the
                        // step keep NaN.
                        run.Matrix.SetValues(run.Matrix.GetVariableIndex(VariableConstants.BuoyancyAndVolumeCorrectedWeight), 0, xIterLimit, correctedWeights.ToArray());
                        run.Matrix.SetValues(run.Matrix.GetVariableIndex(VariableConstants.BuoyancyAndVolumeCorrectedWeightPercent), 0, xIterLimit, correctedWeightPercents.ToArray());
                    }
                }
            }
        }

        #endregion 

        #region IDisposable Members
        
        /// <summary>
        /// OnFastReadComplete runs only at the end of the top level read, so the read it sees is
        /// always the top level one.
        /// </summary>
        private readonly bool _topLevelRead = true;

        /// <summary>
        /// The base completion runs first, and the buoyancy processing runs after it; _topLevelRead
        /// is a readonly field initialised to true.
        /// </summary>
        protected override void OnFastReadComplete()
        {
            // Called synchronously during top level execute of read

            base.OnFastReadComplete();

            // this is the last method called, so it's safe 
            // to assume all the data has been added to the 
            // scalar pool.

            if (_topLevelRead)
            {
                // Called with no arguments, so runs are found from zone names and no weight
                // adjustment is applied.
                ProcessBuoyancyCompensatedSignals();
            }
        }
        
        /// <summary>
        /// AlreadyDisposed is captured before base.Dispose runs. The test service is disposed and
        /// cleared only for a disposing call on an object that was not already disposed.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            var wasAlreadyDisposed = AlreadyDisposed;

            // Set before the base call so the TestService getter returns null during the base
            // disposal.
            _isDisposing = isDisposing;

            base.Dispose(isDisposing);

            if (_isDisposing && !wasAlreadyDisposed)
            {
                // dispose managed items and remove events
                if (_testService != null)
                {
                    _testService.Dispose();
                    _testService = null;
                }
            }
        }
        
        #endregion 
    }

}
