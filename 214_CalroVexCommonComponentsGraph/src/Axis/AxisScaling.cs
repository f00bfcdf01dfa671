/*
 * Holds one axis's scaling settings (scale-type flags, log base, auto or manual mode, manual
 * range, offset) and turns a range of values into a CalculatedScaling. Setters validate input,
 * record undo mementos through graph commands, then either clear and rescale through the owning
 * AxisDefinition or raise SettingsChanged and ManualRangeChanged unless DisableEvents is set.
 * CalculateScale picks a source range (manual range, a fixed normalized span, or the attained
 * values), widens it for stacked vertical axes, and applies full-scale or nice rounding. It then
 * stores the result, lets the axis update tick intervals, and raises ScalingChanged, in that
 * order. Zooming, stacking ranges, tick and sub-tick settings, and a versioned binary format all
 * work from the same fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
    // Storage class for axis scaling and descaling
    internal class AxisScaling : IAxisScaling, IVeryFastSerializable, IVersionable, IGraphObjectUndo
    {
        #region Events

        /// <summary>
        /// Raised only at the end of CalculateScale, after the new scaling is stored and tick
        /// intervals are updated; unlike the other two events it is not suppressed by
        /// DisableEvents.
        /// </summary>
        public event EventHandler<AxisEventArgs> ScalingChanged;

        /// <summary>
        /// Called when what variable is on the axis, formatting etc.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        /// <summary>
        /// Called when MinManualRange or MaxManualRange change.
        /// </summary>
        public event EventHandler<EventArgs> ManualRangeChanged;

        #endregion

        #region Constants

        /// <summary>
        /// Bounds for LogDecadesCount; MaxLogDecadesCount also caps the number of linear sub-tick
        /// intervals in GetCurrentSubTickSettings.
        /// </summary>
        public const int MinLogDecadesCount = 1;
        // This should be the same as CommonControls.DialogControls.TickSettings.NumberOfLogDecadesMax
        public const int MaxLogDecadesCount = 100;

        #endregion

        #region Fields

        /// <summary>
        /// Growth factor for expandable modes: the range grows to 1.5 times its width away from the
        /// fixed end, e.g. 10..20 becomes 10..25 when the maximum expands.
        /// </summary>
        private const double ExpandableMultiplier = 1.5;

        /// <summary>
        /// Used as the base in LogBaseValue and also as the fallback count of ten sub-tick
        /// intervals in GetCurrentSubTickSettings.
        /// </summary>
        private const double LogBase10 = 10;

        /// <summary>
        /// Written as the stream version by FastWrite; FastReadContent reads the trailing
        /// scale-type record only when the stored version is above 1.
        /// </summary>
        private const int ObjectVersion = 2;

        // Used to keep track of how many of this type of object has been created, for debug purposes.
        private static int _objectCount;

        // The axis that owns this axis scaling object.
        private readonly AxisDefinition _axis;

        // Keep this one in sync with _scaleType
        private AxisScaleTypes _scaleType;

        /// <summary>
        /// Chooses between the manual path (_manualScalingMode with _manualRange) and the automatic
        /// path; FastReadContent, the LogScale setter and both Zoom methods write it directly,
        /// bypassing the IsManualScale setter's undo command and event.
        /// </summary>
        private bool _isManualScale;
        /// <summary>
        /// Only one of the two modes is consulted at a time, selected by _isManualScale inside
        /// CurrentScalingMode.
        /// </summary>
        private AxisScalingMode _autoScalingMode;
        private AxisScalingMode _manualScalingMode;

        // Keep this in sync with scale type
        private LogBase _logBase;

        /// <summary>
        /// Result of the last CalculateScale; null means nothing has been calculated or
        /// ResetScaling cleared it, and ScaleCalculated, the base-unit limits, tick settings and
        /// zoom helpers all depend on it.
        /// </summary>
        private CalculatedScaling _calculatedScaling;

        // Manual scaling only
        private DoubleRange _manualRange = DoubleRange.Undefined;

        // Saved variable IDs 
        private List<Guid> _manualVariableIds;

        /// <summary>
        /// Changed directly by Offset and incrementally by UpdateOffset, and compared by Equals
        /// with DoubleRange tolerance.
        /// </summary>
        private double _offset;

        /// <summary>
        /// Suppresses SettingsChanged and ManualRangeChanged only; OnSettingsChanged still stores
        /// the command memento while it is set.
        /// </summary>
        private bool _disableEvents;

        #endregion

        /// <summary>
        /// Creates the live scaling for an axis; no scaling exists until CalculateScale runs, and
        /// both the manual range and the stacking range start Undefined.
        /// </summary>
        public AxisScaling(AxisDefinition axis)
        {
            CheckParameter.ForNull(axis, "Axis");
            // Post-increment gives the first instance 0, the next 1, and so on; the counter is
            // static and shared by every instance.
            ThisObjectCount = _objectCount++;
            _autoScalingMode = AxisScalingMode.Nice;
            _manualScalingMode = AxisScalingMode.FullScale;
            _axis = axis;
            InitialStackRange = DoubleRange.Undefined; // Not yet stacked

        }

        /// <summary>
        /// This is used to create snapshot copies for graph snapshots
        /// </summary>
        /// <param name="source">This is the axis scaling object that we are making a copy of.</param>
        public AxisScaling(AxisScaling source)
        {
            // Copies field values straight from source, bypassing the setters, so no validation,
            // rescale or event happens; the calculated scaling object and the saved id list end up
            // shared with source, while IsLocalScaling and DateTimeNumberFormat are not copied.
            CheckParameter.ForNull(source, null);
            ThisObjectCount = _objectCount++;

            _scaleType = source.ScaleType;
            _isManualScale = source.IsManualScale;
            _autoScalingMode = source._autoScalingMode;
            _manualScalingMode = source._manualScalingMode;
            _logBase = source._logBase;
            _calculatedScaling = source._calculatedScaling;
            _manualRange = source._manualRange;
            _manualVariableIds = source._manualVariableIds;
            _offset = source._offset;
            _axis = source.Axis;
            InitialStackRange = source.InitialStackRange; // only needed for undo support
        }

        #region Properties

        /// <summary>
        /// Type of scale
        /// </summary>
        [Browsable(false)]
        public AxisScaleTypes ScaleType
        {
            get
            {
                return _scaleType;
            }

            set
            {
                CheckParameter.ForNull(_axis, "axis");
                if (((int)_scaleType & ~15) != 0) // not all possible bits are zero
                {
                    string message = AxisDefinition.MakeAxisFailureString("Invalid axis scale type");
                    throw new ArgumentOutOfRangeException("value", value, message);
                }

                // Setting an equal value does nothing; a change goes through Rescale(true), which
                // first clears the stored scaling so the next calculation starts without an
                // initial scaling.
                if (_scaleType != value)
                {
                    _scaleType = value;
                    Rescale(true);
                }
            }
        }

        /// <summary>
        /// which log base to use if we are in log mode
        /// </summary>
        public LogBase LogBase
        {
            get
            {
                return _logBase;
            }

            set
            {
                CheckParameter.ForNull(_axis, "axis");

                // Like ScaleType, a change clears the stored scaling before rescaling, since Log
                // and Antilog results depend on the base.
                if (_logBase != value)
                {
                    _logBase = value;
                    Rescale(true);
                }
            }
        }

        [Browsable(false)]
        public double LogBaseValue
        {
            // Only Base10 maps to 10; every other LogBase value, including Base2E, yields e.
            get { return (_logBase == General.LogBase.Base10) ? LogBase10 : Math.E; }
        }

        [Browsable(false)]
        public bool IsLogBase10
        {
            get { return (_logBase == General.LogBase.Base10); }
        }

        [Browsable(false)]
        public bool IsNaturalLog
        {
            get { return (_logBase == General.LogBase.Base2E); }
        }

        /// <summary>
        /// Automatic (re-)scaling mode.
        /// </summary>
        [Browsable(false)]
        public AxisScalingMode AutoScalingMode
        {
            get
            {
                return _autoScalingMode;
            }

            set
            {
                // Values failing the 0 to 7 range check throw before any field changes.
                CheckParameter.ForOutOfRange((int)value, 0, 7, "Invalid axis scaling mode.");

                CheckParameter.ForNull(_axis, "axis");
                // Rescales only when the effective mode changes: setting the auto mode while the
                // axis is manual leaves CurrentScalingMode the same, so nothing is recalculated.
                // Rescale(false) keeps the stored scaling as the baseline for expandable modes.
                AxisScalingMode oldMode = CurrentScalingMode;
                _autoScalingMode = value;
                if (oldMode != CurrentScalingMode)
                {
                    Rescale(false);
                }
            }
        }

        /// <summary>
        /// The scaling mode for manually scaled axes. 
        /// </summary>
        [Browsable(false)]
        public AxisScalingMode ManualScalingMode
        {
            get
            {
                return _manualScalingMode;
            }

            set
            {
                CheckParameter.ForOutOfRange((int)value, 0, 7, "Invalid axis scaling mode.");
                CheckParameter.ForNull(_axis, "axis");
                // Same comparison as AutoScalingMode, so changing the manual mode on an automatic
                // axis triggers no rescale.
                AxisScalingMode oldMode = CurrentScalingMode;
                _manualScalingMode = value;
                if (oldMode != CurrentScalingMode)
                {
                    Rescale(false);
                }
            }
        }

        /// <summary>
        /// Which of the four scaling modes are really in use. This is different from both the manual and the auto mode
        /// which best corresponds to only one type of data.
        /// </summary>
        [Browsable(false)]
        public AxisScalingMode CurrentScalingMode
        {
            get

            {
                CheckParameter.ForNull(_axis, "axis");
                AxisScalingMode scalingMode;
                // Precedence: manual mode always wins, then a normalized (percentage) scale always
                // uses FullScale, and only otherwise does the auto mode apply, possibly overridden
                // below.
                if (_isManualScale)
                {
                    scalingMode = _manualScalingMode;
                }
                else if (NormalizedScale)
                {
                    scalingMode = AxisScalingMode.FullScale;
                }
                else // Auto scale
                {
                    scalingMode = AutoScalingMode;

                    if (_axis.Horizontal)
                    {
                        // Temporary fix for bug 5319: Cancel expandable mode until overlaps are computed.
                        if (_axis.Parent != null && _axis.Parent.DelayedUpdateEnabled)
                        {
                            // Only the first displayed variable decides; when its id is one of the
                            // listed time variables the mode becomes ExpandableMaxAfterInitial,
                            // which GetNiceScalingMode turns into Nice on the first calculation
                            // and ExpandableMax after that.
                            IVariableDisplay variable = _axis.FirstDisplayVariable;
                            if (variable != null)
                            {
                                if (variable.Id == VariableConstants.TimeSeconds
                                    || variable.Id == VariableConstants.ZoneTimeSeconds
                                    || variable.Id == VariableConstants.GlobalTimeSeconds
                                    || variable.Id == VariableConstants.GlobalTimeMinutes
                                    || variable.Id == VariableConstants.ClockTime
                                    || variable.Id == VariableConstants.ExperimentTimeSeconds)
                                {
                                    scalingMode = AxisScalingMode.ExpandableMaxAfterInitial;
                                }
                            }
                        }
                    }
                }
                return scalingMode;
            }
        }

        [Browsable(false)]
        public double Offset
        {
            get { return _offset; }
            // Written without validation, undo record or event, unlike the manual range setters.
            set { _offset = value; }
        }

        /// <summary>
        /// The maximum value when the axis is manually scaled
        /// </summary>
        public double MaxManualRange
        {
            get
            {
                return _manualRange.Max;
            }

            set
            {
                if (!DoubleRange.AreValuesEqual(_manualRange.Min, value))
                {
                    // A command is created before the change; ManualRange then validates and may
                    // rescale, and OnSettingsChanged calls StoreMementoNew on the command before
                    // raising SettingsChanged with AxisAction.None.
                    GraphCommand command = StartChangeSettings("MaxManualRange");
                    ManualRange = new DoubleRange(_manualRange.Min, value);
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
                }

            }
        }

        /// <summary>
        /// The minimum value when the axis is manually scaled.
        /// </summary>
        public double MinManualRange
        {
            get
            {
                return _manualRange.Min;
            }
            set
            {
                if (!DoubleRange.AreValuesEqual(_manualRange.Max, value))
                {
                    // Same sequence as MaxManualRange, replacing only the minimum and keeping the
                    // current maximum.
                    GraphCommand command = StartChangeSettings("MinManualRange");
                    ManualRange = new DoubleRange(value, _manualRange.Max);
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// The range (min to max) when the axis is manually scaled.
        /// </summary>
        [Browsable(false)]
        public DoubleRange ManualRange
        {
            get
            {
                return _manualRange;
            }
            set
            {
                CheckParameter.ForNull(_axis, "axis");
                DoubleRange newRange = value;
                // The pair goes through Order before validation; on a log scale each limit must
                // lie between Antilog(-30) and Antilog(30), which is 1e-30 to 1e30 in base 10, or
                // CheckManualRange throws.
                newRange.Order();
                CheckManualRange(newRange.Min);
                CheckManualRange(newRange.Max);

                // An equal range is ignored. Otherwise the displayed variable ids are saved with
                // the new range, and only a manually scaled axis rescales and raises
                // ManualRangeChanged; an automatic axis just keeps the value for later.
                if (_manualRange != newRange)
                {
                    _manualRange = newRange;
                    StoreVariableIds();

                    if (IsManualScale)
                    {
                        Rescale(false);
                        OnManualRangeChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Range in decades of a log value manual scale.
        /// </summary>
        [Browsable(false)]
        public int LogDecadesCount
        {
            get
            {
                CheckParameter.ForNull(_axis, "axis");
                // Counts whole decades between the manual limits, truncated toward zero: base 10
                // with 1..500 gives logs 0 and about 2.7, so 2. Linear axes, or limits that are
                // not both positive, report 1.
                if (LogScale)
                {
                    if (_manualRange.Min > 0.0 && _manualRange.Max > 0.0)
                    {
                        double lowLogValue = Log(_manualRange.Min);
                        double highLogValue = Log(_manualRange.Max);
                        return (int)(highLogValue - lowLogValue);
                    }
                }

                return 1;
            }
            set
            {
                CheckParameter.ForNull(_axis, "axis");
                // Only 1 to MaxLogDecadesCount is accepted; anything else throws before the range
                // changes.
                if (value < 1 || value > MaxLogDecadesCount)
                {
                    string message = string.Format(Resources.LogDecadesCount_OutOfRange, 1, MaxLogDecadesCount);
                    throw new PropertyValueOutOfRangeException("value", value, message, Resources.AxisSettings_Title);
                }

                // The minimum stays and the maximum moves to Antilog(Log(min) + value): base 10,
                // minimum 0.01, value 3 gives -2 + 3 = 1, so a maximum of 10.
                double lowLogValue = Log(_manualRange.Min);
                double highValue = Antilog(lowLogValue + value);

                // No command or event when the computed maximum already equals the current one
                // according to AreValuesEqual.
                if (!DoubleRange.AreValuesEqual(_manualRange.Max, highValue))
                {
                    GraphCommand command = StartChangeSettings("LogDecadesCount");
                    ManualRange = new DoubleRange(_manualRange.Min, Antilog(lowLogValue + value));

                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// true if the axis uses manual scaling.
        /// </summary>
        public bool IsManualScale
        {
            get
            {
                return _isManualScale;
            }

            set
            {
                CheckParameter.ForNull(_axis, "axis");
                if (_isManualScale != value)
                {
                    // Leaving manual mode forgets the stacked base range, so GetRangeForStacking
                    // next starts from the current scaling.
                    if (!value)
                    {
                        // Forget old value
                        InitialStackRange = DoubleRange.Undefined;
                    }
                    GraphCommand command = StartChangeSettings("IsManualScale");
                    AxisAction action = AxisAction.Rescale;
                    if (value)
                    {
                        // Manual scaling was not on before
                        if (_calculatedScaling != null)
                        {
                            // We'll need to set the manual scaling to the current scaling.
                            // So we set the manual range to that scaling, and if we are in
                            // linear scale, set up the tick intervals to match the
                            // current tick interval.
                            _manualRange = _calculatedScaling.ScaleRange;
                            // The saved ids are what AnyManualVariableIdsPresent later looks up in
                            // a variable collection.
                            StoreVariableIds();

                            if (!LogScale)
                            {
                                // Tick settings are copied into the axis tick calculation only for
                                // a linear scale with local scaling; log scales and non-local axes
                                // leave them untouched.
                                if (IsLocalScaling)
                                {
                                    CheckParameter.ForNull(_axis.TickMarkCalculation, "axis.TickMarkCalculation");
                                    _axis.TickMarkCalculation.LinearTickIntervalCountSpecified = _calculatedScaling.NumberOfTickIntervalsSpecified;
                                    _axis.TickMarkCalculation.LinearTickIntervalCount = _calculatedScaling.NumberOfTickIntervals;
                                    _axis.TickMarkCalculation.LinearTickInterval = _calculatedScaling.TickInterval;
                                }
                            }

                            action = AxisAction.Redraw; // no need to recompute scaling
                        }
                    }

                    // The range was written to the field directly, so no rescale or
                    // ManualRangeChanged occurs here; listeners get Redraw when the current
                    // scaling was adopted and Rescale otherwise, including when switching back to
                    // automatic.
                    _isManualScale = value;
                    OnSettingsChanged(new LocalAxisEventArgs(action, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// Is autoscale logarithmic?
        /// </summary>
        public bool LogScale
        {
            get
            {
                return IsLogScale(_scaleType);
            }

            set
            {
                // Manual scaling is cleared through the field without its own undo record or
                // event, even when the log flag already has the requested value; the ScaleType
                // setter then clears and rescales only if the flags actually change.
                _isManualScale = false;
                // Forget old value
                InitialStackRange = DoubleRange.Undefined;
                ScaleType = value ? (_scaleType | AxisScaleTypes.Log) : (_scaleType & ~AxisScaleTypes.Log);
            }
        }

        /// <summary>
        /// Is autoscale absolute amounts?
        /// </summary>
        public bool AbsoluteScale
        {
            get
            {
                return IsAbsoluteScale(_scaleType);
            }

            set
            {
                // Forget old value
                InitialStackRange = DoubleRange.Undefined;
                // Sets or clears only the Absolute bit and keeps manual mode, unlike the LogScale
                // setter.
                ScaleType = value ? (_scaleType | AxisScaleTypes.Absolute) : (_scaleType & ~AxisScaleTypes.Absolute);
            }
        }

        /// <summary>
        /// Is autoscale normalized to an overall maximum?
        /// </summary>
        public bool NormalizedScale
        {
            get
            {
                return IsNormalizedScale(_scaleType);
            }

            set
            {
                // Forget old value
                InitialStackRange = DoubleRange.Undefined;
                // Sets or clears only the Percentage bit; a normalized scale makes
                // CurrentScalingMode FullScale on automatic axes.
                ScaleType = value ? (_scaleType | AxisScaleTypes.Percentage) : (_scaleType & ~AxisScaleTypes.Percentage);
            }
        }

        public bool InvertedScale
        {
            get
            {
                return IsInvertedScale(_scaleType);
            }

            set
            {
                // Unlike the other flag setters, toggling Inverted leaves InitialStackRange as it
                // is.
                ScaleType = value ? (_scaleType | AxisScaleTypes.Inverted) : (_scaleType & ~ AxisScaleTypes.Inverted);
            }
        }

        /// <summary>
        /// Is the current scaling valid?
        /// </summary>
        public bool ScaleCalculated
        {
            get
            {
                return _calculatedScaling != null;
            }
        }

        [Browsable(false)]
        public ICalculatedScaling CalculatedScaling 
        {
            get
            {
                return _calculatedScaling;
            }
        }

        /// <summary>
        /// Minimum scaled value, in base units.
        /// </summary>
        [Browsable(false)]
        public double ScalingMinBaseUnits
        {
            get
            {
                CheckParameter.ForNull(_axis, "axis");
                // Converts the display-unit minimum back to base units through the axis; with no
                // calculated scaling the result is 0.
                return (_calculatedScaling != null) ? _axis.DisplayValueToBaseValue(_calculatedScaling.Min) : 0;
            }
        }

        /// <summary>
        /// Maximum scaled value, 
        /// </summary>
        [Browsable(false)]
        public double ScalingMaxBaseUnits
        {
            get
            {
                CheckParameter.ForNull(_axis, "axis");
                // Same conversion for the maximum, also 0 when nothing has been calculated.
                return (_calculatedScaling != null) ? _axis.DisplayValueToBaseValue(_calculatedScaling.Max) : 0;
            }
        }

        [Browsable(false)]
        public AxisDefinition Axis
        {
            get { return _axis; }
        }

        [Browsable(false)]
        public bool DisableEvents
        {
            get { return _disableEvents; }
            set { _disableEvents = value; }
        }

        public bool Undoing
        {
            get
            {
                CheckParameter.ForNull(_axis, "axis");
                // Undo state lives on the parent graph; an axis without a parent reports false and
                // ignores writes.
                return _axis.Parent != null && _axis.Parent.Undoing;
            }

            set
            {
                CheckParameter.ForNull(_axis, "axis");
                if (_axis.Parent != null)
                {
                    _axis.Parent.Undoing = value;
                }
            }
        }

        public bool CanUndo
        {
            get
            {
                CheckParameter.ForNull(_axis, "axis");
                // False for an axis without a parent; otherwise the parent's CanUndo.
                return _axis.Parent != null && _axis.Parent.CanUndo;
            }
        }

        #endregion

        #region IVeryFastSerializable Members

        public short ObjectTypeId
        {
            get
            {
                // Type id handed, together with Version, to both serialization helpers in FastRead
                // and FastWrite.
                return 8707;
            }
        }

        public byte Version
        {
            get
            {
                return ObjectVersion;
            }
        }
        #endregion

        #region IPooledFastSerializable Members

        /// <summary>
        /// Assigned from the static counter in both constructors.
        /// </summary>
        public int ThisObjectCount { get; private set; }
        #endregion

        #region additional double formatting necessary to fit all values in as number format for data/time axis

        [Browsable(false)]
        public DoubleFormatter.DoubleFormat DateTimeNumberFormat { get; private set; }

        #endregion

        /// <summary>
        /// When true, Rescale never calls the axis's Rescale, CalculateScale skips stacking, and
        /// switching to manual copies the current tick settings into the axis.
        /// </summary>
        public bool IsLocalScaling { get; set; }
        /// <summary>
        /// Unstacked range remembered by GetRangeForStacking, so repeated calls widen the same base
        /// range rather than an already widened one; Undefined means none is remembered.
        /// </summary>
        private DoubleRange InitialStackRange { get; set; }

        #region Public Constructors

        #region static methods
        /// <summary>
        /// Each test checks a single bit of the flags enum, so the flags combine freely, e.g. Log
        /// together with Percentage.
        /// </summary>
        public static bool IsLogScale(AxisScaleTypes scaleType)
        {
            return (scaleType & AxisScaleTypes.Log) != 0;
        }

        public static bool IsAbsoluteScale(AxisScaleTypes scaleType)
        {
            return (scaleType & AxisScaleTypes.Absolute) != 0;
        }

        public static bool IsNormalizedScale(AxisScaleTypes scaleType)
        {
            return (scaleType & AxisScaleTypes.Percentage) != 0;
        }

        public static bool IsInvertedScale(AxisScaleTypes scaleType)
        {
            return (scaleType & AxisScaleTypes.Inverted) != 0;
        }
        #endregion
        #endregion

        #region Public Methods and Operators

        public static bool operator ==(AxisScaling left, AxisScaling right)
        {
            // Two nulls are equal and one null is not; otherwise the comparison is value equality
            // through Equals.
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(AxisScaling left, AxisScaling right)
        {
            return ReferenceEquals(left, null) ? !ReferenceEquals(right, null) : !left.Equals(right);
        }

        public void ResetToDefaults()
        {
            // Order matters: ScaleType and IsManualScale go through their setters and may rescale
            // or notify, the log base is written to the field without a rescale, and the Undefined
            // manual range is stored while the axis is already automatic, so it does not rescale.
            ScaleType = AxisScaleTypes.None; // this should trigger the necessary events
            IsManualScale = false; // this should trigger the necessary events
            _logBase = General.LogBase.Base10;
            ManualRange = DoubleRange.Undefined;
            Offset = 0;
        }

        public void CalculateScale(DoubleRange valuesAttained, double minTickInterval, bool defaultVariableMinimumIsZero, bool doUpdateIntervals, bool allowSmallScales = false)
        {
            CheckParameter.ForNull(_axis, "axis");
            // Uses the axis's own tick calculation; throws if the axis is null.
            CalculateScale(valuesAttained, minTickInterval, defaultVariableMinimumIsZero, doUpdateIntervals, _axis.TickMarkCalculation, allowSmallScales);
        }

        public void CalculateScale(DoubleRange valuesAttained, double minTickInterval, bool defaultVariableMinimumIsZero, bool doUpdateIntervals, ITickCalculation tickMarkCalculation, bool allowSmallScales = false)
        {
            CheckParameter.ForNull(_axis, "axis");
            CalculatedScaling newScaling = null;

            // Determine axis index and number of axes involved in stacking (are no longer necessarily equal  - bug 4936 )
            int axisIndex = 0;
            // Local scaling never stacks (count 0); otherwise the axis returns how many axes share
            // the stack and this axis's index through the out parameter.
            int axisCount = IsLocalScaling ? 0 : _axis.GetAxisStackingSettings(out axisIndex);

            if (_isManualScale)
            {
                // A manual log range that is not Valid leaves newScaling null, which clears the
                // stored scaling below; linear manual ranges are always used.
                if (!LogScale || _manualRange.Valid)
                {
                    // Stacking widens only vertical axes with a positive count;
                    // ExtendRangeForStacking itself returns the range unchanged for a single axis.
                    if (axisCount > 0 && _axis.Vertical)
                    {
                        //Extend manual range to account for axes stacking
                        DoubleRange extentedManualRange = ExtendRangeForStacking(_manualRange, axisIndex, axisCount);
                        //manuals scaling in linear mode doesn't care about the last scaling
                        newScaling = CalculateScale(_calculatedScaling, extentedManualRange, minTickInterval, false, true, tickMarkCalculation, allowSmallScales);
                    }
                    else
                    {
                        //manuals scaling in linear mode doesn't care about the last scaling
                        newScaling = CalculateScale(_calculatedScaling, _manualRange, minTickInterval, false, true, tickMarkCalculation, allowSmallScales);
                    }
                }
            }
            else
            {
                if (NormalizedScale)
                {
                    // Normalized scales ignore the data and use a fixed span: 0..1 when linear,
                    // Antilog(0)..Antilog(1) when logarithmic, i.e. 1..10 in base 10 or 1..e for
                    // natural logs.
                    if (LogScale)
                    {
                        newScaling = CalculateScale(_calculatedScaling, new DoubleRange(Antilog(0), Antilog(1)), minTickInterval, defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
                    }
                    else
                    {
                        newScaling = CalculateScale(_calculatedScaling, new DoubleRange(0.0, 1.0), minTickInterval, defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
                    }
                }
                else
                {
                    // On a log axis the attained values must be Valid, otherwise no scaling is
                    // produced.
                    if (!LogScale || valuesAttained.Valid)
                    {
                        newScaling = CalculateScale(_calculatedScaling, valuesAttained, minTickInterval, defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
                    }
                }

                if (axisCount > 0 && _axis.Vertical && newScaling != null)
                {
                    // Add extra space for stacks
                    DoubleRange extendedScaleRange = ExtendRangeForStacking(newScaling.ScaleRange, axisIndex, axisCount);
                    // Automatic results are computed unstacked first, then widened and
                    // recalculated through the five-argument overload, which uses the axis's own
                    // tick calculation and allowSmallScales false rather than the arguments passed
                    // in.
                    newScaling = CalculateScale(newScaling, extendedScaleRange, minTickInterval, defaultVariableMinimumIsZero, false);
                }
            }

            // Stored even when null, which makes ScaleCalculated false until a later successful
            // calculation.
            _calculatedScaling = newScaling;

            // Must call this BEFORE raising the scaling change event
            if (doUpdateIntervals)
            {
                // The axis receives this object, so the tick-interval update sees the scaling
                // stored just above.
                _axis.FixTickIntervals(_isManualScale, this);
            }

            OnScalingChanged();
        }

        public CalculatedScaling CalculateScale(
            CalculatedScaling initialScaling,
            DoubleRange valueRange,
            double minTickInterval,
            bool defaultVariableMinimumIsZero,
            bool ignoreDefaultMinimum)
        {
            CheckParameter.ForNull(_axis, "axis");
            // Shorthand that uses the axis's tick calculation and allowSmallScales false.
            return CalculateScale(initialScaling, valueRange, minTickInterval, defaultVariableMinimumIsZero, ignoreDefaultMinimum, _axis.TickMarkCalculation);
        }

        public CalculatedScaling CalculateScale(
            CalculatedScaling initialScaling,
            DoubleRange valueRange,
            double minTickInterval,
            bool defaultVariableMinimumIsZero,
            bool ignoreDefaultMinimum,
            ITickCalculation tickMarkCalculation,
            bool allowSmallScales = false)
        {
            CheckParameter.ForNull(tickMarkCalculation, null);
            CheckParameter.ForNull(_axis, "axis");
            CalculatedScaling calculatedScaling;

            // FullScale keeps the given range exactly; every other mode goes through nice
            // rounding.
            if (CurrentScalingMode == AxisScalingMode.FullScale)
            {
                calculatedScaling = new CalculatedScaling(_scaleType, _axis);
                calculatedScaling.AttachedAxisScaling = this;

                double tickInterval = tickMarkCalculation.LinearTickInterval;
                // With no specified interval count the configured interval is capped: range 0..100
                // with interval 1 would give 100 intervals, so LimitTickInterval reduces it to 100
                // / 50 = 2.
                if (!tickMarkCalculation.LinearTickIntervalCountSpecified)
                {
                    tickInterval = LimitTickInterval(valueRange, tickInterval);
                }

                calculatedScaling.SetFullScale(
                    valueRange, 
                    tickMarkCalculation.LinearTickIntervalCountSpecified, 
                    tickMarkCalculation.LinearTickIntervalCount,
                    tickInterval);

                // The full-scale result is then compared with a plain Nice calculation and marked
                // nice when the two coincide.
                CheckAccidentalNiceScaling(
                    calculatedScaling,
                    valueRange,
                    minTickInterval,
                    defaultVariableMinimumIsZero,
                    ignoreDefaultMinimum,
                    tickMarkCalculation);
            }
            else
            {
                // AfterInitial modes become Nice when there is no initial scaling and the matching
                // Expandable mode once there is one.
                AxisScalingMode scalingMode = GetNiceScalingMode(initialScaling, CurrentScalingMode);
                calculatedScaling = CalculateNiceScale(
                    initialScaling, 
                    valueRange, 
                    scalingMode, 
                    ignoreDefaultMinimum, 
                    defaultVariableMinimumIsZero, 
                    minTickInterval);
            }

            // Date/time axes and callers passing allowSmallScales skip ExpandSmallScale; when it
            // widens a non-full-scale result, the widened range is recalculated in plain Nice
            // mode, so expandable behaviour is not applied again.
            if (!_axis.IsDateTimeDisplayed && !allowSmallScales)
            {
                // Bug 3378 Min and Max equal disallowed
                bool scaleChanged = calculatedScaling.ExpandSmallScale(LogScale, minTickInterval);
                if (scaleChanged)
                {
                    // Bug 5043
                    if (CurrentScalingMode != AxisScalingMode.FullScale)
                    {
                        // Recalculate scale to make sure it looks nice.
                        calculatedScaling = CalculateNiceScale(initialScaling, calculatedScaling.ScaleRange, AxisScalingMode.Nice, ignoreDefaultMinimum, defaultVariableMinimumIsZero, minTickInterval);
                    }
                }
            }
            
            return calculatedScaling;
        }

        /// <summary>
        /// Caps the interval first at the range width, then at range / 50: range 10 with interval
        /// 20 becomes 10, giving one interval.
        /// </summary>
        private static double LimitTickInterval(DoubleRange valueRange, double tickInterval)
        {
            if (tickInterval > valueRange.Range)
            {
                tickInterval = valueRange.Range;
            }

            return LimitTickIntervalCount(valueRange, tickInterval);
        }

        private static double LimitTickIntervalCount(DoubleRange valueRange, double tickInterval)
        {
            // NaN or near-zero intervals are returned unchanged, which also avoids dividing by
            // zero; the count is truncated, so 50.9 intervals count as 50 and pass.
            if (!double.IsNaN(tickInterval) && !tickInterval.IsZeroish())
            {
                int tickIntervalCount = (int)(valueRange.Range / tickInterval);
                if (tickIntervalCount > 50)
                {
                    // We have too many intervals - bug 5282
                    // Set interval to allow for exactly the maximum number of intervals
                    tickInterval = valueRange.Range / 50;
                }
            }

            return tickInterval;
        }

        /// <summary>
        /// Update the real offset value.
        /// </summary>
        /// <param name="offsetDifference">difference in offset</param>
        public void UpdateOffset(double offsetDifference)
        {
            // Adds the difference to the stored offset instead of replacing it, so callers pass
            // deltas.
            _offset += offsetDifference;
        }

        public void ResetScaling()
        {
            // Only clears the stored result; no event is raised and no recalculation starts.
            _calculatedScaling = null;
        }

        public bool IsValidValue(double value)
        {
            // NaN and infinities are never valid; on a log scale zero and negatives are rejected
            // as well, since they have no logarithm.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            return !LogScale || value > 0.0;
        }

        public bool IsValidValue(double value, bool isLogScale)
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return false;
            }

            // Same rule as the other overload, with the log flag supplied by the caller instead of
            // this object's scale type.
            return !isLogScale || value > 0.0;
        }

        [Localizable(false)]
        public override string ToString()
        {
            return _isManualScale ? "Manual" : "Auto";
        }

        #endregion

        #region Methods

        #region IFastSerializable Members
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte foundVersion;
            int objectCount;
            // Content is read, and PostRead called, only when PreRead succeeds; a failed PreRead
            // returns false without touching any field.
            bool result = helper.PreRead(out foundVersion, out objectCount);
            if (result)
            {

                result = FastReadContent(reader, foundVersion);

                helper.PostRead();
            }

            return result;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }

        private bool FastReadContent(BinaryReader reader, byte thisVersion)
        {
            // The leading flags say which sections follow, so reading must mirror FastWriteContent
            // exactly: scale type and log base, then modes, manual flag and range, then a second
            // scale type.
            GraphPartsToStore graphPartsToStore = (GraphPartsToStore)reader.ReadInt32();

            #region Log Scale
            if ((graphPartsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
            {
                // Assigned through the setters, so each change clears the scaling and may rescale.
                ScaleType = (AxisScaleTypes)reader.ReadInt32();
                LogBase = (LogBase)reader.ReadInt32();
            }
            #endregion

            bool recalculate = false;

            #region Axis Scaling
            if ((graphPartsToStore & GraphPartsToStore.AxisScaling) == GraphPartsToStore.AxisScaling)
            {
                // The mode setters apply their 0 to 7 range check to the stored values.
                AutoScalingMode = (AxisScalingMode)reader.ReadInt32();
                ManualScalingMode = (AxisScalingMode)reader.ReadInt32();
                bool newIsManualScale = reader.ReadBoolean();
                // The manual flag is written directly; a change is remembered and a single
                // Rescale(false) happens at the end.
                recalculate = _isManualScale != newIsManualScale;
                _isManualScale = newIsManualScale;

                var newManualRange = FastSerializationDoubleRangeHelper.Read(reader);
                // For a manual axis the setter validates and rescales; for an automatic axis the
                // range is stored quietly together with the current variable ids.
                if (_isManualScale)
                {
                    ManualRange = newManualRange;
                }
                else
                {
                    _manualRange = newManualRange;
                    StoreVariableIds();
                }
            }
            #endregion 

            #region Log Scale - Not most recent
            // Streams of version 1 carry no trailing record; later ones carry the complete scale
            // type, including the Inverted bit left out of the first record.
            if ((graphPartsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog && thisVersion > 1)
            {
                ScaleType = (AxisScaleTypes)reader.ReadInt32();
            }
            #endregion

            if (recalculate)
            {
                CheckParameter.ForNull(_axis, "axis");
                Rescale(false);
            }

            return true;
        }

        private void FastWriteContent(BinaryWriter writer, object whatToStore)
        {
            // A null argument stores every part; otherwise the caller passes a boxed
            // GraphPartsToStore value.
            GraphPartsToStore graphPartsToStore = GraphPartsToStore.All;
            if (whatToStore != null)
            {
                graphPartsToStore = (GraphPartsToStore)whatToStore;
            }
            writer.Write((int)graphPartsToStore);

            #region Log Scale
            if ((graphPartsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
            {
                // The first record masks out the Inverted bit; the complete value is written in
                // the trailing record, which FastReadContent reads only when the stream version is
                // above 1.
                writer.Write((int)_scaleType & ~((int)AxisScaleTypes.Inverted));
                writer.Write((int)_logBase);
            }
            #endregion

            #region Axis Scaling
            if ((graphPartsToStore & GraphPartsToStore.AxisScaling) == GraphPartsToStore.AxisScaling)
            {
                writer.Write((int)_autoScalingMode);
                writer.Write((int)_manualScalingMode);
                writer.Write(_isManualScale);
                // The manual range is written even for automatic axes, so it survives a save and
                // load.
                FastSerializationDoubleRangeHelper.Write(writer, _manualRange);
            }
            #endregion

            #region Scale Type - Not most recent version
            if ((graphPartsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
            {
                writer.Write((int)_scaleType);
            }
            #endregion
        }
        #endregion

        #region Log Conversions

        /// <summary>
        /// Base 10 uses Log10 and every other base the natural log, matching LogBaseValue.
        /// </summary>
        public double Log(double value)
        {
            if (IsLogBase10)
            {
                return Math.Log10(value);
            }

            return Math.Log(value);
        }

        public double Antilog(double value)
        {
            // Inverse of Log: base 10 and value 2 gives 100.
            return Math.Pow(LogBaseValue, value);
        }

        public double LimitValueToRange(double value)
        {
            if (LogScale)
            {
                // Only log scales are clamped, to Antilog(-30)..Antilog(30), e.g. 1e-30..1e30 in
                // base 10; linear values pass unchanged. The low check passes an explicit 1e-35
                // tolerance, the high check uses the default.
                double minimum = Antilog(-30.0);
                if (DoubleRange.ValueLessThan(value, minimum, 1e-35))
                {
                    value = minimum;
                }
                else
                {
                    double maximum = Antilog(30.0);
                    if (DoubleRange.ValueGreaterThan(value, maximum))
                    {
                        value = maximum;
                    }
                }
            }

            return value;
        }

        #endregion

        public override bool Equals(object obj)
        {
            AxisScaling otherAxisScaling = obj as AxisScaling;
            if (otherAxisScaling != null)
            {
                // Compares settings only: scale flags, manual flag, both modes, log base, manual
                // range, and offset within tolerance; the calculated scaling, owning axis, local
                // flag and stacking range are not part of equality.
                return (otherAxisScaling._scaleType == _scaleType) && (otherAxisScaling._isManualScale == _isManualScale && (otherAxisScaling._autoScalingMode == _autoScalingMode) && (otherAxisScaling._manualScalingMode == _manualScalingMode) && (otherAxisScaling._logBase == _logBase) && (otherAxisScaling._manualRange == _manualRange) && DoubleRange.AreValuesEqual(otherAxisScaling._offset, _offset));
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ITickSettings GetCurrentTickSettings(TickCalculation tickMarkCalculation)
        {
            CheckParameter.ForNull(tickMarkCalculation, null);
            // Throws unless a scaling has been calculated. Automatic axes report the calculated
            // tick count and interval, while manual axes defer to the tick calculation's settings
            // for this scale type.
            CheckParameter.ForNull(_calculatedScaling, null);

            ITickSettings tickSettings;
            if (!IsManualScale)
            {
                CheckParameter.ForNull(CalculatedScaling, null);
                tickSettings = new TickSettings(true, CalculatedScaling.NumberOfTickIntervals, CalculatedScaling.TickInterval, 0);
            }
            else
            {
                tickSettings = tickMarkCalculation.GetTickSettings(ScaleType);
            }

            return tickSettings;
        }

        public ISubTickSettings GetCurrentSubTickSettings(TickCalculation tickMarkCalculation)
        {
            CheckParameter.ForNull(tickMarkCalculation, null);
            CheckParameter.ForNull(_calculatedScaling, null);

            ISubTickSettings subTickSettings;

            // Log scales take the tick calculation's own sub-tick settings; automatic axes, or
            // manual ones with a specified count, divide the tick interval by the configured
            // count; otherwise a configured sub-tick interval is fitted into the tick interval.
            if (IsLogScale(ScaleType))
            {
                subTickSettings = tickMarkCalculation.GetSubTickSettings(ScaleType);
            }
            else if (!IsManualScale || tickMarkCalculation.LinearTickIntervalCountSpecified)
            {
                double subTickInterval;
                if (tickMarkCalculation.LinearSubTickIntervalCount != 0)
                {
                    CheckParameter.ForNull(CalculatedScaling, null);
                    // Example: tick interval 10 with 4 sub-intervals gives 2.5; a count of 0 turns
                    // sub-ticks off with an interval of 0.
                    subTickInterval = CalculatedScaling.TickInterval / tickMarkCalculation.LinearSubTickIntervalCount;
                }
                else
                {
                    subTickInterval = 0;
                }

                subTickSettings = new SubTickSettings(
                    tickMarkCalculation.LinearSubTickIntervalCount != 0, 
                    tickMarkCalculation.LinearSubTickIntervalCount, 
                    subTickInterval,
                    tickMarkCalculation.LinearTickIntervalCountSpecified);
            }
            else
            {
                CheckParameter.ForNull(CalculatedScaling, null);
                // Truncated count: tick interval 10 and sub-interval 3 gives 3.
                int numberOfSubTickIntervals = (int)(CalculatedScaling.TickInterval / tickMarkCalculation.LinearSubTickInterval);
                double actualSubTickInterval = (double)tickMarkCalculation.LinearSubTickInterval;

                // A sub-interval wider than the tick interval is replaced by a tenth of it,
                // written back with events suspended and the previous DisableEvents value restored
                // in finally even on exception; the count becomes 10.
                if (tickMarkCalculation.LinearSubTickInterval > CalculatedScaling.TickInterval || numberOfSubTickIntervals < 0)
                {
                    bool linearTickIntervalCountSpecified = tickMarkCalculation.DisableEvents;
                    try
                    {
                        tickMarkCalculation.DisableEvents = true;
                        tickMarkCalculation.LinearSubTickInterval = CalculatedScaling.TickInterval / LogBase10;
                    }
                    finally
                    {
                        tickMarkCalculation.DisableEvents = linearTickIntervalCountSpecified;
                    }
                    numberOfSubTickIntervals = (int)LogBase10;
                }
                else if (numberOfSubTickIntervals > MaxLogDecadesCount)
                {
                    numberOfSubTickIntervals = (int)LogBase10;
                    actualSubTickInterval = CalculatedScaling.TickInterval / numberOfSubTickIntervals;
                }

                subTickSettings = new SubTickSettings(
                    true, 
                    numberOfSubTickIntervals, 
                    actualSubTickInterval,
                    tickMarkCalculation.LinearTickIntervalCountSpecified);
            }

            return subTickSettings;
        }

        private void StoreVariableIds()
        {
            // Replaces the saved list with a new one holding each displayed variable's Guid, in
            // the order of the axis's id list.
            SuperList<TAGuid> variables = _axis.DisplayedVariables.Ids;
            _manualVariableIds = new List<Guid>(variables.Count);
            foreach (var id in variables)
            {
                _manualVariableIds.Add(id.Id);
            }
        }

        public void LoadMemento(Stream stream)
        {
            // Null streams are rejected before anything is restored; the memento is loaded into
            // this object.
            CheckParameter.ForNull(stream, null);
            GraphCommand.LoadMemento(stream, this, null);

            // This will update the display of the autoscaling/log scale buttons in Graph Settings this is
            // an action that is only possible after LoadMemento.
            OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore, null));
        }

        public void OnPropertiesChanged()
        {
            CheckParameter.ForNull(_axis, "axis");
            // Forwards to the parent graph; an axis without a parent does nothing.
            if (_axis.Parent != null)
            {
                _axis.Parent.OnPropertiesChanged();
            }
        }

        public void OffsetManualRange(DoubleRange newRange)
        {
            CheckParameter.ForNull(_axis, "axis");
            DoubleRange oldRange;
            // On a log scale newRange is in log units: it is clamped to -30..30 and compared with
            // the log of the manual range. Example in base 10: current 1..100 is 0..2, and a new
            // 1..3 stores 10..1000.
            if (LogScale)
            {
                oldRange = new DoubleRange(Log(_manualRange.Min), Log(_manualRange.Max));
                DoubleRange clampRange = new DoubleRange(-30.0, 30.0);
                newRange.Min = clampRange.LimitValue(newRange.Min);
                newRange.Max = clampRange.LimitValue(newRange.Max);
            }
            else
            {
                oldRange = _manualRange;
            }

            if (oldRange != newRange)
            {
                _manualRange = LogScale
                    ? new DoubleRange(Antilog(newRange.Min), Antilog(newRange.Max))
                    : newRange;

                StoreVariableIds();
                // The existing scaling is shifted by the change in minimum (1 in the example, in
                // log units) instead of being recalculated; no undo command or SettingsChanged is
                // produced.
                if (ScaleCalculated)
                {
                    CheckParameter.ForNull(_calculatedScaling, null);
                    _calculatedScaling.OffsetRange(newRange.Min - oldRange.Min);
                }

                // Raised whether or not the axis is manually scaled, unlike the ManualRange
                // setter.
                OnManualRangeChanged();
            }
        }

        public DoubleRange GetRangeForStacking(int axisIndex, int axisCount)
        {
            if (CalculatedScaling != null)
            {
                // A remembered unstacked range takes priority over the current scaling, which may
                // already be widened; it is saved only when widening succeeds, and a missing
                // scaling or any invalid range clears it and returns Undefined.
                DoubleRange range = InitialStackRange.Valid ? InitialStackRange : CalculatedScaling.ScaleRange;
                if (range.Valid)
                {
                    DoubleRange extended = ExtendRangeForStacking(range, axisIndex, axisCount);
                    if (extended.Valid)
                    {
                        InitialStackRange = range;
                        return extended;
                    }
                }
            }

            InitialStackRange = DoubleRange.Undefined;
            return DoubleRange.Undefined;
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Change manual scaling to new range.
        /// </summary>
        internal void Zoom(AxisScaling newAxisScaling)
        {
            // Manual mode is switched on through the field, skipping the IsManualScale setter's
            // range copy, undo and SettingsChanged; the ManualRange setter then sees manual mode
            // and rescales with ManualRangeChanged when the range changes.
            CheckParameter.ForNull(newAxisScaling, "The scaling must not be null");
            CheckParameter.ForNull(newAxisScaling.CalculatedScaling, null);
            CheckParameter.ForNull(_axis, "axis");
            var tickCalculation = _axis.TickMarkCalculation as TickCalculation;
            CheckParameter.ForNull(tickCalculation, null);

            if (tickCalculation != null)
            {
                //Turn on manual scale..so scaling changed event will fire in manual range changed. 
                _isManualScale = true;
                ManualRange = newAxisScaling.CalculatedScaling.ScaleRange;

                // A further Rescale(false) runs whether or not the range changed.
                Rescale(false);
                //need to turn off tick settings changed events..otherwise there will be a MORE axes on the bar graph
                var savedState = tickCalculation.DisableEvents;
                tickCalculation.DisableEvents = true;
                try
                {
                    // Linear axes take the zoomed scaling's tick interval with
                    // LinearTickIntervalCountSpecified false and a count of 9; events are
                    // suspended meanwhile and the previous state restored in finally.
                    if (!LogScale)
                    {
                        tickCalculation.LinearTickIntervalCountSpecified = false;
                        tickCalculation.LinearTickIntervalCount = 9;
                        tickCalculation.LinearTickInterval = newAxisScaling.CalculatedScaling.TickInterval;
                    }
                }
                finally
                {
                    tickCalculation.DisableEvents = savedState;
                }
            }
        }

        /// <summary>
        /// Change to new manual scaling.
        /// </summary>
        /// <param name="newMin">new minimum</param>
        /// <param name="newMax">new maximum</param>
        /// <param name="newAxisScaling">axis scaling to use if log scale</param>
        internal void Zoom(double newMin, double newMax, AxisScaling newAxisScaling)
        {
            // Same as the other Zoom but with explicit limits, and it does not call Rescale
            // itself: only the ManualRange setter rescales, and only when the range actually
            // changes. newAxisScaling supplies only the tick interval.
            CheckParameter.ForNull(newAxisScaling, "The scaling must not be null");
            CheckParameter.ForNull(newAxisScaling.CalculatedScaling, null);
            CheckParameter.ForNull(_axis, "axis");
            var tickCalculation = _axis.TickMarkCalculation as TickCalculation;
            CheckParameter.ForNull(tickCalculation, null);

            if (tickCalculation != null)
            {
                _isManualScale = true;
                ManualRange = new DoubleRange(newMin, newMax);

                bool tickMarkCalculationDisableEvents = tickCalculation.DisableEvents;
                tickCalculation.DisableEvents = true;

                try
                {
                    if (!LogScale)
                    {
                        tickCalculation.LinearTickIntervalCountSpecified = false;
                        tickCalculation.LinearTickIntervalCount = 9;
                        tickCalculation.LinearTickInterval = newAxisScaling.CalculatedScaling.TickInterval;
                    }
                }
                finally
                {
                    tickCalculation.DisableEvents = tickMarkCalculationDisableEvents;
                }
            }
        }

        internal AxisScaling CalculateZoomRange(DoubleRange valueRange, bool exactScaling)
        {
            // All four zoom calculations delegate to the current scaling and throw when nothing
            // has been calculated yet.
            CheckParameter.ForNull(_calculatedScaling, null);
            return _calculatedScaling.CalculateZoomRange(this, valueRange, exactScaling);
        }

        internal AxisScaling CalculateZoomRangeOriginalTickInterval(DoubleRange valueRange, bool exactScaling)
        {
            CheckParameter.ForNull(_calculatedScaling, null);
            return _calculatedScaling.CalculateZoomRangeOriginalTickInterval(this, valueRange, exactScaling);
        }

        internal AxisScaling CalculateZoomOutRange()
        {
            CheckParameter.ForNull(_calculatedScaling, null);
            return _calculatedScaling.CalculateZoomOutRange(this);
        }

        internal AxisScaling CalculateZoomInRange()
        {
            CheckParameter.ForNull(_calculatedScaling, null);
            return _calculatedScaling.CalculateZoomInRange(this);
        }

        // Clear manual scaling.
        internal void ClearStacking()
        {
            // Leaves manual mode through the setter, which records undo and raises SettingsChanged
            // only if manual mode was on; the setter then clears the stacking range too, and the
            // line below also clears it for an axis that was already automatic.
            IsManualScale = false;

            // forget old value
            InitialStackRange = DoubleRange.Undefined;
        }

        #endregion

        #region Private methods

        private void OnScalingChanged()
        {
            // Raised regardless of DisableEvents, always with ChangeSource.ByGraph.
            ScalingChanged?.Invoke(this, new AxisEventArgs(_axis, ChangeSource.ByGraph));
        }

        /// <summary>
        /// Extends the original range to account for stacking
        /// </summary>
        private DoubleRange ExtendRangeForStacking(DoubleRange valueRange, int axisIndex, int axisCount)
        {
            // Widens the range so this axis gets its own slot: 10..20 at index 0 of 3 becomes 10 -
            // 10*2 = -10 up to 20, at index 2 becomes 10..40. A single axis or an invalid range is
            // returned unchanged.
            if (axisCount > 1 && valueRange.Valid)
            {
                if (LogScale)
                {
                    // Log scales widen in log space: base 10, 1..10 at index 1 of 2 gives logs
                    // 0..1 widened to 0..2, so 1..100.
                    double min = Log(valueRange.Min);
                    double max = Log(valueRange.Max);
                    double range = max - min;
                    min -= range * (axisCount - axisIndex - 1);
                    max += range * axisIndex;
                    return new DoubleRange(Antilog(min), Antilog(max));
                }

                return new DoubleRange(valueRange.Min - valueRange.Range * (axisCount - axisIndex - 1), valueRange.Max + valueRange.Range * axisIndex);
            }

            return valueRange;
        }

        private AxisScalingMode GetNiceScalingMode(CalculatedScaling initialScaling, AxisScalingMode scalingMode)
        {
            switch (scalingMode)
            {
                case AxisScalingMode.ExpandableBothAfterInitial:
                    return (initialScaling != null) ? AxisScalingMode.ExpandableBoth : AxisScalingMode.Nice;
                case AxisScalingMode.ExpandableMinAfterInitial:
                    return (initialScaling != null) ? AxisScalingMode.ExpandableMin : AxisScalingMode.Nice;
                case AxisScalingMode.ExpandableMaxAfterInitial:
                    return (initialScaling != null) ? AxisScalingMode.ExpandableMax : AxisScalingMode.Nice;
                default:
                    // Modes other than the three AfterInitial ones pass through unchanged.
                    return scalingMode;
            }
        }

        private CalculatedScaling CalculateNiceScale(
            CalculatedScaling originalScaling,
            DoubleRange valuesAttained,
            AxisScalingMode scalingMode, 
            bool ignoreDefaultMinimum, 
            bool defaultVariableMinimumIsZero,
            double minTickInterval)
        {
            CheckParameter.ForNull(_axis, "axis");
            CalculatedScaling calculatedScaling = new CalculatedScaling(_scaleType, _axis);
            bool isDateTimeAxis = _axis.IsDateTimeDisplayed;

            // Date/time axes skip the zero default minimum and expansion and use their own limit
            // calculation, which also sets DateTimeNumberFormat.
            if (!isDateTimeAxis) 
            {
                double originalMinValue = valuesAttained.Min;
                // A positive linear minimum is pulled to zero when the variable defaults to a zero
                // minimum, e.g. 5..20 becomes 0..20; the original 5 is kept for
                // ExpandRangeIfRequired.
                if (defaultVariableMinimumIsZero && !ignoreDefaultMinimum && (valuesAttained.Min > 0.0) && (!LogScale))
                {
                    valuesAttained = new DoubleRange(0.0, valuesAttained.Max);
                }

                // Expansion applies only to linear scales in a non-Nice mode.
                if (scalingMode != AxisScalingMode.Nice && !LogScale)
                {
                    valuesAttained = ExpandRangeIfRequired(originalScaling, valuesAttained, scalingMode, ignoreDefaultMinimum, defaultVariableMinimumIsZero, originalMinValue);
                }

                calculatedScaling.CalculateAxisLimits(valuesAttained, LogScale, minTickInterval, this);
            }
            else
            {
                DateTimeNumberFormat = calculatedScaling.CalculateAxisLimitsLinearDateTime(
                    valuesAttained,
                    minTickInterval,
                    _axis.GetVariableNumberFormat());
            }

            return calculatedScaling;
        }

        private DoubleRange ExpandRangeIfRequired(
            CalculatedScaling scaling,
            DoubleRange valuesAttained,
            AxisScalingMode scalingMode,
            bool ignoreDefaultMinimum, 
            bool defaultVariableMinimumIsZero,
            double originalMinValue)
        {
            DoubleRange effectiveRange = valuesAttained;

            // With the Absolute flag both limits are replaced by their absolute values before
            // deciding and expanding.
            if (AbsoluteScale)
            {
                effectiveRange = new DoubleRange(Math.Abs(effectiveRange.Min), Math.Abs(effectiveRange.Max));
            }

            bool doExpandMinimum;
            bool doExpandMaximum;

            // Decide what to expand.
            DecideWhatToExpand(scaling, effectiveRange, out doExpandMinimum, out doExpandMaximum);

            // Expand range if required. Bug 5258, 5768
            if ((scalingMode == AxisScalingMode.ExpandableMax || scalingMode == AxisScalingMode.ExpandableBoth) && doExpandMaximum)
            {
                // Maximum expansion keeps the minimum: 10..20 becomes 10..25.
                valuesAttained = new DoubleRange(effectiveRange.Min, effectiveRange.Min + (effectiveRange.Range) * ExpandableMultiplier);
            }

            if ((scalingMode == AxisScalingMode.ExpandableMin || scalingMode == AxisScalingMode.ExpandableBoth) && doExpandMinimum)
            {
                // Minimum expansion keeps the maximum: 10..20 becomes 20 - 15 = 5 up to 20.
                valuesAttained = new DoubleRange(effectiveRange.Max - (effectiveRange.Range) * ExpandableMultiplier, effectiveRange.Max);
                // A zero default minimum still applies when the data started above zero before the
                // earlier adjustment.
                if (defaultVariableMinimumIsZero && !ignoreDefaultMinimum && (originalMinValue > 0.0))
                {
                    valuesAttained = new DoubleRange(0.0, valuesAttained.Max);
                }
            }

            return valuesAttained;
        }

        private void DecideWhatToExpand(CalculatedScaling scaling, DoubleRange valueRange, out bool doExpandMinimum, out bool doExpandMaximum)
        {
            doExpandMinimum = false;
            doExpandMaximum = false;

            // Without a previous scaling only a degenerate range (width at most 1e-35) expands
            // both ends; otherwise an end expands when the data goes past the previous initial
            // values on that side.
            if (scaling == null)
            {
                // No original scaling, set to min formula if needed.
                if (Math.Abs(valueRange.Range) <= 1e-35)
                {
                    doExpandMinimum = true;
                    doExpandMaximum = true;
                }
            }
            else
            {
                if (scaling.InitialValues.Max < scaling.InitialValues.Min)
                {
                    // We have infinity in min or max, set to min formula
                    doExpandMinimum = true;
                    doExpandMaximum = true;
                }
                else
                {
                    if (valueRange.Min < scaling.InitialValues.Min)
                    {
                        doExpandMinimum = true;
                    }

                    if (valueRange.Max > scaling.InitialValues.Max)
                    {
                        doExpandMaximum = true;
                    }
                }
            }
        }

        private void CheckAccidentalNiceScaling(
            CalculatedScaling fullScaling,
            DoubleRange valueRange,
            double minTickInterval, 
            bool defaultVariableMinimumIsZero, 
            bool ignoreDefaultMinimum,
            ITickCalculation tickMarkCalculation)
        {
            // Recalculate with nice scaling.
            CalculatedScaling niceScaling = 
                CalculateNiceScale(null, valueRange, AxisScalingMode.Nice, ignoreDefaultMinimum, defaultVariableMinimumIsZero, minTickInterval);

            // The full-scale result counts as nice when both limits match a fresh Nice calculation
            // within 1e-30 and the tick count (if specified) or the interval also match; it is
            // then rebuilt from the nice limits and interval.
            if (Math.Abs(fullScaling.Min - niceScaling.Min) < 1e-30 && Math.Abs(fullScaling.Max - niceScaling.Max) < 1e-30 &&
                (tickMarkCalculation.LinearTickIntervalCountSpecified
                    ? niceScaling.NumberOfTickIntervals == tickMarkCalculation.LinearTickIntervalCount
                    : DoubleRange.AreValuesEqual(niceScaling.TickInterval, tickMarkCalculation.LinearTickInterval)))
            {
                fullScaling.SetFullScale(niceScaling.ScaleRange, tickMarkCalculation.LinearTickIntervalCountSpecified, niceScaling.NumberOfTickIntervals, niceScaling.TickInterval);
                fullScaling.IsNiceScaling = true;
            }
            else
            {
                fullScaling.IsNiceScaling = false;
            }
        }

        private void CheckManualRange(double value)
        {
            // Linear scales accept any value here; log scales reject limits outside
            // Antilog(-30)..Antilog(30) with a localized message.
            if (LogScale)
            {
                double minimum = Antilog(-30.0);
                double maximum = Antilog(30.0);
                if (value < minimum || value > maximum)
                {
                    string message = string.Format(Resources.ManualRange_OutOfRange, minimum, maximum);
                    throw new PropertyValueOutOfRangeException("value", value, message, Resources.AxisSettings_Title);
                }
            }
        }

        #region Event handling

        private void OnSettingsChanged(LocalAxisEventArgs eventArgs)
        {
            CheckParameter.ForNull(eventArgs, null);
            // The memento is stored before listeners run and even when events are disabled, so the
            // command always gets its post-change state.
            if (eventArgs.Command != null)
            {
                eventArgs.Command.StoreMementoNew(this, null);
            }

            if (!_disableEvents)
            {
                SettingsChanged?.Invoke(this, eventArgs);
            }
        }

        private void OnManualRangeChanged()
        {
            if (!_disableEvents)
            {
                ManualRangeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private GraphCommandAutoStore StartChangeSettings([Localizable(false)] string propertyName)
        {
            // Each call creates a new command tagged AxisScalingChanged with the pooled undo text
            // for the property name.
            return new GraphCommandAutoStore(
                this,
                GraphAction.AxisScalingChanged,
                GraphStringPool.Instance.GetUndoString(propertyName));
        }
        #endregion

        #region xxx stuff

        // Called after loading a series of settings for auto/manual scaling, which may conflict
        internal bool AnyManualVariableIdsPresent(VariableDisplayCollection variables)
        {
            // False when no ids were saved or none is in the collection; the loop stops at the
            // first match.
            if (_manualVariableIds != null && _manualVariableIds.Count > 0)
            {
                bool anyFound = false;
                foreach (var id in _manualVariableIds)
                {
                    if (variables.Contains(id))
                    {
                        anyFound = true;
                        break;
                    }
                }

                return anyFound;
            }

            return false;
        }

        private void Rescale(bool doResetScaling)
        {
            // True drops the previous result, so a later CalculateScale sees no initial scaling
            // and AfterInitial modes compute plain Nice; false keeps it as the baseline for
            // expansion.
            if (doResetScaling)
            {
                ResetScaling();
            }

            // if we're local scaling, then the axis var manager of this axis won't know to rescale no matter what, so
            // handle the rescaling in our own axis definition rather than the parent, so that we can localize scaling
            // changes
            if (!IsLocalScaling)
            {
                _axis.Rescale();
            }
        }
        #endregion
        #endregion
    }
}
