/*
 * Turns the recorded data of an SA instrument run into results-file content. Each exporter method
 * finds a GET record in the bucket by its Substatus code, decodes the payload after its 4-byte
 * prefix into a typed response, and appends labelled ParameterInformation entries for the
 * configuration, procedure, signals or calibration-log section. AddRecord runs as records arrive:
 * it copies the initial weight into the sample size and stores the gas-4 type as a scalar. The
 * signals and test services are built lazily from Doc.Instrument and cached in fields; Dispose
 * releases the test service, and TestService returns null while disposal is in progress.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Threading;
using CalroVex;
using CalroVex.Utils;
using CalroVex.Mercury.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercurySATestService;
using CalroVex.ThermalCommon;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentTriosSa;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.DataExportSchema;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm;

namespace CalroVex.InstrumentTriosSa
{
    /// <summary>
    /// Results file for the SA instrument type, built on the shared Mercury results file. Some
    /// methods lock on Key, some cast Sample to SampleThermal, and some need Doc.Instrument to be a
    /// TriosMercuryCommonInstrument.
    /// </summary>
    public class ResultsFileSa : CalroVex.Mercury.General.ResultsFileMercury
    {

        /// <summary>
        /// Cache filled by the first SignalsService read that finds a usable instrument; it is not
        /// cleared in Dispose.
        /// </summary>
        private CalroVex.MercuryCommonSignalsService.ISignalsService _signalsService;
        /// <summary>
        /// Created on the first TestService read and owned by this object, which disposes it and
        /// sets it back to null in Dispose.
        /// </summary>
        private CalroVex.MercuryCommonTestService.ITestService _testService;

        /// <summary>
        /// Returns the same fixed id for every instance of this class.
        /// </summary>
        protected override short ObjectTypeId
        {
            get
            {
                return 13602;
            }
        }

        /// <summary>
        /// Starts from the base metadata and adds "procedureGUID" only when the instrument-layer
        /// procedure exists and its setup section is an SASetupSectionData; in every other case the
        /// base dictionary comes back unchanged.
        /// </summary>
        public override Dictionary<string, string> Metadata
        {
            get
            {
                var metadata = base.Metadata;
                var mercuryProcedure = InstrumentLayerProcedure;
                if (mercuryProcedure == null)
                {
                    return metadata;
                }

                var setupData = mercuryProcedure.SetupSection as CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex.SASetupSectionData;
                if (setupData == null)
                {
                    return metadata;
                }

                // The indexer assignment replaces any value already stored under this key instead
                // of throwing on a duplicate.
                metadata["procedureGUID"] = setupData.ProcedureID.ToString();
                return metadata;
            }
        }

        /// <summary>
        /// Every instance reports the SA instrument type from the moment it is constructed, and
        /// Clone depends on this through its new ResultsFileSa().
        /// </summary>
        public ResultsFileSa()
        {
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.SA;
        }

        /// <summary>
        /// A null result is never cached. If Doc or a suitable instrument is missing on one call, a
        /// later call tries again and caches the service once it can be found.
        /// </summary>
        public override CalroVex.MercuryCommonSignalsService.ISignalsService SignalsService
        {
            get
            {
                if (_signalsService != null) return _signalsService;
                if (Doc == null) return null;

                var ins = Doc.Instrument as TriosMercuryCommonInstrument;
                if (ins == null) return null;
                _signalsService = ins.TheSignalsService;
                return _signalsService;
            }
        }

        /// <summary>
        /// Builds an SaTest service from the instrument's units, Mercury instrument, application
        /// and notification services plus the SignalsService above, and caches it. The instrument
        /// cast is not null-checked, so this path expects Doc.Instrument to be a
        /// TriosMercuryCommonInstrument.
        /// </summary>
        public override CalroVex.MercuryCommonTestService.ITestService TestService
        {
            get
            {
                // Dispose sets _isDisposing before base disposal runs, so a read made during
                // teardown gets null rather than building a fresh service.
                if (_isDisposing) return null;
                if (_testService != null) return _testService;
                if (Doc == null) return null;

                var ins = Doc.Instrument as TriosMercuryCommonInstrument;
                _testService = new SaTestService(ins.TheUnitsService, ins.TheMercuryInstrument, ins.TheApplicationService, ins.TheNotificationService, SignalsService);
                // Points the service's plugin delegate back at the instrument object that supplied
                // its other services.
                _testService.TriosPluginDelegate = ins;
                return _testService;
            }
        }

        /// <summary>
        /// Copies pan type, sample pan number and sample size from the sample into the summary
        /// scalars. It depends on Sample being a SampleThermal, and a cast failure throws
        /// InvalidCastException.
        /// </summary>
        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            summaryScalars[ScalarIds.ThermalPanType].SetValue(((SampleThermal)Sample).PanType);
            summaryScalars[ScalarIds.ThermalSamplePanNumber].SetValue(((SampleThermal)Sample).SamplePanNumber);
            summaryScalars[ScalarIds.ThermalSampleSize].SetValue(((SampleThermal)Sample).SampleSize);
        }

        // returns the Mecury procedure commend => CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex.SACmdSetProcedureAction
        public override CalroVex.InstrumentMercury.MercuryProcedure GetDerivedSetProcedureCommand()
        {
            // Returns a new action object on every call, so callers never share one.
            return new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex.SACmdSetProcedureAction();
        }

        /// <summary>
        /// Returns the shared singleton factory instead of creating one per call.
        /// </summary>
        public override CalroVex.InstrumentMercury.MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            return CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.SAInstrumentItemSegmentFactory.Instance;
        }

        // result file => Configuration
        public override IEnumerable<ParameterInformation> GetConfigurationParameters(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            // Built with the caller's export modes, which apply to every entry added below.
            var retList = new ParameterInformationList(exportModes);

            // Base configuration entries come first, and the SA-specific entries are appended
            // after them in the order the blocks below run.
            retList.AddRange(base.GetConfigurationParameters(getBucket, exportModes));

            // Receives the decode error from every FromBinary call in this method. Nothing reads
            // it afterwards, so a response that failed to decode still has its current field
            // values exported.
            Exception fromBinaryException;

            // Weight Range
            CalroVex.Thermal.Mercury.InstrumentSupport.MercuryGetRecord getRecord =
                        getBucket.FirstOrDefault(x => x.Substatus == 0x04006012);

            // Created before the record lookup. When no matching record exists the object is
            // simply never used.
            var weightRangeResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.SAGetUserSelectedWeightRangeResponse();

            // A missing weight-range record adds no entries at all, neither auto range nor range
            // type.
            if (getRecord != null)
            {
                // GetRange(4, Count - 4) drops the record's 4-byte prefix. For a 12-byte payload
                // it passes the 8 bytes starting at index 4. A payload shorter than 4 bytes makes
                // GetRange throw.
                weightRangeResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);
                
                // A zero byte counts as enabled and any other value as disabled. For example,
                // AutoRangeEnable 0x00 gives true and the text Enabled, while 0x01 gives false and
                // Disabled.
                var autoRangeEnabled =  weightRangeResponse.AutoRangeEnable == 0x00;

                // The arguments are the value, its export-schema key, the display label, the
                // display text, an empty Guid and the export name.
                retList.Add(
                    ParameterInformation.CreateBool(
                        autoRangeEnabled,
                        InstrumentConfiguration.AutoWeightRangeEnabled, 
                        ThermalResources.Properties.Resources.AutoWeightRange,
                        autoRangeEnabled ? ThermalResources.Properties.Resources.Enabled : ThermalResources.Properties.Resources.Disabled,
                        default(Guid),
                        "AutoWeightRange"));

                // RangeType 0x01 shows as Low, and every other value, including 0x00, shows as
                // High.
                retList.Add(
                    ParameterInformation.CreateString(
                        weightRangeResponse.RangeType == 0x01 ? ThermalResources.Properties.Resources.Low : ThermalResources.Properties.Resources.High,
                        InstrumentConfiguration.RangeType,
                        ThermalResources.Properties.Resources.RangeType,
                        default(Guid),
                        "RangeType")
                    );
            }

            // Makeup Pump Procedure Counter
            var makeupPumpProcedureCounterResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.SAGetMakeupPumpProcedureCounterResponse();
            // FirstOrDefault returns the earliest matching record when the bucket holds duplicates
            // and null when none exists. Each block below relies on that to skip its entry.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x04008012);

            if (getRecord != null)
            {
                makeupPumpProcedureCounterResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);
                
                // The counter is exported as a UInt32 value and also as its invariant-free
                // ToString text for display.
                retList.Add(ParameterInformation.CreateUInt32(
                        makeupPumpProcedureCounterResponse.ProcedureWearCounter, 
                        InstrumentConfiguration.MakeupPumpCounter,
                        ThermalResources.Properties.Resources.MakeupPumpCounter, 
                        makeupPumpProcedureCounterResponse.ProcedureWearCounter.ToString(), 
                        default(Guid),
                        "MakeupPumpCounter"));
            }

            // Drying Pump Procedure Counter
            var dryingPumpProcedureCounterResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.SAGetDryingPumpProcedureCounterResponse();
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x04008013);

            if (getRecord != null)
            {
                // Reuses the shared fromBinaryException, overwriting the error left by the
                // previous decode.
                dryingPumpProcedureCounterResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

                // This entry's label and export name refer to the drying pump, while its schema
                // key is InstrumentConfiguration.ProcedureWearCounter.
                retList.Add(ParameterInformation.CreateUInt32(
                        dryingPumpProcedureCounterResponse.ProcedureWearCounter,
                        InstrumentConfiguration.ProcedureWearCounter,
                        ThermalResources.Properties.Resources.DryingPumpCounter, 
                        dryingPumpProcedureCounterResponse.ProcedureWearCounter.ToString(), 
                        default(Guid),
                        "DryingPumpCounter"));
            }

            // Makeup Pump Life Counter
            var makeupPumpCounterResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.SAGetMakeupPumpCounterResponse();
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x04008014);

            if (getRecord != null)
            {
                makeupPumpCounterResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

                retList.Add(ParameterInformation.CreateUInt32(
                        makeupPumpCounterResponse.WearCounter,
                        InstrumentConfiguration.MakeupPumpLifeCounter,
                        ThermalResources.Properties.Resources.MakeupPumpLifeCounter, 
                        makeupPumpCounterResponse.WearCounter.ToString(),
                        default(Guid),
                        "MakeupPumpLifeCounter"));
            }

            // Drying Pump Life Counter
            var dryingPumpResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm.SAGetResetDryingPumpResponse();
            // The drying pump life counter is read through the SAGetResetDryingPumpResponse type's
            // WearCounter field.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x04008015);

            if (getRecord != null)
            {
                dryingPumpResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

                retList.Add(ParameterInformation.CreateUInt32(
                        dryingPumpResponse.WearCounter,
                        InstrumentConfiguration.DryingPumpLifeCounter,
                        ThermalResources.Properties.Resources.DryingPumpLifeCounter,
                        dryingPumpResponse.WearCounter.ToString(),
                        default(Guid),
                        "DryingPumpLifeCounter"));
            }

            // Gas 4 Type
            var getResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM.MercuryBlendingGDMGetGas4TypeResponse();
            getRecord =
                        getBucket.FirstOrDefault(
                            x => x.Substatus == 0x03007004);

            if (getRecord != null)
            {
                // This gas-4 decode uses the same record layout that AddRecord decodes into the
                // BgdmGas4Type scalar.
                getResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

                // The gas type is exported as its enum name, or as its number when the value is
                // not a defined member.
                retList.Add(
                    ParameterInformation.CreateString(
                        getResponse.GasType.ToString(),
                        InstrumentConfiguration.Gas4Type, 
                        ThermalResources.Properties.Resources.Gas4Type,
                        default(Guid),
                        "Gas4Type"));
            }

            // Returns the list with base entries first; when none of the five records is present,
            // only the base entries remain.
            return retList;
        }

        // result file => Procedure
        public override IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            // The procedure record is expected to be present. No null check guards it, and the
            // decode below reads getRecord.Data directly.
            MercuryGetRecord getRecord =
                        getBucket.FirstOrDefault(
                            x => x.Substatus == 0x04000001);

            // The decoded procedure supplies setupData, which the pan number, pan type and
            // skip-weight-stabilization entries all read.
            var proc = new SACmdGetProcedureAction();

            Exception fromBinaryException;
            proc.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

            // Becomes null if the decoded setup section is not an SASetupSectionData. The entries
            // below use it without a check.
            var setupData = proc.SetupSection as SASetupSectionData;

            var procedurePreamble = ProcedurePreamble;
            if (proc == null)
            {
                return null;
            }

            // Get the initial weight of the sample from the ready record.
            getRecord =
                        getBucket.FirstOrDefault(
                            x => x.Substatus == 0x0400600D);

            // Stays at its default field values whenever the initial-weight record is missing from
            // the bucket.
            var initialWeightResponse = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.SAGetInitialWeightResponse();

            // The initial-weight record (0x0400600D) may be absent, in which case InitialWeight keeps
            // its default. The decode error is not checked, so a failed decode still exports
            // whatever InitialWeight the response holds.
            if (getRecord != null)
                initialWeightResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

            // Unlike GetConfigurationParameters, this list starts empty and takes nothing from the
            // base class.
            var retList = new ParameterInformationList(exportModes);

            // A null exclusion list means every section is included. A list that contains General
            // leaves out the procedure name.
            if (excludedSections == null || (excludedSections.Contains(ResultsParameterSection.General) == false))
            {
                retList.Add(ParameterInformation.CreateString(procedurePreamble.Test_ProcedureName, null, ThermalResources.Properties.Resources.ProcedureName, default(Guid), "ProcedureName"));
            }
            // Excluding the Sample section drops all the sample entries below, including name, pan
            // number, mass, pan type, standard, comments, project and operator.
            if (excludedSections == null || (excludedSections.Contains(ResultsParameterSection.Sample) == false))
            {
                retList.Add(ParameterInformation.CreateString(Sample.Name, null, ThermalResources.Properties.Resources.SampleName, default(Guid), "SampleName"));
                // Formatted with the current culture, so separators follow the user's locale.
                retList.Add(ParameterInformation.CreateString(setupData.SamplePanNumberToLoad.ToString(System.Globalization.CultureInfo.CurrentCulture), null, ThermalResources.Properties.Resources.SamplePanNumber, default(Guid), "SamplePanNumber"));

                // "N3" rounds to three decimals with group separators in the current culture. For
                // example, 1234.5678 becomes "1,234.568 mg" under en-US.
                retList.Add(ParameterInformation.CreateString(
                    initialWeightResponse.InitialWeight.ToString("N3", System.Globalization.CultureInfo.CurrentCulture) + " " + ThermalResources.Properties.Resources.mg,
                    null,
                    ThermalResources.Properties.Resources.SampleMass,
                    default(Guid),
                    "SampleMass")
                    );


                // MercuryPanTypes.GetName turns the pan type value stored in the setup data into
                // its display name.
                retList.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(setupData.MercuryPanType), null, ThermalResources.Properties.Resources.PanType, default(Guid), "PanType"));
                // The standard entry is added only when the test has a standard, so the number of
                // entries can vary from file to file.
                if (TestObject.Standard != null)
                {
                    retList.Add(ParameterInformation.CreateString(TestObject.Standard.UserName, null, CalroVex.ThermalResources.Properties.Resources.Standard, default(Guid), "StandardName"));
                }
                retList.Add(ParameterInformation.CreateString(Sample.Notes, null, CalroVex.ThermalResources.Properties.Resources.Comments, default(Guid), "Comments"));
                retList.Add(ParameterInformation.CreateString(Sample.Project, null, CalroVex.ThermalResources.Properties.Resources.ProjectName, default(Guid), "ProjectName"));
                retList.Add(ParameterInformation.CreateString(Sample.Operator, null, CalroVex.ThermalResources.Properties.Resources.Operator, default(Guid), "Operator"));
            }
            // Added outside both exclusion checks, so it appears even when the General and Sample
            // sections are excluded.
            retList.Add(ParameterInformation.CreateString(setupData.SkipWeightStabilization.ToString(), null, ThermalResources.Properties.Resources.SkipWeightStabilization, default(Guid), "SkipWeightStabilization"));

            if (TestObject != null)
            {
                // A temperature criterion of exactly 0 counts as unset and adds nothing. For
                // example, 0.5 becomes "± 0.50 " followed by the DegreesC resource text.
                if (!TestObject.VerificationCriteriaTemperature.Equals(0f))
                {
                    retList.Add(ParameterInformation.CreateString
                        (
                            String.Format("{0} {1} " + ThermalResources.Properties.Resources.DegreesC, "±", TestObject.VerificationCriteriaTemperature.ToString("N2")),
                            null,
                            ThermalResources.Properties.Resources.VerificationCriteria,
                            default(Guid),
                            "VerificationCriteria"
                        )
                    );
                }
            }

            if (TestObject != null)
            {
                // Casts TestObject to ISaTest to read the humidity criterion. Zero again means
                // none, and this entry uses the same "VerificationCriteria" export name as the
                // temperature entry.
                if (!(TestObject as CalroVex.MercurySATestService.ISaTest).VerificationCriteriaHumidity.Equals(0f))
                {
                    retList.Add(ParameterInformation.CreateString
                        (
                            String.Format("{0} {1} " + ThermalResources.Properties.Resources.Percent, "±", (TestObject as CalroVex.MercurySATestService.ISaTest).VerificationCriteriaHumidity.ToString("N2")),
                            null,
                            ThermalResources.Properties.Resources.VerificationCriteria,
                            default(Guid),
                            "VerificationCriteria"
                        )
                    );
                }
            }

            // PreWeigh
            //	Add the PreWeigh instrument value used. This is the sample weight before the wrapping/loading process.
            getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03001009);

            // Created before the lookup and used only when the pre-weigh record exists.
            var preWeighResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal.MercuryTransducerGetPreWeighDataResponse();
            if (getRecord != null)
            {
                Exception ex;
                preWeighResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out ex);
                // A successful decode adds the reading, such as 12.3456 shown as "12.346 mg". A
                // failed decode adds no pre-weigh entry at all, and a missing record adds
                // NotAvailable.
                if (ex == null)
                {
                    retList.Add(ParameterInformation.CreateString(
                            string.Format("{0} {1}", preWeighResponse.WeightReading.ToString("N3"), ThermalResources.Properties.Resources.mg),
                            null,
                            ThermalResources.Properties.Resources.SPreWeigh,
                            default(Guid),
                            "SPreWeigh")
                            );
                }
            }
            else
            {
                retList.Add(ParameterInformation.CreateString(
                        ThermalResources.Properties.Resources.NotAvailable,
                        null,
                        ThermalResources.Properties.Resources.SPreWeigh,
                        default(Guid),
                        "SPreWeigh")
                        );
            }

            // The entry count depends on exclusions, on whether a standard exists, on non-zero
            // criteria and on the pre-weigh outcome.
            return retList;
        }

        // result file => ... this is the Signals section
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // The procedure record is required here too, because its SignalSection lists the
            // signal ids the procedure recorded.
            MercuryGetRecord getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x04000001);

            var procedure = new SACmdGetProcedureAction();

            Exception fromBinaryException;
            procedure.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out fromBinaryException);

            // Maps each known SA signal id to its display text, which is the name plus units in
            // parentheses when units exist.
            var signalDictionary = new Dictionary<int, string>();
            // Assumes MainApp.App implements IVariablesApp; its variable preferences decide how
            // variable names are rendered.
            var varPrefs = ((CalroVex.CommonComponents.Variables.IVariablesApp)CalroVex.Utils.MainApp.App).VariablesHandler.VariablePreferences;

            // Dictionary.Add throws if the enumerator yields the same key twice, so signal ids
            // must be unique.
            foreach (var entry in SignalsService.GetEnumerator(CalroVex.Thermal.Mercury.InstrumentSupport.MercuryInstrumentTypes.Sa))
            {
                var mercuryVariable = entry.Value;
                var sysVar = VariablesManager.Instance.FindVariable(entry.Value.VariableDisplay.Id);
                // A non-empty signal description takes priority. Only an empty description falls
                // back to the system variable's current name under the user's preferences.
                if (entry.Value.Description != "")
                {
                    // Units are appended only when non-empty. Description "Weight" with units "mg"
                    // gives "Weight (mg)", and empty units give just "Weight".
                    signalDictionary.Add(entry.Key, entry.Value.Description + (mercuryVariable.Units == "" ? "" : " (" + mercuryVariable.Units + ")"));
                }
                else
                {
                    signalDictionary.Add(entry.Key, sysVar.GetCurrentName(varPrefs) + (mercuryVariable.Units == "" ? "" : " (" + mercuryVariable.Units + ")"));
                }
            }

            // Each id in the signal section becomes one entry in order. Ids missing from the
            // dictionary fall back to their SaSignalIds enum name, or to the number if undefined.
            // The label number is IndexOf + 1, so a repeated id gets the number of its first
            // position. The query is deferred and runs when the caller enumerates it.
            return procedure.SignalSection.Select(signal => new { signal, localizedString = signalDictionary.TryGetValue(signal, out var localizedString) ? localizedString : ((SaSignalIds)signal).ToString() })
                .Select
                (o => CalroVex.Utils.ParameterInformation.CreateString
                    (
                        o.localizedString,
                        null,
                        String.Format(CalroVex.ThermalResources.Properties.Resources.Signal, procedure.SignalSection.IndexOf(o.signal) + 1),
                        default(Guid),
                        "Signal"
                    )
                );
        }

        /// <summary>
        /// Always begins with a report-only WeightCalibration section header and then wraps the
        /// calibration data in a Calibrations collection start and end. A missing record yields a
        /// NotApplied entry, and a failed decode yields ErrorReading.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetCalibrationLog(List<MercuryGetRecord> getBucket, CalroVex.Common.RenmeDor.ParameterInformationExportMode exportModes)
        {
            // The section header is created with ParameterInformationExportMode.Report, so it
            // belongs to report output only.
            var retList = new ParameterInformationList(exportModes, new CalroVex.Utils.ParameterInformation[] { ParameterInformation.CreateSection(CalroVex.ThermalResources.Properties.Resources.WeightCalibration, default(Guid), default(CalroVex.Common.General.OptionalArgument<string>), "WeightCalibration", false, null, null, ParameterInformationExportMode.Report) });
            
            try
            {

                // Opens the Calibrations collection. On the normal path it is closed further down
                // by CreateCollectionEnd.
                retList.Add(ParameterInformation.CreateCollectionStart(CalroVex.Common.DataExportSchema.InstrumentConfiguration.Calibrations));

                // The same response object serves both the automatic and manual layouts, and
                // CalType decides which fields are read.
                var weightCalResponse = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal.MercuryTransducerGetWeightCalResponse();

                // Weight Calibration
                MercuryGetRecord getRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x03001004); // 50335748 SA_WEIGHT_CAL_LOG

                // Without the calibration-log record the collection holds only a NotApplied entry.
                if (getRecord != null)
                {
                    // Weight Calibration
                    Exception exception;


                    // Get Weight Calibration info
                    weightCalResponse.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                    
                    // Only a clean decode produces the element; both the automatic and manual
                    // branches then add the shared gain and offset entries.
                    if (exception == null)
                    {
                        // Opens one collection element holding the name, date, weights, gains and
                        // offsets of this calibration.
                        retList.Add(ParameterInformation.CreateCollectionElementStart());

                        // Name
                        retList.Add(ParameterInformation.CreateString(ThermalResources.Properties.Resources.WeightCalibration, Calibration.Name, default(CalroVex.Common.General.OptionalArgument<string>), default(Guid), null, false, null, null, ParameterInformationExportMode.DataExport));

                        // TimeApplied
                        if (weightCalResponse.TimeApplied != DateTime.MinValue)
                        {
                            // DateTime.MinValue marks a time that was never set, and in that case
                            // the date entry is left out.
                            retList.Add(ParameterInformation.CreateDateTime(weightCalResponse.TimeApplied, Calibration.Timestamp, ThermalResources.Properties.Resources.DateApplied, weightCalResponse.TimeApplied.ToString(System.Globalization.CultureInfo.CurrentCulture), default(Guid), "SaWeightCalDate"));
                        }

                        // Auto Weight Calibration
                        if (weightCalResponse.CalType == WeightCalibrationModes.AutomaticEstimate)
                        {
                            // EmptyPanNumber

                            retList.Add(ParameterInformation.CreateInt32(
                                    (int)weightCalResponse.AutoEmptyLocation,
                                    Calibration.PanNumber,
                                    string.Format("{0} {1}", ThermalResources.Properties.Resources.Empty, ThermalResources.Properties.Resources.PanNumber),
                                    weightCalResponse.AutoEmptyLocation.ToString(System.Globalization.CultureInfo.CurrentCulture),
                                    default(Guid),
                                    "PanNumber"));

                            // Empty Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.AutoEmptyWeight,
                                    Calibration.EmptyPanWeight,
                                    string.Format("{0} {1}", ThermalResources.Properties.Resources.EmptyPan, ThermalResources.Properties.Resources.Weight),
                                    string.Format("{0} {1}", weightCalResponse.AutoEmptyWeight.ToString("N3"), ThermalResources.Properties.Resources.mg),
                                    default(Guid),
                                    "EmptyPanWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));

                            // Low Reference Weight Pan Number
                            retList.Add(ParameterInformation.CreateInt32(
                                    (int)weightCalResponse.AutoLowLocation,
                                    Calibration.LowReferenceWeightPanNumber,
                                    string.Format("{0} {1}", ThermalResources.Properties.Resources.LowReferenceWeight, ThermalResources.Properties.Resources.PanNumber),
                                    weightCalResponse.AutoLowLocation.ToString(System.Globalization.CultureInfo.CurrentCulture),
                                    default(Guid),
                                    "LowReferenceWeightPanNumber"));

                            // Low Reference Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.AutoLowWeight,
                                    Calibration.LowReferenceWeight,
                                    ThermalResources.Properties.Resources.LowReferenceWeight,
                                    string.Format("{0} {1}", weightCalResponse.AutoLowWeight.ToString("N3"), ThermalResources.Properties.Resources.mg),
                                    default(Guid),
                                    "ReferenceWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));

                            // High Reference Weight Pan Number
                            retList.Add(ParameterInformation.CreateInt32(
                                    (int)weightCalResponse.AutoHighLocation,
                                    Calibration.HighReferenceWeightPanNumber,
                                    string.Format("{0} {1}", ThermalResources.Properties.Resources.HighReferenceWeight, ThermalResources.Properties.Resources.PanNumber),
                                    weightCalResponse.AutoHighLocation.ToString(System.Globalization.CultureInfo.CurrentCulture),
                                    default(Guid),
                                    "HighReferenceWeightPanNumber"));

                            // High Reference Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.AutoHighWeight,
                                    Calibration.HighReferenceWeight,
                                    ThermalResources.Properties.Resources.HighReferenceWeight,
                                    string.Format("{0} {1}", weightCalResponse.AutoHighWeight.ToString("N3"), ThermalResources.Properties.Resources.mg),
                                    default(Guid),
                                    "ReferenceWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));
                        }
                        else
                        {
                            // Manual Weight Calibration

                            // Empty Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.ManualEmptyWeight,
                                    Calibration.EmptyPanWeight,
                                    string.Format("{0} {1}", ThermalResources.Properties.Resources.EmptyPan, ThermalResources.Properties.Resources.Weight),
                                    string.Format("{0} {1}", weightCalResponse.ManualEmptyWeight.ToString("N3"), ThermalResources.Properties.Resources.mg), 
                                    default(Guid),
                                    "EmptyPanWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));

                            // Low Reference Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.ManualLowWeight,
                                    Calibration.LowReferenceWeight,
                                    ThermalResources.Properties.Resources.LowReferenceWeight,
                                    string.Format("{0} {1}", weightCalResponse.ManualLowWeight.ToString("N3"), ThermalResources.Properties.Resources.mg),
                                    default(Guid),
                                    "LowReferenceWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));

                            // High Reference Weight
                            retList.Add(ParameterInformation.CreateDouble(
                                    weightCalResponse.ManualHighWeight,
                                    Calibration.HighReferenceWeight,
                                    ThermalResources.Properties.Resources.HighReferenceWeight,
                                    string.Format("{0} {1}", weightCalResponse.ManualHighWeight.ToString("N3"), ThermalResources.Properties.Resources.mg),
                                    default(Guid),
                                    "HighReferenceWeight",
                                    false,
                                    null,
                                    ThermalResources.Properties.Resources.mg));
                            
                        }

                        // Low GainMeter Reading
                        retList.Add(ParameterInformation.CreateDouble(
                                weightCalResponse.LowMeterGain,
                                Calibration.LowGainMeterReading,
                                ThermalResources.Properties.Resources.LowGainMeterReading,
                                string.Format("{0} {1}", weightCalResponse.LowMeterGain.ToString("E4"), ThermalResources.Properties.Resources.mgpercount),
                                default(Guid),
                                "LowGainMeterReading",
                                false,
                                null,
                                ThermalResources.Properties.Resources.mgpercount));

                        // High GainMeter Reading
                        retList.Add(ParameterInformation.CreateDouble(
                                weightCalResponse.HighMeterGain,
                                Calibration.HighGainMeterReading,
                                ThermalResources.Properties.Resources.HighGainMeterReading,
                                string.Format("{0} {1}", weightCalResponse.HighMeterGain.ToString("E4"), ThermalResources.Properties.Resources.mgpercount),
                                default(Guid),
                                "HighGainMeterReading",
                                false,
                                null,
                                ThermalResources.Properties.Resources.mgpercount));

                        // Low Meter Offset
                        retList.Add(ParameterInformation.CreateDouble(
                                weightCalResponse.LowMeterOffset,
                                Calibration.LowMeterOffset,
                                ThermalResources.Properties.Resources.LowMeterOffset,
                                string.Format("{0} {1}", weightCalResponse.LowMeterOffset.ToString("N4"), ThermalResources.Properties.Resources.mg),
                                default(Guid),
                                "LowMeterOffset",
                                false,
                                null,
                                ThermalResources.Properties.Resources.mg));

                        // High Meter Offset
                        retList.Add(ParameterInformation.CreateDouble(
                               weightCalResponse.HighMeterOffset,
                               Calibration.HighMeterOffset,
                               ThermalResources.Properties.Resources.HighMeterOffset,
                               string.Format("{0} {1}", weightCalResponse.HighMeterOffset.ToString("N4"), ThermalResources.Properties.Resources.mg),
                               default(Guid),
                               "HighMeterOffset",
                               false,
                               null,
                               ThermalResources.Properties.Resources.mg));
                    }

                    else
                    {
                        // A decode error adds ErrorReading inside the collection, with no element
                        // around it.
                        retList.Add(ParameterInformation.CreateString(string.Empty, null, ThermalResources.Properties.Resources.ErrorReading, default(Guid), "ErrorReading"));
                    }
                }

                else
                {
                    // NotApplied keeps the collection non-empty when the calibration record is
                    // absent.
                    retList.Add(ParameterInformation.CreateString(string.Empty, null, ThermalResources.Properties.Resources.NotApplied, default(Guid), "NotApplied"));
                }

                // Closes the collection opened above. This line runs on both the missing-record
                // and failed-decode paths as well.
                retList.Add(ParameterInformation.CreateCollectionEnd(CalroVex.Common.DataExportSchema.InstrumentConfiguration.Calibrations));

                // Returns the header, collection start, contents and collection end.
                return retList;
            }
            catch 
            {
                // Any exception in the block lands here. ErrorReading is appended to whatever was
                // already added, and the collection end is not written.
                retList.Add(ParameterInformation.CreateString(string.Empty, null, ThermalResources.Properties.Resources.ErrorReading, default(Guid), "ErrorReading"));
                return retList;
            }
        }

        /// <summary>
        /// Builds a blank SaTest in Completed status for loading stored test data. It expects
        /// Doc.Instrument to be a TriosMercuryCommonInstrument.
        /// </summary>
        protected override CalroVex.MercuryCommonTestService.ITest CreateEmptyTestForDeserializing()
        {
            var ins = Doc.Instrument as TriosMercuryCommonInstrument;

            // Dispatcher.CurrentDispatcher binds the test to the calling thread's dispatcher and
            // creates one for that thread if none exists yet.
            return new SaTest(TestService, Dispatcher.CurrentDispatcher, ins.TheUnitsService, ins.TheMercuryInstrument, ins.TheApplicationService, MercuryTestStatus.Completed);
        }

        public override CalroVex.CommonComponents.ResultsHandler.ResultsMatrixCalculator CreateCalculator(CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix)
        {
            // Holding Key keeps this call serialized with Clone and CloneSelectedZones, which lock
            // the same object.
            lock (Key)
            {
                // Rejects a null matrix before any calculator is built.
                CheckParameter.ForNull(matrix, null);
                return new ResultsMatrixCalculatorMercurySa(matrix);
            }
        }

        #region Overrides of ResultsFileMercury

        /// <summary>
        /// We use this overridden method to add our supplemental scalars to the scalar bucket.
        /// </summary>
        /// <param name="record">The results record.</param>
        public override void AddRecord(CalroVex.Thermal.Mercury.InstrumentSupport.IMercuryRecord record)
        {
            // The base class records the data first, and the SA-specific scalar updates follow.
            base.AddRecord(record);

            // The tag must match exactly, trailing space included.
            if (record.Tag == "GET ")
            {
                var getRecord = record as CalroVex.Thermal.Mercury.InstrumentSupport.MercuryGetRecord;
                if (getRecord != null)
                {
                    try
                    {
                        // Only the three Substatus values below are handled; every other GET
                        // record passes through with only the base processing.
                        switch (getRecord.Substatus)
                        {
                            case 0x04000001: // (Mercury status) 67108865 SA_COR_PROCEDURE_GET, (Trios status) 50335252 INST_GET_ACTUAL
                                MainAppNotify.NotifyDialogDebug("GET record seen for procedure");
                                Exception exception;
                                var proc = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex.SACmdGetProcedureAction();

                                // A decode error here is not examined, and this case changes no
                                // state.
                                proc.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception);
                                var _ = proc.SetupSection;
                                break;

                            // Get the initial weight of the sample from the ready record.
                            case 0x0400600D:
                                
                                var weightResp = new CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.SAGetInitialWeightResponse();
                                
                                // FromBinary returns true on success, and only then is the sample
                                // size set to InitialWeight × 0.000001. For example, 5 becomes
                                // 0.000005. The cast uses as, so a non-thermal sample throws here
                                // and the catch below reports it.
                                if (weightResp.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception))
                                {
                                    (Sample as SampleThermal).SampleSize = weightResp.InitialWeight * 0.000001;
                                }
                                break;

                            // Get User selected gas 4 type
                            // 0x3007004:      50360324    BlendingGDM_GucSelectedGas4Type
                            case 0x03007004:
                                var gasTypeResp = new CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM.MercuryBlendingGDMGetGas4TypeResponse();
                                
                                // A failed decode leaves the scalar untouched, keeping any earlier
                                // value.
                                if (gasTypeResp.FromBinary(getRecord.Data.GetRange(4, getRecord.Data.Count() - 4), InstrumentProtocolVersion, out exception))
                                {
                                    // Ensure scalar exists before using.
                                    if (!ScalarPool.MainBucket.Contains(CalroVex.CommonComponents.General.ScalarIds.BgdmGas4Type))
                                    {
                                        ScalarPool.MainBucket.Add(CalroVex.CommonComponents.General.ScalarIds.BgdmGas4Type);
                                    }

                                    // The gas type enum is stored in the scalar as its integer
                                    // value.
                                    ScalarPool.MainBucket[CalroVex.CommonComponents.General.ScalarIds.BgdmGas4Type].SetValue((int)gasTypeResp.GasType);
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Just notify. This action is non-essential.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Exception creating scalar bucket in results file: " + ex.ToString(), null, false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns a fresh list on every call with eight always-shown items: four at top left,
        /// three at bottom right including the sample size scalar, and the full file name in the
        /// footer.
        /// </summary>
        public override List<CalroVex.CommonComponents.ResultsHandler.GraphTextItem> GetDefaultHeaderItems()
        {
            return new List<CalroVex.CommonComponents.ResultsHandler.GraphTextItem>
            {
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.TopLeft, CalroVex.CommonComponents.General.ScalarIds.GraphLegendSampleName, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.BottomRight, CalroVex.CommonComponents.General.ScalarIds.GraphLegendInstrumentNameAndRunDate, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.TopLeft, CalroVex.CommonComponents.General.ScalarIds.GraphLegendSampleNotes, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.BottomRight, CalroVex.CommonComponents.General.ScalarIds.ThermalSampleSize, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.TopLeft, CalroVex.CommonComponents.General.ScalarIds.GraphLegendMethodName, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.TopLeft, CalroVex.CommonComponents.General.ScalarIds.GraphLegendOperator, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.BottomRight, CalroVex.CommonComponents.General.ScalarIds.GraphLegendProject, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always),
                new CalroVex.CommonComponents.ResultsHandler.GraphTextItem(CalroVex.CommonComponents.ResultsHandler.GraphTextPosition.FooterLeft, CalroVex.CommonComponents.General.ScalarIds.GraphTextFullFileName, CalroVex.CommonComponents.ResultsHandler.GraphTextShow.Always)
            };
        }

        /// <summary>
        /// Locks Key so the source cannot change while CopyFrom reads it into the new
        /// ResultsFileSa.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                var clone = new ResultsFileSa();
                clone.CopyFrom(this);
                return clone;
            }
        }

        /// <summary>
        /// Works like Clone but copies only the zones whose indices are listed, through
        /// CopyFromSelectedZones.
        /// </summary>
        public override object CloneSelectedZones(List<int> zoneIndices)
        {
            lock (Key)
            {
                var clone = new ResultsFileSa();
                clone.CopyFromSelectedZones(this, zoneIndices);
                return clone;
            }
        }

        protected override MercuryPrintHelper GetPrintHelper()
        {
            // Each call returns a new SA print helper bound to the current Doc.
            return new SaPrintHelper(Doc);
        }

        #region Dispose

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            // Read before base.Dispose runs, so the check below reflects the state this object was
            // in on entry.
            var alreadyDisposed = AlreadyDisposed;

            // Dispose of resources held by this instance.
            _isDisposing = isDisposing;

            // Base disposal runs after _isDisposing is set, which makes TestService return null
            // for the rest of teardown.
            base.Dispose(isDisposing);

            // Dispose of managed resources.
            if (_isDisposing && !alreadyDisposed)
            {
                // The test service is released only on a managed dispose of an object that was not
                // already disposed, and the field is cleared so it is not disposed twice.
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
