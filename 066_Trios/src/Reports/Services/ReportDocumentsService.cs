/*
 * Keeps a registry of report services, one per results or report document, creating them on demand
 * and tearing them down when documents close or report views are removed. AddDocument reuses the
 * master entry found by FindDocument, otherwise builds a report-doc or results-doc service and
 * records it. Every removal goes through RemoveAndDispose, which disposes the entry, detaches its
 * ReportViewRemoved handler and drops it from the list. The DocumentClosed subscription is
 * attempted from the constructor and from each add, because the results manager may not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using Trios.Reports.Interfaces;
using Trios.Reports.Enums;
using Trios.Properties;

namespace Trios.Reports.Services
{
    internal class ReportDocumentsService : IReportDocumentsService
    {
        private IElementBuilder<ElementType> ElementBuilder { get; set; }
        private bool ResultsManagerInitialized { get; set; }
        /// <summary>
        /// Several entries can share a document: a master entry whose ReportDoc is null, plus
        /// entries linked to a report document through ReportDoc.
        /// </summary>
        private readonly List<IDocumentReportService> _resultsReports = new List<IDocumentReportService>();
        /// <summary>
        /// The main builder is required, but the multi-document builder may be null and is only
        /// exposed through ElementBuilderMultiDoc.
        /// </summary>
        public ReportDocumentsService(IElementBuilder<ElementType> elementBuilder, IElementBuilder<ElementType> elementBuilderMulti)
        {
            ElementBuilder = elementBuilder ?? throw new ArgumentNullException();
            ElementBuilderMultiDoc = elementBuilderMulti;
            MonitorDocumentsClosing();
        }

        #region IReportDocumentsService

        public IElementBuilder<ElementType> ElementBuilderMultiDoc { get; private set; }
        public IDocumentReportService AddDocument(IReport2<ElementType> report, IResultsDoc resultsDocument, Guid reportViewId)
        {
            IDocumentReportService reportService = FindDocument(resultsDocument);
            if (reportService == null)
            {
                // Retried here in case the results manager was still null when the constructor
                // ran.
                MonitorDocumentsClosing();
                IDocumentReportService entry;

                if (resultsDocument.IsReportDoc)
                {
                    // Report documents get this service passed in, while results documents get
                    // null and subscribe instead, so that removing their report view drops the
                    // entry.
                    entry = new ReportDocReportService(report, ElementBuilder, resultsDocument, this, reportViewId);
                }
                else
                {
                    entry = new ResultsDocReportService(report, ElementBuilder, resultsDocument, null, reportViewId);
                    (entry as IResultsDocReportService).ReportViewRemoved += ReportDocumentsService_ReportViewRemoved;
                }
                _resultsReports.Add(entry);
                return entry;
            }
            
            return reportService;
        }
        /// <summary>
        /// Null is ignored and duplicates are not checked, so the same service added twice is
        /// stored twice.
        /// </summary>
        public void AddDocumentService(IDocumentReportService documentService)
        {
            if (documentService != null)
            {
                MonitorDocumentsClosing();
                _resultsReports.Add(documentService);
            }
        }
        public void RemoveDocumentService(IDocumentReportService documentService)
        {
            if (documentService != null)
            {
                if (_resultsReports.Contains(documentService))
                {
                    RemoveAndDispose(documentService);
                }
            }
        }
        public IDocumentReportService FindDocument(IResultsDoc resultsDoc)
        {
            // Only entries with no ReportDoc count as the master entry for a document Id.
            return _resultsReports.FirstOrDefault(service => service.ResultsDoc.Id == resultsDoc.Id && service.ReportDoc == null);
        }
        /// <summary>
        /// For a report document this returns the master entry first, followed by entries whose
        /// ReportDoc has the same Id. If there is no master, the list is empty even when linked
        /// entries exist. For a results document it returns every entry with a matching ResultsDoc.
        /// </summary>
        public List<IDocumentReportService> FindDocuments(IResultsDoc resultsDoc)
        {
            var reports = new List<IDocumentReportService>();
            if (resultsDoc.IsReportDoc)
            {
                var masterReport = FindDocument(resultsDoc);
                if (masterReport != null)
                {
                    reports.Add(masterReport);
                    reports.AddRange(_resultsReports.Where(service => service.ReportDoc != null && service.ReportDoc.Id == resultsDoc.Id));
                }
            }
            else
            {
                reports.AddRange(_resultsReports.Where(service => service.ResultsDoc.Id == resultsDoc.Id));
            }
            return reports;
        }

        #endregion IReportDocumentsService

        #region Events
        /// <summary>
        /// The event argument is a report view Id. The first entry with that ReportViewId is
        /// removed, and nothing happens if none matches.
        /// </summary>
        private void ReportDocumentsService_ReportViewRemoved(object sender, Guid e)
        {
            RemoveDocumentService(e);
        }
        private IDocumentReportService FindDocumentService(Guid id)
        {
            var service = _resultsReports.FirstOrDefault(s => s.ReportViewId == id);
            return service;
        }
        private void RemoveDocumentService(Guid id)
        {
            var remove = FindDocumentService(id);
            if (remove == null)
                return;
            RemoveDocumentService(remove);
        }
        #endregion Events

        private void MonitorDocumentsClosing()
        {
            // The flag keeps the handler attached only once; without it each add would stack
            // another subscription.
            if (!ResultsManagerInitialized && EuphylliaAppWrap.Instance.ResultsManager != null)
            {
                EuphylliaAppWrap.Instance.ResultsManager.DocumentClosed += ResultsManager_DocumentClosed;
                ResultsManagerInitialized = true;
            }
        }
        private void ResultsManager_DocumentClosed(object sender, DocumentNameEventArgs e)
        {
            try
            {
                if (e.Document is IResultsDoc resultsDoc)
                {
                    // FindDocuments returns a separate list, so removing entries from
                    // _resultsReports inside the loop does not disturb the enumeration.
                    var findReports = FindDocuments(resultsDoc);
                    foreach (var report in findReports)
                    {
                        RemoveAndDispose(report);
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway through is only reported as an error notification, so any
                // entries not yet processed stay registered.
                CalroVex.Utils.MainAppNotify.NotifyNoDialog(
                    CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 
                    12626,
                    Resources.NotifyReportDocumentClosedFailed, e: ex);
            }
        }

        private void RemoveAndDispose(IDocumentReportService entry)
        {
            if (entry is IDisposable disposable)
            {
                disposable.Dispose();
            }
            // Detaching here stops a disposed entry from calling back into this registry later.
            if (entry is IResultsDocReportService)
            {
                (entry as IResultsDocReportService).ReportViewRemoved -= ReportDocumentsService_ReportViewRemoved;
            }
            _resultsReports.Remove(entry);
        }
    }
}
