/*
 * Links a report document's element tree to the views of a results document. Selecting a tree node
 * resolves that node and its ancestors to a view and a results document, builds a matching adapter
 * (graph, spreadsheet, parameters, experiment, results log or analysis), and hands it to the
 * report document's creator to insert a block. Reopening a saved report goes through LoadBlocks:
 * it first activates the views its definitions need, then gives each definition a fresh adapter as
 * its Source before creating it, and leaves table-list blocks until every other block exists. View
 * and monitor lookups go through the owning IDocumentReportService. Three fixed view ids (results
 * log, parameters, experiment) have no settings object, so ViewInformation.View is null for them
 * and dispatch falls back to the id. Several paths briefly switch the active view to force a view
 * to initialize, then restore the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Trios.DocTabs;
using Trios.Properties;
using Trios.Reports.Classes.Adapters;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Spreadsheet;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace Trios.Reports.Services
{
    // Services for a ReportView; these assume a resultsDoc service(s)
    internal class ReportViewService : IDisposable, IReportViewService, IReportService
    {
#pragma warning disable SA1115 
        /// <summary>
        /// The single export mode that every insertion and load path here passes on, and the mode
        /// given to each ParameterInformationList built in this class.
        /// </summary>
        private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.Select;
#pragma warning restore SA1115 
        /// <summary>
        /// Notification code used for every load-time failure of a table, field or table-list
        /// section, always reported without a dialog.
        /// </summary>
        private const ushort MalformedReportDataErrorCode = 12658;
        /// <summary>
        /// Notification code used when a graph block is skipped because its view is unavailable, or
        /// when its image cannot be created.
        /// </summary>
        private const ushort ReportGraphErrorCode = 12627;

        /// <summary>
        /// Read through the service on every access rather than stored, so it always reflects the
        /// results document the owning service currently exposes.
        /// </summary>
        public IResultsDoc ResultsDoc
        {
            get
            {
                return ResultsDocService.ResultsDoc;
            }
        }
        /// <summary>
        /// Set by the constructor and cleared by Dispose; only CheckForUpdatesRequired and
        /// ViewRemoved check it for null before use.
        /// </summary>
        IReport2<ElementType> Report { get; set; }

        IDocumentReportService ResultsDocService { get; set; }

        /// <summary>
        /// Validates the service, the report and the report's document, then subscribes to the
        /// tree's selection, context-menu and remove events, so from here on user interaction with
        /// the tree drives Insert and Remove.
        /// </summary>
        public ReportViewService(IDocumentReportService resultsDocService, Guid reportViewId, IReport2<ElementType> report)
        {
            CheckParameter.ForNull(resultsDocService, "The results doc service must not be null");
            CheckParameter.ForNull(report, "The reportDoc must not be null");
            CheckParameter.ForNull(report.Document, "The reportDoc must not be null");
            
            ResultsDocService = resultsDocService;
            ViewId            = reportViewId;
            Report            = report;

            Report.Tree.OnSelected             += Tree_OnSelected;
            Report.Tree.OnContextMenuRequested += Tree_OnContextMenuRequested;
            Report.Tree.OnRemoveRequested      += Tree_OnRemoveRequested;
        }

        /// <summary>
        /// Any selected node is passed to Insert, which itself ignores file nodes and nodes it
        /// cannot resolve to a view.
        /// </summary>
        void Tree_OnSelected(object sender, INodeDefinition<ElementType> e)
        {
            if (e == null) return;

            Insert(e.Id);
        }

        /// <summary>
        /// Only file nodes are removed; remove requests for any other element type are ignored.
        /// </summary>
        void Tree_OnRemoveRequested(object sender, INodeDefinition<ElementType> e)
        {
            if (e == null) return;

            if (e.ElementType == ElementType.File)
            {
                Remove(e.Id);
            }
        }

        /// <summary>
        /// Allows the context menu only for file nodes, the one element type Tree_OnRemoveRequested
        /// acts on.
        /// </summary>
        void Tree_OnContextMenuRequested(object sender, IRequest<INodeDefinition<ElementType>> e)
        {
            if (e == null) return;

            e.AllowRequest = e.Object.ElementType == ElementType.File;
        }

        /// <summary>
        /// Raised by Remove with the Guid of the tree node that was just removed.
        /// </summary>
        public event GuidRemoved OnViewReleased;

        /// <summary>
        /// Resolves the tree id into view information plus the chain of node types, where ids[0] is
        /// the selected node itself. Nothing is inserted when the node cannot be resolved, when the
        /// chain is empty, or when the selected node is a file node. View types not handled by
        /// either branch below insert nothing.
        /// </summary>
        public void Insert(long id)
        {
            List<TypeAndId> ids;
            var viewInformation = GetViewInformationForElement(id, out ids);
            if (viewInformation != null && ids.Count > 0 &&
                ids[0].Type != ElementType.File)
            {
                // A null View means the id is one of the fixed view ids, which have no settings
                // object, so the choice is made on ViewId instead of a view type.
                if (viewInformation.View == null)
                {
                    if (viewInformation.ViewId == ResultsDocReportService.ResultsLogViewId)
                    {
                        CreateTableFromAdapter(new ResultsLogAdapter(viewInformation, -1, -1));
                    }
                    else if (viewInformation.ViewId == ResultsDocReportService.ParametersViewId)
                    {
                        InsertParametersItem(viewInformation, id, ids[0].Type, ExportMode);
                    }
                    else if (viewInformation.ViewId == ResultsDocReportService.ExperimentViewId)
                    {
                        InsertExperimentItem(id, ids, viewInformation, ExportMode);
                    }
                }
                else
                {
                    switch (viewInformation.View.Type)
                    {
                        case (int)AppViewType.Graph:
                            InsertGraphItem(id, ids, viewInformation);
                            break;
                        case (int)AppViewType.Sheet:
                            InsertSpreadsheetItem(viewInformation);
                            break;
                        case (int)AppViewType.ProcedureVisual:
                            // A procedure visual view is served by the fixed results log of the
                            // same results document: a field node inserts one log entry, and any
                            // other node inserts the whole log table.
                            viewInformation = GetFixedViewInformation(ResultsDocReportService.ResultsLogViewId, viewInformation.ResultsDoc);
                            if (ids[0].Type == ElementType.Field)
                            {
                                InsertResultsLogItem(viewInformation, id, ElementType.ResultsLog);
                            }
                            else
                            {
                                CreateTableFromAdapter(new ResultsLogAdapter(viewInformation, -1, -1));
                            }
                            break;
                        case (int)AppViewType.Parameters: // fixed view
                            // Parameters views are switched to the fixed parameters view
                            // information, so they follow the same insertion code as the null-View
                            // case above.
                            viewInformation = GetFixedViewInformation(ResultsDocReportService.ParametersViewId, viewInformation.ResultsDoc);
                            InsertParametersItem(viewInformation, id, ids[0].Type, ExportMode);
                            break;
                    }
                }
            }
        }

        protected void Remove(long id)
        {
            // The node is looked up before removal because its Guid is still needed once the node
            // has left the tree.
            var node = Report.Tree.Nodes.Find(id);
            var guid = node.Guid;

            Report.Tree.Nodes.Remove(id);

            OnViewReleased(guid);
        }

        /// <summary>
        /// Maps an application view to the tree node that represents it. Graph, sheet, parameters
        /// and procedure visual views are found by their own Id, while the three other listed types
        /// all map to the single fixed experiment view id. Any other type leaves Guid.Empty and the
        /// method returns without inserting.
        /// </summary>
        public void AddItemForView(IAppViewSettings view, IWin32Window parentWindow)
        {
            var viewId = Guid.Empty;
            switch (view.Type)
            {
                case (int)AppViewType.Graph:
                case (int)AppViewType.Sheet:
                case (int)AppViewType.Parameters:
                case (int)AppViewType.ProcedureVisual:
                    viewId = view.Id;
                    break;
                case (int)AppViewType.TriosAga:
                case (int)AppViewType.Mdta:
                case (int)AppViewType.VideoCapture:
                    viewId = ResultsDocReportService.ExperimentViewId;
                    break;
            }

            if (viewId == Guid.Empty) return;

            var matches = Report.Tree.Nodes.Find(viewId);
            if (matches == null || matches.Count <= 0) return;
            // Only the first node matching the Guid is inserted, and only through Insert, so the
            // same view-type rules apply as for a user selection.
            var node = matches[0];
            Insert(node.Id);

            // Clearing the undo stack afterwards means this programmatic insertion, and anything
            // before it, cannot be undone from the report.
            Report.Document.UndoStack.Clear();
        }

        /// <summary>
        /// The reportViewId given to the constructor; it is never changed afterwards.
        /// </summary>
        public Guid ViewId { get; private set; }

        public void CheckForUpdatesRequired()
        {
            if (Report == null) return;
            if (Report.Document == null) return;

            // Runs the report document's idle handler once; after Dispose has cleared Report this
            // quietly does nothing.
            Report.Document.IdleHandler.Operate();
        }

        public void ViewRemoved(Guid viewId)
        {
            if (Report == null) return;
            if (Report.Document == null) return;

            // Passes the view's Guid to the report document's remover; a no-op after Dispose.
            Report.Document.Remover.Remove(viewId);
        }

        /// <summary>
        /// The given definitions may each contain one or more <see cref="IBlockDefinition{TElementType}"/>
        /// elements. Each should be paired with an app-specific model and get assigned as its source;
        /// then the report document is asked to create the Infragistics
        /// elements representing the block and insert them into the view's layout.
        /// If the associated <see cref="IAppViewSettings"/> of a block has not been opened, the
        /// view will be opened as part of the Load operation (similar to what the user would
        /// experience by double-clicking on it).
        /// </summary>
        public void LoadBlocks(IBlockDefinitions<ElementType> definitions, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            // Views are activated before any adapter is built, so graph and analysis views are
            // initialized by the time their adapters read from them.
            ActivateViews(definitions);
            
            // table list blocks are loaded after all other blocks
            var tableListBlocks = new List<ITableListBlock<ElementType>>();

            for (var i = 0; i < definitions.Count; i++)
            {
                // Each definition is loaded inside its own try, so one malformed block is reported
                // with its position i and skipped while the later blocks still load.
                try
                {
                    var blockDefinition = definitions[i];
                    var viewId = blockDefinition.ViewId;
                    IAppViewSettings viewSettings;
                    var viewMonitor = FindViewMonitor(viewId, out viewSettings);
                    // The virtual GetResultsDocForLoad hook decides which results document every
                    // block is loaded against; if it returns null, the block is silently skipped.
                    var resultsDoc = GetResultsDocForLoad();
                    if (resultsDoc != null)
                    {
                        // Settings found through FindViewMonitor take precedence. For the fixed
                        // view ids, or a view that cannot be found, that lookup yields null, so
                        // the definition's stored ViewSettings is used if it is an
                        // IAppViewSettings.
                        var viewInformation = new ViewInformation(viewSettings ?? blockDefinition.ViewSettings as IAppViewSettings, viewId, viewMonitor, resultsDoc);

                        // The first interface the definition satisfies, tested in this order,
                        // decides how it is loaded; a definition matching none of them is skipped
                        // without notice.
                        var graphBlock = blockDefinition as IGraphBlock<ElementType>;
                        if (graphBlock != null)
                        {
                            LoadGraphDefinition(graphBlock, viewInformation, originalModelIds, newModelIds);
                        }
                        else if (blockDefinition as IBlock<ElementType> is IBlock<ElementType> tableBlock)
                        {
                            var subIndex = LoadTableDefinition(tableBlock, viewInformation, ExportMode);
                        }
                        else if (blockDefinition as IFieldBlock<ElementType> is IFieldBlock<ElementType> fieldBlock)
                        {
                            LoadFieldDefinition(fieldBlock, viewInformation, ExportMode);
                        }
                        else if (blockDefinition as ITableListBlock<ElementType> is ITableListBlock<ElementType> tableListBlock)
                        {
                            // Table-list blocks are only collected here and created in the second
                            // pass below.
                            tableListBlocks.Add(tableListBlock);
                        }
                    }
                }
                catch (System.Data.RowNotInTableException ex)
                {
                    // Inconsistent row data gets its own message; every other exception falls to
                    // the generic handler below, with the same code and no dialog.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, MalformedReportDataErrorCode,
                        string.Format("Report data for block {0} was inconsistent; that section was skipped.", i), ex);
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, MalformedReportDataErrorCode,
                        string.Format("A report section could not be loaded (block {0}).", i), ex);
                }
            }

            // Second pass, run once all other blocks exist. Unlike the first pass, a table-list
            // block is skipped when no view monitor is found, and its view information uses only
            // the looked-up settings, never the definition's stored ones.
            foreach (var tableListBlock in tableListBlocks)
            {
                try
                {
                    var viewId = tableListBlock.ViewId;
                    IAppViewSettings viewSettings;
                    var viewMonitor = FindViewMonitor(viewId, out viewSettings);
                    var resultsDoc = GetResultsDocForLoad();
                    if (viewMonitor != null && resultsDoc != null)
                    {
                        var viewInformation = new ViewInformation(viewSettings, viewId, viewMonitor, resultsDoc);
                        LoadTableListDefinition(tableListBlock, viewInformation);
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, MalformedReportDataErrorCode,
                        "A table list section could not be loaded; the report may be incomplete.", ex);
                }
            }
        }

        /// <summary>
        /// Given a series of block definitions (from which each block's view id can be retrieved) activates the view of
        /// every definition that can be loaded, then restores the originally active view.
        /// </summary>
        /// <returns>True if one of the definitions sources could be activated; false if none were loadable.</returns>
        public bool ActivateViews(IBlockDefinitions<ElementType> definitions)
        {
            // Walks the definitions from last to first. Graph definitions always count as
            // loadable. Table definitions count only on graph views for Analysis or
            // AnalysisSummary elements, and field definitions only for Analysis elements. A
            // definition whose view cannot be found is skipped.
            var someViewWasActivated = false;
            var activeView = ResultsDoc.ActiveView;

            for (var i = definitions.Count - 1; i >= 0; i--)
            {
                var blockDefinition = definitions[i];
                IResultsDoc viewResultsDoc;
                var viewSettings = FindView(blockDefinition.ViewId, out viewResultsDoc);
                if (viewSettings != null)
                {
                    var loadable = false;
                    if (blockDefinition is IGraphBlockDefinition<ElementType> _)
                    {
                        loadable = true; // graph definitions are always loadable
                    }
                    else if (blockDefinition is ITableBlockDefinition<ElementType> tableDefinition)
                    {
                        loadable = DoActivateTableDefinitionView(tableDefinition, viewSettings);
                    }
                    else if (blockDefinition is IFieldBlockDefinition<ElementType> fieldDefinition)
                    {
                        loadable = DoActivateFieldDefinitionView(fieldDefinition, viewSettings);
                    }

                    if (loadable)
                    {
                        // Activation passes false so the prior view is not put back after each
                        // activation; instead it is restored once at the end, which avoids
                        // switching back and forth for every definition.
                        ActivateViewIfRequired(viewSettings, viewResultsDoc, false);
                        someViewWasActivated = true;
                    }
                }
            }

            // If any view was activated, restore the originally active view
            if (someViewWasActivated)
            {
                ResultsDoc.ActiveView = activeView;
            }

            return someViewWasActivated;
        }

        /// <summary>
        /// Creates a <see cref="TwinGraphAdapter{TElementType, TGraphControl}"/> that encapsulates the main preview graph control and its associated stored
        /// settings; then asks the report document to create the graph block.
        /// </summary>
        /// <param name="definition">The definition from a binary stream.</param>
        /// <param name="viewInformation">A wrapper around the view and its <see cref="IReportViewMonitor"/>.</param>
        /// <param name="originalModelIds">The list of saved model GUIDs from the binary stream.</param>
        /// <param name="newModelIds">Just like <paramref name="originalModelIds"/>, except that these are the GUIDs
        /// that have been assigned to each deserialized graph. Both lists must contain the same number of elements in matching order.</param>
        private void LoadGraphDefinition(IGraphBlock<ElementType> definition, ViewInformation viewInformation,
            List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            // A null view returns without notice. The view is activated first so that its physical
            // view can exist before it is checked.
            if (viewInformation == null || viewInformation.View == null) return;
            ActivateViewIfRequired(viewInformation.View, viewInformation.ResultsDoc);

            if (!viewInformation.View.HasPhysicalView || viewInformation.View.PhysicalView == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    ReportGraphErrorCode,
                    "A report graph was skipped because the view is not available or not initialized.");
                return;
            }

            try
            {
                // The true flag, the saved ObjectPositions and both model id lists separate this
                // load-time adapter from the one InsertGraph builds with false and nulls.
                var adapter = new TwinGraphAdapter<ElementType, PreviewGraphControl>(Report.Utility, viewInformation, true, definition.ObjectPositions, originalModelIds, newModelIds);
                // The adapter is assigned as the definition's Source before Create is called, the
                // same order every load path in this class follows.
                definition.Source = adapter;
                Report.Document.Creator.Create(definition);
            }
            catch(Exception e)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    ReportGraphErrorCode,
                    "Could not create report graph image.", e);
            }
        }

        private void LoadTableListDefinition(ITableListBlock<ElementType> definition, ViewInformation viewInformation)
        {
            // right now only graph analysis are eligible for this treatment
            if (definition.ElementType != ElementType.AnalysisSummary) return;

            // give it a model and create it
            definition.Source = new GraphAnalysisSummaryAdapter(viewInformation, false);
            Report.Document.Creator.Create(definition);
        }

        /// <summary>
        /// Most common type of load: create a table using the actual report document's API.
        /// It may throw an exception if one or more aspects of the load cannot happen; such
        /// should be trapped by the caller.
        /// </summary>
        /// <param name="definition">The definition loaded from a stream (found in the fully-loaded TriosReport)</param>
        /// <param name="viewInformation">The view and monitor that created these tables</param>
        /// <param name="exportModes">How the user prefers parameters units</param>
        /// <returns>Always -1.</returns>
        private int LoadTableDefinition(IBlock<ElementType> definition, ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            // Never changed below, so the method always returns -1.
            var tableCount = -1;
            var tableAdapters = new List<ITableAdapter<ElementType>>();
            // For fixed views the adapter is chosen by ViewId. The experiment view can yield
            // several adapters, and each one becomes a separate block created from the same
            // definition.
            if (viewInformation.View == null)
            {
                if (viewInformation.ViewId == ResultsDocReportService.ResultsLogViewId)
                {
                    tableAdapters.Add(new ResultsLogAdapter(viewInformation, -1, -1));
                }
                else if (viewInformation.ViewId == ResultsDocReportService.ParametersViewId)
                {
                    tableAdapters.Add(GetParametersTableAdapter(definition, viewInformation, exportModes));
                }
                else if (viewInformation.ViewId == ResultsDocReportService.ExperimentViewId)
                {
                    tableAdapters = GetExperimentAdapter(definition, viewInformation, exportModes);
                }
            }
            else
            {
                // On real views, a graph view yields an analysis table adapter, and a failure to
                // build it is only a warning that leaves the list empty. A sheet view yields a
                // spreadsheet adapter, and any other view type yields none.
                switch (viewInformation.View.Type)
                {
                    case (int)AppViewType.Graph:
                        try
                        {
                            tableAdapters.Add(GetGraphTableAdapter(viewInformation, definition));
                        }
                        catch (Exception ex)
                        {
                            MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, MalformedReportDataErrorCode, Resources.NotifyReportAnalysisModelMissingDetail, ex);
                        }

                        break;
                    case (int)AppViewType.Sheet:
                        tableAdapters.Add(GetSpreadsheetAdapter(definition, viewInformation));
                        break;
                }
            }

            // The view is activated only when there is something to create. Each adapter in turn
            // becomes the definition's Source and is created, and a failure on one adapter is
            // reported without stopping the others.
            if (tableAdapters.Count > 0)
            {
                ActivateViewIfRequired(viewInformation.View, viewInformation.ResultsDoc);
                foreach (var tableAdapter in tableAdapters)
                {
                    try
                    {
                        definition.Source = tableAdapter;
                        Report.Document.Creator.Create(definition);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, MalformedReportDataErrorCode, 
                            "A table block could not be fully loaded.", ex);
                    }
                }
            }

            return tableCount;
        }

        private ITableAdapter<ElementType> GetSpreadsheetAdapter(IBlock<ElementType> definition, ViewInformation viewInformation)
        {
            // Null view information, view or results document throws from CheckParameter before
            // any zone lookup; GetZone can also throw when the settings are not spreadsheet
            // settings.
            CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
            CheckParameter.ForNull(viewInformation.View, "Caller passed bad argument. The view must not be null");
            CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");

            var startRow = definition.StartRow;
            var endRow = definition.EndRow;

            // If no rows were available in the original, assume ALL text points should be inserted in the report
            var zone = GetZone(viewInformation);
            // A missing zone or an empty matrix gives -1 for both rows, whatever rows were stored
            // with the definition.
            if (zone == null || zone.Matrix.PointCount == 0)
            {
                startRow = -1;
                endRow = -1;
            }
            else
            {
                // Ensure the values are in bounds
                if (startRow >= 0)
                {
                    if (startRow < zone.Matrix.PointCount)
                    {
                        if (endRow >= 0)
                        {
                            if (endRow >= zone.Matrix.PointCount)
                            {
                                endRow = zone.Matrix.PointCount - 1;
                            }
                        }
                    }
                }
            }

            // The adapter is built from the definition's stored ViewSettings, not from
            // viewInformation.View, which was used only to find the zone.
            return new SpreadsheetAdapter(definition.ViewSettings as IAppViewSettings, viewInformation.ResultsDoc, startRow, endRow);
        }

        private static IResultsZone GetZone(ViewInformation viewInformation)
        {
            // Throws InvalidCastException when the view is not spreadsheet settings or its data
            // settings are of another type. The zone is looked up by the data settings' ZoneId and
            // may come back null.
            var spreadsheetSettings = viewInformation.View as SpreadsheetViewSettings;
            if (spreadsheetSettings == null) throw new InvalidCastException("Cannot cast IAppViewSettings to SpreadsheetViewSettings");
            var dataSettings = spreadsheetSettings.DataSettings as SpreadsheetDataSettings;
            if (dataSettings == null) throw new InvalidCastException("Cannot cast DataSettings to SpreadsheetDataSettings");
            var zone = viewInformation.ResultsDoc.Results.GetZone(dataSettings.ZoneId);
            return zone;
        }

        private List<ITableAdapter<ElementType>> GetExperimentAdapter(IBlock<ElementType> definition, ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {// fixed view
            var tableAdapters = new List<ITableAdapter<ElementType>>();
            // Section definitions pick their branch from ParentElementType and use OptionalIndex
            // as the section index. Whole Sample, Geometry or Procedure definitions get a full
            // table adapter. In both cases an adapter is added only when the results expose that
            // branch's parameters, otherwise the list stays empty.
            if (definition.ElementType == ElementType.Section)
            {
                if (definition.ParentElementType == ElementType.Sample)
                {
                    var sampleParameters = GetSampleParameters(viewInformation.ResultsDoc);
                    if (sampleParameters != null)
                    {
                        IParameterInformationList visibleParameters;
                        var description = GetParametersForSection(sampleParameters.GetSampleParameters(exportModes), definition.OptionalIndex, out visibleParameters);
                        tableAdapters.Add(new SampleSectionAdapter(viewInformation, definition.OptionalIndex, description));
                    }
                }
                else if (definition.ParentElementType == ElementType.Geometry)
                {
                    var geometryParameters = GetGeometryParameters(viewInformation.ResultsDoc);
                    if (geometryParameters != null)
                    {
                        IParameterInformationList visibleParameters;
                        var description = GetParametersForSection(geometryParameters.GetGeometryParameters(exportModes), definition.OptionalIndex, out visibleParameters);
                        tableAdapters.Add(new GeometrySectionAdapter(viewInformation, definition.OptionalIndex, description));
                    }
                }
                else if (definition.ParentElementType == ElementType.Procedure)
                {
                    var procedureParameters = GetProcedureParameters(viewInformation.ResultsDoc);
                    if (procedureParameters != null)
                    {
                        IParameterInformationList visibleParameters;
                        var description = GetParametersForSection(procedureParameters.GetProcedureParameters(exportModes), definition.OptionalIndex, out visibleParameters);
                        tableAdapters.Add(new ProcedureSectionAdapter(viewInformation, definition.OptionalIndex, description));
                    }
                }
            }
            else if (definition.ElementType == ElementType.Sample)
            {
                var sampleParameters = GetSampleParameters(viewInformation.ResultsDoc);
                if (sampleParameters != null)
                {
                    tableAdapters.Add(new SampleTableAdapter(viewInformation));
                }
            }
            else if (definition.ElementType == ElementType.Geometry)
            {
                var geometryParameters = GetGeometryParameters(viewInformation.ResultsDoc);
                if (geometryParameters != null)
                {
                    tableAdapters.Add(new GeometryTableAdapter(viewInformation));
                }
            }
            else if (definition.ElementType == ElementType.Procedure)
            {
                var procedureParameters = GetProcedureParameters(viewInformation.ResultsDoc);
                if (procedureParameters != null)
                {
                    tableAdapters.Add(new ProcedureTableAdapter(viewInformation));
                }
            }
            else
            {
                // Any element type not matched above gets an ExperimentAdapter for that type.
                tableAdapters = new ExperimentAdapter(viewInformation, definition.ElementType);
            }

            return tableAdapters;
        }

        private IExperimentSampleParameters GetSampleParameters(IResultsDoc resultsDoc)
        {
            // Returns null both when the results do not implement the interface and when HasSample
            // is false, so callers test a single value.
            var sampleParameters = resultsDoc.Results as IExperimentSampleParameters;
            if (sampleParameters != null)
            {
                if (sampleParameters.HasSample)
                {
                    return sampleParameters;
                }
            }

            return null;
        }

        private IExperimentGeometryParameters GetGeometryParameters(IResultsDoc resultsDoc)
        {
            // Same double test as GetSampleParameters, using HasGeometry.
            var geometryParameters = resultsDoc.Results as IExperimentGeometryParameters;
            if (geometryParameters != null)
            {
                if (geometryParameters.HasGeometry)
                {
                    return geometryParameters;
                }
            }

            return null;
        }

        private IExperimentProcedureParameters GetProcedureParameters(IResultsDoc resultsDoc)
        {
            // Same double test as GetSampleParameters, using HasProcedure.
            var procedureParameters = resultsDoc.Results as IExperimentProcedureParameters;
            if (procedureParameters != null)
            {
                if (procedureParameters.HasProcedure)
                {
                    return procedureParameters;
                }
            }

            return null;
        }

        private bool DoActivateTableDefinitionView(ITableBlockDefinition<ElementType> definition, IAppViewSettings view)
        {
            var result = false;
            // Only graph views qualify, and then only for Analysis or AnalysisSummary elements. A
            // null view or any other view type gives false, and ActivateViews then leaves that
            // view alone.
            if (view != null)
            {
#pragma warning disable CS0618 
                switch (view.Type)
                {
                    case (int)AppViewType.Graph:
                        result = definition.ElementType == ElementType.Analysis || definition.ElementType == ElementType.AnalysisSummary;
                        break;
                }
#pragma warning restore CS0618 
            }

            return result;
        }

        /// <summary>
        /// Most common type of load: create a field using the actual report document's API.
        /// It may throw an exception if one or more aspects of the load cannot happen; such
        /// should be trapped by the caller.
        /// </summary>
        /// <param name="definition">The definition loaded from a stream (found in the fully-loaded TriosReport)</param>
        /// <param name="viewInformation">The view and monitor that created these fields</param>
        /// <param name="exportModes">How the user prefers parameters units</param>
        private void LoadFieldDefinition(IFieldBlock<ElementType> definition, ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            IFieldAdapter<ElementType> fieldAdapter = null;
            // Without a real view, the adapter is chosen by element type: parameters, one of the
            // three experiment branches, or the results log. With a real view, only Analysis
            // fields get an adapter. When no adapter results, nothing is created and nothing is
            // reported.
            if (viewInformation == null || viewInformation.View == null)
            {
                if (definition.ElementType == ElementType.Parameters)
                {
                    fieldAdapter = GetParametersFieldAdapter(definition, viewInformation, exportModes);
                }
                else if (definition.ElementType == ElementType.Sample ||
                         definition.ElementType == ElementType.Geometry ||
                         definition.ElementType == ElementType.Procedure)
                {
                    fieldAdapter = GetExperimentFieldAdapter(definition, viewInformation);
                }
                else if (definition.ElementType == ElementType.ResultsLog)
                {
                    fieldAdapter = new ResultsLogFieldAdapter(viewInformation, Trios.Properties.Resources.ElectronicSignatures, Guid.Empty, definition.ValueIndex,
                        definition.ValueId);
                }
            }
            else
            {
                switch (definition.ElementType)
                {
                    case ElementType.Analysis:
                        fieldAdapter = GetAnalysisFieldAdapter(definition, viewInformation);
                        break;
                }
            }

            // The view is activated only when view information exists. Otherwise the field is
            // still created, just without activation.
            if (fieldAdapter != null && viewInformation != null)
            {
                ActivateViewIfRequired(viewInformation.View, viewInformation.ResultsDoc);
                definition.Source = fieldAdapter;
                Report.Document.Creator.Create(definition);
            }
            else if (fieldAdapter != null)
            {
                definition.Source = fieldAdapter;
                Report.Document.Creator.Create(definition);
            }
        } 

        private bool DoActivateFieldDefinitionView(IFieldBlockDefinition<ElementType> definition, IAppViewSettings view)
        {
            var result = false;
            // Only the element type is consulted: any non-null view with an Analysis field counts,
            // whatever the view's type.
            if (view != null)
            {
#pragma warning disable CS0618 
                switch (definition.ElementType)
                {
                    case ElementType.Analysis:
                        result = true;
                        break;
                }
#pragma warning restore CS0618 
            }

            return result;
        }

        private IFieldAdapter<ElementType> GetExperimentFieldAdapter(IFieldBlockDefinition<ElementType> definition, ViewInformation viewInformation)
        {
            var sampleParameters = GetSampleParameters(viewInformation.ResultsDoc);

            // Sample parameters must be present even for geometry and procedure fields; without
            // them all three return null. Geometry and procedure fields also need their own
            // parameters.
            if (sampleParameters == null)
                return null;

            IFieldAdapter<ElementType> fieldAdapter = null;
            if (definition.ElementType == ElementType.Sample)
            {
                fieldAdapter = new SampleFieldAdapter(viewInformation, Resources.SampleTitle, Guid.Empty, definition.ValueIndex,
                    definition.ValueId);
            }
            else if (definition.ElementType == ElementType.Geometry)
            {
                var geometryParameters = GetGeometryParameters(viewInformation.ResultsDoc);
                if (geometryParameters != null)
                {
                    fieldAdapter = new GeometryFieldAdapter(viewInformation, Resources.GeometryTitle, Guid.Empty, definition.ValueIndex,
                        definition.ValueId);
                }
            }
            else if (definition.ElementType == ElementType.Procedure)
            {
                var procedureParameters = GetProcedureParameters(viewInformation.ResultsDoc);
                if (procedureParameters != null)
                {
                    fieldAdapter = new ProcedureFieldAdapter(viewInformation, Resources.ProcedureTitle, Guid.Empty, definition.ValueIndex,
                        definition.ValueId);
                }
            }

            return fieldAdapter;
        }

        private IFieldAdapter<ElementType> GetParametersFieldAdapter(IFieldBlockDefinition<ElementType> definition, ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            // Looks up the saved ValueId in the adjusted list so that the index and the Id either
            // both point to a real entry or are both cleared. Example: a match at position 4 with
            // a non-empty Id keeps (4, ValueId). No match, or a match on an entry with an empty
            // Id, gives (-1, Guid.Empty).
            var parameters = DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes));
            var indexOfParameterIdValue = parameters.FindIndex(info => info.Id == definition.ValueId);
            var normalizedIndex = indexOfParameterIdValue != -1 && parameters[indexOfParameterIdValue].Id != Guid.Empty ? indexOfParameterIdValue : -1;
            var normalizedId = indexOfParameterIdValue == -1 ? Guid.Empty : definition.ValueId;
            return new FieldAdapter(viewInformation, string.Empty, parameters, Guid.Empty, normalizedIndex, normalizedId, ElementType.Parameters);
        }

        private IFieldAdapter<ElementType> GetAnalysisFieldAdapter(IFieldBlockDefinition<ElementType> definition, ViewInformation viewInformation)
        {
            // Throws when the results document holds no analysis models. AdditionalId names the
            // analysis model, and a missing model returns null, so LoadFieldDefinition then
            // creates nothing.
            var resultsDoc = viewInformation.ResultsDoc as IResultsAnalysisDoc;
            if (resultsDoc == null) throw new InvalidCastException("The ResultsDoc cannot be cast to an IResultsAnalysisDoc");

            var model = resultsDoc.AnalysisModels.GetAnalysis(definition.AdditionalId);
            return model == null ? null : new GraphAnalysisFieldAdapter(viewInformation, model, definition.ValueIndex, definition.ValueId);
        }

        /// <summary>
        /// Finds the correct view associated with the given id (from the tree), the correct results doc associated with that view
        /// (for instance, if the user chose a file) and then packages that views information in a <see cref="ViewInformation"/> instance.
        /// </summary>
        /// <param name="id">The tree ID.</param>
        /// <param name="ids">On exit, the types and guids of the node and its ancestors.</param>
        private ViewInformation GetViewInformationForElement(long id, out List<TypeAndId> ids)
        {
            ViewInformation viewInformation = null;

            // The last entry of ids is the tree root. Under a file root, the view is the root's
            // child and the results document comes from FindResultsDoc with the file's Guid.
            // Otherwise the root itself is the view. Example: for the chain [field, analysis,
            // view, file], viewId is the Guid of the view node.
            ids = ExtractIds(id);
            if (ids.Count > 0)
            {
                var viewId = Guid.Empty;
                IResultsDoc resultsDoc;
                var node = ids[ids.Count - 1];
                if (node.Type == ElementType.File)
                {
                    if (ids.Count > 1)
                    {
                        viewId = ids[ids.Count - 2].Guid;
                    }
                    resultsDoc = FindResultsDoc(node.Guid);
                }
                else
                {
                    viewId = node.Guid;
                    resultsDoc = ResultsDoc;
                }

                // A file root on its own leaves viewId empty, and a null results document also
                // yields null, which makes Insert do nothing.
                if (viewId != Guid.Empty && resultsDoc != null)
                {
                    IAppViewSettings view;
                    var viewMonitor = FindViewMonitor(viewId, out view);
                    viewInformation = new ViewInformation(view, viewId, viewMonitor, resultsDoc);
                }
            }

            return viewInformation;
        }

        /// <summary>
        /// Some services will need to override this method to find a particular results doc; but the
        /// default is just use the current document.
        /// </summary>
        /// <param name="resultsDocId"></param>
        /// <returns></returns>
        protected virtual IResultsDoc FindResultsDoc(Guid resultsDocId)
        {
            // The default ignores the id and returns the current results document.
            return ResultsDoc;
        }

        protected virtual IResultsDoc GetResultsDocForLoad()
        {
            // LoadBlocks calls this once per block; the default loads everything against the
            // current results document.
            return ResultsDoc;
        }

        /// <summary>
        /// Delegates a search for the view with the given guid to the owning/hosting <see cref="IDocumentReportService"/>.
        /// <para/>
        /// Note that some services will need to override this method to find a particular results doc.
        /// </summary>
        /// <param name="guid">The view Id to find.</param>
        /// <param name="resultsDoc">The document where the view was found.</param>
        /// <returns>Null if the view was not found; otherwise, the view settings.</returns>
        protected virtual IAppViewSettings FindView(Guid guid, out IResultsDoc resultsDoc)
        {
            return ResultsDocService.FindView(guid, out resultsDoc);
        }

        /// <summary>
        /// If the given view Id is for a file that is not necessarily present (it is a # file id), this finds the appropriate monitor
        /// in the results document. Otherwise, this method delegates that request to this service's owner (a <see cref="IDocumentReportService"/> of some sort).
        /// </summary>
        /// <param name="viewId">A guid with some special pre-determined meaning in this service's document.</param>
        /// <param name="view">If possible, on exit this is the associated view with this report view Id.</param>
        /// <returns></returns>
        protected virtual IReportViewMonitor FindViewMonitor(Guid viewId, out IAppViewSettings view)
        {
            // If it's one of the special view guids (which ONLY correspond to this document) and not a document-specific monitor,
            // pass this request up to the owning service
            if (viewId == ResultsDocReportService.ResultsLogViewId || viewId == ResultsDocReportService.ParametersViewId ||
                viewId == ResultsDocReportService.ExperimentViewId)
            {
                view = null;
                return ResultsDocService.FindViewMonitor(viewId);
            }

            // Any other id is resolved to settings through FindView first, and the monitor is then
            // found from those settings; an unknown id gives null for both.
            IResultsDoc viewResultsDoc;
            view = FindView(viewId, out viewResultsDoc);
            return view == null ? null : ResultsDocService.FindViewMonitor(view);
        }

        private void ActivateViewIfRequired(IAppViewSettings view, IResultsDoc viewResultsDoc, bool reinstateThisView = true)
        {
            // Only views whose physical view implements IViewInitialized are handled. An
            // uninitialized view is made active on its own results document and waited for. The
            // previous active view is read from and restored to this service's ResultsDoc unless
            // reinstateThisView is false.
            if (view != null && viewResultsDoc != null)
            {
                var initialized = view.PhysicalView as IViewInitialized;
                if (initialized != null)
                {
                    if (!initialized.IsViewInitialized)
                    {
                        var activeViewSettings = ResultsDoc.ActiveView;
                        viewResultsDoc.ActiveView = view;
                        ViewActivator.WaitForActiveView(view.PhysicalView, viewResultsDoc);
                        if (reinstateThisView)
                        {
                            ResultsDoc.ActiveView = activeViewSettings;
                        }
                    }
                    // Settings loading is requested for every such view, whether it was already
                    // initialized or just became so.
                    initialized.EnsureSettingsLoaded();
                }
            }
        }

        /// <summary>
        /// One entry per tree node visited by ExtractIds: the node's element type and its Guid.
        /// </summary>
        protected class TypeAndId
        {
            public ElementType Type { get; set; }
            public Guid Guid { get; set; }

            public override string ToString()
            {
                return "Type=" + Type.ToString() + ", Id=" + Guid.ToString();
            }
        }

        /// <summary>
        /// Extracts the report tree IDs of the given node and all of its ancestors, starting with the node itself.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private List<TypeAndId> ExtractIds(long id)
        {
            // A negative ParentId marks the root and ends the climb. Example: node 7 with parent
            // 3, whose parent is -1, yields the entries for 7 and then 3.
            var result = new List<TypeAndId>();

            INodeDefinition<ElementType> node;
            while (true)
            {
                node = Report.Tree.Nodes.Find(id);
                result.Add(new TypeAndId() {Type = node.ElementType, Guid = node.Guid });

                if (node.ParentId < 0) break;
                id = node.ParentId;
            }

            return result;
        }

        private void InsertExperimentItem(long id, List<TypeAndId> ids,
            ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            // Specific field data
            if (ids[0].Type == ElementType.Field)
            {
                // SAMPLE OR GEOMETRY
                var parameters = viewInformation.ResultsDoc.Results as IExperimentSampleParameters;
                if (parameters != null) // has sample and geometry params
                {
                    // get the parent id which specifically specifices either sample, geometry, or procedure
                    var topLevelId = GetParametersTopLevelId(id);
                    // node corresponding to exact ID
                    var node = Report.Tree.Nodes.Find(id);
                    // Relies on node ids being consecutive after the top-level node. Example: a
                    // top-level Sample node with id 20 and a field with id 23 give index 2. Only
                    // the top-level node's type decides the adapter, and any other type creates
                    // nothing.
                    var index = id - topLevelId.Id - 1; // the nth field of a section corresponds to a specific item in the VisibleParameters property
                    if (topLevelId.ElementType == ElementType.Sample)
                    {
                        Report.Document.Creator.Create(new SampleFieldAdapter(viewInformation, node.Text, Guid.Empty, index, node.Guid));
                    }
                    else if (topLevelId.ElementType == ElementType.Geometry)
                    {
                        Report.Document.Creator.Create(new GeometryFieldAdapter(viewInformation, node.Text, Guid.Empty, index, node.Guid));
                    }
                    else if (topLevelId.ElementType == ElementType.Procedure)
                    {
                        Report.Document.Creator.Create(new ProcedureFieldAdapter(viewInformation, node.Text, Guid.Empty, index, node.Guid));
                    }
                }
                else
                {
                    // SIMPLE RUN - just parameters
                    var simpleTab = viewInformation.ResultsDoc.Results as ISimpleRunTabParameters;
                    if (simpleTab != null)
                    {
                        InsertParametersField(viewInformation, id, exportModes);
                    }
                }
            }
            // Section data
            else if (ids[0].Type == ElementType.Section)
            {
                // A section's parent node tells whether it belongs to the Sample, Geometry or Procedure branch.
                if (ids.Count > 1)
                {
                    InsertExperimentSectionAdapter(viewInformation, id, ids[1].Type, exportModes);
                }
            }
            // Data the underlying document provides
            else if (ids[0].Type == ElementType.Sample || ids[0].Type == ElementType.Geometry || ids[0].Type == ElementType.Procedure)
            {
                // The element type of the selected node decides which table is inserted, and only
                // if the results expose that branch's parameters.
                InsertExperimentTableAdapter(viewInformation, ids[0].Type);
            }
            else
            {
                // Any other experiment element type is created directly as an ExperimentAdapter
                // block for that type.
                Report.Document.Creator.Create(new ExperimentAdapter(viewInformation, ids[0].Type));        
            }
        }

        private void InsertExperimentTableAdapter(ViewInformation viewInformation, ElementType parentType)
        {
            // When the matching parameters are missing, or the type is none of the three, nothing
            // is inserted.
            if (parentType == ElementType.Sample && GetSampleParameters(viewInformation.ResultsDoc) != null)
            {
                CreateTableFromAdapter(new SampleTableAdapter(viewInformation));
            }
            else if (parentType == ElementType.Geometry && GetGeometryParameters(viewInformation.ResultsDoc) != null)
            {
                CreateTableFromAdapter(new GeometryTableAdapter(viewInformation));
            }
            else if (parentType == ElementType.Procedure && GetProcedureParameters(viewInformation.ResultsDoc) != null)
            {
                CreateTableFromAdapter(new ProcedureTableAdapter(viewInformation));
            }
        }

        /// <summary>
        /// The flag is passed to the creator unchanged; only InsertSpreadsheetItem passes true.
        /// </summary>
        private void CreateTableFromAdapter(ITableAdapter<ElementType> tableAdapter, bool doPrompt=false)
        {
            Report.Document.Creator.Create(tableAdapter, doPrompt);
        }

        private void InsertExperimentSectionAdapter(ViewInformation viewInformation, long id, ElementType parentType, 
            ParameterInformationExportMode exportModes)
        {
            // parentType is the type of the section's parent node (ids[1]); the branch's parameter
            // list is read in the given export mode.
            if (parentType == ElementType.Sample)
            {
                var sampleParameters = GetSampleParameters(viewInformation.ResultsDoc);
                if (sampleParameters != null)
                {
                    InsertSampleSection(viewInformation, id, sampleParameters.GetSampleParameters(exportModes));
                }
            }
            else if (parentType == ElementType.Geometry)
            {
                var geometryParameters = GetGeometryParameters(viewInformation.ResultsDoc);
                if (geometryParameters != null)
                {
                    InsertGeometrySection(viewInformation, id, geometryParameters.GetGeometryParameters(exportModes));
                }
            }
            else if (parentType == ElementType.Procedure)
            {
                var procedureParameters = GetProcedureParameters(viewInformation.ResultsDoc);
                if (procedureParameters != null)
                {
                    InsertProcedureSection(viewInformation, id, procedureParameters.GetProcedureParameters(exportModes));
                }
            }
        }

        private ITableAdapter<ElementType> GetParametersTableAdapter(ITableBlockDefinition<ElementType> definition, ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            ITableAdapter<ElementType> result;
            // Section definitions get only the rows of the section named by AdditionalId; all
            // others get the whole adjusted parameter list.
            if (definition.ElementType == ElementType.Section)
            {
                result = GetParametersSectionTableAdapter(viewInformation, definition, exportModes);
            }
            else
            {
                var visibleParameters = DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes));
                result = new ParametersAdapter(viewInformation, visibleParameters);
            }

            return result;
        }

        private void InsertParametersItem(ViewInformation viewInformation, long id, ElementType elementType, ParameterInformationExportMode exportModes)
        {
            switch (elementType)
            {
                case ElementType.Field: // a specific parameter
                    InsertParametersField(viewInformation, id, exportModes);
                    break;
                case ElementType.Section: // a group of parameters
                    InsertParametersSection(viewInformation, id, exportModes);
                    break;
                default: // a simple selection of visible parameters
                    var visibleParameters = DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes));
                    var identifiableParameterInformationList = new ParametersVisibleAdapter(viewInformation, visibleParameters);
                    CreateTableFromAdapter(identifiableParameterInformationList);
                    break;
            }
        }

        private void InsertParametersField(ViewInformation viewInformation, long id, ParameterInformationExportMode exportModes)
        {
            var parameterIndex = GetParameterItemIndex(id);
            // The index from GetParameterItemIndex counts only parameter nodes across sections, so
            // section-header entries are removed before indexing. Without that removal, the index
            // would land on the wrong entry.
            var visibleParameters = DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes));
            
            // for consistency, remove any lines that correspond to Section headers
            visibleParameters.RemoveAll(p => p.IsSectionHeader);
            
            Report.Document.Creator.Create(new FieldAdapter(viewInformation, string.Empty, visibleParameters, Guid.Empty,
                parameterIndex, visibleParameters[parameterIndex].Id, ElementType.Parameters));
        }

        private void InsertResultsLogItem(ViewInformation viewInformation, long id, ElementType elementType)
        {
            // Any element type other than ResultsLog returns without inserting anything.
            if (elementType != ElementType.ResultsLog) return;

            InsertResultsLogField(viewInformation, id);
        }

        private void InsertResultsLogField(ViewInformation viewInformation, long id)
        {
            // The tree id itself is passed as the adapter's value index, and no Id is given.
            Report.Document.Creator.Create(new ResultsLogFieldAdapter(viewInformation, Resources.ElectronicSignatures, Guid.Empty, id, Guid.Empty));
        }

        private ITableAdapter<ElementType> GetParametersSectionTableAdapter(ViewInformation viewInformation, ITableBlockDefinition<ElementType> definition, ParameterInformationExportMode exportModes)
        {
            // Adjusts the full parameter list for the results document, then selects the section
            // from it.
            return GetParametersSectionTableAdapter(viewInformation, definition, 
                DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes)));
        }

        private IParameterInformationList GetFullParameterList(ViewInformation viewInformation, ParameterInformationExportMode exportModes)
        {
            return viewInformation.ResultsDoc.Results.GetListOfParameters(viewInformation.ResultsDoc, exportModes, null);
        }

        private ITableAdapter<ElementType> GetParametersSectionTableAdapter(ViewInformation viewInformation, ITableBlockDefinition<ElementType> definition, IParameterInformationList visibleParameters)
        {
            int sectionIndex;
            IParameterInformationList parametersToDisplay;
            var elementGuid = definition.AdditionalId;
            var description = GetParametersForSection(visibleParameters, definition.AdditionalId, out sectionIndex, out parametersToDisplay);

            // When no header carries the definition's AdditionalId, an empty list, an empty Guid
            // and index -1 are used, so a block with no rows is created instead.
            if (parametersToDisplay == null)
            {
                parametersToDisplay = new CalroVex.Common.RenmeDor.ParameterInformationList(ExportMode);
                elementGuid = Guid.Empty;
                sectionIndex = -1;
            }

            ITableAdapter<ElementType> result = new ParametersIdentifiedSectionAdapter(viewInformation, description, sectionIndex, definition.ParentElementType, parametersToDisplay, elementGuid);
            return result;
        }

        private static string GetParametersForSection(IReadOnlyList<ParameterInformation> parameters, Guid sectionGuid, out int sectionIndex, out IParameterInformationList parametersToDisplay)
        {
            // Counts headers to turn a section Guid into a zero-based index. Example: a match on
            // the second header gives 1. With no match, parametersToDisplay is null, the text is
            // empty, and sectionIndex stays at the header count minus one, or -1 if there are no
            // headers.
            sectionIndex = -1;
            foreach (var parameter in parameters)
            {
                if (parameter.IsSectionHeader)
                {
                    sectionIndex++;
                    if (parameter.Id == sectionGuid)
                    {
                        return GetParametersForSection(parameters, sectionIndex, out parametersToDisplay);
                    }
                }
            }

            parametersToDisplay = null;
            return string.Empty;
        }

        private static string GetParametersForSection(IReadOnlyList<ParameterInformation> visibleParameters, int sectionIndex, out IParameterInformationList parametersToDisplay)
        {
            // Rows run from just after the header at sectionIndex to just before the next header,
            // or to the end of the list. Example: for [H0, a, b, H1, c, d, e], index 0 gives a and
            // b, and index 1 gives c, d and e. An index with no header gives an empty list and
            // empty text.
            var start = -1;
            var end = -1;
            var index = 0;
            var text = string.Empty;
            for (var i = 0; i < visibleParameters.Count; i++)
            {
                var parameter = visibleParameters[i];
                if (parameter.IsSectionHeader)
                {
                    if (index == sectionIndex)
                    {
                        text = parameter.Name;
                        start = i + 1;
                    }
                    else if (index == sectionIndex + 1)
                    {
                        end = i - 1;
                    }

                    index++;
                }
            }

            parametersToDisplay = new ParameterInformationList(ExportMode);
            if (start >= 0)
            {
                if (end < 0) end = visibleParameters.Count - 1;
                for (var i = start; i <= end; i++)
                {
                    parametersToDisplay.Add(visibleParameters[i]);
                }
            }

            return text;
        }

        private void InsertParametersSection(ViewInformation viewInformation, long id, ParameterInformationExportMode exportModes)
        {
            // Sections selected from the tree's parameters branch always get Parameters as their
            // parent type.
            InsertParametersSection(viewInformation, id, ElementType.Parameters, DocumentReportServiceBase.AdjustFullParameterList(GetFullParameterList(viewInformation, exportModes)));
        }

        private void InsertParametersSection(ViewInformation viewInformation, long id, ElementType parentType, IParameterInformationList parameterList)
        {
            string description;
            IParameterInformationList visibleParameters;
            int sectionIndex;
            Guid guid;
            var topLevelParametersNode = GetParametersTopLevelId(id);
            // The section is located by the tree id's position under its parent; the rows,
            // description, index and Guid all come back from GetSectionParameters.
            GetSectionParameters(id, topLevelParametersNode.Id, parameterList, out description, out visibleParameters, out sectionIndex, out guid);

            CreateTableFromAdapter(new ParametersIdentifiedSectionAdapter(viewInformation, description, sectionIndex, parentType, visibleParameters, guid));
        }

        private void InsertSampleSection(ViewInformation viewInformation, long id, IParameterInformationList visibleParameters)
        {
            int sectionIndex;
            // Only the description and the section index reach the adapter; the section's own row
            // list is not used here.
            var description = GetSectionParameters(id, visibleParameters, out sectionIndex);

            CreateTableFromAdapter(new SampleSectionAdapter(viewInformation, sectionIndex, description));
        }

        private void InsertGeometrySection(ViewInformation viewInformation, long id, IParameterInformationList visibleParameters)
        {
            int sectionIndex;
            // Same as InsertSampleSection, for a geometry section.
            var description = GetSectionParameters(id, visibleParameters, out sectionIndex);

            CreateTableFromAdapter(new GeometrySectionAdapter(viewInformation, sectionIndex, description));
        }

        private void InsertProcedureSection(ViewInformation viewInformation, long id, IParameterInformationList visibleParameters)
        {
            int sectionIndex;
            // Same as InsertSampleSection, for a procedure section.
            var description = GetSectionParameters(id, visibleParameters, out sectionIndex);

            CreateTableFromAdapter(new ProcedureSectionAdapter(viewInformation, sectionIndex, description));
        }


        private INodeDefinition<ElementType> GetParametersTopLevelId(long id)
        {
            // Climbs past Section and Field nodes and returns the first ancestor node of any other
            // type, or the root if none is found.
            var node = Report.Tree.Nodes.Find(id);
            while (node.ParentId >= 0 &&
                   (node.ElementType == ElementType.Section || node.ElementType == ElementType.Field))
            {
                id = node.ParentId;
                node = Report.Tree.Nodes.Find(id);
            }

            return node;
        }

        private string GetSectionParameters(long id, IParameterInformationList visibleParameters, out int sectionIndex)
        {
            // Returns only the description and section index; the rows and the Guid are dropped.
            var topLevelParametersNode = GetParametersTopLevelId(id);
            Guid guid;
            IParameterInformationList parameterInformationList;
            GetSectionParameters(id, topLevelParametersNode.Id, visibleParameters, out string description, out parameterInformationList, out sectionIndex, out guid);
            return description;
        }


        private void GetSectionParameters(long id, long topLevelId, 
            IParameterInformationList visibleParameters, 
            out string description, out IParameterInformationList parameters, out int sectionIndex, out Guid sectionGuid)
        {
            // A section node's offset from its parent equals its header's position in a list that
            // includes the headers, when ids are consecutive in tree order. Example: parameters
            // node 10, section A 11 with fields 12 and 13, then section B 14 gives 14-10-1 = 3,
            // which is B's header in [HA, a1, a2, HB, ...]. The section index is then 1, the
            // number of headers before it.
            var index = 0;
            var node = Report.Tree.Nodes.Find(id);
            if (node == null)
            {
                // When no node has this id, the first entry with an empty Id is used instead.
                index = visibleParameters.FindIndex(p => p.Id == Guid.Empty);
            }
            else
            {
                index = (int) (node.Id - node.ParentId) - 1; // the nth section of parameters
            }
            sectionGuid = visibleParameters[index].Id;
            description = visibleParameters[index].Name;
            sectionIndex = visibleParameters.Take(index).Where(p => p.IsSectionHeader).Count();
            parameters = new ParameterInformationList(visibleParameters.ExportModes,
                visibleParameters.Skip(index + 1).TakeWhile(p => !p.IsSectionHeader));
        }

        private int GetParameterItemIndex(long id)
        {
            var node = Report.Tree.Nodes.Find(id);
            // Returns the parameter's position in the flat list with all headers removed. Example:
            // parameters node 10, section A 11 with fields 12 and 13, section B 14 with fields 15
            // to 17; field 16 gives 16-14-1 = 1. One section precedes B, so 14-10-1-1 = 2, and the
            // total 3 selects B's second field.
            var parameterIndex = (int) (id - node.ParentId - 1);

            var parentNode = Report.Tree.Nodes.Find(node.ParentId);
            var grandParentNode = Report.Tree.Nodes.Find(parentNode.ParentId);
            var sectionIndex = 0;

            // A field directly under a node other than a section, or a section whose parent id is
            // negative, uses only its own position.
            if (parentNode.ElementType == ElementType.Section && grandParentNode.Id >= 0)
            {
                var preceedingSections = 0;
                foreach (var child in grandParentNode.Children)
                {
                    if (child.Id == parentNode.Id) break;

                    if (child.ElementType == ElementType.Section) preceedingSections++;
                }
                sectionIndex = (int)(parentNode.Id - grandParentNode.Id - preceedingSections - 1);
            }

            return sectionIndex + parameterIndex;
        }

        private ITableAdapter<ElementType> GetGraphTableAdapter(ViewInformation viewInformation, 
            ITableBlockDefinition<ElementType> definition)
        {
            ITableAdapter<ElementType> result = null;

            // AdditionalId names the analysis model; any element type other than Analysis returns
            // null.
            if (definition.ElementType == ElementType.Analysis)
                result = new GraphAnalysisAdapter(viewInformation, definition.AdditionalId);
                
            return result;
        }

        private void InsertGraphItem(long id, List<TypeAndId> ids, ViewInformation viewInformation)
        {
            // Throws when there is no view information or no view monitor, before any block is
            // built.
            CheckParameter.ForNull(viewInformation, null);
            CheckParameter.ForNull(viewInformation.ViewMonitor, null);

            // An analysis node's Guid is its model id. A field inserts one result of its parent
            // analysis. Any other node, such as the graph view node itself, inserts the whole
            // graph.
            switch (ids[0].Type)
            {
                case ElementType.Analysis:
                    CreateTableFromAdapter(new GraphAnalysisAdapter(viewInformation, ids[0].Guid));
                    break;

                case ElementType.AnalysisSummary:
                    Report.Document.Creator.Create(new GraphAnalysisSummaryAdapter(viewInformation, true));
                    break;

                case ElementType.Field:
                    InsertAnalysisParameter(viewInformation, id);
                    break;

                default:
                    InsertGraph(viewInformation);
                    break;
            }
        }

        private void InsertGraph(ViewInformation viewInformation)
        {
            // Built with false and no saved positions or model ids, unlike the load-time adapter
            // in LoadGraphDefinition.
            var adapter = new TwinGraphAdapter<ElementType, PreviewGraphControl>(Report.Utility, viewInformation, false, null, null, null);
            Report.Document.Creator.Create(adapter);
        }

        /// <summary>
        /// Extracts the <see cref="AnalysisModel"/> whose settings correspond to 
        /// the "parameter" that was selected (a particular Max Height, Xmax, etc.)
        /// </summary>
        /// <param name="viewInformation">Contains the current graph scale view.</param>
        /// <param name="id">This ITEM's (not model's) id needed to identify the
        /// particular parameter of the analysis that the user selected.</param>
        private void InsertAnalysisParameter(ViewInformation viewInformation, long id)
        {
            var node = Report.Tree.Nodes.Find(id);
            var parentNode = Report.Tree.Nodes.Find(node.ParentId);
            // The parameter's position under its analysis node. Example: an analysis node with id
            // 40 and a field with id 43 give index 2. The parent's Guid identifies the model, and
            // a missing model throws.
            var parameterIndex = (int) (node.Id - node.ParentId - 1);

            var resultsDoc = viewInformation.ResultsDoc as IResultsAnalysisDoc;
            if (resultsDoc == null) throw new InvalidCastException( "The ResultsDoc cannot be cast to an IResultsAnalysisDoc" );

            var model = resultsDoc.AnalysisModels.GetAnalysis(parentNode.Guid);
            CheckParameter.ForNull(model, "The results document does not contain the model");

            Report.Document.Creator.Create(new GraphAnalysisFieldAdapter(viewInformation, model, parameterIndex, Guid.Empty));
        }

        private void InsertSpreadsheetItem(ViewInformation viewInformation, int startRow = -1, int endRow = -1)
        {
            // The view is activated before the adapter reads from it. The defaults of -1 match
            // what GetSpreadsheetAdapter uses for an empty zone, and the creator is asked to
            // prompt.
            ActivateViewIfRequired(viewInformation.View, viewInformation.ResultsDoc);
            CreateTableFromAdapter(new Trios.Reports.Classes.Adapters.SpreadsheetAdapter(viewInformation.View, viewInformation.ResultsDoc, startRow, endRow), true);
        }

        private ViewInformation GetFixedViewInformation(Guid fixedViewId, IResultsDoc resultsDoc)
        {
            IAppViewSettings view;
            // For the fixed ids, FindViewMonitor returns no settings, so View is null; that null
            // is what routes the other paths into their fixed-view branches.
            var viewMonitor = FindViewMonitor(fixedViewId, out view);
            return new ViewInformation(view, fixedViewId, viewMonitor, resultsDoc);
        }

        public void Dispose()
        {
            (Report as IDisposable)?.Dispose();
            Report = null;
        }
    }
}
