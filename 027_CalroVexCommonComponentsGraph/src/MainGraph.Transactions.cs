#region Using directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

using Header=CalroVex.CommonComponents.Graph.Text.Header;
using Title=CalroVex.CommonComponents.Graph.Text.Title;

#endregion Using Directives

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Contains all information regarding the display of a graph object.
    /// </summary>
    /// <remarks>
    /// This class is also the root container for a family of several elements:
    /// - <see cref="GraphLayout"/>: Defines the general layout of the curves area.
    /// - <see cref="LegendDefinition"/> defines the legend's layout, visibility and
    ///   content.
    /// - <see cref="TitleText"/> defines the title.
    /// - <see cref="MainGraphDisplay"/> allows to connect a 'Main Display' to the graph.
    ///   It oversees all parts of the display that need to be updated when the graph 
    ///   changes.
    /// - <see cref="DrawingObjectCollection"/>: Contains drawing objects (lines and
    ///   arrows) that show extra information on the curve.
    /// - <see cref="Annotation"/>: Contains comments specific to areas on the graph (that
    ///   move together with the graph) or on the window of the graph.
    /// - <see cref="GraphAxes"/>: Contains all coordinate axes.
    /// - <see cref="GraphCurvesCollection"/>: Contains all curves and the results they 
    ///   display
    /// - <see cref="CurvesSettings"/>: Defines how curves are represented
    /// - <see cref="SelectionCollection"/>: Defines the collection of selected objects
    /// </remarks>
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region public Method
        /// <summary>
        /// Obtains exclusive access to the displayable results.
        /// </summary>
        /// <remarks>
        /// <para>
        ///   This method is for use by the graph's background thread to pass off 
        ///   data to the graph object. The thread setting data to the graph will obtain
        ///   the cross lock, change all of the curves and objects in the graph, and then
        ///   release the lock.  If the graph has been updated since it checked last, the
        ///   next time the graph finishes it's cycle, it will obtain the cross lock for 
        ///   display.
        /// </para>
        /// <para>
        ///   If you obtain a lock with this call, you __MUST__ release it by calling 
        ///   <see cref="UnlockResults(IGraphLock)"/>
        /// </para>
        /// </remarks>
        /// <param name="milliseconds">
        /// The maximum number of milliseconds to wait, zero to forever, or
        /// Timeout.Infinite to block without timing out.  
        /// </param>
        /// <param name="doSuspendRedraw">
        /// Whether or not to suspend redraw of the graph (usually set to yes). Under
        /// certain conditions, setting this to 'No' can cause display artifacts.
        /// </param>
        public IGraphLock LockResults(int milliseconds, GraphSuspendRedraw doSuspendRedraw = GraphSuspendRedraw.Yes)
        {
            // The lock object is created before the lock is taken so that redraw can be suspended
            // first and so that every failure path below can release it through the same Unlock
            // call.
            GraphLock myGraphLock = new GraphLock(this, false);

            if(doSuspendRedraw== GraphSuspendRedraw.Yes)
            myGraphLock.SuspendRedraw();


            bool success = myGraphLock.LockGraph(milliseconds);
            if (success)
            {
                // This has to be test for here because thread unsafe calls
                // are allowed to be issued while the graph is locked.
                // (The background thread issues ThreadUnsafeCalls while
                //  it is processing Results.)
                // If the graph is then no longer able to support those
                // calls because it has been disposed, the application
                // will blow up.
                CheckParameter.ForNull(_curves);
                // The curves take their own lock with the same timeout, so the total wait can be
                // up to twice the given milliseconds.
                success = _curves.LockResults(myGraphLock, milliseconds);
            }

            // Either the graph lock or the curves lock failed. Unlock undoes whatever was
            // acquired, including the redraw suspension, so a null return never leaves the graph
            // half locked or frozen.
            if (!success)
            {
                myGraphLock.Unlock();
                return null;
            }
            // The caller now owns the lock and must pass it to UnlockResults. A null return means
            // nothing is held and nothing needs releasing.
            return myGraphLock;
        }

        /// <summary>
        /// Releases a lock on the displayable results.
        /// </summary>
        /// <remarks>
        /// This is the counterpart to the LockResults method.
        /// </remarks>
        /// <seealso cref="LockResults"/>
        public void UnlockResults(IGraphLock graphLock)
        {
            // A null lock is accepted, so a finally block can call this even when LockResults
            // failed or was never reached.
            if (graphLock != null)
            {
                graphLock.Unlock();
            }
        }

        /// <summary>
        /// Over-ride of the base version of this method
        /// </summary>
        /// <param name="graphics">
        /// The graphics context to use
        /// </param>
        /// <param name="whatToDraw">Which graph objects to Cache Text</param>
        public new void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
                _mainGraphDisplay.CacheTextFromUiThread(graphics, whatToDraw);
        }

        /// <summary>
        /// Forces the graph to resize its internal objects on the next Repaint
        /// </summary>
        public void ForceResize()
        {
            // This takes the same lock as the deferred axis changes, so the object list is not
            // changed during the walk. It only sets a flag, and the resize happens on the next
            // repaint.
            lock (_key)
            {
                foreach (IGraphBaseObject graphToBeResized in _graphObjects)
                {
                    GraphBaseObject graphToResize = graphToBeResized as GraphBaseObject;
                    // Entries that are not GraphBaseObject have no RequiresResize flag and are
                    // skipped.
                    if (graphToResize != null)
                    {
                        graphToResize.RequiresResize = true;
                    }
                }
            }
        }

        /// <summary>
        /// Inform the graph Control that a transaction is in progress
        /// Graph will be locked during the course of a transaction
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        /// <summary>
        ///  Inform the graph Control that a transaction is in progress
        ///  This version of the API allows you to set a timeout for Exception
        /// </summary>
        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        /// <summary>
        ///  Inform the graph Control that a transaction is in progress
        /// Graph will be unlocked after a transaction
        /// </summary>
        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        #endregion public Method

        #region private and internal Methods
        private void ConnectEvents()
        {
            // After disposal no handlers are attached, so a disposed graph does not receive change
            // events.
            if (!AlreadyDisposed)
            {
                _graphLayout.YAxesLayoutChanged += new EventHandler<GraphCommandEventArgs>(GraphLayoutYAxesLayoutChanged);
                _graphLayout.SettingsChanged += new EventHandler<GraphCommandEventArgs>(GraphLayoutChanged);
                _annotations.AnnotationAdded += new EventHandler(AnnotationAdded);
                _annotations.AnnotationRemoved += new EventHandler(AnnotationsRemoved);
                _annotations.AnnotationTextChanged += new EventHandler(AnnotationTextChanged);
                _drawingObjects.DrawingObjectAdded += new EventHandler(DrawingObjectsAdded);
                _drawingObjects.DrawingObjectRemoved += new EventHandler(DrawingObjectsRemoved);
                _axes.AxesCommonSettings.SettingsChanged += new EventHandler<LocalAxisEventArgs>(AxesCommonSettingsChanged);
                _curvesSettings.SettingsChanged += CurvesDisplaySettingsSettingsChanged;
                _legend.SettingsChanged += new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                _title.SettingsChanged += new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                _title.TextChanged += new EventHandler<Text.TextChangedEventArgs>(Title_TextChanged);
                _header.SettingsChanged += new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                _informationText.SettingsChanged += new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                _curves.ResultsAdded += new EventHandler<ResultsEventArgs>(CurvesResultsAdded);
                _curves.ResultsRemoving += new EventHandler<ResultsEventArgs>(CurvesResultsRemoving);
                _curves.ResultsRemoved += new EventHandler<ResultsEventArgs>(CurvesResultsRemoved);
                Selection.SelectionChanged += new EventHandler<GraphSelectionEventArgs>(SelectionSelectionChanged);
                CurvesDisplaySettings.AutoCurveSettingsList.CurveSettingsContentChanged += new EventHandler(AutoCurveSettingsListContentChanged);
            }
        }

        /// <summary>
        /// Each source is checked for null because it may never have been created or may already be
        /// released. The handlers removed here must match those added in ConnectEvents, and also
        /// the per-axis and per-object handlers, or the graph stays referenced by its parts.
        /// </summary>
        private void DisconnectEvents()
        {
            if (_graphLayout != null)
            {
                _graphLayout.YAxesLayoutChanged -= new EventHandler<GraphCommandEventArgs>(GraphLayoutYAxesLayoutChanged);
                _graphLayout.SettingsChanged -= new EventHandler<GraphCommandEventArgs>(GraphLayoutChanged);
            }

            if (_annotations != null)
            {
                _annotations.AnnotationAdded -= new EventHandler(AnnotationAdded);
                _annotations.AnnotationRemoved -= new EventHandler(AnnotationsRemoved);
                _annotations.AnnotationTextChanged -= new EventHandler(AnnotationTextChanged);
            }

            if (_drawingObjects != null)
            {
                _drawingObjects.DrawingObjectAdded -= new EventHandler(DrawingObjectsAdded);
                _drawingObjects.DrawingObjectRemoved -= new EventHandler(DrawingObjectsRemoved);
            }

            // This reads _axes without a null check, so _axes must still exist when events are
            // disconnected.
            if (_axes.AxesCommonSettings != null)
            {
                _axes.AxesCommonSettings.SettingsChanged -= new EventHandler<LocalAxisEventArgs>(AxesCommonSettingsChanged);
            }

            if (_curvesSettings != null)
            {
                _curvesSettings.SettingsChanged -= CurvesDisplaySettingsSettingsChanged;
            }

            if (_legend != null)
            {
                _legend.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
            }

            if (_title != null)
            {
                _title.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                _title.TextChanged -= new EventHandler<Text.TextChangedEventArgs>(Title_TextChanged);
            }

            if (_header != null)
            {
                _header.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
            }

            if (_informationText != null)
            {
                _informationText.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
            }

            if (_curves != null)
            {
                _curves.ResultsAdded -= new EventHandler<ResultsEventArgs>(CurvesResultsAdded);
                _curves.ResultsRemoving -= new EventHandler<ResultsEventArgs>(CurvesResultsRemoving);
                _curves.ResultsRemoved -= new EventHandler<ResultsEventArgs>(CurvesResultsRemoved);
            }

            if (Selection != null)
            {
                Selection.SelectionChanged -= new EventHandler<GraphSelectionEventArgs>(SelectionSelectionChanged);
            }

            // The displayed-variable handlers are attached to each axis individually and are not
            // added in ConnectEvents, so they are detached axis by axis here.
            if (_axes.XAxes != null)
            {
                for (int n = 0; n < _axes.XAxes.Count; n++)
                {
                    _axes.GetXAxis(n).DisplayedVariablesChanged -= new EventHandler<AxisVariablesEventArgs>(MainGraphDisplayedVariablesChanged);
                }
            }

            if (_axes.YAxes != null)
            {
                for (int i = 0; i < _axes.YAxes.Count; i++)
                {
                    _axes.GetYAxis(i).DisplayedVariablesChanged -= new EventHandler<AxisVariablesEventArgs>(MainGraphDisplayedVariablesChanged);
                }
            }

            if (_graphObjects != null)
            {
                foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                {
                    GraphBaseObject o = graphBaseObject as GraphBaseObject;
                    if (o != null)
                    {
                        o.SettingsChanged -= new EventHandler<ObjectSettingsEventArgs>(ObjectSettingsChanged);
                    }
                }
            }
            // The automatic curve settings list is reached through CurvesDisplaySettings and is
            // not covered by a null check, so this handler is removed unconditionally.
            CurvesDisplaySettings.AutoCurveSettingsList.CurveSettingsContentChanged -= new EventHandler(AutoCurveSettingsListContentChanged);
        }

        /// <summary>
        /// Called when an object is removed from the graphs selection.
        /// </summary>
        /// <param name="graphObject">The object that was removed from the selection.</param>
        /// <remarks>
        /// When a SelectionRectangle is removed from the selection, it needs to be removed from
        /// the display and graph objects collections.
        /// </remarks>
        internal void OnObjectRemovedFromSelection([NotNull] IGraphObject graphObject)
        {
            SelectionRectangle toBeDeleted = graphObject as SelectionRectangle;
            if (toBeDeleted != null && _mainGraphDisplay != null && _graphObjects != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    // Redraw is suspended while rectangles are removed, so the display never
                    // paints a list that is partly emptied.
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    // If the lock cannot be obtained, nothing is removed and the rectangles stay
                    // in place.
                    if (graphLock != null)
                    {
                        // Go through the graph objects, deleting all SelectionRectangles.
                        for (int currentGraphObjectIndex = _graphObjects.Count - 1;
                             currentGraphObjectIndex >= 0;
                             currentGraphObjectIndex--)
                        {
                            // The first selection rectangle found is always the one selected with
                            // the most recent mouse down.
                            if (_graphObjects[currentGraphObjectIndex] is ISelectionRectangle)
                            {
                                // The object is removed from the display before it leaves the
                                // list, while the index still points at it.
                                _mainGraphDisplay.RemoveDisplayObject(_graphObjects[currentGraphObjectIndex] as GraphBaseObject);
                                _graphObjects.RemoveAt(currentGraphObjectIndex);
                            }
                        }
                    }
                }
                finally
                {
                    // This runs even if the removal throws. The graph lock is always released, and
                    // a null lock is ignored.
                    UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Gets the curve content type.  Returns a default content type if the
        /// CurvesSettings are undefined.
        /// </summary>        
        [UiVisible(UiVisibleSupport.Negative)]
        public GraphCurveContentType CurveContentType
        {
            get 
            {
                // If the curve settings are missing, Empty is returned instead of throwing.
                return (GraphCurveContentType)(_curvesSettings != null
                    ? _curvesSettings.CurveContentType : GraphCurveContentType.Empty);
            }
        }

        /// <summary>
        /// Handles the CurveSettingsContentChanged from the global AutoCurveSettingsList
        /// </summary>
        private void AutoCurveSettingsListContentChanged(object sender, EventArgs e)
        {
            // Without a parent control the change is ignored.
            if (ParentControl != null )
            {
                ParentControl.OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Attempts to load a user settings file containing information about matching variables to
        /// graph settings.
        /// </summary>
        /// <param name="fileName">Full file path of the user settings file.</param>
        /// <param name="loadMessageFormat">Format string to form the base message from.</param>
        /// <returns>
        /// An actual message to display to inform the user the status of the load file.
        /// </returns>
        public string LoadAutoCurveSettingsList(string fileName, string loadMessageFormat)
        {
            return CurvesDisplaySettings.AutoCurveSettingsList.LoadUserSettings(fileName,
                                                                                loadMessageFormat);
        }

        /// <summary>
        /// Attempts to save the user settings list information to the given full file name.
        /// </summary>
        /// <param name="fileName">Full file path of the settings file to save.</param>
        public void SaveAutoCurveSettingsList(string fileName)
        {
            CurvesDisplaySettings.AutoCurveSettingsList.SaveUserSettings(fileName);
        }

        /// <summary>
        /// Part of the serialization/reset process.  Does the final steps after all instances of
        /// objects have been created.
        /// </summary>        
        internal void FinishLoad()
        {
            // The curve settings need the current Y variable count, so the axes must already be
            // loaded when this runs.
            _curvesSettings.FinishLoad(_axes.CurrentYVariableCount);
        }


        /// <summary>
        /// Standard method to create a failure reason formatted string.
        /// </summary>
        public static string MakeGraphFailureString(string message)
        {
            return String.Format(Resources.GraphFailure, message);
        }

        /// <summary>
        /// Makes all of the deferred annotations on this graph visible
        /// </summary>
        internal void MakeDeferredAnnotationsVisible()
        {
            _annotations.MakeDeferredAnnotationsVisible();
        }

        /// <summary>
        /// Determines if there are any deferred annotations that are visible
        /// </summary>
        internal bool AnyDeferredVisibleAnnotations()
        {
            return _annotations.AnyDeferredVisibleAnnotations();
        }

        /// <summary>
        /// Takes the BoundingRectange and subtracts the Scroll Bars from it.
        /// </summary>
        /// <param name="whatToDraw">Which GraphItems are being drawn.</param>
        public RectangleF GetBoundingRectangleWithoutScrollBars(IGraphObjectsEnabled whatToDraw)
        {

            // The scroll bars are subtracted from the parent control's rectangle, so a parent
            // control is required.
            CheckParameter.ForNull(ParentControl);
            return RemoveScrollBarsFromBounds(ParentControl.GraphRectangle, GraphRectangle, whatToDraw);
        }

        internal void OnObjectsMovedOrSized(IGraphSelectionCollection selection)
        {
            foreach (IGraphObject graphObject in selection)
            {
                IGraphBaseObject baseObject = graphObject as IGraphBaseObject;
                if (baseObject != null)
                {
                    // Check to see if this object's position has changed the z-order.
                    if (_graphObjects.Contains(baseObject))
                    {
                        // Remove followed by Add keeps exactly one entry per object while changing
                        // its position.
                        _graphObjects.Remove(baseObject);
                        _graphObjects.Add(baseObject);
                    }
                }
            }
        }

        /// <summary>
        /// Called to recreate the curves bitmap after moving Auto-Key track up or down in the
        /// curves settings dialog.
        /// </summary>
        internal void ForceRegenerateCurvesBitmap()
        {
            if (_mainGraphDisplay != null)
                _mainGraphDisplay.ForceRegenerateCurvesBitmap();
        }

        /// <summary>
        /// This is called from the background thread. The changes are stored under _key and applied
        /// later, and there is at most one entry per axis.
        /// </summary>
        internal void AddAxisVariableUpdateRequired(AxisDefinition axis, List<Guid> axisVariableIds)
        {
            lock (_key)
            {
                // The first request creates the list with the entry already in it, so no duplicate
                // check is needed.
                if (DeferredAxisVariableChanges == null)
                {
                    DeferredAxisVariableChanges = new List<AxisVariableDefinition>()
                    {
                        new AxisVariableDefinition() {Axis = axis, AxisVariableIds = axisVariableIds}
                    };
                }
                else
                    AddDeferredAxisVariableChange(axis, axisVariableIds, true);
            }
        }

        /// <summary>
        /// The caller must hold _key and DeferredAxisVariableChanges must not be null. Axes are
        /// matched by reference. When replaceIfFound is false, an existing entry keeps its ids and
        /// no duplicate is added.
        /// </summary>
        private void AddDeferredAxisVariableChange(AxisDefinition axis, List<Guid> axisVariableIds, bool replaceIfFound)
        {
            bool found = false;
            foreach (AxisVariableDefinition def in DeferredAxisVariableChanges)
            {
                if (def.Axis == axis)
                {
                    if (replaceIfFound)
                        def.AxisVariableIds = axisVariableIds;
                    found = true;
                    break;
                }


            }

            // An axis seen for the first time is appended. The list keeps the order in which axes
            // first asked for an update.
            if (!found)
                DeferredAxisVariableChanges.Add(new AxisVariableDefinition() { Axis = axis, AxisVariableIds = axisVariableIds });

        }
        #endregion private and internal Methods

        /// <summary>
        /// Mantains a list of the deferred variable changes requested by the curve engine
        /// from the background thread
        /// </summary>
        private class AxisVariableDefinition
        {
            public AxisDefinition Axis { get; set; }
            public List<Guid> AxisVariableIds { get; set; }
        }

        /// <summary>
        /// private class for sorting annotations
        /// </summary>
        private class AnnotationComparer: IComparer<Annotation>
        {
            /// <summary>
            /// Compares two annotations based on their creation time stamps
            /// </summary>
            /// <param name="left">first Annotation</param>
            /// <param name="right">second Annotation</param>
            public int Compare(Annotation left, Annotation right)
            {
                // Annotations are ordered by CreationIndex, lowest first, and equal indexes
                // compare as 0.
                return left.CreationIndex < right.CreationIndex ? -1 : (left.CreationIndex == right.CreationIndex) ? 0 : 1;
            }
        }

    }
}
