/*
 * Builds lines of LIMS export text from a section's text and the export parameters.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface ILimsExportTextSource
    {
        IEnumerable<string> BuildLimsExportText(string sectionText, ResultsDocLimsExportParameters parameters);
    }
}
