using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Markers;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using SandRibbon = Divelements.SandRibbon;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Represents the main part of a graph.
    /// </summary>
    internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region Axes
        /// <summary>
        /// Switches to the next active axis.
        /// </summary>
        public void ChangeActiveAxis()
        {
            // The scroll bars are checked before anything else, so this throws even when there is
            // no active Y axis and nothing else would happen.
            CheckParameter.ForNull(_scrollBars, "_scrollBars");

            if (ActiveYAxis != null)
            {
                int nextIndex = ActiveYAxis.Index;
                bool foundNextActiveAxis;
                if (nextIndex > 0)
                {
                    // A non-zero active index searches backwards for an axis with variables and
                    // index 0 searches forwards, so repeated calls cycle through the Y axes.
                    // nextIndex is passed by reference and holds the found axis index on return.
                    // For example, an active index of 2 looks at 1 and then 0.
                    foundNextActiveAxis = _axes.FindPreviousAxisWithVariables(ref nextIndex);
                }
                else
                {
                    foundNextActiveAxis = _axes.FindNextAxisWithVariables(ref nextIndex);
                }

                if (!foundNextActiveAxis)
                {
                    // When no other axis has variables, the first Y axis becomes active.
                    SetActiveYAxis(AxesY[0]);
                }
                else
                {
                    SetActiveYAxis(AxesY[nextIndex]);

                    // Set Y2 scroller visibility and y index
                    if (nextIndex == 0 || nextIndex == 2)
                    {
                        _scrollBars.UpdateScroller(ScrollerType.Y2, 1, 3);
                    }
                    else
                    {
                        _scrollBars.UpdateScroller(ScrollerType.Y2, 0, 2);
                    }
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Sets the current property grid to use.
        /// </summary>
        /// <param name="propertyGrid">The property grid to use to display properties.</param>
        public void AttachProperties(PropertyGrid propertyGrid)
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.AttachProperties(propertyGrid);
            }
        }

        /// <summary>
        /// Reports that the properties of an object in the graph have changed.
        /// </summary>
        public override void OnPropertiesChanged()
        {
            // Change notifications are suppressed while IgnoreSettingsChanged is set, and they are
            // dropped when there is no parent control.
            if (!this.IgnoreSettingsChanged)
            {
                if (_parentControl != null)
                {
                    _parentControl.OnPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// Reports that the graph contents have changed (such as some curves were added or removed).
        /// </summary>
        public void OnGraphContentsChanged()
        {
            if (_parentControl != null)
            {
                _parentControl.OnGraphContentsChanged();
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// Selects the given object in the graph.
        /// </summary>
        /// <param name="objectToSelect">The object to select.</param>
        public override void SelectObject(IGraphObject objectToSelect)
        {
            if (_mainGraphDisplay != null)
            {
                // Clear replaces the current selection with this single object.
                _mainGraphDisplay.SelectObject(objectToSelect, null, ObjectSelectionType.Clear);
            }
        }

        /// <summary>
        /// Selects the given objects in the graph.
        /// </summary>
        /// <param name="objectsToSelect">The objects to select.</param>
        public void SelectObjects(List<IGraphObject> objectsToSelect)
        {
            if (_mainGraphDisplay != null)
            {
                // Any selection rectangle is removed after the new selection is applied.
                _mainGraphDisplay.SelectObjects(objectsToSelect);
                RemoveSelectionRectangle();
            }
        }
        #endregion

        #region Objects
        /// <summary>
        /// Replaces all objects in this main graph.
        /// </summary>
        /// <param name="newObjects">The new set of objects to use to replace existing objects.</param>
        internal void ReplaceAllObjects(GraphBaseObjectCollection newObjects)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, "_annotations");
                CheckParameter.ForNull(_drawingObjects, "_drawingObjects");
                CheckParameter.ForNull(_graphObjects, "_graphObjects");

                lock (_key)
                {
                    // Remove all annotations, except the multi-curve legend
                    _annotations.RemoveAll();

                    // Removed all drawing objects
                    _drawingObjects.Clear();

                    // Remove the title, and legend (if it exists)
                    for (int i = _graphObjects.Count - 1; i >= 0; i--)
                    {
                        DrawingObject drawingObject = _graphObjects[i] as DrawingObject;
                        if (drawingObject != null)
                        {
                            _graphObjects.RemoveAt(i);
                            _mainGraphDisplay.RemoveDisplayObject(drawingObject);
                        }
                    }

                    // Update the object list
                    ReplaceObjects(newObjects, PromptToOverwrite.No);
                }

                // Listeners are notified after the lock has been released.
                OnAvailableObjectsChanged();
            }
        }

        /// <summary>
        /// Replaces the objects in this main graph with the given ones.
        /// </summary>
        /// <param name="objectsToPaste">The new objects to replace existing objects with.</param>
        /// <param name="promptUser">Specifies whether to prompt the user to overwrite existing objects such as the title.</param>
        internal void ReplaceObjects(GraphBaseObjectCollection objectsToPaste, PromptToOverwrite promptUser)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(objectsToPaste, "objectsToPaste");
                CheckParameter.ForNull(_annotations, "_annotations");
                CheckParameter.ForNull(_drawingObjects, "_drawingObjects");

                foreach (IGraphBaseObject graphObject in objectsToPaste)
                {
                    GraphBaseObject drawingObject = graphObject as GraphBaseObject;
                    if (drawingObject != null)
                    {
                        // Titles, headers, footers and legends get replaced
                        if (drawingObject is Title || drawingObject is Header || drawingObject is Footer || drawingObject is LegendDefinition)
                        {
                            ReplaceObject(drawingObject, promptUser);
                        }
                        else if (drawingObject is Annotation)
                        {
                            // Annotations and drawing objects get added
                            Annotation annotation = drawingObject as Annotation;
                            drawingObject.Parent = this;
                            // Pasted annotations are switched away from axis coordinates, so their
                            // position does not follow later changes to the axis scaling.
                            annotation.UsesAxisCoordinates = false;
                            _annotations.AddAnnotation(annotation);
                        }
                        else if (drawingObject is DrawingObject)
                        {
                            DrawingObject newDrawingObject = drawingObject as DrawingObject;
                            drawingObject.Parent = this;
                            _drawingObjects.Add(newDrawingObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Paste a new Title, Header, Footer or Legend into this graph, by deleting the old one.
        /// </summary>
        /// <param name="newObject">The new Title, Header, Footer or Legend to insert into this graph.</param>
        /// <param name="promptUser">Specifies whether to prompt the user before replacing the existing object.</param>
        internal void ReplaceObject(GraphBaseObject newObject, PromptToOverwrite promptUser)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(newObject, "newObject");
                // When the user answers No, nothing changes. When no prompt is requested, the
                // replacement always happens.
                if (promptUser == PromptToOverwrite.No || PromptOverwriteObject(newObject) == DialogResult.Yes)
                {
                    // Get a reference to the old object (if any)
                    GraphBaseObject oldObject = null;
                    // For a type other than the four handled below, oldObject stays null and the
                    // new object is only added.
                    if (newObject is Title)
                    {
                        // Found the old Title
                        oldObject = _title;

                        // Copy the new title
                        _title = newObject as Title;
                    }
                    else if (newObject is LegendDefinition)
                    {
                        // Found the old legend
                        oldObject = _legend;

                        // Copy the new legend
                        _legend = newObject as LegendDefinition;
                    }
                    else if (newObject is Header)
                    {
                        oldObject = _header;
                        _header = newObject as Header;
                    }
                    else if (newObject is Footer)
                    {
                        oldObject = _footer;
                        _footer = newObject as Footer;
                    }

                    // Replace the object, being careful to preserve the current selection
                    bool objectWasSelected = oldObject != null && oldObject.IsSelected;
                    lock (_key)
                    {
                        // update the object list
                        if (oldObject != null)
                        {
                            _graphObjects.Remove(oldObject);
                            _mainGraphDisplay.RemoveDisplayObject(oldObject);
                            // The old object leaves the display and the selection before it is
                            // disposed, so no disposed object is left referenced by either.
                            _mainGraphDisplay.Selection.RemoveObjectFromSelection(oldObject);
                            oldObject.Dispose();
                        }

                        _graphObjects.Add(newObject);
                        _mainGraphDisplay.AddDisplayObject(newObject);
                        if (objectWasSelected)
                        {
                            // Append keeps any other selected objects and adds the replacement to
                            // them.
                            _mainGraphDisplay.Selection.AddObjectToSelection(newObject, ObjectSelectionType.Append);
                        }
                    }

                    // Ensure re-draw, regardless of whether the new positions are the same as the old
                    ForceReposition();
                }
            }
        }

        /// <summary>
        /// Prompts the user to see if they are happy to replace an object with a pasted object.
        /// </summary>
        /// <param name="graphObject">The object that will be replaced.</param>
        /// <returns>The choice made by the user.</returns>
        internal DialogResult PromptOverwriteObject(GraphBaseObject graphObject)
        {
            CheckParameter.ForNull(graphObject, "graphObject");

            string promptText = string.Empty;

            // An object of any other type still produces a dialog, but with an empty prompt text.
            if (graphObject is Title)
            {
                promptText = Resources.PromptReplaceTitle;
            }
            else if (graphObject is LegendDefinition)
            {
                promptText = Resources.PromptReplaceLegend;
            }
            else if (graphObject is Header)
            {
                promptText = Resources.PromptReplaceHeader;
            }
            else if (graphObject is Footer)
            {
                promptText = Resources.PromptReplaceFooter;
            }

            return TAMessageBox.Show(ParentControl, Resources.PasteTitle, promptText, MessageBoxButtons.YesNo, MessageBoxIcon.None, null);
        }
        #endregion

        #region Variables

        /// <summary>
        /// Get a list of all variables displayed on all axes.
        /// </summary>
        /// <returns>All displayed variables.</returns>
        internal List<Guid> GetAllDisplayedVariables()
        {
            List<Guid> variables = new List<Guid>();

            // Axes that are not AxisDefinition are skipped and null entries are left out. The same
            // id can appear more than once when a variable is shown on several axes.
            foreach (IAxis axisDefinition in AllAxes)
            {
                AxisDefinition axis = axisDefinition as AxisDefinition;
                if (axis != null)
                {
                    for (int i = 0; i < axis.VariablesWithOverrideCount; i++)
                    {
                        IVariableDisplay variable = axisDefinition.GetDisplayedVariableWithOverride(i);
                        if (variable != null)
                        {
                            variables.Add(variable.Id);
                        }
                    }
                }
            }

            return variables;
        }

        /// <summary>
        /// Get the available variables for the given axis on the graph.
        /// </summary>
        /// <param name="axis">The axis to get the available variables for.</param>
        /// <param name="extendedList">Indicates whether to use the extended list of variables, instead of the standard list.</param>
        /// <returns>The available variables on the given axis.</returns>
        internal VariableDisplayCollection GetAvailableVariables(IAxis axis, bool extendedList)
        {
            if (!this.AlreadyDisposed)
            {
                CheckParameter.ForNull(ParentControl, "ParentControl");
                CheckParameter.ForNull(axis, "axis");
                CheckParameter.ForNull(axis.AvailableVariables, "axis.AvailableVariables");
                CheckParameter.ForNull(axis.AvailableVariables.Variables, "axis.AvailableVariables.Variables");

                // Get the axis's variables or the curve's variables if the axis's variable count == 0
                VariableDisplayCollection allAvailableVariables;

                // The sources are tried in this order: the axis's own list, then the curves' list,
                // then the default list from the provider, and finally an empty collection. The
                // axis list and the provider list are cloned before use.
                if (axis.AvailableVariables.Variables.AnyVariables)
                {
                    // Load variables from the axis
                    allAvailableVariables = axis.AvailableVariables.Variables.Clone();
                }
                else
                {
                    // Load variables from the graph objects
                    CheckParameter.ForNull(_curves, "_curves");

                    if (_curves.Count > 0)
                    {
                        // There are some curves, use their variable list
                        allAvailableVariables = extendedList ? _curves.ExtendedAvailableVariables : _curves.StandardAvailableVariables;
                    }
                    else
                    {
                        // There are no curves, use the default list of variables
                        allAvailableVariables = (ParentControl.AxisDefaultsProvider != null) ? ParentControl.AxisDefaultsProvider.GetAvailableVariables(extendedList).Clone() : new VariableDisplayCollection();
                    }
                }

                // remove system only variables
                if (ParentControl.AxisDefaultsProvider != null)
                {
                    // The collection is passed by reference, so the provider may replace it as
                    // well as filter it.
                    ParentControl.AxisDefaultsProvider.RemoveUnsupportedVariables(ref allAvailableVariables);
                }

                return allAvailableVariables;
            }
            else return new VariableDisplayCollection();
        }

        /// <summary>
        /// Get the default variables for the given axis on the graph.
        /// </summary>
        /// <param name="axis">The axis to get the default variables for.</param>
        /// <returns>The default variables on the given axis.</returns>
        internal VariableDisplayCollection GetDefaultVariables(IAxis axis)
        {
            if (!this.AlreadyDisposed)
            {
                CheckParameter.ForNull(_curves, "_curves");
                CheckParameter.ForNull(axis, "axis");
                CheckParameter.ForNull(axis.AvailableVariables, "axis.AvailableVariables");
                CheckParameter.ForNull(axis.AvailableVariables.Variables, "axis.AvailableVariables.Variables");

                // Get the axis's variables or the curve's variables if the axis's variable count == 0
                return (axis.AvailableVariables.DefaultVariables.AnyVariables) ? axis.AvailableVariables.DefaultVariables.Clone() : _curves.GetDefaultVariables(GetOverallAxisIndex(axis));
            }
            else return new VariableDisplayCollection();
        }

        /// <summary>
        /// Get the overall index (independent of chart direction) of a given axis.
        /// </summary>
        /// <param name="axis">The axis to find the index of.</param>
        /// <returns>The overall index of the axis.</returns>
        internal int GetOverallAxisIndex(IAxis axis)
        {
            return _axes.GetOverallAxisIndex(axis);
        }

        /// <summary>
        /// Get the axis as defined by overall index (independent of chart direction).
        /// </summary>
        /// <param name="index">The axis index.</param>
        /// <returns>The axis associated with the index.</returns>
        internal IAxis GetOverallAxis(int index)
        {
            return _axes.GetOverallAxis(index);
        }
        #endregion

        #region Variable Names
        /// <summary>
        /// Determines whether this object has a variable handler that can be used to lookup variables.
        /// </summary>
        public bool HasVariablesHandler
        {
            get
            {
                // Without a parent control there is no handler, and GetVariable returns null.
                return (ParentControl != null) ? ParentControl.HasVariablesHandler : false;
            }
        }

        /// <summary>
        /// Get a variable from the given identifier.
        /// </summary>
        /// <param name="variableId">The identifier of the variable to get.</param>
        /// <returns>The variable associated with the identifier.</returns>
        public IVariableDisplay GetVariable(Guid variableId)
        {
            return (ParentControl != null) ? ParentControl.GetVariable(variableId) : null;
        }

        /// <summary>
        /// Get a list of all legends available in all the curves on this graph.
        /// </summary>
        /// <returns>The list of available legends.</returns>
        public List<Guid> GetAvailableLegendIds()
        {
            CheckParameter.ForNull(_curves, "_curves");
            return _curves.GetAvailableLegendIds();
        }
        #endregion

        #region Scaling
        /// <summary>
        /// Signals that the graph overall scaling has been calculated for the given axis.
        /// </summary>
        /// <param name="axis">The axis whose scaling has been calculated.</param>
        internal void OnScaleCalculated(CalroVex.CommonComponents.Graph.Axis.AxisDefinition axis)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, "_curves");
                // The curve cache, the display positions and the cursors all depend on the scale
                // of this axis, so each one is reset after it is recalculated.
                _curves.ClearCache(axis);
                _mainGraphDisplay.ClearCachedPositions(axis);
                _cursors.OnScaleCalculated(axis);
            }
        }
        #endregion

        #region Various commands

        /// <summary>
        /// Clears all cached positions.
        /// </summary>
        internal void ClearCachedPositions()
        {
            ClearCachedPositions(false);
        }

        /// <summary>
        /// Clears cached positions for all curves.
        /// </summary>
        /// <param name="clearRanges">Whether to clear the ranges.</param>
        internal void ClearCachedPositions(bool clearRanges)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, "_curves");
                // Shading is stopped and awaited before any cache is cleared, so no shading pass
                // is reading positions while they are being discarded.
                _mainGraphDisplay.StopShadingAndWait();
                _curves.ClearCache(clearRanges);
                _mainGraphDisplay.ClearCachedPositions();
            }
        }

        /// <summary>
        /// Zoom out again (restore previous zoom)
        /// </summary>
        internal void ZoomOut()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                ZoomHandler.ZoomOut();
            }
        }

        /// <summary>
        /// Zoom back in again.
        /// </summary>
        internal void ZoomIn()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                ZoomHandler.ZoomIn();
            }
        }

        /// <summary>
        /// Zoom to the current selection.
        /// </summary>
        internal void ZoomSelection()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                IGraphLock myLock = null;
                try
                {
                    // The results lock is taken only when a selection rectangle exists.
                    // UnlockResults runs in the finally block with a null lock when nothing was
                    // locked. If LockResults returns null, no zoom happens and the rectangle stays
                    // in place.
                    SelectionRectangle selectedRect = FindSelectionRectangle();
                    if (selectedRect != null)
                    {
                        myLock = LockResults(GraphSuspendRedraw.Yes);
                        if (myLock != null)
                        {
                            ZoomHandler.ZoomSelection(selectedRect);

                            // Remove the selection rectangle
                            RemoveSelectionRectangle();
                        }
                    }
                }
                finally
                {
                    UnlockResults(myLock);
                }
            }
        }

        /// <summary>
        /// Zoom to the current selection in all axes.
        /// </summary>
        internal void ZoomSelectionAllAxes()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                IGraphLock myLock = null;
                try
                {
                    // The locking rules match ZoomSelection, except that the zoom applies to all
                    // axes.
                    SelectionRectangle selectedRect = FindSelectionRectangle();
                    if (selectedRect != null)
                    {
                        myLock = LockResults(GraphSuspendRedraw.Yes);
                        if (myLock != null)
                        {
                            ZoomHandler.ZoomSelectionAllAxes(selectedRect);

                            // Remove the selection rectangle
                            RemoveSelectionRectangle();
                        }
                    }
                }
                finally
                {
                    UnlockResults(myLock);
                }
            }
        }

        /// <summary>
        /// Scale the axes to their maximum values.
        /// </summary>
        internal void FullScaleAll()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                ZoomHandler.FullScaleAll(ZoomUndoRequired.Yes);
                // GraphPartsToStore.AxisScaling reports that the axis scaling changed, so the new
                // scaling is handled as part of the axis settings.
                OnAxisSettingsChanged(null, GraphPartsToStore.AxisScaling);
            }
        }

        /// <summary>
        /// Scale the selected axis to its maximum values.
        /// </summary>
        internal void FullScaleAxis()
        {
            CheckParameter.ForNull(ParentControl, "ParentControl");
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (!_parentControl.InErrorState)
            {
                ZoomHandler.FullScaleAxis();
                OnAxisSettingsChanged(null, GraphPartsToStore.AxisScaling);
            }
        }

        /// <summary>
        /// Displays a form to allow the user to set the scaling properties.
        /// </summary>
        public void ShowScalingForm()
        {
            CheckParameter.ForNull(Selection, "Selection");

            using (ScalingEditForm scalingForm = new ScalingEditForm())
            {
                scalingForm.MainGraph = this;
                if (Selection.AnySelected)
                {
                    AxisDefinition selectedAxis = Selection[0] as AxisDefinition;
                    if (selectedAxis != null)
                    {
                        scalingForm.ScalingProperties = selectedAxis.ScalingProperties;
                    }
                }

                // Apply copies the settings while the form stays open, and OK copies them again on
                // close. The handler only lives as long as the form, which is disposed at the end
                // of the using block.
                scalingForm.Apply += ScalingDialogApply;

                // This is a bit of a hack, but we have to know the state of the dialog so that
                // we can disabled and re-enable the hooking of certain events
                OnModalFormShown();
                try
                {
                    if (scalingForm.ShowDialog(ParentControl) == DialogResult.OK)
                    {
                        // Update the axes
                        scalingForm.CopyScalingPropertiesToMainGraph();
                    }
                }
                finally
                {
                    // This is a bit of a hack, but we have to know the state of the dialog so that
                    // we can disabled and re-enable the hooking of certain events
                    OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Applies the scaling from the dialog box without closing it.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void ScalingDialogApply(object sender, EventArgs e)
        {
            ScalingEditForm dialog = sender as ScalingEditForm;
            if (dialog != null)
            {
                dialog.CopyScalingPropertiesToMainGraph();
            }
        }

        /// <summary>
        /// Displays the zoom control.
        /// </summary>
        /// <param name="show">Whether to show or hide the zoom control.</param>
        /// <param name="allAxes">Whether to use all axes, or just the current axis for the zoom control.</param>
        /// <param name="isOpen">Whether to show the zoom control as a form or a pop-up window.</param>
        internal void ShowZoomControl(bool show, bool allAxes, bool isOpen)
        {
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");

            if (show)
            {
                ZoomHandler.ShowZoomControl(allAxes, isOpen);
            }
            else
            {
                ZoomHandler.RemoveZoomControl();
            }
        }

        /// <summary>
        /// Updates the zoom form if it is currently being shown.
        /// </summary>
        internal void UpdateZoomFormIfVisible()
        {
            CheckParameter.ForNull(ZoomHandler, "ZoomHandler");
            ZoomHandler.UpdateZoomRectangleIfVisible();
        }

        /// <summary>
        /// Sets all axes to full scale.
        /// </summary>
        internal void SetAllAxesFullScale()
        {
            _axes.SetAllAxesFullScale();
        }

        /// <summary>
        /// Sets the given axis to full scale.
        /// </summary>
        /// <param name="axis">The axis to set to full scale.</param>
        internal void SetAxisFullScale(CalroVex.CommonComponents.Graph.Axis.AxisDefinition axis)
        {
            _axes.SetAxisFullScale(axis);
        }
        #endregion

        #region Highlight rectangle
        /// <summary>
        /// Add a simple highlight rectangle to this graph.
        /// </summary>
        public void AddHighlightRectangle()
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, "_graphObjects");
                // A new rectangle is added only when none exists, so at most one is created here.
                if (FindHighlightRectangle() == null)
                {
                    // Only one Simple Rectangle allowed at a time
                    RemoveHighlightRectangle();
                    HighlightRectangle highlightRectangle = new HighlightRectangle(this);
                    lock (_key)
                    {
                        _graphObjects.Add(highlightRectangle);
                    }
                    _mainGraphDisplay.AddDisplayObject(highlightRectangle);
                }
            }
        }

        /// <summary>
        /// Removes a highlight rectangle from this graph.
        /// </summary>
        public void RemoveHighlightRectangle()
        {
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            lock (_key)
            {
                for (int i = _graphObjects.Count - 1; i >= 0; i--)
                {
                    IHighlightRectangle myRectangle = _graphObjects[i] as IHighlightRectangle;
                    if (myRectangle != null)
                    {
                        IGraphBaseObject highlightObject = _graphObjects[i];
                        if (_mainGraphDisplay != null)
                        {
                            _mainGraphDisplay.RemoveDisplayObject(_graphObjects[i] as GraphBaseObject);
                        }
                        _graphObjects.RemoveAt(i);
                        highlightObject.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.Foreground);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the parameters of the highlight rectangle.
        /// </summary>
        /// <param name="xAxis">The axis to use for the x coordinates.</param>
        /// <param name="xMin">The minimum X value. A value >= 1e35 will automatically use the axis scaling.</param>
        /// <param name="xMax">The maximum X value. A value >= 1e35 will automatically use the axis scaling.</param>
        /// <param name="yAxis">The axis to use for the y coordinates.</param>
        /// <param name="yMin">The minimum y value. A value >= 1e35 will automatically use the axis scaling.</param>
        /// <param name="yMax">The maximum y value. A value >= 1e35 will automatically use the axis scaling.</param>
        public void SetHighlightRectangle(IAxis xAxis, double xMin, double xMax, IAxis yAxis, double yMin, double yMax)
        {
            if (_mainGraphDisplay != null)
            {
                HighlightRectangle highlightRectangle = FindHighlightRectangle();
                if (highlightRectangle == null)
                {
                    AddHighlightRectangle();
                    highlightRectangle = FindHighlightRectangle();
                }
                else
                {
                    // Only an existing rectangle is invalidated before its bounds change, so that
                    // its old area gets repainted. A rectangle created just above has not been
                    // drawn yet.
                    highlightRectangle.Invalidate(ForceUpdate.No, RequireRegenerateBitmap.Foreground);
                }

                if (highlightRectangle != null)
                {
                    // Scales are calculated first so that ScaleCalculated and CalculatedScaling
                    // below reflect the current data before the marker values are resolved.
                    CalculateScalesIfRequired();

                    highlightRectangle.XAxis = xAxis;
                    CheckParameter.ForNull(xAxis, "xAxis");
                    // Only xMin is tested for the 1e+35 marker: when it is at or above 1e+35 and
                    // the axis scale has been calculated, both ends come from the calculated
                    // scaling and xMax is ignored. For example, xMin = 1e+35 and xMax = 5 on an
                    // axis calculated as 0 to 100 gives a rectangle from 0 to 100. If the scale is
                    // not calculated yet, the raw values are stored, including the marker itself.
                    if (xMin >= 1e+35 && xAxis.Scaling.ScaleCalculated)
                    {
                        highlightRectangle.SetXMin(xAxis.Scaling.CalculatedScaling.Min);
                        highlightRectangle.SetXMax(xAxis.Scaling.CalculatedScaling.Max);
                    }
                    else
                    {
                        highlightRectangle.SetXMin(xMin);
                        highlightRectangle.SetXMax(xMax);
                    }

                    highlightRectangle.YAxis = yAxis;
                    CheckParameter.ForNull(yAxis, "yAxis");
                    // Same rule for Y: yMin alone selects axis scaling, and yMax is then ignored.
                    if (yMin >= 1e+35 && yAxis.Scaling.ScaleCalculated)
                    {
                        highlightRectangle.SetYMin(yAxis.Scaling.CalculatedScaling.Min);
                        highlightRectangle.SetYMax(yAxis.Scaling.CalculatedScaling.Max);
                    }
                    else
                    {
                        highlightRectangle.SetYMin(yMin);
                        highlightRectangle.SetYMax(yMax);
                    }

                    CheckParameter.ForNull(ParentControl, "ParentControl");
                    // The Graphics object is created from the parent control and disposed as soon
                    // as positioning is done. The rectangle is then redrawn with ForceUpdate.Yes
                    // so the new bounds show even when nothing else triggers a paint.
                    using (Graphics graphics = ParentControl.CreateGraphics())
                    {
                        highlightRectangle.Position(graphics, ParentControl.GraphRectangle, _mainGraphDisplay, LimitWithinFlags.No, new GraphObjectsEnabled(), false);
                    }
                    highlightRectangle.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.Foreground);
                }
            }
        }

        /// <summary>
        /// Get the highlight rectangle.
        /// </summary>
        /// <returns>The highlight rectangle, or null if no highlight rectangle is available.</returns>
        public IHighlightRectangle GetHighlightRectangle()
        {
            return FindHighlightRectangle();
        }

        /// <summary>
        /// Searches all drawing objects for a highlight rectangle.
        /// </summary>
        /// <returns>The highlight rectangle, or null if not found.</returns>
        private HighlightRectangle FindHighlightRectangle()
        {
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            lock (_key)
            {
                for (int i = 0; i < _graphObjects.Count; i++)
                {
                    HighlightRectangle myRectangle = _graphObjects[i] as HighlightRectangle;
                    if (myRectangle != null)
                    {
                        return myRectangle;
                    }
                }

                return null;
            }
        }
        #endregion

        #region Selection rectangle
        /// <summary>
        /// Add a selection rectangle to this graph.
        /// </summary>
        /// <param name="rect">The rectangle to use for the selection rectangle.</param>
        internal void AddSelectionRectangle(RectangleF rect)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, "_graphObjects");

                IGraphLock myLock = null;
                try
                {
                    myLock = LockResults(GraphSuspendRedraw.Yes);
                    if (myLock != null)
                    {
                        SelectionRectangle selectionRectangle = new SelectionRectangle(this, rect);
                        _graphObjects.Add(selectionRectangle);
                        _mainGraphDisplay.AddDisplayObject(selectionRectangle);
                        // Selecting the new rectangle with Clear makes it the only selected object
                        // and puts it at index 0, which SelectionRectangleDisplayed relies on. An
                        // existing selection rectangle is not removed here, so several can be in
                        // the list at once.
                        _mainGraphDisplay.SelectObject(selectionRectangle, null, ObjectSelectionType.Clear);
                        selectionRectangle.Invalidate(ForceUpdate.Yes, RequireRegenerateBitmap.No);
                    }
                }
                finally
                {
                    UnlockResults(myLock);
                }
            }
        }

        /// <summary>
        /// Removes a selection rectangle from this graph.
        /// </summary>
        internal void RemoveSelectionRectangle()
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_graphObjects, "_graphObjects");
                CheckParameter.ForNull(Selection, "Selection");

                IGraphLock myLock = null;
                try
                {
                    myLock = LockResults(GraphSuspendRedraw.Yes);
                    if (myLock != null)
                    {
                        // The search runs from the end and stops at the first match, so only the
                        // most recently added selection rectangle is removed. This is the same one
                        // FindSelectionRectangle returns.
                        for (int i = _graphObjects.Count - 1; i >= 0; i--)
                        {
                            if (_graphObjects[i] is ISelectionRectangle)
                            {
                                // The reference is kept before RemoveAt so the rectangle can still
                                // be redrawn once it has left the list, which repaints the area it
                                // covered.
                                IGraphBaseObject selectionRectangle = _graphObjects[i];
                                _mainGraphDisplay.RemoveDisplayObject(_graphObjects[i] as GraphBaseObject);
                                _graphObjects.RemoveAt(i);
                                selectionRectangle.Redraw(ForceUpdate.Yes, RequireRegenerateBitmap.No);
                                break;
                            }
                        }

                        // The selection is cleared only while a selection rectangle is the first
                        // selected object. Otherwise a selection made in some other way is left
                        // alone.
                        if (SelectionRectangleDisplayed)
                        {
                            Selection.ClearSelectedObjects(true, true);
                        }
                        UpdateWindow();
                    }
                }
                finally
                {
                    UnlockResults(myLock);
                }
            }
        }

        /// <summary>
        /// Searches all drawing objects for a selection rectangle.
        /// </summary>
        /// <returns>The selection rectangle, or null if not found.</returns>
        internal SelectionRectangle FindSelectionRectangle()
        {
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            SelectionRectangle selectionRectangle = null;

            IGraphLock myLock = null;
            try
            {
                myLock = LockResults(GraphSuspendRedraw.Yes);
                if (myLock != null)
                {
                    // The list is scanned from the end, so the newest selection rectangle is
                    // returned when there is more than one.
                    for (int i = _graphObjects.Count - 1; i >= 0; i--)
                    {
                        if (_graphObjects[i] is SelectionRectangle)
                        {
                            selectionRectangle = _graphObjects[i] as SelectionRectangle;
                            break;
                        }
                    }
                }
            }
            finally
            {
                UnlockResults(myLock);
            }

            return selectionRectangle;
        }

        /// <summary>
        /// Selects all objects that are inside the currently active selection rectangle.
        /// </summary>
        private void SelectObjects()
        {
            CheckParameter.ForNull(Selection, "Selection");
            CheckParameter.ForNull(_graphObjects, "_graphObjects");

            IGraphLock myLock = null;
            try
            {
                myLock = LockResults(GraphSuspendRedraw.Yes);
                if (myLock != null)
                {
                    lock (_key)
                    {
                        // FindSelectionRectangle takes the results lock again while this method
                        // already holds it and _key.
                        SelectionRectangle selectionRectangle = FindSelectionRectangle();
                        if (selectionRectangle != null)
                        {
                            Selection.ClearSelectedObjects(true, false);
                            foreach (IGraphBaseObject graphObject in _graphObjects)
                            {
                                if (graphObject.Visible)
                                {
                                    if (graphObject != selectionRectangle)
                                    {
                                        GraphBaseObject drawingObject = graphObject as GraphBaseObject;
                                        if (drawingObject != null)
                                        {
                                            // Any overlap with the rectangle counts, so an object
                                            // does not have to lie completely inside it. Invisible
                                            // objects and the rectangle itself are never selected.
                                            if (selectionRectangle.Bounds.IntersectsWith(drawingObject.DisplayObject.Location))
                                            {
                                                Selection.AddObjectToSelection(graphObject, ObjectSelectionType.Append);
                                                graphObject.Redraw();
                                            }
                                        }
                                    }
                                }
                            }
                            // Once the objects are selected, the rectangle is removed so it does
                            // not stay on the graph or in the selection.
                            RemoveSelectionRectangle();
                            UpdateWindow();
                        }
                    }
                }
            }
            finally
            {
                UnlockResults(myLock);
            }
        }

        /// <summary>
        /// Selects all objects in the current graph.
        /// </summary>
        private void SelectAllObjects()
        {
            CheckParameter.ForNull(Selection, "Selection");
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            IGraphLock myLock = null;
            try
            {
                myLock = LockResults(GraphSuspendRedraw.Yes);
                if (myLock != null)
                {
                    lock (_key)
                    {
                        // The selection rectangle is removed first so it does not end up among the
                        // selected objects. Only visible objects that allow multi-selection are
                        // added.
                        RemoveSelectionRectangle();
                        Selection.ClearSelectedObjects(true, false);
                        foreach (IGraphBaseObject graphObject in _graphObjects)
                        {
                            if (graphObject.Visible && graphObject.CanMultiSelect)
                            {
                                Selection.AddObjectToSelection(graphObject, ObjectSelectionType.Append);
                                graphObject.Redraw();
                            }
                        }
                        UpdateWindow();
                    }
                }
            }
            finally
            {
                UnlockResults(myLock);
            }
        }

        /// <summary>
        /// Determines whether the selection rectangle is displayed.
        /// </summary>
        internal bool SelectionRectangleDisplayed
        {
            get
            {
                // This is true only while the first selected object is a selection rectangle. A
                // rectangle that is in the object list but not selected does not count.
                return (_mainGraphDisplay != null && _mainGraphDisplay.Selection != null && _mainGraphDisplay.Selection.Count > 0 && _mainGraphDisplay.Selection[0] is ISelectionRectangle);
            }
        }

        /// <summary>
        /// Checks whether any objects intersect the selection rectangle.
        /// </summary>
        /// <returns>Whether any objects intersect the selection rectangle.</returns>
        private bool AnyObjectsInSelectionRectangle()
        {
            CheckParameter.ForNull(_graphObjects, "_graphObjects");
            bool foundObject = false;
            IGraphLock myLock = null;
            try
            {
                myLock = LockResults(GraphSuspendRedraw.Yes);
                if (myLock != null)
                {
                    SelectionRectangle selectionRectangle = FindSelectionRectangle();
                    if (selectionRectangle != null)
                    {
                        for (int i = 0; i < _graphObjects.Count; i++)
                        {
                            GraphBaseObject graphObject = _graphObjects[i] as GraphBaseObject;
                            if (graphObject != null)
                            {
                                if (graphObject.Visible)
                                {
                                    if (graphObject != selectionRectangle)
                                    {
                                        // This uses the same intersection test and exclusions as
                                        // SelectObjects, so a true result means SelectObjects
                                        // would select at least one object. The loop stops at the
                                        // first hit.
                                        if (selectionRectangle.Bounds.IntersectsWith(graphObject.DisplayObject.Location))
                                        {
                                            foundObject = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                UnlockResults(myLock);
            }

            return foundObject;
        }
        #endregion

        #region Manual range
        /// <summary>
        /// Offsets the manual range to the given range.
        /// </summary>
        /// <param name="axis">The axis to offset the range for.</param>
        /// <param name="newRange">The new range to use.</param>
        internal void OffsetManualRange(IAxis axis, DoubleRange newRange)
        {
            CheckParameter.ForNull(axis, "axis");

            AxisDefinition axisDefinition = axis as AxisDefinition;
            if (axisDefinition != null)
            {
                // The axis returns the offset it applied, and cached curve positions and display
                // objects are shifted by its negative instead of being recalculated. For example,
                // an offset of 5 moves them by -5.
                double offset = axisDefinition.OffsetManualRange(newRange);
                OffsetDisplayObjects(axis, offset);
            }
            // The graph is invalidated even when the axis is not an AxisDefinition and nothing was
            // offset.
            Invalidate(ForceUpdate.No);
        }

        /// <summary>
        /// Offsets the manual range by a given amount.
        /// </summary>
        /// <param name="axis">The axis to offset the range for.</param>
        /// <param name="displayValueOffset">The amount to offset the range by, measured in the displayed units.</param>
        internal void OffsetManualRange(IAxis axis, double displayValueOffset)
        {
            CheckParameter.ForNull(axis, "axis");

            AxisDefinition axisDefinition = axis as AxisDefinition;
            if (axisDefinition != null)
            {
                double offset = axisDefinition.OffsetManualRange(displayValueOffset);
                OffsetDisplayObjects(axis, offset);
            }
            Invalidate(ForceUpdate.No);
        }

        /// <summary>
        /// Offsets the existing manual range calculation.
        /// </summary>
        /// <param name="axis">The axis to operate on.</param>
        /// <param name="offset">The amount to offset by.</param>
        private void OffsetDisplayObjects(IAxis axis, double offset)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(axis, "axis");
                CheckParameter.ForNull(_curves, "_curves");

                // Update all cached positions on curves (the fastest way)
                _curves.OffsetCachedPositions(axis, -offset);

                _mainGraphDisplay.OffsetDisplay(axis, -offset);
            }
        }
        #endregion

        #region Zoom

        /// <summary>
        /// Pan the scrollable axis.
        /// </summary>
        /// <param name="direction">The direction of panning.</param>
        /// <param name="speed">The speed of panning.</param>
        public void Pan(SizingAction direction, int speed)
        {
           // The zoom form is refreshed after the axes have moved and before the graph is
           // invalidated.
           _axes.Pan(direction, speed);

           // The zoom form is updated after panning so that its rectangle shows the newly visible
           // range.
           UpdateZoomFormIfVisible();

            Invalidate(ForceUpdate.No);
        }
        #endregion
    }
}
