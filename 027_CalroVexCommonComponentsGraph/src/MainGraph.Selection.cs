/*
 * Routes ribbon input (color picks, live previews, item changes) first to the curve-settings
 * handler, then to the selected objects, and then to the legend or zoom handler. It keeps the
 * active X and Y axes, the scroll bars and the zoom handler in step with whatever is selected
 * first. It swaps pasted titles, headers, footers and legends into the graph, adds pasted
 * annotations and drawing objects, and builds the variable lists offered for each axis. Changes to
 * shared collections run under the `_key` lock. Multi-step edits and zooms take a results lock
 * first and release it in a `finally` block.
 */
#region Using Directives

using CalroVex.Common.Graph;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Divelements.SandRibbon;
using System.Reflection;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Cursor;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.PublicInterfaces;
using CalroVex.RibbonSupport.SandRibbon;
using System.Drawing.Printing;
using CalroVex.Utils;
using CalroVex.General;
using Microsoft.Win32;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.ResultsHandler;
using CalroVex.CommonComponents.General.FastSerialization;

#endregion

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Main graph object, containing axes, annotations, and behavior for printing, copying, and pasting.
    /// </summary>
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region Callback Functions
        /// <summary>
        /// Common function to apply changes when variables changed for all axes. May clear the graph and replot curves
        /// if the variable change rules require it.
        /// </summary>
        /// <param name="getDisplayedVariables">Returns all displayed variables for given axis.</param>
        /// <param name="getIsLogScale">Returns true if given axis is log scale</param>
        void ApplyVariableChanges(Func<IAxis, VariableDisplayCollection> getDisplayedVariables,
                                   Func<IAxis, bool> getIsLogScale)
        {
            // A disposed graph ignores variable changes entirely, so no lock is taken and no
            // events are raised.
            if (!AlreadyDisposed)
            {
                // Declared outside the `try` so the outer `finally` can pass it to UnlockResults,
                // even when LockResults threw or returned null.
                IGraphLock newLock = null;
                try
                {
                    newLock = LockResults(GraphSuspendRedraw.Yes);
                    // When no lock could be obtained, nothing is applied. The outer `finally`
                    // still runs UnlockResults with the null value.
                    if (newLock != null)
                    {
                        try
                        {
                            // Paired with ResumeRedraw in the inner `finally`, so redraw resumes
                            // even if applying the changes throws. That happens before the results
                            // lock is released.
                            SuspendRedraw();
                            // Each axis adds its own undoable sub-commands to this MultiCommand.
                            // Its Count below is the only test of whether anything actually
                            // changed.
                            MultiCommand command = new MultiCommand(GraphAction.AxisVariablesChanged, GraphStringPool.Instance.GetUndoString("Graph_VariablesSetup"), this);
                            // Snapshots taken before the axes change. They let manual curve
                            // settings be remapped from the old Y variables to the new ones, and
                            // let a change of curve content type be detected afterwards.
                            List<Guid> axesYBeforeChanges = _axes.GetYVariablesAllAxes();
                            var contentTypeBeforeChanges = _curvesSettings.CurveContentType;
                            _axes.ApplyVariableChanges(getDisplayedVariables, getIsLogScale, command);
                            _mainGraphDisplay.FixManualCurveSettings(axesYBeforeChanges, _axes.GetYVariablesAllAxes());
                            // When no axis recorded a change, no events are raised and no undo
                            // entry is published. This holds even though FixManualCurveSettings
                            // has already run.
                            if (command.Count > 0)
                            {
                                // The flag is true only when applying the variables switched the
                                // curve content type. For example, it is true when the type held
                                // before the call differs from `_curvesSettings.CurveContentType`
                                // now.
                                OnAxisVariablesChanged(contentTypeBeforeChanges != _curvesSettings.CurveContentType);

                                // Publishes the combined command so the whole variable setup can
                                // be undone as one action.
                                OnActionOccurred(new GraphCommandEventArgs(command));

                                OnAvailableObjectsChanged();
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
                    UnlockResults(newLock);
                }
            }
        }

        /// <summary>
        /// Handles clicks from DivElements Colorpicker.
        /// </summary>
        /// <param name="mi">menu item from ribbon</param>
        /// <param name="color">color selected</param>
        /// <returns>True if command handled. False if command ignored or delegation needed.</returns>
        public virtual bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            // A disposed graph always reports the color as not handled.
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(mi, null);
                CheckParameter.ForNull(_curveSettingsRibbonHandler, null);
                bool commandHandled = false;
                // A command that isn't allowed, or an item that is disabled, leaves commandHandled
                // false, so the caller gets false.
                if (CommandAllowed(mi.MenuCmd) && mi.Enabled)
                {
                    // The curve-settings handler gets the first chance. The selection and the
                    // legend are consulted only when it declines.
                    commandHandled = _curveSettingsRibbonHandler.ColorPicked(mi, color);
                    if (!commandHandled)
                    {
                        // Only the first selected object is asked, but it receives the whole
                        // selection so it can apply the color to all of it.
                        var selection = SelectionInternal;
                        bool legend = false;
                        if (selection != null && selection.Count > 0)
                        {
                            IGraphObjectMenu menuSink = selection[0] as IGraphObjectMenu;
                            if (menuSink != null)
                            {
                                commandHandled = menuSink.ColorPicked(mi, color, selection);
                                // Remembers when the first selected object is itself the legend,
                                // so the `_legend` fallback below doesn't offer the same color to
                                // it a second time.
                                legend = selection[0] is LegendDefinition;
                            }
                        }
                        // The legend fallback also runs when nothing is selected or the first
                        // selected object has no menu support. In that case it receives the null
                        // or empty selection.
                        if (!commandHandled && !legend)
                        {
                            commandHandled = _legend.ColorPicked(mi, color, selection);
                        }
                    }
                }
                return (commandHandled);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Starts tracking a live preview operation.
        /// </summary>
        /// <param name="mi">menu item for live preview</param>
        /// <returns>LivePreviewOperation, or null if the item cannot be previewed</returns>
        public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, null);
            LivePreviewOperation toReturn = null;
            // Commands that can't be previewed return null without applying anything.
            if (IsCommandPreviewable(mi.MenuCmd))
            {
                // Three kinds of preview source are recognised: a ColorPickerItem, a
                // ColorPickerGalleryButton under the "TextColorPicker" command, and any other
                // WidgetBase.
                ColorPickerItem pickerItem = mi.ContainedClass as ColorPickerItem;
                if (pickerItem != null)
                {
                    // A pending revert operation from the same host control is reused as the
                    // current PreviewOperation rather than replaced. The revert slot is cleared
                    // only after the reference has moved, so the operation isn't dropped.
                    if (RevertOperation != null)
                    {
                        ColorPickerItem previousItem = RevertOperation.PreviewItem as ColorPickerItem;
                        if (previousItem != null && previousItem.HostControl == pickerItem.HostControl)
                        {
                            PreviewOperation = RevertOperation;
                            ClearRevertOperation();
                            toReturn = PreviewOperation;
                        }
                        else
                        {
                            // A revert operation from a different host control, or of another item
                            // type, is left pending, and a fresh preview operation is returned.
                            toReturn = new GraphPreviewOperation(pickerItem, this);
                        }
                    }
                    else
                    {
                        toReturn = new GraphPreviewOperation(pickerItem, this);
                    }
                    // The preview applies the hovered color at once through ColorPicked, using the
                    // item's ForeColor.
                    ColorPicked(mi, pickerItem.ForeColor);
                }
                else
                {
                    // Gallery buttons are only handled for this one command name. Any other
                    // command whose item isn't a ColorPickerItem falls through to the widget
                    // branch.
                    if (mi.MenuCmd == "TextColorPicker")
                    {
                        ColorPickerGalleryButton textPickerItem = mi.ContainedClass as ColorPickerGalleryButton;
                        if (textPickerItem != null)
                        {
                            if (RevertOperation != null)
                            {
                                ColorPickerGalleryButton previousItem = RevertOperation.PreviewItem as ColorPickerGalleryButton;
                                if (previousItem != null && previousItem.HostControl == textPickerItem.HostControl)
                                {
                                    PreviewOperation = RevertOperation;
                                    ClearRevertOperation();
                                    toReturn = PreviewOperation;
                                }
                                else
                                {
                                    toReturn = new GraphPreviewOperation(textPickerItem, this);
                                }
                            }
                            else
                            {
                                toReturn = new GraphPreviewOperation(textPickerItem, this);
                            }
                            // For the gallery button, the preview color comes from its Color
                            // property rather than from ForeColor.
                            ColorPicked(mi, textPickerItem.Color);
                        }
                    }
                    else
                    {
                        WidgetBase widget = mi.ContainedClass as WidgetBase;
                        if (widget != null)
                        {
                            // Unlike the two color branches, the pending operation's PreviewItem
                            // is compared by host control without checking its type.
                            if (RevertOperation != null && RevertOperation.PreviewItem.HostControl == widget.HostControl)
                            {
                                PreviewOperation = RevertOperation;
                                ClearRevertOperation();
                                toReturn = PreviewOperation;
                            }
                            else
                            {
                                toReturn = new GraphPreviewOperation(widget, this);
                            }
                            // Widgets are previewed by running their normal command through
                            // ActionCommand, not through ColorPicked.
                            ActionCommand(mi);
                        }
                    }
                }
            }
            // Returns null when the contained class matched none of the recognised preview types.
            return (toReturn);
        }

        /// <summary>
        /// Common function called when the user interacts with a ribbon item.
        /// </summary>
        /// <param name="mi">Item the user interacted with</param>
        public virtual bool SelectedItemChanged(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, null);
            bool handled = false;
            // Every selected object that supports menus is offered the item. The loop doesn't stop
            // at the first one that handles it, and the result is true if any of them returns
            // true.
            if (Selection != null && Selection.Count > 0)
            {
                foreach (IGraphObject graphObject in Selection)
                {
                    IGraphObjectMenu menuSink = graphObject as IGraphObjectMenu;
                    if (menuSink != null)
                    {
                        if (menuSink.SelectedItemChanged(mi, Selection))
                        {
                            handled = true;
                        }
                    }
                }
            }
            // The zoom handler is asked only when no selected object handled the item.
            if (!handled)
            {
                CheckParameter.ForNull(ZoomHandler, null);
                handled = ZoomHandler.SelectedItemChanged(mi);
            }
            return (handled);
        }

        /// <summary>
        /// Called when selection changes from another source to let the selection recorded properly and RuleSettings updated.
        /// </summary>
        /// <param name="e">GraphSelectionEventArgs - required for MainGraphDisplay OnSelectionChanged</param>
        internal void OnSelectionChanged(GraphSelectionEventArgs e)
        {
            // Without a display object, the change is neither recorded nor forwarded to the ribbon
            // handler.
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, null);
                //Notify that the selection has changed
                _mainGraphDisplay.OnSelectionChanged(e);
                _curveSettingsRibbonHandler.OnSelectionChanged();
            }
        }
        #endregion

        #region General Functions

        /// <summary>
        /// Handles selection changes by deriving the active axes from the first selected object
        /// only. An axis becomes active on its own side, a defined curve activates both of its
        /// axes, and a cursor activates whichever of its axes is set.
        /// </summary>
        private void SelectionSelectionChanged(object sender, GraphSelectionEventArgs e)
        {
            CheckParameter.ForNull(Selection, null);
            CheckParameter.ForNull(_curveSettingsRibbonHandler, null);
            // Clearing the selection leaves the active axes as they were. The ribbon handler and
            // the legend are still notified below.
            if (Selection.AnySelected)
            {
                AxisDefinition axis = Selection[0] as AxisDefinition;
                if (axis != null)
                {
                    // The axis orientation decides which active slot it fills.
                    if (axis.Vertical)
                    {
                        SetActiveYAxis(axis);
                    }
                    else
                    {
                        SetActiveXAxis(axis);
                    }
                }
                else
                {
                    GraphCurveSelection curveSelection = Selection[0] as GraphCurveSelection;
                    // A curve that isn't defined is skipped here and then tested as a cursor. It
                    // can't match one, so no axis changes.
                    if (curveSelection != null && curveSelection.Curve.IsDefined)
                    {
                        // The curve's axes are cast with `as`, so a non-AxisDefinition axis
                        // arrives at SetActiveXAxis or SetActiveYAxis as null. Those methods run
                        // their null checks on it.
                        SetActiveXAxis(curveSelection.Curve.XAxis.Axis as AxisDefinition);
                        SetActiveYAxis(curveSelection.Curve.YAxis.Axis as AxisDefinition);
                    }
                    else
                    {
                        GraphCursor cursor = Selection[0] as GraphCursor;
                        if (cursor != null)
                        {
                            if (cursor.XAxis != null)
                            {
                                SetActiveXAxis(cursor.XAxis);
                            }
                            if (cursor.YAxis != null)
                            {
                                SetActiveYAxis(cursor.YAxis);
                            }
                        }
                    }
                }
            }
            // These notifications run for every selection change, whether or not an axis was
            // activated.
            _curveSettingsRibbonHandler.OnSelectionChanged();
            _legend.OnSelectionChanged();
        }

        /// <summary>
        /// Updates selected axes
        /// </summary>
        private void UpdateZoomSelectedAxes()
        {
            CheckParameter.ForNull(ZoomHandler, null);
            _zoomHandler.UpdateSelectedAxes();
        }

        /// <summary>
        /// Switches zoom to newly selected axis, if appropriate.
        /// </summary>
        /// <param name="axis">The newly selected axis.</param>
        internal void SwitchZoomToSelectedAxes(AxisDefinition axis)
        {
            CheckParameter.ForNull(ZoomHandler, null);
            // The action depends on how many axes share the type of the newly selected axis. For
            // example, with two Y axes the zoom switches to the selected one. With a single Y axis
            // the zoom rectangle is only refreshed, because it now describes that whole axis. A
            // count of zero does nothing.
            int axesOfSameType = _axes.CountAxesofType(axis);
            if (axesOfSameType > 1)//More than one of this type of axis
            {
                _zoomHandler.SwitchZoomToSelectedAxes();
            }
            else if (axesOfSameType == 1)//Zoom rectangle becomes description of full axis.
            {
                _zoomHandler.UpdateZoomRectangleIfVisible();
            }
        }

        /// <summary>
        /// Sets active Y axis
        /// </summary>
        /// <param name="yAxis">AxisDefinition to be active.</param>
        public void SetActiveYAxis(AxisDefinition yAxis)
        {
            CheckParameter.ForNull(yAxis, null);
            CheckParameter.ForNull(yAxis.Vertical, null);
            CheckParameter.ForNull(_scrollBars, null);
            // Selecting the axis that is already active does nothing, which avoids needless
            // invalidation and rebinding of the scroll bars.
            if (!Object.ReferenceEquals(ActiveYAxis, yAxis))
            {
                // A Y axis that shows no variables can't become active, and the current active
                // axis stays as it is.
                if (yAxis.DisplayedVariablesCount > 0)
                {
                    if (ActiveYAxis != null)
                    {
                        // The old axis is redrawn so it no longer shows as selected. When there
                        // was no active axis yet, this step is skipped.
                        ActiveYAxis.Invalidate(ForceUpdate.No);
                    }
                    //Set the selected y-axis
                    ActiveYAxis = yAxis;
                    ActiveYAxis.Invalidate(ForceUpdate.No);
                    // Indexes 0 and 2 drive the Y1 scroll bar, and every other index drives Y2.
                    // For example, an axis with index 1 or 3 attaches to Y2.
                    if (ActiveYAxis.Index == 0 || ActiveYAxis.Index == 2)
                    {
                        _scrollBars.AttachAxisToScrollBar(ScrollerType.Y1, ActiveYAxis);
                    }
                    else
                    {
                        _scrollBars.AttachAxisToScrollBar(ScrollerType.Y2, ActiveYAxis);
                    }
                    // The zoom handler is updated last, once ActiveYAxis and the scroll bar
                    // already refer to the new axis.
                    UpdateZoomSelectedAxes();
                }
            }
        }

        /// <summary>
        /// Sets active X axis
        /// </summary>
        /// <param name="xAxis">AxisDefinition to be active</param>
        public void SetActiveXAxis(AxisDefinition xAxis)
        {
            CheckParameter.ForNull(xAxis, null);
            CheckParameter.ForNull(xAxis.Horizontal, null);
            // Unlike SetActiveYAxis, this one requires an existing active X axis. It also doesn't
            // check whether the new axis displays any variables.
            CheckParameter.ForNull(ActiveXAxis, null);
            CheckParameter.ForNull(_scrollBars, null);

            if (!Object.ReferenceEquals(ActiveXAxis, xAxis))
            {
                // invalidate the old axis so that it is not drawn as selected
                ActiveXAxis.Invalidate(ForceUpdate.No);

                //Set the x-axis
                ActiveXAxis = xAxis;
                ActiveXAxis.Invalidate(ForceUpdate.No);
                // There is only one X scroll bar, so every X axis attaches to it.
                _scrollBars.AttachAxisToScrollBar(ScrollerType.X, ActiveXAxis);
                UpdateZoomSelectedAxes();
            }
        }

        /// <summary>
        /// Changes the active y-axis to the next valid axis in the ActiveYAxis's direction.
        /// </summary>
        public void ChangeActiveAxis()
        {
            CheckParameter.ForNull(_scrollBars, null);
            if (ActiveYAxis != null)
            {
                //Get the index of the active y axis
                int i = ActiveYAxis.Index;
                bool foundAxis;
                //Determine which side to search for an axis
                if (i > 0)//Right side
                {
                    foundAxis = _axes.FindPreviousAxisWithVariables(ref i);
                }
                else//Left side
                {
                    foundAxis = _axes.FindNextAxisWithVariables(ref i);
                }
                // If no other axis with variables is found, activation falls back to AxesY[0].
                // SetActiveYAxis ignores that axis if it displays no variables. The Y2 scroller
                // range isn't updated on this path.
                if (!foundAxis)
                {
                    SetActiveYAxis(AxesY[0]);
                }
                else
                {
                    SetActiveYAxis(AxesY[i]);
                    // The Y2 scroller range depends on which index group the found axis is in: 0
                    // or 2 gives (1, 3), and any other index gives (0, 2).
                    if (i == 0 || i == 2)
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
        /// <summary>
        /// Attaches the specified property grid to the graph.
        /// </summary>
        /// <param name="propertyGrid">The property grid to attach.</param>
        public void AttachProperties(PropertyGrid propertyGrid)
        {
            // Without a display object, the property grid is not attached.
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.AttachProperties(propertyGrid);
            }
        }

        /// <summary>
        /// Called when any object in the graph has been changed.
        /// </summary>
        public override void OnPropertiesChanged()
        {
            // Notifications are suppressed while IgnoreSettingsChanged is set, or when there is no
            // parent control to receive them.
            if ((!IgnoreSettingsChanged) && (_parentControl != null))
            {
                _parentControl.OnPropertiesChanged();
            }
        }

        /// <summary>
        /// Called when axis variables, colors, curves or font have changed.
        /// </summary>
        public void OnGraphContentsChanged()
        {
            // Does nothing when no parent control is set.
            if (_parentControl != null)
            {
                _parentControl.OnGraphContentsChanged();
            }
        }
        /// <summary>
        /// Selects specified object.
        /// </summary>
        /// <param name="objectToSelect">The specified object to select.</param>
        public override void SelectObject(IGraphObject objectToSelect)
        {
            if (_mainGraphDisplay != null)
            {
                // The Clear selection type replaces the current selection with this one object.
                _mainGraphDisplay.SelectObject(objectToSelect, null, ObjectSelectionType.Clear);
            }
        }

        /// <summary>
        /// Selects multiple objects.
        /// </summary>
        /// <param name="objectsToSelect">The objects to select.</param>
        public void SelectObjects(List<IGraphObject> objectsToSelect)
        {
            if (_mainGraphDisplay != null)
            {
                _mainGraphDisplay.SelectObjects(objectsToSelect);
                // Any rubber-band selection rectangle is removed once the explicit set of objects
                // has been selected.
                RemoveSelectionRectangle();
            }
        }

        /// <summary>
        /// Clears all annotations and drawing objects, then installs the given objects in their
        /// place without asking the user.
        /// </summary>
        internal void ReplaceAllObjects(GraphBaseObjectCollection newObjects)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_annotations, null);
                CheckParameter.ForNull(_drawingObjects, null);
                CheckParameter.ForNull(_graphObjects, null);
                // Removal and reinsertion happen under one lock, so other code taking `_key` never
                // sees the graph half-cleared.
                lock (_key)
                {
                    _annotations.RemoveAll();
                    _drawingObjects.Clear();
                    // Iterates backwards so that RemoveAt doesn't shift the indexes of entries
                    // still to be visited. Only DrawingObject entries are removed. Other graph
                    // objects, such as the title or legend, stay until ReplaceObjects swaps them.
                    for (int i = _graphObjects.Count - 1; i >= 0; --i)
                    {
                        DrawingObject drawingObject = _graphObjects[i] as DrawingObject;
                        if (drawingObject != null)
                        {
                            _graphObjects.RemoveAt(i);
                            _mainGraphDisplay.RemoveDisplayObject(drawingObject);
                        }
                    }
                    // Passing No means replacing the title, header, footer and legend never shows
                    // a confirmation dialog.
                    ReplaceObjects(newObjects, PromptToOverwrite.No);
                }
                // Raised after the lock is released, once the whole replacement is complete.
                OnAvailableObjectsChanged();
            }
        }

        /// <summary>
        /// Sorts pasted objects by type. The title, header, footer and legend replace the existing
        /// single instances, which can mean prompting the user. Annotations and drawing objects are
        /// appended. Entries that aren't GraphBaseObject are skipped.
        /// </summary>
        internal void ReplaceObjects(GraphBaseObjectCollection objectsToPaste, PromptToOverwrite promptUser)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(objectsToPaste, null);
                CheckParameter.ForNull(_annotations, null);
                CheckParameter.ForNull(_drawingObjects, null);
                bool pointStampedCurvesChanged = false;
                foreach (IGraphBaseObject graphBaseObject in objectsToPaste)
                {
                    GraphBaseObject annotation = graphBaseObject as GraphBaseObject;
                    if (annotation != null)
                    {
                        if (annotation is Title || annotation is Header || annotation is Footer || annotation is LegendDefinition)
                        {
                            ReplaceObject(annotation, promptUser);
                        }
                        else if (annotation is Annotation)
                        {
                            Annotation pasteAnnotation = annotation as Annotation;
                            annotation.Parent = this;
                            // Pasted annotations are switched off axis coordinates before they are
                            // added, so they no longer track axis values.
                            pasteAnnotation.UsesAxisCoordinates = false;
                            _annotations.AddAnnotation(pasteAnnotation);
                        }
                        else if (annotation is DrawingObject)
                        {
                            DrawingObject drawingObject = annotation as DrawingObject;
                            // Each pasted object is re-parented to this graph before it joins the
                            // collection.
                            annotation.Parent = this;
                            _drawingObjects.Add(drawingObject);
                        }
                    }
                }
                if (pointStampedCurvesChanged && this.Curves != null)
                {
                    foreach (IGraphResultsMatrix curve in this.Curves)
                    {
                        _annotations.ReinstatePointStamps(curve, false);
                    }
                }
            }
        }

        internal void ReplaceObject(GraphBaseObject newObject, PromptToOverwrite promptUser)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(newObject, null);
                // With prompting on, only a Yes answer replaces the object. No leaves the graph
                // untouched.
                if ((promptUser == PromptToOverwrite.No) || PromptOverwriteObject(newObject) == DialogResult.Yes)
                {
                    // For types other than the four handled below, oldObject stays null, so the
                    // new object is added without anything being removed.
                    GraphBaseObject oldObject = null;
                    if (newObject is Title)
                    {
                        oldObject = _title;
                        _title = newObject as Title;
                    }
                    else if (newObject is LegendDefinition)
                    {
                        oldObject = _legend;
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
                    // The selection state is read before the old object is removed, so the
                    // replacement can inherit it.
                    bool wasSelected = (oldObject != null && oldObject.IsSelected);
                    lock (_key)
                    {
                        if (oldObject != null)
                        {
                            _graphObjects.Remove(oldObject);
                            _mainGraphDisplay.RemoveDisplayObject(oldObject);
                            // The old object leaves the graph list, the display and the selection
                            // before it is disposed, so no collection still refers to a disposed
                            // object.
                            _mainGraphDisplay.Selection.RemoveObjectFromSelection(oldObject);
                            oldObject.Dispose();
                        }
                        _graphObjects.Add(newObject);
                        _mainGraphDisplay.AddDisplayObject(newObject);
                        if (wasSelected)
                        {
                            // Append adds the replacement to the selection without clearing other
                            // selected objects.
                            _mainGraphDisplay.Selection.AddObjectToSelection(newObject, ObjectSelectionType.Append);
                        }
                    }
                    // Runs outside the lock, after the display list has changed, so the layout is
                    // recalculated for the new object.
                    ForceReposition();
                }
            }
        }

        internal DialogResult PromptOverwriteObject(GraphBaseObject graphObject)
        {
            CheckParameter.ForNull(graphObject, null);
            // Types other than the four handled below leave the message empty.
            string message = string.Empty;
            if (graphObject is Title)
            {
                message = Resources.PromptReplaceTitle;
            }
            else if (graphObject is LegendDefinition)
            {
                message = Resources.PromptReplaceLegend;
            }
            else if (graphObject is Header)
            {
                message = Resources.PromptReplaceHeader;
            }
            else if (graphObject is Footer)
            {
                message = Resources.PromptReplaceFooter;
            }
            // The last argument is a callback that asks a registered default-result provider for
            // this prompt's confirmation.
            return TAMessageBox.Show(ParentControl, Resources.PasteTitle, message, MessageBoxButtons.YesNo, MessageBoxIcon.None, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_MainGraph_GetPromptOverwriteObjectConfirmation());
        }

        internal List<Guid> GetAllDisplayedVariables()
        {
            List<Guid> returnList = new List<Guid>();
            // Only axes that are AxisDefinition instances contribute. Null displayed variables are
            // skipped, and an Id shown on several axes appears once for each.
            foreach (IAxis axisObject in AllAxes)
            {
                AxisDefinition iaxis = axisObject as AxisDefinition;
                if (iaxis != null)
                {
                    for (int i = 0; i < iaxis.VariablesWithOverrideCount; i++)
                    {
                        IVariableDisplay displayedVariable = axisObject.GetDisplayedVariableWithOverride(i);
                        if (displayedVariable != null)
                        {
                            returnList.Add(displayedVariable.Id);
                        }
                    }
                }
            }
            return (returnList);
        }

        internal VariableDisplayCollection GetAvailableVariables(IAxis axis, bool extendedList)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(ParentControl, null);
                CheckParameter.ForNull(axis, null);
                CheckParameter.ForNull(axis.AvailableVariables, null);
                CheckParameter.ForNull(axis.AvailableVariables.Variables, null);
                VariableDisplayCollection toReturn;
                // Precedence: a non-empty list set on the axis itself, then the curves' extended
                // or standard list, then the defaults provider's list. When there is no provider,
                // an empty collection is used.
                if (axis.AvailableVariables.Variables.AnyVariables)
                {
                    toReturn = axis.AvailableVariables.Variables.Clone();
                }
                else
                {
                    CheckParameter.ForNull(_curves, null);
                    if (_curves.Count > 0)
                    {
                        // Unlike the other branches, the list taken from the curves isn't cloned
                        // before it is returned.
                        toReturn = (extendedList) ? _curves.ExtendedAvailableVariables : _curves.StandardAvailableVariables;
                    }
                    else
                    {
                        toReturn = (ParentControl.AxisDefaultsProvider != null) ? ParentControl.AxisDefaultsProvider.GetAvailableVariables(extendedList).Clone() : new VariableDisplayCollection();
                    }
                }
                // Every branch's result goes through the same filter when a defaults provider
                // exists.
                if (ParentControl.AxisDefaultsProvider != null)
                {
                    ParentControl.AxisDefaultsProvider.RemoveUnsupportedVariables(ref toReturn);
                }
                return (toReturn);
            }
            else
            {
                // A disposed graph yields an empty collection rather than null.
                return (new VariableDisplayCollection());
            }
        }

        internal VariableDisplayCollection GetDefaultVariables(IAxis axis)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curves, null);
                CheckParameter.ForNull(axis, null);
                CheckParameter.ForNull(axis.AvailableVariables, null);
                CheckParameter.ForNull(axis.AvailableVariables.Variables, null);
                // The axis's own default list wins if it has any variables. Otherwise the curves
                // supply defaults for the axis's overall index.
                return (axis.AvailableVariables.DefaultVariables.AnyVariables) ? axis.AvailableVariables.DefaultVariables.Clone() : _curves.GetDefaultVariables(GetOverallAxisIndex(axis));
            }
            else
            {
                return (new VariableDisplayCollection());
            }
        }

        internal int GetOverallAxisIndex(IAxis axis)
        {
            // Maps an axis to its overall position across all axes. GetOverallAxis maps such a
            // position back to an axis.
            return (_axes.GetOverallAxisIndex(axis));
        }

        internal IAxis GetOverallAxis(int index)
        {
            return (_axes.GetOverallAxis(index));
        }

        #endregion

        #region Interface Support

        /// <summary>
        /// True if variables handler specified and instantiated.
        /// </summary>
        public bool HasVariablesHandler
        {
            get
            {
                // False when no parent control is attached.
                return (ParentControl != null && ParentControl.HasVariablesHandler);
            }
        }
        /// <summary>
        /// Gets an IVariableDisplay object that represents the indicated variable.
        /// </summary>
        /// <param name="variableId">The variable of interest.</param>
        /// <returns>The IVariableDisplay object representing the indicated variable.</returns>
        public IVariableDisplay GetVariable(Guid variableId)
        {
            // Returns null when no parent control is attached.
            return (ParentControl?.GetVariable(variableId));
        }
        /// <summary>
        /// Gets the list of never-displayed variables supported by the graph.
        /// </summary>
        /// <returns>List of variable ids.</returns>
        public List<Guid> GetAvailableLegendIds()
        {
            CheckParameter.ForNull(_curves, null);
            return (_curves.GetAvailableLegendIds());
        }

        internal void OnScaleCalculated(AxisDefinition axis)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, null);
                // A new scale invalidates every position computed for this axis. The curve cache,
                // the display's cached positions and the cursor state are each cleared for it.
                _curves.ClearCache(axis);
                _mainGraphDisplay.ClearCachedPositions(axis);
                _cursors.OnScaleCalculated(axis);
            }
        }

        internal void ClearCachedPositions()
        {
            // Leaves cached ranges intact and clears only the positions.
            ClearCachedPositions(false);
        }

        internal void ClearCachedPositions(bool clearRanges)
        {
            if (_mainGraphDisplay != null)
            {
                CheckParameter.ForNull(_curves, null);
                _curves.ClearCache(clearRanges);
                _mainGraphDisplay.ClearCachedPositions();
            }
        }
        #endregion

        #region Zoom Functions
        /// <summary>
        /// Zoom the graph out
        /// </summary>
        internal void ZoomOut()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            // Zoom commands are ignored while the parent control is in an error state.
            if (!_parentControl.InErrorState)
            {
                ZoomHandler.ZoomOut();
            }
        }

        /// <summary>
        /// Zoom the graph in
        /// </summary>
        internal void ZoomIn()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            if (!_parentControl.InErrorState)
            {
                ZoomHandler.ZoomIn();
            }
        }

        /// <summary>
        /// Zoom to the selection rectangle
        /// </summary>
        internal void ZoomSelection()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            if (!_parentControl.InErrorState)
            {
                IGraphLock newLock = null;
                try
                {
                    // Zooming needs an existing selection rectangle. Without one, no lock is taken
                    // and the call ends quietly.
                    SelectionRectangle selectRect = FindSelectionRectangle();
                    if (selectRect != null)
                    {
                        newLock = LockResults(GraphSuspendRedraw.Yes);
                        if (newLock != null)
                        {
                            ZoomHandler.ZoomSelection(selectRect);
                            // The rectangle is removed after the zoom has used its bounds, so it
                            // isn't drawn over the new view.
                            RemoveSelectionRectangle();
                        }
                    }
                }
                finally
                {
                    // Reached even when no rectangle or lock was obtained, or when zooming threw.
                    UnlockResults(newLock);
                }
            }
        }

        /// <summary>
        /// Zoom all axes to the selection rectangle
        /// </summary>
        internal void ZoomSelectionAllAxes()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            if (!_parentControl.InErrorState)
            {
                IGraphLock newLock = null;
                try
                {
                    SelectionRectangle selectRect = FindSelectionRectangle();
                    if (selectRect != null)
                    {
                        newLock = LockResults(GraphSuspendRedraw.Yes);
                        if (newLock != null)
                        {
                            // Applies the same rectangle to every axis rather than only to the
                            // selected axes.
                            ZoomHandler.ZoomSelectionAllAxes(selectRect);
                            RemoveSelectionRectangle();
                        }
                    }
                }
                finally
                {
                    UnlockResults(newLock);
                }
            }
        }

        /// <summary>
        /// Full Scale the graph
        /// </summary>
        internal void FullScaleAll()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            if (!_parentControl.InErrorState)
            {
                // Full scaling is recorded for undo. Afterwards the axis scaling is reported as
                // changed, so the new ranges get stored.
                ZoomHandler.FullScaleAll(ZoomUndoRequired.Yes);
                OnAxisSettingsChanged(null, GraphPartsToStore.AxisScaling);
            }
        }

        /// <summary>
        /// Full Scale the active axis
        /// </summary>
        internal void FullScaleAxis()
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull(ZoomHandler, null);
            if (!_parentControl.InErrorState)
            {
                ZoomHandler.FullScaleAxis();
                // The null axis argument mirrors FullScaleAll, so the axis scaling is again stored
                // as changed.
                OnAxisSettingsChanged(null, GraphPartsToStore.AxisScaling);
            }
        }

        #endregion
    }
}
