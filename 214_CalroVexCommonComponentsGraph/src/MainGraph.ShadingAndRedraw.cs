/*
 * Manages a graph's shading objects, bulk show, hide, delete and select of objects sharing an Id,
 * a counted redraw suspension, a one-shot timer that reverts a preview, two-stage result locking,
 * transactions and event wiring for its child settings objects. The bulk operations share one
 * pattern: take a results lock with LockResults, suspend redraw, lock _key while touching
 * _graphObjects, then in finally blocks resume redraw and release the lock. ResumeRedraw only
 * flushes deferred bitmap regeneration and invalidation when the last nested suspension ends. _key
 * guards _graphObjects, _shadingObjects and DeferredAxisVariableChanges against concurrent
 * enumeration and edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph
{
    internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        /// <summary>
        /// Builds a ShadingObject tied to this graph and the given axes, position and fill colour.
        /// Registration is left to AddShadingObject, and the same instance is returned to the
        /// caller as IShading.
        /// </summary>
        public IShading AddShading(IAxis xAxis, IAxis yAxis, double xPosition, double yPosition, Color fillColor)
        {
            ShadingObject shadingObject = new ShadingObject(this, xAxis, yAxis, xPosition, yPosition, fillColor);
            AddShadingObject(shadingObject, false);
            return shadingObject;
        }

        /// <summary>
        /// Removes the shading and always forces an update afterwards.
        /// </summary>
        public void RemoveShading(IShading shading)
        {
            RemoveShading(shading, ForceUpdate.Yes);
        }

        /// <summary>
        /// Does nothing while there is no display. A shading not found in _shadingObjects is
        /// ignored and causes no invalidate. A found one is taken out of _shadingObjects,
        /// _graphObjects and the display in one step under _key, so another locked enumeration
        /// never sees it half removed.
        /// </summary>
        public void RemoveShading(IShading shading, ForceUpdate forceUpdate)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, null);
                CheckParameter.ForNull(_shadingObjects, null);
                lock (_key)
                {
                    if (_shadingObjects.Contains(shading))
                    {
                        _shadingObjects.Remove(shading);
                        GraphBaseObject graphBaseObject = shading as GraphBaseObject;
                        _graphObjects.Remove(graphBaseObject);
                        _mainGraphDisplay.RemoveDisplayObject(graphBaseObject);
                        Invalidate(forceUpdate);
                    }
                }
            }
        }

        /// <summary>
        /// Sets Visible on every object whose Id matches, since several objects can share one Id.
        /// If LockResults fails and returns null, nothing is changed, and the finally block's
        /// UnlockResults call ignores the null.
        /// </summary>
        public void ShowOrHideAll(Guid id, bool doShow)
        {
            CheckParameter.ForNull(_graphObjects, null);
            IGraphLock graphLock = null;
            try
            {
                // The lock is asked to suspend redraw as well. The SuspendRedraw call below adds
                // this method's own nesting level, which the inner finally removes again.
                graphLock = LockResults(GraphSuspendRedraw.Yes);
                if (graphLock != null)
                {
                    try
                    {
                        SuspendRedraw();
                        lock (_key)
                        {
                            bool found = false;
                            foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                            {
                                if (graphBaseObject.Id == id)
                                {
                                    graphBaseObject.Visible = doShow;
                                    found = true;
                                }
                            }
                            // Invalidates only when at least one object matched, so an unknown id
                            // costs no redraw.
                            if (found)
                            {
                                Invalidate(ForceUpdate.Yes);
                            }
                        }
                    }
                    finally
                    {
                        ResumeRedraw();
                    }
                }
            }
            finally
            {
                UnlockResults(graphLock);
            }
        }

        /// <summary>
        /// Deletes every object with the given Id through the display. The matches are gathered
        /// into a separate list first, so _graphObjects is not changed while it is being
        /// enumerated. Nothing happens when there is no display or the results lock cannot be
        /// taken.
        /// </summary>
        public void RemoveAll(Guid id)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, null);
                IGraphLock graphLock = null;
                try
                {
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        try
                        {
                            SuspendRedraw();
                            lock (_key)
                            {
                                List<IGraphObject> list = new List<IGraphObject>();
                                foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                                {
                                    if (graphBaseObject.Id == id)
                                    {
                                        list.Add(graphBaseObject);
                                    }
                                }
                                // DeleteObjects is called only when something matched, and the
                                // graph is invalidated only when it reports success.
                                if (list.Count > 0 && _mainGraphDisplay.DeleteObjects(list.ToArray(), true))
                                {
                                    Invalidate(ForceUpdate.Yes);
                                }
                            }
                        }
                        finally
                        {
                            ResumeRedraw();
                        }
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Replaces the current selection with every object whose Id matches, appending them one by
        /// one after clearing. The invalidate always runs, so an id with no matches still redraws
        /// after the old selection is cleared.
        /// </summary>
        public void SelectAll(Guid id)
        {
            CheckParameter.ForNull(_graphObjects, null);
            CheckParameter.ForNull(Selection, null);
            IGraphLock graphLock = null;
            try
            {
                graphLock = LockResults(GraphSuspendRedraw.Yes);
                if (graphLock != null)
                {
                    try
                    {
                        SuspendRedraw();
                        lock (_key)
                        {
                            Selection.ClearSelectedObjects(false, false);
                            foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                            {
                                if (graphBaseObject.Id == id)
                                {
                                    Selection.AddObjectToSelection(graphBaseObject, ObjectSelectionType.Append);
                                }
                            }
                            Invalidate(ForceUpdate.Yes);
                        }
                    }
                    finally
                    {
                        ResumeRedraw();
                    }
                }
            }
            finally
            {
                UnlockResults(graphLock);
            }
        }

        /// <summary>
        /// Checks the display for null and lets it find the selection record for the curve.
        /// </summary>
        internal GraphCurveSelection FindCurveDisplay(GraphCurve curveToFind)
        {
            CheckParameter.ForNull(_mainGraphDisplay, null);
            return _mainGraphDisplay.FindCurveDisplay(curveToFind);
        }

        /// <summary>
        /// Passes the change on to the parent control unless IgnoreSettingsChanged is set.
        /// </summary>
        public void OnAvailableObjectsChanged()
        {
            if (!IgnoreSettingsChanged)
            {
                CheckParameter.ForNull(ParentControl, null);
                ParentControl.OnAvailableObjectsChanged();
            }
        }

        /// <summary>
        /// Any running timer is stopped first, so only one timer exists and RevertTimerTick is
        /// never attached twice. A Windows Forms timer raises Tick on the UI thread. Here it fires
        /// after 500 ms, and the tick handler stops the timer, so it acts once.
        /// </summary>
        private void StartRevertTimer()
        {
            StopRevertTimer();
            _revertTimer = new System.Windows.Forms.Timer
            {
                Interval = 500
            };
            _revertTimer.Tick += RevertTimerTick;
            _revertTimer.Start();
        }

        /// <summary>
        /// The field is cleared before the timer is stopped, so a nested call sees null and
        /// returns. The handler is detached before Dispose so a disposed timer keeps no reference
        /// to this graph.
        /// </summary>
        private void StopRevertTimer()
        {
            if (_revertTimer != null)
            {
                System.Windows.Forms.Timer timer = _revertTimer;
                _revertTimer = null;
                if (timer != null)
                {
                    timer.Stop();
                    timer.Tick -= RevertTimerTick;
                    timer.Dispose();
                }
            }
        }

        private void RevertTimerTick(object sender, EventArgs e)
        {
            RevertPreview();
        }

        /// <summary>
        /// Forces the pending operation to revert if there is one and stops the timer, but keeps
        /// _revertOperation. ForceRemovePreview clears it afterwards, and ClearRevertOperation
        /// clears it without reverting.
        /// </summary>
        private void RevertPreview()
        {
            if (_revertOperation != null)
            {
                _revertOperation.ForceRevert();
            }
            StopRevertTimer();
        }

        /// <summary>
        /// Drops the pending revert without running it.
        /// </summary>
        public void ClearRevertOperation()
        {
            _revertOperation = null;
            StopRevertTimer();
        }

        /// <summary>
        /// Reverts first, while the operation is still set, then forgets it.
        /// </summary>
        public void ForceRemovePreview()
        {
            RevertPreview();
            _revertOperation = null;
        }

        /// <summary>
        /// Prefers the active PreviewOperation and falls back to RevertOperation. It returns the
        /// operation only if its command has the same action and an ActionName equal to the undo
        /// string pooled for propertyName. Otherwise, or when either operation or its command is
        /// null, it returns null.
        /// </summary>
        public override GraphPreviewOperation GetPreviewIfMatches(GraphAction action, string propertyName)
        {
            GraphPreviewOperation previewOperation = PreviewOperation;
            if (previewOperation == null)
            {
                previewOperation = RevertOperation;
            }
            if (previewOperation != null && previewOperation.Command != null && previewOperation.Command.Action == action && previewOperation.Command.ActionName == GraphStringPool.Instance.GetUndoString(propertyName))
            {
                return previewOperation;
            }
            return null;
        }

        /// <summary>
        /// Nesting counter. Each call must be matched by one ResumeRedraw before deferred redraw
        /// work is flushed.
        /// </summary>
        public void SuspendRedraw()
        {
            _suspendRedrawCount++;
        }

        /// <summary>
        /// Only the call that brings the count to zero flushes work. Example: after two suspends,
        /// the first resume goes from 2 to 1 and does nothing, and the second goes from 1 to 0 and
        /// flushes. A resume at zero is ignored. The flush regenerates the bitmap first, then a
        /// full invalidate takes precedence over the partial rectangle, and UpdateWindow runs only
        /// if something was flushed.
        /// </summary>
        public void ResumeRedraw()
        {
            CheckParameter.ForNull(ParentControl, null);
            if (_suspendRedrawCount > 0)
            {
                _suspendRedrawCount--;
                if (_suspendRedrawCount == 0)
                {
                    bool doUpdate = false;
                    if (DoRegenerateBitmap != RequireRegenerateBitmap.No)
                    {
                        ParentControl.ForceRegenerateBitmap(DoRegenerateBitmap);
                        DoRegenerateBitmap = RequireRegenerateBitmap.No;
                        doUpdate = true;
                    }
                    if (DoInvalidate)
                    {
                        ParentControl.Invalidate();
                        DoInvalidate = false;
                        doUpdate = true;
                    }
                    else if (!RectangleToInvalidate.IsEmpty)
                    {
                        // The int casts truncate each coordinate, so X 10.7 becomes 10 and Width
                        // 5.9 becomes 5.
                        Rectangle rectangle = new Rectangle((int)RectangleToInvalidate.X, (int)RectangleToInvalidate.Y, (int)RectangleToInvalidate.Width, (int)RectangleToInvalidate.Height);
                        ParentControl.Invalidate(rectangle);
                        RectangleToInvalidate = Rectangle.Empty;
                        doUpdate = true;
                    }
                    if (doUpdate)
                    {
                        UpdateWindow();
                    }
                }
            }
        }

        /// <summary>
        /// Counts modal forms that are currently open.
        /// </summary>
        public void OnModalFormShown()
        {
            ActiveModalFormCount++;
        }

        /// <summary>
        /// The count never goes below zero, so an unmatched close is harmless.
        /// </summary>
        public void OnModalFormClosed()
        {
            if (ActiveModalFormCount > 0)
            {
                ActiveModalFormCount--;
            }
        }

        /// <summary>
        /// Passes the stop request to the display when one exists.
        /// </summary>
        internal void StopShadingAndWait()
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.StopShadingAndWait();
            }
        }

        /// <summary>
        /// Any earlier update information is disposed before being replaced, so at most one
        /// instance built from the current scroll bars is alive.
        /// </summary>
        public void CreateUpdateInformation()
        {
            if (UpdateInformation != null)
            {
                UpdateInformation.Dispose();
            }
            UpdateInformation = new GraphUpdateInformation(_scrollBars);
        }

        /// <summary>
        /// Disposes and clears the update information. CompleteUpdateBackground instead keeps the
        /// instance.
        /// </summary>
        public void CompleteUpdate()
        {
            if (UpdateInformation != null)
            {
                UpdateInformation.Dispose();
                UpdateInformation = null;
            }
        }

        /// <summary>
        /// Finishes only the background part of the update, and only if update information exists.
        /// </summary>
        public void CompleteUpdateBackground()
        {
            if (UpdateInformation != null)
            {
                UpdateInformation.CompleteUpdateBackground();
            }
        }

        private void ReinstateGroups()
        {
            CheckParameter.ForNull(GraphObjects, null);
            lock (_key)
            {
                for (int i = 0; i < GraphObjects.Count; i++)
                {
                    GraphBaseObject graphBaseObject = GraphObjects[i] as GraphBaseObject;
                    if (graphBaseObject != null && graphBaseObject.CanGroup && graphBaseObject.GroupId != Guid.Empty && graphBaseObject.Group == null)
                    {
                        graphBaseObject.Group = null;
                    }
                }
            }
        }

        /// <summary>
        /// Appends to availableObjects without clearing it. An object qualifies when hidden objects
        /// are allowed, it is visible, it shows properties while hidden, or it appears in
        /// includeTheseObjects, which may be null. It must also have CanSelect set and a drawing
        /// part the parent control allows. Example: a hidden object named in includeTheseObjects
        /// passes the visibility test but is still left out if CanSelect is false.
        /// </summary>
        public void AddSelectableGraphObjects(IncludeHiddenObjects includeHiddenObjects, List<IGraphObject> includeTheseObjects, List<IGraphObject> availableObjects)
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(GraphObjects, null);
            lock (_key)
            {
                foreach (IGraphBaseObject graphBaseObject in GraphObjects)
                {
                    bool flag = includeHiddenObjects == IncludeHiddenObjects.Yes || graphBaseObject.Visible || graphBaseObject.ShowPropertiesIfHidden;
                    if (includeTheseObjects != null && includeTheseObjects.Contains(graphBaseObject))
                    {
                        flag = true;
                    }
                    if (graphBaseObject.CanSelect && flag && ParentControl.WhatCanBeSelected.Enabled(graphBaseObject.ObjectDrawingPart))
                    {
                        availableObjects.Add(graphBaseObject);
                    }
                }
            }
        }

        /// <summary>
        /// Ignored after disposal. The changed scalar is mapped through the curves to the scalar
        /// ids their text items use, and the legend and header refresh only if they show one of
        /// those. The information text is checked against the raw scalarId instead.
        /// </summary>
        internal void OnSampleChanged(Guid scalarId, ScalarPool scalarPool)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curves, null);
                CheckParameter.ForNull(_legend, null);
                CheckParameter.ForNull(_header, null);
                List<Guid> graphTextItemScalarIds = _curves.GetGraphTextItemScalarIds(scalarId, scalarPool);
                if (_legend.IsScalarDisplayed(graphTextItemScalarIds))
                {
                    OnLegendContentsChanged(true);
                }
                if (_header.IsScalarDisplayed(graphTextItemScalarIds))
                {
                    OnHeaderContentsChanged(true);
                }
                if (_informationText.IsScalarDisplayed(scalarId))
                {
                    OnInformationTextContentsChanged(true);
                }
            }
        }

        /// <summary>
        /// Builds a GraphLock, optionally asks it to suspend redraw, locks the graph, then the
        /// curves' results. If either stage fails, everything taken so far is released and null is
        /// returned, so callers must test for null and release a non-null lock with UnlockResults.
        /// </summary>
        public IGraphLock LockResults(GraphSuspendRedraw doSuspendRedraw = GraphSuspendRedraw.Yes)
        {
            GraphLock graphLock = new GraphLock(this, true);
            if (doSuspendRedraw == GraphSuspendRedraw.Yes)
            {
                graphLock.SuspendRedraw();
            }
            bool flag = graphLock.LockGraph();
            if (flag)
            {
                CheckParameter.ForNull(_curves, null);
                flag = _curves.LockResults(graphLock);
            }
            if (!flag)
            {
                graphLock.Unlock();
                return null;
            }
            return graphLock;
        }

        /// <summary>
        /// Timed variant of the two-stage lock. The same millisecond value is passed to the graph
        /// stage and to the curves stage, and a failure at either stage unlocks and returns null.
        /// </summary>
        public IGraphLock LockResults(int milliseconds, GraphSuspendRedraw doSuspendRedraw = GraphSuspendRedraw.Yes)
        {
            GraphLock graphLock = new GraphLock(this, false);
            if (doSuspendRedraw == GraphSuspendRedraw.Yes)
            {
                graphLock.SuspendRedraw();
            }
            bool flag = graphLock.LockGraph(milliseconds);
            if (flag)
            {
                CheckParameter.ForNull(_curves, null);
                flag = _curves.LockResults(graphLock, milliseconds);
            }
            if (!flag)
            {
                graphLock.Unlock();
                return null;
            }
            return graphLock;
        }

        /// <summary>
        /// Accepts null so finally blocks can call it whether or not LockResults succeeded.
        /// </summary>
        public void UnlockResults(IGraphLock graphLock)
        {
            if (graphLock != null)
            {
                graphLock.Unlock();
            }
        }

        /// <summary>
        /// Text caching is passed to the display on the calling UI thread when a display exists.
        /// </summary>
        public void CacheTextFromUiThread(Graphics graphics, GraphObjectsEnabled whatToDraw)
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.CacheTextFromUiThread(graphics, whatToDraw);
            }
        }

        /// <summary>
        /// Only marks every GraphBaseObject as needing a resize under _key. It does not invalidate
        /// or redraw anything itself.
        /// </summary>
        public void ForceResize()
        {
            lock (_key)
            {
                foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                {
                    GraphBaseObject graphBaseObject2 = graphBaseObject as GraphBaseObject;
                    if (graphBaseObject2 != null)
                    {
                        graphBaseObject2.RequiresResize = true;
                    }
                }
            }
        }

        /// <summary>
        /// Transaction calls go straight to _transactionManager and return its integer result. The
        /// second overload also forwards a timeout in milliseconds and whether a timeout should
        /// throw.
        /// </summary>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        /// <summary>
        /// Subscribes this graph to its layout, annotation, drawing object, axes, curve settings,
        /// text, curves, selection and auto curve settings events. It is skipped once the graph is
        /// disposed.
        /// </summary>
        private void ConnectEvents()
        {
            if (!AlreadyDisposed)
            {
                _graphLayout.YAxesLayoutChanged += GraphLayoutYAxesLayoutChanged;
                _graphLayout.SettingsChanged += GraphLayoutChanged;
                _annotations.AnnotationAdded += AnnotationAdded;
                _annotations.AnnotationRemoved += AnnotationsRemoved;
                _annotations.AnnotationTextChanged += AnnotationTextChanged;
                _drawingObjects.DrawingObjectAdded += DrawingObjectsAdded;
                _drawingObjects.DrawingObjectRemoved += DrawingObjectsRemoved;
                _axes.AxesCommonSettings.SettingsChanged += AxesCommonSettingsChanged;
                _curvesSettings.SettingsChanged += CurvesDisplaySettingsSettingsChanged;
                _legend.SettingsChanged += ObjectSettingsChanged;
                _title.SettingsChanged += ObjectSettingsChanged;
                _title.TextChanged += Title_TextChanged;
                _header.SettingsChanged += ObjectSettingsChanged;
                _informationText.SettingsChanged += ObjectSettingsChanged;
                _curves.ResultsAdded += CurvesResultsAdded;
                _curves.ResultsRemoving += CurvesResultsRemoving;
                _curves.ResultsRemoved += CurvesResultsRemoved;
                Selection.SelectionChanged += SelectionSelectionChanged;
                CurvesDisplaySettings.AutoCurveSettingsList.CurveSettingsContentChanged += AutoCurveSettingsListContentChanged;
            }
        }

        /// <summary>
        /// Each source is checked for null before its handlers are detached, so teardown works on a
        /// partly built graph. Besides the handlers attached in ConnectEvents, it also detaches
        /// DisplayedVariablesChanged from every X and Y axis and SettingsChanged from every
        /// GraphBaseObject.
        /// </summary>
        private void DisconnectEvents()
        {
            if (_graphLayout != null)
            {
                _graphLayout.YAxesLayoutChanged -= GraphLayoutYAxesLayoutChanged;
                _graphLayout.SettingsChanged -= GraphLayoutChanged;
            }
            if (_annotations != null)
            {
                _annotations.AnnotationAdded -= AnnotationAdded;
                _annotations.AnnotationRemoved -= AnnotationsRemoved;
                _annotations.AnnotationTextChanged -= AnnotationTextChanged;
            }
            if (_drawingObjects != null)
            {
                _drawingObjects.DrawingObjectAdded -= DrawingObjectsAdded;
                _drawingObjects.DrawingObjectRemoved -= DrawingObjectsRemoved;
            }
            if (_axes.AxesCommonSettings != null)
            {
                _axes.AxesCommonSettings.SettingsChanged -= AxesCommonSettingsChanged;
            }
            if (_curvesSettings != null)
            {
                _curvesSettings.SettingsChanged -= CurvesDisplaySettingsSettingsChanged;
            }
            if (_legend != null)
            {
                _legend.SettingsChanged -= ObjectSettingsChanged;
            }
            if (_title != null)
            {
                _title.SettingsChanged -= ObjectSettingsChanged;
                _title.TextChanged -= Title_TextChanged;
            }
            if (_header != null)
            {
                _header.SettingsChanged -= ObjectSettingsChanged;
            }
            if (_informationText != null)
            {
                _informationText.SettingsChanged -= ObjectSettingsChanged;
            }
            if (_curves != null)
            {
                _curves.ResultsAdded -= CurvesResultsAdded;
                _curves.ResultsRemoving -= CurvesResultsRemoving;
                _curves.ResultsRemoved -= CurvesResultsRemoved;
            }
            if (Selection != null)
            {
                Selection.SelectionChanged -= SelectionSelectionChanged;
            }
            if (_axes.XAxes != null)
            {
                for (int i = 0; i < _axes.XAxes.Count; i++)
                {
                    _axes.GetXAxis(i).DisplayedVariablesChanged -= MainGraphDisplayedVariablesChanged;
                }
            }
            if (_axes.YAxes != null)
            {
                for (int j = 0; j < _axes.YAxes.Count; j++)
                {
                    _axes.GetYAxis(j).DisplayedVariablesChanged -= MainGraphDisplayedVariablesChanged;
                }
            }
            if (_graphObjects != null)
            {
                foreach (IGraphBaseObject graphBaseObject in _graphObjects)
                {
                    GraphBaseObject graphBaseObject2 = graphBaseObject as GraphBaseObject;
                    if (graphBaseObject2 != null)
                    {
                        graphBaseObject2.SettingsChanged -= ObjectSettingsChanged;
                    }
                }
            }
            CurvesDisplaySettings.AutoCurveSettingsList.CurveSettingsContentChanged -= AutoCurveSettingsListContentChanged;
        }

        /// <summary>
        /// Reacts only when a SelectionRectangle leaves the selection and both the display and
        /// _graphObjects exist. It then removes every ISelectionRectangle from the display and from
        /// the list, under a results lock.
        /// </summary>
        internal void OnObjectRemovedFromSelection(IGraphObject graphObject)
        {
            if (graphObject is SelectionRectangle && _mainGraphDisplay != null && _graphObjects != null)
            {
                IGraphLock graphLock = null;
                try
                {
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        // Walks backwards so RemoveAt does not shift indices that are still to be
                        // visited.
                        for (int i = _graphObjects.Count - 1; i >= 0; i--)
                        {
                            if (_graphObjects[i] is ISelectionRectangle)
                            {
                                _mainGraphDisplay.RemoveDisplayObject(_graphObjects[i] as GraphBaseObject);
                                _graphObjects.RemoveAt(i);
                            }
                        }
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }
            }
        }

        /// <summary>
        /// Reports All when there are no curve settings. Otherwise it casts the settings value, so
        /// both enums must use the same numeric values.
        /// </summary>
        public GraphCurveContentType CurveContentType
        {
            get
            {
                GraphCurveContentType result;
                if (_curvesSettings == null)
                {
                    result = GraphCurveContentType.All;
                }
                else
                {
                    result = (GraphCurveContentType)_curvesSettings.CurveContentType;
                }
                return result;
            }
        }

        /// <summary>
        /// Forwards changes to the auto curve settings list to the parent control, if one is set.
        /// </summary>
        private void AutoCurveSettingsListContentChanged(object sender, EventArgs e)
        {
            if (ParentControl != null)
            {
                ParentControl.OnCurveSettingsContentChanged();
            }
        }

        /// <summary>
        /// Loads user curve settings from the file and returns the string that LoadUserSettings
        /// produces.
        /// </summary>
        public string LoadAutoCurveSettingsList(string fileName, string loadMessageFormat)
        {
            return CurvesDisplaySettings.AutoCurveSettingsList.LoadUserSettings(fileName, loadMessageFormat);
        }

        public void SaveAutoCurveSettingsList(string fileName)
        {
            CurvesDisplaySettings.AutoCurveSettingsList.SaveUserSettings(fileName);
        }

        /// <summary>
        /// Completes loading of the curve settings using the current number of Y variables on the
        /// axes.
        /// </summary>
        internal void FinishLoad()
        {
            _curvesSettings.FinishLoad(_axes.CurrentYVariableCount);
        }

        /// <summary>
        /// Inserts the message into the GraphFailure resource format string.
        /// </summary>
        public static string MakeGraphFailureString(string message)
        {
            return string.Format(Resources.GraphFailure, message);
        }

        internal void MakeDeferredAnnotationsVisible()
        {
            _annotations.MakeDeferredAnnotationsVisible();
        }

        internal bool AnyDeferredVisibleAnnotations()
        {
            return _annotations.AnyDeferredVisibleAnnotations();
        }

        /// <summary>
        /// Bounds come from the parent control's rectangle and this graph's own rectangle, with the
        /// scroll bars' space removed for the parts enabled in whatToDraw.
        /// </summary>
        public RectangleF GetBoundingRectangleWithoutScrollBars(IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(ParentControl, null);
            return RemoveScrollBarsFromBounds(ParentControl.GraphRectangle, GraphRectangle, whatToDraw);
        }

        /// <summary>
        /// Each selected object that is in _graphObjects is removed and added again, which moves it
        /// to the end of the list. Objects that were not moved keep their relative order.
        /// </summary>
        internal void OnObjectsMovedOrSized(IGraphSelectionCollection selection)
        {
            foreach (object obj in selection)
            {
                IGraphBaseObject graphBaseObject = obj as IGraphBaseObject;
                if (graphBaseObject != null && _graphObjects.Contains(graphBaseObject))
                {
                    _graphObjects.Remove(graphBaseObject);
                    _graphObjects.Add(graphBaseObject);
                }
            }
        }

        /// <summary>
        /// Bitmap regeneration is asked of the display only when one exists.
        /// </summary>
        internal void ForceRegenerateCurvesBitmap()
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.ForceRegenerateCurvesBitmap();
            }
        }

        /// <summary>
        /// Under _key, the first request creates the list with one entry. Later requests go through
        /// AddDeferredAxisVariableChange with replace enabled, so the newest ids for an axis win.
        /// Example: axis A with ids {1}, then A with {2}, leaves one entry holding {2}; a later
        /// axis B adds a second entry.
        /// </summary>
        internal void AddAxisVariableUpdateRequired(AxisDefinition axis, SuperList<TAGuid> axisVariableIds)
        {
            lock (_key)
            {
                if (DeferredAxisVariableChanges == null)
                {
                    DeferredAxisVariableChanges = new List<AxisVariableDefinition>
                    {
                        new AxisVariableDefinition
                        {
                            Axis = axis,
                            AxisVariableIds = axisVariableIds
                        }
                    };
                }
                else
                {
                    AddDeferredAxisVariableChange(axis, axisVariableIds, true);
                }
            }
        }

        /// <summary>
        /// Expects the caller to hold _key and the list to exist. Axes are matched by reference
        /// through the object casts, so an overloaded == is not used. When replaceIfFound is false,
        /// an existing entry keeps its old ids and no duplicate is added.
        /// </summary>
        private void AddDeferredAxisVariableChange(AxisDefinition axis, SuperList<TAGuid> axisVariableIds, bool replaceIfFound)
        {
            bool flag = false;
            foreach (AxisVariableDefinition axisVariableDefinition in DeferredAxisVariableChanges)
            {
                if ((object)axisVariableDefinition.Axis == (object)axis)
                {
                    if (replaceIfFound)
                    {
                        axisVariableDefinition.AxisVariableIds = axisVariableIds;
                    }
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                DeferredAxisVariableChanges.Add(new AxisVariableDefinition
                {
                    Axis = axis,
                    AxisVariableIds = axisVariableIds
                });
            }
        }

        /// <summary>
        /// Pairs an axis with the variable ids waiting to be applied to it.
        /// </summary>
        private class AxisVariableDefinition
        {
            public AxisDefinition Axis { get; set; }

            public SuperList<TAGuid> AxisVariableIds { get; set; }
        }

        /// <summary>
        /// Sorts annotations by CreationIndex in ascending order, with equal indices comparing as
        /// 0. Example: indices 3 and 5 give -1, and 5 and 3 give 1. The values are compared rather
        /// than subtracted, so large indices cannot overflow the result.
        /// </summary>
        private class AnnotationComparer : IComparer<Annotation>
        {
            public int Compare(Annotation left, Annotation right)
            {
                int result;
                if (left.CreationIndex < right.CreationIndex)
                {
                    result = -1;
                }
                else
                {
                    result = ((left.CreationIndex != right.CreationIndex) ? 1 : 0);
                }
                return result;
            }
        }
    }
}
