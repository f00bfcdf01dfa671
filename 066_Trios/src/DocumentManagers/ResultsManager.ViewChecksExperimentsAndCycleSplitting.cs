/*
 * Routes the current results selection into spreadsheet, graph, scalar, options and results-log
 * views, and decides when each of those ribbon commands is enabled. It also handles the not-run
 * experiment documents held by _modelExperiments. It also splits cyclic frequency or temperature
 * data into separate zones of a new document. Two selection lists are shared: _selectedItemsData
 * holds items as picked, where a null Zone stands for a whole file, and _expandedSelectedItemsData
 * holds one item per zone, built by ExpandSelectionToIncludeZones. Most actions have a matching
 * Can method, and OffSpreadsheet and both split actions call that check again before acting.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using Divelements.SandRibbon;
using RequestCenter;
using CalroVex.Common.LightListView;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Graph;
using Trios.ScalarView;
using Trios.Spreadsheet;

namespace Trios.DocumentManagers
{
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, IRequestHandler
    {
        /// <summary>
        /// Adds one new spreadsheet view to the active document for each expanded selected item and
        /// gives that view the item's zone. The loop walks a copy of _expandedSelectedItemsData, so
        /// it is not disturbed if the expanded list changes while views are added or activated.
        /// </summary>
        private void ToNewSpreadsheet()
        {
            IAppDoc activeDocument = EuphylliaAppWrap.Instance.ActiveDoc;
            List<SelectedItem> copySelectedItems = new List<SelectedItem>(_expandedSelectedItemsData);
            bool firstSpreadsheet = true;

            foreach (SelectedItem selectedItem in copySelectedItems)
            {
                IAppViewSettings viewSettings = activeDocument.CreateViewSettings(AppViewType.Sheet);
                activeDocument.AddView(viewSettings);

                // Only the first new sheet becomes active, so selecting three zones leaves the
                // user on the first of three new sheets.
                if (firstSpreadsheet)
                {
                    activeDocument.ActiveView = viewSettings;
                    firstSpreadsheet = false;
                }

                SpreadsheetDataSettings dataSettings = viewSettings.DataSettings as SpreadsheetDataSettings;
                dataSettings.AddZone(selectedItem.Zone.Id);
            }
        }

        /// <summary>
        /// Repeats the CanOffSpreadsheet test, which requires a non-running spreadsheet as the
        /// active view and a single expanded item whose zone is that sheet's zone. Only then does
        /// it clear every zone from the sheet's data settings.
        /// </summary>
        private void OffSpreadsheet()
        {
            if(CanOffSpreadsheet())
            {
                SpreadsheetDataSettings dataSettings = (EuphylliaAppWrap.Instance.ActiveView.Settings as SpreadsheetViewSettings).DataSettings as SpreadsheetDataSettings;
                dataSettings.RemoveAllZones();
            }
        }

        /// <summary>
        /// Options and file scalars share ShowScalarView and differ only in the pool type passed.
        /// </summary>
        private void ShowOptions()
        {
            ShowScalarView(ResultsScalarPoolType.Options);
        }

        private void ShowFileScalars()
        {
            ShowScalarView(ResultsScalarPoolType.FileScalars);
        }

        /// <summary>
        /// For each selected item whose document has results, activates a matching scalar-pool view
        /// or adds one, then calls FileView once at the end. A document selected through several
        /// items is handled once per item. Nothing happens, including the FileView call, when the
        /// selection is empty.
        /// </summary>
        private void ShowScalarView(ResultsScalarPoolType scalarPoolType)
        {
            if (_selectedItemsData.Count > 0)
            {
                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    ResultsDoc document = selectedItem.Document;

                    if (document.Results != null)
                    {
                        // The ScalarTab view is reused for the options as well as for the scalars.
                        if (scalarPoolType == ResultsScalarPoolType.Options && document.Results.HasParametersToShow)
                        {
                            // In this branch the first ScalarPool view is reused whatever pool
                            // type it shows. Otherwise a new view is built by the document's own
                            // CreateViewSettings, not by ScalarTab.CreateViewSettings as in the
                            // other branch.
                            List<IAppViewSettings> scalarViews = document.GetViewsOfType((int)AppViewType.ScalarPool);

                            if (scalarViews != null && scalarViews.Count > 0)
                            {
                                document.ActiveView = scalarViews[0];
                            }
                            else
                            {
                                IAppViewSettings viewSettings = document.CreateViewSettings(AppViewType.ScalarPool);
                                document.AddView(viewSettings);
                                document.ActiveView = viewSettings;
                            }
                        }
                        else
                        {
                            // This branch also serves the options request when HasParametersToShow
                            // is false. Here only a view whose data settings carry the requested
                            // pool type is reused.
                            IAppViewSettings newViewSettings = FindScalarView(scalarPoolType, document);

                            if (newViewSettings == null)
                            {
                                // A new view is added only when the document holds the data for
                                // the requested pool: ScalarPool for file scalars, Options for
                                // options. If that data is missing and no view was found, the
                                // document's active view is left unchanged.
                                bool reassign = (scalarPoolType == ResultsScalarPoolType.FileScalars) ?
                                    (document.Results != null && document.Results.ScalarPool != null) :
                                    (document.Results != null && document.Results.Options != null);

                                if (reassign)
                                {
                                    newViewSettings = ScalarTab.CreateViewSettings(scalarPoolType);
                                    document.AddView(newViewSettings);
                                }
                            }

                            if (newViewSettings != null)
                            {
                                document.ActiveView = newViewSettings;
                            }
                        }
                    }
                }

                // Called once after all documents are processed, and only when the selection was
                // not empty.
                FileView();
            }
        }

        /// <summary>
        /// Returns the first scalar view whose scalar pool type equals the one given, or null. Every
        /// scalar view is expected to carry ScalarsDataSettings.
        /// </summary>
        private IAppViewSettings FindScalarView(ResultsScalarPoolType scalarPoolType, IAppDoc document)
        {
            // The scan follows the order GetViewsOfType returns, so the earliest matching view
            // wins.
            List<IAppViewSettings> views = document.GetViewsOfType((int)AppViewType.ScalarPool);
            IAppViewSettings result = null;

            foreach (IAppViewSettings view in views)
            {
                ScalarsDataSettings ds = view.DataSettings as ScalarsDataSettings;

                if (ds.ScalarPoolType == scalarPoolType)
                {
                    result = view;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Combines the user-setting gate in CanShowResultsLog with a per-document filter. For each
        /// qualifying document it reuses the first text-editor view or adds a default results-log
        /// view, activates it, and then calls FileView once.
        /// </summary>
        private void ShowFileResultsLog()
        {
            if (CanShowResultsLog() && _selectedItemsData.Count > 0)
            {
                foreach(SelectedItem selectedItem in _selectedItemsData)
                {
                    ResultsDoc document = selectedItem.Document;
                    if (document.Results != null && document.ResultsLog != null && !document.IsOverlayDoc && !document.IsReportDoc)
                    {
                        // Uses the same filter as CanShowResultsLog, so overlay and report
                        // documents are skipped even when they carry a results log.
                        IAppViewSettings newViewSettings = FindResultsLogView(document);

                        if (newViewSettings == null)
                        {
                            newViewSettings = ResultsLogTab.CreateDefaultViewSettings();
                            document.AddView(newViewSettings);
                        }

                        if (newViewSettings != null)
                        {
                            document.ActiveView = newViewSettings;
                        }
                    }
                }

                FileView();
            }
        }

        /// <summary>
        /// Any TextEditor view counts as the results-log view. The first one is returned, or null
        /// when the document has none, which makes the caller add a new one.
        /// </summary>
        private IAppViewSettings FindResultsLogView(IAppDoc document)
        {
            List<IAppViewSettings> views = document.GetViewsOfType((int)AppViewType.TextEditor);
            IAppViewSettings result = null;

            if (views.Count > 0)
            {
                result = views[0];
            }

            return result;
        }

        /// <summary>
        /// Rebuilds expandedItems from items. An item with a null Zone becomes one item per zone of
        /// its document. An item with a zone is copied as a new item with the same document and
        /// zone. Documents without results contribute nothing. Example: a whole file A with 3 zones
        /// plus zone 2 of file B gives 4 items. The two lists must be different objects, because
        /// the initial Clear would otherwise empty the input before it is read.
        /// </summary>
        private void ExpandSelectionToIncludeZones(List<SelectedItem> expandedItems, List<SelectedItem> items)
        {
            // Clearing first keeps repeated calls from piling up stale entries.
            expandedItems.Clear();
            int count = items.Count;

            for (int i = 0; i < count; i++)
            {
                SelectedItem selectedItem = items[i];
                ResultsDoc document = selectedItem.Document;

                if (document.Results != null)
                {
                    IResultsZone zone = selectedItem.Zone;

                    // A null zone stands for the whole file, so every zone in it is added in file
                    // order.
                    if (zone == null)
                    {
                        for (int j = 0, zoneCount = document.Results.Count; j < zoneCount; j++)
                        {
                            expandedItems.Add(new SelectedItem(document, document.Results[j]));
                        }
                    }
                    else
                    {
                        expandedItems.Add(new SelectedItem(document, zone));
                    }
                }
            }
        }

        /// <summary>
        /// True when the expanded selection is not empty and the active view is a GraphTab that
        /// reports CanAddZones. It does not check whether the selected zones are already on that
        /// graph.
        /// </summary>
        private bool CanToGraph()
        {
            bool result = false;

            if (_expandedSelectedItemsData.Count > 0)
            {
                IAppView view = EuphylliaAppWrap.Instance.ActiveView;

                if (view != null)
                {
                    GraphTab graphView = view as GraphTab;

                    if (graphView != null && graphView.CanAddZones)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Needs an active document that allows new Graph views and a non-empty expanded selection.
        /// Unlike CanToNewSpreadsheet, zones from other files do not block it.
        /// </summary>
        private bool CanToNewGraph()
        {
            bool result = false;

            //Get access to the active doc
            IAppDoc doc = EuphylliaAppWrap.Instance.ActiveDoc;

            if (doc != null)
            {
                if (doc.AllowedNewViewTypes().Contains((int)AppViewType.Graph))
                {
                    if (_expandedSelectedItemsData.Count > 0)
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when at least one selected item's document has a zone on the active graph and may
        /// be removed from it. Any document other than the graph's own qualifies. The graph's own
        /// document qualifies only when it is the sole file on the graph. Example: a graph owned by
        /// A that shows A and B is enabled for B but not for A alone.
        /// </summary>
        private bool CanOffGraph()
        {
            bool result = false;

            if (_expandedSelectedItemsData.Count > 0)
            {
                IAppView view = EuphylliaAppWrap.Instance.ActiveView;

                if (view != null)
                {
                    GraphTab graphView = view as GraphTab;

                    if (graphView != null && graphView.CanRemoveZones)
                    {
                        // The copy keeps the loop stable if the expanded selection list is changed
                        // while it runs.
                        List<SelectedItem> copySelectedItems = new List<SelectedItem>(_expandedSelectedItemsData);

                        List<ResultsDoc> filesOnGraph = GetFilesOnGraph(graphView, null);

                        int removeOkCount = 0;

                        foreach (SelectedItem selectedItem in copySelectedItems)
                        {
                            ResultsDoc document = selectedItem.Document;

                            if (filesOnGraph.Contains(document))
                            {
                                // Since && binds tighter than ||, this reads as (own document and
                                // the only file on the graph) or (another document).
                                if (document == graphView.Doc && filesOnGraph.Count == 1 || document != graphView.Doc)
                                {
                                    removeOkCount++;
                                }
                            }
                        }

                        // Only whether any item passed matters. The count itself is not used
                        // beyond that.
                        if (removeOkCount > 0)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Counts the distinct documents that have at least one zone on the graph, leaving out
        /// ignoreDocument. Pass null to count every document.
        /// </summary>
        public int CountFilesOnGraph(IAppView graphView, ResultsDoc ignoreDocument)
        {
            return GetFilesOnGraph(graphView, ignoreDocument).Count;
        }

        /// <summary>
        /// For each zone id in the graph's data settings, scans every open document from
        /// GetDocuments and collects each ResultsDoc that contains that zone. Documents appear in
        /// the order their first zone is met. The view's settings must be GraphViewSettings,
        /// because the result of that as cast is dereferenced directly. The null check only catches
        /// data settings of another type, which yields an empty list.
        /// </summary>
        private List<ResultsDoc> GetFilesOnGraph(IAppView graphView, ResultsDoc ignoreDocument)
        {
            List<ResultsDoc> result = new List<ResultsDoc>();

            GraphDataSettings dataSettings = ((graphView.Settings as GraphViewSettings).DataSettings as GraphDataSettings);

            if (dataSettings != null)
            {
                List<IAppDoc> docs = GetDocuments();

                for (int i = 0; i < dataSettings.ZoneCount; i++)
                {
                    Guid zoneId = dataSettings.GetZone(i);

                    for (int j = 0; j < docs.Count; j++)
                    {
                        ResultsDoc document = docs[j] as ResultsDoc;

                        if (document != null && document != ignoreDocument)
                        {
                            if (document.ContainsZone(zoneId))
                            {
                                // A document with several zones on the graph is listed only once.
                                if (!result.Contains(document))
                                {
                                    result.Add(document);
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True only when the active view is a spreadsheet that is not running and exactly one
        /// expanded item is selected from the active document.
        /// </summary>
        private bool CanToSpreadsheet()
        {
            bool result = false;
            IAppView view = EuphylliaAppWrap.Instance.ActiveView;
            
            if (view != null && !view.Settings.IsRunning)
            {
                SpreadsheetViewSettings viewSettings = view.Settings as SpreadsheetViewSettings;

                if (viewSettings != null)
                {
                    if (_expandedSelectedItemsData.Count == 1)
                    {
                        if (_expandedSelectedItemsData[0].Document == EuphylliaAppWrap.Instance.ActiveDoc)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Needs an active document that allows new Sheet views, a non-empty expanded selection
        /// drawn entirely from that document, and the instrument-state gate. Because &amp;&amp;
        /// short-circuits, the gate is only consulted when the selection test has already passed.
        /// </summary>
        private bool CanToNewSpreadsheet()
        {
            bool result = false;

            //Get access to the active doc
            IAppDoc doc = EuphylliaAppWrap.Instance.ActiveDoc;

            if(doc != null)
            {
                if (doc.AllowedNewViewTypes().Contains((int)AppViewType.Sheet))
                {
                    if (_expandedSelectedItemsData.Count > 0)
                    {
                        //Check if one of the zones from another file has been selected
                        bool otherFileSelected = false;

                        // The loop does not stop early. A single item from another document is
                        // enough to disable the command.
                        foreach (SelectedItem selectedItem in _expandedSelectedItemsData)
                        {
                            ResultsDoc document = selectedItem.Document;
                            if (document != EuphylliaAppWrap.Instance.ActiveDoc)
                            {
                                otherFileSelected = true;
                            }
                        }

                        result = !otherFileSelected;
                    }

                    result = result && ShowAndAllowSpreadsheetIfNotIdle();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true unless the instrument type is DiscoveryTGA and the instrument is not idle.
        /// In that case it returns the application's ShowAndAllowNewSpreadsheetIfNotIdle setting.
        /// </summary>
        private bool ShowAndAllowSpreadsheetIfNotIdle()
        {
            bool result = true;

            if (EuphylliaAppWrap.Instance.Instrument.InstrumentType == InstrumentType.DiscoveryTGA &&
                EuphylliaAppWrap.Instance.Instrument.RunState != RunState.Idle)
            {
                result = EuphylliaAppWrap.Instance.ShowAndAllowNewSpreadsheetIfNotIdle;
            }

            return result;
        }

        /// <summary>
        /// True only when the active view is a non-running spreadsheet and exactly one expanded
        /// item is selected whose zone id equals the sheet's ZoneId. This is the precondition
        /// OffSpreadsheet relies on.
        /// </summary>
        private bool CanOffSpreadsheet()
        {
            bool result = false;

            IAppView view = EuphylliaAppWrap.Instance.ActiveView;

            if (view != null && !view.Settings.IsRunning)
            {
                SpreadsheetViewSettings viewSettings = view.Settings as SpreadsheetViewSettings;
                if (viewSettings != null)
                {
                    if (_expandedSelectedItemsData.Count == 1)
                    {
                        if (_expandedSelectedItemsData[0].Zone.Id == viewSettings.ZoneId)
                        {
                            result = true;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Looks for the first selected document that either has both Results and Options, or has
        /// Results from the OpticalMicroscope or DiscoveryML instrument range. That document alone
        /// decides the answer, because the loop breaks there and later documents are not examined.
        /// With no such document the result is false.
        /// </summary>
        private bool CanShowOptions()
        {
            bool result = false;

            if (_selectedItemsData.Count > 0)
            {
                bool foundOptions = false;

                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    ResultsDoc document = selectedItem.Document;
                    
                    if (document.Results != null && document.Options != null)
                    {
                        foundOptions = document.Results.HasParametersToShow;
                        break;
                    }
                    else if(document.Results != null &&
                        (document.Results.InstrumentRange == InstrumentRange.OpticalMicroscope ||
                        document.Results.InstrumentRange == InstrumentRange.DiscoveryML) )
                    {
                        // For these instrument ranges, options can be shown only when the results
                        // hold at least one zone id and have parameters to show.
                        foundOptions = document.Results.ZoneIds.Count != 0 && document.Results.HasParametersToShow;
                        break;
                    }

                }

                result = foundOptions;
            }

            return result;
        }

        /// <summary>
        /// True as soon as any selected document has results with a scalar pool. False for an empty
        /// selection.
        /// </summary>
        private bool CanShowScalars()
        {
            bool result = false;

            if (_selectedItemsData.Count > 0)
            {
                bool foundScalars = false;

                foreach (SelectedItem selectedItem in _selectedItemsData)
                {
                    ResultsDoc document = selectedItem.Document;
                    if (document.Results != null && document.Results.ScalarPool != null)
                    {
                        foundScalars = true;
                        break;
                    }
                }

                result = foundScalars;
            }

            return result;
        }

        /// <summary>
        /// Always false unless the guardian is active and the current user has the results-log
        /// setting enabled. After that, one selected document is enough if it has results and a
        /// results log and is neither an overlay nor a report.
        /// </summary>
        private bool CanShowResultsLog()
        {
            bool result = false;
            var guardian = EuphylliaAppWrap.Instance.Guardian;

            if (guardian.Active && guardian.CurrentUser.IsEnabled(SettingConstants.ResultsLogEnabledSetting))
            {

                if (_selectedItemsData.Count > 0)
                {
                    bool foundLogs = false;

                    foreach (SelectedItem selectedItem in _selectedItemsData)
                    {
                        ResultsDoc document = selectedItem.Document;
                        if (document.Results != null && document.ResultsLog != null && !document.IsOverlayDoc && !document.IsReportDoc)
                        {
                            foundLogs = true;
                            break;
                        }
                    }

                    result = foundLogs;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts every document held by _modelExperiments. Unlike GetNotRunExperiment, it does not
        /// test IsExperimentDoc.
        /// </summary>
        public bool AnyNotRunExperiments()
        {
            return _modelExperiments.GetDocuments().Count > 0;
        }

        /// <summary>
        /// Returns the first document from _modelExperiments that is flagged IsExperimentDoc, or
        /// null when there is none.
        /// </summary>
        public ResultsDoc GetNotRunExperiment()
        {
            ResultsDoc result = null;

            List<ResultsDoc> docs = _modelExperiments.GetDocuments();

            if (docs.Count > 0)
            {
                foreach (ResultsDoc doc in docs)
                {
                    if (doc.IsExperimentDoc)
                    {
                        result = doc;

                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Closes each experiment document held by _modelExperiments, with
        /// InRemoveNotRunExperiments raised for the duration of the loop. The same checkResult,
        /// starting at OK, is passed by reference to every CloseDocument call, so whatever one call
        /// leaves in it is seen by the next. Returns true when the list is empty or every close ran
        /// through.
        /// </summary>
        public bool RemoveNotRunExperiments()
        {
            bool result = true;

            List<ResultsDoc> docs = _modelExperiments.GetDocuments();

            if (docs.Count > 0)
            {
                DialogResult checkResult = DialogResult.OK;
                InRemoveNotRunExperiments = true;

                foreach (ResultsDoc doc in docs)
                {
                    if (doc.IsExperimentDoc)
                    {
                        // As soon as CloseDocument returns true for a document, the loop stops and
                        // the method reports false. Later documents are left open.
                        if (CloseDocument(doc, false, ref checkResult))
                        {
                            result = false;

                            break;
                        }
                    }
                }

                InRemoveNotRunExperiments = false;
            }

            return result;
        }

        public bool CanFileNew()
        {
            return EuphylliaAppWrap.Instance.DocumentsManager.CanFileNew;
        }

        /// <summary>
        /// Needs CanFileNew and a non-empty selection, and every selected document must pass the
        /// per-document test. The loop does not break, so one failing document disables the
        /// command. The foreach casts each document to ResultsDoc, so the selection is expected to
        /// hold only ResultsDoc instances.
        /// </summary>
        private bool CanCopyExperiment()
        {
            bool result = CanFileNew() && _selectedItemsData.Count > 0;

            if (result)
            {
                var documents = GetSelectedDocuments();

                if (documents.Count > 0)
                {
                    foreach (ResultsDoc doc in documents)
                    {
                        // Short-circuit || means doc.Instrument.InstrumentType is read only after
                        // the first group has confirmed that Instrument is not null.
                        if (!(doc.HasResults && doc.Procedure != null && doc.Sample != null && doc.Instrument != null) || 
                            !EuphylliaAppWrap.Instance.CanLoadProcedure(doc.Instrument.InstrumentType))
                        {
                            result = false;
                        }
                    }
                }
            }

            return result;
        }

        public ResultsDoc CloneAsNewExperiment(ResultsDoc document)
        {
            ResultsDoc result = document.CloneAsNewExperiment();

            return result;
        }

        /// <summary>
        /// Runs the same check but discards the detected variable.
        /// </summary>
        private bool CanSplitFrequencyCycles()
        {
            Guid variable;
            return CanSplitFrequencyCycles(out variable);
        }

        /// <summary>
        /// True only when every selected results file has at least one zone containing a cycle. A
        /// zone is tested only if it has points and holds Temperature plus DEFrequency, tried
        /// first, or AngularFrequency. A cycle is a later return to the first point's value after
        /// at least one differing point. When the result is true, variable holds the frequency
        /// variable in which the last selected file's cycle was found. An empty selection gives
        /// false and Guid.Empty.
        /// </summary>
        private bool CanSplitFrequencyCycles(out Guid variable)
        {
            variable = Guid.Empty;
            bool result = false;

            //Find the selected Result Files
            List<IResultsFile> selectedResults = GetSelectedResults();

            if (selectedResults.Count > 0)
            {
                result = true;

                foreach (IResultsFile file in selectedResults)
                {
                    bool foundCycle = false;

                    for(int i = 0; i < file.Count && !foundCycle; i++)
                    {
                        IResultsZone zone = file[i];
                        if(zone.Matrix.PointCount > 0)
                        {
                            for(int j = 0; j < 2 && !foundCycle; j++)
                            {
                                // Test for varying frequency (RAD or HERTZ), and varying temperature.
                                variable = j == 0 ? VariableConstants.DEFrequency : VariableConstants.AngularFrequency;
                                if (zone.Matrix.ContainsVariable(VariableConstants.Temperature) && zone.Matrix.ContainsVariable(variable))
                                {
                                    // The match is relative: |next/first − 1| < 0.001. Starting at
                                    // 10, the value 10.009 matches but 10.02 does not.
                                    double tolerance = .001;
                                    int count = zone.Matrix.PointCount;

                                    double frequency = zone.Matrix.GetDouble(variable, 0);
                                    int lastChange = 0;
                                    for (int k = 1; k < count && !foundCycle; k++)
                                    {
                                        double nextFrequency = zone.Matrix.GetDouble(variable, k);

                                        if (Math.Abs(nextFrequency / frequency - 1.0) < tolerance)
                                        {
                                            // Consecutive matches do not count. The sequence
                                            // 1,1,1,10 only moves lastChange forward, while
                                            // 1,10,100,1 finds a cycle at k=3 because 3 > 0+1.
                                            if (k > lastChange + 1)
                                                foundCycle = true;

                                            lastChange = k;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (!foundCycle)
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Splits each affected zone into one zone per cycle, each a contiguous frequency sweep. It
        /// uses the variable found by the check.
        /// </summary>
        private void SplitFrequencyCycles()
        {
            Guid variable;
            if (CanSplitFrequencyCycles(out variable))
            {
                SplitFrequencyCycles(false, variable);
            }
        }

        /// <summary>
        /// Uses the same check and variable, but groups points by distinct frequency value instead.
        /// Each new zone then holds the temperature sweep measured at one frequency.
        /// </summary>
        private void SplitTemperatureCycles()
        {
            Guid variable;
            if (CanSplitFrequencyCycles(out variable))
            {
                SplitFrequencyCycles(true, variable);
            }
        }

        /// <summary>
        /// For each selected document, builds a new document from a copy of it and marks it
        /// Finished. Each zone with a repeat is replaced by new zones appended to the copy. The
        /// originals are removed afterwards, and the copy gets a Graph or ExpressTab view, a
        /// Transform log record and a derived file name before it is passed to Add.
        /// </summary>
        private void SplitFrequencyCycles(bool intoTemperatureSweeps, Guid variable)
        {
            //Find the selected Result Files
            List<IAppDoc> selectedDocuments = GetSelectedDocuments();

            //Create replacement documents, with zones per selected frequency
            foreach (IAppDoc document in selectedDocuments)
            {
                ResultsDoc newDocument = new ResultsDoc();
                // From here on every edit is made to newDocument.Results, the copy's results.
                newDocument.CopyFromOverrideCloneCheck(document);
                newDocument.RunningState = RunningState.Finished;

                IResultsFile file = newDocument.Results;
                int countZones = file.Count;

                List<int> removedZones = new List<int>();
                List<Guid> addedZones = new List<Guid>();

                // For each zone, splitting points are defined by crossings to the same value as the first point, to within 0.1%.
                // By definition a crossing to the same value within .1% is considered a cycle.

                for (int i = 0; i < countZones; i++)
                {
                    IResultsZone zone = file[i];

                    if(zone.Matrix.PointCount > 0)
                    {
                        Guid matchingVariable;

                        // If angular frequency is used, check whether the views display the non angular frequency instead
                        if (variable == VariableConstants.AngularFrequency)
                        {
                            List<IAppViewSettings> viewFiles = document.Views;
                            foreach(IAppViewSettings view in viewFiles)
                            {
                                if (view.DataProcedureSettings is IAppViewVariableDataProcedureSettings)
                                {
                                    if ((view.DataProcedureSettings as IAppViewVariableDataProcedureSettings).DisplayedVariables.Contains(VariableConstants.Frequency))
                                    {
                                        variable = VariableConstants.Frequency;
                                    }
                                }
                            }
                        }

                        if(variable == VariableConstants.AngularFrequency)
                        {
                            if(zone.Matrix.ContainsVariable(VariableConstants.EPrime) == true)
                            {
                                variable = VariableConstants.Frequency;
                            }
                        }

                        // For cycle splitting both variables are the frequency variable. For
                        // temperature sweeps they differ, and that choice picks the grouping
                        // branch below.
                        matchingVariable = intoTemperatureSweeps ? VariableConstants.Temperature : variable;

                        double tolerance = .001;

                        // A zone that lacks the chosen variable, for example after the switch to
                        // Frequency, is left untouched.
                        if (zone.Matrix.ContainsVariable(variable))
                        {
                            // Each entry is the first point index of a cycle. Index 0 is seeded
                            // here, and the loop starts at j=0, where point 0 matches itself
                            // without being added again. Example values 1,10,100,1,10,100,1,10
                            // give [0,3,6].
                            List<int> pointIndexes = new List<int>();
                            pointIndexes.Add(0);

                            int count = zone.Matrix.PointCount;

                            double frequency = zone.Matrix.GetDouble(variable, 0);
                            int lastChange = 0;
                            List<double> frequencies = new List<double>();

                            for (int j = 0; j < count; j++)
                            {
                                double nextFrequency = zone.Matrix.GetDouble(variable, j);

                                if (Math.Abs(nextFrequency / frequency - 1.0) < tolerance)
                                {
                                    if (j > lastChange + 1)
                                    {
                                        pointIndexes.Add(j);
                                    }

                                    lastChange = j;
                                }

                                //Store the list of unique Frequency/Temperature values found in the file
                                int frequenciesCount = frequencies.Count;
                                // Distinct values are collected with the same 0.1% tolerance
                                // against every value already stored. The example above yields
                                // [1,10,100].
                                bool addFrequency = true;
                                for (int k = 0; k < frequenciesCount; k++)
                                {
                                    if (Math.Abs(nextFrequency / frequencies[k] - 1.0) < tolerance)
                                    {
                                        addFrequency = false;
                                    }
                                }
                                if (addFrequency)
                                {
                                    frequencies.Add(nextFrequency);
                                }
                            }

                            // Only zones with at least one return to the first value are replaced.
                            // All other zones stay in the copy as they are.
                            if (pointIndexes.Count > 1)
                            {
                                //Remove the selected zone
                                removedZones.Add(i);

                                //We're going to split what we found in a single zone into N new zones -- one per frequency
                                int frequencyCount = (matchingVariable == variable) ? pointIndexes.Count : frequencies.Count;

                                for (int j = 0; j < frequencyCount; j++)
                                {
                                    //Create a new zone
                                    IResultsZone newZone = file.AddZone(ProcedureType.SpacesScan, AddDefaultVariables.No, false, false, false, false);

                                    //Copy in the frequency zone
                                    newZone.CopyFrom(zone);

                                    //Delete the points we don't want
                                    if (matchingVariable == variable)
                                    {
                                        // The tail is cut first so the start index of the segment
                                        // stays valid. With 8 points and [0,3,6]: zone 0 keeps
                                        // points 0–2, zone 1 cuts 6–7 and then 0–2 and keeps 3–5,
                                        // and zone 2, the last, only cuts 0–5 and keeps 6–7.
                                        if (j != frequencyCount - 1)
                                        {
                                            int index = pointIndexes[j + 1];
                                            newZone.Matrix.RemovePoint(index, (count - index));
                                        }

                                        if (j != 0)
                                        {
                                            int index = pointIndexes[j];
                                            newZone.Matrix.RemovePoint(0, index);
                                        }
                                    }
                                    else
                                    {
                                        //Remove each point whose frequency doesn't match the zone's frequency
                                        double theFrequency = frequencies[j];
                                        int count2 = newZone.Matrix.PointCount;
                                        // Walking backwards means each removal only shifts points
                                        // that have already been visited. In the example the zone
                                        // for 10 keeps points 1, 4 and 7.
                                        for (int k = count2 - 1; k >= 0; k--)
                                        {
                                            double myFrequency = newZone.Matrix.GetDouble(variable, k);
                                            if (Math.Abs(myFrequency / theFrequency - 1.0) >= tolerance)
                                            {
                                                newZone.Matrix.RemovePoint(k);
                                            }
                                        }
                                    }

                                    //Find the matching variable, find its average value and rename the zone
                                    //based on that value
                                    Guid matchingVariable2 = (intoTemperatureSweeps ? variable : VariableConstants.Temperature);
                                    // The averaged zone always has points. Cycle segments start at
                                    // strictly increasing indexes, and each distinct value came
                                    // from a point that matches itself, so that point survives the
                                    // filter.
                                    double avg = 0.0;
                                    for (int k = 0; k < newZone.Matrix.PointCount; k++)
                                    {
                                        avg += newZone.Matrix.GetDouble(matchingVariable2, k);
                                    }
                                    avg /= newZone.Matrix.PointCount;

                                    // If the variable is not found, the zone keeps the name copied
                                    // from the original.
                                    Variable theVariable = VariablesManager.Instance.FindVariable(matchingVariable2);
                                    if (theVariable != null)
                                    {
                                        if (!intoTemperatureSweeps)
                                        {
                                            avg = theVariable.ConvertToDisplay(avg, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences);
                                            // Rounds the display value to one decimal before
                                            // formatting. For example, 25.04 becomes 250.4, rounds
                                            // to 250 and prints as 25.0.
                                            avg = Math.Round(avg * 10.0) / 10.0;		// Need less digits on the name

                                            newZone.Name = string.Format("{0} ({1}", Properties.Resources.FrequencySweep, avg.ToString("f1"));
                                        }
                                        else
                                        {
                                            // In this branch intoTemperatureSweeps is always true,
                                            // so the ternary always yields TemperatureSweep. The
                                            // average frequency is formatted by the variable
                                            // itself.
                                            newZone.Name = string.Format("{0} ({1}", intoTemperatureSweeps ?
                                                Properties.Resources.TemperatureSweep :
                                                Properties.Resources.FrequencySweep,
                                                theVariable.Format(avg, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences));
                                        }

                                        // Completes the name as "label (value units)", or "label
                                        // (value)" when the variable has no current unit text.
                                        string unitsString = theVariable.GetCurrentUnits(EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences);
                                        if (!string.IsNullOrEmpty(unitsString))
                                        {
                                            newZone.Name += string.Format(" {0})", unitsString);
                                        }
                                        else
                                        {
                                            newZone.Name += ")";
                                        }
                                    }
                                    // The ramp type depends on the zone's procedure type after the
                                    // copy and on the split direction. Zones of other procedure
                                    // types keep the copied value.
                                    if (newZone.ProcedureType == ProcedureType.IsothermalTime)
                                    {
                                        newZone.RampType = intoTemperatureSweeps ? 3 : 1;
                                    }
                                    else if (newZone.ProcedureType == ProcedureType.MultiStress)
                                    {
                                        newZone.RampType = intoTemperatureSweeps ? 1 : 2;
                                    }

                                    // Runs over the full remaining point range after trimming, so
                                    // it covers exactly the points this zone keeps.
                                    newZone.BackupPoints(0, newZone.Matrix.PointCount, true);

                                    addedZones.Add(newZone.Id);
                                }
                            }
                        }
                    }
                }

                //Remove old zones
                for (int i = removedZones.Count - 1; i >= 0; i--)
                {
                    file.RemoveZone(removedZones[i]);
                }

                // Documents with an Express procedure get an ExpressTab view. All others get a
                // Graph view.
                AppViewType viewType = (newDocument.Procedure != null && newDocument.Procedure.IsExpress) ? AppViewType.ExpressTab : AppViewType.Graph;
                newDocument.AddView(newDocument.CreateViewSettings(viewType));

                //Add Results log message
                string txt = string.Format(Properties.Resources.ResultsLogFileCreatedTransformSingleFile,
                    intoTemperatureSweeps ? Properties.Resources.SplitTemperatureCycles : Properties.Resources.SplitFrequencyCycles,
                    document.FileName);
                // The log text names the transform and the source document's file name.
                newDocument.AddResultsLogRecord(ResultsLogItemType.Transform, 12003, txt, string.Empty);

                //Finally, alter the new document's filename so it's not the same as the original
                string filename = document.FileName;
                // Path.GetFileNameWithoutExtension drops both the directory and the extension.
                // "run1.ext" therefore becomes "run1", followed by a space, the split-cycles
                // modifier and the document's default extension.
                filename = Path.GetFileNameWithoutExtension(filename);
                newDocument.FileName = string.Format("{0} {1}{2}", filename, Properties.Resources.FileNameModifierSplitCycles, newDocument.DefaultFileExtension);

                // Registers the new document. The selected source document is not closed or
                // replaced by this method.
                Add(newDocument);
            }
        }

        /// <summary>
        /// Checks only the active document. It must be a ResultsDoc that is none of the analysis,
        /// experiment, overlay or report kinds.
        /// </summary>
        private bool CanFileSaveAsOtherJelly()
        {
            bool result = false;

            ResultsDoc document = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

            if (document != null && !document.IsAnalysisDoc && !document.IsExperimentDoc && !document.IsOverlayDoc && !document.IsReportDoc)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// A null or empty selection gives false. Otherwise every selected document must be
        /// non-null and none of the analysis, experiment or overlay kinds, while report documents,
        /// unlike in CanFileSaveAsOtherJelly, are allowed. The foreach casts each item to
        /// ResultsDoc, so a null entry reaches the null check and disables the command.
        /// </summary>
        private bool CanFileSaveAsOther()
        {
            List<IAppDoc> documents = GetSelectedDocuments();
            bool result = true;

            if (documents == null || documents.Count == 0) return false;


            foreach (ResultsDoc document in documents)
            {
                if (!(document != null && !document.IsAnalysisDoc && !document.IsExperimentDoc) || document.IsOverlayDoc)
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
