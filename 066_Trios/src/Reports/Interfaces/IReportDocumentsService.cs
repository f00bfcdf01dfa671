/*
 * Internal registry of per-document report services. It adds a document with its report and view
 * id and returns the service, adds or removes a service directly, finds a document's service, and
 * exposes a multi-document element builder.
 */
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Reports.Enums;

namespace Trios.Reports.Interfaces
{
    internal interface IReportDocumentsService
    {
        IDocumentReportService AddDocument(IReport2<ElementType> report,
                                           IResultsDoc resultsDocument,
                                           System.Guid reportViewId);

        void AddDocumentService(IDocumentReportService documentService);

        void RemoveDocumentService(IDocumentReportService documentService);

        IDocumentReportService FindDocument(IResultsDoc resultsDocument);

        IElementBuilder<ElementType>ElementBuilderMultiDoc {get;}
    }
}
