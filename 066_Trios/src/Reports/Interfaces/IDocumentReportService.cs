/*
 * Internal contract for the report state tied to one results document: the results and report
 * documents, an element builder, the report and a current view id. It adds and removes report
 * views by Guid and adds tokens. It finds view monitors by settings or id, and finds view settings
 * by id, returning the owning results document as an out value.
 */
using System;

using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using Trios.Reports.Enums;
using Trios.ResultsLogView;

namespace Trios.Reports.Interfaces
{
   internal interface IDocumentReportService
   {
      IResultsDoc ResultsDoc { get; }
      IResultsDoc ReportDoc { get; }

      IElementBuilder<ElementType> ElementBuilder { get; }

      IReport2<ElementType> Report { get; }

      Guid ReportViewId { get; set; }

      IReportService AddReportView(Guid reportViewId, IReport2<ElementType> report);

      void RemoveReportView(Guid reportViewId);

      void AddTokens();
      
      IReportViewMonitor FindViewMonitor(IAppViewSettings view);

      IReportViewMonitor FindViewMonitor(Guid viewId);

      IAppViewSettings FindView(Guid viewId, out IResultsDoc resultsDoc);
   }    
}
