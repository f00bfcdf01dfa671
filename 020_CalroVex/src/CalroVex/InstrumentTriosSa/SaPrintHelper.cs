/*
 * Builds the sample section of sorption-analyzer printouts and exports from the current test.
 * RetrieveSampleText writes one "label : value" line for each field. RetrieveSampleParameters adds
 * mostly the same fields to a parameter list and maps each one to an export schema entry. Both
 * give empty output when there is no current test, and the parameter version also requires the
 * sample to be a SampleThermal. The initial weight appears only when TryGetSampleWeight succeeds.
 */
using System.Text;

using CalroVex.Common.RenmeDor;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General;
using Sample = CalroVex.Common.DataExportSchema.Sample;

namespace CalroVex.InstrumentTriosSa
{
    public class SaPrintHelper : MercuryPrintHelper
    {
        #region constructor / destructor
        public SaPrintHelper(CalroVex.Utils.IAppDoc appDoc) : base(appDoc) { }

        #endregion

        /// <summary>
        /// Pan number, pan type, operator, project, notes and file path all come from CurrentTest.
        /// Only the weight line adds a unit, written after the formatted weight string as the mg
        /// resource.
        /// </summary>
        protected override string RetrieveSampleText()
        {
            StringBuilder sb = new StringBuilder();

            if (CurrentTest != null)
            {
                sb.AppendLine(string.Format("{0} : {1}", Resources.SSamplePanNumber, CurrentTest.SamplePanNumber));
                sb.AppendLine(string.Format("{0} : {1}", Resources.PanType, CurrentTest.SelectedPanType.UserDescription));
                if (TryGetSampleWeight(out double sampleWeight, out string weightString))
                {
                    sb.AppendLine(string.Format("{0} : {1} {2}", Resources.InitialWeight, weightString, Resources.mg));
                }
                sb.AppendLine(string.Format("{0} : {1}", Resources.Operator, CurrentTest.Operator));
                sb.AppendLine(string.Format("{0} : {1}", Resources.project, CurrentTest.Project));
                sb.AppendLine(string.Format("{0} : {1}", Resources.Notes, CurrentTest.Comments));
                sb.AppendLine(string.Format("{0} : {1}", Resources.FilePath, CurrentTest.AbsoluteFilePath));
            }

            return sb.ToString();
        }

        protected override IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes)
        {
            IParameterInformationList parameterInformationList = new ParameterInformationList(exportModes);

            // A sample that is not a SampleThermal gives null here, which leaves the list empty.
            SampleThermal sampleObj = this.GetSample() as SampleThermal;
            if (CurrentTest != null && sampleObj != null)
            {
                // The last argument is the export schema field. Project and file path pass null,
                // so they have no schema mapping. Unlike the text version, name, operator, project
                // and notes come from the sample object rather than the test.
                base.AppendParameter(parameterInformationList, Resources.SampleName, sampleObj.Name, Sample.Name);
                base.AppendParameter(parameterInformationList, Resources.SSamplePanNumber, CurrentTest.SamplePanNumber, Sample.PanNumber);
                base.AppendParameter(parameterInformationList, Resources.PanType, CurrentTest.SelectedPanType.UserDescription, Sample.PanType);
                if (TryGetSampleWeight(out double initialWeight, out string weightString))
                {
                    // Both the numeric weight and its formatted string are passed, together with
                    // the mg unit.
                    base.AppendParameter(parameterInformationList, Resources.InitialWeight, initialWeight, weightString, Resources.mg, Sample.Mass);
                }
                base.AppendParameter(parameterInformationList, Resources.Operator, sampleObj.Operator, Operator.Name);
                base.AppendParameter(parameterInformationList, Resources.project, sampleObj.Project, null);
                base.AppendParameter(parameterInformationList, Resources.Notes, sampleObj.Notes, Sample.Notes);
                base.AppendParameter(parameterInformationList, Resources.FilePath, CurrentTest.AbsoluteFilePath, null);
            }

            return parameterInformationList;
        }

        /// <summary>
        /// No advanced procedure parameters are added; the returned list carries only the export
        /// modes.
        /// </summary>
        protected override IParameterInformationList RetrieveAdvancedProcedureParameters(ParameterInformationExportMode exportModes)
        {
            IParameterInformationList parameterInformationList = new ParameterInformationList(exportModes);

            var test = CurrentTest;
            return parameterInformationList;
        }
        /// <summary>
        /// Reads the instrument type from AppDoc when it is an IResultsDoc; otherwise it returns
        /// SaTrios.
        /// </summary>
        private InstrumentType GetInstrumentType()
        {
            var results = AppDoc as IResultsDoc;
            if (results != null)
                return results.Instrument.InstrumentType;
            return InstrumentType.SaTrios;
        }
    }
}
