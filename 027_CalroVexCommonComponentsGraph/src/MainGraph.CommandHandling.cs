/*
 * Routes graph menu and ribbon commands by name: IsCommandSupported and IsCommandPreviewable
 * answer whether a command applies, TweakMenuItem sets a menu item's enabled, checked, visible and
 * image state, and HandleCommand through ActionCommand carries the command out. Each entry point
 * first gives the curve-settings ribbon handler a turn where it is used, then settles the graph's
 * own named commands in a switch. Names the switch doesn't match are offered to the first selected
 * object's menu, then the legend, then the zoom handler. Legend, title and header toggles run
 * inside a results lock with redraw suspended, and modal forms are bracketed by OnModalFormShown
 * and OnModalFormClosed. Two static helpers copy curve display settings by serializing into memory
 * and reading back into the destination.
 */
using CalroVex.Common.Graph;
using Divelements.SandRibbon;
using JetBrains.Annotations;
using System;
using System.Diagnostics.CodeAnalysis;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Legend;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.Common;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.CommonComponents.Graph
{
    public partial class MainGraph : BorderedGraphObject, IVersionable, ITransactionable
    {
        #region initialization and termination

        /// <summary>
        /// Copy special curve settings from source to destination
        /// </summary>
        /// <param name="source">The source of settings</param>
        /// <param name="destination">The destination of the settings</param>
        /// <param name="partsAvailable">The parts of the source that are available</param>
        /// <returns>true if succeeded, false otherwise</returns>
        public static bool CopySpecialCurveSettings( SpecialCurveSettingsCollection source,
                                                     CurvesDisplaySettings destination, GraphPartsToStore partsAvailable )
        {
            // If execution gets past these checks with a null argument, the guard below makes the
            // method return false without copying anything.
            CheckParameter.ForNull( source, null );
            CheckParameter.ForNull( destination, null );
            if (( source != null ) && ( destination != null ))
            {
                bool result;
                using (var stream = new MemoryStream())
                {
                    // copy them through memory
                    var formatter = new FastBinaryFormatter();
                    // partsAvailable is handed to the serializer, so it governs what of the source
                    // is written; the destination can only receive what was written into this
                    // stream.
                    formatter.FastSerialize( stream, source, partsAvailable );
                    // Rewinding is required: after writing, the position sits at the end of the
                    // stream, and deserializing from there would find nothing to read.
                    stream.Seek( 0, SeekOrigin.Begin );

                    // The return value is whatever the deserializer reports; the as cast yields
                    // null if SpecialCurves is not a SpecialCurveSettingsCollection.
                    result = formatter.FastDeserialize( stream, destination.SpecialCurves as SpecialCurveSettingsCollection, null, null );
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Copy curve overrides from source to destination
        /// </summary>
        /// <param name="source">The source of settings</param>
        /// <param name="destination">The destination of the settings</param>
        /// <param name="partsAvailable">The parts of the source that are available</param>
        /// <returns>true if succeeded, false otherwise</returns>
        public static bool CopyCurveOverrides( CurveOverrideCollection source,
                                               CurvesDisplaySettings destination, GraphPartsToStore partsAvailable )
        {
            CheckParameter.ForNull( source, null );
            CheckParameter.ForNull( destination, null );
            if (( source != null ) && ( destination != null ))
            {
                bool result;
                using (var stream = new MemoryStream())
                {
                    // copy them through memory
                    var formatter = new FastBinaryFormatter();
                    // Same memory round trip as CopySpecialCurveSettings, here for curve
                    // overrides, with partsAvailable again passed to the serializer.
                    formatter.FastSerialize( stream, source, partsAvailable );
                    stream.Seek( 0, SeekOrigin.Begin );

                    // Deserializes straight into destination.CurveOverrides with no cast, unlike
                    // the special-curves copy above.
                    result = formatter.FastDeserialize( stream, destination.CurveOverrides, null, null );
                }

                return result;
            }

            return false;
        }

        #endregion

        #region ICommandHandling

        /// <summary>
        /// Answers whether a command name applies to this graph, and a disposed graph supports
        /// nothing. Fixed graph commands answer directly, zoom commands ask ZoomHandler, and any
        /// other name goes to the first selected object's menu, then the legend, then the zoom
        /// handler.
        /// </summary>
        public bool IsCommandSupported( string command )
        {
            if (!AlreadyDisposed)
            {
                var result = false;
                switch (command)
                {
                    case "GraphAddAnnotation":
                    case "GraphDeleteAllAnnotations":
                    case "GraphAddInsetGraph":
                    case "GraphStackAxes":
                    case "GraphShowLegend":
                    case "GraphShowTitle":
                    case "GraphShowHeader":
                        result = true;
                        break;

                    case "GraphZoomOut":
                    case "GraphZoomIn":
                        CheckParameter.ForNull( ZoomHandler, null );
                        // Zooming in or out needs zooming permitted on the currently selected
                        // axes.
                        result = ZoomHandler.ZoomingAllowedSelectedAxes;
                        break;

                    case "GraphFullScaleAxis":
                        CheckParameter.ForNull( ZoomHandler, null );
                        // Returning an axis to full scale also needs an active zoom, so with
                        // nothing zoomed the command reports unsupported.
                        result = ZoomHandler.ZoomingAllowedSelectedAxes && ZoomHandler.IsZooming;
                        break;

                    case "GraphFullScaleAll":
                        CheckParameter.ForNull( ZoomHandler, null );
                        // Full scale for everything checks the general ZoomingAllowed rather than
                        // the selected axes, plus an active zoom.
                        result = ZoomHandler.ZoomingAllowed && ZoomHandler.IsZooming;
                        break;

                    case "GraphScaling":
                        result = true;
                        break;

                    case "GraphZoom":
                        CheckParameter.ForNull( ZoomHandler, null );
#pragma warning disable 618
                        // Rectangle zoom needs a selection rectangle on screen plus permission on
                        // the selected axes; GraphZoomAll below asks permission for all axes
                        // instead.
                        result = SelectionRectangleDisplayed && ZoomHandler.ZoomingAllowedSelectedAxes;
#pragma warning restore 618
                        break;

                    case "GraphZoomAll":
                        CheckParameter.ForNull( ZoomHandler, null );
#pragma warning disable 618
                        result = SelectionRectangleDisplayed && ZoomHandler.ZoomingAllowedAllAxes;
#pragma warning restore 618
                        break;

                    case "GraphZoomExactScalingX":
                    case "GraphZoomExactScalingY":
                        CheckParameter.ForNull( ZoomHandler, null );
                        result = ZoomHandler.ZoomingAllowed;
                        break;

                    case "GraphSelectObjects":
                        result = SelectionRectangleDisplayed;
                        break;

                    case "GraphSelectAllObjects":
                        result = true;
                        break;

                    case "GraphDraw":
                    case "GraphDrawLine":
                    case "GraphDrawArrow":
                    case "GraphDrawRectangle":
                    case "GraphDrawEllipse":
                        result = true;
                        break;

                    case "GraphObjectEdit":
                        // With a selection, support follows the first selected object's CanEdit
                        // and is false if that entry is null; with an empty or null Selection the
                        // command is supported.
                        if (Selection != null && Selection.Count > 0)
                        {
                            var gObject = Selection[0];
                            if (gObject != null)
                            {
                                result = gObject.CanEdit;
                            }
                        }
                        else
                        {
                            result = true;
                        }
                        break;

                    case "GraphVariablesSetup":
                        result = true;
                        break;

                    default:
                        {
                            // start out by telling the object itself
                            var objectSelfTaughtCommand = false;
                            var selection = SelectionInternal;
                            if (selection != null && selection.Count > 0)
                            {
                                // Only the first selected object is asked, and only if it
                                // implements IGraphObjectMenu; anything else skips straight to the
                                // legend step.
                                if (selection[0] is IGraphObjectMenu objectWithMenu)
                                {
                                    result = objectWithMenu.IsCommandSupported( command, Selection );

                                    // so we don't overwrite default stuff below
                                    objectSelfTaughtCommand = selection[0] is LegendDefinition;
                                }
                            }

                            // don't override the object itself
                            if (!result && !objectSelfTaughtCommand)
                            {
                                // When the first selected object is a LegendDefinition its answer
                                // is final for the legend step, so a false from it skips this
                                // query; the zoom handler below is still asked.
                                CheckParameter.ForNull( _legend, null );
                                result = _legend.IsCommandSupported( command, Selection );
                            }

                            if (!result)
                            {
                                // Last resort: the zoom handler decides any name that neither the
                                // selection nor the legend claimed.
                                CheckParameter.ForNull( ZoomHandler, null );
                                result = ZoomHandler.IsCommandSupported( command );
                            }
                            break;
                        }
                }
                return result;
            }

            return false;
        }

        /// <summary>
        /// Same chain as the default branch of IsCommandSupported, but it starts with the
        /// curve-settings ribbon handler, whose true answer ends the search; there are no fixed
        /// graph commands here, so every other name walks the selection, legend and zoom steps.
        /// </summary>
        public bool IsCommandPreviewable( string command )
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, null);
                var result = _curveSettingsRibbonHandler.IsCommandPreviewable( command );
                if (!result)
                {
                    // start out by telling the object itself
                    var objectSelfTaughtCommand = false;
                    var selection = SelectionInternal;
                    if (selection != null && selection.Count > 0)
                    {
                        if (selection[0] is IGraphObjectMenu objectWithMenu)
                        {
                            result = objectWithMenu.IsCommandPreviewable( command, selection );

                            // so we don't overwrite default stuff below
                            objectSelfTaughtCommand = selection[0] is LegendDefinition;
                        }
                    }

                    // don't override the object itself
                    if (!result && !objectSelfTaughtCommand)
                    {
                        CheckParameter.ForNull( _legend, null );
                        // Skipped when the first selected object is a LegendDefinition, whose
                        // answer then stands for the legend.
                        result = _legend.IsCommandPreviewable( command, selection );
                    }

                    if (!result)
                    {
                        CheckParameter.ForNull( ZoomHandler, null );
                        // The zoom handler is consulted only when nothing earlier said yes.
                        result = ZoomHandler.IsCommandPreviewable( command );
                    }
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// Sets the visual state of one menu item and returns true when some step took care of it.
        /// The curve-settings ribbon handler goes first; if it declines, the graph's own commands
        /// are set in the switch, and unmatched names go to the selected object, the legend and
        /// then TweakZoomMenuItem.
        /// </summary>
        public virtual bool TweakMenuItem([NotNull] MenuItemWrapper mi)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(_curveSettingsRibbonHandler, null);
                CheckParameter.ForNull( mi, null );

                var result = _curveSettingsRibbonHandler.TweakMenuItem(mi);

                if (!result)
                {
                    switch (mi.MenuCmd)
                    {
                        case "GraphAddAnnotation":
                            CheckParameter.ForNull( ParentControl, null );
                            // Adding annotations needs the parent control out of its error state,
                            // a defined graph and the current user's annotation-editing setting.
                            mi.Enabled = !_parentControl.InErrorState
                                         && IsGraphDefined
                                         && App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                            result = true;
                            break;

                        case "GraphAddInsetGraph":
                            CheckParameter.ForNull(ParentControl, null);
                            // Inset graphs need only a parent control out of error state and a
                            // defined graph; ActionCommand performs no action for this command.
                            mi.Enabled = !_parentControl.InErrorState
#pragma warning disable 618
                                && IsGraphDefined
#pragma warning restore 618
                                ;
                            result = true;
                            break;

                        case "GraphDeleteAllAnnotations":
                            // Delete-all is offered only when at least one annotation exists; a
                            // null annotations list counts as none.
                            mi.Enabled = IsGraphDefined && _annotations != null && _annotations.Count > 0;
                            result = true;
                            break;

                        case "GraphFullScaleAxis":
                            // Besides enabling, TweakFullScaleAxis swaps the icon to match the
                            // selected axis.
                            TweakFullScaleAxis( mi );
                            result = true;
                            break;

                        case "GraphFullScaleAll":
                        case "GraphScaling":
                            // Unlike IsCommandSupported, which needs an active zoom for
                            // GraphFullScaleAll, the menu item here only needs a defined graph.
                            mi.Enabled = IsGraphDefined;
                            result = true;
                            break;

                        case "GraphStackAxes":
                            CheckParameter.ForNull( ZoomHandler, null );
                            // Stacking is blocked while zoomed and needs at least one Y axis that
                            // shows variables.
                            mi.Enabled = !ZoomHandler.IsZooming && _axes.CountYAxesWithVariables() > 0;
                            result = true;
                            break;

                        case "GraphShowLegend":
                            // With no legend, result stays false and the item is left untouched,
                            // and the final CommandAllowed check is not applied to it.
                            if (_legend != null)
                            {
                                mi.Enabled = true;
                                mi.Checked = _legend.Visible;
                                result = true;
                            }
                            break;

                        case "GraphShowTitle":
                            if (_title != null)
                            {
                                mi.Checked = _title.TitleIsDisplayed;
                                // Visibility and enablement both follow TitleAllowed, so a graph
                                // that forbids a title hides the item rather than greying it out;
                                // the check mark mirrors whether the title is displayed.
                                mi.Visible = TitleAllowed;
                                mi.Enabled = mi.Visible;
                                result = true;
                            }
                            break;

                        case "GraphShowHeader":
                            if (_header != null)
                            {
                                mi.Checked = _header.HeaderIsDisplayed;
                                // Same rule as the title: HeaderAllowed hides and disables the
                                // item together, and the check mark mirrors the header state.
                                mi.Visible = HeaderAllowed;
                                mi.Enabled = mi.Visible;
                                result = true;
                            }
                            break;

                        case "GraphSelectObjects":
                            CheckParameter.ForNull( ParentControl, null );
#pragma warning disable 618
                            // Selecting objects also needs at least one object inside the current
                            // selection rectangle.
                            mi.Enabled = SelectionRectangleDisplayed && AnyObjectsInSelectionRectangle() && !_parentControl.InErrorState && IsGraphDefined;
#pragma warning restore 618
                            result = true;
                            break;

                        case "GraphSelectAllObjects":
                            CheckParameter.ForNull( ParentControl, null );
                            mi.Enabled = !_parentControl.InErrorState
                                         && IsGraphDefined
                                         && App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSettingGuid);
                            result = true;
                            break;

                        case "GraphDraw":
                        case "GraphDrawRectangle":
                        case "GraphDrawEllipse":
                        case "GraphDrawLine":
                        case "GraphDrawArrow":
                            CheckParameter.ForNull( ParentControl, null );
                            // All five drawing tools share one rule: parent control out of error
                            // state, a defined graph and permission to edit annotations.
                            mi.Enabled = !_parentControl.InErrorState
                                         && IsGraphDefined
                                         && App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSetting);
                            result = true;
                            break;

                        case "GraphObjectEdit":
                            // Edit is always enabled here, whereas IsCommandSupported narrows it
                            // to the first selected object's CanEdit.
                            mi.Enabled = true;
                            result = true;
                            break;

                        case "GraphVariablesSetup":
                            CheckParameter.ForNull( _curves, null );
                            // Variables setup needs at least one curve; VariablesSetup itself also
                            // consults CommandAllowed when run.
                            mi.Enabled = _curves.Count > 0;
                            result = true;
                            break;

                        case "derivativeToolStripMenuItem":
                            // The derivative item depends only on the current user's data-analysis
                            // setting.
                            mi.Enabled = App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
                            result = true;
                            break;

                        case "GraphOptions":
                            mi.Enabled = true;
                            result = true;
                            break;

                        case "GraphCurveChangeFormat":
                            mi.Enabled = true;
                            result = true;
                            break;

                        case "GraphEditAnnotation":
                            mi.Enabled = App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSetting);
                            result = true;
                            break;

                        // Unmatched names follow the same selection and legend steps as
                        // IsCommandSupported, ending in TweakZoomMenuItem rather than the zoom
                        // handler directly.
                        default:
                            {
                                // start out by telling the object itself
                                var objectSelfTaughtCommand = false;
                                var selection = SelectionInternal;
                                if (selection != null && selection.Count > 0)
                                {
                                    if (selection[0] is IGraphObjectMenu objectWithMenu)
                                    {
                                        // The selected object sets the item itself; if it is a
                                        // LegendDefinition its decision is final for the legend
                                        // step below.
                                        result = objectWithMenu.TweakMenuItem( mi, selection );

                                        // so we don't overwrite default stuff below
                                        objectSelfTaughtCommand = selection[0] is LegendDefinition;
                                    }
                                }

                                // don't override the object itself
                                if (!result && !objectSelfTaughtCommand)
                                {
                                    CheckParameter.ForNull( _legend, null );
                                    result = _legend.TweakMenuItem( mi, selection );
                                }

                                if (!result)
                                {
                                    // TweakZoomMenuItem handles the zoom names itself and forwards
                                    // everything else to the zoom handler.
                                    result = TweakZoomMenuItem( mi );
                                }
                                break;
                            }
                    }
                }

                // now do a final check of all commands
                if (result)
                {
                    // CommandAllowed can only disable: an item some step handled is switched off
                    // when the command is not allowed, and an item no step handled is left alone.
                    // Example: GraphOptions is enabled above, then greyed here if
                    // CommandAllowed("GraphOptions") is false.
                    if (!CommandAllowed(mi.MenuCmd))
                    {
                        mi.Enabled = false;
                    }
                }
                return result;
            }

            return false;
        }

        /// <summary>
        /// Enables full-scale-axis for a defined graph and, when the first selected object is an
        /// axis, shows the X-scale icon for a horizontal axis and the Y-scale icon otherwise; any
        /// other selection keeps the current image.
        /// </summary>
        private void TweakFullScaleAxis([NotNull] MenuItemWrapper mi)
        {
            mi.Enabled = IsGraphDefined;
            var selection = SelectionInternal;
            if (selection != null && selection.Count > 0)
            {
                var axis = selection[0] as AxisDefinition;
                if (axis != null)
                {
                    mi.Image = axis.Horizontal ? Resources.Scalex16 : Resources.ScaleY16;
                }
            }
        }

        /// <summary>
        /// Handles the zoom-related menu names and returns true for them; any other name goes to
        /// ZoomHandler.TweakMenuItem and its answer is returned. ParentControl and ZoomHandler must
        /// be present because several cases read both.
        /// </summary>
        public virtual bool TweakZoomMenuItem([NotNull] MenuItemWrapper mi)
        {
            CheckParameter.ForNull(ParentControl, null);
            CheckParameter.ForNull( ZoomHandler, null );

            bool result;
            switch (mi.MenuCmd)
            {
                case "GraphZoomOut":
                case "GraphZoomIn":
                    // Stepwise zoom is unavailable while the parent control is in its error state.
                    mi.Enabled = ZoomHandler.ZoomingAllowedSelectedAxes && !_parentControl.InErrorState;
                    result = true;
                    break;

                case "GraphZoom":
                    // Rectangle zoom on the selected axes also needs a visible selection rectangle
                    // and a defined graph; GraphZoomAll below differs only in asking permission
                    // for all axes.
                    mi.Enabled = ZoomHandler.ZoomingAllowedSelectedAxes
                                        && SelectionRectangleDisplayed
                                        && !_parentControl.InErrorState
                                        && IsGraphDefined;
                    result = true;
                    break;

                case "GraphZoomAll":
                    mi.Enabled = ZoomHandler.ZoomingAllowedAllAxes
                                        && SelectionRectangleDisplayed
                                        && !_parentControl.InErrorState
                                        && IsGraphDefined;
                    result = true;
                    break;

                case "GraphZoomExactScalingX":
                    CheckParameter.ForNull( ZoomHandler, null );
		    // Only the first X axis, GetXAxis(0), is consulted; further X axes don't affect this
		    // item.
		    if (_zoomHandler != null)
		    {
		    	mi.Checked = _zoomHandler.ExactScalingX || GetXAxis(0).LogScale; //if logscale, always check ExactScalingX
		    	mi.Enabled = ZoomHandler.ZoomingAllowed && !GetXAxis(0).LogScale; //if logscale, can't turn it off
		    }
                    result = true;
                    break;

                case "GraphZoomExactScalingY":
                    //exact scaling should be automatically checked if the axis is in log scale
                    var allAxesLogScale = true; //assume true
                    var axisCount = 0; //the number of non-empty Y axes
                    // Example: Y axes A (no variables, linear), B (log, 2 variables) and C (log, 1
                    // variable) give axisCount 2 and allAxesLogScale true, so the item is checked
                    // and disabled; if C were linear the loop stops there with allAxesLogScale
                    // false and the item follows ExactScalingY and ZoomingAllowed.
                    foreach(var v in YAxes)
                    {
                        if (v.DisplayedVariablesCount > 0) //skip empty axes
                        { 
                            //we have another axis
                            axisCount += 1;

                            if (!v.LogScale)
                            { 
                                //we found a non-log Y axis
                                allAxesLogScale = false;
                                // Stopping early leaves axisCount short, which is harmless because
                                // it is only read together with allAxesLogScale, which is now
                                // false.
                                break;
                            }
                        }
                    }

                    //if ALL Y axes are log scale and at least one axis is non-empty, user can not modify ExactScalingY
                    mi.Checked = _zoomHandler.ExactScalingY || (allAxesLogScale && axisCount > 0); 
                    // With no non-empty Y axes at all, axisCount is 0, so neither the check mark
                    // nor the disabling is forced by log scale.
                    mi.Enabled = ZoomHandler.ZoomingAllowed && !(allAxesLogScale && axisCount > 0);
                    result = true;
                    break;

                default:
                    // Names not listed above are left entirely to the zoom handler.
                    result = ZoomHandler.TweakMenuItem(mi);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Validates the item and always returns false, reporting that nothing was done before the
        /// drop-down opens.
        /// </summary>
        public bool BeforeDropDown([NotNull] MenuItemWrapper mi)
        {
            CheckParameter.ForNull(mi, null);
            //nothing to do right now
            return false;
        }
        /// <summary>
        /// Runs the command through ActionCommand and then clears PreviewOperation whatever the
        /// outcome, so no preview state carries over past the executed command.
        /// </summary>
        public virtual bool HandleCommand([NotNull] MenuItemWrapper mi)
        {
            var result = ActionCommand(mi);
            PreviewOperation = null;
            return result;
        }

        /// <summary>
        /// Executes a command by the same chain used for menu state: curve-settings ribbon handler,
        /// then the graph's own commands, then selected objects, legend and zoom handler for
        /// anything else. A disposed graph does nothing and returns false.
        /// </summary>
        public bool ActionCommand([NotNull] MenuItemWrapper mi)
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull(mi, null);
                CheckParameter.ForNull(_curveSettingsRibbonHandler, null);

                // Any drawing object still being created is disposed first, so every command,
                // including one that starts a new drawing, abandons an unfinished one.
                if (_objectBeingCreated != null)
                {
                    _objectBeingCreated.Dispose();
                    _objectBeingCreated = null;
                }

                var result = _curveSettingsRibbonHandler.HandleCommand(mi);

                // A true from the ribbon handler ends the call; otherwise the named cases below
                // leave result false after running, except GraphVariablesSetup, and the default
                // path returns what the selection or legend reports.
                if (!result)
                {
                    switch (mi.MenuCmd)
                    {
                        case "GraphAddAnnotation":
                            CreateAnnotation();
                            break;
                        case "GraphDeleteAllAnnotations":
                            DeleteAllAnnotations();
                            break;
                        case "GraphAddInsetGraph":
                            // nothing
                            break;
                        case "GraphZoomOut":
                            ZoomOut();
                            break;
                        case "GraphZoomIn":
                            ZoomIn();
                            break;
                        case "GraphZoomExactScalingX":
                            CheckParameter.ForNull( ZoomHandler, null );
                            // Exact scaling is a plain toggle; TweakZoomMenuItem shows its current
                            // state as the check mark.
                            ZoomHandler.ExactScalingX = !ZoomHandler.ExactScalingX;
                            break;
                        case "GraphZoomExactScalingY":
                            CheckParameter.ForNull( ZoomHandler, null );
                            ZoomHandler.ExactScalingY = !ZoomHandler.ExactScalingY;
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
                            // Stacking rearranges the Y axes; the menu item allows it only when
                            // not zoomed and some Y axis has variables.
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
                            CreateDrawingObject(DrawingObjectType.Line );
                            break;
                        case "GraphDrawArrow":
                            CreateDrawingObject(DrawingObjectType.Arrow );
                            break;
                        case "GraphDrawRectangle":
                            CreateDrawingObject(DrawingObjectType.Rectangle );
                            break;
                        case "GraphDrawEllipse":
                            CreateDrawingObject( DrawingObjectType.Ellipse );
                            break;

                        case "GraphObjectEdit":
                            {
                                CheckParameter.ForNull( ParentControl, null );
                                // Editing opens the parent control's properties view; the
                                // selection isn't consulted here.
                                ParentControl.OnShowProperties();
                                break;
                            }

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
                            result = VariablesSetup();
                            break;

                        case "GraphOptions":
                            ShowGraphOptionsForm();
                            break;

                        default:
                            // Anything else goes to the selected objects first, but only when
                            // something is selected, then to the legend.
                            if (Selection != null && Selection.Count > 0)
                            {
                                result = ActionCommandSelected( mi );
                            }

                            if (!result)
                            {
                                CheckParameter.ForNull( _legend, null );
                                result = _legend.HandleCommand( mi, Selection );
                            }

                            // The zoom handler's answer isn't kept, so result stays false after it
                            // runs.
                            if (!result && ZoomHandler != null )
                            {
                                CheckParameter.ForNull( ZoomHandler, null );
                                ZoomHandler.HandleCmd( mi );
                            }

                            break;
                    }
                }
                return result;
            }

            return false;
        }

        /// <summary>
        /// Flips legend visibility inside a results lock with redraw suspended; if LockResults
        /// returns null the legend stays as it is, and UnlockResults is still called with that null
        /// in the finally block.
        /// </summary>
        private void ToggleLegendVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull( _legend, null );
                //track the transaction
                IGraphLock l = null;
                try
                {
                    l = LockResults(GraphSuspendRedraw.Yes);
                    if (l != null)
                    {
                        _legend.Visible = !_legend.Visible;
                    }
                }
                finally
                {
                    UnlockResults(l);
                }
            }
        }

        private void ToggleTitleVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull( _title, null );
                // When the graph doesn't allow a title the toggle does nothing, matching the
                // hidden menu item.
                if (TitleAllowed)
                {
                    IGraphLock l = null;

                    //track the transaction
                    try
                    {
                        l = LockResults(GraphSuspendRedraw.Yes);
                        if (l != null)
                        {
                            _title.TitleIsDisplayed = !_title.TitleIsDisplayed;
                        }
                    }
                    finally
                    {
                        UnlockResults(l);
                    }
                }
            }
        }

        /// <summary>
        /// Same lock pattern as ToggleTitleVisible, gated by HeaderAllowed instead and flipping
        /// HeaderIsDisplayed.
        /// </summary>
        private void ToggleHeaderVisible()
        {
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull( _header, null );
                if (HeaderAllowed)
                {
                    IGraphLock l = null;

                    //track the transaction
                    try
                    {
                        l = LockResults(GraphSuspendRedraw.Yes);
                        if (l != null)
                        {
                            _header.HeaderIsDisplayed = !_header.HeaderIsDisplayed;
                        }
                    }
                    finally
                    {
                        UnlockResults(l);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any selected object with a menu handled the command; objects without
        /// IGraphObjectMenu are skipped, and the loop doesn't stop at the first success for
        /// ordinary commands, so each such object gets the command.
        /// </summary>
        private bool ActionCommandSelected([NotNull] MenuItemWrapper mi)
        {
            CheckParameter.ForNull( mi, null );
            if (!AlreadyDisposed)
            {
                CheckParameter.ForNull( Selection, null );
                var cmd = mi.MenuCmd;
                var handled = false;
                // Every selected object that has a menu receives the command, but the stamp,
                // annotate and statistics commands always work on the first selected item as a
                // curve selection, once for the whole selection.
                foreach (var obj in Selection)
                {
                    // let the object itself handle it
                    if (obj is IGraphObjectMenu objWithMenu)
                    {
                        var result = true;
                        // Null when the first selected object isn't an IGraphCurveSelection; that
                        // null is passed on unchanged to the stamp, annotate and statistics calls.
                        var graphCurveSelection = Selection[0] as IGraphCurveSelection;

                        switch (cmd)
                        {
                            case "GraphStampPointZone" :
                            case "GraphStampPointLastStyle":
                                CheckParameter.ForNull( Annotations, null );
                                Annotations.StampSelectedPoints( graphCurveSelection, cmd );
                                return true;

                            case "GraphStampPointPrompt":
                                StampPointPrompt( graphCurveSelection );
                                return true;

                            case "GraphAnnotateCurve":
                                AnnotateCurve( graphCurveSelection );
                                return true;

                            case "GraphCurveStatistics":
                                AddCurveStatistics( graphCurveSelection );
                                return true;

                            default:
                                result = objWithMenu.HandleCommand( mi, Selection );
                                break;
                        }

                        if (result)
                        {
                            handled = true;
                        }
                    }
                }
                return handled;
            }

            return false;
        }

        /// <summary>
        /// Shows the options form modally over the parent control, editing _options;
        /// OnModalFormClosed sits in finally so it pairs with OnModalFormShown even if showing the
        /// dialog throws.
        /// </summary>
        private void ShowGraphOptionsForm()
        {
            using (var dlgWrapper = DialogWrapper.CreateFromForm(new GraphOptionsForm( _options )))
            {
                OnModalFormShown();
                try
                {
                    // The lambda fetches the default result provider from the locator only when
                    // the wrapper calls it, not when the dialog is created.
                    dlgWrapper.ShowDialog(_parentControl,
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                                  .Get<ICommon_Graph_ModalDialogDefaultResultProvider>()
                                                                                  .CommonComponents_Graph_MainGraph_PromptGraphOptionsForm());
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
        }

        /// <summary>
        /// Starts variable editing through the parent control when CommandAllowed permits it and
        /// returns the parent's answer; otherwise returns false without contacting the parent.
        /// </summary>
        public bool VariablesSetup()
        {
            var result = false;
            if (CommandAllowed("GraphVariablesSetup"))
            {
                result = ParentControl.OnInitiateVariablesEdit();
            }

            return result;
        }

        /// <summary>
        /// Edits variables in a modal VariablesEditForm bound to this graph. Changes are applied
        /// when it closes with OK, and also each time the form raises Apply through
        /// VariablesSetupApply; any other result applies nothing at close and returns false, though
        /// earlier Apply events have already taken effect.
        /// </summary>
        public bool VariablesSetupOldStyle()
        {
            var result = false;
            using (var dlgWrapper = DialogWrapper.CreateFromForm(new VariablesEditForm()))
            {
                OnModalFormShown();
                try
                {
                    // The initializer links the form to this graph and wires Apply; the second
                    // lambda picks the displayed variables and log-scale values out of the dialog,
                    // returned together with the dialog result.
                    var ( res, (getDisplayedVariables, getIsLogScale) ) = dlgWrapper.ShowDialog(ParentControl,
                            frm =>
                            {
                                frm.MainGraph = this;
                                frm.Apply += VariablesSetupApply;
                            },
                            (dialogResult, dlg) => ( dlg.GetDisplayedVariables, dlg.GetIsLogScale ),
                            () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                                                                                  .Get<ICommon_Graph_ModalDialogDefaultResultProvider>()
                                                                                  .CommonComponents_Graph_MainGraph_PromptVariablesEditForm());
                    if (res == DialogResult.OK)
                    {
                        ApplyVariableChanges(getDisplayedVariables, getIsLogScale);
                        result = true;
                    }
                }
                finally
                {
                    OnModalFormClosed();
                }
            }
            return result;
        }

        /// <summary>
        /// Apply handler: applies the form's current values at once, then calls AfterApply on the
        /// form; a sender that isn't a VariablesEditForm is ignored.
        /// </summary>
        private void VariablesSetupApply(object sender, EventArgs e)
        {
            var dlg = sender as VariablesEditForm;
            if (dlg != null)
            {
                ApplyVariableChanges(dlg.GetDisplayedVariables, dlg.GetIsLogScale);
                dlg.AfterApply();
            }
        }
        #endregion
    }
}
