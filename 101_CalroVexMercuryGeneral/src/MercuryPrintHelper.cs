using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using CalroVex.ThermalResources.Properties;

using CalroVex.Utils;

using CalroVex.MercuryCommonTestService;

using CalroVex.MercuryCommonUnitsService;

using Immutable2;

using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.ThermalCommon;
using CalroVex.Common.DataExportSchema;
using CalroVex.Thermal.Mercury.MercuryCommonContainer;

namespace CalroVex.Mercury.General
{
    public abstract class MercuryPrintHelper : IPrintSampleText, IDisposable
    {
        private readonly StringBuilder _sbPrintText = new StringBuilder();
        protected ITest CurrentTest;
        protected IUnitsService UnitsService;       
        protected IAppDoc AppDoc;
        protected abstract string RetrieveSampleText();
        protected abstract IParameterInformationList RetrieveSampleParameters(ParameterInformationExportMode exportModes);
        public MercuryPrintHelper(IAppDoc appDoc)
        {
            AppDoc = appDoc;
            // This assumes AppDoc is an IResultsDoc whose instrument is a
            // TriosMercuryCommonInstrument. Any other instrument makes the cast yield null, and
            // reading the units service then throws.
            TriosMercuryCommonInstrument instrumentCommonTrios = ((IResultsDoc)AppDoc).Instrument as TriosMercuryCommonInstrument;
            UnitsService = instrumentCommonTrios.TheUnitsService;
        }

        /// <summary>
        /// Prints the sample and procedure sections of the report.   The print dialog will be shown if requested.
        /// </summary>
        /// <param name="showPrintDialog"></param>
        public void PrintTest(bool showPrintDialog)
        {
            using (var printer = new RalveNo())
            {
                // The test is refetched first so the printed text reflects the results file that
                // is open now, not an earlier one.
                GetCurrentTest();
                // PrepPrint only builds text when CurrentTest is set, so both print and preview
                // refresh it first.
                PrepPrint();
                printer.PrintList(showPrintDialog, _sbPrintText.ToString());
            }
        }
        /// <summary>
        /// Preview the sample and procedure sections of the report.  
        /// </summary>
        public void PreviewTest()
        {
            using (var printer = new RalveNo())
            {
                GetCurrentTest();
                PrepPrint();
                printer.PrintPreview(_sbPrintText.ToString());
            }
        }

        /// <summary>
        /// Fetches the test object of the current results file
        /// </summary>
        /// <returns></returns>
        public bool GetCurrentTest()
        {
            bool successful = false;
            CurrentTest = null;
            if (AppDoc != null && AppDoc is IResults)
            {
                ResultsFileMercury rf = ((IResults)AppDoc).Results as ResultsFileMercury;
                if (rf != null)
                {
                    CurrentTest = rf.TestObject;
                    // Returns false and leaves CurrentTest null when the document holds no Mercury
                    // results file or the file has no test object.
                    successful = (CurrentTest != null);
                }                
            }
            return successful;
        }

        /// <summary>
        /// Launch the printer setup dialog box
        /// </summary>
        public void TestPageSetup()
        {
            using (var printer = new RalveNo())
            {
                printer.PageSetup();
            }
        }

        /// <summary>
        /// Retrieves the sample text (may include test type, sample name, and sample size).  If no sample section, the return will be an empty string.
        /// </summary>
        /// <returns></returns>
        public string GetSampleText()
        {
            GetCurrentTest();
            return RetrieveSampleText();
        }

        /// <summary>
        /// Retrieves the sample parameters.  
        /// </summary>
        /// <param name="exportModes"></param>
        public IParameterInformationList GetSampleParameters(ParameterInformationExportMode exportModes)
        {
            GetCurrentTest();
            return RetrieveSampleParameters(exportModes);
        }

        /// <summary>
        /// Retrieves the procedure parameters
        /// </summary>
        /// <param name="exportModes"></param>
        /// <returns></returns>
        public IParameterInformationList GetProcedureParameters(IResultsFileMercury resultsFile, ParameterInformationExportMode exportModes)
        {
            GetCurrentTest();
            return RetrieveProcedureParameters(resultsFile, exportModes);
        }

        /// <summary>
        /// Prepares all text sections of the ClassTest
        /// </summary>
        void PrepPrint()
        {

            // The builder is reused between prints, so it is cleared before each print or preview.
            _sbPrintText.Clear();

            if (CurrentTest != null)
            {
                //Prepare sample section
                PrepareSampleText();

                PrepareProcedureText();
            }


        }

        protected SampleThermal GetSample()
        {

            //cast the AppDoc as an results object
            if (AppDoc != null)
            {
                IResults rr = AppDoc as IResults;

                if (rr != null && rr.Results != null && rr.Results.Sample != null)
                {
                    return rr.Results.Sample as SampleThermal;
                }
            }

            return null;
        }

        #region set up the functions to be used by the Class tests
        /// <summary>
        /// Returns the results file object
        /// </summary>
        protected ResultsFileMercury mercuryResultFile
        {
            get
            {
                IResults rr = AppDoc as IResults;
                if (rr != null)
                {
                    if (rr.Results is ResultsFileMercury)
                    {
                        return rr.Results as ResultsFileMercury;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// appends a parameter with an int value type passed in
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected void AppendParameter(IParameterInformationList parameters, string name, int value, IField<int> dataExportSchemaField)
        {
            parameters.Add(ParameterInformation.CreateInt32(value, dataExportSchemaField, name, value.ToString(CultureInfo.CurrentCulture)));
        }


        /// <summary>
        /// appends a parameter with an boolean value type passed in
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected void AppendParameter(IParameterInformationList parameters, string name, bool value, IField<bool> dataExportSchemaField)
        {
            // Bool values are exported with localized Yes/No display text alongside the raw value.
            parameters.Add(ParameterInformation.CreateBool(value, dataExportSchemaField, name, (bool)value ? Resources.Yes : Resources.No));
        }

        /// <summary>
        /// appends a parameter with a boolean value type passed in
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected void AppendParameter(IParameterInformationList parameters, string name, bool value, IField<bool> dataExportSchemaField, ParameterInformationExportMode exportModes)
        {
            parameters.Add(ParameterInformation.CreateBool(value, dataExportSchemaField, name, (bool)value ? Resources.Yes : Resources.No, exportModes: exportModes));
        }


        /// <summary>
        /// appends a parameter with a string value type passed in
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected void AppendParameter(IParameterInformationList parameters, string name, string value, IField<string> dataExportSchemaField)
        {
            parameters.Add(ParameterInformation.CreateString(value, dataExportSchemaField, name));
        }

        /// <summary>
        /// appends a parameter with a double value type passed in
        /// </summary>
        /// <param name="parameters"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        protected void AppendParameter(IParameterInformationList parameters, string name, double value, string units, IField<double> dataExportSchemaField)
        {
            // The display text uses the default double format and the current culture, followed by
            // a space and the units.
            parameters.Add(ParameterInformation.CreateDouble(value, dataExportSchemaField, name, string.Format("{0} {1}", value.ToString(), units), units: units));
        }

        /// <summary>
        /// Appends a double parameter whose displayed text is the given formatted value followed by the units.
        /// </summary>
        protected void AppendParameter(IParameterInformationList parameters, string name, double value, string valueAsString, string units, IField<double> dataExportSchemaField)
        {
            parameters.Add(ParameterInformation.CreateDouble(value, dataExportSchemaField, name, string.Format("{0} {1}", valueAsString, units), units: units));
        }

        /// <summary>
        /// Appends a double parameter whose displayed text is the given formatted value, without units.
        /// </summary>
        protected void AppendParameterWithoutUnitsInStringValue(IParameterInformationList parameters, string name, double value, string valueAsString, string units, IField<double> dataExportSchemaField)
        {
            parameters.Add(ParameterInformation.CreateDouble(value, dataExportSchemaField, name, valueAsString, units: units));
        }

        protected bool TryGetSampleWeight(out double sampleWeight, out string formattedSampleWeight)
        {
            if (AppDoc != null)
            {
                IResults rr = AppDoc as IResults;

                if (rr != null)
                {
                    var mrf = rr.Results as ResultsFileMercury;
                    if (mrf != null)
                    {
                        // A direct cast is used here, so a sample that is not a SampleThermal
                        // throws rather than returning false.
                        SampleThermal sample = (SampleThermal)mrf.Sample;
                        // SampleSize is held in kilograms; multiplying by 1,000,000 gives
                        // milligrams. For example, 0.0000125 kg becomes 12.5 mg and is shown as
                        // "12.500" with three decimals in the current culture.
                        sampleWeight = sample.SampleSize * 1000000;  //convert kg to mg
                        formattedSampleWeight = sampleWeight.ToString("N3", CultureInfo.CurrentCulture);
                        return true;
                    }
                }
            }
            // The out values must be assigned on every path; callers should check the return
            // value, not test for zero weight.
            sampleWeight = 0;
            formattedSampleWeight = null;
            return false;
        }
        #endregion

        #region Procedure functions
        /// <summary>
        /// Prepare procedure text for printing
        /// </summary>
        void PrepareProcedureText()
        {
            if (CurrentTest != null)
            {
                // The "#SUBHEADER" prefix marks the line for the list printer. The procedure name
                // is added after " : " only when it is not empty.
                _sbPrintText.AppendLine(string.Format("{0}{1}{2}", "#SUBHEADER", Resources.Procedure, string.IsNullOrEmpty(CurrentTest.ProcedureName) ? "" : " : " + CurrentTest.ProcedureName));
                _sbPrintText.AppendLine(string.Format("{0} : {1}", Resources.TestType, CurrentTest.TestTypeName));
                for (int i = 0; i < CurrentTest.Procedure.Segments.Count; i++)
                {
                    // Segments are printed one per line as "n.<tab>text", numbered from 1.
                    _sbPrintText.AppendLine(string.Format("{0}.\t{1}", i + 1, CurrentTest.Procedure.Segments[i].AsString));
                }
            }
        }

        protected virtual IParameterInformationList RetrieveProcedureParameters(IResultsFileMercury resultsFile, ParameterInformationExportMode exportModes)
        {
            // The list carries the requested export modes. When there is no current test, it is
            // returned empty.
            var parameters = new ParameterInformationList(exportModes);

            if (CurrentTest != null)
            {
                parameters.Add(ParameterInformation.CreateString(CurrentTest.TestTypeName, null, name: Resources.TestType));
                parameters.Add(ParameterInformation.CreateString(CurrentTest.ProcedureName, Procedure.Name, name: Resources.TestName));

                parameters.Add(ParameterInformation.CreateSection(Resources.Segments));

                //procedure steps
                parameters.Add(ParameterInformation.CreateCollectionStart(Procedure.Steps));
                var segments = CurrentTest.Procedure.Segments;
                for (int ind = 0, cnt = segments.Count; ind < cnt; ind++)
                {
                    // Each segment opens a collection element; the name and id added next belong
                    // to that element until the next one starts.
                    parameters.Add(ParameterInformation.CreateCollectionElementStart());

                    ISegment segment = segments[ind];
                    // Segment numbers are one-based in the output, so the first segment is
                    // numbered 1, matching the printed procedure text.
                    parameters.Add(ParameterInformation.CreateString(segment.AsString, ProcedureStep.Name, string.Format(Resources.SegmentNumber, ind + 1)));

                    // The step id is written only for HTML keys and templates, so ordinary exports
                    // list each segment by its text alone.
                    parameters.Add(ParameterInformation.CreateGuid(resultsFile.GetSourceStepIdFromSegment(segment.InstrumentItemSegment), ProcedureStep.Id, exportModes: ParameterInformationExportMode.HtmlKeysAndTemplateOnly));
                }

                // This end marker must match the start marker for Procedure.Steps, including when
                // there are no segments and the collection is empty.
                parameters.Add(ParameterInformation.CreateCollectionEnd(Procedure.Steps));

                //advanced 
                var advancedParameters = RetrieveAdvancedProcedureParameters(exportModes);
                // The Advanced section heading is added only when a derived class returns at least
                // one advanced parameter, so empty sections never appear.
                if (advancedParameters.Count > 0)
                {
                    parameters.Add(ParameterInformation.CreateSection(Resources.Advanced));
                    parameters.AddRange(advancedParameters);
                }
            }

            return parameters;
        }

        /// <summary>
        /// Derived classes override this to add instrument-specific advanced settings; the base
        /// returns an empty list, so no Advanced section is added.
        /// </summary>
        protected virtual IParameterInformationList RetrieveAdvancedProcedureParameters(ParameterInformationExportMode exportModes)
        {
            return new ParameterInformationList(exportModes);
        }

        #endregion

        #region Sample functions
        void PrepareSampleText()
        {
            if (CurrentTest != null)
            {
                // The "#HEADER" prefix marks the top-level heading line. The sample name is
                // appended only when it is present.
                _sbPrintText.AppendLine(string.Format("{0}{1}{2}", "#HEADER", Resources.Sample, string.IsNullOrEmpty(CurrentTest.SampleName) ? "" : " : " + CurrentTest.SampleName));
                // The derived class supplies the sample body; it may be an empty string, which
                // still adds a blank line.
                _sbPrintText.AppendLine(RetrieveSampleText());
            }
        }
        #endregion
        #region IDisposable
        public void Dispose()
        {
            // Dispose only releases the document reference. Other members that read AppDoc find it
            // null after this.
            this.AppDoc = null;
        }
        #endregion
    }
}
