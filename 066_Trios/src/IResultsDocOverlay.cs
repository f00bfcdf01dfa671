/*
 * Declares a contract for returning a list of foreign results documents.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios
{
    public interface IResultsDocOverlay
    {
        List<IResultsDoc> GetForeignResultsDocs();
    }
}
