/*
 * Builds the DSC-specific sample and procedure details for printing and export of the current
 * test. RetrieveSampleText writes one "label : value" line per field and adds the reference pan
 * lines only when a heat flow type record in the results file decodes to DifferentialMode.
 * RetrieveSampleParameters and RetrieveAdvancedProcedureParameters fill a ParameterInformationList
 * created with the caller's export modes, pairing each label and value with a data export schema
 * entry. Each method returns empty output when the test data it needs is unavailable, and reaches
 * DSC-only fields through IDscTest.
 */
using System;
using System.Linq;
using System.Text;
using CalroVex.Common.RenmeDor;
using CalroVex.Mercury.General;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class MercuryDscPrintHelper : MercuryPrintHelper
    {
        #region Methods

        /// <summary>
        /// The appDoc goes to the base class; RetrieveSampleText later checks AppDoc for IResults
        /// to locate the recorded heat flow type.
        /// </summary>
        public MercuryDscPrintHelper(IAppDoc appDoc) : base(appDoc){}
        protected override string RetrieveSampleText()
        {
            var stringBuilder = new StringBuilder();
            // With no current test nothing is appended and an empty string is returned.
            if (null != CurrentTest)
            {
                stringBuilder.AppendLine($"{Resources.SSamplePanNumber} : {CurrentTest.SamplePanNumber}");
                // Masses are printed from their Value property followed by the mg unit label.
                stringBuilder.AppendLine($"{Resources.SampleMass} : {CurrentTest.SamplePan.SampleMass.Value} {Resources.mg}");
                stringBuilder.AppendLine($"{Resources.SamplePanMass} : {CurrentTest.SamplePan.PanMass.Value} {Resources.mg}");
                stringBuilder.AppendLine($"{Resources.ReferencePanNumber} : {((CalroVex.MercuryDSCTestService.IDscTest)CurrentTest).ReferencePanNumber}");

                // Remains Undefined unless a matching record is found and decoded, which leaves
                // the reference pan lines out.
                var heatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.Undefined;
                // When AppDoc does not implement IResults, the reference pan lines are never
                // printed.
                if (AppDoc is CalroVex.CommonComponents.ResultsHandler.IResults resultsDoc)
                {
                    if (resultsDoc.Results is ResultsFileMercury resultsFileMercury)
                    {
                        //Records are valld only if the instrument is connected.
                        var records = resultsFileMercury.Records.OfType<CalroVex.Thermal.Mercury.InstrumentSupport.MercuryGetRecord>().Select(item => item).ToList();
                        var structure = new DSCCmdGetHeatFlowTypeResponse();
                        // Only the first record with the DSC_HEAT_FLOW_TYPE substatus is used; any
                        // later ones are ignored.
                        var heatflowTypeRecord = records.FirstOrDefault(x => x.Substatus == (uint)CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.Enums.MercuryDscSubStatusCode.DSC_HEAT_FLOW_TYPE);
                        if (heatflowTypeRecord != null)
                        {
                            //note that first 4 bytes of the record are the substatus word which is not part of the actual payload.  Just skip those.
                            InstrumentItemBase.FromBinary(structure, heatflowTypeRecord.Data.GetRange(4, heatflowTypeRecord.Data.Count() - 4), resultsFileMercury.InstrumentProtocolVersion, out Exception err);
                            // structure was filled from the payload after the substatus word, for
                            // example a 12-byte Data gives an 8-byte range starting at index 4,
                            // decoded with the file's protocol version.
                            heatFlowType = structure.HeatFlowType;
                        }

                    }

                    // SC3 no need to print reference pan info
                    if (Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType.DifferentialMode == heatFlowType)
                    {
                        // Reference size and reference pan mass appear only for DifferentialMode;
                        // any other decoded type, or Undefined, omits both.
                        stringBuilder.AppendLine($"{Resources.ReferenceSize} : {((CalroVex.MercuryDSCTestService.IDscTest)CurrentTest).ReferencePan.SampleMass.Value} {Resources.mg}");
                        stringBuilder.AppendLine($"{Resources.ReferencePanMass} : {((CalroVex.MercuryDSCTestService.IDscTest)CurrentTest).ReferencePan.PanMass.Value} {Resources.mg}");
                    }
                }

                // These closing lines are written whatever the heat flow type is.
                stringBuilder.AppendLine($"{Resources.PanType} : {CurrentTest.SelectedPanType.UserDescription}");
                stringBuilder.AppendLine($"{Resources.Operator} : {CurrentTest.Operator}");
                stringBuilder.AppendLine($"{Resources.project} : {CurrentTest.Project}");
                stringBuilder.AppendLine($"{Resources.Notes} : {CurrentTest.Comments}");
                stringBuilder.AppendLine($"{Resources.FilePath} : {CurrentTest.AbsoluteFilePath}");
            }

            return stringBuilder.ToString();
        }
        /// <summary>
        /// Returns the list empty unless both CurrentTest and the sample from GetSample are
        /// present.
        /// </summary>
        protected override IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes)
        {
            var parameterInformationList = new ParameterInformationList(exportModes);
            var sample = GetSample();
            if (null != CurrentTest && null != sample)
            {
                AppendParameter(parameterInformationList, Resources.SampleName, sample.Name, Common.DataExportSchema.Sample.Name);
                AppendParameter(parameterInformationList, Resources.SSamplePanNumber, CurrentTest.SamplePanNumber, Common.DataExportSchema.Sample.PanNumber);

                var samplePan = CurrentTest.SamplePan;
                var samplePanMass = samplePan.SampleMass;
                // Each mass entry carries the numeric DoubleValue and the displayed Value, with mg
                // as the unit.
                AppendParameter(parameterInformationList, Resources.SampleMass, samplePanMass.DoubleValue, samplePanMass.Value, Resources.mg, Common.DataExportSchema.Sample.Mass);
                var samplePanMassProperty = samplePan.PanMass;
                AppendParameter(parameterInformationList, Resources.SamplePanMass, samplePanMassProperty.DoubleValue, samplePanMassProperty.Value, Resources.mg, Common.DataExportSchema.Sample.PanMass);

                // Unlike the printed text, the reference pan entries are always added here,
                // whatever the heat flow type.
                var test = (MercuryDSCTestService.IDscTest)CurrentTest;
                AppendParameter(parameterInformationList, Resources.ReferencePanNumber, test.ReferencePanNumber, Common.DataExportSchema.InstrumentConfiguration.ReferencePanNumber);
                var referencePan = test.ReferencePan;
                var referencePanMass = referencePan.SampleMass;
                AppendParameter(parameterInformationList, Resources.ReferenceSize, referencePanMass.DoubleValue, referencePanMass.Value, Resources.mg, Common.DataExportSchema.InstrumentConfiguration.ReferenceSampleMass);
                var referencePanMassProperty = referencePan.PanMass;
                AppendParameter(parameterInformationList, Resources.ReferencePanMass, referencePanMassProperty.DoubleValue, referencePanMassProperty.Value, Resources.mg, Common.DataExportSchema.InstrumentConfiguration.ReferencePanMass);

                AppendParameter(parameterInformationList, Resources.PanType, CurrentTest.SelectedPanType.UserDescription, Common.DataExportSchema.Sample.PanType);
                // Operator, project and notes come from the sample, whereas the printed text reads
                // them from CurrentTest.
                AppendParameter(parameterInformationList, Resources.Operator, sample.Operator, Common.DataExportSchema.Operator.Name);
                // Project and file name are passed a null schema entry, unlike the other
                // parameters.
                AppendParameter(parameterInformationList, Resources.project, sample.Project, null);
                AppendParameter(parameterInformationList, Resources.Notes, sample.Notes, Common.DataExportSchema.Sample.Notes);
                AppendParameter(parameterInformationList, Resources.FileName, CurrentTest.AbsoluteFilePath, null);
            }

            return parameterInformationList;
        }

        /// <summary>
        /// Returns an empty list unless CurrentTest is an IDscTest whose Procedure is an
        /// IDscProcedure.
        /// </summary>
        protected override IParameterInformationList RetrieveAdvancedProcedureParameters(ParameterInformationExportMode exportModes)
        {
            var parameterInformationList = new ParameterInformationList(exportModes);
            if (CurrentTest is MercuryDSCTestService.IDscTest test)
            {
                if (test.Procedure is MercuryDSCTestService.IDscProcedure procedure)
                {
                    // The procedure's temperature units are used for all four load and unload
                    // temperature entries.
                    var temperatureUnits = procedure.TemperatureUnits;
                    AppendParameter(parameterInformationList, Resources.UseStandbyTemperature, test.LoadWindowUseStandby, Common.DataExportSchema.InstrumentConfiguration.UseStandbyTemperature);
                    // The minimum and maximum load temperatures are listed only when the standby
                    // temperature is not used at load.
                    if (!test.LoadWindowUseStandby)
                    {
                        var loadMinTemp = procedure.MinLoadTemperature;
                        AppendParameter(parameterInformationList, Resources.MinLoadTemperature, loadMinTemp.DoubleValue, loadMinTemp.Value, temperatureUnits, Common.DataExportSchema.InstrumentConfiguration.MinimumLoadTemperature);
                        var loadMaxTemp = procedure.MaxLoadTemperature;
                        AppendParameter(parameterInformationList, Resources.MaxLoadTemperature, loadMaxTemp.DoubleValue, loadMaxTemp.Value, temperatureUnits, Common.DataExportSchema.InstrumentConfiguration.MaximumLoadTemperature);
                    }

                    // The discard flag comes from the procedure, while the end-of-test standby
                    // flag comes from the test.
                    AppendParameter(parameterInformationList, Resources.DiscardPanInWasteBin, procedure.EndOfTestDiscardPan, Common.DataExportSchema.InstrumentConfiguration.DiscardPanInWasteBin);
                    AppendParameter(parameterInformationList, Resources.EndOfTestUseStandbyTemperature, test.EndOfTestuseStandby, Common.DataExportSchema.InstrumentConfiguration.EndOfTestUseStandbyTemperature);
                    // In the same way, the unload temperature range is listed only when
                    // end-of-test standby is off.
                    if (!test.EndOfTestuseStandby)
                    {
                        var unloadMinTemp = procedure.MinUnloadTemperature;
                        AppendParameter(parameterInformationList, Resources.MinUnloadTemperature, unloadMinTemp.DoubleValue, unloadMinTemp.Value, temperatureUnits, Common.DataExportSchema.InstrumentConfiguration.MinimumUnloadTemperature);
                        var unloadMaxTemp = procedure.MaxUnloadTemperature;
                        AppendParameter(parameterInformationList, Resources.MaxUnloadTemperature, unloadMaxTemp.DoubleValue, unloadMaxTemp.Value, temperatureUnits, Common.DataExportSchema.InstrumentConfiguration.MaximumUnloadTemperature);
                    }

                    var useDefaultCalibrations = test.UseRunBasedCalibrations;
                    // The flag is inverted: UseRunBasedCalibrations true is exported as
                    // UseDefaultCalibrations false, and false as true.
                    AppendParameter(parameterInformationList, Resources.UseDefaultCalibrations, !useDefaultCalibrations, Common.DataExportSchema.InstrumentConfiguration.UseDefaultCalibrations);
                }
            }

            return parameterInformationList;
        }
        #endregion
    }
}
