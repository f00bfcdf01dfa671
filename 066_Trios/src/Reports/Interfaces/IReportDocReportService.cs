/*
 * Internal report service for a report document holding several results documents. It can set
 * them, list views, pick one for loading, or find one by Guid.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace Trios.Reports.Interfaces
{
    internal interface IReportDocReportService : IDocumentReportService
    {
        void SetResultsDocuments(List<IResultsDoc> resultsDocs);

        List<IAppViewSettings> GetViews();

        IResultsDoc GetResultsDocForLoad();

        IResultsDoc FindResultsDoc(System.Guid id);
    }       
}
