/*
 * Routes ribbon and menu commands for the graph and keeps the active axes in step with the
 * selection. TweakMenuItem sets a menu item's state, ActionCommand runs the command, and
 * ColorPicked, StartLivePreview and SelectedItemChanged deal with colour picks, live previews and
 * gallery selections. Each passes the command along a chain that starts with the curve-settings
 * ribbon handler, then the graph's own switch on MenuCmd, then the selected objects, and then the
 * legend. Most chains end with the zoom handler. Changes to the model run inside a
 * LockResults/UnlockResults pair with redraw suspended. Selection changes make the selected axis,
 * curve or cursor's axes active, which moves the scroll bars and updates the zoom handler's
 * selected axes.
 */
namespace CalroVex.CommonComponents.Graph
{
    #region Using Directives

    using System.Collections.Generic;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.General.FastSerialization;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Controls;
    using CalroVex.CommonComponents.Graph.Curves;
    using CalroVex.CommonComponents.Graph.Drawing;
    using CalroVex.CommonComponents.Graph.Forms;
    using CalroVex.CommonComponents.Graph.Interfaces;
    using CalroVex.CommonComponents.Graph.Legend;
    using CalroVex.CommonComponents.Graph.Text;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;
    using static CalroVex.Utils.MainApp;
    using CalroVex.CommonComponents.ResultsHandler.Utils;

    using Divelements.SandRibbon;
    using CalroVex.CommonComponents.Graph.Properties;
    using CalroVex.CommonComponents.Graph.Collections;
    using CalroVex.CommonComponents.Graph.Cursor;
    using CalroVex.PublicInterfaces.Guardian;
    using CalroVex.CommonComponents.GeneralUI.Utils;
    using CalroVex.RibbonSupport.SandRibbon;
    using CalroVex.PublicInterfaces;
    #endregion

    internal partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region Main Graph form methods

        /// <summary>
        /// Sets Enabled, Checked, Visible or Image on a menu item and returns whether any stage of
        /// the chain recognised its command. Once the graph is disposed it does nothing and returns
        /// false. The ribbon handler is asked first, then the switch below, then the default
        /// fallbacks. Whichever stage answers, the CommandAllowed gate at the end can still disable
        /// the item.
        /// </summary>
        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, "TweakMenuItem: _curveSettingsRibbonHandler should not be null");
                CheckParameter.ForNull(mi, "mi");

                // If the curve-settings handler claims the command, the whole switch is skipped.
                bool handled = _curveSettingsRibbonHandler.TweakMenuItem(mi);
                if (!handled)
                {
                    switch (mi.MenuCmd)
                    {
                        case "GraphAddAnnotation":
                            CheckParameter.ForNull(ParentControl, "TweakMenuItem: ParentControl should not be null");
                            // Adding an annotation needs a parent that is not in an error state, a
                            // defined graph, and the edit-annotations setting enabled for the
                            // current user in the Guardian.
                            mi.Enabled = !_parentControl.InErrorState && IsGraphDefined && App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                            handled = true;
                            break;
                        case "GraphAddInsetGraph":
                            CheckParameter.ForNull(ParentControl, "TweakMenuItem: ParentControl should not be null");
                            mi.Enabled = !_parentControl.InErrorState && IsGraphDefined;
                            handled = true;
                            break;
                        case "GraphDeleteAllAnnotations":
                            // A null annotation collection counts as empty, so the item is
                            // disabled unless there is at least one annotation.
                            mi.Enabled = IsGraphDefined && _annotations != null && _annotations.Count > 0;
                            handled = true;
                            break;
                        case "GraphFullScaleAxis":
                            TweakFullScaleAxis(mi);
                            handled = true;
                            break;
                        case "GraphFullScaleAll":
                        case "GraphScaling":
                            mi.Enabled = IsGraphDefined;
                            handled = true;
                            break;
                        case "GraphStackAxes":
                            CheckParameter.ForNull(this.ZoomHandler, "TweakMenuItem: ZoomHandler should not be null");
                            // Stacking is disabled while a zoom is in progress and when no Y axis
                            // carries variables.
                            mi.Enabled = !this.ZoomHandler.IsZooming && _axes.CountYAxesWithVariables() > 0;
                            handled = true;
                            break;
                        case "GraphShowLegend":
                            // When _legend is null, handled stays false, so the item is left
                            // untouched, the CommandAllowed gate is skipped and the method returns
                            // false.
                            if (_legend != null)
                            {
                                mi.Enabled = true;
                                mi.Checked = _legend.Visible;
                                handled = true;
                            }
                            break;
                        case "GraphShowTitle":
                            if (_title != null)
                            {
                                mi.Checked = _title.TitleIsDisplayed;
                                // Visible and Enabled both follow TitleAllowed, so a disallowed
                                // title item is hidden and disabled together; Checked still shows
                                // whether the title is currently displayed.
                                mi.Visible = TitleAllowed;
                                mi.Enabled = mi.Visible;
                                handled = true;
                            }
                            break;
                        case "GraphShowHeader":
                            if (_header != null)
                            {
                                mi.Checked = _header.HeaderIsDisplayed;
                                mi.Visible = HeaderAllowed;
                                mi.Enabled = mi.Visible;
                                handled = true;
                            }
                            break;
                        case "GraphSelectObjects":
                            CheckParameter.ForNull(ParentControl, "TweakMenuItem: ParentControl should not be null");
                            // The selection rectangle must be shown and contain at least one
                            // object, besides the usual error-state and defined-graph conditions.
                            mi.Enabled = SelectionRectangleDisplayed && AnyObjectsInSelectionRectangle() && !_parentControl.InErrorState && IsGraphDefined;
                            handled = true;
                            break;
                        case "GraphSelectAllObjects":
                            CheckParameter.ForNull(ParentControl, "TweakMenuItem: ParentControl should not be null");
                            mi.Enabled = !_parentControl.InErrorState && IsGraphDefined && App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                            handled = true;
                            break;
                        case "GraphDraw":
                        case "GraphDrawRectangle":
                        case "GraphDrawEllipse":
                        case "GraphDrawLine":
                        case "GraphDrawArrow":
                            CheckParameter.ForNull(ParentControl, "TweakMenuItem: ParentControl should not be null");
                            mi.Enabled = !_parentControl.InErrorState && IsGraphDefined;
                            handled = true;
                            break;
                        case "GraphObjectEdit":
                            // These items are always enabled here; only the CommandAllowed gate
                            // below can turn them off.
                            mi.Enabled = true;
                            handled = true;
                            break;
                        case "GraphVariablesSetup":
                            CheckParameter.ForNull(_curves, "TweakMenuItem: _curves should not be null");
                            // Variables setup needs at least one curve.
                            mi.Enabled = _curves.Count > 0;
                            handled = true;
                            break;
                        case "GraphOptions":
                            mi.Enabled = true;
                            handled = true;
                            break;
                        case "GraphCurveChangeFormat":
                            mi.Enabled = true;
                            handled = true;
                            break;
                        default:
                        {
                            // Records whether the first selected object is the legend, so the
                            // legend is not asked a second time below.
                            bool legend = false;
                            IGraphSelectionCollection selection = SelectionInternal;
                            if (selection != null && selection.Count > 0)
                            {
                                // Only the first selected object is asked, but it receives the
                                // whole selection so it can decide for all of it.
                                IGraphObjectMenu g = selection[0] as IGraphObjectMenu;
                                if (g != null)
                                {
                                    handled = g.TweakMenuItem(mi, selection);
                                    legend = (selection[0] is LegendDefinition);
                                }
                            }
                            // The legend is asked only when the selection did not claim the item
                            // and the selection does not start with the legend itself.
                            if (!handled && !legend)
                            {
                                CheckParameter.ForNull(_legend, "TweakMenuItem: _legend should not be null");
                                handled = _legend.TweakMenuItem(mi, selection);
                            }
                            if (!handled)
                            {
                                // Zoom-related commands are the last resort.
                                handled = TweakZoomMenuItem(mi);
                            }
                            break;
                        }
                    }
                }

                // Final gate for every handled item. For example, GraphOptions is set Enabled =
                // true above, but it ends up disabled if CommandAllowed("GraphOptions") is false.
                // Items no stage handled keep whatever state the caller gave them.
                if (handled && !CommandAllowed(mi.MenuCmd))
                {
                    mi.Enabled = false;
                }
                return handled;
            }
            return false;
        }

        /// <summary>
        /// Enables the item whenever the graph is defined. When the first selected object is an
        /// axis, it also swaps the icon: the X-scale image for a horizontal axis, the Y-scale image
        /// otherwise. With any other selection the image is left unchanged.
        /// </summary>
        private void TweakFullScaleAxis(MenuItemWrapper mi)
        {
            mi.Enabled = IsGraphDefined;

            IGraphSelectionCollection selection = SelectionInternal;

            if (selection != null && selection.Count > 0)
            {
                AxisDefinition axis = selection[0] as AxisDefinition;
                if (axis != null)
                {
                    mi.Image = axis.Horizontal
                        ? Graph.Properties.Resources.Scalex16
                        : Graph.Properties.Resources.ScaleY16;
                }
            }
        }

        /// <summary>
        /// Sets the state of zoom items. Commands not listed are passed to
        /// ZoomHandler.TweakMenuItem, and its answer is returned.
        /// </summary>
        public virtual bool TweakZoomMenuItem(MenuItemWrapper mi)
        {				
            CheckParameter.ForNull(_parentControl, "TweakZoomMenuItem: _parentControl should not be null");
            CheckParameter.ForNull(this.ZoomHandler, "TweakZoomMenuItem: ZoomHandler should not be null");
            bool handled;
            switch (mi.MenuCmd)
            {
                case "GraphZoomOut":
                case "GraphZoomIn":
                    // Zoom in and zoom out need only permission to zoom the selected axes; unlike
                    // GraphZoom they do not need a selection rectangle.
                    mi.Enabled = (this.ZoomHandler.ZoomingAllowedSelectedAxes && !_parentControl.InErrorState);
                   
                    handled = true;
                    break;
                   
                case "GraphZoom":
                    mi.Enabled = (this.ZoomHandler.ZoomingAllowedSelectedAxes && SelectionRectangleDisplayed && !_parentControl.InErrorState && IsGraphDefined);
                    handled = true;
                    break;
                   
                case "GraphZoomAll":
                    // GraphZoomAll checks permission for all axes, while GraphZoom checks only the
                    // selected ones; both need the selection rectangle to be shown.
                    mi.Enabled = (this.ZoomHandler.ZoomingAllowedAllAxes && SelectionRectangleDisplayed && !_parentControl.InErrorState && IsGraphDefined);
                    handled = true;
                    break;
                case "GraphZoomExactScalingX":
                    CheckParameter.ForNull(this.ZoomHandler, "TweakZoomMenuItem: _zoomHandler should not be null");
                    if (_zoomHandler != null)
                    {
                        // A log-scale first X axis is shown as checked and is disabled, so exact
                        // scaling looks on and cannot be toggled for it.
                        mi.Checked = (_zoomHandler.ExactScalingX || GetXAxis(0).LogScale);
                        mi.Enabled = (  this.ZoomHandler.ZoomingAllowed && 
                                        !GetXAxis(0).LogScale);
                    }
                    handled = true;
                    break;
                case "GraphZoomExactScalingY":
                    // Scans only Y axes that display variables. allLogs stays true only while
                    // every such axis is log scale, and the loop stops at the first linear one.
                    bool allLogs = true;
                    int count = 0;
                    foreach (IAxis axis in YAxes)
                    {
                        if (axis.DisplayedVariablesCount > 0)
                        {
                            count++;
                            if (!axis.LogScale)
                            {
                                allLogs = false;
                                break;
                            }
                        }
                    }
                    // The count > 0 test stops the vacuous case, with no Y axis showing variables,
                    // from forcing the item checked. With two axes showing variables and both log,
                    // the item is checked and disabled. If one of them is linear, Checked follows
                    // ExactScalingY and Enabled follows ZoomingAllowed.
                    mi.Checked = (_zoomHandler.ExactScalingY || (allLogs && count > 0));
                    mi.Enabled = (this.ZoomHandler.ZoomingAllowed && !(allLogs && count > 0));
                    handled = true;
                    break;
                default:
                    handled = this.ZoomHandler.TweakMenuItem(mi);
                    break;
            }				

            return handled;
        }

        /// <summary>
        /// Checks its argument but never handles opening a drop-down, so it always returns false.
        /// </summary>
        public bool BeforeDropDown(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, "mi");
            return false;
        }

        /// <summary>
        /// PreviewOperation is cleared after every command, handled or not. StartLivePreview calls
        /// ActionCommand directly, so a preview keeps its operation.
        /// </summary>
        public virtual bool HandleCommand(MenuItemWrapper mi)
        {
            bool handled = ActionCommand(mi);
            PreviewOperation = null;
            return handled;
        }

        /// <summary>
        /// Runs the command through the same chain order as TweakMenuItem. Once the graph is
        /// disposed it does nothing and returns false.
        /// </summary>
        public bool ActionCommand(MenuItemWrapper mi)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(mi, "mi");
               

                CheckParameter.ForNull(_curveSettingsRibbonHandler, "ActionCommand: _curveSettingsRibbonHandler should not be null");

                // Any object still being created is disposed before any command runs, so a
                // half-made drawing object never outlives a switch to another command.
                if (_objectBeingCreated != null)
                {
                    _objectBeingCreated.Dispose();
                    _objectBeingCreated = null;
                }

                bool                    handled = _curveSettingsRibbonHandler.HandleCommand(mi);
                if (!handled)
                {
                    string              tag = mi.MenuCmd;

                    switch (tag)
                    {
                        case "GraphAddAnnotation":
                            CreateAnnotation();
                            break;
                        case "GraphDeleteAllAnnotations":
                            DeleteAllAnnotations();
                            break;
                        case "GraphAddInsetGraph":
                            break;
                        case "GraphZoomOut":
                            ZoomOut();
                            break;
                        case "GraphZoomIn":
                            ZoomIn();
                            break;
                        case "GraphZoomExactScalingX":
                            CheckParameter.ForNull(this.ZoomHandler, "ActionCommand: _zoomHandler should not be null");
                            // Flips the flag; TweakZoomMenuItem then shows the new value as the
                            // item's Checked state.
                            this.ZoomHandler.ExactScalingX = !this.ZoomHandler.ExactScalingX;
                            break;
                        case "GraphZoomExactScalingY":
                            CheckParameter.ForNull(this.ZoomHandler, "ActionCommand: _zoomHandler should not be null");
                            this.ZoomHandler.ExactScalingY = !this.ZoomHandler.ExactScalingY;
                            break;
                        case "GraphFullScaleAll":
                            FullScaleAll();
                            break;
                        case "GraphFullScaleAxis":
                            FullScaleAxis();
                            break;
                        case "GraphScaling":
                            ShowScalingForm();
                            break;
                        case "GraphStackAxes":
                            _axes.StackYAxes();
                            break;
                        case "GraphZoom":
                            ZoomSelection();
                            break;
                        case "GraphZoomAll":
                            ZoomSelectionAllAxes();
                            break;
                        case "GraphSelectObjects":
                            SelectObjects();
                            break;
                        case "GraphSelectAllObjects":
                            SelectAllObjects();
                            break;
                        case "GraphDraw":
                        case "GraphDrawLine":
                            // GraphDraw and GraphDrawLine both start a line.
                            CreateDrawingObject(DrawingObjectType.Line);
                            break;
                        case "GraphDrawArrow":
                            CreateDrawingObject(DrawingObjectType.Arrow);
                            break;
                        case "GraphDrawRectangle":
                            CreateDrawingObject(DrawingObjectType.Rectangle);
                            break;
                        case "GraphDrawEllipse":
                            CreateDrawingObject(DrawingObjectType.Ellipse);
                            break;
                        case "GraphObjectEdit":
                            CheckParameter.ForNull(_parentControl, "ActionCommand: _parentControl should not be null");
                            // Edit opens the properties view through the parent control.
                            _parentControl.OnShowProperties();
                            break;
                        case "GraphShowLegend":
                            ToggleLegendVisible();
                            break;
                        case "GraphShowTitle":
                            ToggleTitleVisible();
                            break;
                        case "GraphShowHeader":
                            ToggleHeaderVisible();
                            break;
                      
                        case "GraphVariablesSetup":
                            // Here the result of the variables edit becomes the method's return
                            // value.
                            handled = VariablesSetup();
                            break;
                      
                        case "GraphOptions":
                            ShowGraphOptionsForm();
                            break;

                        default:
                            // Default chain: first the selected objects, then the legend with the
                            // current selection, then the zoom handler.
                            if (Selection    != null && Selection.Count > 0)
                            {
                                handled = ActionCommandSelected(mi);
                            }

                            if (!handled)
                            {
                                CheckParameter.ForNull(_legend, "ActionCommand: legend should not be null");
                                handled = _legend.HandleCommand(mi, Selection);
                            }

                            if (!handled && this.ZoomHandler != null)
                            {
                                CheckParameter.ForNull(this.ZoomHandler, "ActionCommand: _zoomHandler should not be null");
                                this.ZoomHandler.HandleCmd(mi);
                            }
                            break;
                    }
                }

                return handled;
            }

            return false;
        }

        /// <summary>
        /// Flips legend visibility under a results lock with redraw suspended. If LockResults
        /// returns null, the toggle is skipped, but UnlockResults still runs in the finally block
        /// and receives that null.
        /// </summary>
        private void ToggleLegendVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_legend, "ToggleLegendVisible: _legend should not be null");

                IGraphLock lockObj = null;
                try
                {
                    lockObj = LockResults(GraphSuspendRedraw.Yes);
                    if (lockObj != null)
                    {
                        _legend.Visible = !_legend.Visible;
                    }
                }
                finally
                {
                    UnlockResults(lockObj);
                }
            }
        }

        private void ToggleTitleVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_title, "ToggleTitleVisible: _title should not be null");

                // When the title is not allowed this is a no-op, which matches TweakMenuItem
                // hiding the item in that case.
                if (TitleAllowed)
                {
                    IGraphLock lockObj = null;
                    try
                    {
                        lockObj = LockResults(GraphSuspendRedraw.Yes);
                        if (lockObj != null)
                        {
                            _title.TitleIsDisplayed = !_title.TitleIsDisplayed;
                        }
                    }
                    finally
                    {
                        UnlockResults(lockObj);
                    }
                }
            }
        }

        private void ToggleHeaderVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_header, "ToggleHeaderVisible: _header should not be null");

                // Like the title toggle, this does nothing when headers are not allowed.
                if (HeaderAllowed)
                {
                    IGraphLock lockObj = null;
                    try
                    {
                        lockObj = LockResults(GraphSuspendRedraw.Yes);
                        if (lockObj != null)
                        {
                            _header.HeaderIsDisplayed = !_header.HeaderIsDisplayed;
                        }
                    }
                    finally
                    {
                        UnlockResults(lockObj);
                    }
                }
            }
        }

        /// <summary>
        /// For commands other than the stamp, annotate and statistics ones, every selected object
        /// that implements IGraphObjectMenu is asked, not just the first. The result is true if any
        /// of them reports the command handled. Once the graph is disposed it returns false.
        /// </summary>
        private bool ActionCommandSelected(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, "mi");
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(Selection, "ActionCommandSelected: _selection should not be null");
                string              cmd = mi.MenuCmd;
                bool                result = false;
                foreach (IGraphObject obj in Selection)
                {
                    IGraphObjectMenu graphObjectMenu = obj as IGraphObjectMenu;
                    if (graphObjectMenu != null)
                    {
                        bool handled = true;
                        // The stamp, annotate and statistics commands always use the first
                        // selected object as the curve selection, and run once for the whole
                        // selection.
                        IGraphCurveSelection curveSel = Selection[0] as IGraphCurveSelection;
                        switch (cmd)
                        {
                            case "GraphStampPointZone":
                            case "GraphStampPointLastStyle":
                                CheckParameter.ForNull(Annotations, "ActionCommandSelected: _annotations should not be null");
                                // curveSel is null when the first selected object is not a curve
                                // selection, and it is passed on as it is.
                                Annotations.StampSelectedPoints(curveSel, cmd);
                                return true;
                            case "GraphStampPointPrompt":
                                StampPointPrompt(curveSel);
                                return true;
                            case "GraphAnnotateCurve":
                                AnnotateCurve(curveSel);
                                return true;
                            case "GraphCurveStatistics":
                                AddCurveStatistics(curveSel);
                                return true;
                            default:
                                handled = graphObjectMenu.HandleCommand(mi, Selection);
                                break;
                        }
                        if (handled)
                        {
                            result = true;
                        }
                    }
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Shows the options dialog modally over the parent control. OnModalFormShown and
        /// OnModalFormClosed bracket it, and the finally block makes sure the closed notification
        /// fires even if ShowDialog throws. The using block disposes the form.
        /// </summary>
        private void ShowGraphOptionsForm()
        {
           
            using (GraphOptionsForm form = new GraphOptionsForm(_options))
            {
                OnModalFormShown();
                try
                {
                    form.ShowDialog(_parentControl);
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        #endregion

        /// <summary>
        /// Call this to raise the initiate variables edit event
        /// </summary>
        public bool                 VariablesSetup()
        {
            // Returns false without raising anything when CommandAllowed rejects the command;
            // otherwise it returns whatever ParentControl.OnInitiateVariablesEdit reports.
            bool                    success = false;
            if (CommandAllowed("GraphVariablesSetup"))
            {
                success = ParentControl.OnInitiateVariablesEdit();
            }
            return success;
        }

       

        /// <summary>
        /// Shows the variables dialog modally. Its Apply event applies changes while the dialog is
        /// still open. OK applies the form's state once more and returns true. Closing any other
        /// way returns false, but changes already made through Apply stay in place.
        /// </summary>
        public bool VariablesSetupOldStyle()
        {
            bool isVariablesdialog = false;
            using (VariablesEditForm editVariablesForm = new VariablesEditForm())
            {
                editVariablesForm.MainGraph = this;
                editVariablesForm.Apply += this.VariablesSetupApply;

                OnModalFormShown();
                try
                {
                    if (editVariablesForm.ShowDialog(ParentControl) == System.Windows.Forms.DialogResult.OK)
                    {
                        ApplyVariableChanges(editVariablesForm);
                        isVariablesdialog = true;
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }

            return isVariablesdialog;
        }

        private void VariablesSetupApply(object sender, EventArgs e)
        {
            // Senders that are not a VariablesEditForm are ignored; AfterApply is called only
            // after the changes have been applied.
            VariablesEditForm editVariablesForm = sender as VariablesEditForm;

            if (editVariablesForm != null)
            {
                ApplyVariableChanges(editVariablesForm);
                editVariablesForm.AfterApply();
            }
        }

        /// <summary>
        /// Applies the dialog's variable choices as one undoable step. It holds a results lock,
        /// with redraw suspended inside it, and collects every change into a MultiCommand. Events
        /// fire only if that command ends up with at least one entry. If the lock cannot be taken,
        /// nothing is applied.
        /// </summary>
        private void ApplyVariableChanges(VariablesEditForm form)
        {
            if (!AlreadyDisposed)
            {
                IGraphLock lockObj = null;
                try
                {
                    lockObj = LockResults(GraphSuspendRedraw.Yes);
                    if (lockObj != null)
                    {
                        try
                        {
                            // SuspendRedraw is paired with ResumeRedraw in the inner finally
                            // block, so redraw resumes before the lock is released.
                            SuspendRedraw();

                            MultiCommand multiCommand = new MultiCommand(GraphAction.AxisVariablesChanged, GraphStringPool.Instance.GetUndoString("Graph_VariablesSetup"), this);
                            // The Y variable list must be captured before the axes change, because
                            // FixManualCurveSettings compares it with the list after the change.
                            List<Guid> yGuidVariablesBeforeChange = _axes.GetYVariablesAllAxes();

                            // The content type is saved so that OnAxisVariablesChanged can be told
                            // whether the edit changed it.
                            GraphCurveContentType oldContentType = _curvesSettings.CurveContentType;

                            _axes.ApplyVariableChanges(form, multiCommand);

                            #region Fix manuals
                            _mainGraphDisplay.FixManualCurveSettings(yGuidVariablesBeforeChange, _axes.GetYVariablesAllAxes());
                            #endregion

                            // An empty MultiCommand means nothing changed, so no event is raised
                            // and no undo entry is recorded.
                            if (multiCommand.Count > 0)
                            {
                                OnAxisVariablesChanged(oldContentType != _curvesSettings.CurveContentType);
                                OnActionOccurred(new GraphCommandEventArgs(multiCommand));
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
                    UnlockResults(lockObj);
                }
            }
        }

        

        /// <summary>
        /// Called by the flow control when a color was picked in the ribbon or in a flyout
        /// </summary>
        public virtual bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            // Once the graph is disposed it returns false. If CommandAllowed rejects the command
            // or the item is disabled, nothing is applied and the result is false. Otherwise the
            // colour goes to the ribbon handler, then the first selected object, then the legend,
            // unless that first object is the legend. There is no zoom-handler stage.
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(mi, "mi should not be null");
                CheckParameter.ForNull(_curveSettingsRibbonHandler, "_curveSettingsRibbonHandler should not be null");

                bool                handled         = false;

                if (CommandAllowed(mi.MenuCmd) && mi.Enabled)
                {
                    handled                             = _curveSettingsRibbonHandler.ColorPicked(mi, color);
                    if (!handled)
                    {
                        IGraphSelectionCollection selection         = SelectionInternal;
                        bool                     legend            = false;
                        if (selection != null && selection.Count > 0)
                        {
                            IGraphObjectMenu g = selection[0] as IGraphObjectMenu;
                            if (g != null)
                            {
                                handled     = g.ColorPicked(mi, color, selection);
                                legend      = (selection[0] is LegendDefinition);
                            }
                        }
                        if (!handled && !legend)
                        {
                            handled         = _legend.ColorPicked(mi, color, selection);
                        }
                    }
                }
                return handled;
            }
            return false;
        }

        /// <summary>
        /// Starts a live preview for a previewable command and returns its operation, or null when
        /// none applies. It handles three kinds of item: a colour picker, a text-colour gallery
        /// button, and any other widget. A pending RevertOperation on the same host control is
        /// reused: it becomes PreviewOperation and the revert is cleared. Otherwise a new
        /// GraphPreviewOperation is only returned to the caller. In every case the value is applied
        /// at once.
        /// </summary>
        public LivePreviewOperation     StartLivePreview(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, "StartLivePreview: mi should not be null");
            LivePreviewOperation        result = null;

            if (IsCommandPreviewable(mi.MenuCmd))
            {
                ColorPickerItem colorPicker     = mi.ContainedClass as ColorPickerItem;
                if (colorPicker != null)
                {
                    if (RevertOperation != null)
                    {
                        ColorPickerItem existingColorPicker = RevertOperation.PreviewItem as ColorPickerItem;
                        // Reuse needs both the same item type and the same host control. A second
                        // preview on the same picker therefore resumes the pending revert instead
                        // of stacking another one.
                        if (existingColorPicker != null && existingColorPicker.HostControl == colorPicker.HostControl)
                        {
                            PreviewOperation    = RevertOperation;
                            ClearRevertOperation();
                            result              = PreviewOperation;
                        }
                        else
                        {
                            result                  = new GraphPreviewOperation(colorPicker, this);
                        }
                    }
                    else
                    {
                        result                  = new GraphPreviewOperation(colorPicker, this);
                    }
                    // The picker's ForeColor goes through the normal ColorPicked chain, so the
                    // CommandAllowed and Enabled checks apply to previews too.
                    ColorPicked(mi, colorPicker.ForeColor);
                }
                else
                {
                    // Gallery buttons are looked for only under the TextColorPicker command; every
                    // other command goes to the generic widget branch.
                    if (mi.MenuCmd == "TextColorPicker")
                    {
                        ColorPickerGalleryButton button = mi.ContainedClass as ColorPickerGalleryButton;
                        if (button != null)
                        {
                            if (RevertOperation != null)
                            {
                                ColorPickerGalleryButton existingButton = RevertOperation.PreviewItem as ColorPickerGalleryButton;
                                if (existingButton != null && existingButton.HostControl == button.HostControl)
                                {
                                    PreviewOperation    = RevertOperation;
                                    ClearRevertOperation();
                                    result              = PreviewOperation;
                                }
                                else
                                {
                                    result              = new GraphPreviewOperation(button, this);
                                }
                            }
                            else
                            {
                                result                  = new GraphPreviewOperation(button, this);
                            }
                            ColorPicked(mi, button.Color);
                        }
                    }
                    else
                    {
                        WidgetBase                  widget = mi.ContainedClass as WidgetBase;
                        if (widget != null)
                        {
                            // Only the host control is compared here; the type of the pending
                            // preview item is not checked.
                            if (RevertOperation != null && RevertOperation.PreviewItem.HostControl == widget.HostControl)
                            {
                                PreviewOperation    = RevertOperation;
                                ClearRevertOperation();
                                result              = PreviewOperation;
                            }
                            else
                            {
                                result              = new GraphPreviewOperation(widget, this);
                            }
                            // Other widgets preview by running the full command through
                            // ActionCommand rather than HandleCommand, so PreviewOperation is not
                            // cleared.
                            ActionCommand(mi);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Every selected object that implements IGraphObjectMenu is offered the change, with no
        /// early exit, and the result is true if any of them handled it. The zoom handler is asked
        /// only when none did. The legend takes no part here.
        /// </summary>
        public virtual bool             SelectedItemChanged(MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, "mi should not be null");
            bool                        handled = false;
            if (Selection != null && Selection.Count > 0)
            {
                foreach (IGraphObject item in Selection)
                {
                    IGraphObjectMenu itemMenu = item as IGraphObjectMenu;
                    if (itemMenu != null)
                    {
                        if (itemMenu.SelectedItemChanged(mi, Selection))
                        {
                            handled     = true;
                        }
                    }
                }
            }
            if (!handled)
            {
                CheckParameter.ForNull(this.ZoomHandler, "_zoomHandlershould not be null");
                handled                 = this.ZoomHandler.SelectedItemChanged(mi);
            }
            return handled;
        }

        #region Events

        /// <summary>
        /// The display and the ribbon handler are notified only when _mainGraphDisplay exists; with
        /// no display, neither is.
        /// </summary>
        internal void OnSelectionChanged(GraphSelectionEventArgs e)
        {
            if (_mainGraphDisplay != null)
            {

            
            CheckParameter.ForNull(_curveSettingsRibbonHandler, "OnSelectionChanged: _flowControlControl should not be null");
            _mainGraphDisplay.OnSelectionChanged(e);

            _curveSettingsRibbonHandler.OnSelectionChanged();
            }
        }

        /// <summary>
        /// Handles the selection's change event by making active the axes that belong to the first
        /// selected object. A selected axis becomes the active Y axis if vertical, otherwise the
        /// active X axis. A defined curve makes both of its axes active, and a cursor makes its
        /// non-null axes active. Any other object, or an empty selection, leaves the active axes as
        /// they are. The ribbon handler and the legend are notified in every case.
        /// </summary>
        private void SelectionSelectionChanged(object sender, GraphSelectionEventArgs e)
        {
            CheckParameter.ForNull(Selection, "SelectionSelectionChanged: _selection should not be null");
            CheckParameter.ForNull(_curveSettingsRibbonHandler, "SelectionSelectionChanged: _flowControlControl should not be null");

            if (Selection.AnySelected)
            {
                AxisDefinition axis = Selection[0] as AxisDefinition;
                if (axis != null)
                {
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
                    GraphCurveSelection curveSelection  = Selection[0] as GraphCurveSelection;

                    // An undefined curve's axes are not used.
                    if (curveSelection != null && curveSelection.Curve.IsDefined)
                    {
                        SetActiveXAxis(curveSelection.Curve.XAxis.Axis as AxisDefinition);
                        SetActiveYAxis(curveSelection.Curve.YAxis.Axis as AxisDefinition);
                    }
                    else
                    {
                        GraphCursor cursor              = Selection[0] as GraphCursor;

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

                _curveSettingsRibbonHandler.OnSelectionChanged();
            _legend.OnSelectionChanged();

        }

        #endregion

        /// <summary>
        /// Called after an active axis changes, so the zoom handler's selected axes follow the new
        /// choice.
        /// </summary>
        private void UpdateZoomSelectedAxes()
        {
            CheckParameter.ForNull(this.ZoomHandler, "UpdateZoomSelectedAxes: _zoomHandler should not be null");

            _zoomHandler.UpdateSelectedAxes();
        }

        /// <summary>
        /// Counts the axes of the same type as the given axis. With more than one, zooming switches
        /// to the selected axes. With exactly one, only a visible zoom rectangle is refreshed. With
        /// none, nothing happens.
        /// </summary>
        internal void SwitchZoomToSelectedAxes(AxisDefinition axis)
        {
            CheckParameter.ForNull(this.ZoomHandler, "SwitchZoomToSelectedAxes: _zoomHandler should not be null");

            int count = _axes.CountAxesofType(axis);

            if (count > 1)
            {
                _zoomHandler.SwitchZoomToSelectedAxes(); 
            }
            else
            if (count == 1)
            {
                _zoomHandler.UpdateZoomRectangleIfVisible(); 
            }
        }

        /// <summary>
        /// Does nothing when yAxis is already active or shows no variables. Otherwise both the old
        /// and the new axis are invalidated so both repaint. The new axis is then tied to a
        /// vertical scroll bar, and the zoom handler is told which axes are now selected.
        /// </summary>
        public void SetActiveYAxis(AxisDefinition yAxis)
        {
            CheckParameter.ForNull(yAxis, "SetActiveYAxis: yAxis should not be null");
            CheckParameter.ForNull(yAxis.Vertical, "SetActiveYAxis: yAxis.Vertical should not be null");
            CheckParameter.ForNull(_scrollBars, "SetActiveYAxis: _scrollBars should not be null");

            if (ActiveYAxis != yAxis)
            {
                if (yAxis.DisplayedVariablesCount > 0)
                {
                    if (ActiveYAxis != null)
                    {
                        ActiveYAxis.Invalidate(ForceUpdate.No);
                    }
                    ActiveYAxis = yAxis;
                    ActiveYAxis.Invalidate(ForceUpdate.No);

                    // Indexes 0 and 2 go to scroll bar Y1, and every other index goes to Y2. For
                    // example, index 1 goes to Y2 and index 2 goes to Y1.
                    if (ActiveYAxis.Index == 0 || ActiveYAxis.Index == 2)
                    {
                        // vertical scroll bar is on the left hand side - deals with both Y axes
                        _scrollBars.AttachAxisToScrollBar(ScrollerType.Y1, ActiveYAxis);
                    }
                    else
                    {
                        // vertical scroll bar is on the right hand side
                        _scrollBars.AttachAxisToScrollBar(ScrollerType.Y2, ActiveYAxis);
                    }
                    UpdateZoomSelectedAxes();
                }
            }
        }

        /// <summary>
        /// Unlike SetActiveYAxis, this needs no displayed variables and expects an active X axis to
        /// exist already. There is one X scroll bar, so the new axis is always attached to it
        /// before the zoom handler is updated.
        /// </summary>
        public void SetActiveXAxis(AxisDefinition xAxis)
        {
            CheckParameter.ForNull(xAxis, "SetActiveXAxis: xAxis should not be null");
            CheckParameter.ForNull(xAxis.Horizontal, "SetActiveXAxis: xAxis.Horizontal should not be null");
            CheckParameter.ForNull(ActiveXAxis, "SetActiveXAxis: ActiveXAxis should not be null");
            CheckParameter.ForNull(_scrollBars, "SetActiveXAxis: _scrollBars should not be null");

            if (ActiveXAxis != xAxis)
            {
                ActiveXAxis.Invalidate(ForceUpdate.No);
                ActiveXAxis = xAxis;
                ActiveXAxis.Invalidate(ForceUpdate.No);
                _scrollBars.AttachAxisToScrollBar(ScrollerType.X, ActiveXAxis);
                UpdateZoomSelectedAxes();
            }
        }
    }
}
