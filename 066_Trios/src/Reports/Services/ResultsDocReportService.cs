using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Trios.Reports.Enums;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Classes.Monitors;
using Trios.Reports.Interfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Graph;
using Trios.Spreadsheet;
using CalroVex.CommonComponents.General;


namespace Trios.Reports.Services
{
    /// <summary>
    /// A trios specific implementation of the ReportService class helps create and maintain
    /// an up to date representation of the current ResultsDoc.
    /// </summary>
    internal class ResultsDocReportService : DocumentReportServiceBase, IResultsDocReportService
    {
        /// <summary>
        /// The view handlers below pass FullValuesForExport directly rather than reading this
        /// constant.
        /// </summary>
        private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.FullValuesForExport;

        #region Properties

        /// <summary>
        /// Fixed ids keep one shared monitor per kind of view, so AddViewMonitorIfNotPresent never
        /// registers a second results-log, parameters or experiment monitor.
        /// </summary>
        public static readonly Guid ResultsLogViewId = new Guid("{42A5235C-0A31-47A1-B7A8-6AD7ABA1233D}");
        public static readonly Guid ParametersViewId = new Guid("{92D205DF-0885-447B-B724-DB8039E83766}");
        public static readonly Guid ExperimentViewId = new Guid("{67870D97-6B3F-4447-94E5-8A82AC0341DA}");

        /// <summary>
        /// Constructor
        /// Sets the ResultsDoc property
        /// Adds the ResultsDoc results and views
        /// </summary>
        /// <param name="resultsDocument"></param>
        /// <param name="reportDocument"></param>
        public ResultsDocReportService(IReport2<ElementType> report, IElementBuilder<ElementType> elementBuilder, IResultsDoc resultsDocument, IResultsDoc reportDocument, Guid reportViewId)
            : base(report, elementBuilder, resultsDocument, reportDocument, reportViewId)
        {

            // Set the results doc
            ResultsDoc = resultsDocument;

            // Set the id
            Id = Guid.NewGuid();

            // The ResultsDoc must be an analysis doc...
            var resultsAnalysisDoc = ResultsDoc as IResultsAnalysisDoc;

            // Fails construction early because the graph monitor and GetAnalyses both treat
            // ResultsDoc as an IResultsAnalysisDoc.
            if(resultsAnalysisDoc == null)
                throw new InvalidCastException("The ResultsDoc cannot be cast to an IResultsAnalysisDoc");

            // Add the ResultsDocs...
            AddTokensLocal();
        }

        #endregion // Properties (Guids)

        #region Interface Implementations

        /// <summary>
        /// Restate what was described in the particular interface (in case someone
        /// uses these explicitly cast via the interface.
        /// </summary>
        public event EventHandler<Guid> ReportViewRemoved;

        /// <summary>
        /// Copying nothing to a local means a handler removed on another thread between the check
        /// and the call could leave a null delegate here.
        /// </summary>
        protected void RaiseReportViewRemoved(Guid guid)
        {
            if (ReportViewRemoved != null)
            {
                ReportViewRemoved(this, guid);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Restate what was described in the base class (in case someone
        /// uses these explicitly cast via the base class interface).
        /// </summary>
        public override void AddTokens()
        {
            AddTokensLocal();
        }

        #endregion // Overrides

        #region Methods

        /// <summary>
        /// Adds all Tokens for the ResultsDoc.
        /// </summary>
        private void AddTokensLocal()
        {
            // We need to add in the results based on the current ResultsDoc...
            // We are going to have to add a Results object for each ResultsDoc with this Id...
            ElementBuilder.AddResultsDoc(Report, ResultsDoc, Id);

            // Add views for only the regular (not hidden) views...
            foreach (IAppViewSettings view in ResultsDoc.Views)
            {
                // Only the visible Views are walked; HiddenViews are added to a report only
                // through GetViews.
                AddView(view);
            }
        }

        /// <summary>
        /// if there is a valid ID...find the token information and remove
        /// </summary>
        /// <param name="id">id of the token to be removed</param>
        public void Remove(long id)
        {
            // Sanity...
            if (Report == null || Report.Tree == null || Report.Tree.Nodes == null)
                return;

            // Find the node
            INodeDefinition<ElementType> node = Report.Tree.Nodes.Find(id);

            // Sanity...
            if (node == null)
                return;

            // The Guid has to be read before the node is removed, since the report view services
            // are notified by view id.
            var guid = node.Guid;

            // Remove any created tokens...
            RemoveReportItemsForView(guid);

            // Remove the node
            Report.Tree.Nodes.Remove(id);
        }

        // As we can put a View in mulitple ReportView objects we have to make sure all ReportVeiws pertaining to this Document are
        // clones removed...
        private void RemoveReportItemsForView(Guid viewId)
        {

            // Now iterate over the ReportsView objects and update each one...
            foreach (IReportViewService reportViewService in ReportViews)
            {
                reportViewService.ViewRemoved(viewId);
            }
        }

        /// <summary>
        /// Removes the analysis view and can remove the Analysis summary if there is only
        /// one analysis view left.
        /// </summary>
        /// <param name="id">id of the analysis view to be removed</param>
        public void RemoveAnalysis(long id)
        {

            // Find the node
            INodeDefinition<ElementType> node = Report.Tree.Nodes.Find(id);
            // Assumes the node exists; a missing id throws here, unlike Remove, which quietly
            // returns.
            long parentId = node.ParentId;

            // Remove the node.
            Remove(id);

            // Find the parent node
            INodeDefinition<ElementType> parent = Report.Tree.Nodes.Find(parentId);

            // Do we need to remove the analysis summary node?
            if (parent.Children.Count == 1)
            {
                // A lone AnalysisSummary child means the last analysis it summarised is gone, so
                // the summary is removed as well.
                if (parent.Children[0].ElementType == ElementType.AnalysisSummary)
                {
                    Remove(parent.Children[0].Id);
                }
            }
        }

        /// <summary>
        /// Create a list of self views and hidden views...alowing accees to
        /// all possibe views.
        /// </summary>
        public List<IAppViewSettings> GetViews()
        {
            // Create the new list...
            List<IAppViewSettings> list = new List<IAppViewSettings>(ResultsDoc.Views);

            // Add in our hidden views...
            list.AddRange(ResultsDoc.HiddenViews);

            // A new list is returned, so callers can change it without touching the document's
            // collections.
            return list;
        }

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Identifies this ResultsDoc.
        /// </summary>
        public System.Guid Id { get; set; }

        #endregion // Properties

        #region Protected Methods

        /// <summary>
        /// Creates an <see cref="IReportViewService"/>
        /// </summary>
        protected override IReportViewService CreateReportViewService(Guid reportViewId, IReport2<ElementType> report, string name)
        {
            return new ReportViewService(this, reportViewId, report);
        }

        /// <summary>
        /// The local views are updated before the base handler runs, so the base sees the tree
        /// after adding and removing.
        /// </summary>
        protected override void Doc_DocumentChanged(object sender, MultipleEventArgs e)
        {
            // Update our views...
            foreach (var item in e)
            {
                // Get the document view added event args. If successful, add the view...
                if (item is AppDocViewAddedEventArgs viewAdded)
                {
                    AddView(viewAdded.View);
                }

                // Get the document view removed event args. If successful, remove the view...
                if (item is AppDocViewRemovedEventArgs viewRemoved)
                {
                    RemoveView(viewRemoved.View);
                }
            }
            base.Doc_DocumentChanged(sender, e);
        }

        /// <summary>
        /// Adds a view to the ReportsService.ReportService based on the given view type.
        /// </summary>
        /// <param name="view"></param>
        protected virtual void AddView(IAppViewSettings view)
        {
            // The stopwatch is started but its elapsed time is never read.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            // Test for null. Could sneak in from pre-5.2 files or bad code.
            if (view == null) return;

            // Types not listed here add nothing to the report and no monitor is registered for
            // them.
            switch (view.Type)
            {
                case (int)AppViewType.Graph:
                    OnGraphViewAdded(view);
                    break;
                case (int)AppViewType.Sheet:
                    OnSpreadsheetViewAdded(view);
                    break;
                case (int)AppViewType.SimpleRunView:
                case (int)AppViewType.SimpleRunCaptureView:
                case (int)AppViewType.DmaCreepCollectionView:
                    AddExperimentView(view, ParameterInformationExportMode.FullValuesForExport);
                    break;
                case (int)AppViewType.ResultsLog:
                    AddResultsLog(view);
                    break;
                case (int)AppViewType.ParameterView:
                    AddParametersView(view, ParameterInformationExportMode.FullValuesForExport);
                    break;
            }
        }

        /// <summary>
        /// Each early return leaves the report without a parameters section and without a
        /// parameters monitor.
        /// </summary>
        private void AddParametersView(IAppViewSettings view, ParameterInformationExportMode exportModes)
        {
            if (ResultsDoc.Results == null)
                return;

            if (!ResultsDoc.Results.HasParametersToShow)
                return;

            var list = ResultsDoc.Results.GetListOfParameters(ResultsDoc, exportModes);

            if (list == null)
                return;

            // Do we adjust the parameters?
            // For multiple documents, we dont want to do it...
            var params1 = AdjustFullParameterList(list);

            if (params1 == null)
                return;

            // Section headers become top-level nodes and fields become their children; see
            // GetParameters for the ordering rule.
            List<INodeDefinition<ElementType>> params2 = GetParameters(params1);

            ElementBuilder.AddParameters(Report, view.Id, Properties.Resources.ParameterViewTab_ParameterViewTab_Parameters, params2, Id);

            ViewMonitors.AddViewMonitorIfNotPresent(new ParametersViewMonitor(this, ElementBuilder, ResultsDoc), ParametersViewId);
        }

        private void AddExperimentView(IAppViewSettings view, ParameterInformationExportMode exportModes)
        {
            // Simple-run results produce a flat list of names, while sample/geometry/procedure
            // results produce nested sections under one experiment node.
            if (ResultsDoc.Results is ISimpleRunTabParameters)
            {
                var list = ResultsDoc.Results.GetListOfParametersWithId(ResultsDoc, exportModes);

                if (list != null && list.Count > 0)
                {
                    ElementBuilder.AddExperiment(Report, ExperimentViewId,
                        view.PhysicalView != null ? view.PhysicalView.Title : Properties.Resources.ReportToken_Experiment,
                        ExtractItems(list, SelectByName), Id);
                }
            }
            else if (ResultsDoc.Results is IExperimentSampleParameters)
            {
                // The id returned is the parent node that the sample, geometry and procedure
                // sections are placed under.
                long parent = ElementBuilder.AddExperiment(Report, ExperimentViewId,
                    view.PhysicalView != null ? view.PhysicalView.Title : Properties.Resources.ReportToken_Experiment, Id);

                AddSampleItems(parent, exportModes);
                AddGeometryItems(parent, exportModes);
                AddProcedureItems(parent, exportModes);
            }

            // Create and add the supporting Parameters Monitor...
            ViewMonitors.AddViewMonitorIfNotPresent(new ExperimentViewMonitor(ResultsDoc, this, ElementBuilder), ExperimentViewId);
        }

        #region Metadata Elements

        private void AddSampleItems(long parentId, ParameterInformationExportMode exportModes)
        {
            var target = Report.Tree.Nodes.Find(parentId);
            var results = ResultsDoc.Results as IExperimentSampleParameters;

            if (results != null && results.HasSample)
            {
                // Add the sample template with header...
                long sampleRoot = ElementBuilder.AddSample(Report, target, Properties.Resources.SampleTitle);

                // Get and add all the results items...
                AddSubItems(results.GetSampleParameters(exportModes), sampleRoot);
            }
        }

        private void AddGeometryItems(long parentId, ParameterInformationExportMode exportModes)
        {
            var target = Report.Tree.Nodes.Find(parentId);
            var results = ResultsDoc.Results as IExperimentGeometryParameters;

            if (results != null && results.HasGeometry)
            {
                long geometryRoot = ElementBuilder.AddGeometry(Report, target, results.GeometryTitle);

                AddSubItems(results.GetGeometryParameters(exportModes), geometryRoot);
            }
        }

        private void AddProcedureItems(long parentId, ParameterInformationExportMode exportModes)
        {
            var target = Report.Tree.Nodes.Find(parentId);
            var results = ResultsDoc.Results as IExperimentProcedureParameters;

            if (results != null && results.HasProcedure)
            {
                // Add the procedure template with header...
                long procedureRoot = ElementBuilder.AddProcedure(Report, target, Properties.Resources.ProcedureTitle);

                // Get and add all the results items...
                AddSubItems(results.GetProcedureParameters(exportModes), procedureRoot);
            }
        }

        /// <summary>
        /// Groups a flat parameter list into sections: items before the first header are placed
        /// directly under the parent, and each later run goes under a Section named by its header.
        /// For example, [a, H1, b, c] gives a under the parent and a section H1 holding b and c.
        /// </summary>
        private void AddSubItems(IReadOnlyList<ParameterInformation> parameters, long parent)
        {
            string currentItem = null;
            bool isFirst = true;
            List<string> items = new List<string>();

            var parentNode = Report.Tree.Nodes.Find(parent);
            // Iterate the parameters...
            for (int i = 0; i < parameters.Count; i++)
            {
                // Grab the reference...
                var parameter = parameters[i];

                if (parameter.IsSectionHeader)
                {
                    //This is just creation and not registration because we are neither interested in generic behavior
                    //associated with ResultsParameterSectionItem nor in listening for changes to ResultsParameterSectionItem.Items
                    if (isFirst)
                    {
                        // Runs on the first header even when items is empty, flushing the
                        // ungrouped leading items.
                        ElementBuilder.AddChildren(Report, parentNode, items);
                        isFirst = false;
                    }
                    else
                    {
                        ElementBuilder.AddElementAndChildren(Report, ElementType.Section, parentNode, currentItem, Guid.Empty, items);
                    }

                    items.Clear();
                    currentItem = parameter.Name;
                }
                else
                {
                    items.Add(parameter.Name);
                }
            }

            // Add the remaining items...
            if (items.Count > 0)
            {
                // With no header at all, every item is placed directly under the parent.
                if (isFirst)
                {
                    ElementBuilder.AddChildren(Report, parentNode, items);
                }
                else
                {
                    ElementBuilder.AddElementAndChildren(Report, ElementType.Section, parentNode, currentItem, Guid.Empty, items);
                }
            }
        }

        #endregion // Metadata Elements

        private void OnGraphViewAdded(IAppViewSettings view)
        {
            // The view is activated first so an uninitialised physical view can supply its
            // analyses to GetAnalyses.
            ActivateViewIfRequired(view, true);

            bool addGraph = DoAddGraphView(view);
            if (addGraph)
            {
                Guid viewId = view.Id;

                bool summaryAllowed;
                var analyses = GetAnalyses(view, out summaryAllowed);
                ElementBuilder.AddGraph(Report, viewId, view.PhysicalView != null ? view.PhysicalView.Title : Properties.Resources.ReportToken_Graph, analyses, Id, summaryAllowed);
            }

            // Temporary graphs still get a monitor even though no graph node is added for them.
            ViewMonitors.AddViewMonitorIfNotPresent(new GraphViewMonitor(view, this, this.ElementBuilder, this.ResultsDoc as IResultsAnalysisDoc), view);
        }

        private bool DoAddGraphView(object view)
        {
            // The view is assumed to implement IAppViewSettingsState; if it does not, the cast
            // gives null and the next line throws.
            var state = view as IAppViewSettingsState;

            // Do not add temporary views, these can be created from Python scripts
            if (state.IsTemporary)
                return false;

            return true;
        }

        private void OnSpreadsheetViewAdded(IAppViewSettings view)
        {
            ElementBuilder.AddSpreadSheet(Report, view.Id, view.PhysicalView != null ? view.PhysicalView.Title : Properties.Resources.ReportToken_Spreadsheet, Id);

            ViewMonitors.AddViewMonitorIfNotPresent(new SpreadsheetViewMonitor(view, this, this.ElementBuilder, this.ResultsDoc), view);
        }

        private void AddResultsLog(IAppViewSettings view)
        {
            // The results log is added only when Guardian is active, the current user has the
            // results-log setting enabled, the document has a log, and it is not an overlay
            // document.
            if (EuphylliaAppWrap.Instance.Guardian.Active && EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.ResultsLogEnabledSetting))
            {
                if (ResultsDoc is IHasResultsLog && ((IHasResultsLog)ResultsDoc).ResultsLog != null)
                {
                    if (!ResultsDoc.IsOverlayDoc)
                    {
                        ElementBuilder.AddResultsLog(Report, view.Id, Properties.Resources.ResultsLogTitle, Id);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a view from the ReportsService.ReportService based on the given view type.
        /// </summary>
        /// <param name="view"></param>
        protected virtual void RemoveView(IAppViewSettings view)
        {
            // Sanity...
            if (view == null)
                return;

            // Is this the reports view view? If so, we need to remove us...
            if (view.Type == (int)AppViewType.Report)
            {
                // Closing a report view removes that report view rather than any tree node, so the
                // other handling is skipped.
                RemoveReportView(view.Id);

                // Raise the event that we have here...
                RaiseReportViewRemoved(view.Id);

                return;
            }

            try
            {
                // Find the Node based on the view...
                IList<INodeDefinition<ElementType>> list = null;

                // Sanity...
                if (Report != null && Report.Tree != null && Report.Tree.Nodes != null)
                {
                    // Try to find...
                    list = Report.Tree.Nodes.Find(view.Id);
                }

                // Get the first one of those...
                long viewNodeId = (list != null && list.Count > 0) ? list[0].Id : -1L;

                // Remove the ViewMonitor...
                RemoveViewMonitor(view);

                // Call the base to remove the view from our Views list...
                base.RemoveView(view.Id);

                // Now we should be able to remove this model from our report...
                Remove(viewNodeId);
            }
            catch (KeyNotFoundException)
            {
                // If base removal throws KeyNotFoundException, the monitor and the report items
                // for the view are still cleaned up.
                RemoveViewMonitor(view);

                // Go find reports items that are linked the this viewId.
                this.RemoveReportItemsForView(view.Id);
            }
        }

        /// <summary>
        /// Takes an <see cref="IReadOnlyList{ParameterInformation}"/> and creates
        /// a node for each parameter excluding section headers, as these will be
        /// sub tokens if there are items in that section.
        /// </summary>
        /// <param name="parameterList"></param>
        /// <returns></returns>
        private List<INodeDefinition<ElementType>> GetParameters(IEnumerable<ParameterInformation> parameterList)
        {
            List<INodeDefinition<ElementType>> params1 = new List<INodeDefinition<ElementType>>();
            INodeDefinition<ElementType> model = null;
            INodeDefinition<ElementType> parent = null;

            foreach (var param in parameterList)
            {
                model = Report.Utility.Resolve<INodeDefinition<ElementType>>();
                model.Guid = param.Id;
                model.Text = param.Name;
                model.IsVisible = param.IsVisible;

                if (param.IsSectionHeader)
                {
                    model.ElementType = ElementType.Section;
                    params1.Add(model);

                    parent = model;
                }
                else
                {
                    model.ElementType = ElementType.Field;
                    // Assumes the list starts with a section header; a field before any header has
                    // no parent and throws a NullReferenceException.
                    model.ParentId = parent.Id;
                    parent.Children.Add(model);
                }
            }

            return params1;
        }

        /// <summary>
        /// Safely activates the view if required.
        /// </summary>
        /// <param name="view"></param>
        private void ActivateViewIfRequired(IAppViewSettings view, bool doWait)
        {
            // Only views that report an initialised state are checked; any other physical view is
            // used as it is.
            IViewInitialized viewUsed = view.PhysicalView as IViewInitialized;

            if (viewUsed != null && !viewUsed.IsViewInitialized)
            {
                // Temporarily write to the ResultsDoc to switch active views...we will then switch back...
                IAppViewSettings resultsDocActiveView = ResultsDoc.ActiveView;
                // The active view is switched temporarily to force initialisation, and the
                // previous active view is restored afterwards even if the wait times out.
                ResultsDoc.ActiveView = view;
                if (doWait)
                    Classes.ViewSupport.ViewActivator.WaitForActiveView(view.PhysicalView, ResultsDoc);

                //So now set it back.
                ResultsDoc.ActiveView = resultsDocActiveView;
            }
        }

        /// <summary>
        /// Extracts an item based on the given function pointer.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="selectFunction"></param>
        /// <returns></returns>
        protected virtual List<string> ExtractItems(IParameterInformationList list, Func<ParameterInformation, string> selectFunction)
        {
            // Sanity...
            if (list == null)
                return null;

            if (selectFunction == null)
                return null;

            // Null inputs give null rather than an empty list, so callers must check for null.
            List<string> params1 = new List<string>();

            // Add the items using the given select function...
            params1.AddRange(list.Select(selectFunction));

            return params1;
        }

        /// <summary>
        /// Selects the parameter name.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected virtual string SelectByName(ParameterInformation param)
        {
            return param.Name;
        }

        /// <summary>
        /// Selects the parameter value.
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        protected virtual string SelectByValue(ParameterInformation param)
        {
            return param.Value;
        }

        /// <summary>
        /// Returns a list of nodes of analysis parameters based on the given view.
        /// </summary>
        private List<INodeDefinition<ElementType>> GetAnalyses(IAppViewSettings view, out bool summaryAllowed)
        {
            List<INodeDefinition<ElementType>> analysisViewList = new List<INodeDefinition<ElementType>>();
            summaryAllowed = true;

            // With no physical view, an empty list is returned and summaryAllowed stays true.
            if (view.HasPhysicalView)
            {
                GraphViewSettings graphViewSettings = view as GraphViewSettings;
                if (graphViewSettings != null)
                {
                    AnalysisReportHelper analysisHelper = new AnalysisReportHelper();

                    analysisViewList = analysisHelper.GetAnalyses(Report.Utility,
                        graphViewSettings.AnalysisViewSettings, ResultsDoc as IResultsAnalysisDoc, view.PhysicalView as IAnalyseVariables, out summaryAllowed);
                }
            }

            return analysisViewList;
        }

        #endregion // Protected Methods
    }
}
