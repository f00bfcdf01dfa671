/*
 * Builds the sample and procedure parameter lists for an experiment's results, reading them from a
 * thermal NG results file. The constructor keeps the file only when it is a ResultsFileThermalNG;
 * otherwise the reference is null, HasSample is false, and both list getters return an empty list
 * in the requested export modes. Sample values come from the file's SampleThermal and procedure
 * values from its data file info. Every entry goes through the AppendParameter overloads, which
 * pair a display name, a value, its display text and an export schema field.
 */
using System.Globalization;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor;

namespace CalroVex.ElsaFen.NGDSC
{
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Common.DataExportSchema;
    using CalroVex.ThermalCommon;
    using CalroVex.ThermalGeneral;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;

    internal class DSCExperimentTokens : IExperimentTokensHelper
    {
        #region Private Data Members

        /// <summary>
        /// This is null whenever the constructor's argument is not a ResultsFileThermalNG, so every
        /// member that reads it checks it first, either directly or through HasSample.
        /// </summary>
        private ResultsFileThermalNG ResultsFile { get; set; }

        #endregion Private Data Members

        #region Construction / Initialization

        public DSCExperimentTokens(IResultsFile resultsFile)
        {
            this.ResultsFile = resultsFile as ResultsFileThermalNG;
        }

        #endregion Construction / Initialization

        #region IExperimentTokensHelper Implementation

        public bool HasSample
        {
            get
            {
                return (this.ResultsFile != null && this.ResultsFile.Sample != null);
            }
        }

        public IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
        {
            SampleThermal sample = null;
            // HasSample only proves that a sample exists. The cast below leaves sample null for
            // any other sample type, which then falls through to the empty list at the end.
            if (this.HasSample)
            {
                sample = this.ResultsFile.Sample as SampleThermal;
            }

            if (sample != null)
            {
                var parameters = new ParameterInformationList(exportModes);

                this.AppendParameter(parameters, Resources.SampleName, sample.Name, CalroVex.Common.DataExportSchema.Sample.Name);
                this.AppendParameter(parameters, Resources.SSamplePanNumber, sample.SamplePanNumber, CalroVex.Common.DataExportSchema.Sample.PanNumber);
                // Masses are scaled by 1e6 to match the mg label: a stored 5e-6 becomes 5. The
                // display text is formatted in the invariant culture, so the decimal point does
                // not follow the user's locale.
                var sampleSize = sample.SampleSize * 1e6;
                this.AppendParameter(parameters, Resources.SampleSize, sampleSize, sampleSize.ToString(CultureInfo.InvariantCulture), Resources.mg, CalroVex.Common.DataExportSchema.Sample.Mass);
                
                var panMass = sample.SamplePanMass * 1e6;
                this.AppendParameter(parameters, Resources.SamplePanMass, panMass, panMass.ToString(CultureInfo.InvariantCulture), Resources.mg, CalroVex.Common.DataExportSchema.Sample.PanMass);

                this.AppendParameter(parameters, Resources.ReferencePanNumber, sample.ReferencePanNumber,
                                     CalroVex.Common.DataExportSchema.InstrumentConfiguration.ReferencePanNumber);
                var refPanMass = sample.ReferencePanMass * 1e6;
                this.AppendParameter(parameters, Resources.ReferenceSize, refPanMass, refPanMass.ToString(CultureInfo.InvariantCulture),
                                     Resources.mg,
                                     CalroVex.Common.DataExportSchema.InstrumentConfiguration.ReferencePanMass);

                this.AppendParameter(parameters, Resources.Operator, sample.Operator, CalroVex.Common.DataExportSchema.Operator.Name);
                // Project is added with a null schema field, unlike the neighbouring entries.
                this.AppendParameter(parameters, Resources.project, sample.Project, null);
                this.AppendParameter(parameters, Resources.Notes, sample.Notes, CalroVex.Common.DataExportSchema.Sample.Notes);

                // When the sample records no file name, whether null or empty, the results file's
                // original file name is used instead.
                string fileName = sample.FileName;
                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = this.ResultsFile.OriginalFileName;
                }
                this.AppendParameter(parameters, Resources.FileName, fileName, null);

                return parameters;
            }

            return new ParameterInformationList(exportModes);
        }

        public IParametersChange GetSampleMonitor()
        {
            if (this.HasSample)
            {
                // The monitor wraps the sample's scalar pool. Without a sample, null is returned,
                // which is what GetProcedureMonitor always returns.
                return new ScalarPoolMonitor(this.ResultsFile.Sample.ScalarPool);
            }
            return null;
        }

        public bool HasProcedure
        {
            get
            {
                // This reports true even when there is no data file; in that case
                // GetProcedureParameters returns an empty list.
                return true;
            }
        }

        public IParameterInformationList GetProcedureParameters(ParameterInformationExportMode exportModes)
        {
            NGDataFileInfo dataFileInfo = null;
            
            var resultsFile = this.ResultsFile;
            if (resultsFile != null)
            {
                dataFileInfo = resultsFile.DatafileInfo;
            }

            // A missing results file or missing data file info yields an empty list in the
            // requested modes rather than null.
            if (dataFileInfo != null)
            {
                var parameters = new ParameterInformationList(exportModes);

                // append the Template type.
                this.AppendParameter(parameters, Resources.Mode, 
                    this.GetTemplateType(dataFileInfo.TestInfo),
                    CalroVex.Common.DataExportSchema.InstrumentConfiguration.Mode);

                // append the Method name.
                this.AppendParameter(parameters, Resources.TestName, dataFileInfo.MethodName, CalroVex.Common.DataExportSchema.InstrumentConfiguration.MethodName);
                
                // append the Template name.
                this.AppendParameter(parameters, Resources.Test,
                    this.GetTemplateName(dataFileInfo.TestInfo),
                    CalroVex.Common.DataExportSchema.Procedure.Name);

                // Append segments.
                parameters.Add(ParameterInformation.CreateSection(Resources.Segments));
                // The segments form an export collection: a start marker for Procedure.Steps, then
                // one element-start marker and one string per segment, then the matching end
                // marker.
                parameters.Add(ParameterInformation.CreateCollectionStart(CalroVex.Common.DataExportSchema.Procedure.Steps));

                for (int i = 0, iCount = dataFileInfo.MethodSegments.Count; i < iCount; ++i)
                {
                    var segInfo = this.ResultsFile.DatafileInfo.GetMethodSegmentInfo(i);
                    var segParam = NGDataFileInfo.GetSegmentDisplayString(segInfo);

                    parameters.Add(ParameterInformation.CreateCollectionElementStart());
                    // Segment labels count from one, so index 0 is formatted into SegmentNumber as
                    // 1. These entries are tagged for PDF and UA modes only, whatever exportModes
                    // the caller passed.
                    parameters.Add(ParameterInformation.CreateString(segParam, 
                                                                     CalroVex.Common.DataExportSchema.ProcedureStep.Name,
                                                                     string.Format(Resources.SegmentNumber, i + 1),
                                                                     exportModes: ParameterInformationExportMode.PdfMode | ParameterInformationExportMode.UaMode));
                }

                parameters.Add(ParameterInformation.CreateCollectionEnd(CalroVex.Common.DataExportSchema.Procedure.Steps));

                return parameters;
            }

            return new ParameterInformationList(exportModes);
        }

        public IParametersChange GetProcedureMonitor()
        {
            return null;
        }

        #region Template Info Helper Functions

        /// <summary>
        /// Reads the test info's "_InstrumentMode" value by name. Null test info gives an empty
        /// string, while a value that is not a string gives null through the as cast.
        /// </summary>
        public string GetTemplateType(object testInfo)
        {
            if (testInfo == null)
                return string.Empty;

            string templateType = iiAccessor.GetObjectProperty("_InstrumentMode", testInfo) as string;
            return templateType;
        }

        /// <summary>
        /// This uses the same lookup as GetTemplateType but reads "_TestType"; its result becomes
        /// the Procedure.Name entry.
        /// </summary>
        public string GetTemplateName(object testInfo)
        {
            if (testInfo == null)
                return string.Empty;

            string templateName = iiAccessor.GetObjectProperty("_TestType", testInfo) as string;
            return templateName;
        }

        #endregion

        #endregion IExperimentTokensHelper Implementation

        /// <summary>
        /// Appends the named parameter, with the int32 value and schema. If a name
        /// is given it becomes the centrlize parameter key.
        /// </summary>
        protected void AppendParameter(IParameterInformationList parameters, string name, int value, Immutable2.IField<int> dataExportSchemaField)
        {
            // The display text uses the current culture, unlike the double overload, whose callers
            // pass invariant text.
            parameters.Add(
               ParameterInformation.CreateInt32(value,
                    dataExportSchemaField,
                    name, value.ToString(CultureInfo.CurrentCulture)));
        }

        /// <summary>
        /// The localized Yes or No text is displayed, while the raw bool is what gets exported.
        /// </summary>
        protected void AppendParameter(IParameterInformationList parameters, string name, bool value, Immutable2.IField<bool> dataExportSchemaField)
        {
            parameters.Add(
               ParameterInformation.CreateBool(value,
                    dataExportSchemaField,
                    name, value ? Resources.Yes : Resources.No));
        }

        /// <summary>
        /// Appends the named parameter, with string value and schema. If a name is given it becomes the centrlize parameter key.
        /// </summary>
        protected void AppendParameter(IParameterInformationList parameters, string name, string value, Immutable2.IField<string> dataExportSchemaField)
        {
            parameters.Add(ParameterInformation.CreateString(value, dataExportSchemaField, name));
        }

        /// <summary>
        /// Appends the named parameter, with value and created string. If a name is given it becomes the centrlize parameter key.
        /// </summary>
        protected void AppendParameter(IParameterInformationList parameters, string name, double value, string valueAsString, string units, Immutable2.IField<double> dataExportSchemaField)
        {
            // The display text joins the caller's preformatted value and the unit with a space, so
            // "12.5" and "mg" give "12.5 mg". The unit is also passed separately.
            parameters.Add(ParameterInformation.CreateDouble(value,
                        dataExportSchemaField,
                        name, string.Format("{0} {1}", valueAsString, units),
                        units: units));
        }
    }
}
