/*
 * Lets callers script the application's active graph view: add annotations, set axis scaling and
 * displayed variables, select curves or point ranges, move result zones into new or existing graph
 * and spreadsheet views, build overlays, stamp selections and start derivative, smoothing,
 * transform and rotate analyses. Most public methods first find the active GraphTab through
 * getGraphTab, which reads the active document's active view settings and their physical view. UI
 * work is then passed to EuphylliaAppWrap.Instance.InvokeForUI. Axis and variable edits follow one
 * sequence: refresh, suspend redraw and undo, open a Transaction on the host document, lock the
 * graph, edit, then resume undo, unlock and resume redraw. The private getGraphZone overloads pick
 * the zone that selection and overlay methods work on. The option properties read and write the
 * shared AnalysisOptions.Instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using Trios.Analysis;
using Trios.DocTabs;
using Trios.Graph;
using Trios.Spreadsheet;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General.EAVDataFormat;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using Immutable2;
using System.Drawing;
using Trios.PyThunkHelpers.Clone;
using CalroVex.Utils;
using GraphCurveDefinition = Trios.Graph.GraphCurveDefinition;

namespace Trios.PyThunkHelpers
{
    /// <summary>
    /// Instance() creates one object on first use, keeps it in _instance and returns that same
    /// object on every later call. The constructor is protected, so other code gets the helper
    /// through Instance().
    /// </summary>
    internal class TriosGraphHelper : IGraphHelper
    {
        #region Members
        /// <summary>
        /// Stays null until the first Instance() call and then keeps the object that call created.
        /// </summary>
        private static TriosGraphHelper _instance = null;

        #endregion Members

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        protected TriosGraphHelper()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Create or Retrieve a Singleton instance.
        /// </summary>
        /// <returns></returns>
        internal static TriosGraphHelper Instance()
        {
            // The first call creates the helper; every later call returns the stored object.
            if (_instance == null) _instance = new TriosGraphHelper();
            return _instance;
        }

        #region IGraphHelper Members

        /// <summary>
        /// Returns true on every path, including when no graph tab is active and nothing is drawn.
        /// A null annotationText throws at the Replace call.
        /// </summary>
        public bool AddAnnotationToActiveGraph(string annotationText, string color, int x, int y)
        {
            // Turns the two-character sequence of a backslash followed by n into a real line
            // break, so a script string such as a\nb written with a literal backslash becomes a
            // two-line annotation.
            annotationText = annotationText.Replace("\\n", "\n");
            // One-character text is padded with a trailing space, so "A" is stored as "A ". Empty
            // text is left as it is.
            if (annotationText.Length == 1)
                annotationText += " ";

            // getGraphTab returns null when the active view is not a graph or has no physical view
            // yet. In that case no annotation is added.
            GraphTab graph = getGraphTab();
            if (graph != null)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    // The colour is looked up by name with Color.FromName, for example "Red". The
                    // integer x and y become a PointF. The two boolean arguments are passed as
                    // they stand.
                    graph.Graph.Annotations.AddAnnotation(annotationText, Color.FromName(color), new PointF(x, y), true, false);
                });
            }

            return true;
        }

        /// <summary>
        /// Throws NotSupportedException on every call.
        /// </summary>
        public Bitmap GetActiveGraphBitmap()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resolves each short variable name to an id and replaces what every axis shows. xVar goes
        /// to X1, yLeftVars to Y1, yRightVars to Y2, y2LeftVars to Y3 and y2RightVars to Y4.
        /// </summary>
        public bool SetActiveGraphVariables(string xVar, List<string> yLeftVars, List<string> yRightVars, List<string> y2LeftVars, List<string> y2RightVars)
        {
            // The name lookups are arguments inside the delegate, so they run together with the
            // axis edit inside ProxyHelpers.InvokeForUIRtn.
            ProxyHelpers.InvokeForUIRtn(delegate ()
            {
                this.setActiveGraphVariables(
                    ProxyHelpers.GetVariableIdFromShortName(xVar),
                    ProxyHelpers.BuildVarGuidList(yLeftVars),
                    ProxyHelpers.BuildVarGuidList(yRightVars),
                    ProxyHelpers.BuildVarGuidList(y2LeftVars),
                    ProxyHelpers.BuildVarGuidList(y2RightVars)
                    );
            });

            // Returns true whether or not any name resolved or a graph was present.
            return true;
        }

        /// <summary>
        /// Switches one axis between log and linear scale inside the shared suspend, transaction
        /// and lock sequence.
        /// </summary>
        public void SetAxisLog(GraphAxisId axisId, bool bLog)
        {
            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                // graph is used without a null check below, so the active view must be a graph
                // with a physical view.
                GraphTab graph = getGraphTab();

                IGraphLock gl = null;

                //Protect against excessive redraws
                graph.Graph.Refresh();
                // Redraw and undo are suspended before the transaction and lock. This keeps the
                // single property change from producing intermediate repaints or undo entries.
                graph.Graph.SuspendRedraw();
                graph.Graph.SuspendUndo();
                using (Transaction tr = Transaction.On(graph.HostDocument))
                {
                    // When LockGraph returns null the axis is left unchanged. Undo and redraw are
                    // still resumed, and UnlockGraph then receives null.
                    gl = graph.Graph.LockGraph();
                    if (gl != null)
                    {
                        // fromGraphAxisId returns null for any id other than XAxis1 and YAxis1 to
                        // YAxis4. For such an id the next line throws.
                        IAxis axis = fromGraphAxisId(graph, axisId);

                        graph.Graph.SuspendUndo();
                        axis.LogScale = bLog;
                    }
                    // Resumes in the reverse order of suspension, first undo and then redraw, and
                    // still inside the using block, so both run before the transaction is
                    // disposed.
                    graph.Graph.ResumeUndo();
                    graph.Graph.UnlockGraph(gl);
                    graph.Graph.ResumeRedraw();
                }
            });
        }

        /// <summary>
        /// Same sequence as SetAxisLog. Clearing IsManualScale drops any fixed ManualRange set by
        /// SetAxisScale and returns the axis to its own range.
        /// </summary>
        public void SetAxisAutoScale(GraphAxisId axisId)
        {
            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                GraphTab graph = getGraphTab();

                IGraphLock gl = null;

                //Protect against excessive redraws
                graph.Graph.Refresh();
                graph.Graph.SuspendRedraw();
                graph.Graph.SuspendUndo();
                using (Transaction tr = Transaction.On(graph.HostDocument))
                {
                    gl = graph.Graph.LockGraph();
                    if (gl != null)
                    {
                        IAxis axis = fromGraphAxisId(graph, axisId);

                        // Only this flag changes. A ManualRange stored earlier is not cleared.
                        axis.Scaling.IsManualScale = false;
                        graph.Graph.SuspendUndo();
                    }
                    graph.Graph.ResumeUndo();
                    graph.Graph.UnlockGraph(gl);
                    graph.Graph.ResumeRedraw();
                }
            });
        }

        /// <summary>
        /// Fixes an axis to a caller-given range. For example, SetAxisScale(YAxis1, 0, 100) sets Y1
        /// to 0..100. The bounds are stored as given and their order is not checked.
        /// </summary>
        public void SetAxisScale(GraphAxisId axisId, double minValue, double maxValue)
        {
            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                GraphTab graph = getGraphTab();

                IGraphLock gl = null;

                //Protect against excessive redraws
                graph.Graph.Refresh();
                graph.Graph.SuspendRedraw();
                graph.Graph.SuspendUndo();
                using (Transaction tr = Transaction.On(graph.HostDocument))
                {
                    gl = graph.Graph.LockGraph();
                    if (gl != null)
                    {
                        IAxis axis = fromGraphAxisId(graph, axisId);

                        // The manual flag is set before the range, so the range takes effect for a
                        // manually scaled axis.
                        axis.Scaling.IsManualScale = true;

                        axis.Scaling.ManualRange = new DoubleRange(minValue, maxValue);

                        graph.Graph.SuspendUndo();
                    }
                    graph.Graph.ResumeUndo();
                    graph.Graph.UnlockGraph(gl);
                    graph.Graph.ResumeRedraw();
                }
            });
        }

        /// <summary>
        /// Selects the whole curve of a named variable in the graph's first zone. Returns false
        /// when the name does not resolve, the active view is not a graph, no Y axis shows the
        /// variable, or no zone is found.
        /// </summary>
        public bool SelectVariable(string signalName)
        {
            bool brtn = false;
            Guid signalId = ProxyHelpers.GetVariableIdFromShortName(signalName);
            // GetVariableIdFromShortName yields Guid.Empty for an unknown name. That case is
            // rejected here, before any UI work is queued.
            if (this.IsGraphView && signalId != Guid.Empty)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    GraphTab graph = getGraphTab();

                    bool bfound = false;
                    GraphAxisId foundAxis = GraphAxisId.XAxis1;
                    // Enum.GetValues returns the axis ids in ascending numeric order, so the first
                    // Y axis in that order that holds the variable ends the search.
                    foreach (GraphAxisId axisId in Enum.GetValues(typeof(GraphAxisId)))
                    {
                        // The X axis is skipped, so only a variable plotted against X can be
                        // selected as a curve.
                        if (axisId == GraphAxisId.XAxis1)
                            continue;

                        // The axis lookup and ContainsVariable run for every remaining enum value.
                        // A GraphAxisId member outside the five mapped ones would give a null axis
                        // here.
                        if (fromGraphAxisId(graph, axisId).ContainsVariable(signalId))
                        {
                            bfound = true;
                            foundAxis = axisId;
                            break;
                        }
                    }
                    if (bfound)
                    {
                        // The previous selection is cleared first, so only this curve ends up
                        // selected. This call passes true as its first argument, while the range
                        // and index versions pass false.
                        graph.Graph.Selection.ClearSelectedObjects(true, false);

                        // getGraphZone returns the zone of the graph's first zone definition, and
                        // only when the document still contains it. When it returns null, brtn
                        // stays false.
                        IResultsZone zone = getGraphZone(graph);
                        if (zone != null)
                            brtn = graph.Graph.Selection.SelectCurve(signalId, zone.Matrix, true);
                    }
                });
            }

            return brtn;
        }

        /// <summary>
        /// Like SelectVariable, but it selects only the points whose X display values are nearest
        /// to minValue and maxValue, converted to point indices by getClosestIndexRange.
        /// </summary>
        public bool SelectVariableRange(string signalName, double minValue, double maxValue)
        {
            bool brtn = false;
            Guid signalId = ProxyHelpers.GetVariableIdFromShortName(signalName);
            if (this.IsGraphView && signalId != Guid.Empty)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    GraphTab graph = getGraphTab();

                    bool bfound = false;
                    GraphAxisId foundAxis = GraphAxisId.XAxis1;
                    foreach (GraphAxisId axisId in Enum.GetValues(typeof(GraphAxisId)))
                    {
                        if (axisId == GraphAxisId.XAxis1)
                            continue;

                        if (fromGraphAxisId(graph, axisId).ContainsVariable(signalId))
                        {
                            bfound = true;
                            foundAxis = axisId;
                            break;
                        }
                    }
                    if (bfound)
                    {
                        graph.Graph.Selection.ClearSelectedObjects(false, false);

                        // The bounds are in X-axis display units. For example, with X display
                        // values 0,1,2,3,4, minValue 3.6 and maxValue 0.8 give the nearest indices
                        // 4 and 1.
                        IntRange minMax = getClosestIndexRange(graph, minValue, maxValue);
                        // Ordering the pair allows reversed bounds. In the example, 4 and 1 become
                        // Min 1 and Max 4 before SelectPoints is called.
                        minMax.Order();

                        IResultsZone zone = getGraphZone(graph);
                        if (zone != null)
                            brtn = graph.Graph.Selection.SelectPoints(minMax.Min, minMax.Max, signalId, zone.Matrix);
                    }
                });
            }

            return brtn;
        }

        /// <summary>
        /// Same search as SelectVariableRange, but the caller passes raw point indices. They go to
        /// SelectPoints without conversion or reordering.
        /// </summary>
        public bool SelectVariableIndices(string signalName, int iMinValue, int iMaxValue)
        {
            bool brtn = false;
            Guid signalId = ProxyHelpers.GetVariableIdFromShortName(signalName);
            if (this.IsGraphView && signalId != Guid.Empty)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    GraphTab graph = getGraphTab();

                    bool bfound = false;
                    GraphAxisId foundAxis = GraphAxisId.XAxis1;
                    foreach (GraphAxisId axisId in Enum.GetValues(typeof(GraphAxisId)))
                    {
                        if (axisId == GraphAxisId.XAxis1)
                            continue;

                        if (fromGraphAxisId(graph, axisId).ContainsVariable(signalId))
                        {
                            bfound = true;
                            foundAxis = axisId;
                            break;
                        }
                    }
                    if (bfound)
                    {
                        // The earlier selection is cleared so only the requested index span of
                        // this curve remains selected.
                        graph.Graph.Selection.ClearSelectedObjects(false, false);

                        IResultsZone zone = getGraphZone(graph);
                        if (zone != null)
                            brtn = graph.Graph.Selection.SelectPoints(iMinValue, iMaxValue, signalId, zone.Matrix);
                    }
                });
            }

            return brtn;
        }

        /// <summary>
        /// Create a new graph window and sends the specified zone to that window.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="zoneIndex"></param>
        /// <returns></returns>
        public bool SendZoneToNewGraph(IAppDoc doc, int zoneIndex)
        {
            // The as-cast gives null for a document that is not a results document. The method
            // then returns false without creating a view.
            IResultsDoc activeDoc = doc as IResultsDoc;

            if (activeDoc != null)
            {
                IResultsFile zones = activeDoc.Results;
                // Accepts only indices from 0 to Count-1. With 3 zones, index 3 or -1 returns
                // false.
                if (zones.Count > zoneIndex && zoneIndex >= 0)
                {
                    Guid zoneId = zones[zoneIndex].Id;

                    // The settings object is created on the calling thread. Adding it to the
                    // document, activating it and attaching the zone happen together in the UI
                    // delegate.
                    IAppViewSettings newViewSettings = activeDoc.CreateViewSettings(AppViewType.Graph);

                    //Setting the active view should create the physical view
                    EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                    {
                        activeDoc.AddView(newViewSettings);
                        activeDoc.ActiveView = newViewSettings;
                        // This assumes graph view settings carry GraphDataSettings. Otherwise gds
                        // is null and AddZone throws.
                        GraphDataSettings gds = newViewSettings.DataSettings as GraphDataSettings;
                        gds.AddZone(zoneId);

                    });

                    // naive waiting by checking for a physical view
                    do
                    {
                        // The calling thread sleeps in 500 ms steps until the new settings report
                        // a physical view, and only then returns true. The polling has no timeout.
                        System.Threading.Thread.Sleep(500);
                    } while (!newViewSettings.HasPhysicalView);

                    //note: this will exit while the view may be in a  strange state, e.g. axis scaling so the caller should wait.

                    return true;
                }
            }

            // Reached when doc is not a results document or zoneIndex is out of range.
            return false;
        }

        /// <summary>
        /// Sends the specified zone to the active graph.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="zoneIndex"></param>
        /// <returns></returns>
        public bool SendZoneToActiveGraph(IAppDoc doc, int zoneIndex)
        {
            // Unlike SendZoneToNewGraph, the zone is added on the calling thread, with no
            // InvokeForUI.
            IResultsDoc activeDoc = doc as IResultsDoc;

            //Check for the active view to be a graph. Should hava happened when the document was activate, but..
            IAppView realView = activeDoc != null ? activeDoc.ActivePhysicalView : null;
            // The check uses the active physical view's settings, so a graph whose window has not
            // been created yet does not count.
            if (activeDoc != null && realView != null && realView.Settings is GraphViewSettings)
            {
                IResultsFile zones = activeDoc.Results;
                GraphDataSettings gds = (realView.Settings as GraphViewSettings).DataSettings as GraphDataSettings;
                if (zones.Count > zoneIndex && zoneIndex >= 0)
                {
                    Guid zoneId = zones[zoneIndex].Id;
                    gds.AddZone(zoneId);
                    // Returns true only when the index is valid. With no active physical graph
                    // view, or an index outside 0 to Count-1, it returns false.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the specified zone to the active graph.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="zoneId"></param>
        /// <returns></returns>
        public bool SendZoneIdActiveGraph(IAppDoc doc, Guid zoneId)
        {
            // Takes a zone id directly. The id is not checked against the document's zones before
            // it is added.
            IResultsDoc activeDoc = doc as IResultsDoc;

            //Check for the active view to be a graph. Should hava happened when the document was activate, but..
            IAppView realView = activeDoc != null ? activeDoc.ActivePhysicalView : null;
            // Returns true as soon as the active physical view is a graph. The AddZone call is
            // handed to the UI thread.
            if (realView != null && realView.Settings is GraphViewSettings)
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {

                    GraphDataSettings gds = (realView.Settings as GraphViewSettings).DataSettings as GraphDataSettings;
                    gds.AddZone(zoneId);

                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Create a new spreadsheet window and sends the specified zone to that window.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="zoneIndex"></param>
        /// <returns></returns>
        public bool SendZoneToNewSpreadsheet(IAppDoc doc, int zoneIndex)
        {
            // Same flow as SendZoneToNewGraph for a spreadsheet view, but the view is added and
            // activated on the calling thread.
            IResultsDoc activeDoc = doc as IResultsDoc;

            if (activeDoc != null)
            {
                IResultsFile zones = activeDoc.Results;
                if (zones.Count > zoneIndex && zoneIndex >= 0)
                {
                    Guid zoneId = zones[zoneIndex].Id;

                    IAppViewSettings vs = activeDoc.CreateViewSettings(AppViewType.Sheet);

                    //Setting the active view should create the physical view
                    activeDoc.AddView(vs);
                    activeDoc.ActiveView = vs;
                    GraphDataSettings gds = vs.DataSettings as GraphDataSettings;
                    // Sheet view settings are expected to carry SpreadsheetDataSettings. Otherwise
                    // sds is null and AddZone throws.
                    SpreadsheetDataSettings sds = vs.DataSettings as SpreadsheetDataSettings;
                    sds.AddZone(zoneId);

                    // naive waiting by checking for a physical view
                    do
                    {
                        // Blocks in 500 ms sleeps until the spreadsheet view has a physical view,
                        // as in SendZoneToNewGraph.
                        System.Threading.Thread.Sleep(500);
                    } while (!vs.HasPhysicalView);

                    //note: this will exit while the view may be in a  strange state, e.g. axis scaling so the caller should wait.

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the specified zone to the active graph.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="zoneIndex"></param>
        /// <returns></returns>
        public bool GraphRemoveStepIndex(IAppDoc doc, int zoneIndex)
        {
            // Removes the zone at zoneIndex from the active physical graph view. The requirements
            // on the view and the index are the same as in SendZoneToActiveGraph.
            IResultsDoc activeDoc = doc as IResultsDoc;

            //Check for the active view to be a graph. Should hava happened when the document was activate, but..
            IAppView realView = activeDoc != null ? activeDoc.ActivePhysicalView : null;
            if (activeDoc != null && realView != null && realView.Settings is GraphViewSettings)
            {
                IResultsFile zones = activeDoc.Results;
                GraphDataSettings gds = (realView.Settings as GraphViewSettings).DataSettings as GraphDataSettings;
                if (zones.Count > zoneIndex && zoneIndex >= 0)
                {
                    // The index selects a zone of the document, which need not be shown in this
                    // graph. The ContainsZone check below handles that case.
                    Guid zoneId = zones[zoneIndex].Id;

                    //Verify removal
                    if (gds.ContainsZone(zoneId))
                        gds.RemoveZone(zoneId);
                    else
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, Properties.NotificationNumber.NotifyGraphZoneRemoveFailed, Properties.Resources.GraphActionZoneRemoveFailed);

                    // Returns true for any valid index, including when the zone was not in the
                    // graph and only an error notification was posted without a dialog.
                    return true;
                }
            }

            return false;
        }

        public bool LoadGraphVariables(string fileName)
        {
            // brtn changes only inside the UI delegate. It stays false when the view is not a
            // graph, the file does not exist, there is no graph tab, or loading throws.
            bool brtn = false;
            if (this.IsGraphView)
            {
                if (System.IO.File.Exists(fileName))
                {
                    GraphTab gt = getGraphTab();
                    if (gt != null)
                    {
                        EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                        {
                            try
                            {
                                // The tab is looked up again inside the delegate and used through
                                // its IGraphTabHelper interface to load the variables file.
                                IGraphTabHelper graphHelper = getGraphTab();
                                if (graphHelper != null)
                                {
                                    graphHelper.LoadGraphVariables(fileName);
                                    brtn = true;
                                }
                            }
                            catch (Exception)
                            {
                                brtn = false;
                            }
                        });
                    }
                }
            }

            return brtn;
        }

        /// <summary>
        /// Same checks as LoadGraphVariables without the outer tab lookup. There is no try/catch,
        /// so an exception thrown by LoadGraphSettings is not turned into false.
        /// </summary>
        public bool LoadGraphSettings(string fileName)
        {
            bool brtn = false;
            if (this.IsGraphView && System.IO.File.Exists(fileName))
            {
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    IGraphTabHelper graphHelper = getGraphTab();
                    if (graphHelper != null)
                    {
                        graphHelper.LoadGraphSettings(fileName);
                        brtn = true;
                    }
                });
            }

            return brtn;
        }

        public IAppDoc CreateNewOverlay()
        {
            IAppDoc overlayDoc = null;
            // The document is created inside the UI delegate. overlayDoc keeps its null start
            // value unless the delegate has assigned it.
            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                overlayDoc = EuphylliaAppWrap.Instance.ResultsManager.Create(ResultsDocType.Doc, ResultsDocCreationType.NewOverlay);
            });

            return overlayDoc;
        }
        /// <summary>
        /// Same as CreateNewOverlay but asks the results manager for a ControlChartDoc, still
        /// created as a new overlay.
        /// </summary>
        public IAppDoc CreateNewControlChart()
        {
            IAppDoc overlayDoc = null;
            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                overlayDoc = EuphylliaAppWrap.Instance.ResultsManager.Create(ResultsDocType.ControlChartDoc, ResultsDocCreationType.NewOverlay);
            });
            
            return overlayDoc;

        }

        /// <summary>
        /// Builds a new overlay document whose single graph view copies the layout of the first
        /// graph view found in docs, then adds one zone from each document and shows the window. If
        /// no document has a graph view, the default settings from CreateDefaultViewSettings are
        /// used.
        /// </summary>
        public void SendAllToNewOverlay(List<IAppDoc> docs)
        {
            GraphViewSettings newVS = GraphTab.CreateDefaultViewSettings();

            // Clone the first graph viewsettings againts the new viewsettings
            bool foundGraph = false;
            {
                foreach (IAppDoc doc in docs)
                {
                    // Only the first GraphViewSettings is copied. The inner break and the
                    // foundGraph check end both loops at that view.
                    foreach (IAppViewSettings vs in doc.Views)
                    {
                        if (vs is GraphViewSettings)
                        {
                            GraphViewSettings gvs = vs as GraphViewSettings;
                            // Copies the settings by writing them to a memory stream and reading
                            // them back into newVS.
                            using (var ms = new System.IO.MemoryStream())
                            {
                                // leaveOpen keeps the MemoryStream usable after the BinaryWriter
                                // is disposed. Disposing the writer before the Seek flushes what
                                // was written, so the reader sees every byte.
                                using (var bw = new System.IO.BinaryWriter(ms, new System.Text.UTF8Encoding(), leaveOpen: true))
                                using (var writer = new LegacyTriFileFormatWriter(bw, true))
                                {
                                    gvs.Write(writer, null, null, null);
                                }

                                // The stream is rewound to its start, because after writing its
                                // position is at the end and Read would find nothing.
                                ms.Seek(0, System.IO.SeekOrigin.Begin);

                                using (var br = new System.IO.BinaryReader(ms, new System.Text.UTF8Encoding(), leaveOpen: true))
                                {
                                    newVS.Read(br, null, null);
                                }
                            }
                            // Analysis view settings copied from the source view are cleared, so
                            // the overlay starts without the source's analyses.
                            newVS.AnalysisViewSettings.Clear();
                            foundGraph = true;
                            break;
                        }
                    }
                    if (foundGraph)
                    {
                        break;
                    }
                }

            }
            // The overlay document is assembled on the calling thread. Only registering it with
            // the application and opening its window go through the UI thread below.
            ResultsDoc overlayDoc = EuphylliaAppWrap.Instance.NewOverlayDoc();
            overlayDoc.RemoveAllViews();

            overlayDoc.AddView(newVS);
            GraphDataSettings gds = newVS.DataSettings as GraphDataSettings;
            foreach (IAppDoc doc in docs)
            {
                // getGraphZone picks a zone in this order: the active graph view's first zone,
                // then the first graph view that has zones, then the document's first result zone.
                // Documents that yield Guid.Empty add nothing.
                Guid zoneId = getGraphZone(doc);
                if (zoneId != Guid.Empty)
                    gds.AddZone(zoneId);
            }

            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                EuphylliaAppWrap.Instance.Add(overlayDoc);
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(overlayDoc);
            });
        }

        /// <summary>
        /// Stamps the given text on the points of the graph's first selection entry, and only when
        /// that entry is a curve selection. Exceptions while stamping are swallowed and give false.
        /// </summary>
        public bool StampSelectedData(string annotationText)
        {
            bool bSuccess = false;

            GraphTab graphTab = getGraphTab();

            if (graphTab != null)
            {
                // Only Selection[0] is checked. If the first selected object is not a curve
                // selection, the method returns false even when a curve is selected at another
                // position.
                IGraphCurveSelection graphCurveSelection = graphTab.Graph.Selection[0] as IGraphCurveSelection;
                if (graphCurveSelection != null)
                {
                    EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                    {
                        try
                        {
                            graphTab.Graph.Annotations.StampSelectedPointsWithText(
                                graphCurveSelection as IGraphCurveSelection,
                                annotationText
                            );

                            bSuccess = true;
                        }
                        catch (Exception)
                        {

                        }
                    });
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Stamps the current curve selection in a style chosen by stampType. The whole method runs
        /// inside one UI delegate and does nothing unless HasCurveSelection is true.
        /// </summary>
        public bool StampSelectedData(StampType stampType)
        {
            bool bSuccess = false;

            EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
            {
                GraphTab graphTab = getGraphTab();
                if (graphTab != null)
                {
                    if (this.HasCurveSelection(graphTab))
                    {
                        try
                        {
                            // Three enum values map to graph menu commands run through HandleCmd,
                            // and the command's result becomes the return value. Any exception in
                            // the switch leaves bSuccess false.
                            switch (stampType)
                            {
                                case StampType.Statistics:
                                    {
                                        bSuccess = graphTab.HandleCmd(new MenuItemWrapper("GraphCurveStatistics"));
                                    }
                                    break;
                                case StampType.Zone:
                                    {
                                        bSuccess = graphTab.HandleCmd(new MenuItemWrapper("GraphStampPointZone"));

                                    }
                                    break;
                                case StampType.Current:
                                    {
                                        bSuccess = graphTab.HandleCmd(new MenuItemWrapper("GraphStampPointLastStyle"));
                                    }
                                    break;
                                default:
                                    {
                                        // Any other StampType value falls back to the text
                                        // overload and uses the enum member's name as the
                                        // annotation text.
                                        bSuccess = this.StampSelectedData(stampType.ToString());
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            });

            return bSuccess;
        }

        public bool HandleGraphVariablesForm()
        {
            bool rtn = false;

            // The using block disposes the wrapper and its form after the dialog closes.
            using (DialogWrapper<VariablesEditForm> dlg = DialogWrapper.CreateFromForm(new VariablesEditForm()))
            {
                // The lambda passed to ShowDialog returns this dialog's entry from the registered
                // ITriosModalDialogDefaultResultProvider.
                DialogResult result = dlg.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().PyThunkHelpers_GraphHelper_PromptHandleGraphVariablesForm());
                // Only OK counts as success. Cancel or any other result returns false.
                if (result == DialogResult.OK)
                {
                    rtn = true;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Looks only at the active view settings. It can be true while getGraphTab still returns
        /// null because the physical view does not exist yet.
        /// </summary>
        public bool IsGraphView
        {
            get
            {
                if (EuphylliaAppWrap.Instance.ActiveDoc != null)
                    return EuphylliaAppWrap.Instance.ActiveDoc.ActiveView is GraphViewSettings;
                return false;
            }
        }

        /// <summary>
        /// True for any overlay results document, whichever view type is active.
        /// </summary>
        public bool IsOverlayView
        {
            get
            {
                IAppDoc appDoc = EuphylliaAppWrap.Instance.ActiveDoc;
                if (appDoc is IResultsDoc)
                {
                    IResultsDoc resultsDoc = appDoc as IResultsDoc;
                    if (resultsDoc.IsOverlayDoc)
                    {
                        IAppViewSettings activeView = appDoc.ActiveView;
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsSpreadsheetView
        {
            get
            {
                if (EuphylliaAppWrap.Instance.ActiveDoc != null)
                    return EuphylliaAppWrap.Instance.ActiveDoc.ActiveView is SpreadsheetViewSettings;
                return false;
            }
        }

        /// <summary>
        /// Counts objects in the graph control's selection. Relies on getGraphTab returning a tab
        /// whenever IsGraphView is true.
        /// </summary>
        public bool HasGraphSelection
        {
            get
            {
                if (this.IsGraphView)
                {
                    GraphTab graph = getGraphTab();
                    if (graph.Graph != null)
                    {
                        int count = graph.Graph.Selection.Count;
                        return count > 0;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Zero for a document that is not an overlay. Otherwise it is the number of zones
        /// BuildOverlayZoneList can resolve, so zone ids missing from the host document are not
        /// counted.
        /// </summary>
        public int OverlayCount
        {
            get
            {
                IAppDoc appDoc = EuphylliaAppWrap.Instance.ActiveDoc;
                if (appDoc is IResultsDoc)
                {
                    IResultsDoc resultsDoc = appDoc as IResultsDoc;
                    if (resultsDoc.IsOverlayDoc)
                    {
                        List<object> zones = this.BuildOverlayZoneList();

                        return zones.Count;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Returns the overlay's zones as IResultsZone objects in a list of object. The list is
        /// empty when the active document is not an overlay results document.
        /// </summary>
        public List<object> BuildOverlayZoneList()
        {
            List<object> zones = new List<object>();

            IAppDoc appDoc = EuphylliaAppWrap.Instance.ActiveDoc;

            if (appDoc is IResultsDoc)
            {
                IResultsDoc resultsDoc = appDoc as IResultsDoc;
                if (resultsDoc.IsOverlayDoc)
                {
                    GraphTab graph = getGraphTab();
                    // getGraphSettings returns null when the active view is not a graph, and gvs
                    // is used without a check. An overlay must therefore have its graph view
                    // active.
                    GraphViewSettings gvs = getGraphSettings();

                    IAppViewMultiZoneSettings zonedSettings = gvs.DataSettings as IAppViewMultiZoneSettings;
                    if (zonedSettings != null)
                    {
                        // The loop count comes from the view settings' data, while the ids are
                        // read from the tab's GraphDataSettings. Both are expected to describe the
                        // same zone list.
                        for (int i = 0; i < zonedSettings.ZoneCount; i++)
                        {
                            Guid zoneId = graph.GraphDataSettings.GetZone(i);
                            IResultsZone zone = graph.HostDocument.GetZone(zoneId);
                            // Ids that no longer resolve in the host document are skipped instead
                            // of being added as nulls.
                            if (zone != null)
                                zones.Add(zone);
                        }

                    }
                }
            }

            return zones;
        }

        /// <summary>
        /// Makes the matching overlay zone the tab's selected zone, which sets the scope of later
        /// current and analysis actions. zoneObj must be an IResultsZone, because zone.Id is read
        /// without a null check.
        /// </summary>
        public bool SelectOverlayZone(object zoneObj)
        {
            IResultsZone zone = zoneObj as IResultsZone;

            List<object> overlayZones = this.BuildOverlayZoneList();
            foreach (object zoneObje in overlayZones)
            {
                IResultsZone trailZone = zoneObje as IResultsZone;
                if (trailZone != null)
                {
                    if (trailZone.Id == zone.Id)
                    {
                        EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                        {
                            GraphTab gt = getGraphTab();
                            // The graph is locked with redraw suspended while SelectedZoneId
                            // changes, and unlocked right after.
                            IGraphLock gl = gt.LockGraph(GraphSuspendRedraw.Yes);

                            //This will change the scope of current/analysis actions
                            gt.SelectedZoneId = zone.Id;

                            gt.UnlockGraph(gl);
                        });
                    }
                }
            }

            // Returns false on every path, including after a match was found and selected.
            return false;
        }

        public bool ApplyAnalysisToOverlayZone(object zoneObj, string modelName)
        {
            // Looks up the analysis model by name. An unknown name returns false before any zone
            // is touched.
            AnalysisModelDefinition modelDef = AnalysisManager.Instance.GetDefinitionByName(modelName, false);
            if (modelDef != null)
            {
                IResultsZone zone = zoneObj as IResultsZone;

                List<object> overlayZones = this.BuildOverlayZoneList();
                foreach (object zoneObje in overlayZones)
                {
                    IResultsZone trailZone = zoneObje as IResultsZone;
                    // The list holds only IResultsZone objects, so trailZone is not checked for
                    // null here. zone itself must not be null.
                    if (trailZone.Id == zone.Id)
                    {
                        EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                        {
                            GraphTab gt = getGraphTab();
                            IGraphLock gl = gt.LockGraph(GraphSuspendRedraw.Yes);

                            //This will change the scope of current/analysis actions
                            gt.SelectedZoneId = zone.Id;

                            // The zone is selected first so the library model runs against that
                            // zone. The lock stays held for both steps.
                            gt.RunAnalysisLibraryModel(modelDef.TypeId, false);

                            gt.UnlockGraph(gl);


                        });

                        // Returns true at the first matching id, right after queuing the UI work.
                        return true;
                    }
                }
            }


            return false;
        }

        public ICloneSet CloneAnalysis(IAppDoc doc)
        {
            // Wraps the document in a new DocCloneSet on each call. No state is kept in this
            // helper.
            ICloneSet cs = new DocCloneSet(doc);

            return cs;
        }

        /// <summary>
        /// Lists the active graph's contents as strings: first "zone: " plus each zone name, then
        /// "var: " plus each Y-axis variable id. Requires the active results document to show a
        /// graph view.
        /// </summary>
        public List<object> BuildGraphCuves()
        {
            List<object> curves = new List<object>();

            IAppDoc appDoc = EuphylliaAppWrap.Instance.ActiveDoc;

            if (appDoc is IResultsDoc)
            {
                GraphTab graph = getGraphTab();
                GraphViewSettings gvs = getGraphSettings();

                IAppViewMultiZoneSettings zonedSettings = gvs.DataSettings as IAppViewMultiZoneSettings;
                if (zonedSettings != null)
                {
                    for (int i = 0; i < zonedSettings.ZoneCount; i++)
                    {
                        Guid zoneId = graph.GraphDataSettings.GetZone(i);
                        IResultsZone zone = graph.HostDocument.GetZone(zoneId);
                        if (zone != null)
                            curves.Add("zone: " + zone.Name);
                    }

                }

                // The X variable is excluded. The Y1 to Y4 variables follow in axis order, and a
                // variable shown on two axes appears twice.
                List<Guid> vars = getDisplayedVariables(graph);

                foreach (Guid var in vars)
                    curves.Add("var: " + var.ToString());

            }

            return curves;
        }

        public List<String> GetDisplayedVariables(int axis)
        {
            List<String> vars = new List<string>();
            vars.Add("VarOne");
            vars.Add("VarTwo");

            return vars;
        }

        public void AddDerivative(Guid xVariable, bool adjust)
        {
            // getAnalysisView returns the application's active view only when it implements
            // IAnalyseableView. Otherwise nothing happens.
            IAnalyseableView av = getAnalysisView();
            if (av != null)
            {
                // Guid.Empty is passed as the second argument of CanAddDerivative.
                if (av.CanAddDerivative(DerivativeType.Derivative, Guid.Empty, xVariable))
                {
                    // The shared AdjustDerivative option is set to the caller's flag while the
                    // derivative is added and then restored to its earlier value.
                    bool temp = AnalysisOptions.Instance.AdjustDerivative;
                    AnalysisOptions.Instance.AdjustDerivative = adjust;

                    av.AnalysisAddDerivative(DerivativeType.Derivative, xVariable, adjust);

                    AnalysisOptions.Instance.AdjustDerivative = temp;
                }
            }
        }
        /// <summary>
        /// Unlike AddDerivative, the shared adjust option is left untouched. The flag goes only to
        /// AnalysisAddDerivative.
        /// </summary>
        public void AddSecondDerivative(Guid xVariable, bool adjust)
        {
            IAnalyseableView av = getAnalysisView();
            if (av != null)
            {
                if (av.CanAddDerivative(DerivativeType.SecondDerivative, Guid.Empty, xVariable))
                    av.AnalysisAddDerivative(DerivativeType.SecondDerivative, xVariable, adjust);
            }
        }

        /// <summary>
        /// Reads and writes AnalysisOptions.Instance directly, so a change affects every later use
        /// of that shared option, not only calls made through this helper.
        /// </summary>
        public double DerivativeWindow
        {
            get
            {
                return AnalysisOptions.Instance.DerivativeWindow;
            }
            set
            {
                AnalysisOptions.Instance.DerivativeWindow = value;
            }
        }
        /// <summary>
        /// Pass-through to the shared option, with the same reach as DerivativeWindow.
        /// </summary>
        public double SecondDerivativeWindow
        {
            get
            {
                return AnalysisOptions.Instance.SecondDerivativeWindow;
            }
            set
            {
                AnalysisOptions.Instance.SecondDerivativeWindow = value;
            }
        }

        /// <summary>
        /// Invoke the Factory command suite for smoothing.
        /// </summary>
        /// <param name="xVariable"></param>
        /// <param name="adjust"></param>
        /// <returns></returns>
        public bool SmoothSignal(Guid xVariable, bool adjust)
        {
            bool bSuccess = false;

            IAnalyseableView analysisView = getAnalysisView();
            if (analysisView != null)
            {
                // All three steps run inside one UI delegate, in this order: the AnalysisDeleteAll
                // command, the smoothing, then the AnalysisAccept command, all sent through
                // ApplicationHelper.CommandConsumer.
                EuphylliaAppWrap.Instance.InvokeForUI(delegate ()
                {
                    if (analysisView.CanAnalysisSmooth())
                    {
                        MenuItemWrapper mnu = new MenuItemWrapper("AnalysisDeleteAll");
                        ApplicationHelper.CommandConsumer.HandleCmd(mnu);

                        analysisView.AnalysisSmooth(adjust);

                        mnu = new MenuItemWrapper("AnalysisAccept");
                        ApplicationHelper.CommandConsumer.HandleCmd(mnu);

                        // Set only when the view allows smoothing and all three steps finished
                        // without throwing.
                        bSuccess = true;
                    }
                });
            }

            return bSuccess;
        }

        /// <summary>
        /// Pass-through to the shared smoothing option.
        /// </summary>
        public double SmoothingWindow
        {
            get
            {
                return AnalysisOptions.Instance.SmoothingWindow;
            }
            set
            {
                AnalysisOptions.Instance.SmoothingWindow = value;
            }
        }

        /// <summary>
        /// Given a file, if the file is loaded, retrieve the Guid of the zone
        /// at the supplied step index
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="stepIndex"></param>
        /// <returns></returns>
        public Guid getZoneId(string fileName, int stepIndex)
        {
            IDataHelper dataHelper = TriosDataHelper.Instance();

            Guid zoneId = Guid.Empty;

            string fullFileName = string.Empty;
            // Looks only at documents that are already loaded. IsDocumentLoadedEx also returns the
            // full path that is passed to LoadDocument next.
            if (dataHelper.IsDocumentLoadedEx(fileName, out fullFileName))
            {
                ResultsDoc doc = dataHelper.LoadDocument(fullFileName) as ResultsDoc;
                if (doc != null)
                {
                    IResultsFile zones = doc.Results;
                    int zn = zones.Count;
                    // Index check against the zone count. With 4 zones, stepIndex 2 gives the
                    // third zone's id, while 4 or -1 leaves Guid.Empty.
                    if (stepIndex >= 0 && stepIndex < zones.Count)
                    {
                        IResultsZone zone = zones[stepIndex] as IResultsZone;
                        zoneId = zone.Id;
                    }
                }
            }

            // Guid.Empty also results when the file is not loaded or is not a ResultsDoc.
            return zoneId;
        }

        public bool CanViewUseModel(IAppViewSettings vs, Guid modelId)
        {
            if (vs != null)
            {
                // Only graph tabs are checked. A null settings object or a non-graph physical view
                // gives false.
                if (vs.PhysicalView is GraphTab)
                {
                    List<string> errDescriptions;
                    int countVarPriorityInconsistencies;

                    // Asks the tab which analysis models it can offer. The error descriptions and
                    // inconsistency count are discarded, and only membership of modelId decides
                    // the result.
                    List<Guid> filteredModels = (vs.PhysicalView as GraphTab).GetAvailableAnalysisModels(true, false, out errDescriptions, out countVarPriorityInconsistencies);
                    if (filteredModels.Contains(modelId))
                        return true;
                }
            }

            return false;
        }

        public bool RemoveAllViews(IAppDoc doc)
        {
            // Requires the concrete ResultsDoc type. Other documents are left unchanged.
            if (doc is ResultsDoc)
            {
                IResultsDoc docMain = doc as IResultsDoc;

                // Graph and spreadsheet views are removed inside one transaction. Views of other
                // types stay.
                using (Transaction tr = Transaction.On(docMain))
                {
                    List<IAppViewSettings> specviews = docMain.GetViewsOfType((int)AppViewType.Graph);
                    foreach (var ivs in specviews)
                        doc.RemoveView(ivs);

                    List<IAppViewSettings> spreadsheetviews = docMain.GetViewsOfType((int)AppViewType.Sheet);
                    foreach (var ivs in spreadsheetviews)
                        doc.RemoveView(ivs);
                }
            }
            // Returns false on every path, including after views were removed.
            return false;
        }

        /// <summary>
        /// Sends onto AnalysisLinearTransform
        /// Y'= (Y - divide)  * multiply + Offset;
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="multiply"></param>
        /// <param name="divide"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public bool LinearTransform(GraphAxisId axis, double multiply, double divide, double offset)
        {
            GraphTab graphTab = getGraphTab();
            // The X1 axis uses the X transform command. Every other axis id uses the Y command,
            // with no distinction between Y axes.
            string cmd = (axis == GraphAxisId.XAxis1 ? "AnalysisLinearTransformX" : "AnalysisLinearTransformY");
            bool bEnabled;
            // CanExecuteCommand decides whether the transform runs. A missing graph tab or an
            // unknown command gives false.
            if (graphTab != null && graphTab.CanExecuteCommand(cmd, out bEnabled))
            {
                LinearTransformParameters lt = new LinearTransformParameters();
                lt.Multiplier = multiply;
                lt.Divisor = divide;
                // The offset is stored negated as a value to subtract, so subtracting it adds the
                // offset. For example, offset 5 is stored as -5.
                lt.SubtractValue2 = -offset;
                lt.IsXAxis = (axis == GraphAxisId.XAxis1);

                graphTab.ExecuteCommand(cmd, lt);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Instancing of the Baseline Subtraction tool for matrix while providing a
        /// different baseline file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="variableBase"></param>
        /// <param name="operation"></param>
        /// <returns></returns>
        public bool BaselineSubtractionTransform(string fileName, int variableBase, int operation)
        {
            // Depends on order: the active graph tab and active document are captured before the
            // baseline file is loaded. The command then runs on the original graph even if loading
            // switched the active document.
            TriosDataHelper dataHelper = TriosDataHelper.Instance();
            GraphTab graphTab = getGraphTab();
            IAppDoc oldActive = dataHelper.ActiveResultsDoc;
            IResultsDoc newBaseDoc = dataHelper.LoadDocument(fileName) as IResultsDoc;

            if (newBaseDoc != null)
            {
                // Shows the earlier active document again after the baseline file has loaded.
                dataHelper.DisplayDocument(oldActive);
                string cmd = "AnalysisBaselineSubtraction";
                bool bEnabled;
                if (graphTab != null && graphTab.CanExecuteCommand(cmd, out bEnabled))
                {
                    BaselineSubtractionParameters bs = new BaselineSubtractionParameters();
                    // operation 1 adds the baseline and any other value subtracts it. variableBase
                    // 0 selects the time-dependent sample basis and any other value selects the
                    // sample basis.
                    bs.DoAdd = (operation == 1) ? true : false;
                    bs.BaseVariableType = (variableBase == 0) ? BaselineSubtractionBaseVariableType.TimeDepedentSample : BaselineSubtractionBaseVariableType.Sample;
                    // Uses the baseline document's whole result set as the baseline.
                    bs.BaseLine = newBaseDoc.Results;

                    graphTab.ExecuteCommand(cmd, bs);
                    return true;
                }
            }
            // Returns false when the file does not load as a results document or the command
            // cannot run on the tab.
            return false;
        }
        /// <summary>
        /// Packs the three positions into rotate parameters and runs the AnalysisRotate command
        /// when the tab allows it. Returns false otherwise.
        /// </summary>
        public bool Rotate(double rotatePositionX, double rotateToY, double anchorPositionX)
        {
            GraphTab graphTab = getGraphTab();
            string cmd = "AnalysisRotate";
            bool bEnabled;
            if (graphTab != null && graphTab.CanExecuteCommand(cmd, out bEnabled))
            {
                GraphTabCurveRotateParameters rot = new GraphTabCurveRotateParameters(rotatePositionX, rotateToY, anchorPositionX);

                graphTab.ExecuteCommand(cmd, rot);
                return true;
            }
            return false;

        }

        #endregion

        #region Innards

        internal static GraphTab getGraphTab()
        {
            GraphTab graph = null;

            //This gets the GraphTab window. ActiveDoc becomes the Spreadsheet or GraphViewSettings when clicked outside the window.
            var gvs = EuphylliaAppWrap.Instance.ActiveDoc.ActiveView as GraphViewSettings;
            // Returns null when the active view is not a graph or its physical view has not been
            // created. ActiveDoc itself is used without a check, so a document must be active.
            if (gvs != null && gvs.PhysicalView != null)
                graph = gvs.PhysicalView as GraphTab;

            return graph;
        }

        private static IAnalyseableView getAnalysisView()
        {
            // Uses MainApp.App's active view rather than the active document's view settings, and
            // returns it only when it supports analysis.
            if (MainApp.App is IDocViewApp)
            {
                if ((MainApp.App as IDocViewApp).ActiveView is IAnalyseableView)
                    return (MainApp.App as IDocViewApp).ActiveView as IAnalyseableView;
            }
            return null;
        }

        internal GraphViewSettings getGraphSettings()
        {
            GraphViewSettings gvs = null;
            // Null unless IsGraphView is true. Callers that use the result without a check need a
            // graph view to be active.
            if (IsGraphView)
            {
                gvs = EuphylliaAppWrap.Instance.ActiveDoc.ActiveView as GraphViewSettings;
            }
            return gvs;
        }

        /// <summary>
        /// Clears the X axis and all four Y axes and fills them from the id lists, using the same
        /// suspend, transaction and lock sequence as the axis setters.
        /// </summary>
        private bool setActiveGraphVariables(Guid xId, List<Guid> yLIds, List<Guid> yRIds, List<Guid> yL2Ids, List<Guid> yR2Ids)
        {
            // Not null-checked, so a physical graph tab must exist when this runs.
            GraphTab graph = getGraphTab();

            IGraphLock gl = null;

            //Protect against excessive redraws
            graph.Graph.Refresh();
            graph.Graph.SuspendRedraw();
            graph.Graph.SuspendUndo();
            using (Transaction tr = Transaction.On(graph.HostDocument))
            {
                gl = graph.Graph.LockGraph();
                if (gl != null)
                {
                    IAxisVariables xAxis = graph.Graph.AxisX1.DisplayedVariables;
                    IAxisVariables y1Axis = graph.Graph.AxisY1.DisplayedVariables;
                    IAxisVariables y2Axis = graph.Graph.AxisY2.DisplayedVariables;
                    IAxisVariables y3Axis = graph.Graph.AxisY3.DisplayedVariables;
                    IAxisVariables y4Axis = graph.Graph.AxisY4.DisplayedVariables;

                    graph.Graph.SuspendUndo();

                    //Clear
                    xAxis.Clear();
                    // All axes are cleared before any are filled, so a variable moved from one
                    // axis to another is not left on both. An empty list leaves its axis empty.
                    y1Axis.Clear();
                    y2Axis.Clear();
                    y3Axis.Clear();
                    y4Axis.Clear();

                    // The X id is added even when it is Guid.Empty, for example when the short
                    // name did not resolve.
                    xAxis.Add(xId);
                    foreach (Guid varId in yLIds)
                        y1Axis.Add(varId);

                    foreach (Guid varId in yRIds)
                        y2Axis.Add(varId);

                    foreach (Guid varId in yL2Ids)
                        y3Axis.Add(varId);

                    foreach (Guid varId in yR2Ids)
                        y4Axis.Add(varId);

                }

                graph.Graph.ResumeUndo();
                graph.Graph.UnlockGraph(gl);
                graph.Graph.ResumeRedraw();
            }

            // Returns true even when the lock failed and no axis was changed.
            return true;
        }

        private IAxis fromGraphAxisId(GraphTab graph, GraphAxisId axisId)
        {
            // Maps the five axis ids to the graph's axes. Any other value returns null.
            switch (axisId)
            {
                case GraphAxisId.XAxis1:
                    return graph.Graph.AxisX1;
                case GraphAxisId.YAxis1:
                    return graph.Graph.AxisY1;
                case GraphAxisId.YAxis2:
                    return graph.Graph.AxisY2;
                case GraphAxisId.YAxis3:
                    return graph.Graph.AxisY3;
                case GraphAxisId.YAxis4:
                    return graph.Graph.AxisY4;
            }
            return null;
        }

        /// <summary>
        /// Converts two X display values into the indices of the nearest points in the graph's
        /// first zone. Requires at least one displayed X variable and a non-null zone.
        /// </summary>
        private IntRange getClosestIndexRange(GraphTab graph, double minValue, double maxValue)
        {
            IAxis axis = fromGraphAxisId(graph, GraphAxisId.XAxis1);
            IAxisConvert axisC = axis as IAxisConvert;
            IAxisVariables axisV = axis.DisplayedVariables;

            Guid xaisId = axisV[0].Id;
            IResultsZone zone = getGraphZone(graph);

            int maxIndex = 0;
            int minIndex = 0;

            // When the X variable is not in the zone's matrix, both indices stay 0 and the range
            // is 0 to 0.
            if (zone.Matrix.ContainsVariable(xaisId))
            {
                double minDist = double.MaxValue;
                double maxDist = double.MaxValue;

                double[] values = zone.Matrix.GetDoubles(xaisId, 0, zone.Matrix.PointCount, true);
                for (int i = 0; i < values.Length; i++)
                {
                    // Each stored value is converted to display units before comparing, so the
                    // bounds must be given as the axis shows them.
                    double value = axisC.BaseValueToDisplayValue(values[i], xaisId);
                    // The comparison is strict, so the earliest of equally close points wins. With
                    // display values 10,20,30,40, a minValue of 25 keeps index 1, and a maxValue
                    // of 39 picks index 3, giving the range 1 to 3.
                    if (Math.Abs(value - minValue) < minDist)
                    {
                        minDist = Math.Abs(value - minValue);
                        minIndex = i;
                    }
                    if (Math.Abs(value - maxValue) < maxDist)
                    {
                        maxDist = Math.Abs(value - maxValue);
                        maxIndex = i;
                    }
                }
            }
            return new IntRange(minIndex, maxIndex);
        }

        private IResultsZone getGraphZone(GraphTab graphTab)
        {
            // Looks only at the first zone definition. A zone the document no longer contains, or
            // a non-results document, gives null.
            IResultsDoc doc = graphTab.Doc as IResultsDoc;
            GraphDataSettings gds = graphTab.ViewSettings.DataSettings as GraphDataSettings;
            if (gds.ZoneCount >= 1 && doc != null)
            {
                GraphCurveDefinition def = gds.GetZoneDefinition(0);
                if (doc.ContainsZone(def.ZoneId))
                    return doc.GetZone(def.ZoneId);
            }

            return null;
        }

        private Guid getGraphZone(IAppDoc doc)
        {
            // The active graph view is tried first. Its result is returned as is, even when it is
            // Guid.Empty.
            if (doc.ActiveView is GraphViewSettings)
                return getGraphZone(doc.ActiveView as GraphViewSettings);
            else
            {
                // Otherwise the first graph view with at least one zone is used.
                foreach (IAppViewSettings vs in doc.Views)
                {
                    if (vs is GraphViewSettings)
                    {
                        Guid zone = getGraphZone(vs as GraphViewSettings);
                        if (zone != Guid.Empty)
                            return zone;
                    }
                }

                if (doc is IResultsDoc)
                {
                    // Fallback for documents without a graph zone: their first result zone, or
                    // Guid.Empty when there are no results.
                    if ((doc as IResultsDoc).Results.Count > 0)
                        return (doc as IResultsDoc).Results[0].Id;
                }

                return Guid.Empty;
            }
        }

        private Guid getGraphZone(GraphViewSettings graphSettings)
        {
            Guid zoneId = Guid.Empty;

            // Returns the first zone definition's id, or Guid.Empty for null settings or settings
            // without zones.
            if (graphSettings != null)
            {
                GraphDataSettings gds = graphSettings.DataSettings as GraphDataSettings;
                if (gds.ZoneCount > 0)
                {
                    GraphCurveDefinition def = gds.GetZoneDefinition(0);
                    zoneId = def.ZoneId;
                }
            }

            return zoneId;
        }

        private List<Guid> getDisplayedVariables(GraphTab graphTab)
        {
            IGraphLock gl = null;
            List<Guid> brtn = new List<Guid>();

            //Protect against excessive redraws
            using (Transaction tr = Transaction.On(graphTab.HostDocument))
            {
                // Collects only while the lock is held. If LockGraph returns null, the list stays
                // empty and UnlockGraph is not called.
                gl = graphTab.Graph.LockGraph();
                if (gl != null)
                {


                    foreach (IVariableDisplay vd in graphTab.Graph.AxisY1.DisplayedVariables)
                        brtn.Add(vd.Id);
                    foreach (IVariableDisplay vd in graphTab.Graph.AxisY2.DisplayedVariables)
                        brtn.Add(vd.Id);
                    foreach (IVariableDisplay vd in graphTab.Graph.AxisY3.DisplayedVariables)
                        brtn.Add(vd.Id);
                    foreach (IVariableDisplay vd in graphTab.Graph.AxisY4.DisplayedVariables)
                        brtn.Add(vd.Id);


                    graphTab.Graph.UnlockGraph(gl);
                }
            }

            return brtn;

        }

        private bool HasCurveSelection(GraphTab graphTab)
        {
            // the command can be disabled by a selection or a number of other things
            // e.g. when a zoomed region has no curves,
            //  so command settings is combined with actual selection determination.

            if (graphTab.Selection.Count > 0)
                return true;

            // Uses the tab's own Selection count, so any selected object counts, not only curves.
            return false;
        }
        #endregion
    }
}
