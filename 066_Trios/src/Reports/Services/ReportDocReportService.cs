using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using Trios.Reports.Classes.Settings;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Services;

/// <summary>
/// Report document service that gathers the results documents attached to a report and forwards
/// lookups and token building to their services.
/// </summary>
internal class ReportDocReportService : DocumentReportServiceBase, IReportDocReportService
{
    /// <summary>
    /// Gets the report document service container.
    /// </summary>
    private IReportDocumentsService ReportDocumentsService { get; set; }
    private readonly List<IResultsDocReportService> _resultsDocumentServices = [];

    /// <summary>
    /// Constructor.
    /// </summary>
    public ReportDocReportService(IReport2<ElementType> report, IElementBuilder<ElementType> elementBuilder, IResultsDoc resultsDocument,
        IReportDocumentsService reportDocumentsService, Guid reportViewId)
        : base(report, elementBuilder, resultsDocument, null, reportViewId)
    {
        ReportDocumentsService = reportDocumentsService;
        // This subscription to the application results manager holds the service alive until
        // Dispose removes it.
        EuphylliaAppWrap.Instance.ResultsManager.DocumentClosed += ResultsManager_DocumentClosed;
    }

    #region public methods

    /// <summary>
    /// Sets the results docs associated with this report.
    /// </summary>
    /// <param name="resultsDocs">The docs to set.</param>
    public void SetResultsDocuments(List<IResultsDoc> resultsDocs)
    {
        CheckParameter.ForNull(resultsDocs, "The resultsDocs cannot be null.");

        // Services for documents still present are reused; what is left in the old copy afterwards
        // is removed from the container.
        List<IResultsDocReportService> oldServices = new(_resultsDocumentServices);
        _resultsDocumentServices.Clear();
        foreach (IResultsDoc doc in resultsDocs)
        {
            // Experiment and report documents are skipped, so they never get a results service
            // here.
            if (!doc.IsExperimentDoc && !doc.IsReportDoc)
            {
                IResultsDocReportService service = null;
                foreach (IResultsDocReportService reportService in oldServices)
                {
                    if (reportService.ResultsDoc == doc)
                    {
                        service = reportService;
                        // Removing from the list under enumeration is allowed only because the
                        // loop breaks right after.
                        oldServices.Remove(reportService);
                        break;
                    }
                }
                if (service == null)
                {
                    // New services share this report and render with the multi-document builder,
                    // with this service's document as their report document.
                    service = new ResultsDocReportService(Report, ReportDocumentsService.ElementBuilderMultiDoc , doc, ResultsDoc, ReportViewId);
                    ReportDocumentsService.AddDocumentService(service);
                }
                _resultsDocumentServices.Add(service);
            }
        }

        // Dispose of any document services remaining in the old array because
        // they are being removed from this service.
        if (oldServices.Count > 0)
        {
            foreach (var doc in oldServices)
            {
                ReportDocumentsService.RemoveDocumentService(doc);
            }
        }

        // Adds the template tokens.
        AddTokensLocal();
    }

    /// <summary>
    /// Gets the <see cref="IResultsDoc"/> to use for loading across the set of results documents.
    /// </summary>
    /// <returns>The <see cref="IResultsDoc"/>.</returns>
    public IResultsDoc GetResultsDocForLoad()
    {
        if (_resultsDocumentServices != null && _resultsDocumentServices.Count > 0)
        {
            return _resultsDocumentServices[0].ResultsDoc;
        }
        return null;
    }

    /// <summary>
    /// Finds the <see cref="IResultsDoc"/> associated with the specified results id.
    /// </summary>
    /// <param name="id">The id of the results doc to find-</param>
    /// <returns>A <see cref="IResultsDoc"/> if found, null if not.</returns>
    public IResultsDoc FindResultsDoc(Guid id)
    {
        IResultsDoc doc = null;
        foreach (IResultsDocReportService service in _resultsDocumentServices)
        {
            if (service.Id == id)
            {
                doc = service.ResultsDoc;
                break;
            }
        }
        return doc;
    }

    #endregion public methods

    #region IResultsDocReportService

    /// <summary>
    /// Adds the tokens associated with the report specified.
    /// </summary>
    public override void AddTokens()
    {
        AddTokensLocal();
    }

    /// <summary>
    /// Adds the attached documents tokens.
    /// </summary>
    private void AddTokensLocal()
    {
        // The tree is cleared first so tokens from documents no longer attached do not stay
        // behind.
        Report.Tree.Nodes.Clear();

        foreach (IResultsDocReportService resultsDoc in _resultsDocumentServices)
        {
            resultsDoc.AddTokens();
        }
    }

    /// <summary>
    /// Creates the report view service for this document.
    /// </summary>
    /// <param name="reportViewId">The id of the report view.</param>
    /// <param name="report">The tokenized report.</param>
    /// <param name="name">The name of the report.</param>
    /// <returns>The newly created <see cref="IReportViewService"/>.</returns>
    protected override IReportViewService CreateReportViewService(Guid reportViewId, IReport2<ElementType> report, string name)
    {
        // The name argument is not used by this view type.
        return new ReportViewServiceMulti(this, reportViewId, report);
    }

    /// <summary>
    /// Finds the <see cref="IReportViewMonitor"/> for the <see cref="IAppViewSettings"/> specified.
    /// </summary>
    /// <param name="view">The <see cref="IAppViewSettings"/> to find.</param>
    /// <returns>The related <see cref="IReportViewMonitor"/>.  Will be null if not found.</returns>
    public override IReportViewMonitor FindViewMonitor(IAppViewSettings view)
    {
        // This document's own monitors are searched before those of each attached results
        // document, in list order.
        IReportViewMonitor monitor = base.FindViewMonitor(view);
        if (monitor == null)
        {
            foreach (IResultsDocReportService resultsDocService in _resultsDocumentServices)
            {
                monitor = resultsDocService.FindViewMonitor(view);
                if (monitor != null)
                {
                    break;
                }
            }
        }
        return monitor;
    }

    /// <summary>
    /// Finds the <see cref="IReportViewMonitor"/> for the view id specified.
    /// </summary>
    /// <param name="viewId">The id of the view to find.</param>
    /// <returns>The related <see cref="IReportViewMonitor"/>.  Will be null if not found.</returns>
    public override IReportViewMonitor FindViewMonitor(Guid viewId)
    {
        IReportViewMonitor monitor = base.FindViewMonitor(viewId);
        if (monitor == null)
        {
            foreach (IResultsDocReportService resultsDocService in _resultsDocumentServices)
            {
                monitor = resultsDocService.FindViewMonitor(viewId);
                if (monitor != null)
                {
                    break;
                }
            }
        }
        return monitor;
    }

    /// <summary>
    /// Finds a view from the id specified.
    /// </summary>
    /// <param name="viewId">The view id to retrieve.</param>
    /// <param name="resultsDoc">The <see cref="IResultsDoc"/> that contains the view.</param>
    /// <returns>A <see cref="IAppViewSettings"/> if found or null if not.</returns>
    public override IAppViewSettings FindView(Guid viewId, out IResultsDoc resultsDoc)
    {
        // If no attached document has the view, the out value is the last document searched, or
        // this document when none are attached.
        IAppViewSettings view = base.FindView(viewId, out resultsDoc);
        if (view == null)
        {
            foreach (IResultsDocReportService resultsDocService in _resultsDocumentServices)
            {
                view = resultsDocService.FindView(viewId, out resultsDoc);
                if (view != null)
                {
                    break;
                }
            }
        }
        return view;
    }

    #endregion IResultsDocReportService

    /// <summary>
    /// Gets the views associated with this document.
    /// </summary>
    /// <returns>The list of this docs views.</returns>
    public List<IAppViewSettings> GetViews()
    {
        return ResultsDoc.Views;
    }

    /// <summary>
    /// Disposes of the <see cref="ReportDocReportService"/>.
    /// </summary>
    public override void Dispose()
    {
        EuphylliaAppWrap.Instance.ResultsManager.DocumentClosed -= ResultsManager_DocumentClosed;
        // Walking backwards lets each entry be removed by index without skipping the next one.
        for (int i = _resultsDocumentServices.Count - 1; i >= 0; i--)
        {
            IResultsDocReportService docService = _resultsDocumentServices[i];
            _resultsDocumentServices.RemoveAt(i);
            ReportDocumentsService.RemoveDocumentService(docService);
        }
        base.Dispose();
    }

    private void ResultsManager_DocumentClosed(object sender, DocumentNameEventArgs e)
    {
        try
        {
            if (e.Document is IResultsDoc resultsDoc)
            {
                bool hasDocument = false;
                // Every service matching the closed document's id is removed, not just the first.
                for (int i = _resultsDocumentServices.Count - 1; i >=0; i--)
                {
                    IResultsDocReportService docService = _resultsDocumentServices[i];
                    if (docService.ResultsDoc.Id == resultsDoc.Id)
                    {
                        hasDocument = true;
                        _resultsDocumentServices.RemoveAt(i);
                        ReportDocumentsService.RemoveDocumentService(docService);
                    }
                }

                if (hasDocument)
                {
                    // Once we've destroyed this, now we need to remove the document from any view.
                    foreach (IAppViewSettings view in ResultsDoc.Views) // if a report view, only clear list of result docs
                    {
                        if (view is ReportViewSettings reportView)
                        {
                            reportView.RemoveResultsDocuments(new List<IResultsDoc>() { resultsDoc });
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The resource text takes the exception message as its first format argument.
            string message = String.Format(Properties.Resources.NotifyReportDocumentClosedFailed, ex.Message);
            MainAppNotify.NotifyNoDialog(NotificationLevel.UnhandledException, 12626, message, ex);
        }
    }
}
