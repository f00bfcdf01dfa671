/*
 * Assembles the printed and previewed report for an experiment tab from text produced by an
 * ExperimentTabDataExtractor. Print and PrintPreview build the full report in the order sample,
 * geometry, procedure and then run summary, while each Get...Text method returns a single section.
 * A section is written only when it has content: sample and geometry need visible scalars, and the
 * procedure needs a procedure object. The procedure section is read from the first step's form
 * when a procedure panel exists, and from the procedure's name and summary otherwise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Trios.Properties;
using CalroVex.Utils;

namespace Trios.DocTabs
{
    /// <summary>
    /// Builds the text sent to RalveNo. Lines starting with "#HEADER" or "#SUBHEADER" are
    /// markers placed in front of section titles. One StringBuilder is reused, so each public entry
    /// point clears it first.
    /// </summary>
    internal class ExperimentTabPrinting : IDisposable
    {
        /// <summary>
        /// Supplies every scalar list and value, and the objects whose names appear in headers.
        /// </summary>
        protected ExperimentTabDataExtractor Extractor { get; set; }

        private readonly StringBuilder _sbPrintText = new StringBuilder();
        private readonly RalveNo _talp = new RalveNo();

        /// <summary>
        /// When true, the geometry header uses the clamp title instead of the geometry title.
        /// </summary>
        private bool UsesClamps
        {
            get
            {
                var clamps = Extractor.ResultsDoc.Instrument as IInstrumentClamps;
                return clamps != null && clamps.UsesClamps;
            }
        }

        /// <summary>
        /// Procedure values get no name replacements by default; a subclass can override this to
        /// relabel them.
        /// </summary>
        protected virtual List<ScalarNameReplacement> ProcedureScalarNames
        {
            get { return new List<ScalarNameReplacement>(); }
        }

        public ExperimentTabPrinting(ExperimentTabDataExtractor extractor)
        {
            Extractor = extractor;
        }

        /// <summary>
        /// Appended after a blank line at the end of a full report, and only when non-empty.
        /// </summary>
        public string RunSummary { get; set; }

        /// <summary>
        /// Used only in the panel-based procedure header; the header built from the procedure
        /// object uses Procedure.Name.
        /// </summary>
        public string ProcedureName { get; set; }

        public void Print(bool showPrintDialog)
        {
            PrepPrint();

            _talp.PrintList(showPrintDialog, _sbPrintText.ToString());
        }

        public void PrintPreview()
        {
            PrepPrint();

            _talp.PrintPreview(_sbPrintText.ToString());
        }

        /// <summary>
        /// Returns the shared builder itself, so its contents change on the next call to any
        /// Get...Text, Print or PrintPreview.
        /// </summary>
        public StringBuilder GetSampleText()
        {
            _sbPrintText.Clear();

            PrepareSampleText(true);

            return _sbPrintText;
        }

        public StringBuilder GetGeometryText()
        {
            _sbPrintText.Clear();
            PrepareGeometryText();
            return _sbPrintText;
        }

        public StringBuilder GetProcedureText()
        {
            _sbPrintText.Clear();
            PrepareProcedureText();
            return _sbPrintText;
        }

        private void PrepPrint()
        {
            _sbPrintText.Clear();

            PrepareSampleText(false);
            PrepareGeometryText();
            PrepareProcedureText();

            if (!string.IsNullOrEmpty(RunSummary))
            {
                _sbPrintText.AppendLine(" ");
                _sbPrintText.AppendLine(RunSummary);
            }
        }

        /// <summary>
        /// A full report opens with the sample file name as its top header, while a standalone
        /// sample section uses the sample node title as a subheader. Nothing is written when no
        /// sample scalars are visible.
        /// </summary>
        private void PrepareSampleText(bool standalone)
        {
            var sampleScalarIds = Extractor.GetSampleScalarIds();

            if (sampleScalarIds.Count > 0)
            {
                AppendSampleHeader(standalone);

                _sbPrintText.Append(Extractor.ExtractSampleScalarValues(sampleScalarIds, new List<ScalarNameReplacement>()));
            }
        }

        private void AppendSampleHeader(bool standalone)
        {
            if (!standalone)
            {
                // For example, a sample file "run1.tri" gives the header text "run1".
                _sbPrintText.AppendLine($@"#HEADER{Path.GetFileNameWithoutExtension(Extractor.Sample.FileName)}");
            }
            else
            {
                _sbPrintText.AppendLine($@"#SUBHEADER{Resources.ExperimentPanelSampleNodeTitle}");
            }
        }

        private void PrepareGeometryText()
        {
            List<ScalarExtracted> geometryScalarIds = Extractor.GetGeometryScalarIds();

            if (geometryScalarIds.Count > 0)
            {
                AddGeometryHeader(_sbPrintText);

                var nameReplacements = new List<ScalarNameReplacement>();

                // Passing the replacements again means that a matching replacement's name
                // overrides the extracted label, because any match makes the display name win.
                if (Extractor.Geometry is IScalarsPrint scalarsPrint)
                {
                    nameReplacements = scalarsPrint.ScalarNameReplacements;
                }

                _sbPrintText.Append(Extractor.ExtractGeometryScalarValues(geometryScalarIds, nameReplacements));
            }
        }

        protected virtual void AddGeometryHeader(StringBuilder sbPrintText)
        {
            // The geometry name follows the title directly. Geometry is not null here, because a
            // null geometry yields no scalar IDs and this method is then never reached.
            sbPrintText.AppendLine($@"#SUBHEADER{(UsesClamps ? Resources.ExperimentPanelClampNodeTitle : Resources.ExperimentPanelGeometryNodeTitle)}{Extractor.Geometry.Name}");
        }

        private void PrepareProcedureText()
        {
            // With no procedure object, no procedure section is written.
            if (Extractor.Procedure != null)
            {
                if (Extractor.ProcedurePanel != null)
                {
                    PrepareProcedureTextFromPanel();
                }
                else
                {
                    PrepareProcedureTextFromProcedure();
                }
            }
        }

        private void PrepareProcedureTextFromProcedure()
        {
            var procName = string.IsNullOrEmpty(Extractor.Procedure.Name) ? string.Empty : $@" : {Extractor.Procedure.Name}";

            _sbPrintText.AppendLine($@"#SUBHEADER{Resources.ProcedureTabName}{procName}");

            if (Extractor.Procedure.Summary != null)
            {
                _sbPrintText.AppendLine(Extractor.Procedure.Summary);
            }
        }

        private void PrepareProcedureTextFromPanel()
        {
            // Only step 0 is printed, and its scalars are read from ProcedurePanel.
            var proc = Extractor.Procedure.GetStep(0);

            var procedureScalarIds = Extractor.GetProcedureScalarIds(proc);

            if (procedureScalarIds.Count > 0)
            {
                AddProcedureHeader();

                // Procedure values are looked up in the step's own pool only, with no second pool.
                _sbPrintText.Append(Extractor.ExtractScalarValues(procedureScalarIds, ((IHasScalars)proc).ScalarPool, null, ProcedureScalarNames));
            }
        }

        private void AddProcedureHeader()
        {
            var procName = string.IsNullOrEmpty(ProcedureName) ? "" : $@" : {ProcedureName}";

            _sbPrintText.AppendLine($@"#SUBHEADER{Resources.ProcedureTabName}{procName}");
        }


        /// <summary>
        /// Releases the RalveNo owned by this instance.
        /// </summary>
        public void Dispose()
        {
            if (_talp != null)
            {
                _talp.Dispose();
            }
        }
    }
}
