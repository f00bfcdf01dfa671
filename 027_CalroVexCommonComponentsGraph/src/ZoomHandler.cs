/*
 * Turns user zoom requests into new axis scalings for a MainGraph and keeps the floating
 * ZoomControl in step with them. A selection rectangle, a zoom-in or zoom-out step, or a drag of
 * the control's rectangle is converted from pixel positions to axis values and applied through
 * AxisDefinition.Zoom. Each change is wrapped in a ZoomCommand: StoreMementoPrevious is called
 * before the axes change, and CompleteZoom calls StoreMementoNew and raises the graph's action
 * event. Two stacks pair opposite steps, so a zoom-out first undoes the most recent zoom-in and
 * vice versa. A full rescale or a change of the active axis pair clears both stacks. Menu commands
 * routed through ICmdConsumer pick the docking corner and undo the single step held in LastZoom.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Divelements.SandRibbon;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

#endregion

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Owns the ZoomControl it creates in ShowZoomControl and hooks that control's events. Dispose
    /// or RemoveZoomControl must run to unhook them, and DisconnectEvents finds the control by
    /// searching the parent's children.
    /// </summary>
    internal class ZoomHandler : IDisposable, ICmdConsumer
    {
        /// <summary>
        /// Holds commands pushed by a fresh ZoomOut. ZoomIn pops and undoes the top one instead of
        /// computing a new zoom-in, so zoom-out followed by zoom-in returns to the earlier view.
        /// </summary>
        private readonly Stack<ZoomCommand> _zoomOutStack = new Stack<ZoomCommand>();
        /// <summary>
        /// Holds commands pushed by a fresh ZoomIn. ZoomOut pops and undoes the top one before it
        /// will compute a new zoom-out range.
        /// </summary>
        private readonly Stack<ZoomCommand> _zoomInStack = new Stack<ZoomCommand>();

        private readonly MainGraph _mainGraph;

        /// <summary>
        /// Control that receives the ZoomControl as a child. Positioning, however, measures
        /// _mainGraph.ParentControl, not this control.
        /// </summary>
        private Control _parentControl;

        /// <summary>
        /// Command for a drag of the zoom rectangle that is still in progress. The first Moving or
        /// Sizing event creates it, and the Moved or Sized event completes it and sets it back to
        /// null, so one drag gives one undoable step.
        /// </summary>
        private ZoomCommand _zoomCommand;
        private bool _exactScalingX;
        private bool _exactScalingY;
        private ZoomControl _zoomControl;
        /// <summary>
        /// Set only while AddMoveToZoomCommand applies its range offsets. ShowZoomRectangle does
        /// nothing while it is true.
        /// </summary>
        private bool _inZoom;
        private bool _delayedUpdateEnabled;
        /// <summary>
        /// Corner chosen through the docking menu items. It is applied when the control is created
        /// and each time PositionZoomControl runs.
        /// </summary>
        private ZoomControlDockStyle _dockedAt;

        private bool _alreadyDisposed;

        /// <summary>
        /// Single-step undo slot read by the GraphZoomUndo menu item. CompleteZoom fills it unless
        /// the change is a rescale, and HandleCmd empties it before undoing.
        /// </summary>
        private ZoomCommand LastZoom { get; set; }

        #region Construction/Destruction

        /// <summary>
        /// Takes the graph's current DelayedUpdateEnabled as its starting value. No ZoomControl
        /// exists until ShowZoomControl is first called.
        /// </summary>
        public ZoomHandler(MainGraph mainGraph, Control parentControl)
        {
            _mainGraph = mainGraph;
            _parentControl = parentControl;
            _delayedUpdateEnabled = mainGraph.DelayedUpdateEnabled;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Reports false when no zoom control has been created.
        /// </summary>
        public bool AllAxes
        {
            get
            {
                return _zoomControl != null && _zoomControl.AllAxes;
            }
        }

        public Control ParentControl
        {
            get { return _parentControl; }
            set { _parentControl = value; }
        }

        /// <summary>
        /// The setter forwards the flag to an existing control. A control created later reads this
        /// property in ShowZoomControl.
        /// </summary>
        public bool DelayedUpdateEnabled
        {
            get
            {
                return _delayedUpdateEnabled;
            }
            set
            {
                _delayedUpdateEnabled = value;
                if (_zoomControl != null)
                {
                    _zoomControl.DelayedUpdateEnabled = _delayedUpdateEnabled;
                }
            }
        }


        /// <summary>
        /// These two properties report the axes the zoom control recorded, or null when there is no
        /// control. ShowZoomControl compares them with the current active axes to detect a change
        /// of axis pair.
        /// </summary>
        internal AxisDefinition OriginalActiveXAxis
        {
            get
            {
                return _zoomControl != null ? _zoomControl.OriginalActiveXAxis : null;
            }
        }

        internal AxisDefinition OriginalActiveYAxis
        {
            get
            {
                return _zoomControl != null ? _zoomControl.OriginalActiveYAxis : null;
            }
        }

        /// <summary>
        /// Searches the parent control's children for the first ZoomControl rather than reading
        /// _zoomControl. It returns null when the parent is null or holds none. IsZooming,
        /// DisconnectEvents and the refresh methods depend on this lookup, so a control already
        /// removed from the parent is no longer seen here.
        /// </summary>
        internal ZoomControl ZoomControl
        {
            get
            {
                if (_parentControl != null)
                {
                    for (int i = 0; i < _parentControl.Controls.Count; i++)
                    {
                        ZoomControl ret = _parentControl.Controls[i] as ZoomControl;
                        if (ret != null)
                        {
                            return ret;
                        }
                    }
                }
                return null;
            }
        }

        internal bool IsZooming
        {
            get
            {
                return ZoomControl != null;
            }
        }

        internal bool ExactScalingX
        {
            get
            {
                return _exactScalingX;
            }
            set
            {
                _exactScalingX = value;
            }
        }

        internal bool ExactScalingY
        {
            get
            {
                return _exactScalingY;
            }
            set
            {
                _exactScalingY = value;
            }
        }

        /// <summary>
        /// Requires the application UI to be enabled and the graph to allow the GraphZoom command.
        /// FullScaleAll uses it as its gate.
        /// </summary>
        internal bool ZoomingAllowed
        {
            get
            {
                return UIEnabled && (_mainGraph.CommandAllowed("GraphZoom"));
            }
        }

        /// <summary>
        /// Requires both active axes to exist, to have calculated scales and not to be normalized.
        /// UI, command permission and a layout without stacked axes are also required. Every
        /// zoom-in, zoom-out and single-axis rescale checks this first, which is why those methods
        /// can use ActiveXAxis and ActiveYAxis without null checks.
        /// </summary>
        internal bool ZoomingAllowedSelectedAxes
        {
            get
            {
                if (_mainGraph.ActiveXAxis != null && _mainGraph.ActiveXAxis.ScaleCalculated && !_mainGraph.ActiveXAxis.NormalizedScale &&
                    _mainGraph.ActiveYAxis != null && _mainGraph.ActiveYAxis.ScaleCalculated && !_mainGraph.ActiveYAxis.NormalizedScale &&
                    UIEnabled && (_mainGraph.CommandAllowed("GraphZoom")) && !_mainGraph.GraphLayout.StackedAxes)
                {
                    if (_zoomControl != null)
                    {
                        // Although the rules say not allowed, a fly zoom from within the ZoomControl on an axis that 
                        // has manual scale is allowed. The rule generally replaces other bindings to general fly zooms,
                        // so this abnormal case needs special treatment.
                        return true;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gate for all-axes zooming: GraphZoom must be allowed, no axis may be normalized and the
        /// layout must not stack axes.
        /// </summary>
        internal bool ZoomingAllowedAllAxes
        {
            get
            {
                return (_mainGraph.CommandAllowed("GraphZoom")) && !_mainGraph.AnyNormalizedAxes && !_mainGraph.GraphLayout.StackedAxes;
            }
        }


        /// <summary>
        /// Reads the flag through the application object. The cast throws InvalidCastException if
        /// MainApp.App does not implement IHasPyThunkInterfaceFactory.
        /// </summary>
        protected bool UIEnabled
        {
            get
            {
                IHasPyThunkInterfaceFactory factory = (IHasPyThunkInterfaceFactory)MainApp.App;
                return factory.PyThunkInterfaceFactory.AppHelper.UIEnabled;
            }
        }
        #endregion

        #region Methods - Zooming

        /// <summary>
        /// Zooms the active X/Y pair to a dragged rectangle. It does nothing when either active
        /// axis is missing or the rectangle lies wholly outside the graph area.
        /// </summary>
        public void ZoomSelection(SelectionRectangle selectionRectangle)
        {
            AxisDefinition xAxis = _mainGraph.ActiveXAxis;
            AxisDefinition yAxis = _mainGraph.ActiveYAxis;
            if (xAxis != null && yAxis != null && selectionRectangle.Bounds.IntersectsWith(_mainGraph.GraphRectangle))
            {
                // Converts the rectangle's pixel edges to actual values on each axis. Bottom is
                // passed before Top for Y, and each range is ordered before its width is tested.
                DoubleRange xRange = new DoubleRange(
                    xAxis.DisplayPositionToDisplayValue(selectionRectangle.Bounds.Left, AxisValueType.ActualValue),
                    xAxis.DisplayPositionToDisplayValue(selectionRectangle.Bounds.Right, AxisValueType.ActualValue));
                xRange.Order();

                DoubleRange yRange = new DoubleRange(
                    yAxis.DisplayPositionToDisplayValue(selectionRectangle.Bounds.Bottom, AxisValueType.ActualValue),
                    yAxis.DisplayPositionToDisplayValue(selectionRectangle.Bounds.Top, AxisValueType.ActualValue));
                yRange.Order();
                // A selection with no width in either direction, for example a plain click giving
                // a range of 0, beeps instead of zooming.
                if (xRange.Range > 1e-35 && yRange.Range > 1e-35)
                {
                    AxisScaling scalingX = xAxis.CalculateZoomRange(xRange, ExactScalingX);
                    AxisScaling scalingY = yAxis.CalculateZoomRange(yRange, ExactScalingY);

                    // If either axis cannot produce a calculated scaling, neither axis is changed
                    // and no beep is given.
                    if (scalingX != null && scalingX.ScaleCalculated && scalingY != null && scalingY.ScaleCalculated)
                    {
                        // The command is created before either axis changes so that it records the
                        // previous state. Both active axes are known to be non-null here, so
                        // StartZoom returns a command.
                        ZoomCommand command = StartZoom("Zoom");

                        // For a manual linear scaling, FixZoomScaling pins the scale to the
                        // requested range and returns the label offset that Zoom needs.
                        double lowestError = FixZoomScaling(scalingX);
                        xAxis.Zoom(scalingX, lowestError);

                        lowestError = FixZoomScaling(scalingY);
                        yAxis.Zoom(scalingY, lowestError);

                        // Opens or refreshes the zoom control in selected-axes mode. When the
                        // active pair has changed since the control opened, this also clears both
                        // step stacks.
                        ShowZoomControl(false);
                        CompleteZoom(command);
                    }
                }
                else
                {
                    Beeper.Beep(Utils.Beeper.Type.InvalidOperation);
                }
            }
        }

        /// <summary>
        /// Applies the same pixel selection to every X axis and every Y axis, so axes with
        /// different scales zoom to the same screen region.
        /// </summary>
        public void ZoomSelectionAllAxes(SelectionRectangle selectionRectangle)
        {
            if (selectionRectangle.Bounds.IntersectsWith(_mainGraph.GraphRectangle))
            {
                bool changedX;
                AxisScaling[] scalingX = ZoomAxes(selectionRectangle.Bounds.Left, selectionRectangle.Bounds.Right, _mainGraph.AxesX, ExactScalingX, out changedX);
                bool changedY;
                AxisScaling[] scalingY = ZoomAxes(selectionRectangle.Bounds.Bottom, selectionRectangle.Bounds.Top, _mainGraph.AxesY, ExactScalingY, out changedY);
                // Zooms only when at least one X axis and at least one Y axis produced a
                // calculated scaling. Otherwise nothing changes and there is no beep.
                if (changedX && changedY)
                {
                    ZoomCommand command = StartZoomAllAxes("Zoom");
                    AxisDefinition[] axes = _mainGraph.AxesX;
                    for (int i = 0; i < axes.Length; i++)
                    {
                        // Axes skipped by ZoomAxes have a null slot here, and those axes keep
                        // their current scaling.
                        if (scalingX[i] != null)
                        {
                            double lowestError = FixZoomScaling(scalingX[i]);
                            axes[i].Zoom(scalingX[i], lowestError);
                        }
                    }
                    axes = _mainGraph.AxesY;
                    for (int i = 0; i < axes.Length; i++)
                    {
                        if (scalingY[i] != null)
                        {
                            double lowestError = FixZoomScaling(scalingY[i]);
                            axes[i].Zoom(scalingY[i], lowestError);
                        }
                    }
                    CompleteZoom(command);
                    ShowZoomControl(true);
                }
            }
        }

        /// <summary>
        /// Returns null when either active axis is missing. In that case nothing is recorded, and
        /// CompleteZoom must not be given the result.
        /// </summary>
        public ZoomCommand StartZoom([Localizable(false)] string propertyName)
        {
            if (_mainGraph.ActiveXAxis != null && _mainGraph.ActiveYAxis != null)
            {
                // The undo text comes from GraphStringPool using propertyName as the key, for
                // example Zoom, ZoomIn or Pan.
                ZoomCommand command = new ZoomCommand(_mainGraph.ActiveXAxis, _mainGraph.ActiveYAxis, GraphAction.Zoom, GraphStringPool.Instance.GetUndoString(propertyName));
                command.StoreMementoPrevious();
                return command;
            }
            return null;
        }

        public ZoomCommand StartZoom(AxisDefinition axis, [Localizable(false)] string propertyName)
        {
            ZoomCommand command = new ZoomCommand(axis, GraphAction.Zoom, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious();
            return command;
        }

        /// <summary>
        /// Collects every axis into one command, so a single undo restores all of them together.
        /// </summary>
        public ZoomCommand StartZoomAllAxes([Localizable(false)] string propertyName)
        {
            // Uses a fixed six-slot layout: X axes fill from slot 0 and Y axes from slot 2. For
            // example, two X and three Y axes fill slots 0–1 and 2–4, leaving slot 5 null.
            AxisDefinition[] axes = new AxisDefinition[6];
            for (int i = 0; i < _mainGraph.AxesX.Length; i++)
            {
                axes[i] = _mainGraph.AxesX[i];
            }
            for (int i = 0; i < _mainGraph.AxesY.Length; i++)
            {
                axes[i + 2] = _mainGraph.AxesY[i];
            }

            ZoomCommand command = new ZoomCommand(axes, GraphAction.Zoom, GraphStringPool.Instance.GetUndoString(propertyName));
            command.StoreMementoPrevious();
            return command;
        }

        /// <summary>
        /// Finishes a command started by one of the StartZoom methods once the axes have been
        /// changed. It records the new state and passes the command to the graph through
        /// OnActionOccurred.
        /// </summary>
        public void CompleteZoom(ZoomCommand command, bool isRescale = false)
        {
            if (isRescale)
            {
                LastZoom = null; // don't support undoing of rescales
            }
            else
            {
                LastZoom = command;
            }

            // Runs after LastZoom is set, so the command has both its states recorded before any
            // listener receives it.
            command.StoreMementoNew();
            _mainGraph.OnActionOccurred(new GraphCommandEventArgs(command));
        }
        #endregion

        #region IDisposable

        /// <summary>
        /// Both delayed-update notifications are forwarded only when a zoom control exists, and are
        /// ignored otherwise.
        /// </summary>
        public void OnDelayedUpdate()
        {
            if (_zoomControl != null)
            {
                _zoomControl.OnDelayedUpdate();
            }
        }

        public void OnDelayedUpdateStateChanged()
        {
            if (_zoomControl != null)
            {
                _zoomControl.OnDelayedUpdateStateChanged();
            }
        }

        /// <summary>
        /// Standard dispose pattern. A second call does nothing because of _alreadyDisposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Events are unhooked through the ZoomControl lookup before the control is disposed. The
        /// control is neither removed from the parent nor set to null here.
        /// </summary>
        protected void Dispose(bool isDisposing)
        {
            if (!_alreadyDisposed)
            {
                if (isDisposing)
                {
                    DisconnectEvents();
                    if (_zoomControl != null)
                    {
                        _zoomControl.Dispose();
                    }
                }
                _alreadyDisposed = true;
            }
        }

        #endregion

        #region Implementation of ICmdConsumer
        // Code behind support

        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            // Checks the docking item whose corner matches _dockedAt and enables the undo item
            // only while LastZoom holds a command. It returns true to claim those five items and
            // false for any other item.
            bool claim = false;

            switch (mi.MenuCmd)
            {
                case "GraphZoomDockBottomLeft":
                    mi.Enabled = true;
                    mi.Checked = (_dockedAt == ZoomControlDockStyle.BottomLeft);
                    claim = true;
                    break;
                case "GraphZoomDockBottomRight":
                    mi.Enabled = true;
                    mi.Checked = (_dockedAt == ZoomControlDockStyle.BottomRight);
                    claim = true;
                    break;
                case "GraphZoomDockTopLeft":
                    mi.Enabled = true;
                    mi.Checked = (_dockedAt == ZoomControlDockStyle.TopLeft);
                    claim = true;
                    break;
                case "GraphZoomDockTopRight":
                    mi.Enabled = true;
                    mi.Checked = (_dockedAt == ZoomControlDockStyle.TopRight);
                    claim = true;
                    break;
                case "GraphZoomUndo":
                    mi.Enabled = LastZoom != null;
                    claim = true;
                    break;
            }
            return claim;
        }

        /// <summary>
        /// String commands are never handled here. Only menu-item commands in the overload below
        /// act.
        /// </summary>
        public bool HandleCmd(string command, string options)
        {
            return false;
        }

        /// <summary>
        /// Sets the docking corner or performs the one-step undo, then repositions an existing zoom
        /// control after any claimed command.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            bool claim = false;

            string menuName = mi.MenuCmd;
            switch (menuName)
            {
                case "GraphZoomDockBottomLeft":
                    _dockedAt = ZoomControlDockStyle.BottomLeft;
                    claim = true;
                    break;
                case "GraphZoomDockBottomRight":
                    _dockedAt = ZoomControlDockStyle.BottomRight;
                    claim = true;
                    break;
                case "GraphZoomDockTopLeft":
                    _dockedAt = ZoomControlDockStyle.TopLeft;
                    claim = true;
                    break;
                case "GraphZoomDockTopRight":
                    _dockedAt = ZoomControlDockStyle.TopRight;
                    claim = true;
                    break;
                case "GraphZoomUndo":
                    // Undo with nothing recorded is still claimed, so the menu item is consumed
                    // without effect.
                    if (LastZoom != null)
                    {
                        ZoomCommand undoZoom = LastZoom;
                        LastZoom = null; // can not undo more than once
                        undoZoom.Undo();
                    }
                    claim = true;
                    break;
            }

            if (claim && _zoomControl != null)
            {
                // Reposition the zoom control in case the docking mode has changed
                PositionZoomControl(_zoomControl);
            }

            return claim;
        }

        public bool SelectedItemChanged(MenuItemWrapper mi)
        {
            return false;
        }


        public bool ValueEdited(MenuItemWrapper mi)
        {
            return false;
        }

        public bool BeforeDropDown(MenuItemWrapper mi)
        {
            return false;
        }

        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            return false; // no preview necessary here
        }

        public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            return null; // no preview necessary here
        }

        /// <summary>
        /// Only the four docking commands are reported as supported. GraphZoomUndo is still updated
        /// by TweakMenuItem and run by HandleCmd.
        /// </summary>
        public bool IsCommandSupported(string command)
        {
            bool isSupported = false;

            switch (command)
            {
                case "GraphZoomDockBottomLeft":
                case "GraphZoomDockBottomRight":
                case "GraphZoomDockTopLeft":
                case "GraphZoomDockTopRight":
                    isSupported = true;
                    break;
            }

            return isSupported;
        }

        public bool IsCommandPreviewable(string command)
        {
            return false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Refreshes the rectangle through the ZoomControl lookup, so this does nothing when no
        /// control is parented.
        /// </summary>
        public void OnScrollRangeChanged()
        {
            UpdateZoomRectangleIfVisible();
        }

        /// <summary>
        /// Skipped while a pan is being applied. AddMoveToZoomCommand calls this again once _inZoom
        /// is cleared, so the rectangle is redrawn once per move.
        /// </summary>
        public void ShowZoomRectangle()
        {
            if (_zoomControl != null && !_inZoom)
            {
                _zoomControl.ShowZoomRectangle();
            }
        }

        #endregion

        #region Internal Methods

        // critical for zoom to actually worked
        internal static double FixZoomScaling(AxisScaling scaling)
        {
            // Acts only on a manual, linear scaling and returns 0 in every other case. When the
            // calculated minimum differs from the manual minimum, Offset takes the difference and
            // a label offset is derived from it. Example: calculated min 0, manual min 3, tick
            // interval 5 gives Offset 3 and FixLabelOffset(0 − 3 + 5 = 2, 5). Any negative result
            // is clamped to 0.
            double lowestError = 0;

            if (scaling.IsManualScale)
            {
                if (!scaling.LogScale)
                {
                    if (Math.Abs(scaling.CalculatedScaling.Min - scaling.ManualRange.Min) > 1e-35)
                    {
                        scaling.Offset = (scaling.ManualRange.Min - scaling.CalculatedScaling.Min);
                        lowestError = AxisDefinition.FixLabelOffset(scaling.CalculatedScaling.Min - scaling.ManualRange.Min + scaling.CalculatedScaling.TickInterval, scaling.CalculatedScaling.TickInterval);
                        if (lowestError < 0)
                        {
                            lowestError = 0; // avoid problem showing gridlines behind axis for start values between 0 and an integer multiple of tick interval plus a small amount
                        }
                    }

                    // The pattern match means the range is forced only when the calculated scaling
                    // is the concrete CalculatedScaling type. The tick count and tick interval are
                    // kept, and only the full range becomes the manual range.
                    if (scaling.CalculatedScaling is CalculatedScaling calculatedScaling)
                    {
                        calculatedScaling.
                        SetFullScale(scaling.ManualRange, false, scaling.CalculatedScaling.NumberOfTickIntervals, scaling.CalculatedScaling.TickInterval);
                    }
                }
            }
            return lowestError;
        }

        /// <summary>
        /// Marks the scaling manual with the requested range first, so that the overload above
        /// takes its manual branch.
        /// </summary>
        internal static double FixZoomScaling(AxisScaling scaling, DoubleRange range)
        {
            scaling.IsManualScale = true;
            scaling.ManualRange = range;
            return FixZoomScaling(scaling);
        }

        /// <summary>
        /// Does nothing unless a zoom control is parented. Otherwise it runs a full rescale without
        /// an undo entry, which removes the control and clears both stacks, provided ZoomingAllowed
        /// holds.
        /// </summary>
        internal void StopZooming()
        {
            if (IsZooming)
            {
                FullScaleAll(ZoomUndoRequired.No);
            }
        }

        /// <summary>
        /// The first call builds the control. Later calls switch its mode and redraw its rectangle.
        /// </summary>
        internal void ShowZoomControl(bool allAxes)
        {
            if (_zoomControl == null)
            {
                // Starts hidden and becomes visible only after positioning and BringToFront, so it
                // first appears in its docked corner.
                _zoomControl = new ZoomControl(_mainGraph.ParentControl, allAxes) { Visible = false };
                _parentControl.Controls.Add(_zoomControl);
                _zoomControl.IsOpen = false;
                _zoomControl.DockedAt = _dockedAt;
                _zoomControl.DelayedUpdateEnabled = DelayedUpdateEnabled;
                ConnectEvents(_zoomControl);
                PositionZoomControl(_zoomControl);
                _zoomControl.BringToFront();
                _zoomControl.Visible = true;
            }
            else
            {
                bool axisHasChanged = false;
                if (!allAxes)
                {
                    // Compares the axes the control started with against the active axes of
                    // _mainGraph.ParentControl. The comparison is made only in selected-axes mode.
                    axisHasChanged = (_zoomControl.OriginalActiveXAxis != _mainGraph.ParentControl.ActiveXAxis ||
                        _zoomControl.OriginalActiveYAxis != _mainGraph.ParentControl.ActiveYAxis);
                }
                // The mode is set before UpdateSelectedAxes, so the control updates under the new
                // mode.
                _zoomControl.AllAxes = allAxes;
                if (!allAxes)
                {
                    if (axisHasChanged)
                    {
                        _zoomControl.UpdateSelectedAxes();

                        // axis has changed in the meantime: purge zoom out and zoom in lists, 
                        // since it does not make sense to return to a state defined by the old axis
                        _zoomInStack.Clear();
                        _zoomOutStack.Clear();
                    }
                }
                _zoomControl.ShowZoomRectangle();
            }
        }

        // Added because UpdateSelectedAxes refreshes zoom rect but does not reset anything on its own.
        internal void UpdateSelectedAxes()
        {
            // Acts only in selected-axes mode. It clears both stacks every time, whereas
            // ShowZoomControl clears them only when the axis pair actually changed.
            if (_zoomControl != null)
            {
                if (!_zoomControl.AllAxes)
                {
                    _zoomControl.UpdateSelectedAxes();

                    _zoomInStack.Clear();
                    _zoomOutStack.Clear();

                    _zoomControl.ShowZoomRectangle();
                }
            }
        }

        /// <summary>
        /// The mode is switched to selected axes first, because UpdateSelectedAxes ignores a
        /// control that is still in all-axes mode.
        /// </summary>
        internal void SwitchZoomToSelectedAxes()
        {
            if (_zoomControl != null)
            {
                _zoomControl.AllAxes = false;
                UpdateSelectedAxes();
            }
        }

        internal void ShowZoomControl(bool allAxes, bool isOpen)
        {
            ShowZoomControl(allAxes);
        }

        /// <summary>
        /// Every handler added here is removed in DisconnectEvents. Move and size events drive live
        /// panning and rescaling, enter and leave report focus to the graph, and OpenStateChanged
        /// has no effect.
        /// </summary>
        internal void ConnectEvents(ZoomControl zoomControlToConnect)
        {
            zoomControlToConnect.ZoomRectangleMoved += ZoomControlZoomRectangleMoved;
            zoomControlToConnect.ZoomRectangleMoving += ZoomControlZoomRectangleMoving;
            zoomControlToConnect.ZoomRectangleSized += ZoomControlZoomRectangleSized;
            zoomControlToConnect.ZoomRectangleSizing += ZoomControlZoomRectangleSizing;
            zoomControlToConnect.ZoomRectangleForceUpdate += ZoomControlZoomRectangleForceUpdate;
            zoomControlToConnect.OpenStateChanged += ZoomControlOpenStateChanged;
            zoomControlToConnect.Control.Enter += ZoomControlEnter;
            zoomControlToConnect.Control.Leave += ZoomControlLeave;
            zoomControlToConnect.PositionChanged += ZoomControlPositionChanged;
        }

        /// <summary>
        /// Finds the control through the parent's children, so it must run while the control is
        /// still parented. RemoveZoomControl calls it before removing the control for that reason.
        /// </summary>
        internal void DisconnectEvents()
        {
            ZoomControl control = ZoomControl;
            if (control != null)
            {
                control.ZoomRectangleMoved -= ZoomControlZoomRectangleMoved;
                control.ZoomRectangleMoving -= ZoomControlZoomRectangleMoving;
                control.ZoomRectangleSized -= ZoomControlZoomRectangleSized;
                control.ZoomRectangleSizing -= ZoomControlZoomRectangleSizing;
                control.ZoomRectangleForceUpdate -= ZoomControlZoomRectangleForceUpdate;
                control.OpenStateChanged -= ZoomControlOpenStateChanged;
                if (control.Control != null)
                {
                    control.Control.Enter -= ZoomControlEnter;
                    control.Control.Leave -= ZoomControlLeave;
                }
                control.PositionChanged -= ZoomControlPositionChanged;
            }
        }

        /// <summary>
        /// The order matters: unhook while still parented, remove, dispose, clear the field, then
        /// tell the graph focus changed. The next ShowZoomControl creates a new control with the
        /// current corner.
        /// </summary>
        internal void RemoveZoomControl()
        {
            if (_zoomControl != null)
            {
                DisconnectEvents();
                _parentControl.Controls.Remove(_zoomControl);
                _zoomControl.Dispose();
                _zoomControl = null;
                _mainGraph.OnZoomControlFocusChanged();
            }
        }

        /// <summary>
        /// Unlike ShowZoomRectangle, this refresh ignores _inZoom.
        /// </summary>
        internal void UpdateZoomRectangleIfVisible()
        {
            ZoomControl zoomControl = ZoomControl;
            if (zoomControl != null)
            {
                zoomControl.ShowZoomRectangle();
            }
        }

        internal void UpdateZoomGraphIfVisible()
        {
            ZoomControl zoomControl = ZoomControl;
            if (zoomControl != null)
            {
                zoomControl.UpdateGraph();
            }
        }

        /// <summary>
        /// Example: ZoomIn, ZoomIn, ZoomOut undoes the second zoom-in, and a further ZoomOut undoes
        /// the first. A third ZoomOut finds the stack empty and computes a new wider range.
        /// </summary>
        internal void ZoomOut()
        {
            if (ZoomingAllowedSelectedAxes)
            {
                if (_zoomInStack.Count > 0)
                {
                    ZoomCommand command = _zoomInStack.Pop();
                    command.Undo();
                }
                else
                {
                    // Both active axes are non-null here because ZoomingAllowedSelectedAxes
                    // checked them.
                    AxisScaling xScaling = _mainGraph.ActiveXAxis.CalculateZoomOutRange();
                    AxisScaling yScaling = _mainGraph.ActiveYAxis.CalculateZoomOutRange();

                    if (xScaling != null && xScaling.ScaleCalculated && yScaling != null && yScaling.ScaleCalculated)
                    {
                        IGraphLock locker = null;
                        try
                        {
                            // Results are locked with redraw suspended while both axes change. If
                            // the lock is refused, nothing changes, and UnlockResults in finally
                            // still receives null.
                            locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                            if (locker != null)
                            {
                                ZoomCommand command = StartZoom("ZoomOut");

                                _mainGraph.ActiveXAxis.Zoom(xScaling);
                                _mainGraph.ActiveYAxis.Zoom(yScaling);
                                ShowZoomControl(false);
                                CompleteZoom(command);
                                UpdateZoomRectangleIfVisible();

                                // Pushed so that a following ZoomIn undoes this step instead of
                                // zooming in afresh.
                                _zoomOutStack.Push(command);
                            }
                        }
                        finally
                        {
                            _mainGraph.UnlockResults(locker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zooms out a single axis and does not open the zoom control. It shares the two stacks
        /// with the pair version, so a pending two-axis zoom-in is undone instead of zooming this
        /// axis.
        /// </summary>
        internal void ZoomOut(AxisDefinition axis)
        {
            if (ZoomingAllowedSelectedAxes)
            {
                if (_zoomInStack.Count > 0)
                {
                    ZoomCommand command = _zoomInStack.Pop();
                    command.Undo();
                }
                else
                {
                    AxisScaling scaling = axis.CalculateZoomOutRange();

                    if (scaling != null && scaling.ScaleCalculated)
                    {
                        IGraphLock locker = null;
                        try
                        {
                            locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                            if (locker != null)
                            {
                                ZoomCommand command = StartZoom(axis, "ZoomOut");
                                axis.Zoom(scaling);
                                CompleteZoom(command);
                                UpdateZoomRectangleIfVisible();

                                _zoomOutStack.Push(command);
                            }
                        }
                        finally
                        {
                            _mainGraph.UnlockResults(locker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ZoomOut: it undoes the top zoom-out if there is one, or else zooms both active
        /// axes in and pushes the command onto _zoomInStack. ShowZoomControl refreshes the
        /// rectangle when a control already exists.
        /// </summary>
        internal void ZoomIn()
        {
            if (ZoomingAllowedSelectedAxes)
            {
                if (_zoomOutStack.Count > 0)
                {
                    ZoomCommand command = _zoomOutStack.Pop();
                    command.Undo();
                }
                else
                {
                    AxisScaling xScaling = _mainGraph.ActiveXAxis.CalculateZoomInRange();
                    AxisScaling yScaling = _mainGraph.ActiveYAxis.CalculateZoomInRange();

                    if (xScaling != null && xScaling.ScaleCalculated && yScaling != null && yScaling.ScaleCalculated)
                    {
                        IGraphLock locker = null;
                        try
                        {
                            locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                            if (locker != null)
                            {
                                ZoomCommand command = StartZoom("ZoomIn");

                                _mainGraph.ActiveXAxis.Zoom(xScaling);
                                _mainGraph.ActiveYAxis.Zoom(yScaling);
                                ShowZoomControl(false);
                                CompleteZoom(command);

                                _zoomInStack.Push(command);
                            }
                        }
                        finally
                        {
                            _mainGraph.UnlockResults(locker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-axis version of ZoomIn. It refreshes the rectangle directly because it does not
        /// call ShowZoomControl.
        /// </summary>
        internal void ZoomIn(AxisDefinition axis)
        {
            if (ZoomingAllowedSelectedAxes)
            {
                if (_zoomOutStack.Count > 0)
                {
                    ZoomCommand command = _zoomOutStack.Pop();
                    command.Undo();
                }
                else
                {
                    AxisScaling scaling = axis.CalculateZoomInRange();

                    if (scaling != null && scaling.ScaleCalculated)
                    {
                        IGraphLock locker = null;
                        try
                        {
                            locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                            if (locker != null)
                            {
                                ZoomCommand command = StartZoom(axis, "ZoomIn");
                                axis.Zoom(scaling);
                                CompleteZoom(command);
                                UpdateZoomRectangleIfVisible();

                                _zoomInStack.Push(command);
                            }
                        }
                        finally
                        {
                            _mainGraph.UnlockResults(locker);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gated by ZoomingAllowed, whereas ForceFullScaleAll runs regardless of UI state or
        /// command permission.
        /// </summary>
        internal void FullScaleAll(ZoomUndoRequired undoRequired)
        {
            if (ZoomingAllowed)
            {
                ForceFullScaleAll(undoRequired);
            }
        }

        internal void ForceFullScaleAll()
        {
            ForceFullScaleAll(ZoomUndoRequired.No);
        }

        /// <summary>
        /// Full rescale the axis ONLY (not the orthogonal axis)
        /// </summary>
        internal void FullScaleAxis()
        {
            // Acts only when the first selected graph object is an AxisDefinition. The command
            // covers the active pair and is completed as a rescale, so LastZoom is cleared and the
            // menu cannot undo this step.
            if (ZoomingAllowedSelectedAxes)
            {
                IGraphLock locker = null;
                try
                {
                    locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                    if (locker != null)
                    {
                        IGraphSelectionCollection selection = _mainGraph.SelectionInternal;
                        if (selection != null && selection.Count > 0)
                        {
                            AxisDefinition axis = selection[0] as AxisDefinition;
                            if (axis != null)
                            {
                                ZoomCommand command = StartZoom("FullRescaleAxis");

                                _mainGraph.SetAxisFullScale(axis);

                                CompleteZoom(command, true);
                            }
                        }
                    }
                }
                finally
                {
                    _mainGraph.UnlockResults(locker);
                }
            }      
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the rectangle's value extent on the given axis back to pixel positions. Those
        /// pixels can then be read on other axes that use different scales.
        /// </summary>
        static void GetZoomRectanglePositionX(IHighlightRectangle zoomRectangle, AxisDefinition xAxis, out float minXDisplay, out float maxXDisplay)
        {
            minXDisplay = xAxis.DisplayValueToDisplayPosition(zoomRectangle.GetXMin(AxisValueType.ActualValue));
            maxXDisplay = xAxis.DisplayValueToDisplayPosition(zoomRectangle.GetXMax(AxisValueType.ActualValue));
        }

        static void GetZoomRectanglePositionY(IHighlightRectangle zoomRectangle, AxisDefinition yAxis, out float minYDisplay, out float maxYDisplay)
        {
            minYDisplay = yAxis.DisplayValueToDisplayPosition(zoomRectangle.GetYMin(AxisValueType.ActualValue));
            maxYDisplay = yAxis.DisplayValueToDisplayPosition(zoomRectangle.GetYMax(AxisValueType.ActualValue));
        }


        /// <summary>
        /// Each slot holds the zoom scaling for the matching axis, or null when that axis has no
        /// calculated scale. The out flag is true when at least one axis produced a calculated
        /// scaling. A slot can also hold a scaling whose ScaleCalculated is false.
        /// </summary>
        private AxisScaling[] ZoomAxes(float selectionMin, float selectionMax, AxisDefinition[] axes, bool exactScaling, out bool anyAxesAvailable)
        {
            AxisScaling[] scaling = new AxisScaling[axes.Length];
            anyAxesAvailable = false;
            for (int i = 0; i < axes.Length; i++)
            {
                AxisDefinition axis = axes[i];
                if (axis.ScaleCalculated)
                {
                    DoubleRange range = new DoubleRange(
                        axis.DisplayPositionToDisplayValue(selectionMin, AxisValueType.ActualValue),
                        axis.DisplayPositionToDisplayValue(selectionMax, AxisValueType.ActualValue));
                    range.Order();
                    scaling[i] = axis.CalculateZoomRange(range, exactScaling);
                    if (scaling[i] != null && scaling[i].ScaleCalculated)
                    {
                        anyAxesAvailable = true;
                    }
                }
                else
                {
                    scaling[i] = null;
                }
            }
            return scaling;
        }

        /// <summary>
        /// Puts the control flush in the chosen corner of the graph's parent-control bounds and
        /// anchors it to those edges so it follows resizing. Example: bounds at (10,20), size
        /// 400×300, control 100×80, BottomRight gives (310,240). It does nothing when the graph has
        /// no parent control.
        /// </summary>
        private void PositionZoomControl(ZoomControl zoomControlToPositon)
        {
            if (_mainGraph.ParentControl != null)
            {
                zoomControlToPositon.DockedAt = _dockedAt;

                Rectangle bounds = new Rectangle(_mainGraph.ParentControl.Location, _mainGraph.ParentControl.Size);

                switch (_dockedAt)
                {
                    case ZoomControlDockStyle.BottomRight:
                        zoomControlToPositon.Location = new Point(bounds.Right - zoomControlToPositon.Size.Width, bounds.Bottom - zoomControlToPositon.Size.Height);
                        zoomControlToPositon.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                        break;
                    case ZoomControlDockStyle.BottomLeft:
                        zoomControlToPositon.Location = new Point(bounds.Left, bounds.Bottom - zoomControlToPositon.Size.Height);
                        zoomControlToPositon.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
                        break;
                    case ZoomControlDockStyle.TopRight:
                        zoomControlToPositon.Location = new Point(bounds.Right - zoomControlToPositon.Size.Width, bounds.Top);
                        zoomControlToPositon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                        break;
                    case ZoomControlDockStyle.TopLeft:
                        zoomControlToPositon.Location = new Point(bounds.Left, bounds.Top);
                        zoomControlToPositon.Anchor = AnchorStyles.Top | AnchorStyles.Left;
                        break;
                }
            }
        }
        private void ZoomControlPositionChanged(object sender, EventArgs e)
        {
            _mainGraph.OnZoomControlRepositioned();
        }

        private void ZoomControlLeave(object sender, EventArgs e)
        {
            _mainGraph.OnZoomControlFocusChanged();
        }

        private void ZoomControlEnter(object sender, EventArgs e)
        {
            _mainGraph.OnZoomControlFocusChanged();
        }

        /// <summary>
        /// Each intermediate move is applied at once, so the axes pan live during the drag.
        /// </summary>
        private void ZoomControlZoomRectangleMoving(object sender, HighlightRectangleEventArgs e)
        {
            IHighlightRectangle zoomRectangle = e.HighlightRectangle;
            if (zoomRectangle != null)
            {
                AddMoveToZoomCommand(zoomRectangle);
            }
        }

        /// <summary>
        /// Applies the final position, then completes the one command opened during this drag. The
        /// field is cleared so the next drag starts a new command.
        /// </summary>
        private void ZoomControlZoomRectangleMoved(object sender, HighlightRectangleEventArgs e)
        {
            IHighlightRectangle zoomRectangle = e.HighlightRectangle;
            if (zoomRectangle != null)
            {
                AddMoveToZoomCommand(zoomRectangle);
                CompleteZoom(_zoomCommand);
                _zoomCommand = null;
            }
        }

        private void ZoomControlZoomRectangleSizing(object sender, HighlightRectangleEventArgs e)
        {
            IHighlightRectangle zoomRectangle = e.HighlightRectangle;
            if (zoomRectangle != null)
            {
                AddSizeToZoomCommand(zoomRectangle, e.SizedInX, e.SizedInY);
            }
        }

        /// <summary>
        /// The null check guards against completing a command that no longer exists. After
        /// CompleteZoom the field is reset so a later resize opens its own command.
        /// </summary>
        private void ZoomControlZoomRectangleSized(object sender, HighlightRectangleEventArgs e)
        {
            IHighlightRectangle zoomRectangle = e.HighlightRectangle;
            if (zoomRectangle != null)
            {
                AddSizeToZoomCommand(zoomRectangle, e.SizedInX, e.SizedInY);
                if (_zoomCommand != null)
                {
                    CompleteZoom(_zoomCommand);
                    _zoomCommand = null;
                }
            }
        }

        /// <summary>
        /// Re-zooms the rectangle's own X and Y axes, looked up by index, to the rectangle's
        /// current extent.
        /// </summary>
        private void ZoomControlZoomRectangleForceUpdate(object sender, HighlightRectangleEventArgs e)
        {
            IHighlightRectangle zoomRectangle = e.HighlightRectangle;
            if (zoomRectangle != null)
            {
                AxisDefinition xAxis = _mainGraph.AxesX[zoomRectangle.XAxis.Index];
                AxisDefinition yAxis = _mainGraph.AxesY[zoomRectangle.YAxis.Index];

                ZoomAxis(xAxis, zoomRectangle.GetXMin(AxisValueType.ActualValue), zoomRectangle.GetXMax(AxisValueType.ActualValue), ExactScalingX);
                ZoomAxis(yAxis, zoomRectangle.GetYMin(AxisValueType.ActualValue), zoomRectangle.GetYMax(AxisValueType.ActualValue), ExactScalingY);

                // If either axis has lost its calculated scale, zooming ends: a full rescale runs
                // without undo, and the control is removed when ZoomingAllowed holds.
                if (!xAxis.ScaleCalculated || !yAxis.ScaleCalculated)
                {
                    StopZooming();
                }
            }
        }

        private void ZoomControlOpenStateChanged(object sender, EventArgs e)
        {
            // not used
            ZoomControl zoomControlIn = ZoomControl;
            if (zoomControlIn != null)
            {
            }
        }

        /// <summary>
        /// Panning. The whole drag shares one all-axes command labelled Pan, so one undo restores
        /// every axis the pan touched.
        /// </summary>
        private void AddMoveToZoomCommand(IHighlightRectangle zoomRectangle)
        {
            // If no command has been created yet, start one for this pan
            if (_zoomCommand == null)
            {
                _zoomCommand = StartZoomAllAxes("Pan");
            }

            AxisDefinition xAxis = _mainGraph.AxesX[zoomRectangle.XAxis.Index];
            AxisDefinition yAxis = _mainGraph.AxesY[zoomRectangle.YAxis.Index];

            try
            {
                // Redraw is suspended and _inZoom set during the offsets. The finally block
                // restores both even if an offset throws.
                _mainGraph.SuspendRedraw();
                _inZoom = true;

                // In selected-axes mode, only the rectangle's own axes receive its ScaledValue
                // extent through OffsetManualRange.
                if (!ZoomControl.AllAxes)
                {
                    _mainGraph.OffsetManualRange(xAxis, new DoubleRange(zoomRectangle.GetXMin(AxisValueType.ScaledValue), zoomRectangle.GetXMax(AxisValueType.ScaledValue)));
                    _mainGraph.OffsetManualRange(yAxis, new DoubleRange(zoomRectangle.GetYMin(AxisValueType.ScaledValue), zoomRectangle.GetYMax(AxisValueType.ScaledValue)));
                }
                else
                {
                    // In all-axes mode, the rectangle is turned into pixel positions on its own
                    // axes. Those pixels are then read back on every calculated X and Y axis, so
                    // all axes pan by the same screen distance.
                    float xDMin, xDMax;
                    GetZoomRectanglePositionX(zoomRectangle, xAxis, out xDMin, out xDMax);

                    foreach (IAxis ixAxis in _mainGraph.XAxes)
                    {
                        AxisDefinition xA = ixAxis as AxisDefinition;
                        if (xA != null)
                        {
                            if (xA.ScaleCalculated)
                            {
                                double vxMin = xA.DisplayPositionToDisplayValue(xDMin, AxisValueType.ScaledValue);
                                double vxMax = xA.DisplayPositionToDisplayValue(xDMax, AxisValueType.ScaledValue);
                                _mainGraph.OffsetManualRange(xA, new DoubleRange(vxMin, vxMax));
                            }
                        }
                    }
                    float yDMin, yDMax;
                    GetZoomRectanglePositionY(zoomRectangle, yAxis, out yDMin, out yDMax);

                    foreach (IAxis iyAxis in _mainGraph.YAxes)
                    {
                        AxisDefinition yA = iyAxis as AxisDefinition;
                        if (yA != null)
                        {
                            if (yA.ScaleCalculated)
                            {
                                double vyMin = yA.DisplayPositionToDisplayValue(yDMin, AxisValueType.ScaledValue);
                                double vyMax = yA.DisplayPositionToDisplayValue(yDMax, AxisValueType.ScaledValue);
                                _mainGraph.OffsetManualRange(yA, new DoubleRange(vyMin, vyMax));
                            }
                        }
                    }
                }
            }
            finally
            {
                _inZoom = false;
                _mainGraph.ResumeRedraw();
            }

            ShowZoomRectangle();
        }

        /// <summary>
        /// Resizing. Unlike panning, it re-zooms through ZoomAxis, runs without suspending redraw,
        /// and touches only the direction or directions that were actually sized.
        /// </summary>
        private void AddSizeToZoomCommand(IHighlightRectangle zoomRectangle, bool sizedInX, bool sizedInY)
        {
            // If no command has been created yet, start one for this resize
            if (_zoomCommand == null)
            {
                _zoomCommand = StartZoomAllAxes("Pan");
            }

            AxisDefinition xAxis = _mainGraph.AxesX[zoomRectangle.XAxis.Index];
            AxisDefinition yAxis = _mainGraph.AxesY[zoomRectangle.YAxis.Index];

            // Selected-axes mode zooms only the rectangle's own axes to its ActualValue extent.
            if (!ZoomControl.AllAxes)
            {
                if (sizedInX)
                {
                    ZoomAxis(xAxis, zoomRectangle.GetXMin(AxisValueType.ActualValue), zoomRectangle.GetXMax(AxisValueType.ActualValue), ExactScalingX);
                }
                if (sizedInY)
                {
                    ZoomAxis(yAxis, zoomRectangle.GetYMin(AxisValueType.ActualValue), zoomRectangle.GetYMax(AxisValueType.ActualValue), ExactScalingY);
                }
            }
            else
            {
                // All-axes mode applies the rectangle's pixel span to every calculated axis in
                // each sized direction.
                float xDMin, xDMax;
                GetZoomRectanglePositionX(zoomRectangle, xAxis, out xDMin, out xDMax);

                foreach (IAxis ixAxis in _mainGraph.XAxes)
                {
                    AxisDefinition xA = ixAxis as AxisDefinition;
                    if (xA != null)
                    {
                        if (xA.ScaleCalculated && sizedInX)
                        {
                            double vxMin = xA.DisplayPositionToDisplayValue(xDMin, AxisValueType.ActualValue);
                            double vxMax = xA.DisplayPositionToDisplayValue(xDMax, AxisValueType.ActualValue);
                            ZoomAxis(xA, vxMin, vxMax, ExactScalingX);
                        }
                    }
                }
                float yDMin, yDMax;
                GetZoomRectanglePositionY(zoomRectangle, yAxis, out yDMin, out yDMax);

                foreach (IAxis iyAxis in _mainGraph.YAxes)
                {
                    AxisDefinition yA = iyAxis as AxisDefinition;
                    if (yA != null)
                    {
                        if (yA.ScaleCalculated && sizedInY)
                        {
                            double vyMin = yA.DisplayPositionToDisplayValue(yDMin, AxisValueType.ActualValue);
                            double vyMax = yA.DisplayPositionToDisplayValue(yDMax, AxisValueType.ActualValue);
                            ZoomAxis(yA, vyMin, vyMax, ExactScalingY);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing if the axis still has no calculated scale after CalculateScaleIfRequired.
        /// Otherwise the axis becomes manual-scaled at the snapped range.
        /// </summary>
        private void ZoomAxis(AxisDefinition axis, double newMin, double newMax, bool exactScaling)
        {
            axis.CalculateScaleIfRequired();
            if (axis.ScaleCalculated)
            {
                axis.Scaling.IsManualScale = true;

                // NOTE Common to all code paths is that we move the effective range edges to nice display  positions (pixel indices in the graph)
                double newMinPos = axis.DisplayValueToDisplayPosition(newMin);
                double newMaxPos = axis.DisplayValueToDisplayPosition(newMax);
                // Both ends snap to whole pixels. Example: positions 100.4 and 101.2 round to 100
                // and 101. Their distance of 1 is under 2, so they widen to 99 and 102 before
                // conversion back to values.
                newMinPos = (float)Math.Round(newMinPos, 0);
                newMaxPos = (float)Math.Round(newMaxPos, 0);

                // Zoom on the other hand can not deal with equal poss -> check that they differe 
                // (always by pretty much less than 2 pixels) and if not, subtract and/or add 1 to prevent zooms happening 
                // (especially when zooming in) to fail

                if (Math.Abs(newMaxPos - newMinPos) < 2)
                {
                    newMinPos = newMinPos - 1;
                    newMaxPos = newMaxPos + 1;
                }
                newMin = axis.DisplayPositionToDisplayValue((float)newMinPos, AxisValueType.ActualValue);
                newMax = axis.DisplayPositionToDisplayValue((float)newMaxPos, AxisValueType.ActualValue);

                DoubleRange range = new DoubleRange(newMin, newMax);

                // Exact scaling skips any further elaboration of the zoom settings
                if (exactScaling || axis.LogScale)
                {
                    AxisScaling newScaling = axis.CalculateZoomRange(range, true);
                    axis.Zoom(newScaling, 0);
                }
                else
                {                
                        ZoomAxisNice(axis, newMin, newMax);
                }
            }
        }

        /// <summary>
        /// Picks a scaling from which ends moved and by how many tick intervals. When both ends
        /// match the current calculated range within EqualishTo, the method changes nothing.
        /// </summary>
        private void ZoomAxisNice(AxisDefinition axis, double min, double max)
        {
            DoubleRange range = new DoubleRange(min, max);

            double tickInterval = axis.Scaling.CalculatedScaling.TickInterval;
            // Starts as width divided by tick interval. When the last tick lies above min, it
            // becomes the distance from min to that last tick instead.
            double numberOfTickIntervals = range.Range / tickInterval;

            // The argument is true unless the log label style is DisplayValue.
            double[] numericTickMarks = axis.Scaling.CalculatedScaling.GetTickValues(axis.TickMarkPresentation.LogLabelStyle != LogTickLabelStyle.DisplayValue);
            double numericTickMarksMax = axis.Scaling.CalculatedScaling.Max;

            if (numericTickMarks.Length > 0)
            {
                if (numericTickMarks[numericTickMarks.Length - 1] > min)
                {
                    numericTickMarksMax = numericTickMarks[numericTickMarks.Length - 1];
                    numberOfTickIntervals = (numericTickMarks[numericTickMarks.Length - 1] - min) / tickInterval;
                }
            }

            bool intersectsMin = !axis.Scaling.CalculatedScaling.Min.EqualishTo(min);
            bool intersectsMax = !axis.Scaling.CalculatedScaling.Max.EqualishTo(max);

            // If both ends moved, a fresh nice scaling is computed.
            if (intersectsMin && intersectsMax)
            {
                CalculateNewZoomScaling(axis, range);
            }
            else if (intersectsMin)
            {
                // When min drops below the current minimum, more than 10 intervals triggers a
                // fresh scaling. Otherwise the original tick interval is kept and the labels are
                // offset.
                if (min < axis.Scaling.CalculatedScaling.Min)
                {
                    // scaling obviously wrong
                    if (numberOfTickIntervals > 10)
                    {
                        CalculateNewZoomScaling(axis, range);
                    }
                    else
                    {
                        // Places the first label on the old tick grid. Example: ticks end at 100,
                        // interval 10, min 23 gives 7.7 intervals, floor 7, maxNice = 100 − 70 =
                        // 30, offset = 30 − 23 = 7, so labels start at 30.
                        int numIntervals = (int)Math.Floor(numberOfTickIntervals);
                        double maxNice = numericTickMarksMax - numIntervals * tickInterval;
                        double offset = maxNice - min;

                        AxisScaling scaling = axis.CalculateZoomRangeOriginalTickInterval(range, true);
                        axis.Zoom(scaling, offset);
                    }
                }
                else
                {
                    // When min moves inside the current range, fewer than 5 remaining intervals
                    // triggers a fresh scaling. Otherwise the offset is computed the same way as
                    // above.
                    if (numberOfTickIntervals < 5)
                    {
                        // scaling obviously is wrong
                        CalculateNewZoomScaling(axis, range);
                    }
                    else
                    {
                        int numIntervals = (int)Math.Floor(numberOfTickIntervals);
                        double maxNice = numericTickMarksMax - numIntervals * tickInterval;
                        double offset = maxNice - min;

                        AxisScaling scaling = axis.CalculateZoomRangeOriginalTickInterval(range, true);
                        axis.Zoom(scaling, offset);
                    }
                }
            }
            else if (intersectsMax)
            {
                // When only the max end moved, the tick interval is kept with the axis's existing
                // label offset. A fresh scaling is computed instead above 10 intervals when
                // growing, or below 5 when shrinking.
                if (max > axis.Scaling.CalculatedScaling.Max)
                {
                    // scaling obviously is wrong
                    if (numberOfTickIntervals > 10)
                    {
                        CalculateNewZoomScaling(axis, range);
                    }
                    else
                    {
                        AxisScaling scaling = axis.CalculateZoomRangeOriginalTickInterval(range, true);
                        axis.Zoom(scaling, axis.TickMarkCalculation.LabelOffset);
                    }
                }
                else
                {
                    if (numberOfTickIntervals < 5)
                    {
                        // scaling obviously is wrong
                        CalculateNewZoomScaling(axis, range);
                    }
                    else
                    {
                        AxisScaling scaling = axis.CalculateZoomRangeOriginalTickInterval(range, true);
                        axis.Zoom(scaling, axis.TickMarkCalculation.LabelOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Computes a non-exact nice scaling, then FixZoomScaling forces it to the requested range
        /// as a manual scale. The returned label offset goes to Zoom. Nothing changes if no scaling
        /// is calculated.
        /// </summary>
        private static void CalculateNewZoomScaling(AxisDefinition axis, DoubleRange range)
        {
            AxisScaling scaling = axis.CalculateZoomRange(range, false);

            if (scaling != null && scaling.ScaleCalculated)
            {
                double lowestError = FixZoomScaling(scaling, range);
                axis.Zoom(scaling, lowestError);
            }
        }

        /// <summary>
        /// Runs under the results lock. If the lock is refused, nothing happens and the zoom
        /// control stays.
        /// </summary>
        private void ForceFullScaleAll(ZoomUndoRequired undoRequired)
        {
            IGraphLock locker = null;
            try
            {
                locker = _mainGraph.LockResults(GraphSuspendRedraw.Yes);
                if (locker != null)
                {
                    ZoomCommand command = null;
                    // When undo is requested, an all-axes command records every axis. It is
                    // completed as a rescale, so the graph receives it but LastZoom is cleared.
                    if (undoRequired == ZoomUndoRequired.Yes)
                    {
                        command = StartZoomAllAxes("FullRescaleAll");
                    }

                    _mainGraph.SetAllAxesFullScale();

                    if (_mainGraph.ActiveXAxis != null)
                    {
                        _mainGraph.ActiveXAxis.Rescale();
                    }

                    if (undoRequired == ZoomUndoRequired.Yes)
                    {
                        CompleteZoom(command, true);
                    }

                    // After a full rescale, the control is removed and both stacks are cleared.
                    // Old zoom steps would no longer match the axes.
                    RemoveZoomControl();

                    _zoomOutStack.Clear();
                    _zoomInStack.Clear();
                }
            }
            finally
            {
                _mainGraph.UnlockResults(locker);
            }
        }

        #endregion
    }
}
