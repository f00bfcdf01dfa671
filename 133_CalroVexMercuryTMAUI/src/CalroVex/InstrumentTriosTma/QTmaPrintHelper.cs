/*
 * Builds a plain-text summary of a results file's sample and passes it to a RalveNo printer for
 * page setup, printing or preview. The constructor keeps the results file only when the document
 * exposes results that are an IResultsFile, and all text building reads that file, so it depends
 * on the constructor having found one. Print and preview each clear the shared buffer and then
 * fill it with a header line and a block of sample details. GetSampleText returns the same detail
 * block directly, without the header or the buffer.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using System;
using System.Text;

namespace CalroVex.InstrumentTriosTma
{
    public class QTmaPrintHelper : IPrintSampleText
    {
        #region Fields & consts

        /// <summary>
        /// Set only in the constructor, and only when the document's results are an IResultsFile;
        /// both text-building methods read its Sample and Name.
        /// </summary>
        private IResultsFile _file;

        /// <summary>
        /// Reused for every print and preview; PrepPrint clears it before rebuilding.
        /// </summary>
        private readonly StringBuilder _sbPrintText = new StringBuilder();

        #endregion Fields & consts

        #region Constructor

        public QTmaPrintHelper(IAppDoc appDoc)
        {
            if (appDoc is IResults appDocExperiment)
            {
                if (appDocExperiment.Results is IResultsFile resultsFile)
                {
                    _file = resultsFile;
                }
            }
        }

        #endregion Constructor

        #region IPrintSampleText Members

        public void TestPageSetup()
        {
            using (RalveNo printer = new RalveNo())
            {
                printer.PageSetup();
            }
        }

        public void PrintTest(bool showPrintDialog)
        {
            using (RalveNo printer = new RalveNo())
            {
                PrepPrint();
                printer.PrintList(showPrintDialog, _sbPrintText.ToString());
            }
        }

        public void PreviewTest()
        {
            using (RalveNo printer = new RalveNo())
            {
                PrepPrint();
                printer.PrintPreview(_sbPrintText.ToString());
            }
        }

        private void PrepPrint()
        {
            // Clearing first stops text from an earlier print or preview from being printed again.
            _sbPrintText.Clear();

            PrepareSampleText();
            PrepareProcedureText();
        }

        /// <summary>
        /// Writes the "#HEADER" marker followed by the localized Sample label, and adds " : name"
        /// only when the sample name is non-empty. For example, a name of "A1" gives the marker,
        /// the label, then " : A1". The detail block follows on the next line.
        /// </summary>
        private void PrepareSampleText()
        {
            // sample
            _sbPrintText.AppendLine(String.Format(
                "{0}{1}{2}",
                "#HEADER",
                Resources.Sample,
                string.IsNullOrEmpty(_file.Sample.Name) ? "" : " : " + _file.Sample.Name));

            _sbPrintText.AppendLine(RetrieveSampleText());
        }

        private void PrepareProcedureText()
        {
        }

        /// <summary>
        /// Produces four "label : value" lines: operator, project, notes and the results file's
        /// name. Each line ends in a newline, so the AppendLine in PrepareSampleText leaves a blank
        /// line after the block.
        /// </summary>
        private string RetrieveSampleText()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Format("{0} : {1}", Resources.Operator, _file.Sample.Operator));
            sb.AppendLine(string.Format("{0} : {1}", Resources.project, _file.Sample.Project));
            sb.AppendLine(string.Format("{0} : {1}", Resources.Notes, _file.Sample.Notes));
            sb.AppendLine(string.Format("{0} : {1}", Resources.FilePath, _file.Name));

            return sb.ToString();
        }

        public string GetSampleText()
        {
            return RetrieveSampleText();
        }

        #endregion IPrintSampleText Members
    }
}
