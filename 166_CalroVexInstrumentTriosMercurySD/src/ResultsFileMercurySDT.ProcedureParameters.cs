/*
 * Builds the ordered list of procedure parameters that a Mercury SDT results file reports, by
 * decoding instrument records picked out of a bucket of get responses by their substatus code. The
 * sample-mode record is decoded first because the resulting DSC flag controls which labels,
 * resource ids and extra Sample B entries the later steps emit. The procedure-action record
 * supplies the setup section behind the sample and test sections, and each section can be left out
 * through the excluded-sections list. The flow-error and pre-weigh entries are appended after
 * those sections, whether or not the procedure record is present.
 */
namespace CalroVex.InstrumentTriosMercurySDT
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using Common.General;
    using Common.MercuryDeviceSupport;
    using Common.RenmeDor;

    using CommonComponents.ResultsHandler;


    using Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
    using InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
    using InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
    using Thermal.Mercury.InstrumentSupport;

    using MercuryCommonTestService;

    using Mercury.General;

    using ThermalCommon;

    using Utils;

    using ThermalModuleProperties = CalroVex.ThermalResources.Properties;
    using CalroVex.MercurySDTTestService;

    /// <summary>
    /// Results File Mercury SDT Class
    /// </summary>
    public partial class ResultsFileMercurySDT :
        ResultsFileMercury,
        IThermalKCellResults
    {
        #region Methods

        /// <summary>
        /// Returns entries in a fixed order: procedure name, sample details, advanced test
        /// settings, stop-on-flow-error, then pre-weigh masses. Each record is found by substatus
        /// code and decoded from its payload, skipping the first four bytes. A record that is
        /// missing leads to a placeholder entry (Unknown, Not Available or Error Reading) or to no
        /// entry at all, depending on the step.
        /// </summary>
        public override IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
        {
            // The export modes are only passed into the list, which then holds every entry added
            // below.
            var parameterInformationResult = new ParameterInformationList(exportModes);

            // Stays false when no sample-mode record is present, so the method then uses the
            // single-sample labels throughout.
            bool isDsc = false;

            //Figure out mode
            var sampleModeCommand = new SDTCmdGetSampleModeResponse();

            // FirstOrDefault takes the first record with a matching code, so any later duplicates
            // are ignored; the same holds for every lookup below.
            var substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x03000010u /*CMD_GET_SAMPLE_MODE*/);
            if (null != substatus)
            {
                System.Exception exManualResponse;
                // The decode error returned in exManualResponse is not inspected here, so the mode
                // is read from whatever FromBinary left in the response object.
                MercuryDeviceSupport.InstrumentItemBase.FromBinary(sampleModeCommand, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                // Only the DSC mode sets the flag; every other mode value keeps the non-DSC
                // labels.
                isDsc = sampleModeCommand.Mode == SampleModeEnum.SampleModeDSC;
            }

            // Procedure Information command
            substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x03000000u /*CMD_GET_PROCEDURE_ACTION*/);

            // These two locals are assigned only in the branch that uses them; when the procedure
            // record is missing they stay unassigned and are never read.
            SDTSetupSectionData setupSection;
            MercuryProcedurePreamble preamble;

            // With no procedure-action record, both the sample and test sections are replaced by a
            // single Error Reading entry under the Procedure label.
            if (substatus != null)
            {
                var SDTCmdGetProcedureAction = new SDTCmdGetProcedureAction();

                System.Exception exManualResponse;
                MercuryDeviceSupport.InstrumentItemBase.FromBinary(SDTCmdGetProcedureAction, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                // The as cast yields null when the decoded setup section is of another type; the
                // pan number, pan type and advanced settings below are all read from this object.
                setupSection = SDTCmdGetProcedureAction.SetupSection as SDTSetupSectionData;

                // The procedure name comes from the class's stored preamble, not from the decoded
                // action record.
                preamble = this.ProcedurePreamble;

                // A null exclusion list means no section is excluded; the same test guards the
                // advanced parameters further down.
                if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.TestInformation))
                {
                    parameterInformationResult.Add(ParameterInformation.CreateString(preamble.Test_ProcedureName, null, ThermalModuleProperties.Resources.ProcedureName, default, "ProcedureName"));
                }

                if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.SampleInformation))
                {
                    //Name
                    var sampleNameDisplayName = isDsc ?
                                                ThermalModuleProperties.Resources.SampleAName : ThermalModuleProperties.Resources.SampleName;

                    // In DSC mode only the display label changes to Sample A; the resource id
                    // stays "SampleName" in both modes.
                    parameterInformationResult.Add(ParameterInformation.CreateString(this.Sample.Name, null, sampleNameDisplayName, default, "SampleName"));


                    // The Sample B name has no decoded record, so it is taken from the test
                    // object, and only in DSC mode.
                    if (isDsc && null != (ISdtTest)this.TestObject)
                    {
                        parameterInformationResult.Add(ParameterInformation.CreateString(((ISdtTest)this.TestObject).SampleBName, null, ThermalModuleProperties.Resources.SampleBName, default, "SampleBName"));
                    }

                    // weight
                    var weightCommand = new SDTCmdGetInitialWeightResponse();

                    // The substatus variable is reused for each lookup, so every later check tests
                    // the newest search and not the procedure record.
                    substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x0200000Au /*CMD_GET_SAMPLE_INIT_WEIGHT*/);
                    if (null != substatus)
                    {
                        MercuryDeviceSupport.InstrumentItemBase.FromBinary(weightCommand, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                        // The mass entry keeps the same resourceId "SampleMass" in
                        // both modes. Only the display label switches to "Sample A" in DSC mode.
                        parameterInformationResult.Add(ParameterInformation.CreateString(string.Format("{0} {1}", weightCommand.Weight_mg, ThermalModuleProperties.Resources.mg), null, isDsc ?
                            ThermalModuleProperties.Resources.SampleAMass : ThermalModuleProperties.Resources.SampleMass, default, "SampleMass"));
                    }
                    else
                    {
                        // A missing weight record still produces a mass entry, with the Unknown
                        // text as its value, so that the entry is always listed.
                        parameterInformationResult.Add(ParameterInformation.CreateString(ThermalModuleProperties.Resources.Unknown, null, isDsc ?
                            ThermalModuleProperties.Resources.SampleAMass : ThermalModuleProperties.Resources.SampleMass, default, "SampleMass"));
                    }

                    // The reference initial weight is reported only in DSC mode, where it appears
                    // under the Sample B mass label and resource id.
                    if (isDsc)
                    {
                        var refWeightCommand = new SDTCmdGetInitialRefWeightResponse();

                        substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x0300000Fu /*CMD_GET_REFERENCE_INIT_WEIGHT*/);
                        if (null != substatus)
                        {
                            MercuryDeviceSupport.InstrumentItemBase.FromBinary(refWeightCommand, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                            parameterInformationResult.Add(ParameterInformation.CreateString(string.Format("{0} {1}", refWeightCommand.Weight_mg, ThermalModuleProperties.Resources.mg), null, isDsc ?
                                ThermalModuleProperties.Resources.SampleBMass : ThermalModuleProperties.Resources.ReferenceMass, default, isDsc ?
                                "SampleBMass" : "ReferenceMass"));
                        }
                        else
                        {
                            parameterInformationResult.Add(ParameterInformation.CreateString(ThermalModuleProperties.Resources.Unknown, null, isDsc ?
                                ThermalModuleProperties.Resources.SampleBMass : ThermalModuleProperties.Resources.ReferenceMass, default, isDsc ?
                                "SampleBMass" : "ReferenceMass"));
                        }
                    }

                    // Pan numbers
                    parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.SamplePanNumberToLoad.ToString((CultureInfo.CurrentCulture)), null, isDsc ?
                        string.Format("{0} {1}", ThermalModuleProperties.Resources.SampleA, ThermalModuleProperties.Resources.PanNumber) : ThermalModuleProperties.Resources.SamplePanNumber, default, isDsc ?
                        string.Format("{0} {1}", "SampleA", "PanNumber") : "SamplePanNumber"));

                    // The reference pan number uses the same current-culture formatting as the
                    // sample pan number just above it, and is labelled Sample B in DSC mode.
                    parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.ReferencePanNumberToLoad.ToString(CultureInfo.CurrentCulture), null, isDsc ?
                        string.Format("{0} {1}", ThermalModuleProperties.Resources.SampleB, ThermalModuleProperties.Resources.PanNumber) : ThermalModuleProperties.Resources.ReferencePanNumber, default, isDsc ?
                        string.Format("{0}{1}", "SampleB", "PanNumber") : "ReferencePanNumber"));

                    //Pan type
                    parameterInformationResult.Add(ParameterInformation.CreateString(MercuryPanTypes.GetName(setupSection.MercuryPanType), null, isDsc ?
                        ThermalModuleProperties.Resources.SampleAPanType : ThermalModuleProperties.Resources.PanType, default, isDsc ?
                        "SampleAPanType": "PanType"));

                    // The Sample B pan type is taken from the test object's reference pan text and
                    // not from the setup section's pan type code.
                    if (isDsc && null != (ISdtTest)this.TestObject)
                    {
                        parameterInformationResult.Add(ParameterInformation.CreateString(((ISdtTest)this.TestObject).ReferencePan.UserStringPanType, null, ThermalModuleProperties.Resources.SampleBPanType, default, "SampleBPanType"));
                    }

                    //Standard
                    if (null != this.TestObject.Standard)
                    {
                        // The standard entry is added only when the test object has a standard;
                        // there is no placeholder when it has none.
                        parameterInformationResult.Add(ParameterInformation.CreateString((this.TestObject.Standard).UserName, null, ThermalModuleProperties.Resources.Standard, default, "StandardName"));
                    }

                    // Comments
                    parameterInformationResult.Add(ParameterInformation.CreateString(this.Sample.Notes, null, ThermalModuleProperties.Resources.Comments, default, "Comments"));
                    // Project
                    parameterInformationResult.Add(ParameterInformation.CreateString(this.Sample.Project, null, ThermalModuleProperties.Resources.ProjectName, default, "ProjectName"));
                    // Operator
                    parameterInformationResult.Add(ParameterInformation.CreateString(this.Sample.Operator, null, ThermalModuleProperties.Resources.Operator, default, "Operator"));
                }

                // advanced parameters
                if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.TestInformation))
                {

                    // These boolean settings are written with bool.ToString, giving "True" or
                    // "False" rather than the localized Yes/No used for stop-on-flow-error below.
                    parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.SkipWeightStabilization.ToString(), null, ThermalModuleProperties.Resources.SkipWeightStabilization, default, "SkipWeightStabilization"));

                    parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.AirCoolEnable.ToString(), null, ThermalModuleProperties.Resources.EnableAirCool, default, "EnableAirCool"));
                    // The cool-until temperature only appears when air cooling is enabled, so a
                    // disabled setting adds a single entry instead of two.
                    if (setupSection.AirCoolEnable)
                    {
                        parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.CoolUntilTemperature.ToString((CultureInfo.CurrentCulture)), null, ThermalModuleProperties.Resources.AirCoolUntilTemperatureIsBelow, default, "AirCoolUntilTemperatureIsBelow"));
                    }

                    // The delay is formatted with the current culture, so its decimal separator
                    // follows the machine's locale.
                    parameterInformationResult.Add(ParameterInformation.CreateString(setupSection.EndOfRunDelay.ToString(CultureInfo.CurrentCulture), null, ThermalModuleProperties.Resources.EndOfTestDelay, default, "EndOfTestDelay"));
                }
            }
            else
            {
                // This Error Reading entry stands in for every procedure-based entry, including
                // the advanced parameters.
                parameterInformationResult.Add(ParameterInformation.CreateString(ThermalModuleProperties.Resources.ErrorReading, null, ThermalModuleProperties.Resources.Procedure, default, "Procedure"));
            }
            // stop on flow error
            var stopOnFlowErrorCommand = new MercuryGDMGetStopOnFlowErrorResponse();

            // This record is handled outside both section filters, so it is reported even when
            // every section is excluded, and it produces no entry at all when absent.
            substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x01008004u /*GDM_RES_STOP_ON_FLOW_ERR*/);
            if (null != substatus)
            {
                System.Exception exManualResponse;
                MercuryDeviceSupport.InstrumentItemBase.FromBinary(stopOnFlowErrorCommand, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                parameterInformationResult.Add(ParameterInformation.CreateString(stopOnFlowErrorCommand.StopOnFlowError ? ThermalModuleProperties.Resources.Yes : ThermalModuleProperties.Resources.No, null, ThermalModuleProperties.Resources.StopOnFlowError, default, "StopOnFlowError"));
            }

            // pre-weigh weights
            substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x0300102Au /*CMD_SAMPLE_PREWEIGH_RESULT*/);

            // The label and resource id are chosen once here and shared by the error, value and
            // not-available branches below, so all three agree for the mode in use.
            var signalName = isDsc ? ThermalModuleProperties.Resources.SampleAMassPreWeigh : ThermalModuleProperties.Resources.SPreWeigh;
            var signalMethodName = isDsc ? "SampleAMassPreWeigh" : "SPreWeigh";

            if (null != substatus)
            {
                var preWeigh = new SDTTransducerGetSamplePreWeighDataResponse();

                System.Exception exManualResponse;
                // Unlike the earlier decodes, this one's error output is checked: a failed decode
                // gives Error Reading instead of a value.
                MercuryDeviceSupport.InstrumentItemBase.FromBinary(preWeigh, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                // The "N3" format gives three decimals with group separators in the current
                // culture; for example, a reading of 1234.5 shows as "1,234.500 mg" under an
                // English culture.
                parameterInformationResult.Add(exManualResponse != null ?
                                               ParameterInformation.CreateString(
                                                    ThermalModuleProperties.Resources.ErrorReading,
                                                    null,
                                                    signalName,
                                                    id: default,
                                                    resourceId: signalMethodName)
                                               :
                                               ParameterInformation.CreateString(
                                                    string.Format("{0} {1}", preWeigh.WeightReading.ToString("N3"), ThermalModuleProperties.Resources.mg),
                                                    null,
                                                    name: signalName,
                                                    id: default,
                                                    resourceId: signalMethodName));
            }
            else
            {
                // A missing pre-weigh record is reported as Not Available, as opposed to Unknown
                // for a missing initial weight.
                parameterInformationResult.Add(ParameterInformation.CreateString(
                                                    ThermalModuleProperties.Resources.NotAvailable,
                                                    null,
                                                    signalName,
                                                    id: default,
                                                    resourceId: signalMethodName));
            }
            // The reference pan's pre-weigh is only reported in DSC mode, where it is labelled
            // Sample B; the branch order of the conditional below is reversed but gives the same
            // result.
            if (isDsc)
            {
                substatus = getBucket.FirstOrDefault(x => x.Substatus == 0x0300102Bu /*CMD_REFERENCE_PREWEIGH_RESULT*/);
                if (null != substatus)
                {
                    var referencePreWeigh = new SDTTransducerGetRefPreWeighDataResponse();

                    System.Exception exManualResponse;
                    MercuryDeviceSupport.InstrumentItemBase.FromBinary(referencePreWeigh, substatus.Data.GetRange(4, substatus.Data.Count() - 4), this.InstrumentProtocolVersion, out exManualResponse);

                    parameterInformationResult.Add(exManualResponse == null ?
                                                   ParameterInformation.CreateString(
                                                        string.Format("{0} {1}", referencePreWeigh.WeightReading.ToString("N3"), ThermalModuleProperties.Resources.mg),
                                                        null,
                                                        name: ThermalModuleProperties.Resources.SampleBMassPreWeigh,
                                                        id: default,
                                                        resourceId: "SampleBMassPreWeigh")
                                                   :
                                                   ParameterInformation.CreateString(
                                                        ThermalModuleProperties.Resources.ErrorReading,
                                                        null,
                                                        ThermalModuleProperties.Resources.SampleBMassPreWeigh,
                                                        default,
                                                        "SampleBMassPreWeigh"));
                }
                else
                {
                    // As with Sample A, a missing record produces a Not Available entry rather
                    // than leaving the Sample B pre-weigh out.
                    parameterInformationResult.Add(ParameterInformation.CreateString(ThermalModuleProperties.Resources.NotAvailable, null, ThermalModuleProperties.Resources.SampleBMassPreWeigh, default, "SampleBMassPreWeigh"));
                }
            }

            // The list is returned in the order in which the entries were added.
            return parameterInformationResult;
        }
        #endregion
    }
}
