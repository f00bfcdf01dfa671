/*
 * Internal report service for one results document. It removes entries or analyses by a long id,
 * lists views, holds the document's Guid, and raises ReportViewRemoved.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace Trios.Reports.Interfaces
{
    internal interface IResultsDocReportService : IDocumentReportService
    {              
      void Remove(long id);

      void RemoveAnalysis(long id);

      List<IAppViewSettings> GetViews();

      Guid Id { get; set; } // id of the ResultsDoc

      event EventHandler<Guid> ReportViewRemoved; // passes ID of view
    }   
}
