using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;
using Trios.Reports.Classes.Monitors;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;

namespace Trios.Reports.Services;

/// <summary>
/// Links one results document to its report tree, the report views open on it and the monitors
/// watching its views.
/// </summary>
internal abstract class DocumentReportServiceBase : IDocumentReportService
{
    public int ThisObjectIndex { get; set; }

    private static int ObjectCount { get; set; }

    protected ReportViewMonitorList ViewMonitors { get; private set; }

    /// <summary>
    /// Gets the <see cref="ReportViewService"/>s associated with this document.
    /// </summary>
    protected List<IReportViewService> ReportViews => _reportViews;
    private readonly List<IReportViewService> _reportViews = [];

    #region constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    protected DocumentReportServiceBase(IReport2<ElementType> report, IElementBuilder<ElementType> elementBuilder,
        IResultsDoc resultsDocument, IResultsDoc reportDocument, Guid reportViewId)
    {
        // The index is taken from a static counter that is not locked, so two services built on
        // different threads at once could share an index.
        int count = ObjectCount;
        ObjectCount = count + 1;
        ThisObjectIndex = count;
        // The parameter name is not passed, so the exception does not say which argument was null.
        Report = report ?? throw new ArgumentNullException();
        ElementBuilder = elementBuilder ?? throw new ArgumentNullException();
        ViewMonitors = new ReportViewMonitorList();
        ViewMonitors.ViewTitleChanged += ViewMonitors_ViewTitleChanged;
        ResultsDoc = resultsDocument;
        // A null report document means the results document is the report itself.
        ReportDoc = reportDocument ?? resultsDocument;
        ReportViewId = reportViewId;
    }

    #endregion constructors

    #region properties

    private IResultsDoc _resultsDoc;

    /// <summary>
    /// Gets the <see cref="IResultsDoc"/> associated with this report.
    /// </summary>
    public IResultsDoc ResultsDoc
    {
        get => _resultsDoc;
        // The tree is cleared and events moved before the field changes, so the tree never holds
        // tokens from the old document and the old document no longer raises events here.
        protected set
        {
            Report.Tree.Nodes.Clear();   // Clear the tree when the doc is switched.
            DisconnectDocumentEvents();
            _resultsDoc = value;
            ConnectDocumentEvents();
        }
    }

    /// <summary>
    /// Gets the <see cref="IResultsDoc"/> that represents the loaded report.
    /// </summary>
    public IResultsDoc ReportDoc { get; private set; }

    /// <summary>
    /// Gets the <see cref="IElementBuilder&lt;ElementType&gt;"/> instance used to render this report.
    /// </summary>
    public IElementBuilder<ElementType> ElementBuilder { get; private set; }

    /// <summary>
    /// Gets the <see cref="IReport2&lt;ElementType&gt;"/> instance used to share the rendering of this report.
    /// </summary>
    public IReport2<ElementType> Report { get; }

    /// <summary>
    /// Gets or sets the report view id for this report.
    /// </summary>
    public Guid ReportViewId { get; set; }

    /// <summary>
    /// Adds the tokens associated with the report specified.
    /// </summary>
    public abstract void AddTokens();

    #endregion properties

    /// <summary>
    /// Adds the <see cref="IReportViewService"/> specified
    /// </summary>
    /// <param name="reportViewId">The id of the report to add.</param>
    /// <param name="report">The <see cref="IReport2&lt;ElementType&gt;"/> representing the report to add.</param>
    /// <returns>The new or existing <see cref="IReportViewService"/>.</returns>
    public virtual IReportService AddReportView(Guid reportViewId, IReport2<ElementType> report)
    {
        IReportViewService reportService = FindReportView(reportViewId);
        if (reportService == null)
        {
            // Path.GetFileName returns the last path segment; for "C:\data\run1.tri" the name is
            // "run1.tri".
            string name = Path.GetFileName(ResultsDoc.FileName);
            reportService = CreateReportViewService(reportViewId, report, name);
            AddReportView(reportService);
        }
        return reportService;
    }

    protected abstract IReportViewService CreateReportViewService(Guid reportViewId, IReport2<ElementType> report, string name);

    /// <summary>
    /// Removes the document view identified by the id specified.
    /// </summary>
    /// <param name="reportViewId">The view id to remove.</param>
    public void RemoveReportView(Guid reportViewId)
    {
        IReportViewService reportView = FindReportView(reportViewId);
        if (reportView != null)
        {
            // The view leaves the list before it is told and disposed, so nothing that runs during
            // disposal finds it again.
            _reportViews.Remove(reportView);
            reportView.ViewRemoved(reportViewId);
            reportView.Dispose();
        }
    }

    /// <summary>
    /// Adds the specified <see cref="ReportViewService"/> to this document.
    /// </summary>
    /// <param name="service">The service to add.</param>
    protected void AddReportView(IReportViewService service)
    {
        _reportViews.Add(service);
    }

    /// <summary>
    /// Finds the <see cref="IReportViewMonitor"/> for the <see cref="IAppViewSettings"/> specified.
    /// </summary>
    /// <param name="view">The <see cref="IAppViewSettings"/> to find.</param>
    /// <returns>The related <see cref="IReportViewMonitor"/>.  Will be null if not found.</returns>
    public virtual IReportViewMonitor FindViewMonitor(IAppViewSettings view)
    {
        return ViewMonitors.FindViewMonitor(view);
    }

    /// <summary>
    /// Finds the <see cref="IReportViewMonitor"/> for the view id specified.
    /// </summary>
    /// <param name="viewId">The id of the view to find.</param>
    /// <returns>The related <see cref="IReportViewMonitor"/>.  Will be null if not found.</returns>
    public virtual IReportViewMonitor FindViewMonitor(Guid viewId)
    {
        return ViewMonitors.FindViewMonitor(viewId);
    }

    /// <summary>
    /// Finds a view from the id specified.
    /// </summary>
    /// <param name="viewId">The view id to retrieve.</param>
    /// <param name="resultsDoc">The <see cref="IResultsDoc"/> that contains the view.</param>
    /// <returns>A <see cref="IAppViewSettings"/> if found or null if not.</returns>
    public virtual IAppViewSettings FindView(Guid viewId, out IResultsDoc resultsDoc)
    {
        // The out value is set even when no view matches, so callers get this service's document
        // either way.
        resultsDoc = ResultsDoc;
        IAppViewSettings foundView = ResultsDoc.Views
            .Select(view => new { view, id = view.Id })
            .Where(a => a.id == viewId)
            .Select(a => a.view)
            .FirstOrDefault();
        if (foundView == null)
        {
            // Hidden views are searched only after the visible ones, so a visible view wins when
            // both share an id.
            foundView = ResultsDoc.HiddenViews
                .Select(view => new { view, id = view.Id })
                .Where(a => a.id == viewId)
                .Select(a => a.view)
                .FirstOrDefault();
        }

        return foundView;
    }

    /// <summary>
    /// Disposes of the <see cref="DocumentReportServiceBase"/>.
    /// </summary>
    public virtual void Dispose()
    {
        // The monitor event is removed before the monitors are disposed, so disposal cannot raise
        // a title change into this service.
        DisconnectDocumentEvents();
        ViewMonitors.ViewTitleChanged -= ViewMonitors_ViewTitleChanged;
        ViewMonitors.Dispose();
    }

    #region private methods

    /// <summary>
    /// Connects the document events.
    /// </summary>
    private void ConnectDocumentEvents()
    {
        if (ResultsDoc != null && ResultsDoc.Events != null)
        {
            ResultsDoc.Events.OnChanged += Doc_DocumentChanged;
        }
    }

    /// <summary>
    /// Disconnects the document events.
    /// </summary>
    private void DisconnectDocumentEvents()
    {
        // Make sure we clean up ourselves.
        if (ResultsDoc != null && ResultsDoc.Events != null)
        {
            ResultsDoc.Events.OnChanged -= Doc_DocumentChanged;
        }
    }

    /// <summary>
    /// Handles the document changed event.
    /// </summary>
    protected virtual void Doc_DocumentChanged(object sender, MultipleEventArgs e)
    {
        try
        {
            // A batch may hold many events; each rename event rewrites the same node with the
            // document's current display name.
            foreach (var singleEventArgs in e)
            {
                ResultsDocNameChangedEventArgs argsName = singleEventArgs as ResultsDocNameChangedEventArgs;
                if (argsName == null)
                    continue;
                ReplaceElementText(ResultsDoc.Id, ResultsDoc.DisplayFileName());
            }
        }
        catch (Exception ex)
        {
            // Failures are reported without a dialog so a failed rename does not stop other
            // listeners on the document event.
            MainAppNotify.NotifyNoDialog(NotificationLevel.UnhandledException, 12625, Properties.Resources.NotifyReportFileNameUpdateFailed, ex);
        }
    }

    /// <summary>
    /// Replaces the text of the first node with the id specified with the new text.
    /// </summary>
    /// <param name="guid">The id to replace.</param>
    /// <param name="newText">The text to replace with.</param>
    private void ReplaceElementText(Guid guid, string newText)
    {
        if (Report == null || Report.Tree == null || Report.Tree.Nodes == null)
            return;

        var nodes = Report.Tree.Nodes.Find(guid);
        if (nodes == null) return;
        if (nodes.Count <= 0) return;
        // Only the first node found is changed; other nodes with the same id keep their old text.
        Report.Tree.Nodes.ReplaceText(nodes[0].Id, newText);
    }

    /// <summary>
    /// Finds the view associated with the specified <paramref name="reportViewId"/>.
    /// </summary>
    /// <param name="reportViewId">The id of the report to find.</param>
    /// <returns>The associated <see cref="IReportViewService"/> or null if not found.</returns>
    private IReportViewService FindReportView(Guid reportViewId)
    {
        return ReportViews.FirstOrDefault(item => item.ViewId == reportViewId);
    }

    /// <summary>
    /// Removes the view from the ReportServices associated with the view id.
    /// </summary>
    /// <param name="viewId">The view id to remove.</param>
    protected void RemoveView(Guid viewId)
    {
        // Every report view is told, since any of them may show the removed view.
        foreach (IReportViewService reportView in ReportViews)
        {
            reportView.ViewRemoved(viewId);
        }
    }

    /// <summary>
    /// Removes the view monitor with the view id specified.
    /// </summary>
    /// <param name="view">The view to remove.</param>
    protected void RemoveViewMonitor(IAppViewSettings view)
    {
        if (FindViewMonitor(view) is ReportViewMonitor monitor)
        {
            ViewMonitors.RemoveViewMonitor(monitor);
        }
    }

    private void ViewMonitors_ViewTitleChanged(object sender, ViewTitleChangedEventArgs e)
    {
        try
        {
            // The node is found by the view id and its text becomes the physical view's current
            // title.
            ReplaceElementText(e.ViewId, e.View.PhysicalView.Title);
        }
        catch (Exception ex)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.UnhandledException, 12624, Properties.Resources.NotifyReportTitleUpdateFailed, ex);
        }
    }

    #endregion private methods

    /// <summary>
    /// Returns a new list with the same export modes, each entry showing or hiding its token by the
    /// rules below; the source list is not changed.
    /// </summary>
    public static IParameterInformationList AdjustFullParameterList(IParameterInformationList srcList)
    {

        var dstList = new ParameterInformationList(srcList.ExportModes);
        var showSectionHeader = true;

        foreach (var pInfo in srcList)
        {
            var isHeader = pInfo.IsSectionHeader;
            var resourceId = pInfo.ResourceId;
            var id = pInfo.Id;
            var hasValue = id != Guid.Empty;
            // Only section headers and entries with both an id and a resource id are filtered;
            // every other entry is always shown.
            if (isHeader || (hasValue && !string.IsNullOrWhiteSpace(resourceId)))
            {
                bool isVisible;
                if (isHeader)
                {
                    // A header with an empty id hides itself and every filtered entry after it
                    // until the next header.
                    showSectionHeader = hasValue;
                    isVisible = showSectionHeader;
                }
                else
                {
                    // Resource ids holding "log", "list" or "signal" are hidden; "cellserial" is
                    // hidden unless it is part of "cellserialnumber", so "CellSerialNumber" shows
                    // and "CellSerialIndex" does not.
                    isVisible = showSectionHeader &&
                                hasValue &&
                                resourceId.IndexOf("log", StringComparison.OrdinalIgnoreCase) == -1 &&
                                resourceId.IndexOf("list", StringComparison.OrdinalIgnoreCase) == -1 &&
                                resourceId.IndexOf("signal", StringComparison.OrdinalIgnoreCase) == -1 &&
                               (resourceId.IndexOf("cellserial", StringComparison.OrdinalIgnoreCase) == -1 ||
                                    resourceId.IndexOf("cellserialnumber", StringComparison.OrdinalIgnoreCase) != -1);
                }

                // Only the include-token-to-graph flag is set; every other argument is left empty
                // so that field keeps its value.
                dstList.Add(pInfo.UpdateWith(
                    new OptionalArgument<string>()
                    , new OptionalArgument<string>()
                    , id: new OptionalArgument<Guid>()
                    , resourceId: new OptionalArgument<string>()
                    , isSection: new OptionalArgument<bool>()
                    , isVisible: isVisible
                    , key: new OptionalArgument<string>()
                    , units: new OptionalArgument<string>()
                    , dataExportField: new OptionalArgument<IField>()
                    , exportModes: new OptionalArgument<ParameterInformationExportMode>()
                    , valueStorageType: new OptionalArgument<ValueStorageType>()
                    , sampleIndex: new OptionalArgument<int?>()
                    , rawValue: new OptionalArgument<object>()
                ));
            }
            else
            {
                dstList.Add(pInfo.UpdateWith(
                    new OptionalArgument<string>()
                    , new OptionalArgument<string>()
                    , id: new OptionalArgument<Guid>()
                    , resourceId: new OptionalArgument<string>()
                    , isSection: new OptionalArgument<bool>()
                    , isVisible: true
                    , key: new OptionalArgument<string>()
                    , units: new OptionalArgument<string>()
                    , dataExportField: new OptionalArgument<IField>()
                    , exportModes: new OptionalArgument<ParameterInformationExportMode>()
                    , valueStorageType: new OptionalArgument<ValueStorageType>()
                    , sampleIndex: new OptionalArgument<int?>()
                    , rawValue: new OptionalArgument<object>()
                ));
            }
        }

        return dstList;
    }
}
