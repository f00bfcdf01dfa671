/*
 * Produces the sample and advanced-procedure details that the Mercury print helper prints or
 * exports for a TGA test, by overriding three hooks of MercuryPrintHelper. The text hook builds
 * "label : value" lines. The two list hooks add entries to a ParameterInformationList, each tagged
 * with a DataExportSchema field or null. All three read CurrentTest, and the list hooks also read
 * the sample or the TGA procedure. If those are absent, the result is an empty string or an empty
 * list rather than an error. The initial weight is included only when TryGetSampleWeight succeeds.
 */
using System.Text;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.MercuryTGATestService;
using CalroVex.Utils;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.RenmeDor;
using CalroVex.ThermalCommon;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.DataExportSchema;
using CalroVex.MercuryCommonTestService;
using Sample = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Sample;
using DataExportSchema = CalroVex.Common.DataExportSchema;

namespace CalroVex.InstrumentTriosMercuryTGA
{
    public class MercuryTgaPrintHelper : MercuryPrintHelper
    {
        #region Constructor
        /// <summary>
        /// Holds no state of its own; the app document is handed to the base class, which supplies
        /// CurrentTest, AppDoc and GetSample.
        /// </summary>
        public MercuryTgaPrintHelper(IAppDoc appDoc) : base(appDoc)
        {
        }
        #endregion

        #region MercuryPrintHelper Implementation
        protected override string RetrieveSampleText()
        {
            var sampleInformation = new StringBuilder();
            // With no current test, the builder stays empty and the method returns an empty
            // string.
            if (CurrentTest != null)
            {
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.SSamplePanNumber, CurrentTest.SamplePanNumber));
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.PanType, CurrentTest.SelectedPanType.UserDescription));
                string weightString;
                double sampleWeight;
                // The string output of TryGetSampleWeight is the value printed, with the mg label
                // appended. A failed lookup drops the whole weight line rather than printing a
                // blank value.
                if (TryGetSampleWeight(out sampleWeight, out weightString))
                {
                    sampleInformation.AppendLine(string.Format("{0} : {1} {2}", Resources.InitialWeight, weightString, Resources.mg));
                }
                // Operator and notes here come from the test (Operator, Comments). The parameter
                // list below takes them from the sample.
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.Operator, CurrentTest.Operator));
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.project, CurrentTest.Project));
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.Notes, CurrentTest.Comments));
                sampleInformation.AppendLine(string.Format("{0} : {1}", Resources.FilePath, CurrentTest.AbsoluteFilePath));
            }

            return sampleInformation.ToString();
        }

        protected override IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes)
        {
            var result = new ParameterInformationList(exportModes);
            // GetSample must yield a SampleThermal. Any other type makes the cast null, and the
            // list is returned with no entries.
            var sample = GetSample() as SampleThermal;

            if (CurrentTest != null && sample != null)
            {
                // The cast to the InstrumentGeneral Sample alias reaches Name, Operator, Project
                // and Notes through that type.
                AppendParameter(result, Resources.SampleName, ((Sample)sample).Name, DataExportSchema.Sample.Name);
                AppendParameter(result, Resources.SSamplePanNumber, CurrentTest.SamplePanNumber, DataExportSchema.Sample.PanNumber);
                AppendParameter(result, Resources.PanType, CurrentTest.SelectedPanType.UserDescription, DataExportSchema.Sample.PanType);
  
                double sampleWeight;
                string weightUnits;
                if (TryGetSampleWeight(out sampleWeight, out weightUnits))
                {
                    // Both the numeric weight and its string form are passed, with mg as the unit
                    // label.
                    AppendParameter(result, Resources.InitialWeight, sampleWeight, weightUnits, Resources.mg, DataExportSchema.Sample.Mass);
                }
                AppendParameter(result, Resources.Operator, ((Sample)sample).Operator, DataExportSchema.Operator.Name);
                // A null schema field leaves the project entry, like the file path below, without
                // an export-schema mapping.
                AppendParameter(result, Resources.project, ((Sample)sample).Project, null);
                AppendParameter(result, Resources.Notes, ((Sample)sample).Notes, DataExportSchema.Sample.Notes);
                AppendParameter(result, Resources.FilePath, CurrentTest.AbsoluteFilePath, null);

            }

            return result;
        }

        protected override IParameterInformationList RetrieveAdvancedProcedureParameters(ParameterInformationExportMode exportModes)
        {
            var result = new ParameterInformationList(exportModes);
            var currentTest = CurrentTest as ITgaTest;
            if (currentTest != null)
            {
                var procedure = currentTest.Procedure as ITgaProcedure;
                if (procedure != null)
                {
                    // Inverted flag: SkipWeightStabilization false is reported as true for "start
                    // after weight stabilization".
                    AppendParameter(result, Resources.StartExperimentAfterWeightStabilization, !procedure.SkipWeightStabilization, DataExportSchema.InstrumentConfiguration.StartExperimentAfterWeightStabilization);
                    var temperatureUnits = procedure.TemperatureUnits;
                    AppendParameter(result, Resources.EnableAirCool, procedure.AirCoolEnable, DataExportSchema.InstrumentConfiguration.EnableAirCool);
                    // The cool-until temperature is listed only when air cooling is enabled. The
                    // cool time is listed only if, in addition, the instrument is a TGA.
                    if (procedure.AirCoolEnable)
                    {
                        var coolToTemperature = procedure.CoolUntilTemperature;
                        // Each quantity entry receives both its double and its stored value, plus
                        // the procedure's temperature units.
                        AppendParameter(result, Resources.AirCoolUntilTemperatureIsBelow, coolToTemperature.DoubleValue, coolToTemperature.Value, temperatureUnits, DataExportSchema.InstrumentConfiguration.AirCoolUntilTemperatureIsBelow);
                        if (GetInstrumentType() == InstrumentType.TGA)
                        {
                            var coolTime = procedure.CoolForTime;
                            AppendParameter(result, Resources.AirCoolTime, coolTime.DoubleValue, coolTime.Value, Resources.minutes, DataExportSchema.InstrumentConfiguration.AirCoolTime);
                        }
                    }
                    var endOfTestDelay = procedure.EndOfTestDelay;
                    AppendParameter(result, Resources.EndOfTestDelay, endOfTestDelay.DoubleValue, endOfTestDelay.Value, Resources.minutes, DataExportSchema.InstrumentConfiguration.EndOfTestDelay);

                    var useRunBasedCalibrations = currentTest.UseRunBasedCalibrations;
                    // Inverted again: a test using run-based calibrations reports "use default
                    // calibrations" as false.
                    AppendParameter(result, Resources.UseDefaultCalibrations, !useRunBasedCalibrations, DataExportSchema.InstrumentConfiguration.UseDefaultCalibrations);
                }
            }

            return result;
        }

        private InstrumentType GetInstrumentType()
        {
            var resultsDoc = AppDoc as IResultsDoc;
            // If AppDoc is not an IResultsDoc, this falls back to SDTQ600. As a result, the
            // air-cool time entry is left out in that case.
            return resultsDoc != null ? resultsDoc.Instrument.InstrumentType : InstrumentType.SDTQ600;
        }
        #endregion
    }
}
