/*
 * Builds the multi-sample DSC view of a results file, adding sample B and C data on top of the
 * single-sample DSC results class. GetProcedureParameters reads chosen records from the get bucket
 * and parses each into its command response after skipping a four-entry prefix. It then turns the
 * cooler type, heat-flow type, procedure setup, verification criteria and stop-on-flow-error
 * setting into display parameters. SetUniqueSummaryScalars and Metadata first let the base class
 * fill its entries, then copy the B and C sample values from the X3Sample. GetPrintHelper and
 * Clone supply the multi-sample print helper and copy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.Mercury.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    public partial class ResultsFileMercuryDscMultiSample : ResultsFileMercuryDSC
    {
        /// <summary>
        /// Get the all parameters
        /// </summary>
        /// <param name="getBucket">Get bucket</param>
        /// <param name="excludedSections">Excluded sections</param>
        /// <returns>Returns a list of parameters.</returns>
        public override System.Collections.Generic.IEnumerable<ParameterInformation> GetProcedureParameters(System.Collections.Generic.List<MercuryGetRecord> getBucket, System.Collections.Generic.List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            // The list receives the caller's export modes, while every row added below tags itself
            // as Standard.
            ParameterInformationList parameters = new ParameterInformationList(exportModes);

            DSCCmdGetFEPCoolerTypeResponse coolerTypeResponse = new DSCCmdGetFEPCoolerTypeResponse();
            // Only the first record with this substatus is used. If none exists,
            // coolerTypeResponse keeps its constructed state, and the FillCooler check further
            // down sees that default CoolerType.
            MercuryGetRecord record = getBucket.FirstOrDefault(x => x.Substatus == 16801794);
            // Data is parsed without its first four entries, and the exception reported through
            // the out parameter is discarded. Data with fewer than four entries gives GetRange a
            // negative count, and GetRange throws.
            if (record != null)
                InstrumentItemBase.FromBinary(coolerTypeResponse, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out Exception _);

            // Instantaneous stays in force when no heat-flow record is found, so the reference
            // mass rows further down are then left out.
            var heatFlowType = MercuryHeatFlowType.Instantaneous;
            var heatFlowTypeResponse = new DSCCmdGetHeatFlowTypeResponse();
            record = getBucket.FirstOrDefault(x => x.Substatus == 16777226);
            if (record != null)
            {
                InstrumentItemBase.FromBinary(heatFlowTypeResponse, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out Exception _);
                // The parsed heat-flow type replaces the default only when its record was present.
                heatFlowType = heatFlowTypeResponse.HeatFlowType;
            }

            record = getBucket.FirstOrDefault(x => x.Substatus == 16777237);
            // Most rows depend on this procedure action. Without its record, or when its
            // SetupSection is not multi-sample setup data, the whole setup block is skipped. Only
            // the verification criteria and stop-on-flow-error rows can then appear.
            var getProcedureAction = new DSCCmdGetProcedureAction(false);
            if (record != null)
            { 
                InstrumentItemBase.FromBinary(getProcedureAction, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out Exception _);

                var multiSampleSetupSectionData = getProcedureAction.SetupSection as DSCMultiSampleSetupSectionData;
                if (multiSampleSetupSectionData != null)
                {
                    // A null preamble does not stop the listing: the procedure name and test type
                    // rows fall back to the Unknown resource.
                    MercuryProcedurePreamble procedurePreamble = this.ProcedurePreamble;

                    // A null excludedSections means no section is excluded; the same rule applies
                    // to the sample information check below.
                    if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.TestSettings))
                        parameters.Add(ParameterInformation.CreateString(procedurePreamble != null ? procedurePreamble.Test_ProcedureName : Resources.Unknown, null, Resources.ProcedureName, Guid.Empty, "ProcedureName", false, null, null, ParameterInformationExportMode.Standard));

                    if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.SampleInformation))
                    {
                        // Sample rows follow a fixed order: name, enabled flag, pan number, mass
                        // and pan mass for A, then B, then C, followed by the reference and the
                        // general sample details.
                        parameters.Add(ParameterInformation.CreateString(this.Sample.Name, null, Resources.SampleName, Guid.Empty, "SampleName", false, null, null, ParameterInformationExportMode.Standard));
                        // Going through object lets the cast to DscProcedure compile; it throws
                        // InvalidCastException if the procedure is of another type. The boolean
                        // flag prints as "True" or "False".
                        parameters.Add(ParameterInformation.CreateString(((DscProcedure)(object)this.TestObject.Procedure).UseSampleA.ToString(), null, $"{Resources.SampleA} {Resources.Enabled}", Guid.Empty, "SampleAEnabled", false, null, null, ParameterInformationExportMode.Standard));
                        // Pan numbers are formatted with the current culture, so separators follow
                        // the user's locale.
                        parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.SamplePanNumberToLoad.ToString(CultureInfo.CurrentCulture), null, $"{Resources.SampleA} {Resources.PanNumber}", Guid.Empty, "SamplePanNumber", false, null, null, ParameterInformationExportMode.Standard));
                        // The mass is interpolated with the mg resource text after a space. For
                        // example, a SampleSize of 12.5 gives "12.5 " plus that text, formatted
                        // with the current culture.
                        parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.SampleSize} {Resources.mg}", null, $"{Resources.SampleA} {Resources.Mass}", Guid.Empty, "SampleMass", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString($"{ multiSampleSetupSectionData.SamplePanMass} {Resources.mg}", null, $"{Resources.SampleA} {Resources.PanMass}", Guid.Empty, "SamplePanMass", false, null, null, ParameterInformationExportMode.Standard));
                        // Here Sample is cast directly to X3Sample, so a sample of another type
                        // throws. Metadata instead checks the type and falls back.
                        parameters.Add(ParameterInformation.CreateString(((X3Sample)this.Sample).BName, null, Resources.SampleBName, Guid.Empty, "SampleBName", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(((DscProcedure)(object)this.TestObject.Procedure).UseSampleB.ToString(), null, $"{Resources.SampleB} {Resources.Enabled}", Guid.Empty, "SampleBEnabled", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.SampleBPanNumberToLoad.ToString(CultureInfo.CurrentCulture), null, $"{Resources.SampleB} {Resources.PanNumber}", Guid.Empty, "SampleBPanNumber", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.SampleBSize} {Resources.mg}", null, $"{Resources.SampleB} {Resources.Mass}", Guid.Empty, "SampleBMass", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.SampleBPanMass} {Resources.mg}", null, $"{Resources.SampleB} {Resources.PanMass}", Guid.Empty, "SampleBPanMass", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(((X3Sample)this.Sample).CName, null, Resources.SampleCName, Guid.Empty, "SampleCName", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(((DscProcedure)(object)this.TestObject.Procedure).UseSampleC.ToString(), null, $"{Resources.SampleC} {Resources.Enabled}", Guid.Empty, "SampleCEnabled", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.SampleCPanNumberToLoad.ToString(CultureInfo.CurrentCulture), null, $"{Resources.SampleC} {Resources.PanNumber}", Guid.Empty, "SampleCPanNumber", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.SampleCSize} {Resources.mg}", null, $"{Resources.SampleC} {Resources.Mass}", Guid.Empty, "SampleCMass", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.SampleCPanMass} {Resources.mg}", null, $"{Resources.SampleC} {Resources.PanMass}", Guid.Empty, "SampleCPanMass", false, null, null, ParameterInformationExportMode.Standard));

                        parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.ReferencePanNumberToLoad.ToString(CultureInfo.CurrentCulture), null, Resources.ReferencePanNumber, Guid.Empty, "ReferencePanNumber", false, null, null, ParameterInformationExportMode.Standard));

                        // Reference mass and reference pan mass rows are added only for the two
                        // heat-capacity heat-flow types, never for the Instantaneous default.
                        if (heatFlowType == MercuryHeatFlowType.HeatCapacityFast || heatFlowType == MercuryHeatFlowType.HeatCapacityStandard)
                        {
                            parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.ReferenceSize} {Resources.mg}", null, $"{Resources.Reference} {Resources.Mass}", Guid.Empty, "ReferenceSize", false, null, null, ParameterInformationExportMode.Standard));
                            parameters.Add(ParameterInformation.CreateString($"{multiSampleSetupSectionData.ReferencePanMass} {Resources.mg}", null, $"{Resources.Reference} {Resources.PanMass}", Guid.Empty, "ReferencePanMass", false, null, null, ParameterInformationExportMode.Standard));
                        }

                        // The numeric pan type from the setup data is turned into its display name
                        // before it is stored.
                        parameters.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(multiSampleSetupSectionData.MercuryPanType), null, Resources.PanType, Guid.Empty, "PanType", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(this.Sample.Notes, null, Resources.Comments, Guid.Empty, "Comments", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(this.Sample.Project, null, Resources.ProjectName, Guid.Empty, "ProjectName", false, null, null, ParameterInformationExportMode.Standard));
                        parameters.Add(ParameterInformation.CreateString(this.Sample.Operator, null, Resources.Operator, Guid.Empty, "Operator", false, null, null, ParameterInformationExportMode.Standard));
                    }
                    // From here on, the rows ignore excludedSections. They are added whenever
                    // multi-sample setup data was parsed.
                    parameters.Add(ParameterInformation.CreateString(procedurePreamble != null ? DscTestTypes.GetName(procedurePreamble.Test_TestType) : Resources.Unknown, null, Resources.TestType, Guid.Empty, "TestType", false, null, null, ParameterInformationExportMode.Standard));
                    parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.MaxUnloadTemperature.ToString(CultureInfo.CurrentCulture), null, Resources.UnloadMaxTemperature, Guid.Empty, "UnloadMaxTemperature", false, null, null, ParameterInformationExportMode.Standard));
                    parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.MinUnloadTemperature.ToString(CultureInfo.CurrentCulture), null, Resources.UnloadMinTemperature, Guid.Empty, "UnloadMinTemperature", false, null, null, ParameterInformationExportMode.Standard));

                    // The FillCooler row appears only for a LiqN2 cooler. DoNotFill shows the
                    // DoNotFill text, and any other end-of-run value shows Fill.
                    if (coolerTypeResponse.CoolerType == MercuryCoolerTypeEnum.LiqN2)
                        parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.FillCoolerAtEndOfRun == DSCCmdSetProcedureAction.CoolerEndOfRun.DoNotFill ? Resources.DoNotFill : Resources.Fill, null, Resources.FillCooler, Guid.Empty, "FillCooler", false, null, null, ParameterInformationExportMode.Standard));

                    parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.MaxLoadTemperature.ToString(CultureInfo.CurrentCulture), null, Resources.LoadMaxTemperature, Guid.Empty, "LoadMaxTemperature", false, null, null, ParameterInformationExportMode.Standard));
                    parameters.Add(ParameterInformation.CreateString(multiSampleSetupSectionData.MinLoadTemperature.ToString(CultureInfo.CurrentCulture), null, Resources.LoadMinTemperature, Guid.Empty, "LoadMinTemperature", false, null, null, ParameterInformationExportMode.Standard));
                }
            }

            // The verification rows depend only on TestObject, so they can appear even when the
            // procedure action record was missing.
            if (this.TestObject != null)
            {
                // The comparison is exact, so any non-zero value, negative included, adds the row.
                // A value of 0.5 prints as "± 0.50 C", with N2 using the current culture.
                if (!this.TestObject.VerificationCriteriaTemperature.Equals(0f))
                {
                    parameters.Add(ParameterInformation.CreateString($"{"±"} {this.TestObject.VerificationCriteriaTemperature.ToString("N2")} C", null, Resources.VerificationCriteria, Guid.Empty, "VerificationCriteria", false, null, null, ParameterInformationExportMode.Standard));
                }
            }

            if (this.TestObject != null)
            {
                // This enthalpy row uses the same label and the same "VerificationCriteria" key as
                // the temperature row, so both can be present, told apart only by the C or %
                // suffix.
                if (!this.TestObject.VerificationCriteriaEnthalpy.Equals(0f))
                {
                    parameters.Add(ParameterInformation.CreateString($"{"±"} {this.TestObject.VerificationCriteriaEnthalpy.ToString("N2")} %", null, Resources.VerificationCriteria, Guid.Empty, "VerificationCriteria", false, null, null, ParameterInformationExportMode.Standard));
                }
            }

            var response = new MercuryGDMGetStopOnFlowErrorResponse();
            // With no record for this substatus, no StopOnFlowError row is added at all; the row
            // is not shown as No.
            record = getBucket.FirstOrDefault(x => x.Substatus == 16809988);
            if (record != null)
            {
                InstrumentItemBase.FromBinary(response, record.Data.GetRange(4, record.Data.Count() - 4), this.InstrumentProtocolVersion, out Exception _);

                // The parsed flag maps to the Yes or No resource text.
                parameters.Add(ParameterInformation.CreateString(response.StopOnFlowError ? Resources.Yes : Resources.No, null, Resources.StopOnFlowError, Guid.Empty, "StopOnFlowError", false, null, null, ParameterInformationExportMode.Standard));
            }

            // The list is returned in the order its rows were added above.
            return parameters;
        }

        /// <summary>
        /// Set services Unique values 
        /// </summary>
        /// <param name="summaryScalars">summary scalars</param>
        protected override void SetUniqueSummaryScalars(ScalarBucket summaryScalars)
        {
            // The base class fills its summary scalars first; the six sample B and C values are
            // written after it.
            base.SetUniqueSummaryScalars(summaryScalars);

            // Sample must be an X3Sample here, since each direct cast throws for any other type.
            summaryScalars[ThermalScalarIds.ThermalSampleBPanMass].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleBPanMass);
            summaryScalars[ThermalScalarIds.ThermalSampleBSize].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleBSize);
            summaryScalars[ThermalScalarIds.ThermalSampleBPanNumber].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleBPanNumber);
            summaryScalars[ThermalScalarIds.ThermalSampleCPanMass].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleCPanMass);
            summaryScalars[ThermalScalarIds.ThermalSampleCSize].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleCSize);
            summaryScalars[ThermalScalarIds.ThermalSampleCPanNumber].SetValue(((CalroVex.InstrumentTriosMercuryDSC.X3Sample)this.Sample).SampleCPanNumber);

            // The sensor location is read from the scalar pool's main bucket and copied only when
            // it is not RC. When it equals RC, the summary entry keeps whatever value it had
            // before this method wrote to it.
            if (this.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt() != (int)ThermalTestSensorLocation.RC)
            {
                summaryScalars[ThermalScalarIds.MultiSampleFileSensorLocation].SetValue(this.ScalarPool.MainBucket[ThermalScalarIds.MultiSampleFileSensorLocation].GetInt());
            }
        }

        /// <summary>
        /// Override GetPrintHelper to get the correct print helper.
        /// </summary>
        /// <returns>The new Print helper.</returns>
        protected override MercuryPrintHelper GetPrintHelper()
        {
            // Each call creates a new multi-DSC print helper bound to this document.
            return new MercuryMultiDscPrintHelper(this.Doc);
        }

        /// <summary>
        ///  Gets a <see cref="Dictionary{TKey, TValue}"/> containing the overrided metadata from the enumeration of Metadata values.
        /// </summary>
        public override Dictionary<string, string> Metadata
        {
            get
            {
                // The base metadata is the starting point; only two keys are added to it.
                var meta = base.Metadata;
                var sample = this.Sample as X3Sample;
                // When Sample is not an X3Sample, the base metadata is returned unchanged, without
                // the B and C pan numbers.
                if (sample == null) { return meta; }

                // The indexer adds these keys or replaces existing ones. The pan numbers are
                // formatted with the current culture.
                meta["samplepannumberb"] = sample.SampleBPanNumber.ToString();
                meta["samplepannumberc"] = sample.SampleCPanNumber.ToString();
                return meta;
            }
        }

        /// <summary>
        /// Creates a clone of the results file
        /// </summary>
        /// <returns>A ResultsFileMercuryDscMultiSample clone</returns>
        public override object Clone()
        {
            // The clone is created as this multi-sample type, so the overrides above also apply to
            // the copy. CopyFrom then fills it from this instance.
            var result = new ResultsFileMercuryDscMultiSample();
            result.CopyFrom(this);
            return result;
        }
    }
}
