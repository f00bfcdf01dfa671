/*
 * Handles DSC results files for the Mercury instrument family by extending ResultsFileMercury. The
 * signal and test services are looked up from the document's instrument when first needed and
 * cached in fields. Metadata and the parameter lists are filled from the procedure's DSC setup
 * section. Export parameters come from a bucket of get records, matched by substatus keyword and
 * decoded into response objects after their first four data elements are skipped. Signal labels
 * come from the signals service and the variables manager when they are available; otherwise the
 * DSCSignalIds enum name is used with its first two characters removed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CalroVex.AppCommonContainer;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.RenmeDor;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Common;
using CalroVex.Thermal.Mercury.Dsc.Model.InstrumentService.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Application = System.Windows.Application;
using Rectangle = System.Windows.Shapes.Rectangle;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class ResultsFileMercuryDSC : ResultsFileMercury, IThermalKCellResults
    {
        /// <summary>
        /// Set by the first lookup that finds a TriosMercuryCommonInstrument; it stays null while
        /// no such instrument exists, so later reads try the lookup again.
        /// </summary>
        private ISignalsService _signalsService;
        private ITestService _testService;

        /// <summary>
        /// Fixes the instrument type at construction, before any service or parameter lookup reads
        /// it.
        /// </summary>
        public ResultsFileMercuryDSC()
        {
            InstrumentType = InstrumentType.DSC;
        }

        #region Overrides

        protected override short ObjectTypeId => 13568;

        /// <summary>
        /// Returns the cached service, or resolves it from the document's instrument. Doc is cast
        /// directly to IHasInstrument, so a non-null Doc that lacks that interface throws
        /// InvalidCastException, while a null Doc returns null. A null result is not cached.
        /// </summary>
        public override ISignalsService SignalsService
		{
			get
			{
				if (_signalsService != null)
				{
					return _signalsService;
				}

				var doc = (IHasInstrument)Doc;

                if (doc == null)
                {
                    return null;
                }

                var instrument = doc.Instrument as TriosMercuryCommonInstrument;

                if (instrument == null)
                {
                    return null;
                }

				_signalsService = instrument.TheSignalsService;

				return _signalsService;

			}
		}

		public override ITestService TestService
		{
			get
			{
				// This check comes before the cache check, so a service that is already cached is
				// still not handed out during disposal.
				if (_isDisposing)
				{
					return null;
				}

				if (_testService != null)
				{
					return _testService;
				}

				var doc = (IHasInstrument)Doc;

                if (doc == null)
                {
                    return null;
                }

                var instrument = doc.Instrument as TriosMercuryCommonInstrument;

				// The instrument cast may give null, and then no test service is returned. The
				// created service is cached for later calls.
				if (instrument == null)
				{
					return null;
				}

				// Goes through the virtual factory so a derived results file can supply its own
				// test service; the base delegate setup below still applies to it.
				_testService = CreateTestService(instrument);

				// The instrument is cast directly, not with "as", so an instrument that does not
				// implement ITestServiceTriosPluginDelegate throws InvalidCastException here.
				_testService.TriosPluginDelegate = (ITestServiceTriosPluginDelegate )instrument;
				return _testService;
			}
		}

        /// <summary>
        /// Reads SignalsService, which may resolve and cache the signals service as a side effect
        /// of creating the test service.
        /// </summary>
        protected virtual ITestService CreateTestService(TriosMercuryCommonInstrument instrument)
        {
            return new DscTestService(instrument.TheUnitsService, instrument.TheMercuryInstrument,
                instrument.TheApplicationService, instrument.TheNotificationService, SignalsService);
        }

		/// <summary>
		/// Starts from the base dictionary and writes keys through the indexer, so existing entries
		/// with the same keys are replaced rather than causing an exception. With no procedure, or
		/// a setup section that is not DSC, the base metadata is returned unchanged.
		/// </summary>
		public override Dictionary<string, string> Metadata
		{
			get
			{
				Dictionary<string, string> metadata = base.Metadata;

				IMercuryProcedure temp_proc = InstrumentLayerProcedure;

				DSCSetupSectionData temp_setupData;
				if (temp_proc == null)
				{
					return metadata;
				}

				temp_setupData = temp_proc.SetupSection as DSCSetupSectionData;
				if (temp_setupData == null)
				{
					return metadata;
				}

				metadata["procedureGUID"] = temp_setupData.ProcedureID.ToString();

				// The "is" test is also false for a null Sample, so in that case only
				// procedureGUID is added.
				if (!(Sample is SampleThermal))
				{
					return metadata;
				}

				// Each value uses the default ToString, so decimal separators follow the current
				// culture.
				metadata["samplesize"] = temp_setupData.SampleSize.ToString();
				metadata["samplepanmass"] = temp_setupData.SamplePanMass.ToString();
				metadata["referencepannumber"] = temp_setupData.ReferencePanNumberToLoad.ToString();
				metadata["referencesize"] = temp_setupData.ReferenceSize.ToString();
				metadata["referencepanmass"] = temp_setupData.ReferencePanMass.ToString();

				return metadata;
			}
		}

        public override MercuryProcedure GetDerivedSetProcedureCommand()
        {
            return new DSCCmdSetProcedureAction(false);
        }

        public override MercuryInstrumentItemSegmentFactory GetDerivedSegmentFactory()
        {
            return DSCInstrumentItemSegmentFactory.Instance;
        }

        /// <summary>
        /// Parameter Information For Results File
        /// </summary>
        public override IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            // Rows are gathered in insertion order, and that order is the order they are exported
            // in; exportModes is handed to the list.
            ParameterInformationList parameters = new ParameterInformationList(exportModes);

            // Left as a fresh response when no cooler-type record is present, so the fill-cooler
            // row later depends on the CoolerType a new response holds.
            DSCCmdGetFEPCoolerTypeResponse coolerType = new DSCCmdGetFEPCoolerTypeResponse();
            MercuryGetRecord temp_rec = getBucket.FirstOrDefault(x => x.Substatus == (uint)KeywordsFEP.GET_FEP_COOLER_TYPE);
            if (temp_rec != null)
            {
                Exception temp_ex;
                // The first four elements of the record data are dropped, and the rest is decoded
                // with this file's protocol version; the exception out value is not read.
                InstrumentItemBase.FromBinary(coolerType, temp_rec.Data.GetRange(4, temp_rec.Data.Count() - 4), InstrumentProtocolVersion, out temp_ex);
            }

            // Stays Initial when no heat-flow record is present. The reference size and reference
            // pan mass rows rely on enum ordering and appear only for types at or above Advanced.
            MercuryHeatFlowType heatFlowType = MercuryHeatFlowType.Initial;
            DSCCmdGetHeatFlowTypeResponse heatFlowTypeRecord = new DSCCmdGetHeatFlowTypeResponse();
            temp_rec = getBucket.FirstOrDefault(x => x.Substatus == (uint)KeywordsCortex.GET_DSC_HEAT_FLOW_TYPE);
            if (temp_rec != null)
            {
                Exception temp_ex;
                InstrumentItemBase.FromBinary(heatFlowTypeRecord, temp_rec.Data.GetRange(4, temp_rec.Data.Count() - 4), InstrumentProtocolVersion, out temp_ex);

                heatFlowType = heatFlowTypeRecord.HeatFlowType;
            }

            DSCSetupSectionData tempSetup = null;
            // Every procedure row down to the discard-pan row needs this record and a DSC setup
            // section. The verification and stop-on-flow-error rows are still added without them.
            temp_rec = getBucket.FirstOrDefault(x => x.Substatus == (uint)KeywordsCortex.GET_DSC_PROCEDURE);

            var procedure = new DSCCmdGetProcedureAction(true);
            if (temp_rec != null)
            {
                Exception temp_ex;
                InstrumentItemBase.FromBinary(procedure, temp_rec.Data.GetRange(4, temp_rec.Data.Count() - 4), InstrumentProtocolVersion, out temp_ex);

                tempSetup = procedure.SetupSection as DSCSetupSectionData;
                if (tempSetup != null)
                {
                    MercuryProcedurePreamble procedurePreamble = ProcedurePreamble;

                    // A null excludedSections list excludes nothing.
                    if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Procedure))
                    {
                        parameters.Add(ParameterInformation.CreateString(
                            procedurePreamble != null ? procedurePreamble.Test_ProcedureName : Resources.Unknown,
                            null, Resources.ProcedureName, Guid.Empty, "ProcedureName"));
                    }

                    if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.SampleInformation))
                    {
                        parameters.Add(ParameterInformation.CreateString(
                            Sample.Name,
                            null, Resources.SampleName, Guid.Empty, "SampleName"));

                        // Masses are formatted with the mg resource after them, for example a
                        // SampleSize of 5.2 gives "5.2 " followed by that resource text, with the
                        // culture's decimal separator.
                        parameters.Add(ParameterInformation.CreateString(
                            string.Format("{0} {1}", tempSetup.SampleSize, Resources.mg), null,
                            Resources.SampleMass, Guid.Empty, "SampleMass"));

                        if (heatFlowType >= MercuryHeatFlowType.Advanced)
                        {
                            parameters.Add(ParameterInformation.CreateString(
                                string.Format("{0} {1}", tempSetup.ReferenceSize, Resources.mg), null,
                                Resources.ReferenceSize, Guid.Empty, "ReferenceSize"));
                        }

                        parameters.Add(ParameterInformation.CreateString(
                            string.Format("{0} {1}", tempSetup.SamplePanMass, Resources.mg), null,
                            Resources.SamplePanMass, Guid.Empty, "SamplePanMass"));

                        parameters.Add(ParameterInformation.CreateString(tempSetup.SamplePanNumberToLoad.ToString(CultureInfo.CurrentCulture), null,
                            Resources.SamplePanNumber, Guid.Empty, "SamplePanNumber"));

                        if (heatFlowType >= MercuryHeatFlowType.Advanced)
                        {
                            parameters.Add(ParameterInformation.CreateString(
                                string.Format("{0} {1}", tempSetup.ReferencePanMass, Resources.mg), null,
                                Resources.ReferencePanMass, Guid.Empty, "ReferencePanMass"));
                        }

                        parameters.Add(ParameterInformation.CreateString(
                            tempSetup.ReferencePanNumberToLoad.ToString(CultureInfo.CurrentCulture), null,
                                Resources.ReferencePanNumber, Guid.Empty, "ReferencePanNumber"));

                        parameters.Add(ParameterInformation.CreateString(
                            MercuryPanTypes.GetName(tempSetup.MercuryPanType), null,
                                Resources.PanType, Guid.Empty, "PanType"));

                        // The null-conditional operator covers a null TestObject, so the standard
                        // row appears only when both TestObject and its Standard exist.
                        if (TestObject?.Standard != null)
                        {
                            parameters.Add(ParameterInformation.CreateString(TestObject.Standard.UserName, null,
                                Resources.Standard, Guid.Empty, "StandardName"));
                        }

                        parameters.Add(ParameterInformation.CreateString(Sample.Notes, null,
                            Resources.Comments, Guid.Empty, "Comments"));

                        parameters.Add(ParameterInformation.CreateString(Sample.Project, null,
                            Resources.ProjectName, Guid.Empty, "ProjectName"));

                        parameters.Add(ParameterInformation.CreateString(Sample.Operator, null,
                            Resources.Operator, Guid.Empty, "Operator"));
                    }

                    // The test type, unload/load temperature and discard-pan rows are outside the
                    // SampleInformation check, so excluding that section does not remove them.
                    parameters.Add(ParameterInformation.CreateString(
                        procedurePreamble != null ? DscTestTypes.GetName(procedurePreamble.Test_TestType) : Resources.Unknown, null,
                        Resources.TestType, Guid.Empty, "TestType"));

                    parameters.Add(ParameterInformation.CreateString(tempSetup.MaxUnloadTemperature.ToString(CultureInfo.CurrentCulture), null,
                        Resources.UnloadMaxTemperature, Guid.Empty, "UnloadMaxTemperature"));

                    parameters.Add(ParameterInformation.CreateString(tempSetup.MinUnloadTemperature.ToString(CultureInfo.CurrentCulture), null,
                        Resources.UnloadMinTemperature, Guid.Empty, "UnloadMinTemperature"));

                    // The fill-cooler row is added only for a standard cooler.
                    if (coolerType.CoolerType == MercuryCoolerTypeEnum.Standard)
                    {
                        parameters.Add(ParameterInformation.CreateString(tempSetup.FillCoolerAtEndOfRun == DSCCmdSetProcedureAction.CoolerEndOfRun.DoNotFill ? Resources.DoNotFill : Resources.Fill, null,
                        Resources.FillCooler, Guid.Empty, "FillCooler"));
                    }

                    parameters.Add(ParameterInformation.CreateString(tempSetup.MaxLoadTemperature.ToString(CultureInfo.CurrentCulture), null,
                        Resources.LoadMaxTemperature, Guid.Empty, "LoadMaxTemperature"));

                    parameters.Add(ParameterInformation.CreateString(tempSetup.MinLoadTemperature.ToString(CultureInfo.CurrentCulture), null,
                        Resources.LoadMinTemperature, Guid.Empty, "LoadMinTemperature"));

                    parameters.Add(ParameterInformation.CreateString(
                        tempSetup.DiscardPanEndOfTest ? Resources.Yes : Resources.No, null,
                        Resources.DiscardPanInWasteBin, Guid.Empty, "DiscardPanInWasteBin"));
                }
            }

            // A criterion of zero adds no row. For example, a temperature criterion of 0.5 becomes
            // "± 0.50 C", with N2 following the current culture.
            if (TestObject != null)
            {
                if (TestObject.VerificationCriteriaTemperature != 0)
                {
                    parameters.Add(ParameterInformation.CreateString(string.Format("{0} {1} C", "±", TestObject.VerificationCriteriaTemperature.ToString("N2")), null,
                        Resources.VerificationCriteria, Guid.Empty, "VerificationCriteria"));
                }
            }

            if (TestObject != null)
            {
                // Uses the same "VerificationCriteria" key and caption as the temperature row, so
                // when both are non-zero two rows share that key, told apart only by the "C" or
                // "%" suffix.
                if (TestObject.VerificationCriteriaEnthalpy != 0)
                {
                    parameters.Add(ParameterInformation.CreateString(string.Format("{0} {1} %", "±", TestObject.VerificationCriteriaEnthalpy.ToString("N2")), null,
                        Resources.VerificationCriteria, Guid.Empty, "VerificationCriteria"));
                }
            }

            // The row is added only when the instrument's get record is present; there is no
            // default.
            MercuryGDMGetStopOnFlowErrorResponse stopOnFlowErrorRespBin = new MercuryGDMGetStopOnFlowErrorResponse();
            temp_rec = getBucket.FirstOrDefault(x => x.Substatus == (uint)KeywordsGDM.GET_STOP_ON_FLOW_ERROR);
            if (temp_rec != null)
            {
                Exception temp_ex;
                InstrumentItemBase.FromBinary(stopOnFlowErrorRespBin, temp_rec.Data.GetRange(4, temp_rec.Data.Count() - 4), InstrumentProtocolVersion, out temp_ex);
                parameters.Add(ParameterInformation.CreateString(
                            stopOnFlowErrorRespBin.StopOnFlowError ? Resources.Yes : Resources.No, null,
                            Resources.StopOnFlowError, Guid.Empty, "StopOnFlowError"));
            }
            
            return parameters;
        }

        /// <summary>
        /// Decodes the procedure's signal section, then maps each signal id to a label and a
        /// caption numbered by IndexOf plus one, so an id listed twice gets the number of its first
        /// position both times. If the procedure record is missing, the signal section of a freshly
        /// built action is used.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetLocalizedSignalsList(List<MercuryGetRecord> getBucket, ParameterInformationExportMode exportModes)
        {
            MercuryGetRecord temp_rec = getBucket.FirstOrDefault(x => x.Substatus == (uint)KeywordsCortex.GET_DSC_PROCEDURE);
            
            var procedure = new DSCCmdGetProcedureAction(true);
            if (temp_rec != null)
            {
                Exception temp_ex;
                InstrumentItemBase.FromBinary(procedure, temp_rec.Data.GetRange(4, temp_rec.Data.Count() - 4), InstrumentProtocolVersion, out temp_ex);
            }
            
            //Start handle signals
            var signalDictionary = new Dictionary<int, string>();

            // If the app is not an IVariablesApp or no signals service resolves, the dictionary
            // stays empty and every label falls back to the trimmed enum name.
            var variablesApp = MainApp.App as IVariablesApp;

            if (variablesApp != null && SignalsService != null)
            {
                var prefs = variablesApp.VariablesHandler.VariablePreferences;

                // Keys are the signal ids that are later matched against the procedure's signal
                // section.
                foreach (var item in SignalsService.GetEnumerator(MercuryInstrumentTypes.THERMAL))
                {
                    var unitVar = item.Value as IMercuryVariable;

                    // The variable is looked up for every item, but it is used only when the
                    // description is empty.
                    var variable = VariablesManager.Instance.FindVariable(item.Value.VariableDisplay.Id);

					// A non-empty description wins over the variable's current name. Units are
					// added in parentheses only when they are non-empty, for example units "mW"
					// give "Description (mW)".
					if (item.Value.Description != "")
					{
						 signalDictionary.Add(item.Key, item.Value.Description + (unitVar.Units == "" ? "" : " (" + unitVar.Units + ")"));
					}
					else
					{
				    	signalDictionary.Add(item.Key, variable.GetCurrentName(prefs) + (unitVar.Units == "" ? "" : " (" + unitVar.Units + ")"));
					}
				}
            }
            
            //End handle signals

            return procedure.SignalSection.Select(signal => new
            {
                signal,
                localizedString = signalDictionary.TryGetValue(signal, out string sig) ? sig : ((DSCSignalIds) signal).ToString()
            })
            .Select(a => ParameterInformation.CreateString(
                signalDictionary.ContainsKey(a.signal) ? a.localizedString : a.localizedString.Remove(0, 2),
                    null, string.Format(Resources.Signal, procedure.SignalSection.IndexOf(a.signal) + 1), Guid.Empty, "Signal"));
        }
        #endregion
    }
}
