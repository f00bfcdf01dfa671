/*
 * Turns the binary GET records kept for one instrument run into labelled report and export
 * parameters, and supplies the instrument-specific pieces that the results-file base needs. Each
 * Get… method searches a bucket of GET records by Substatus, decodes the first match into a typed
 * response with InstrumentItemBase.FromBinary, and appends ParameterInformation entries or a
 * fallback such as Unknown, NotApplied or ErrorReading. AddRecord runs as records arrive and
 * copies pan type and initial weight into scalars and the sample, which Metadata and
 * SetUniqueSummaryScalars read later. The signals and test services are built lazily from the
 * document's instrument and cached in fields. Dispose sets _isDisposing before base disposal so
 * the TestService getter cannot build a new service while the old one is being torn down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows.Threading;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryTGATestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.Utils;
using TAResources = CalroVex.ThermalResources.Properties.Resources;


namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// Results file for the TGA instrument family that overrides the Mercury results-file hooks. It
    /// decodes procedure, weight, gas, version and calibration records, creates the matching test,
    /// calculator and print helper, and owns a lazily created test service that it disposes itself.
    /// </summary>
    public class ResultsFileMercuryTGA : ResultsFileMercury
    {
        /// <summary>
        /// Cache for SignalsService. It is filled the first time the getter finds a document whose
        /// instrument is a TriosMercuryCommonInstrument, and is reused after that.
        /// </summary>
        private CalroVex.MercuryCommonSignalsService.ISignalsService _signalsService;
        protected override short ObjectTypeId => 13809;

        #region Singletons

        #region Metadata
        /// <summary>
        /// Starts from the base dictionary and adds three entries, but only when a procedure exists
        /// and its setup section is a TGASetupSectionData. In every other case the base metadata
        /// comes back untouched. The keys are written with the indexer, so reading this property
        /// twice overwrites the entries instead of throwing on duplicate keys.
        /// </summary>
        public override Dictionary<string, string> Metadata
        {
            get
            {
                // The dictionary returned by the base is extended in place and returned, so the
                // caller receives a single object holding both the base and the TGA entries.
                var metaList = base.Metadata;

                var instLayerProc = this.InstrumentLayerProcedure;
                // If no procedure is loaded, there is no setup section to read, so the metadata
                // stays as the base produced it.
                if (instLayerProc == null)
                {
                    return metaList;
                }

                // The 'as' cast gives null when the setup section belongs to another instrument
                // type, and the next check then returns the base metadata.
                var setupSection =  instLayerProc.SetupSection as TGASetupSectionData;

                if (setupSection == null)
                {
                    return metaList;
                }

                // The procedure GUID is written with its default ToString, which gives the
                // standard hyphenated 36-character form.
                metaList["procedureGUID"] = setupSection.ProcedureID.ToString();
                //back compatibility with proc file format revision 1

                metaList["referencepannumber"] = "0";

                // The sample size is formatted with the parameterless ToString, so for a numeric
                // value the decimal separator follows the current culture. This is the value
                // AddRecord stores after scaling the decoded initial weight.
                metaList["samplesize"] = (Sample as ThermalCommon.SampleThermal).SampleSize.ToString();
                return metaList;

            }
        }
        #endregion Metadata

        #region Constructors
        /// <summary>
        /// Sets InstrumentType after the base constructor runs. Clone and CloneSelectedZones both
        /// create their copies through this constructor before copying data across.
        /// </summary>
        public ResultsFileMercuryTGA()
            : base()
        {
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.MercuryTGA;
        }

        #endregion Constructors
        #endregion

	  
        #region Properties
        /// <summary>
        /// Returns the cached service when one exists. Otherwise it takes TheSignalsService from
        /// the document's instrument. When there is no document, or the instrument is of another
        /// type, it returns null without caching anything, so a later call tries again.
        /// </summary>
        public override CalroVex.MercuryCommonSignalsService.ISignalsService SignalsService
        {
            get
            {
                if (null != _signalsService)
                {
                    return _signalsService;
                }

                // Without a document there is no instrument to ask. Returning null here leaves the
                // cache empty for the next attempt.
                if (null == this.Doc)
                {
                    return null;
                }

                // Only a TriosMercuryCommonInstrument exposes TheSignalsService. Any other
                // instrument type makes the 'as' cast yield null.
                var triosMercuryInst = Doc.Instrument as Mercury.General.TriosMercuryCommonInstrument;

                if (null == triosMercuryInst)
                {
                    return null;
                }

                // The instrument's service is stored before it is returned, so every later read
                // gives the same instance, even if the document changes later.
                _signalsService = triosMercuryInst.TheSignalsService;

                return _signalsService;
            }
        }

		/// <summary>
		/// Test service created on first read of TestService and owned by this object. Dispose
		/// disposes it and clears it, and the constructor never sets it.
		/// </summary>
		private ITestService _testService;

        /// <summary>
        /// Builds a TgaTestService from the instrument's units, instrument, application and
        /// notification services plus this file's SignalsService. It caches the result, so every
        /// later read returns the same instance until Dispose clears it.
        /// </summary>
        public override CalroVex.MercuryCommonTestService.ITestService TestService
        {
            get
            {
                //IMPORTANT!  See PEn-62301.  We need to prevent access TestService once _testService has been disposed (due
                //to prevent creation of an orphan service and then returning it back.

                if (_isDisposing) //IsDisposing will be true only in the dispose call of _testService; so that we can prevent the creation while disposing.
                    return null; 

                // A cached service is returned as is. Only the first successful read builds one.
                if (null != _testService)
                {
                    return _testService;
                }

                // With no document there is nothing to build from. Null is returned and the field
                // stays empty.
                if (null == this.Doc)
                {
                    return null;
                }

                // The instrument supplies all of the services passed to the constructor below.
                var triosMercuryInst = Doc.Instrument as Mercury.General.TriosMercuryCommonInstrument;

                // Passing this.SignalsService may itself fill _signalsService on this call, so the
                // two cached services end up sharing the same signals instance.
                _testService = new TgaTestService(triosMercuryInst.TheUnitsService,
                                                    triosMercuryInst.TheMercuryInstrument,
                                                    triosMercuryInst.TheApplicationService,
                                                    triosMercuryInst.TheNotificationService,
                                                    this.SignalsService);

                // The delegate is assigned after construction, so it is already in place when the
                // service is handed to any caller.
                _testService.TriosPluginDelegate = triosMercuryInst;

                return _testService;
            }
        }
        #endregion

        #region Other Virtual Methods

        /// <summary>
        /// Hands the base a fresh TGA set-procedure command on every call. No instance is shared
        /// between calls.
        /// </summary>
        public override MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return new TGACmdSetProcedureAction();
        }

        /// <summary>
        /// Returns the shared singleton factory instead of creating one, so every results file of
        /// this type uses the same segment factory.
        /// </summary>
        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            return CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.TGAInstrumentItemSegmentFactory.Instance;
        }

        /// <summary>
        /// Builds the procedure parameter list from the GET bucket. Only the first record of each
        /// Substatus counts, because FirstOrDefault is used throughout. A null excludedSections
        /// includes every section. The General and Sample blocks can be excluded, while test type,
        /// weight stabilization, verification criteria, pre-weigh, stop-on-flow-error and inert-pan
        /// entries are appended after them whenever their own conditions hold.
        /// </summary>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket
                                                             , List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            // Iterate through the GET objects to find the Procedure
            MercuryGetRecord getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_PROCEDURE);
            // The target object exists before the record check. FromBinary fills its fields in
            // place rather than returning a new object.
            var procedure = new TGACmdGetProcedureAction();

            // Without a procedure record there is nothing to report. A missing initial-weight
            // record leaves the weight undecoded.
            if (getRecord == null)
            {
                return null;
            }
            // The first four bytes of the record data are dropped before decoding. Every
            // FromBinary call in this class slices the record data the same way.
            InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception exception);

            // The setup section supplies the pan number, pan type and SkipWeightStabilization
            // values used below.
            var setupSection = procedure.SetupSection as TGASetupSectionData;
            // The preamble comes from the base and supplies the procedure name and the test type
            // code.
            var procedurePreamble = this.ProcedurePreamble;

            if (null == procedure)
            {
                return null;
            }

            // Get the initial weight of the sample
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_INITIAL_WEIGHT);
            var initialWeight = new TGACmdGetInitialWeightResponse();

            if (getRecord != null)
                InstrumentItemBase.FromBinary(initialWeight, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);

            // Entries are collected in the order they are appended below, under the export modes
            // passed in by the caller.
            var paramList = new ParameterInformationList(exportModes);

            // A null exclusion list counts as 'exclude nothing', so the procedure name is written
            // unless General is listed explicitly.
            if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.General))
            {
                paramList.Add(ParameterInformation.CreateString(procedurePreamble.Test_ProcedureName
                                                              , null
                                                              , TAResources.ProcedureName
                                                              , key: "ProcedureName"));
            }

            // The sample block holds name, pan number, mass, pan type, an optional standard,
            // comments, project and operator. It is skipped as a whole when Sample is listed in
            // the exclusions.
            if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Sample))
            {
                paramList.Add(ParameterInformation.CreateString(Sample.Name
                                                              , null
                                                              , TAResources.SampleName
                                                              , key: "SampleName"));
                // The pan number is formatted with the current culture, in the same way as the
                // numeric fields below.
                paramList.Add(ParameterInformation.CreateString(setupSection.SamplePanNumberToLoad.ToString(CultureInfo.CurrentCulture)
                                                              , null
                                                              , TAResources.SamplePanNumber
                                                              , key: "SamplePanNumber"));
                // N3 gives exactly three decimals with culture group separators before the mg unit
                // is appended. For example, 1234.5 becomes "1,234.500" followed by the mg text
                // under en-US.
                paramList.Add(ParameterInformation.CreateString((initialWeight.Weight_mg.ToString("N3", CultureInfo.CurrentCulture) + " " + TAResources.mg)
                                                              , null
                                                              , TAResources.SampleMass
                                                              , key: "SampleMass"));
                // MercuryPanTypes.GetName turns the pan type code from the setup section into its
                // display name.
                paramList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(setupSection.MercuryPanType)
                                                              , null
                                                              , TAResources.PanType
                                                              , key: "PanType"));

                // A standard entry is written only when the test has one attached. Otherwise no
                // StandardName key appears in the list at all.
                if (this.TestObject.Standard != null)
                    paramList.Add(ParameterInformation.CreateString(TestObject.Standard.UserName
                                                                  , null
                                                                  , TAResources.Standard
                                                                  , key: "StandardName"));

                paramList.Add(ParameterInformation.CreateString(Sample.Notes
                                                              , null
                                                              , TAResources.Comments
                                                              , key: "Comments"));
                paramList.Add(ParameterInformation.CreateString(Sample.Project
                                                              , null
                                                              , TAResources.ProjectName
                                                              , key: "ProjectName"));
                paramList.Add(ParameterInformation.CreateString(Sample.Operator
                                                              , null
                                                              , TAResources.Operator
                                                              , key: "Operator"));
            }

            // The test type is added outside both exclusion checks, so it is present even when
            // General and Sample are both excluded.
            paramList.Add(ParameterInformation.CreateString(TgaTestTypes.GetName(procedurePreamble.Test_TestType)
                                                          , null
                                                          , TAResources.TestType
                                                          , key: "TestType"));
            
            // The flag is written with bool.ToString, which gives "True" or "False" instead of the
            // localized Yes/No text used for the other flags in this method.
            paramList.Add(ParameterInformation.CreateString(setupSection.SkipWeightStabilization.ToString()
                                                            , null
                                                            , TAResources.SkipWeightStabilization
                                                            , key: "SkipWeightStabilization"));
            // The verification criteria entry appears only when a test object exists and its
            // temperature criterion is non-zero. For example, 2.5 is written as "± 2.50" followed
            // by the degrees text.
            if (this.TestObject != null)
            {
                if (this.TestObject.VerificationCriteriaTemperature != 0f)
                {
                    // N2 without a culture argument uses the current culture, so the decimal
                    // separator follows the user's locale.
                    paramList.Add(ParameterInformation.CreateString((string.Format("{0} {1} " + TAResources.DegreesC
                                                                            , "±", TestObject.VerificationCriteriaTemperature.ToString("N2")))
                                                                  , null
                                                                  , TAResources.VerificationCriteria
                                                                  , key: "VerificationCriteria"));
                }
            }

            // The pre-weigh entry has three outcomes. If a record exists and decodes cleanly, its
            // weight is written. If a record exists but fails to decode, no entry is written. If
            // there is no record, NotAvailable is written.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.PREWEIGH_DATA);
            var prewWeigh = new MercuryTransducerGetPreWeighDataResponse();

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(prewWeigh, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                // A decode error skips the entry instead of writing a fallback, so SPreWeigh can
                // be missing from the list even though a record was present.
                if (exception == null)
                {
                    paramList.Add(ParameterInformation.CreateString(string.Format("{0} {1}", prewWeigh.WeightReading.ToString("N3"), TAResources.mg)
                                                                  , null
                                                                  , TAResources.SPreWeigh
                                                                  , key: "SPreWeigh"));
                }
            }
            else
            {
                // NotAvailable marks the case where the run recorded no pre-weigh data.
                paramList.Add(ParameterInformation.CreateString(TAResources.NotAvailable
                                                            , null
                                                            , TAResources.SPreWeigh
                                                            , key: "SPreWeigh"));
            }


            // The stop-on-flow-error flag is reported as localized Yes/No, and only when its
            // record exists. With no record there is no entry and no fallback.
            var gdmStopOnFlowErrorResponse = new MercuryGDMGetStopOnFlowErrorResponse();
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.GAS_FLOW_GAUGE_STOP_ON_FLOW_ERROR);
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(gdmStopOnFlowErrorResponse, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                paramList.Add(ParameterInformation.CreateString(gdmStopOnFlowErrorResponse.StopOnFlowError ? TAResources.Yes : TAResources.No
                                                              , null
                                                              , TAResources.StopOnFlowError
                                                              , key: "StopOnFlowError"));
            }

            // The inert-pan record yields three entries: enabled, purge time and purge flow rate.
            // All three are written only when the record exists.
            var isInertPanEnabled = new TGACmdGetInertPanEnabledResponse();
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_INERT_PAN_RECORD);
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(isInertPanEnabled, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);

                // Only the value 1 counts as enabled. Every other decoded value, 0 included, is
                // shown as No.
                paramList.Add(ParameterInformation.CreateString((isInertPanEnabled.IsInertPanEnabled == 1 ? TAResources.Yes : TAResources.No)
                                                              , null
                                                              , TAResources.InertPanEnabled
                                                              , key: "InertPanEnabled"));

                // Purge time and flow rate use the parameterless ToString, so they have no unit
                // suffix and follow current-culture formatting.
                paramList.Add(ParameterInformation.CreateString(isInertPanEnabled.PurgeTimeInMinutes.ToString()
                                                              , null
                                                              , TAResources.InertPanPurgeTime
                                                              , key: "InertPanPurgeTime"));


                paramList.Add(ParameterInformation.CreateString(isInertPanEnabled.PurgeFlowRate.ToString()
                                                              , null
                                                              , TAResources.InertPanPurgeRate
                                                              , key: "InertPanPurgeRate"));
            }

            // The list is returned as built. Which keys appear depends on the exclusions and on
            // which records were present.
            return paramList;
        }

        /// <summary>
        /// Labels each signal recorded in the procedure's SignalSection. It first builds a map from
        /// signal id to display text for every TGA signal the signals service knows, then projects
        /// each recorded id to an entry titled with its 1-based position. Ids that are not in the
        /// map fall back to the TgaSignalIds enum name. The result is a deferred LINQ query, so it
        /// is evaluated only when the caller enumerates it.
        /// </summary>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket
                                                            , ParameterInformationExportMode exportModes)
        {
            // Iterate through the GET objects to find the Procedure
            var getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_PROCEDURE);
            var procedure = new TGACmdGetProcedureAction();
            // Without a procedure record there is no signal list, so null is returned and not an
            // empty sequence.
            if (getRecord == null)
            {
                return null;
            }
            InstrumentItemBase.FromBinary(procedure, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out Exception error);

            // Dictionary.Add throws on a repeated key, so two signals with the same id from the
            // enumerator would stop the method with an exception.
            var signalDictionary = new Dictionary<int, string>();

            // The name preferences come from the application's variables handler and are used only
            // for signals that have no description of their own.
            var varPreferences = ((Utils.MainApp.App as IVariablesApp).VariablesHandler).VariablePreferences;

            // Only signals registered for the TGA instrument type are mapped, and ids outside this
            // set fall back to enum names later.
            foreach (var signal in this.SignalsService.GetEnumerator(MercuryInstrumentTypes.TGA))
            {
                var tVar = signal.Value;
                // The variable is looked up for every signal but is used only in the else branch
                // below.
                var varBaseV = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(signal.Value.VariableDisplay.Id);

                // A non-empty description wins over the variable name. Units are appended in
                // parentheses only when present, so description "Weight" with units "mg" gives
                // "Weight (mg)", and empty units give just "Weight".
                if (signal.Value.Description != "")
                {
                    signalDictionary.Add(signal.Key, signal.Value.Description + (tVar.Units == "" ? "" : " (" + tVar.Units + ")"));
                }
                else
                {
                    // With no description, the label comes from the variable's current name under
                    // the user's preferences, using a plain "{0}" pattern. Units are added the
                    // same way as above.
                    signalDictionary.Add(signal.Key, varBaseV.GetCurrentName(varPreferences
                                                                           , "{0}"
                                                                           , null)
                                                   + (tVar.Units == "" ? "" : " (" + tVar.Units + ")"));
                }
            }

            // The query keeps references to procedure and signalDictionary and runs on
            // enumeration. IndexOf returns the first position, so a repeated id shares the number
            // of its first occurrence. For example, [5, 7, 5] is labelled as signals 1, 2 and 1.
            // Every entry uses the same key, "Signal".
            return from signal in procedure.SignalSection
                   select new
                   {
                       // For an id that is not in the map, Enum.ToString gives the member name, or
                       // the plain number when no member has that value.
                       signal,
                       localizedString = signalDictionary.TryGetValue(signal, out string value) ? value : ((TgaSignalIds)signal).ToString()
                   }
                   into b
                   select CalroVex.Utils.ParameterInformation.CreateString(b.localizedString
                                                                              , null
                                                                              , string.Format(TAResources.Signal
                                                                                            , procedure.SignalSection.IndexOf(b.signal) + 1)
                                                                              , key: "Signal");
        }

        /// <summary>
        /// Starts from the base configuration entries and then adds gas and flow settings,
        /// modulation licensing and, for one model only, the bulb kit. Gas 1 and gas 2 always get
        /// an entry, Unknown when their records are missing. Gas 3 and gas 4 appear only when their
        /// records exist. A sample-flow-rate record switches the output to the blending-channel
        /// entries instead of the single selected channel.
        /// </summary>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket
                                                            , ParameterInformationExportMode exportModes)
        { 
            var paramList = new ParameterInformationList(exportModes);

            //add in the base configuration params
            paramList.AddRange(base.GetConfigurationParameters(getBucket, exportModes)); 

            // The first gas source type is decoded from the SOURCE_ONE_GAS_TYPE record when that
            // record is present.
            var sample1GasType = new MercuryGDMGetSourceOneGasResponse();

            // Iterate through the GET objects to find the Gas 1 type
            var getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.SOURCE_ONE_GAS_TYPE);

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(sample1GasType
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                // LocalizedEnums turns the decoded gas enum into display text, so the entry shows
                // a localized name rather than an enum member.
                string gasTypeStr = LocalizedEnums.GasSourceTypeToUserString(sample1GasType.SourceOneSampleGas);

                // A decoded value is paired with its InstrumentConfiguration identifier. The
                // Unknown fallback below passes null in that position instead.
                paramList.Add(ParameterInformation.CreateString(gasTypeStr
                                                              , InstrumentConfiguration.Gas1Type
                                                              , TAResources.Gas1Type
                                                              , key: "Gas1Type"));               
            }
            else
            {
                // With no gas-1 record the entry is still written as Unknown, so the Gas1Type key
                // is always present.
                paramList.Add(ParameterInformation.CreateString(TAResources.Unknown
                                                              , null
                                                              , TAResources.Gas1Type
                                                              , key: "Gas1Type"));
            }

            var sample2GasType = new MercuryGDMGetSourceTwoGasTypeResponse();

            // Iterate through the GET objects to find the Gas 2 type
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.SOURCE_TWO_GAS_TYPE);
            
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(sample2GasType
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                // Gas 2 follows the same decode, map and fallback pattern as gas 1, using
                // SourceTwoSampleGas.
                string gasTypeStr = LocalizedEnums.GasSourceTypeToUserString(sample2GasType.SourceTwoSampleGas);

                paramList.Add(ParameterInformation.CreateString(gasTypeStr
                                                              , InstrumentConfiguration.Gas2Type
                                                              , TAResources.Gas2Type
                                                              , key: "Gas2Type"));
            }
            else
            {
                paramList.Add(ParameterInformation.CreateString(TAResources.Unknown
                                                              , null
                                                              , TAResources.Gas2Type
                                                              , key: "Gas2Type"));
            }

            // gasOneTypeResponse holds the reply for the third gas source, decoded from the
            // BLENDING_GDM_SOURCE_3_TYPE record.
            var gasOneTypeResponse = new MercuryBlendingGDMGetGas3TypeResponse();

            // Iterate through the GET objects to find the Gas 3 type
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.BLENDING_GDM_SOURCE_3_TYPE);

            // Unlike gas 1 and gas 2, a missing gas-3 record adds nothing, so Gas3Type appears
            // only when the record exists.
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(gasOneTypeResponse
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                string gasTypeStr = LocalizedEnums.GasSourceTypeToUserString(gasOneTypeResponse.GasType);

                paramList.Add(ParameterInformation.CreateString(gasTypeStr
                                                              , InstrumentConfiguration.Gas3Type
                                                              , TAResources.Gas3Type
                                                              , key: "Gas3Type"));
            }


            // gasTwoTypeResponse holds the fourth gas source reply. It is also optional, with no
            // Unknown fallback.
            var gasTwoTypeResponse = new MercuryBlendingGDMGetGas4TypeResponse();

            // Iterate through the GET objects to find the Gas 4 type
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.BLENDING_GDM_SOURCE_4_TYPE);

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(gasTwoTypeResponse
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                string gasTypeStr = LocalizedEnums.GasSourceTypeToUserString(gasTwoTypeResponse.GasType);

                paramList.Add(ParameterInformation.CreateString(gasTypeStr
                                                              , InstrumentConfiguration.Gas4Type
                                                              , TAResources.Gas4Type
                                                              , key: "Gas4Type"));
            }

            // The presence of the sample flow rate record decides which branch runs. If it exists,
            // the blending entries are written. If not, the single-input path in the else branch
            // is used.
            var blendingResponse = new MercuryBlendingGDMGetSampleFlowRateResponse();

            // Iterate through the GET objects to find the props for blending mode.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.GAS_FLOW_GAUGE_SAMPLE_FLOW_RATE);

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(blendingResponse
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                // The flow rate is stored as a float value with its current-culture text as the
                // display string.
                paramList.Add(ParameterInformation.CreateSingle(blendingResponse.FlowRate
                                                              , InstrumentConfiguration.TotalSampleFlow
                                                              , TAResources.TotalSampleFlow
                                                              , blendingResponse.FlowRate.ToString(CultureInfo.CurrentCulture)
                                                              , key: "TotalSampleFlow"));                

                // Channel B's share is the remainder of the primary gas percentage. For example, a
                // primary of 80 gives 20, shown as "20%" with "%" as units.
                float percentB = 100.0f - blendingResponse.PrimaryGasPercent;
                paramList.Add(ParameterInformation.CreateSingle(percentB
                                                              , InstrumentConfiguration.ChannelBGasPercentage
                                                              , TAResources.ChannelB
                                                              , percentB.ToString(CultureInfo.CurrentCulture) + "%"
                                                              , key: "ChannelB"
                                                              , units: "%"));
                // Channel selections are turned into "1" to "4" or "None" by
                // GetGasSelectionString.
                paramList.Add(ParameterInformation.CreateString(GetGasSelectionString(blendingResponse.PrimaryChannel)
                                                              , InstrumentConfiguration.ChannelASelectedGas
                                                              , string.Format("{0} {1}", TAResources.ChannelA, TAResources.GasSelected)
                                                              , key: "ChannelAGasSelected"));

                paramList.Add(ParameterInformation.CreateString(GetGasSelectionString(blendingResponse.SecondaryChannel)
                                                              , InstrumentConfiguration.ChannelBSelectedGas
                                                              , string.Format("{0} {1}", TAResources.ChannelB, TAResources.GasSelected)
                                                              , key: "ChannelBGasSelected"));
            }
            else
            {
                // Attempt to get the Sample Gas Input response - Blending gas mode not selected
                var sampleInputResponse = new MercuryGDMGetSampleGasInputResponse();

                // Iterate through the GET objects to find the Sample Gas Input
                getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.GAS_FLOW_GAUGE_SAMPLE_INPUT);

                // Outside blending mode, the selected input comes from the
                // GAS_FLOW_GAUGE_SAMPLE_INPUT record, and Unknown is written when that record is
                // missing.
                if (getRecord != null)
                {
                    InstrumentItemBase.FromBinary(sampleInputResponse
                                                       , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                       , InstrumentProtocolVersion
                                                       , out Exception exception);

                    // Only GasInput1 shows as "1". Every other decoded state is shown as "2".
                    paramList.Add(ParameterInformation.CreateString(sampleInputResponse.SampleGasInput == MercurySampleGasInputState.GasInput1
                                                                  ? "1" : "2"
                                                                  , InstrumentConfiguration.SelectedGasChannel
                                                                  , TAResources.SelectedGasChannel
                                                                  , key: "SelectedGasChannel"));
                }
                else
                {
                    paramList.Add(ParameterInformation.CreateString(TAResources.Unknown
                                                                  , null
                                                                  , TAResources.SelectedGasChannel
                                                                  , key: "SelectedGasChannel"));
                }
            }

            // Iterate through the GET objects to find the props for modulation.
            var modulation = new MercuryCmdIsModulatedEnabledCommandResponse();
            // The modulation licence flag is written as a bool value with localized Yes/No display
            // text. If no record exists, the same key is written with Unknown.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.IS_MOD_ENABLED);
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(modulation
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                var modulationEnabled = modulation.IsEnabled;
                string modulationEnabledString = modulationEnabled ? TAResources.Yes : TAResources.No;

                paramList.Add(ParameterInformation.CreateBool(modulationEnabled
                                                            , InstrumentConfiguration.HighResolutionModulationLicensed
                                                            , TAResources.HiResModLicensed
                                                            , modulationEnabledString
                                                            , key: "ModulationEnabled"));
            }
            else
            {
                paramList.Add(ParameterInformation.CreateString(TAResources.Unknown
                                                              , null
                                                              , TAResources.HiResModLicensed
                                                              , key: "ModulationEnabled"));
            }
                        
            //add the bulbkit information only for semi micro
            var instrument = Doc.Instrument as CalroVex.Mercury.General.TriosMercuryCommonInstrument;
            // Only the SEMI_MICRO model reports a bulb kit. For other models the bulbkit key is
            // left out entirely.
            if (instrument.Model == CalroVex.MercuryCommonApplicationService.InstrumentModels.SEMI_MICRO)
            {
                var bulbKitSelectionCommandResponse = new TGACmdGetBulbKitSelectionCommandResponse();

                // Iterate through the GET objects to find the bulb kit selection
                getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_CORTEX_BULB_KIT_SELECTION);

                if (getRecord != null)
                {
                    InstrumentItemBase.FromBinary(bulbKitSelectionCommandResponse
                                                       , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                       , InstrumentProtocolVersion
                                                       , out Exception exception);

                    var bulbKitSelection = bulbKitSelectionCommandResponse.BulbKitSelection;

                    // The bulb kit selection uses its default ToString, so an enum value shows as
                    // its member name.
                    paramList.Add(ParameterInformation.CreateString(bulbKitSelection.ToString()
                                                                  , InstrumentConfiguration.BulbKit
                                                                  , TAResources.BulbKit
                                                                  , key: "bulbkit"));
                }
                else
                {
                    // A missing bulb kit record on a semi-micro instrument is reported with
                    // DefaultString rather than Unknown.
                    paramList.Add(ParameterInformation.CreateString(TAResources.DefaultString
                                                                  , null
                                                                  , TAResources.BulbKit
                                                                  , key: "bulbkit"));
                }
            }
          return paramList;
        }

         /// <summary>
         /// Turns a blending channel selection into its input number as text. Input1 to Input4 map
         /// to "1" to "4", and every other value maps to the literal "None", which is not
         /// localized.
         /// </summary>
         private string GetGasSelectionString(BlendingChannelSelectionEnum value)
        {
            switch (value)
            {
                case BlendingChannelSelectionEnum.Input1:
                    return "1";
                case BlendingChannelSelectionEnum.Input2:
                    return "2";
                case BlendingChannelSelectionEnum.Input3:
                    return "3";
                case BlendingChannelSelectionEnum.Input4:
                    return "4";
                default:
                    return "None";
            }

        }

        /// <summary>
        /// Starts from the base version entries and adds up to four firmware versions: PCU
        /// application, PCU bootloader, transducer application and transducer bootloader. Each
        /// entry is added only when its record exists, with no fallback text. The version string is
        /// whatever the decoded MercuryGetVersionResponse returns from ToString.
        /// </summary>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetVersionParameters(List<MercuryGetRecord> getBucket
                                                                                                 , ParameterInformationExportMode exportModes)
        {

            // The base entries are passed to the list constructor, so they come before the four
            // entries added here.
            var paramList = new ParameterInformationList(exportModes, base.GetVersionParameters(getBucket, exportModes));

            // Get PCU Firmware Version
            var pcuVersion = new MercuryGetVersionResponse();
            var getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.GET_PCU_APP_VERSION);
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(pcuVersion
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                paramList.Add(ParameterInformation.CreateString(pcuVersion.ToString()
                                                              , InstrumentConfigurationVersions.PCU
                                                              , TAResources.PCUVersion
                                                              , key: "PCUVersion"));
            }

            // Get PCU Bootloader firmware Version
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.GET_PCU_LOADER_VERSION);
            var pcuBootloaderVersion = new MercuryGetVersionResponse();

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(pcuBootloaderVersion
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                // Bootloader labels are built by joining two resources with a space, for example
                // the PCU text followed by the bootloader text.
                paramList.Add(ParameterInformation.CreateString(pcuBootloaderVersion.ToString()
                                                              , InstrumentConfigurationVersions.PCUBootloader
                                                              , string.Format("{0} {1}", TAResources.PCU, TAResources.Bootloader)
                                                              , key: "PCUBootloader"));
            }


            // Get Transducer Firmware Version
            var transducerVersion = new MercuryGetVersionResponse();
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TRANSDUCER_GET_APP_VERSION);
            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(transducerVersion
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                paramList.Add(ParameterInformation.CreateString(transducerVersion.ToString()
                                                              , InstrumentConfigurationVersions.Transducer
                                                              , TAResources.TransducerVersion
                                                              , key: "TransducerVersion"));
            }

            // Get Transducer Bootloader firmware Version
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TRANSDUCER_GET_LOADER_VERSION);
            var transducerBootloaderVersion = new MercuryGetVersionResponse();

            if (getRecord != null)
            {
                InstrumentItemBase.FromBinary(transducerBootloaderVersion
                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                   , InstrumentProtocolVersion
                                                   , out Exception exception);

                paramList.Add(ParameterInformation.CreateString(transducerBootloaderVersion.ToString()
                                                              , InstrumentConfigurationVersions.TransducerBootloader
                                                              , string.Format("{0} {1}", TAResources.Transducer, TAResources.Bootloader)
                                                              , key: "TransducerBootloader"));
            }

            return paramList;
        }
        #region Calibration Logs
        /// <summary>
        /// Builds the calibration log as one Calibrations collection under a weight calibration
        /// section header. Weight calibration and Curie temperature calibration are each read
        /// inside their own try/catch, so an exception in one adds ErrorReading and the other is
        /// still read. The collection end is appended after both blocks whatever happened inside
        /// them.
        /// </summary>
        public override IEnumerable<CalroVex.Utils.ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket
                                                                                , ParameterInformationExportMode exportModes)
        {

            var paramList = new ParameterInformationList(exportModes
                                                       , ParameterInformation.CreateSection(TAResources.WeightCalibration, key: "WeightCalibration")
                                                       , ParameterInformation.CreateCollectionStart(InstrumentConfiguration.Calibrations));

            try
            {
                TGATransducerGetWeightCalResponse weightCal = new TGATransducerGetWeightCalResponse();
                MercuryGetRecord getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_TRANSDUCER_GET_WEIGHT_CAL);
                // No weight calibration record means the calibration was never applied, and a
                // NotApplied entry is written.
                if (getRecord != null)
                {
                    InstrumentItemBase.FromBinary(weightCal, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                                  , InstrumentProtocolVersion
                                                                  , out Exception exception);

                    // A decode error is reported as an ErrorReading entry with an empty value
                    // instead of partial calibration values.
                    if (exception != null)
                    {
                        paramList.Add(ParameterInformation.CreateString(string.Empty
                                                                      , null
                                                                      , TAResources.ErrorReading
                                                                      , key: "ErrorReading"));
                    }
                    else
                    {
                        paramList.Add(ParameterInformation.CreateCollectionElementStart());

                        // This name entry uses only the Schema export mode, so it is intended for
                        // schema export and carries no key.
                        paramList.Add(ParameterInformation.CreateString(TAResources.WeightCalibration
                                                                      , Calibration.Name
                                                                      , exportModes: ParameterInformationExportMode.Schema));
                        // DateTime.MinValue serves as the 'no timestamp' value, and in that case
                        // the date entry is left out.
                        if (weightCal.TimeApplied != DateTime.MinValue)
                        {
                            paramList.Add(ParameterInformation.CreateDateTime(weightCal.TimeApplied
                                                                            , Calibration.Timestamp
                                                                            , TAResources.DateApplied
                                                                            , weightCal.TimeApplied.ToString(CultureInfo.CurrentCulture)
                                                                            , key: "TgaWeightCalDate"));
                        }

                        // Automatic calibrations report pan locations together with their weights.
                        // Any other mode reports the three manual weights only.
                        if (weightCal.CalType == WeightCalibrationModes.Automatic)
                        {
                            // The checked cast throws OverflowException when a location exceeds
                            // int range. The catch below then appends ErrorReading after any
                            // entries already added.
                            paramList.Add(ParameterInformation.CreateInt32(checked((int)weightCal.AutoEmptyLocation)
                                                                         , Calibration.PanNumber
                                                                         , string.Format("{0} {1}", TAResources.Empty, TAResources.PanNumber)
                                                                         , weightCal.AutoEmptyLocation.ToString(CultureInfo.CurrentCulture)
                                                                         , key: "PanNumber"));
                            // Weights use N3 plus the mg unit. For example, 5.1234 is shown as
                            // "5.123" followed by the mg text.
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.AutoEmptyWeight
                                                                          , Calibration.EmptyPanWeight
                                                                          , string.Format("{0} {1}", TAResources.EmptyPan, TAResources.Weight)
                                                                          , string.Format("{0} {1}", weightCal.AutoEmptyWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "EmptyPanWeight"
                                                                          , units: TAResources.mg));

                            paramList.Add(ParameterInformation.CreateInt32(checked((int)weightCal.AutoLowLocation)
                                                                         , Calibration.LowReferenceWeightPanNumber
                                                                         , string.Format("{0} {1}", TAResources.LowReferenceWeight, TAResources.PanNumber)
                                                                         , weightCal.AutoLowLocation.ToString(CultureInfo.CurrentCulture)
                                                                         , key: "LowReferenceWeightPanNumber"));
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.AutoLowWeight
                                                                          , Calibration.LowReferenceWeight
                                                                          , TAResources.LowReferenceWeight
                                                                          , string.Format("{0} {1}", weightCal.AutoLowWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "LowReferenceWeight"
                                                                          , units: TAResources.mg));

                            paramList.Add(ParameterInformation.CreateInt32(checked((int)weightCal.AutoHighLocation)
                                                                         , Calibration.HighReferenceWeightPanNumber
                                                                         , string.Format("{0} {1}", TAResources.HighReferenceWeight, TAResources.PanNumber)
                                                                         , weightCal.AutoHighLocation.ToString(CultureInfo.CurrentCulture)
                                                                         , key: "HighReferenceWeightPanNumber"));
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.AutoHighWeight
                                                                          , Calibration.HighReferenceWeight
                                                                          , TAResources.HighReferenceWeight
                                                                          , string.Format("{0} {1}", weightCal.AutoHighWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "HighReferenceWeight"
                                                                          , units: TAResources.mg));

                        }
                        else
                        {
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.ManualEmptyWeight
                                                                          , Calibration.EmptyPanWeight
                                                                          , string.Format("{0} {1}", TAResources.EmptyPan, TAResources.Weight)
                                                                          , string.Format("{0} {1}", weightCal.ManualEmptyWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "EmptyPanWeight"
                                                                          , units: TAResources.mg));
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.ManualLowWeight
                                                                          , Calibration.LowReferenceWeight
                                                                          , TAResources.LowReferenceWeight
                                                                          , string.Format("{0} {1}", weightCal.ManualLowWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "LowReferenceWeight"
                                                                          , units: TAResources.mg));
                            paramList.Add(ParameterInformation.CreateDouble(weightCal.ManualHighWeight
                                                                          , Calibration.HighReferenceWeight
                                                                          , TAResources.HighReferenceWeight
                                                                          , string.Format("{0} {1}", weightCal.ManualHighWeight.ToString("N3"), TAResources.mg)
                                                                          , key: "HighReferenceWeight"
                                                                          , units: TAResources.mg));
                        }


                        // Gains use E4 scientific notation. For example, 0.000123456 is shown as
                        // "1.2346E-004", followed by the mg-per-count text.
                        paramList.Add(ParameterInformation.CreateDouble(weightCal.LowMeterGain
                                                                      , Calibration.LowGainMeterReading
                                                                      , TAResources.LowGainMeterReading
                                                                      , string.Format("{0} {1}", weightCal.LowMeterGain.ToString("E4"), TAResources.mgpercount)
                                                                      , key: "LowGainMeterReading"
                                                                      , units: TAResources.mgpercount));
                        paramList.Add(ParameterInformation.CreateDouble(weightCal.HighMeterGain
                                                                      , Calibration.HighGainMeterReading
                                                                      , TAResources.HighGainMeterReading
                                                                      , string.Format("{0} {1}", weightCal.HighMeterGain.ToString("E4"), TAResources.mgpercount)
                                                                      , key: "HighGainMeterReading"
                                                                      , units: TAResources.mgpercount));

                        // Offsets use N4, one more decimal than the weights. For example, 0.12345
                        // is shown as "0.1235" in the current culture.
                        paramList.Add(ParameterInformation.CreateDouble(weightCal.LowMeterOffset
                                                                      , Calibration.LowMeterOffset
                                                                      , TAResources.LowMeterOffset
                                                                      , string.Format("{0} {1}", weightCal.LowMeterOffset.ToString("N4"), TAResources.mg)
                                                                      , key: "LowMeterOffset"
                                                                      , units: TAResources.mg));
                        paramList.Add(ParameterInformation.CreateDouble(weightCal.HighMeterOffset
                                                                      , Calibration.HighMeterOffset
                                                                      , TAResources.HighMeterOffset
                                                                      , string.Format("{0} {1}", weightCal.HighMeterOffset.ToString("N4"), TAResources.mg)
                                                                      , key: "HighMeterOffset"
                                                                      , units: TAResources.mg));
                    }
                }
                else
                {
                    // Reached only when no weight calibration record exists. A present but broken
                    // record takes the ErrorReading path instead.
                    paramList.Add(ParameterInformation.CreateString(string.Empty
                                                                  , null
                                                                  , TAResources.NotApplied
                                                                  , key: "NotApplied"));
                }

            }
            catch
            {
                // Any exception in the weight calibration block, such as a checked-cast overflow,
                // is turned into a single ErrorReading entry so the Curie block still runs.
                paramList.Add(ParameterInformation.CreateString(string.Empty
                                                              , null
                                                              , TAResources.ErrorReading
                                                              , key: "ErrorReading"));
            }

            try
            {
                // The Curie section header is added before anything is read, so it appears even
                // when the result is NotApplied or ErrorReading.
                paramList.Add(ParameterInformation.CreateSection(TAResources.CalExperimentSetTitleCurie, key: "CurieTempCalibration"));

                var ttg = new TGACmdGetTemperatureCalibrationResponse();

                // The first applied calibration of temperature type supplies the description, gas,
                // pan type, source files and a fallback date.
                var appliedCalObject = TestObject.AppliedCalibrations.FirstOrDefault(x => (x.InstrumentResponse as IMercuryCalibration).CalibrationType == CalibrationTypes.Temperature);

                MercuryGetRecord getRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryTextSubstatus.TGA_GET_TEMPERATURE_CALIBRATION);
                // A missing temperature calibration record is reported as NotApplied in the else
                // branch.
                if (getRecord != null)
                {
                    InstrumentItemBase.FromBinary(ttg, getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                                  , InstrumentProtocolVersion
                                                                  , out Exception exception);

                    if (exception != null)
                    {
                        paramList.Add(ParameterInformation.CreateString(string.Empty
                                                                      , null
                                                                      , TAResources.ErrorReading
                                                                      , key: "ErrorReading"));
                    }
                    // If not applied
                    else if (ttg.GUID == Guid.Empty)
                    {
                        // A record that decodes cleanly but carries an empty GUID is treated in
                        // the same way as having no record.
                        paramList.Add(ParameterInformation.CreateString(string.Empty
                                                                      , null
                                                                      , TAResources.NotApplied
                                                                      , key: "NotApplied"));
                    }
                    else
                    {
                        paramList.Add(ParameterInformation.CreateCollectionElementStart());

                        paramList.Add(ParameterInformation.CreateString(TAResources.CalExperimentSetTitleCurie
                                                                      , Calibration.Name
                                                                      , exportModes: ParameterInformationExportMode.Schema));
                        // The response's own timestamp is preferred. The applied calibration's
                        // date is used only when the response holds DateTime.MinValue, and with
                        // neither available no date entry is written.
                        if (ttg.TimeApplied != DateTime.MinValue)
                        {
                            paramList.Add(ParameterInformation.CreateDateTime(ttg.TimeApplied
                                                                            , Calibration.Timestamp
                                                                            , TAResources.DateApplied
                                                                            , ttg.TimeApplied.ToString(CultureInfo.CurrentCulture)
                                                                            , key: "CurieTempCalDate"));
                        }
                        else if (appliedCalObject != null)
                        {
                            paramList.Add(ParameterInformation.CreateDateTime(appliedCalObject.Date
                                                                            , Calibration.Timestamp
                                                                            , TAResources.DateApplied
                                                                            , appliedCalObject.Date.ToString(CultureInfo.CurrentCulture)
                                                                            , key: "CurieTempCalDate"));
                        }

                        if (appliedCalObject != null) // We might have the calibration without appliedCalObject. In that case we are missing those additional info.
                        {
                            paramList.Add(ParameterInformation.CreateString(appliedCalObject.Description
                                                                          , Calibration.Description
                                                                          , TAResources.Description
                                                                          , key: "CurieTempCalDescription"));

                            paramList.Add(ParameterInformation.CreateString(LocalizedEnums.GasSourceTypeToUserString(appliedCalObject.GasType)
                                                                          , Calibration.GasType
                                                                          , TAResources.GasType
                                                                          , key: "CurieTempCalGasType"));

                            // MercuryPanTypes.GetName gives the pan type display name, in the same
                            // way as in the procedure parameters.
                            paramList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(appliedCalObject.PanType)
                                                                          , Calibration.PanType
                                                                          , TAResources.PanType
                                                                          , key: "CurieTempCalPanType"));

                            //Source Files
                            int count = 0;
                            // Source files are numbered from 1 in both label and key. For example,
                            // two files give keys CurieTempCalFilePaths1 and
                            // CurieTempCalFilePaths2.
                            foreach (var file in appliedCalObject.SourceFiles)
                            {
                                count++;
                                paramList.Add(ParameterInformation.CreateString(file.AbsoluteFilePath
                                                                              , null
                                                                              , (TAResources.SourceFiles + " " + count)
                                                                              , key: "CurieTempCalFilePaths" + count));
                            }
                        }


                        // The temperature table is a nested collection inside the current
                        // calibration element, and it is closed after the loop.
                        paramList.Add(ParameterInformation.CreateCollectionStart(Calibration.TemperatureTable));

                        // The row counter sets both the visible label number and the key suffix.
                        int i = 0;
                        foreach (TGATemperatureOffsetTable table in ttg.TemperatureTableList)
                        {
                            paramList.Add(ParameterInformation.CreateCollectionElementStart());

                            i++;

                            // The first row keeps the bare keys "Measured" and "Known". Later rows
                            // add the row number, so three rows give Measured, Measured2 and
                            // Measured3, and likewise for Known.
                            if (i == 1)
                            {
                                //Only add the primary units here...
                                paramList.Add(ParameterInformation.CreateSingle(table.Measured
                                                                              , TemperatureTableEntry.MeasuredTemperature
                                                                              , string.Format("{0} {1}", TAResources.Measured, i)
                                                                              , table.Measured.ToString(CultureInfo.CurrentCulture)
                                                                              , key: "Measured"
                                                                              , units: TAResources.DegreesC));
                                //Only add the primary units here...
                                paramList.Add(ParameterInformation.CreateSingle(table.Correct
                                                                              , TemperatureTableEntry.KnownTemperature
                                                                              , string.Format("{0} {1}", TAResources.Known, i)
                                                                              , table.Correct.ToString(CultureInfo.CurrentCulture)
                                                                              , key: "Known"
                                                                              , units: TAResources.DegreesC));
                            }
                            else
                            {
                                //Only add the primary units here...
                                paramList.Add(ParameterInformation.CreateSingle(table.Measured
                                                                              , TemperatureTableEntry.MeasuredTemperature
                                                                              , string.Format("{0} {1}", TAResources.Measured, i)
                                                                              , table.Measured.ToString(CultureInfo.CurrentCulture)
                                                                              , key: "Measured" + i//Back compatibility
                                                                              , units: TAResources.DegreesC));
                                //Only add the primary units here...
                                paramList.Add(ParameterInformation.CreateSingle(table.Correct
                                                                              , TemperatureTableEntry.KnownTemperature
                                                                              , string.Format("{0} {1}", TAResources.Known, i)
                                                                              , table.Correct.ToString(CultureInfo.CurrentCulture)
                                                                              , key: "Known" + i//Back compatibility
                                                                              , units: TAResources.DegreesC));
                            }

                           
                        }
                        // The table collection is closed here even when the calibration has no
                        // rows.
                        paramList.Add(ParameterInformation.CreateCollectionEnd(Calibration.TemperatureTable));

                        // The GUID is shown only at or below USER_WITH_PASSWORD, so this depends
                        // on the numeric ordering of the UserLevels values.
                        if (Utils.MainApp.App.UserLevel <= CalroVex.Utils.UserLevels.USER_WITH_PASSWORD)
                            paramList.Add(ParameterInformation.CreateString(ttg.GUID.ToString()
                                                                          , null
                                                                          , TAResources.GUID
                                                                          , key: "GUID"));
                    }
                }
                else
                {
                    paramList.Add(ParameterInformation.CreateString(string.Empty
                                                                  , null
                                                                  , TAResources.NotApplied
                                                                  , key: "NotApplied"));
                }
            }
            catch
            {
                // Any exception in the Curie block becomes one ErrorReading entry. The
                // Calibrations collection end is still appended after it.
                paramList.Add(ParameterInformation.CreateString(string.Empty
                                                              , null
                                                              , TAResources.ErrorReading
                                                              , key: "ErrorReading"));
            }

            // The Calibrations collection opened at the start of the method is closed here
            // whichever branches ran.
            paramList.Add(ParameterInformation.CreateCollectionEnd(InstrumentConfiguration.Calibrations));

            return paramList;

        }
        #endregion
        /// <summary>
        /// Creates a blank TgaTest in state TestStateNone for deserialized data to fill. It uses
        /// this file's TestService, which is built on first use, and the dispatcher of the calling
        /// thread.
        /// </summary>
        protected override ITest CreateEmptyTestForDeserializing()
        {
            var triosMercuryInst = Doc.Instrument as Mercury.General.TriosMercuryCommonInstrument;

            // Dispatcher.CurrentDispatcher returns the calling thread's dispatcher and creates one
            // if the thread has none, so the test is bound to whichever thread calls this method.
            return new TgaTest(this.TestService,
                                Dispatcher.CurrentDispatcher,
                                triosMercuryInst.TheUnitsService,
                                triosMercuryInst.TheMercuryInstrument,
                                triosMercuryInst.TheApplicationService,
                                MercuryTestStatus.TestStateNone);
        }

        /// <summary>
        /// Creates the TGA-specific matrix calculator under the Key lock, after checking the matrix
        /// argument for null.
        /// </summary>
        public override ResultsMatrixCalculator CreateCalculator(ResultsMatrix matrix)
        {
            lock (Key)
            {
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorMercuryTga(matrix);
            }
        }

        /// <summary>
        /// Lets the base store every record first, then reacts only to GET records. A procedure
        /// record updates the pan-type scalar and an initial-weight record updates the sample size.
        /// Failures in that extra handling are caught, so the base has already kept the record
        /// either way.
        /// </summary>
        public override void AddRecord(IMercuryRecord record)
        {
            base.AddRecord(record);

            // The tag is compared with the four-character text "GET " including its trailing
            // space. Any other tag ends processing here.
            if (record.Tag != "GET ")
            {
                return;
            }
            // A record that carries the GET tag but is not a MercuryGetRecord is ignored.
            var getRecord = record as MercuryGetRecord;

            if (getRecord == null)
            {
                return;
            }

            try
            {
                switch (getRecord.Substatus)
                {
                    case (uint)MercuryTextSubstatus.TGA_PROCEDURE:
                        {
                            var procedure = new TGACmdGetProcedureAction();
                            var setupSection = procedure.SetupSection as TGASetupSectionData;

                            InstrumentItemBase.FromBinary(procedure
                                                                , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                                , InstrumentProtocolVersion
                                                                , out Exception error);

                            // The scalar id is added to the main bucket when it is missing, so the
                            // indexer on the next line finds it. A later procedure record
                            // overwrites the value.
                            if (!this.ScalarPool.MainBucket.Contains(ThermalCommon.ThermalScalarIds.PanTypeId))
                                this.ScalarPool.MainBucket.Add(ThermalCommon.ThermalScalarIds.PanTypeId);
                            // The pan type is stored as text from its ToString.
                            this.ScalarPool.MainBucket[ThermalCommon.ThermalScalarIds.PanTypeId].SetValue(setupSection.MercuryPanType.ToString());

                            break;
                        }
                    case (uint)MercuryTextSubstatus.TGA_INITIAL_WEIGHT:
                        {
                            var weight = new TGACmdGetInitialWeightResponse();
                            // FromBinary's return value gates the update, so a failed decode
                            // leaves the previous sample size in place.
                            if (InstrumentItemBase.FromBinary(weight
                                                                   , getRecord.Data.GetRange(4, getRecord.Data.Count() - 4)
                                                                   , InstrumentProtocolVersion
                                                                   , out Exception error))
                            {
                                (Sample as ThermalCommon.SampleThermal).SampleSize = weight.Weight_mg * 1e-6;
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged at debug level and do not stop record handling.
                Utils.MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug
                                                 , 10000
                                                 , "Exception creating scalar bucket in results file: " + ex.ToString());
            }
        }

        /// <summary>
        /// Clones under the Key lock by building a fresh instance through the constructor and
        /// copying all data from this one.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var toReturn = new ResultsFileMercuryTGA();
                toReturn.CopyFrom(this);
                return toReturn;
            }
        }

        /// <summary>
        /// Like Clone, but copies only the zones whose indices are listed.
        /// </summary>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var toReturn = new ResultsFileMercuryTGA();
                toReturn.CopyFromSelectedZones(this, zoneIndices);
                return toReturn;
            }
        }
                
        /// <summary>
        /// Returns a new TGA print helper bound to this file's document on each call.
        /// </summary>
        protected override MercuryPrintHelper GetPrintHelper()
        {
            return new MercuryTgaPrintHelper(Doc);
        }
        /// <summary>
        /// Copies pan type, sample pan number and sample size from the thermal sample into the
        /// summary scalars. The sample size is the value AddRecord set from the initial-weight
        /// record.
        /// </summary>
        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            //Pan Type
            summaryScalars[ScalarIds.ThermalPanType].SetValue((Sample as ThermalCommon.SampleThermal).PanType);

            //Sample Pan Number
            summaryScalars[ScalarIds.ThermalSamplePanNumber].SetValue((Sample as ThermalCommon.SampleThermal).SamplePanNumber);

            //Sample Size
            summaryScalars[ScalarIds.ThermalSampleSize].SetValue((Sample as ThermalCommon.SampleThermal).SampleSize);
        }

		/// <summary>
		/// The disposed state is read before base.Dispose, so the test service is disposed at most
		/// once. _isDisposing is set first so that any TestService read during base disposal
		/// returns null instead of building a new service. The flag is never cleared, so after
		/// Dispose(true) the getter keeps returning null.
		/// </summary>
		protected override void Dispose(bool isDisposing)
        {
            var wasAlreadyDisposed = this.AlreadyDisposed;

            this._isDisposing = isDisposing;

            base.Dispose(isDisposing);

            // The owned test service is released only on an explicit dispose that had not already
            // happened. Clearing the field removes the disposed instance from the cache.
            if (this._isDisposing && !wasAlreadyDisposed)
            {
                if (null != _testService)
                {
                    _testService.Dispose();
                    _testService = null;
                }
            }
        }
        #endregion
    }

}
