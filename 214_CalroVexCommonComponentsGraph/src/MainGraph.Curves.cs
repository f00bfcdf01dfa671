namespace CalroVex.CommonComponents.Graph
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Display;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Variables;

    /// <summary>
    ///     Graph class
    /// </summary>
    internal partial class MainGraph
    {
        #region Methods

        /// <summary>
        ///     Pans the specified axis in the specified direction.
        ///     This is used by a control bar (so no need to have a "shift" when panning - it's done one cell at a time)
        /// </summary>
        /// <param name="axis">The axis.</param>
        /// <param name="direction">The direction.</param>
        /// <param name="speed">The speed.</param>
        internal void Pan(AxisDefinition axis, SizingAction direction, int speed)
        {
            CheckParameter.ForNull(axis, null);

            // The axis returns how far it moved as a percentage, and the display objects are
            // shifted by that same amount so they move with the axis.
            double offsetPercent = axis.Pan(direction, speed);

            OffsetDisplayObjects(axis, offsetPercent);
        }

        /// <summary>
        ///     Verifies if a command is allowed.
        /// </summary>
        /// <returns></returns>
        public bool CommandAllowed(string command)
        {
            // Make sure the object is valid
            CheckParameter.ForNull(ParentControl, null);

            // Then call the method on the object
            return ParentControl.CommandAllowed(command);
        }

        /// <summary>
        ///     Adds the drawing object.
        /// </summary>
        /// <param name="drawingObject">The drawing object.</param>
        public void AddDrawingObject(DrawingObject drawingObject)
        {
            // Check that the object is valid
            CheckParameter.ForNull(drawingObject, null);
            CheckParameter.ForNull(DrawingObjects, null);

            // And add it to the list
            DrawingObjects.Add(drawingObject);
        }

        /// <summary>
        ///     Removes the drawing object.
        /// </summary>
        /// <param name="drawingObject">The drawing object.</param>
        public void RemoveDrawingObject(DrawingObject drawingObject)
        {
            // Check that the object is valid
            CheckParameter.ForNull(drawingObject, null);
            CheckParameter.ForNull(DrawingObjects, null);

            // And remove it from the list
            DrawingObjects.Remove(drawingObject);
        }

        /// <summary>
        ///     Handles the DrawingObjectsAdded event of the GraphObjectCollection class.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void DrawingObjectsAdded(object sender, System.EventArgs e)
        {
            CheckParameter.ForNull(DrawingObjects, null);

            IGraphLock graphLock = null;

            try
            {
                // Make sure the canvas doesn't get redrawn needlessly
                graphLock = LockResults(GraphSuspendRedraw.Yes);
                if (graphLock != null)
                {
                    // The sender is the added item. Any sender that is not a GraphBaseObject is
                    // ignored, but the notifications below still fire.
                    GraphBaseObject graphItem = sender as GraphBaseObject;
                    if (graphItem != null)
                    {
                        // Add it to the list of objects
                        _drawingObjects.AddTo(_graphObjects);

                        // Make sure we have an association with that object
                        SelectObject(graphItem);

                        // Make sure that if that object's settings change, we know
                        graphItem.SettingsChanged += ObjectSettingsChanged;

                        // Tell the view to repaint
                        Invalidate(ForceUpdate.No);
                    }
                }
            }
            finally
            {
                // Notifications are raised only after the lock is released, so handlers see the
                // updated collections.
                UnlockResults(graphLock);
            }

            // Inform the user that new choices are available
            OnAvailableObjectsChanged();

            // Tell everyone that the graph contents changed
            OnGraphContentsChanged();
        }

        /// <summary>
        ///     Handles the DrawingObjectsRemoved event of the GraphObjectCollection class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void DrawingObjectsRemoved(object sender, System.EventArgs e)
        {
            // If we are shutting down, just forget it
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, null);
                CheckParameter.ForNull(Selection, null);

                IGraphLock graphLock = null;

                try
                {
                    // Make sure the canvas doesn't get redrawn needlessly
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        DrawingObject drawingItem = sender as DrawingObject;

                        CheckParameter.ForNull(drawingItem, null);
                        if (drawingItem != null)
                        {
                            // Remove it from the list of objects and stop listening to it
                            _graphObjects.Remove(drawingItem);
                            drawingItem.SettingsChanged -= ObjectSettingsChanged;

                            // Tell the display to remove it
                            _mainGraphDisplay.RemoveDisplayObject(drawingItem);

                            // Remove it from the current selection, if it was there
                            Selection.RemoveObjectFromSelection(drawingItem);
                        }
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }

                // Inform the user that new choices are available
                OnAvailableObjectsChanged();

                // Tell everyone that the graph contents changed
                OnGraphContentsChanged();
            }
        }

        /// <summary>
        ///     Gets the name of the object.
        /// </summary>
        /// <param name="drawingObject">The drawing object.</param>
        /// <returns></returns>
        internal string GetObjectName(DrawingObject drawingObject)
        {
            // Returns the number of same-type objects that come before drawingObject in
            // _drawingObjects, which the object turns into its name. Example: in [Line, Rect,
            // Line, Line], the last Line gets index 2, since index goes -1, 0, 1 and then rises
            // once more at the match. drawingObject is read without a check, so callers must pass
            // a non-null object.
            CheckParameter.ForNull(_drawingObjects, null);

            int index = -1;
            int notSelectedIndex = 0;
            for (int drawingIndex = 0; drawingIndex < _drawingObjects.Count; drawingIndex++)
            {
                DrawingObject drawingObjectIndex = _drawingObjects[drawingIndex];
                if (drawingObject == drawingObjectIndex)
                {
                    index++;
                    break;
                }
                else
                {
                    if (drawingObject.DrawingType == drawingObjectIndex.DrawingType)
                    {
                        index++;
                        notSelectedIndex++;
                    }
                }
            }

            // If the object is not in the list, index ends at the count of same-type objects minus
            // one. With none of its type, index stays at -1 and notSelectedIndex (0) is used
            // instead.
            return index >= 0 ? drawingObject.GetObjectName(index) : drawingObject.GetObjectName(notSelectedIndex);
        }

        /// <summary>
        ///     Updates the curves.
        /// </summary>
        public void UpdateCurves()
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.UpdateCurves();
            }
        }

        /// <summary>
        ///     Calculates internal settings, as well as symbols and curves for each point to plot.
        /// </summary>
        /// <param name="graphResultsMatrix">The curve.</param>
        /// <param name="xCurve">The x curve.</param>
        /// <param name="yCurve">The y curve.</param>
        /// <returns></returns>
        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, CurveAxis xCurve, CurveAxis yCurve)
        {
            // Gives GraphCurve.Undefined rather than null when there is no display.
            return _mainGraphDisplay != null
                       ? _mainGraphDisplay.FindActualCurve(graphResultsMatrix, xCurve, yCurve)
                       : GraphCurve.Undefined;
        }

        /// <summary>
        ///     Calculates the actual curve. Doesn't allow creating them without the GraphZoneCurveManager.
        /// </summary>
        /// <param name="graphResultsMatrix">The graph results matrix.</param>
        /// <param name="xAxis">The x axis.</param>
        /// <param name="yAxis">The y axis.</param>
        /// <param name="yVariableIndex">Index to the y variable.</param>
        /// <returns></returns>
        public GraphCurve FindActualCurve(GraphResultsMatrix graphResultsMatrix, IAxis xAxis, IAxis yAxis, int yVariableIndex)
        {
            return _mainGraphDisplay != null
                       ? _mainGraphDisplay.FindActualCurve(graphResultsMatrix, xAxis, yAxis, yVariableIndex)
                       : GraphCurve.Undefined;
        }

        /// <summary>
        ///     Finds the actual curve based on the specified curve definition
        /// </summary>
        /// <param name="curveDefinition">The curve definition.</param>
        /// <returns>The actual GraphCurve object</returns>
        public GraphCurve FindActualCurve(GraphCurveDefinition curveDefinition)
        {
            return _mainGraphDisplay != null
                       ? _mainGraphDisplay.FindActualCurve(curveDefinition)
                       : GraphCurve.Undefined;
        }

        /// <summary>
        ///     Resets all objects to defaults.
        /// </summary>
        public override void ResetToDefaults()
        {
            // If we are shutting down, don't do anything
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_graphLayout, null);
                CheckParameter.ForNull(_backgroundSettings, null);
                CheckParameter.ForNull(_curvesSettings, null);
                CheckParameter.ForNull(_defaultAnnotation, null);
                CheckParameter.ForNull(_defaultDrawingObject, null);
                CheckParameter.ForNull(Header, null);
                CheckParameter.ForNull(Title, null);
                CheckParameter.ForNull(Legend, null);

                // Suspend any event firing in the graph object itself because some settings might
                // radically change many of the object's properties (text size, etc.)
                IgnoreSettingsChanged = true;
                ResettingToDefaults = true;
                _curvesSettings.IgnoreSettingsChanged = true;

                // We need to disable redrawing because some of the settings below make major changes (i.e. multiline
                // axis labels) 
                IGraphLock graphLock = null;

                try
                {
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    // With no lock nothing is reset, but the notifications after the finally block
                    // still fire.
                    if (graphLock != null)
                    {
                        // Reset all the axes
                        _axes.ResetToDefaults();

                        // Reset all the settings
                        _graphLayout.ResetToDefaults();
                        _backgroundSettings.ResetToDefaults();
                        // Symbol settings are reset before the general curve reset, which follows
                        // the default annotation and drawing object.
                        _curvesSettings.ResetSymbolSettings();
                        _defaultAnnotation.ResetToDefaults();
                        _defaultDrawingObject.ResetToDefaults();

                        // Reset all the curves to default
                        _curvesSettings.ResetToDefaults();

                        // Reset all the graph objects
                        foreach (IGraphBaseObject graphObject in _graphObjects)
                        {
                            GraphBaseObject baseObject = graphObject as GraphBaseObject;
                            if (baseObject != null)
                            {
                                // Annotations and drawing objects the user placed keep their
                                // settings. Only Header, Title and Legend have their visibility
                                // reset, from the InformationOnScreenDefault flags.
                                if (!(baseObject is CalroVex.CommonComponents.Graph.Text.Annotation) &&
                                    !(baseObject is DrawingObject))
                                {
                                    baseObject.ResetToDefaults();
                                }
                            }
                        }
                        // And the annotations and drawing objects:
                        // ReSharper disable once RedundantCheckBeforeAssignment
                        Header.Visible = (InformationOnScreenDefault & InformationType.Header) != 0;
                        // ReSharper disable once RedundantCheckBeforeAssignment
                        Title.Visible = (InformationOnScreenDefault & InformationType.Title) != 0;
                        // ReSharper disable once RedundantCheckBeforeAssignment
                        Legend.Visible = (InformationOnScreenDefault & InformationType.Legend) != 0;
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                    IgnoreSettingsChanged = false;
                    ResettingToDefaults = false;
                    _curvesSettings.IgnoreSettingsChanged = false;
                }

                // Tell the Graph to repaint
                ForceReposition();
                // These run after the flags are cleared. Changes made while IgnoreSettingsChanged
                // was true raised no events, so listeners are told here.
                OnPropertiesChanged();

                // Tell the world! (Since objects were hidden while we were updating, some may
                // not know about this.)
                OnAxisSettingsChanged(null, GraphPartsToStore.Presentation);
                _curvesSettings.OnSettingsChanged(RepositionObjects.Yes, ForceUpdate.No);
            }
        }

        /// <summary>
        ///     Resets the current object to defaults.
        /// </summary>
        public void ResetCurrentObjectToDefaults()
        {
            CheckParameter.ForNull(Selection, null);

            if (Selection.AnySelected)
            {
                // Only the first selected object is reset. If it does not implement
                // IGraphObjectDefaults, nothing is reset, but the graph still repaints.
                IGraphObjectDefaults graphObjectDefault = Selection[0] as IGraphObjectDefaults;

                if (graphObjectDefault is CalroVex.CommonComponents.Graph.Text.Annotation)
                {
                    (graphObjectDefault as CalroVex.CommonComponents.Graph.Text.Annotation).CopyDefaults(
                        _defaultAnnotation);
                    // Annotations and drawing objects take the stored defaults instead. Setting
                    // the variable to null keeps them from also going through the generic reset
                    // below.
                    graphObjectDefault = null;
                }

                if (graphObjectDefault is DrawingObject)
                {
                    (graphObjectDefault as DrawingObject).CopyDefaults(_defaultDrawingObject);
                    graphObjectDefault = null;
                }

                if (graphObjectDefault != null)
                {
                    graphObjectDefault.ResetToDefaults();
                }

                // Tell the Graph to repaint
                ForceReposition();
                OnPropertiesChanged();
            }
        }

        /// <summary>
        ///     Sets the overall graph settings.
        /// </summary>
        internal void ResetOverallGraphSettings()
        {
            CheckParameter.ForNull(_backgroundSettings, null);
            CheckParameter.ForNull(_curvesSettings, null);
            CheckParameter.ForNull(_graphLayout, null);

            // The same event args go to both the before and after notifications, so handlers can
            // match the pair.
            GraphObjectResetEventArgs graphObjectResetEventArgs = new GraphObjectResetEventArgs(this);

            OnBeforeResetToDefaults(
                graphObjectResetEventArgs,
                GraphAction.TextSettingsChanged,
                "OverallGraph_Reset");

            _backgroundSettings.ResetToDefaults();
            GraphLayout.ResetToDefaults();
            _curvesSettings.ResetSymbolSettings();

            OnAfterResetToDefaults(graphObjectResetEventArgs);
        }

        /// <summary>
        ///     Clears the flag that indicates if the next action performed can be undone
        /// </summary>
        protected override void ClearAddCommandToUndo()
        {
            // Suspend this until we are finished restoring our original value
            PreviousAddCommandToUndo = AddCommandToUndo;
            AddCommandToUndo = false;
        }

        /// <summary>
        ///     Forces the reposition.
        /// </summary>
        protected override void CompleteResetToDefaults()
        {
            // Tell the Graph to repaint
            ForceReposition();
            OnPropertiesChanged();

            // Restore the original value
            AddCommandToUndo = PreviousAddCommandToUndo;
        }

        /// <summary>
        ///     Raises the <see cref="E:SettingsChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="CalroVex.CommonComponents.Graph.Interfaces.ObjectSettingsEventArgs" /> instance containing the event data.</param>
        protected override void OnSettingsChanged(ObjectSettingsEventArgs e)
        {
            // Suppressed while IgnoreSettingsChanged is set, for example during ResetToDefaults.
            // Suppressed changes are not raised again later.
            if (!IgnoreSettingsChanged)
            {
                // Call the base class
                base.OnSettingsChanged(e);

                // Inform all the curves as well, in case they've been drawn
                OnActionOccurred(e);
            }
        }

        /// <summary>
        ///     Resumes tracking of changes in this graph
        /// </summary>
        public void OnDelayedUpdate()
        {
            // Take the deferred axis variable changes
            List<AxisVariableDefinition> changesToApply;
            // The pending list is swapped out under the lock so that changes queued while these
            // are applied go into a fresh list and are not lost or applied twice.
            lock (_key)
            {
                changesToApply = DeferredAxisVariableChanges;
                DeferredAxisVariableChanges = null;
            }

            if (changesToApply != null)
            {
                // If applying fails, every entry is queued again, including entries already
                // applied. Reapplying a Set with the same ids must therefore be harmless.
                try
                {
                    foreach (AxisVariableDefinition axisVariableDefinition in changesToApply)
                    {
                        if (axisVariableDefinition.Axis != null)
                        {
                            axisVariableDefinition.Axis.DisplayedVariables.Set(axisVariableDefinition.AxisVariableIds);
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Put back the changes if we couldn't apply them
                    // (probably because NullReferenceException was thrown because something was done before the
                    // axis variables were initialized)
                    lock (_key)
                    {
                        // If nothing new was queued meanwhile, the old list is put back whole.
                        // Otherwise each entry is merged into the newer list.
                        if (DeferredAxisVariableChanges == null)
                        {
                            DeferredAxisVariableChanges = changesToApply;
                        }
                        else
                        {
                            foreach (AxisVariableDefinition axisVariableDefinition in changesToApply)
                            {
                                AddDeferredAxisVariableChange(
                                    axisVariableDefinition.Axis,
                                    axisVariableDefinition.AxisVariableIds,
                                    false);
                            }
                        }
                    }

                    // Rethrowing skips the curve and zoom updates below. Those run only after all
                    // axis changes went through.
                    throw;
                }
            }

            // Curves are updated after the axis variables, so they see the displayed variables
            // just set.
            if (_curves != null)
            {
                foreach (IGraphResultsMatrix curve in _curves)
                {
                    GraphResultsMatrix matrix = curve as GraphResultsMatrix;
                    if (matrix != null)
                    {
                        matrix.OnDelayedUpdate();
                    }
                }
            }

            if (_zoomHandler != null)
            {
                _zoomHandler.OnDelayedUpdate();
            }
        }

        /// <summary>
        ///     Changes what is displayed based on the state of the delayed update
        /// </summary>
        public void OnDelayedUpdateStateChanged()
        {
            // Make sure the object is valid
            if (_mainGraphDisplay != null)
            {
                try
                {
                    // Suspend event firing
                    SuspendRedraw();

                    if (_curves != null)
                    {
                        foreach (IGraphResultsMatrix curve in _curves)
                        {
                            GraphResultsMatrix matrix = curve as GraphResultsMatrix;
                            if (matrix != null)
                            {
                                matrix.OnDelayedUpdateStateChanged();
                            }
                        }
                    }

                    // Recalculate the scaling (since the curves might not display all data anymore)

                    ForceRecalculateScaling();
                    _mainGraphDisplay.OnDelayedUpdateStateChanged();
                    // The bitmap is regenerated because scaling may have changed.
                    Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.Yes);

                    // Also update any zoom object
                    if (_zoomHandler != null)
                    {
                        _zoomHandler.OnDelayedUpdateStateChanged();
                    }
                }
                finally
                {
                    // Revert to previous setting
                    ResumeRedraw();
                }
            }
        }

        /// <summary>
        ///     Finds the object.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns></returns>
        public IGraphBaseObject FindObject(GraphObjectType objectType)
        {
            CheckParameter.ForNull(_graphObjects, null);

            lock (_key)
            {
                // Searched under _key so the list cannot change during the lookup.
                return _graphObjects.FindObject(objectType);
            }
        }

        /// <summary>
        ///     Removes the Selection rectangle, forcing a change of the selection and a repaint
        /// </summary>
        internal void OnZoomControlFocusChanged()
        {
            // This graph just got activated and some curves on other graphs may have been active - make sure
            // we only show curves for this graph
            RemoveSelectionRectangle();

            OnSelectionChanged(GraphSelectionEventArgs.ObjectChanged);
        }

        /// <summary>
        ///     Called every time the zoom control is repainted.  Recalculate the visibility of the scrollbars.
        /// </summary>
        internal void OnZoomControlRepositioned()
        {
            // Scrollbar visibility depends on the zoom state, so it is recalculated on each
            // reposition.
            PositionScrollBars(GraphRectangle, WhatToDraw);
        }

        /// <summary>
        /// Called when the parent changes, let's display subscribe to its mouse events
        /// </summary>
        internal void OnParentChanged()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);

            // The zoom handler is attached to the parent's own parent control, not to
            // ParentControl itself.
            ZoomHandler.ParentControl = _parentControl.Parent;
        }

        /// <summary>
        /// Called when the context menu is changed - need to update the context menu on the child controls
        /// </summary>
        internal void OnContextMenuStripChanged()
        {
            if ((ZoomHandler != null) && (ZoomHandler.ZoomControl != null) && (ParentControl != null))
            {
                // The zoom control shares the parent's context menu, so right-clicks over it show
                // the same menu.
                ZoomHandler.ZoomControl.ContextMenuStrip = ParentControl.ContextMenuStrip;
            }

            if ((_mainGraphDisplay != null) && (_mainGraphDisplay.Selection != null))
            {
                _mainGraphDisplay.Selection.OnContextMenuChanged();
            }
        }

        /// <summary>
        /// The user just changed a range
        /// </summary>
        /// <param name="axis">The axis that was changed</param>
        internal void OnManualRangeChanged(AxisDefinition axis)
        {
            CheckParameter.ForNull(ZoomHandler, null);

            // The zoom rectangle is refreshed only while zooming, and then only if the zoom covers
            // all axes or this is the axis that was active when zooming began. axis is read
            // without a check.
            if (_zoomHandler.IsZooming)
            {
                bool okToUpdate = true;
                if (!_zoomHandler.AllAxes)
                {
                    if (axis.Horizontal)
                    {
                        okToUpdate = axis == _zoomHandler.OriginalActiveXAxis;
                    }
                    else
                    {
                        okToUpdate = axis == _zoomHandler.OriginalActiveYAxis;
                    }
                }

                if (okToUpdate)
                {
                    _zoomHandler.ShowZoomRectangle();
                }
            }
        }

        /// <summary>
        /// The user just changed a range
        /// </summary>
        /// <param name="axis">The axis that was changed</param>
        internal void OnScaleRangeChanged(AxisDefinition axis)
        {
            CheckParameter.ForNull(ZoomHandler, null);

            ZoomHandler.OnScrollRangeChanged();
        }

        /// <summary>
        /// Copies the tick mark settings however the axis exists for one axis to all the axes
        /// </summary>
        /// <param name="axisSource">The axis source.</param>
        internal void CopyTickMarkSettingsToAllAxes(AxisDefinition axisSource)
        {
            _axes.CopyTickMarkSettingsToAllAxes(axisSource);
        }

        /// <summary>
        /// Gets the Graph Curves, if any
        /// </summary>
        /// <returns>The list of graph curves</returns>
        internal List<IGraphCurve> GetGraphCurves()
        {
            // Gives an empty list rather than null once the display is gone.
            return _mainGraphDisplay != null ? _mainGraphDisplay.GetGraphCurves() : new List<IGraphCurve>();
        }

        /// <summary>
        /// Gets the default graph variables.
        /// </summary>
        /// <returns>The indice to the variables used on display this X and Y axes</returns>
        internal GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            // Start out with the original variables
            GraphAxisDefaultsCollection graphAxisDefaultsCollection = null;

            // If there's an actual curve, use its defaults
            if (_curves != null && _curves.Count > 0)
            {
                // Only the first curve's original matrix supplies the defaults. With no curves the
                // result is null.
                graphAxisDefaultsCollection = _curves[0].OriginalResultsMatrix.GetDefaultGraphVariables();
            }

            return graphAxisDefaultsCollection;
        }

        /// <summary>
        ///     Finishes the inline editing.
        /// </summary>
        internal void FinishInlineEditing()
        {
            if (_mainGraphDisplay != null)
            {
                // false is passed through unchanged to the display's FinishInlineEditing.
                _mainGraphDisplay.FinishInlineEditing(false);
            }
        }

        /// <summary>
        ///     Creates a drawing object
        /// </summary>
        /// <param name="drawingObjectType">Type of the drawing object.</param>
        private void CreateDrawingObject(DrawingObjectType drawingObjectType)
        {
            // First, create the object
            IGraphLock graphLock = null;

            try
            {
                // The new object is only held in _objectBeingCreated, hidden. It joins no
                // collection until FinishCreatingObject, and AbandonCreateObject disposes it.
                graphLock = LockResults(GraphSuspendRedraw.Yes);
                if (graphLock != null)
                {
                    // Create the object
                    DrawingObject drawingObject =
                        new DrawingObject(this, drawingObjectType, ActiveXAxis.Index, ActiveYAxis.Index)
                            {
                                BeingCreated = true
                            };

                    // Copy the latest defaults to it
                    drawingObject.CopyDefaults(DefaultDrawingObject);

                    drawingObject.Visible = false;
                    // BeingCreated stays true only while the defaults are copied in.
                    drawingObject.BeingCreated = false;
                    _objectBeingCreated = drawingObject;
                }
            }
            finally
            {
                UnlockResults(graphLock);
            }
        }

        /// <summary>
        /// Creates an annotation
        /// </summary>
        private void CreateAnnotation()
        {
            // First, create the annotation
            IGraphLock graphLock = null;

            try
            {
                graphLock = LockResults(GraphSuspendRedraw.Yes);
                if (graphLock != null)
                {
                    //we need to temporarily stop the undo object from being added to the undo queue in order
                    //to capture the default test location
                    bool saveAddCommandToUndo = _addCommandToUndo;
                    _addCommandToUndo = false;

                    // Create the annotation
                    CalroVex.CommonComponents.Graph.Text.Annotation annotation = new CalroVex.CommonComponents.Graph.Text.Annotation(this);

                    // Copy the defaults to it
                    annotation.CopyDefaults(_defaultAnnotation);
                    annotation.Visible = false;
                    // Marked manual so it is placed by the user instead of automatically.
                    annotation.IsManual = true;
                    _objectBeingCreated = annotation;

                    _addCommandToUndo = saveAddCommandToUndo;
                }
            }
            finally
            {
                UnlockResults(graphLock);
            }
        }

        /// <summary>
        /// Shows an object while it is being dragged to decide its position and size
        /// </summary>
        /// <param name="startPosition">The start position.</param>
        internal void ShowObjectBeingCreated(System.Drawing.PointF startPosition)
        {
            // Does nothing unless CreateDrawingObject or CreateAnnotation left an object pending.
            if (_objectBeingCreated != null)
            {
                _objectBeingCreated.StartCreating(startPosition);
                _objectBeingCreated.Visible = true;
                _objectBeingCreated.IsBeingCreated = true;
                SelectObject(_objectBeingCreated);
                Invalidate(ForceUpdate.No);
            }
        }

        /// <summary>
        /// Finishes the object creation process
        /// </summary>
        internal void FinishCreatingObject()
        {
            // Don't do anything if the object has been disposed of
            if (!AlreadyDisposed)
            {
                // Requires a pending object, so this must come after a Create call and not after
                // AbandonCreateObject.
                CheckParameter.ForNull(_objectBeingCreated, null);
                CheckParameter.ForNull(_graphObjects, null);
                CheckParameter.ForNull(_annotations, null);
                CheckParameter.ForNull(_drawingObjects, null);

                IGraphLock graphLock = null;

                try
                {
                    // Make sure the canvas doesn't get redrawn needlessly
                    graphLock = LockResults(GraphSuspendRedraw.Yes);
                    if (graphLock != null)
                    {
                        // Make sure the object being created no longer uses the AutoSize setting
                        _objectBeingCreated.AutoSize = AutoSizeType.None;

                        // Add it to the generic collection
                        _graphObjects.Add(_objectBeingCreated);

                        // Add it to the graph
                        _mainGraphDisplay.AddDisplayObject(_objectBeingCreated);

                        // It's not in "created" mode anymore
                        ObjectBeingCreated.IsBeingCreated = false;

                        // Add it to the appropriate collection
                        if (_objectBeingCreated is CalroVex.CommonComponents.Graph.Text.Annotation)
                        {
                            _annotations.AddAnnotation(_objectBeingCreated as CalroVex.CommonComponents.Graph.Text.IAnnotation);
                        }
                        else
                        {
                            DrawingObject drawingObject = _objectBeingCreated as DrawingObject;
                            if (drawingObject != null)
                            {
                                _drawingObjects.Add(drawingObject);
                            }
                        }

                        // Make sure there is only one object selected
                        SelectObject(ObjectBeingCreated);

                        // Also, if this can be inline edited, go ahead and start it
                        if (ObjectBeingCreated.CanInlineEdit)
                        {
                            CheckParameter.ForNull(ObjectBeingCreated.DisplayObject, null);
                            ObjectBeingCreated.DisplayObject.StartInlineEdit();
                        }

                        // Cause an immediate paint operation
                        Invalidate(ForceUpdate.No);

                        // We no longer need this
                        _objectBeingCreated = null;
                    }
                }
                finally
                {
                    UnlockResults(graphLock);
                }

                // Inform the user that new choices are available
                OnAvailableObjectsChanged();
            }
        }

        /// <summary>
        /// Abandons the creation of a new object
        /// </summary>
        internal void AbandonCreateObject()
        {
            if (_objectBeingCreated != null)
            {
                GraphBaseObject graphBaseObject = _objectBeingCreated;
                // The field is cleared before Dispose, so nothing keeps referring to the disposed
                // object.
                _objectBeingCreated = null;

                if (graphBaseObject != null)
                {
                    graphBaseObject.Dispose();
                }

                Invalidate(ForceUpdate.No);
            }
        }

        /// <summary>
        /// Finds the space for annotation based on its settings and the display requirements
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        /// <param name="xDisplayPosition">The x position.</param>
        /// <param name="yDisplayPosition">The y position.</param>
        /// <param name="nonRichTextSize">Size of the non rich text size (for identification of annotation position in export file)</param>
        /// <param name="nonRichTextBorderSize">Size of the non rich text width (for identification of annotation position in export file)</param>
        internal void FindSpaceForAnnotation(CalroVex.CommonComponents.Graph.Text.Annotation annotation, ref float xDisplayPosition,
                                             ref float yDisplayPosition, out System.Drawing.SizeF nonRichTextSize, out System.Drawing.SizeF nonRichTextBorderSize)
        {
            // Set out parameters
            nonRichTextSize = System.Drawing.SizeF.Empty;
            nonRichTextBorderSize = System.Drawing.SizeF.Empty;

            // Without a display both out sizes stay empty and the positions are unchanged.
            if (_mainGraphDisplay != null)
            {
                // Call the main display function
                _mainGraphDisplay.FindSpaceForAnnotation(annotation, ref xDisplayPosition, ref yDisplayPosition, out nonRichTextSize, out nonRichTextBorderSize);
            }
        }

        /// <summary>
        /// Called when the capabilities of the instrument changes.
        /// </summary>
        internal void OnCapabilitiesChanged()
        {
            CheckParameter.ForNull(_graphObjects, null);

            // Runs under _key so the object list does not change while it is walked.
            lock (_key)
            {
                // This affects GraphObjectEdit permissions, which affect all objects, so just go and disable
                // all the objects
                if (!CommandAllowed("GraphObjectEdit"))
                {
                    foreach (IGraphBaseObject graphObject in _graphObjects)
                    {
                        GraphBaseObject baseObject = graphObject as GraphBaseObject;
                        if (baseObject != null)
                        {
                            baseObject.IsInlineEditing = false;
                        }
                    }
                }

                // This will affect the GraphZoom permissions, which affect the zoom setting, so
                // remove it
                if (!CommandAllowed("GraphZoom"))
                {
                    CheckParameter.ForNull(ZoomHandler, null);

                    if (_zoomHandler.IsZooming)
                    {
                        _zoomHandler.ForceFullScaleAll();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the default shape, so it can be later created.
        /// </summary>
        /// <param name="drawingObject">The drawing object.</param>
        internal void SetDefaultShape(DrawingObject drawingObject)
        {
            CheckParameter.ForNull(_defaultDrawingObject, null);

            // The stored default takes its settings from drawingObject. Drawing objects made later
            // by CreateDrawingObject copy from it.
            _defaultDrawingObject.CopyDefaults(drawingObject);
        }

        /// <summary>
        /// Lists the y variables.
        /// </summary>
        /// <returns></returns>
        internal System.Collections.Generic.IEnumerable<string> ListYVariables()
        {
            CheckParameter.ForNull(ParentControl, null);

            List<string> variables = new List<string>();
            // One entry per displayed variable per Y axis, in axis order. A variable shown on two
            // axes appears twice.
            foreach (IAxis yAxis in YAxes)
            {
                foreach (IVariableDisplay displayedVariable in yAxis.DisplayedVariables)
                {
                    CheckParameter.ForNull(displayedVariable, null);
                    variables.Add(displayedVariable.GetCurrentName(_parentControl.Preferences, "\\f0 {0} : {1}", null));
                }
            }

            return variables;
        }

        /// <summary>
        /// Lists the file ids
        /// </summary>
        /// <returns></returns>
        internal System.Collections.Generic.IEnumerable<string> ListFiles()
        {
            List<string> files = new List<string>();
            List<System.Guid> addedFileIDs = new List<System.Guid>();
            // Keyed by file id, so each file gives at most one legend name, in Curves order.
            // Hidden and special curves are skipped.
            foreach (IGraphResultsMatrix curve in Curves)
            {
                CheckParameter.ForNull(curve, null);
                if (curve.Displayed && !curve.IsSpecialCurve)
                {
                    if (!addedFileIDs.Contains(curve.FileId))
                    {
                        CheckParameter.ForNull(curve.OriginalResultsMatrix, null);
                        addedFileIDs.Add(curve.OriginalResultsMatrix.File.Id);
                        files.Add(((CalroVex.CommonComponents.General.SuperValue)curve.OriginalResultsMatrix.GetGraphTextItem(ScalarIds.GraphLegendFileName)).GetString());
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Lists the step ids
        /// </summary>
        /// <returns></returns>
        internal System.Collections.Generic.IEnumerable<string> ListSteps()
        {
            List<string> steps = new List<string>();
            // There is no deduplication, so a step shared by several displayed curves appears once
            // per curve.
            foreach (IGraphResultsMatrix curve in Curves)
            {
                CheckParameter.ForNull(curve, null);
                if (curve.Displayed && !curve.IsSpecialCurve)
                {
                    CheckParameter.ForNull(curve.OriginalResultsMatrix, null);
                    steps.Add(((CalroVex.CommonComponents.General.SuperValue)curve.OriginalResultsMatrix.GetGraphTextItem(ScalarIds.GraphLegendZoneName)).GetString());

                }
            }
            return steps;
        }

        /// <summary>
        ///     Called when the preferences change (suite level)
        /// </summary>
        internal void OnUserPreferencesChanged()
        {
            // Hold the pointer to the parent
            CheckParameter.ForNull(ParentControl, null);

            // First make sure it holds a valid pointer
            if (_parentControl.UserPreferences != null)
            {
                // Copy them as the default graph options (if there is different behavior than how to connect points
                // or where to move the yellow arrow when hitting tab, make sure we copy everything)
                _options.Preferences = _parentControl.UserPreferences;
            }
        }

        /// <summary>
        /// Selects the curve. doSelectEntireCurve will only be honored if the following sequence is followed:
        ///  * DragToolZoomCurves
        ///  * DragToolPanCurves
        ///  * DragToolSelectCurvePoints
        ///  * DragToolSelectCurveArea
        /// </summary>
        /// <param name="graphCurve">The graph curve.</param>
        /// <param name="doSelectEntireCurve">if set to <c>true</c>, selects all points, ignoring the selection rectangle position. Otherwise, it ignores the flag and it selects the points inside the selection rectangle.</param>
        /// <returns>True if the curve could be selected, or false otherwise</returns>
        public bool SelectCurve(IGraphCurve graphCurve, bool doSelectEntireCurve = false)
        {
            // Returns false without a display, the same as a curve that could not be selected.
            return _mainGraphDisplay != null && 
                _mainGraphDisplay.SelectCurve(graphCurve, doSelectEntireCurve);
        }

        /// <summary>
        /// Selects all the curves based on a zone programmatically
        /// </summary>
        /// <param name="resultsMatrix">The results matrix curve.</param>
        /// <returns>The active curve if the zone was successfully selected, or GraphCurve.Undefined otherwise</returns>
        public IGraphCurve SelectZone(IGraphResultsMatrix resultsMatrix)
        {
            // Gives GraphCurve.Undefined when there is no display.
            return _mainGraphDisplay == null ?
                GraphCurve.Undefined : _mainGraphDisplay.SelectZone(resultsMatrix);
        }

        /// <summary>
        /// Selects all the curves based on a file programmatically
        /// </summary>
        /// <param name="resultsMatrix">The results matrix curve.</param>
        /// <returns>The active curve if the zone was successfully selected, or GraphCurve.Undefined otherwise</returns>
        public IGraphCurve SelectFile(IGraphResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay == null ?
                GraphCurve.Undefined : _mainGraphDisplay.SelectFile(resultsMatrix);
        }

        /// <summary>
        /// Determines whether [is curve selected] [the specified result matrix curve].
        /// </summary>
        /// <param name="graphCurve">The graph curve.</param>
        /// <returns>
        ///     <c>true</c> if [is curve selected] [the specified result matrix curve]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCurveSelected(IGraphCurve graphCurve)
        {
            return _mainGraphDisplay != null && _mainGraphDisplay.IsCurveSelected(graphCurve);
        }

        /// <summary>
        /// Determines whether [is zone selected] [the specified result matrix curve].
        /// </summary>
        /// <param name="resultsMatrix">The results matrix curve.</param>
        /// <returns>
        ///     <c>true</c> if [is zone selected] [the specified result matrix curve]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsZoneSelected(IGraphResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay != null && _mainGraphDisplay.IsZoneSelected(resultsMatrix);
        }

        /// <summary>
        /// Determines whether [is file selected] [the specified result matrix curve].
        /// </summary>
        /// <param name="resultsMatrix">The results matrix curve.</param>
        /// <returns>
        ///     <c>true</c> if [is file selected] [the specified result matrix curve]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFileSelected(IGraphResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay != null && _mainGraphDisplay.IsFileSelected(resultsMatrix);
        }

        /// <summary>
        /// Adds the shading.
        /// </summary>
        /// <param name="xAxis">The x axis of the shading.</param>
        /// <param name="yAxis">The y axis of the shading.</param>
        /// <param name="currentPosition">The current position.</param>
        /// <param name="forceUpdate">if set to <c>true</c> [force update].</param>
        /// <returns>A reference to the shading that was added</returns>
        public IShading AddShading(IAxis xAxis, IAxis yAxis, System.Drawing.Point currentPosition, bool forceUpdate)
        {
            return AddShading(xAxis, yAxis, currentPosition, Other.ShadingObject.DefaultFillColor, forceUpdate);
        }

        /// <summary>
        /// Adds the shading.
        /// </summary>
        /// <param name="xAxis">The x axis of the shading.</param>
        /// <param name="yAxis">The y axis of the shading.</param>
        /// <param name="currentPosition">The current position to use as a reference to decide the shading start position.</param>
        /// <param name="fillColor">The fill color.</param>
        /// <param name="forceUpdate">if set to <c>true</c> [force update].</param>
        /// <returns>
        /// A reference to the shading that was added
        /// </returns>
        public IShading AddShading(IAxis xAxis, IAxis yAxis, System.Drawing.Point currentPosition, System.Drawing.Color fillColor, bool forceUpdate)
        {
            // Both axes must be AxisDefinition. Otherwise no shading is made and null is returned.
            AxisDefinition xAxisDefinition = xAxis as AxisDefinition;
            AxisDefinition yAxisDefinition = yAxis as AxisDefinition;

            if (xAxisDefinition != null && yAxisDefinition != null)
            {
                // The pixel position becomes an axis value, so the shading starts at a data value
                // and not a screen point.
                double xValue = xAxisDefinition.DisplayPositionToDisplayValue(currentPosition.X, AxisValueType.ActualValue);
                double yValue = yAxisDefinition.DisplayPositionToDisplayValue(currentPosition.Y, AxisValueType.ActualValue);

                Other.ShadingObject shading = new Other.ShadingObject(this, xAxis, yAxis, xValue, yValue, fillColor);
                AddShadingObject(shading, forceUpdate);

                return shading;
            }
            else
            {
                return null;
            }            
        }

        /// <summary>
        /// Adds the shading object (and allocate it to the proper containers)
        /// </summary>
        /// <param name="shadingObject">The shading object to add.</param>
        /// <param name="forceUpdate">if set to <c>true</c> [force update].</param>
        private void AddShadingObject(CalroVex.CommonComponents.Graph.Other.ShadingObject shadingObject, bool forceUpdate)
        {
            // If we are shutting down, just forget it
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, null);
                CheckParameter.ForNull(_shadingObjects, null);

                // Added to the shading list, the object list and the display under one lock, so
                // FindObject never sees it half-added.
                lock (_key)
                {
                    //Add to shading collections
                    _shadingObjects.Add(shadingObject);

                    //Add to Graph Object Collections
                    _graphObjects.Add(shadingObject);

                    //register for notification
                    _mainGraphDisplay.AddDisplayObject(shadingObject);

                    // Without forceUpdate the new shading shows at the next repaint. This lets
                    // callers add several before repainting once.
                    if (forceUpdate)
                    {
                        Invalidate(ForceUpdate.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the shading. This method allows specifying a given set of curves.
        /// </summary>
        /// <param name="xAxis">The x axis of the shading.</param>
        /// <param name="yAxis">The y axis of the shading.</param>
        /// <param name="currentPosition">The current position.</param>
        /// <param name="curveToUse">The curve to use.</param>
        /// <param name="fillColor">Color of the fill.</param>
        /// <param name="forceUpdate">if set to <c>true</c> [force update].</param>
        /// <returns>
        /// A reference to the shading that was added
        /// </returns>
        public IShading AddShading(IAxis xAxis, IAxis yAxis, System.Drawing.Point currentPosition, IGraphCurve[] curveToUse, System.Drawing.Color fillColor, bool forceUpdate)
        {
            AxisDefinition xAxisDefinition = xAxis as AxisDefinition;
            AxisDefinition yAxisDefinition = yAxis as AxisDefinition;

            if (xAxisDefinition != null && yAxisDefinition != null)
            {
                double xValue = xAxisDefinition.DisplayPositionToDisplayValue(currentPosition.X, AxisValueType.ActualValue);
                double yValue = yAxisDefinition.DisplayPositionToDisplayValue(currentPosition.Y, AxisValueType.ActualValue);

                Other.ShadingObject shading = new Other.ShadingObject(this, xAxis, yAxis, xValue, yValue, curveToUse, fillColor);
                AddShadingObject(shading, forceUpdate);

                return shading;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }
}
