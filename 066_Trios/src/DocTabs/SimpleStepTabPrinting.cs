/*
 * Customizes the shared experiment-tab printing for one kind of tab: it supplies the scalar name
 * replacements to print with and writes the geometry sub-header line. Both read from the extractor
 * handed to the base class.
 */
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;

namespace Trios.DocTabs
{
    class SimpleStepTabPrinting : ExperimentTabPrinting
    {
        public SimpleStepTabPrinting(ExperimentTabDataExtractor extractor)
            : base(extractor)
        {

        }
        protected override List<CalroVex.Utils.ScalarNameReplacement> ProcedureScalarNames
        {
            get
            {
                var scalarNameList = new List<CalroVex.Utils.ScalarNameReplacement>();
                // Falls back to an empty list when there is no results document or its Results
                // object does not implement IScalarsPrint.
                if (Extractor.ResultsDoc != null)
                {
                    var resultAnalysis = Extractor.ResultsDoc.Results as CalroVex.Utils.IScalarsPrint;
                    if (resultAnalysis != null)
                    {
                        scalarNameList = resultAnalysis.ScalarNameReplacements;
                    }
                }
                return scalarNameList;
            }
        }

        protected override void AddGeometryHeader(StringBuilder sbPrintText)
        {
            // The marker, the title resource and the geometry name are joined with no separator
            // between them.
            sbPrintText.AppendLine(string.Format("{0}{1}{2}", "#SUBHEADER", Properties.Resources.ExperimentPanelClampNodeTitle, Extractor.Geometry.Name));
        }
    }
}
