using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
	/// <summary>
	/// Class specifying all properties of axis scaling
	/// </summary>
	public class AxisScaling : IAxisScaling, IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
	{
		/// <summary>
		/// Minimum allowable number of log decades count.
		/// </summary>
		public const int MinLogDecadesCount = 1;

		/// <summary>
		/// The maximum allowable number of log decades count.
		/// </summary>
		public const int MaxLogDecadesCount = 100;
        
		/// <summary>
		/// Constant by which value will be expanded.
		/// </summary>
		private const double ExpandableMultiplier = 1.5;

		/// <summary>
		/// Log base 10
		/// </summary>
		private const double LogBase10 = 10;
		
		/// <summary>
		/// Version of the extra data saved in the Graph Data object.
		/// </summary>
		private const int ObjectVersion = 2;

		/// <summary>
		/// Keep track of how many axis scalings have been created
		/// </summary>
		private static int _objectCount;
		
		/// <summary>
		/// Axis which the scaling applies to.
		/// </summary>
		private readonly AxisDefinition _axis;
		
		/// <summary>
		/// Scale type.
		/// </summary>
		private AxisScaleTypes _scaleType;

		/// <summary>
		/// Boolean indicating whether axis scaling is manual or not.
		/// </summary>
		private bool _isManualScale = false;

		/// <summary>
		/// scaling mode while auto scalling.
		/// </summary>
		private AxisScalingMode _autoScalingMode = AxisScalingMode.Zero;

		/// <summary>
		/// Scaling Mode while manual scalling.
		/// </summary>
		private AxisScalingMode _manualScalingMode;

		/// <summary>
		/// Axis scaling log base one.
		/// </summary>
		private LogBase _logBase;

		/// <summary>
		/// Range specified by user while manual scaling.
		/// </summary>
		private DoubleRange _manualRange = DoubleRange.Undefined;

		/// <summary>
		/// Range calculated by the calculator. Auto scaling only.
		/// </summary>
		private CalculatedScaling _calculatedScaling;

		/// <summary>
		/// The variable associated with a manual range.  This is only filled in
		/// for a manual range, but we'll save it from the manual range as it's being set.
		/// </summary>
		private List<Guid> _manualVariableIds;

		/// <summary>
		/// Offset.
		/// </summary>
		private double _offset;

		/// <summary>
		/// Flag to keep track of disabling events here
		/// </summary>
		private bool _disableEvents;

		/// <summary>
		/// Instance number
		/// </summary>
		public int ThisObjectCount { get; private set; }
		#region Constructor, overloaded methods

		/// <summary>
		/// Constructor of AxisScaling.
		/// </summary>
		/// <param name="axis">The axis which the scaling applies to.</param>
		public AxisScaling(AxisDefinition axis)
		{
			CheckParameter.ForNull(axis, "Axis");
			// Post-increment, so the first instance is numbered 0.
			ThisObjectCount = _objectCount++;
			_autoScalingMode = AxisScalingMode.Zero;
			_manualScalingMode = AxisScalingMode.SelectRange;
			_axis = axis;
			InitialStackRange = DoubleRange.Undefined;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="source">Specifies the source AxisScaling object</param>
		public AxisScaling(AxisScaling source)
		{
			CheckParameter.ForNull(source);
			ThisObjectCount = _objectCount++;
			_scaleType = source.ScaleType;
			_isManualScale = source.IsManualScale;
			_autoScalingMode = source._autoScalingMode;
			_manualScalingMode = source._manualScalingMode;
			_logBase = source._logBase;
			// The calculated scaling is shared, not cloned, so both objects refer to the same
			// instance.
			_calculatedScaling = source._calculatedScaling; // Use shallow copy to leave calculation correct
			_manualRange = source._manualRange;
			// The variable id list is shared with the source as well.
			_manualVariableIds = source._manualVariableIds;
			_offset = source._offset;
			_axis = source.Axis;
			InitialStackRange = source.InitialStackRange;
		}

		/// <summary>
		/// Copy constructor for a new axis.
		/// </summary>
		/// <param name="axis">Specifies the axis object</param>
		/// <param name="source">Specifies the source AxisScaling object</param>
		internal AxisScaling(AxisDefinition axis, AxisScaling source)
		{
			CheckParameter.ForNull(axis, nameof(axis));
			CheckParameter.ForNull(source);
			ThisObjectCount = _objectCount++;
			_scaleType = source._scaleType;
			_isManualScale = source._isManualScale;
			_autoScalingMode = source._autoScalingMode;
			_manualScalingMode = source._manualScalingMode;
			_logBase = source._logBase;
			_calculatedScaling = source._calculatedScaling; // Use shallow copy to leave calculation correct
			_manualRange = source._manualRange;
			_manualVariableIds = source._manualVariableIds;
			_offset = source._offset;
			// Every setting is taken from the source, but the new scaling belongs to the given
			// axis.
			_axis = axis;
			InitialStackRange = source.InitialStackRange;
		}

		#endregion

		#region Events

		/// <summary>
		/// Event raised when the scaling has been changed.
		/// </summary>
		public event EventHandler<AxisEventArgs> ScalingChanged;

		/// <summary>
		/// Event raised when some settings, such as manual or auto scaling has been changed.
		/// </summary>
		public event EventHandler<LocalAxisEventArgs> SettingsChanged;

		/// <summary>
		/// Event raised when the manual range has been changed.
		/// </summary>
		public event EventHandler<EventArgs> ManualRangeChanged;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets/Sets the Axis Scaling Mode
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
				if ((_scaleType & ~AxisScaleTypes.All) != 0)
				{
					var errorMessage = AxisDefinition.MakeAxisFailureString("Invalid axis scale type");
					throw new ArgumentOutOfRangeException(nameof(value), value, errorMessage);
				}
				if (_scaleType != value)
				{
					_scaleType = value;
					Rescale(true);
				}
			}
		}

		/// <summary>
		/// Gets/Sets the log base.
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
				if (_logBase != value)
				{
					_logBase = value;
					Rescale(true);
				}
			}
		}

		/// <summary>
		/// Gets the value of the log base in double notation, 10 for Base10, e for Natural.
		/// </summary>
		[Browsable(false)]
		public double LogBaseValue => _logBase == LogBase.Base10 ? LogBase10 : Math.E;

		/// <summary>
		/// Gets a value indicating whether the axis uses/should use a log base 10 scale.
		/// </summary>
		[Browsable(false)]
		public bool IsLogBase10 => _logBase == LogBase.Base10;

		/// <summary>
		/// Gets a value indicating whether the axis uses/should use a log base e scale.
		/// </summary>
		[Browsable(false)]
		public bool IsNaturalLog => _logBase == LogBase.Natural;

		/// <summary>
		/// Auto scaling mode.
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
				CheckParameter.ForOutOfRange((int)value, (int)AxisScalingMode.Zero, (int)AxisScalingMode.MinAndMax,
					"Invalid axis scaling mode.");
				CheckParameter.ForNull(_axis, "axis");
				// The effective mode is compared, not the field. Changing the auto mode while
				// manual, normalized or time-clamped leaves the axis as it is and does not
				// rescale.
				AxisScalingMode previousMode = CurrentScalingMode;
				_autoScalingMode = value;
				if (previousMode != CurrentScalingMode)
				{
					Rescale(false);
				}
			}
		}

		/// <summary>
		/// Manual scaling mode.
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
				CheckParameter.ForOutOfRange((int)value, (int)AxisScalingMode.Zero, (int)AxisScalingMode.MinAndMax,
					"Invalid axis scaling mode.");
				CheckParameter.ForNull(_axis, "axis");
				// Same as for the auto mode: only a change to the effective mode rescales.
				AxisScalingMode previousMode = CurrentScalingMode;
				_manualScalingMode = value;
				if (previousMode != CurrentScalingMode)
				{
					Rescale(false);
				}
			}
		}

		/// <summary>
		/// Gets the current scaling mode for this axis, automatic, manual or normalized.
		/// </summary>
		[Browsable(false)]
		public AxisScalingMode CurrentScalingMode
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				AxisScalingMode retVal;
				if (_isManualScale)
				{
					retVal = _manualScalingMode;
				}
				else
				{
					// Normalized auto scaling always fills exactly 0..1, so nice rounding is
					// skipped.
					if (NormalizedScale)
					{
						// Always use select range if normalized
						retVal = AxisScalingMode.SelectRange;
					}
					else
					{
						retVal = AutoScalingMode;
						if (_axis.Horizontal)
						{
							// For time-based scales don't snap to a tick mark always when in the delayed update mode.
							if (_axis.Parent is { DelayedUpdateEnabled: true })
							{
								var var = _axis.FirstDisplayVariable;
								if (var != null)
								{
									// On a horizontal time axis with delayed updates the scale is
									// fixed at ScaleMaxOnly, whatever AutoScalingMode says.
									if (var.Id == VariableConstants.TimeSeconds ||
										var.Id == VariableConstants.ZoneTimeSeconds ||
										var.Id == VariableConstants.GlobalTimeSeconds ||
										var.Id == VariableConstants.GlobalTimeMinutes ||
										var.Id == VariableConstants.ClockTime ||
										var.Id == VariableConstants.ExperimentTimeSeconds)
									{
										retVal = AxisScalingMode.ScaleMaxOnly;
									}
								}
							}
						}
					}
				}
				return retVal;
			}
		}

		/// <summary>
		/// Gets/Sets the amount by which this axis is offset from the left of the graph pane.
		/// </summary>
		[Browsable(false)]
		public double Offset
		{
			get
			{
				return _offset;
			}

			set
			{
				_offset = value;
			}
		}

		/// <summary>
		/// Gets/Sets the maximum value of the manual range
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
					var command = StartChangeSettings(nameof(MaxManualRange));
					ManualRange = new DoubleRange(_manualRange.Min, value);
					// The command is created before the range changes, so undo can restore the
					// previous values.
					OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
				}
			}
		}

		/// <summary>
		/// Gets/Sets the minimum value of the manual range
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
					var command = StartChangeSettings(nameof(MinManualRange));
					ManualRange = new DoubleRange(value, _manualRange.Max);
					OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
				}
			}
		}

		/// <summary>
		/// Manual range.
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
				DoubleRange orderedRange = value;
				// The range is ordered before checking, so 10..1 is stored as 1..10. On a log axis
				// both ends must lie within Antilog(±30), otherwise an exception is thrown.
				orderedRange.Order();
				CheckManualRange(orderedRange.Min);
				CheckManualRange(orderedRange.Max);
				if (_manualRange != orderedRange)
				{
					_manualRange = orderedRange;
					// The displayed variables are recorded with every new manual range.
					// AnyManualVariableIdsPresent later matches against them.
					StoreVariableIds();
					// While auto scaling is on, the range is stored silently. It takes effect, and
					// raises events, only once the axis becomes manual.
					if (IsManualScale)
					{
						// Recalculate scaling based on manual values.
						Rescale(false);
						OnManualRangeChanged();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the log decades count.  Note that this has no meaning except on a log axis.
		/// This is rarely used by the user anymore in the Trios user interface so the use is
		/// limited to certain cases and should not be set may if the axis is not log.
		/// </summary>
		[Browsable(false)]
		public int LogDecadesCount
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				if (LogScale)
				{
					// Ranges that are not positive, and linear axes, report the minimum count of
					// 1.
					if ((_manualRange.Min > 0) && (_manualRange.Max > 0))
					{
						var minLog = Log(_manualRange.Min);
						var maxLog = Log(_manualRange.Max);
						// The count is truncated to whole decades. Example: base 10, 1..1000 gives
						// 3, while 1..500 gives 2 (2.69 cut down).
						return (int)(maxLog - minLog);
					}
				}
				return MinLogDecadesCount;
			}

			set
			{
				CheckParameter.ForNull(_axis, "axis");
				if ((value < MinLogDecadesCount) || (value > MaxLogDecadesCount))
				{
					var errorText = string.Format(Properties.Resources.LogDecadesCount_OutOfRange,
						MinLogDecadesCount, MaxLogDecadesCount);
					throw new PropertyValueOutOfRangeException(nameof(value), value, errorText,
						Properties.Resources.AxisSettings_Title);
				}

				// Do NOT go through manual range, it throws exceptions if the value is too big.
				var minLog = Log(_manualRange.Min);
				// Example: base 10, minimum 1, count 3 gives minLog 0 and maximum 10^3 = 1000. The
				// minimum is kept.
				var max = Antilog(minLog + value);

				if (!DoubleRange.AreValuesEqual(_manualRange.Max, max))
				{
					var command = StartChangeSettings(nameof(LogDecadesCount));
					ManualRange = new DoubleRange(_manualRange.Min, Antilog(minLog + value));
					OnSettingsChanged(new LocalAxisEventArgs(AxisAction.None, AxisPartChanged.Ignore, command));
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether axis scaling is manual or not.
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
					if (value == false)
					{
						// When leaving manual mode, the remembered stacking base is dropped so
						// stacking restarts from the automatic range.
						InitialStackRange = DoubleRange.Undefined;
					}
					var command = StartChangeSettings(nameof(IsManualScale));
					var action = AxisAction.Rescale;
					// On the switch to manual, the range on screen becomes the manual range and
					// the tick layout is kept, so the view does not jump. Only a redraw is then
					// needed, not a rescale.
					if (value && (_calculatedScaling != null))
					{
						_manualRange = _calculatedScaling.ScaleRange;
						StoreVariableIds();
						if (!LogScale)
						{
							// The tick settings are copied only for local scaling and linear axes.
							// Log ticks come from decades.
							if (IsLocalScaling)
							{
								CheckParameter.ForNull(_axis.TickMarkCalculation, "axis.TickMarkCalculation");
								_axis.TickMarkCalculation.LinearTickIntervalCountSpecified = _calculatedScaling.NumberOfTickIntervalsSpecified;
								_axis.TickMarkCalculation.LinearTickIntervalCount = _calculatedScaling.NumberOfTickIntervals;
								_axis.TickMarkCalculation.LinearTickInterval = _calculatedScaling.TickInterval;
							}
						}
						action = AxisAction.Redraw;
					}
					// The flag is set just before the event, so the memento stored by the command
					// records the new state.
					_isManualScale = value;
					OnSettingsChanged(new LocalAxisEventArgs(action, AxisPartChanged.Ignore, command));
				}
			}
		}

		/// <summary>
		/// Gets or preferably sets a value indicating whether to plot the y axis in log mode or not.
		/// </summary>
		public bool LogScale
		{
			get
			{
				return IsLogScale(_scaleType);
			}
			set
			{
				// Only one of any scale types can be set at a time.  When you change log
				// scale we must autoscale in general.  This property does cause graphs to be
				// Drawn, but not any complicated code (like assembling or calculating ranges)
				// so these properties are OK to use.
				_isManualScale = false;
				// A stacking base from the previous scale type would be in the wrong units, so it
				// is cleared.
				InitialStackRange = DoubleRange.Undefined;
				// Only the Log bit is toggled. Other scale-type bits stay as they are.
				ScaleType = value ? _scaleType | AxisScaleTypes.Log : _scaleType & ~AxisScaleTypes.Log;
			}
		}

		/// <summary>
		/// Gets or preferably sets a value indicating whether to plot the y axis in absolute mode or not.
		/// </summary>
		public bool AbsoluteScale
		{
			get
			{
				return IsAbsoluteScale(_scaleType);
			}
			set
			{
				// Only one of any scale types can be set at a time.  When you change log
				// scale we must autoscale in general.  This property does cause graphs to be
				// Drawn, but not any complicated code (like assembling or calculating ranges)
				// so these properties are OK to use.
				InitialStackRange = DoubleRange.Undefined;
				ScaleType = value ? _scaleType | AxisScaleTypes.Absolute : _scaleType & ~AxisScaleTypes.Absolute;
			}
		}

		/// <summary>
		/// Gets or preferably sets a value indicating whether to plot the y axis in normalized mode or not.
		/// </summary>
		public bool NormalizedScale
		{
			get
			{
				return IsNormalizedScale(_scaleType);
			}
			set
			{
				// Only one of any scale types can be set at a time.  When you change normalized
				// scale we must autoscale in general.  This property does cause graphs to be
				// Drawn, but not any complicated code (like assembling or calculating ranges)
				// so these properties are OK to use.
				InitialStackRange = DoubleRange.Undefined;
				ScaleType = value ? _scaleType | AxisScaleTypes.Normalized : _scaleType & ~AxisScaleTypes.Normalized;
			}
		}

		/// <summary>
		/// Gets or preferably sets a value indicating whether to plot the y axis in inverted mode or not.
		/// </summary>
		public bool InvertedScale
		{
			get
			{
				return IsInvertedScale(_scaleType);
			}
			set
			{
				// Only one of any scale types can be set at a time.  When you change normalized
				// scale we must autoscale in general.  This property does cause graphs to be
				// Drawn, but not any complicated code (like assembling or calculating ranges)
				// so these properties are OK to use.
				ScaleType = value ? _scaleType | AxisScaleTypes.Inverted : _scaleType & ~AxisScaleTypes.Inverted;
			}
		}

		/// <summary>
		/// A value indicating whether the scale has been calculated or not.
		/// </summary>
		public bool ScaleCalculated
		{
			get
			{
				return _calculatedScaling != null;
			}
		}

		/// <summary>
		/// The calculated scaling in display units.  May be null if the scaling hasn't been calculated yet.
		/// </summary>
		[Browsable(false)]
		public ICalculatedScaling CalculatedScaling
		{
			get
			{
				return _calculatedScaling;
			}
		}

		/// <summary>
		/// Gets the minimum of the calculated scaling in base units, or zero if the scaling
		/// hasn't been calculated yet.
		/// </summary>
		[Browsable(false)]
		public double ScalingMinBaseUnits
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				return _calculatedScaling != null ? _axis.DisplayValueToBaseValue(_calculatedScaling.Min) : 0;
			}
		}

		/// <summary>
		/// Gets the maximum of the calculated scaling in base units, or zero
		/// if the scaling hasn't been calculated yet.
		/// </summary>
		[Browsable(false)]
		public double ScalingMaxBaseUnits
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				return _calculatedScaling != null ? _axis.DisplayValueToBaseValue(_calculatedScaling.Max) : 0;
			}
		}

		/// <summary>
		/// Gets the AxisDefinition for this axis scaling.
		/// </summary>
		[Browsable(false)]
		public AxisDefinition Axis
		{
			get
			{
				return _axis;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether events are disabled or not.
		/// </summary>
		[Browsable(false)]
		public bool DisableEvents
		{
			get
			{
				return _disableEvents;
			}

			set
			{
				_disableEvents = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether we are in the middle of an undo or not.
		/// </summary>
		public bool Undoing
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				return (_axis.Parent != null) && _axis.Parent.Undoing;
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

		/// <summary>
		/// Gets a value indicating whether an undo command can be stored or not.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				CheckParameter.ForNull(_axis, "axis");
				return (_axis.Parent != null) && _axis.Parent.CanUndo;
			}
		}

		#endregion

		#region Object Properties

		/// <summary>
		/// Gets the type Id of the graph object.
		/// </summary>
		public short ObjectTypeId
		{
			get
			{
				return 0x2203;
			}
		}

		/// <summary>
		/// Gets version of the extra data for this object
		/// </summary>
		public byte Version
		{
			get
			{
				return ObjectVersion;
			}
		}

		/// <summary>
		/// Gets the number format used for the minimum and maximum range
		/// when it is displaying a date/time.
		/// </summary>
		[Browsable(false)]
		public DoubleFormatter.DoubleFormat DateTimeNumberFormat { get; private set; }

		#endregion

		public bool IsLocalScaling { get; set; }

		private DoubleRange InitialStackRange { get; set; }

		#region Static Comparators

		/// <summary>
		/// Checks whether the axis uses log scale or not.
		/// </summary>
		/// <param name="scaleType">Specifies the scale type</param>
		/// <returns>True if the axis is in log mode, false if not</returns>
		public static bool IsLogScale(AxisScaleTypes scaleType)
		{
			return ((scaleType & AxisScaleTypes.Log) != 0);
		}

		/// <summary>
		/// Checks whether the axis uses absolute scale or not.
		/// </summary>
		/// <param name="scaleType">Specifies the scale type</param>
		/// <returns>True if the axis is in absolute mode, false if not</returns>
		public static bool IsAbsoluteScale(AxisScaleTypes scaleType)
		{
			return ((scaleType & AxisScaleTypes.Absolute) != 0);
		}

		/// <summary>
		/// Checks whether the axis uses normalized scale or not.
		/// </summary>
		/// <param name="scaleType">Specifies the scale type</param>
		/// <returns>True if the axis is in normalized mode, false if not</returns>
		public static bool IsNormalizedScale(AxisScaleTypes scaleType)
		{
			return ((scaleType & AxisScaleTypes.Normalized) != 0);
		}

		/// <summary>
		/// Checks whether the axis uses inverted scale or not.
		/// </summary>
		/// <param name="scaleType">Specifies the scale type</param>
		/// <returns>True if the axis is in inverted mode, false if not</returns>
		public static bool IsInvertedScale(AxisScaleTypes scaleType)
		{
			return ((scaleType & AxisScaleTypes.Inverted) != 0);
		}

		/// <summary>
		/// Checks if one object is equal to another or not
		/// </summary>
		/// <param name="left">Specifies left item</param>
		/// <param name="right">Specifies right item</param>
		/// <returns>True if left is equal to right otherwise false</returns>
		public static bool operator == (AxisScaling left, AxisScaling right)
		{
			if (ReferenceEquals(left, null))
			{
				return ReferenceEquals(right, null);
			}

			return left.Equals(right);
		}

		/// <summary>
		/// Checks if one object is not equal to another or not
		/// </summary>
		/// <param name="left">Specifies left item</param>
		/// <param name="right">Specifies right item</param>
		/// <returns>True if left is not equal to right otherwise false</returns>
		public static bool operator != (AxisScaling left, AxisScaling right)
		{
			if (ReferenceEquals(left, null))
			{
				return !ReferenceEquals(right, null);
			}

			return !left.Equals(right);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Resets the axis scaling to its default values.
		/// </summary>
		public void ResetToDefaults()
		{
			// The ScaleType and IsManualScale setters can trigger a rescale, and IsManualScale can
			// record an undo step. The log base is set directly, so it raises nothing.
			ScaleType = AxisScaleTypes.Linear;
			IsManualScale = false;
			_logBase = LogBase.Base10;
			ManualRange = DoubleRange.Undefined;
			Offset = 0.0;
		}

		/// <summary>
		/// Calculates automatic or manual scales.
		/// </summary>
		/// <param name="valuesAttained">Values attained in system units.</param>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero">Indicates that the minimum default value is zero.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		public void CalculateScale(DoubleRange valuesAttained, double minTickInterval,
			bool defaultVariableMinimumIsZero, bool doUpdateIntervals, bool allowSmallScales = false)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculateScale(valuesAttained, minTickInterval, defaultVariableMinimumIsZero, doUpdateIntervals, _axis.TickMarkCalculation, allowSmallScales);
		}

		/// <summary>
		/// Calculates automatic or manual scales.
		/// </summary>
		/// <param name="valuesAttained">Values attained in system units.</param>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero">Indicates that the minimum default value is zero.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="tickMarkCalculation">The linear tick mark calculation to use.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		public void CalculateScale(DoubleRange valuesAttained, double minTickInterval,
								   bool defaultVariableMinimumIsZero, bool doUpdateIntervals,
								   ITickCalculation tickMarkCalculation, bool allowSmallScales = false)
		{
			if (_isManualScale)
			{
				CalculateManualScale(minTickInterval, doUpdateIntervals, tickMarkCalculation, allowSmallScales);
			}
			else
			{
				CalculateAutomaticScale(valuesAttained, minTickInterval, defaultVariableMinimumIsZero, doUpdateIntervals,
					tickMarkCalculation, allowSmallScales);
			}
		}

		/// <summary>
		/// Calculates automatic scales.
		/// </summary>
		/// <param name="valuesAttained">Values attained in system units.</param>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero">Indicates that the minimum default value is zero.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="tickMarkCalculation">The linear tick mark calculation to use.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		private void CalculateAutomaticScale(DoubleRange valuesAttained, double minTickInterval,
			bool defaultVariableMinimumIsZero, bool doUpdateIntervals, ITickCalculation tickMarkCalculation
			, bool allowSmallScales)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling newScaling = null;
			int stackingIndex = 0;
			// stackingIndex is only set when the axis is asked. It is read only when stackingCount
			// > 0, which never happens for local scaling.
			int stackingCount = IsLocalScaling ? 0 : _axis.GetAxisStackingSettings(out stackingIndex);
			if (NormalizedScale)
			{
				// The values to attain must cover the whole scale and must not be valid
				// Fake what we need directly
				if (LogScale)
				{
					// Normalized data spans 0..1, which in log form is Antilog(0)..Antilog(1):
					// 1..10 for base 10, or 1..e.
					newScaling = CalculateScale(_calculatedScaling, new DoubleRange(Antilog(0.0), Antilog(1.0)),
						minTickInterval, defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
				}
				else
				{
					newScaling = CalculateScale(_calculatedScaling, new DoubleRange(0, 1), minTickInterval,
						defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
				}
			}
			else if (!LogScale || valuesAttained.Valid) // don't autoscale a log graph to invalid values
			{
				newScaling = CalculateScale(_calculatedScaling, valuesAttained, minTickInterval,
					defaultVariableMinimumIsZero, false, tickMarkCalculation, allowSmallScales);
			}
			// Abort the stacking; we have nothing to work with.
			if (stackingCount > 0 && _axis.Vertical && newScaling != null )
			{
				var stackedScale = ExtendRangeForStacking(newScaling.ScaleRange, stackingIndex, stackingCount);
				// The second pass uses the axis's own tick calculation and does not pass
				// allowSmallScales, so its small-scale check runs with the default.
				newScaling = CalculateScale(newScaling, stackedScale, minTickInterval, defaultVariableMinimumIsZero, false);
			}

			UpdateScale(doUpdateIntervals, newScaling);
		}

		/// <summary>
		/// Calculates automatic scales.  Method called from external sources (the old code).
		/// </summary>
		/// <param name="valuesAttained">Values attained in system units.</param>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero">Indicates that the minimum default value is zero.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		public void CalculateAutomaticScale(DoubleRange valuesAttained, double minTickInterval,
			bool defaultVariableMinimumIsZero, bool doUpdateIntervals, bool allowSmallScales)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling newScaling = null;
			int stackingIndex = 0;
			int stackingCount = IsLocalScaling ? 0 : _axis.GetAxisStackingSettings(out stackingIndex);
			if (NormalizedScale)
			{
				// The values to attain must cover the whole scale and must not be valid
				// Fake what we need directly
				if (LogScale)
				{
					newScaling = CalculateScale(_calculatedScaling, new DoubleRange(Antilog(0.0), Antilog(1.0)),
						minTickInterval, defaultVariableMinimumIsZero, false, _axis.TickMarkCalculation, allowSmallScales);
				}
				else
				{
					newScaling = CalculateScale(_calculatedScaling, new DoubleRange(0, 1), minTickInterval,
						defaultVariableMinimumIsZero, false, _axis.TickMarkCalculation, allowSmallScales);
				}
			}
			else if (!LogScale || valuesAttained.Valid) // don't autoscale a log graph to invalid values
			{
				newScaling = CalculateScale(_calculatedScaling, valuesAttained, minTickInterval,
					defaultVariableMinimumIsZero, false, _axis.TickMarkCalculation, allowSmallScales);
			}

			// Abort the stacking; we have nothing to work with.
			if (stackingCount > 0 && _axis.Vertical && newScaling != null )
			{
				var stackedScale = ExtendRangeForStacking(newScaling.ScaleRange, stackingIndex, stackingCount);
				newScaling = CalculateScale(newScaling, stackedScale, minTickInterval, defaultVariableMinimumIsZero, false);
			}

			UpdateScale(doUpdateIntervals, newScaling);
		}

		/// <summary>
		/// Calculates manual scale.
		/// </summary>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="tickMarkCalculation">The tick mark calculation to use.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		private void CalculateManualScale(double minTickInterval, bool doUpdateIntervals, ITickCalculation tickMarkCalculation, bool allowSmallScales)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling newScaling = null;
			int stackingIndex = 0;
			int stackingCount = IsLocalScaling ? 0 : _axis.GetAxisStackingSettings(out stackingIndex);
			// A log axis with an invalid manual range gets no scaling at all. A null scaling is
			// stored and ScalingChanged still fires.
			if (!LogScale || _manualRange.Valid)
			{
				if (stackingCount > 0 && _axis.Vertical)
				{
					var stackedScale = ExtendRangeForStacking(_manualRange, stackingIndex, stackingCount);
					// A manual range on a vertical stacked axis is widened the same way as an
					// automatic one. The stored manual range itself stays unwidened.
					newScaling = CalculateScale(_calculatedScaling, stackedScale, minTickInterval, false, true, tickMarkCalculation, allowSmallScales);
				}
				else
				{
					newScaling = CalculateScale(_calculatedScaling, _manualRange, minTickInterval, false, true, tickMarkCalculation, allowSmallScales);
				}
			}

			UpdateScale(doUpdateIntervals, newScaling);
		}

		/// <summary>
		/// Calculates manual scale.
		/// </summary>
		/// <param name="minTickInterval">Minimum value of the tick interval.</param>
		/// <param name="doUpdateIntervals">Update tick and subtick intervals and specific flags.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		public void CalculateManualScale(double minTickInterval, bool doUpdateIntervals, bool allowSmallScales)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling newScaling = null;
			int stackingIndex = 0;
			int stackingCount = IsLocalScaling ? 0 : _axis.GetAxisStackingSettings(out stackingIndex);
			// Same logic as the private overload, but it always uses the axis's own tick
			// calculation.
			if (!LogScale || _manualRange.Valid)
			{
				if (stackingCount > 0 && _axis.Vertical)
				{
					var stackedScale = ExtendRangeForStacking(_manualRange, stackingIndex, stackingCount);
					newScaling = CalculateScale(_calculatedScaling, stackedScale, minTickInterval, false, true, _axis.TickMarkCalculation, allowSmallScales);
				}
				else
				{
					newScaling = CalculateScale(_calculatedScaling, _manualRange, minTickInterval, false, true, _axis.TickMarkCalculation, allowSmallScales);
				}
			}

			UpdateScale(doUpdateIntervals, newScaling);
		}

		/// <summary>
		/// Used internally to update the scale once it has been calculated.
		/// </summary>
		/// <param name="doUpdateIntervals"></param>
		/// <param name="newScaling"></param>
		private void UpdateScale(bool doUpdateIntervals, CalculatedScaling newScaling)
		{
			// The scaling is stored, and ticks are fixed, before ScalingChanged fires, so handlers
			// see the new values.
			SetCalculatedScale(doUpdateIntervals, newScaling);
			OnScalingChanged();
		}

		private void SetCalculatedScale(bool doUpdateIntervals, CalculatedScaling newScaling)
		{
			_calculatedScaling = newScaling;
			if (doUpdateIntervals)
			{
				// Tick intervals are adjusted only on request. The manual flag is passed because
				// manual and auto modes treat the user's tick settings differently.
				_axis.FixTickIntervals(_isManualScale, this);
			}
		}

		/// <summary>
		/// Calculates the ideal scale that contains the valueRange specified.
		/// </summary>
		///
		/// <param name="initialScaling">The scaling the axis was previously set to.
		/// Used to decide what to expand if isManual is false.</param>
		/// <param name="valueRange">The range of available values to work with.</param>
		/// <param name="minTickInterval">The minimum value for the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero"></param>
		/// <param name="ignoreDefaultMinimum"></param>
		///
		/// <returns>A new CalculatedScaling instance containing the scale.</returns>
		public CalculatedScaling CalculateScale(CalculatedScaling initialScaling, DoubleRange valueRange,
			double minTickInterval, bool defaultVariableMinimumIsZero, bool ignoreDefaultMinimum)
		{
			CheckParameter.ForNull(_axis, "axis");
			return CalculateScale(initialScaling, valueRange, minTickInterval,
				defaultVariableMinimumIsZero, ignoreDefaultMinimum, _axis.TickMarkCalculation);
		}

		/// <summary>
		/// Calculates the ideal scale that contains the valueRange specified.
		/// </summary>
		///
		/// <param name="initialScaling">The scaling the axis was previously set to.
		/// Used to decide what to expand if isManual is false.</param>
		/// <param name="valueRange">The range of available values to work with.</param>
		/// <param name="minTickInterval">The minimum value for the tick interval.</param>
		/// <param name="defaultVariableMinimumIsZero"></param>
		/// <param name="ignoreDefaultMinimum"></param>
		/// <param name="tickMarkCalculation">The linear tick mark calculation to use.</param>
		/// <param name="allowSmallScales">If true, detection of small scales is disabled. Useful when a zoom rectangle is created</param>
		///
		/// <returns>A new CalculatedScaling instance containing the scale.</returns>
		public CalculatedScaling CalculateScale(CalculatedScaling initialScaling, DoubleRange valueRange,
			double minTickInterval, bool defaultVariableMinimumIsZero, bool ignoreDefaultMinimum, ITickCalculation tickMarkCalculation, bool allowSmallScales = false)
		{
			CheckParameter.ForNull(tickMarkCalculation);
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling calculatedScaling;
			// SelectRange takes the range exactly as given. Every other mode rounds the range
			// outward to nice values.
			if (CurrentScalingMode == AxisScalingMode.SelectRange)
			{
				// Set full scale always uses exactly the min and max of the range
				calculatedScaling = new CalculatedScaling(_scaleType, _axis) { AttachedAxisScaling = this };
				
				// We should have one tick at least, plus issue 4794: Fix bad separation: I don't like seeing the axis reaching zero.
				var tickInterval = tickMarkCalculation.LinearTickInterval;
				if (!tickMarkCalculation.LinearTickIntervalCountSpecified)
				{
					// The interval is limited only when the user gave an interval. When a count
					// was specified, the count decides the spacing.
					tickInterval = LimitTickInterval(valueRange, tickInterval);
				}

				calculatedScaling.SetFullScale(valueRange, tickMarkCalculation.LinearTickIntervalCountSpecified
					, tickMarkCalculation.LinearTickIntervalCount, tickInterval);

				// Even in SelectRange the result may match what nice scaling would give. In that
				// case the nice tick layout is adopted and IsNiceScaling is set.
				CheckAccidentalNiceScaling(calculatedScaling, valueRange, minTickInterval,
					defaultVariableMinimumIsZero, ignoreDefaultMinimum, tickMarkCalculation);
			}
			else
			{
				var niceScalingMode = GetNiceScalingMode(initialScaling, CurrentScalingMode);
				calculatedScaling = CalculateNiceScale(initialScaling, valueRange, niceScalingMode,
					ignoreDefaultMinimum, defaultVariableMinimumIsZero, minTickInterval);
			}

			// After the scaling has been calculated we must check if the range is too small
			// based on the tick interval.  If so, we must expand it to the next logical range
			// (EG, if min and max are 1.110111 to 1.110699, expand to the nearest .1).  Only
			// do this when in auto mode, and only expand one way.  Even if it means a bad
			// range when the graph is shrunk down too small, this is ok because of the
			// minimum graph size set (which now has been changed to the fixed minimum of 350x300).
			if (!_axis.IsDateTimeDisplayed && !allowSmallScales)
			{
				// Very small ranges get widened here. In SelectRange mode the widened range is
				// kept as ExpandSmallScale left it and is not recalculated.
				if (calculatedScaling.ExpandSmallScale(LogScale, minTickInterval))
				{
					// Prevent calculating twice
					if (CurrentScalingMode != AxisScalingMode.SelectRange)
					{
						// Recalculate including values expanded above.
						calculatedScaling = CalculateNiceScale(initialScaling, calculatedScaling.ScaleRange, AxisScalingMode.Zero,
							ignoreDefaultMinimum, defaultVariableMinimumIsZero, minTickInterval);
					}
				}
			}
			return calculatedScaling;
		}

		private static double LimitTickInterval(DoubleRange valueRange, double tickInterval)
		{
			// A tick interval larger than the whole range is cut to the range, so at least one
			// interval shows. Example: interval 20 on a range of 5 becomes 5.
			if (tickInterval > valueRange.Range)
			{
				tickInterval = valueRange.Range;
			}
			return LimitTickIntervalCount(valueRange, tickInterval);
		}

		private static double LimitTickIntervalCount(DoubleRange valueRange, double tickInterval)
		{
			// Prevent too many intervals being shown on the axis, which seems a bit odd.
			if (!double.IsNaN(tickInterval) && !tickInterval.IsZeroish() )
			{
				// Example: range 100 with tick interval 0.1 gives 1000 intervals. That is over the
				// cap of 50, so the interval becomes 100 / 50 = 2. NaN and near-zero intervals are
				// left alone, which also avoids dividing by zero.
				var intervals = (int)(valueRange.Range / tickInterval);

				// It's strange to see such interval counts anyway. Why should you need 100,000 or 1 million ticks?
				if (intervals > 50)
				{
					tickInterval = valueRange.Range / 50;
				}
			}
			return tickInterval;
		}

		/// <summary>
		/// Updates the offset by a certain amount.
		/// </summary>
		/// <param name="offsetDifference">A double indicating the amount by which the offset changed.</param>
		public void UpdateOffset(double offsetDifference)
		{
			_offset += offsetDifference;
		}

		/// <summary>
		/// Resets values of the calculated ranges.
		/// </summary>
		public void ResetScaling()
		{
			_calculatedScaling = null;
		}

		/// <summary>
		/// Checks if the value is a valid one for the axis.
		/// </summary>
		/// <param name="value">Specifies the value</param>
		/// <returns>True if valid, false otherwise.</returns>
		public bool IsValidValue(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return false;
			}

			// Negative values in log mode are illegal because log of them is undefined.
			return !LogScale || value > 0;
		}

		/// <summary>
		/// Checks if the value is a valid one using the log scale specified
		/// </summary>
		/// <param name="value">Specifies the value to check</param>
		/// <param name="isLogScale">Specifies the scale to use</param>
		/// <returns>True if valid, false otherwise.</returns>
		public bool IsValidValue(double value, bool isLogScale)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
			{
				return false;
			}

			// Negative values in log mode are illegal because log of them is undefined.
			return !isLogScale || value > 0;
		}

		/// <summary>
		/// Convert AxisScaling object to string
		/// </summary>
		/// <returns>String representation of AxisScaling</returns>
		[Localizable(false)]
		public override string ToString()
		{
			return _isManualScale ? "Manual" : "Auto";
		}

		#region IWritable and IReadable Implementations

		/// <summary>
		/// Reads the object from the stream for fast serialization.
		/// </summary>
		/// <param name="reader">The binary reader to use.</param>
		/// <param name="log">The log file to use.</param>
		/// <param name="o"></param>
		/// <returns></returns>
		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte version;
			int length;
			bool good = helper.PreRead(out version, out length);
			if (good)
			{
				good = FastReadContent(reader, version);
				helper.PostRead();
			}
			return good;
		}

		/// <summary>
		/// Writes the specific object to the writer.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		/// <param name="context"></param>
		/// <param name="entityIdToUse"></param>
		/// <param name="elementKeyword"></param>
		/// <returns></returns>
		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			var entityId = writer.GetNextEntityId(entityIdToUse);
			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
			return entityId;
		}

		/// <summary>
		/// Reads the object from the stream, in the fast serialization format.
		/// </summary>
		/// <remarks>The reader will be positioned just after the length and version (if applicable).
		/// Thus the reader should just start reading from the contents.</remarks>
		/// <param name="reader">The binary reader to use.</param>
		/// <param name="thisVersion">The version of this object in the stream.</param>
		/// <returns>True if successful; otherwise false.</returns>
		private bool FastReadContent(BinaryReader reader, byte thisVersion)
		{
			// The parts flag decides which blocks follow in the stream. Reading must follow the
			// same order as FastWriteContent.
			GraphPartsToStore whatToRead = (GraphPartsToStore)reader.ReadInt32();
			if ((whatToRead & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
			{
				ScaleType = (AxisScaleTypes)reader.ReadInt32();
				LogBase = (LogBase)reader.ReadInt32();
			}
			var scalingChanged = false;
			if ((whatToRead & GraphPartsToStore.AxisScaling) == GraphPartsToStore.AxisScaling)
			{
				AutoScalingMode = (AxisScalingMode)reader.ReadInt32();
				ManualScalingMode = (AxisScalingMode)reader.ReadInt32();
				bool newManualScale = reader.ReadBoolean();
				// Only a change in manual/auto mode triggers the rescale at the end of reading.
				scalingChanged = (_isManualScale != newManualScale);
				_isManualScale = newManualScale;
				var newRange = FastSerializationDoubleRangeHelper.Read(reader);
				if (_isManualScale)
				{
					// A manual range goes through the setter, which orders and checks it and
					// rescales. An auto range is stored without checks or events.
					ManualRange = newRange;
				}
				else
				{
					_manualRange = newRange;
					StoreVariableIds();
				}
			}

			if ((whatToRead & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog && thisVersion > 1)
			{
				// Specifically load the linear and log version passed as V2 (with subticks) so we can get the correct settings.
				ScaleType = (AxisScaleTypes)reader.ReadInt32();
			}

			if (scalingChanged)
			{
				CheckParameter.ForNull(_axis, "axis");
				Rescale(false);
			}
			return true;
		}

		/// <summary>
		/// Writes the object to a writer, in the fast write format.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="entityId"></param>
		/// <param name="whatToStore">A <see cref="GraphPartsToStore"/>
		/// specifying which parts to store.  This is in the form of an object so it is really a legacy
		/// format and should only be used for that purpose.</param>
		private void FastWriteContent(IWriter writer, EntityId entityId, object whatToStore)
		{
			var partsToStore = GraphPartsToStore.All;
			if (whatToStore != null)
			{
				// A null context means every part is written.
				partsToStore = (GraphPartsToStore)whatToStore;
			}

			// Note GraphObjectSave.AxisArray is not required as back in the V1 format, only one
			// type of axis was supported, so its scaling data was always written.
			writer.WriteLegacyFormatOnly((int)partsToStore);
			if ((partsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
			{
				// The first scale-type field omits Inverted. The full value, including Inverted,
				// is written again at the end.
				writer.WriteLegacyFormatOnly((int)_scaleType & ~(int)AxisScaleTypes.Inverted);
				writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.LogBase, typeof(LogBase),
				                      typeof(Common.LegacyTriFileFormat.LogBase), (int) _logBase); // ReadArrayGraphLogSettings
			}
			if ((partsToStore & GraphPartsToStore.AxisScaling) == GraphPartsToStore.AxisScaling)
			{
				// ReadArraysGraphAxisScalingSettings
				writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.AutoScalingMode, typeof(AxisScalingMode),
				                      typeof(Common.LegacyTriFileFormat.AxisScalingMode), (int) _autoScalingMode);
				writer.WriteEnumField(entityId, Common.LegacyTriFileFormat.Fields.ManualScalingMode, typeof(AxisScalingMode),
				                      typeof(Common.LegacyTriFileFormat.AxisScalingMode), (int) _manualScalingMode);
				writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.IsManualScale, _isManualScale);
				FastSerializationDoubleRangeHelper.Write(writer, entityId, _manualRange);
			}
			if ((partsToStore & GraphPartsToStore.LinearLog) == GraphPartsToStore.LinearLog)
			{
				// This must be used in cases in which we can't delete the data if the file gets recalculated (applies to graphs only)
				writer.WriteField(entityId, Common.LegacyTriFileFormat.Fields.AxisScaleType, (int)_scaleType);
			}
		}

		#endregion IWritable and IReadable Implementations

		/// <summary>
		/// Calculates a log value with the provided log base.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>The converted value.</returns>
		public double Log(double value)
		{
			if (IsLogBase10)
			{
				return Math.Log10(value);
			}
			return Math.Log(value);
		}

		/// <summary>
		/// Performs an antilog calculation using the provided log base.
		/// </summary>
		/// <param name="value">The value to convert.</param>
		/// <returns>The converted value.</returns>
		public double Antilog(double value)
		{
			// Base 10 or e, following LogBase.
			return Math.Pow(LogBaseValue, value);
		}

		/// <summary>
		/// Limits the value to the range that can be shown on a log axis.
		/// </summary>
		/// <param name="value">Specifies the value to limit</param>
		/// <returns>The limited value</returns>
		public double LimitValueToRange(double value)
		{
			if (LogScale)
			{
				// On a log axis values are clamped to Antilog(±30): 1e-30..1e30 for base 10, or
				// e^-30..e^30 for base e.
				double lowerLimit = Antilog(-30.0);
				if (DoubleRange.ValueLessThan(value, lowerLimit, 1e-35))
				{
					value = lowerLimit;
				}
				else
				{
					double upperLimit = Antilog(30.0);
					if (DoubleRange.ValueGreaterThan(value, upperLimit))
					{
						value = upperLimit;
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Checks if the object args is equal to this AxisScaling object or not
		/// </summary>
		/// <param name="obj">Specifies the object to compare the current with.</param>
		/// <returns>True if it is equal, otherwise false.</returns>
		public override bool Equals(object obj)
		{
			if (obj is AxisScaling scaling)
			{
				// Calculated scaling, variable ids and the stacking base are not compared. Only
				// the user settings are.
				return (scaling._scaleType == _scaleType) &&
					   (scaling._isManualScale == _isManualScale) &&
					   (scaling._autoScalingMode == _autoScalingMode) &&
					   (scaling._manualScalingMode == _manualScalingMode) &&
					   (scaling._logBase == _logBase) &&
					   (scaling._manualRange == _manualRange) &&
					   (DoubleRange.AreValuesEqual(scaling._offset, _offset));
			}

			return false;
		}

		/// <summary>
		/// Create hash code for the class
		/// </summary>
		/// <returns>Hash code of the object</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the current tick mark settings.
		/// </summary>
		/// <param name="tickMarkCalculation">Specifies the tick mark calculation object</param>
		/// <returns>A <see cref="ITickSettings"/> containing the tick settings.</returns>
		public ITickSettings GetCurrentTickSettings(TickCalculation tickMarkCalculation)
		{
			CheckParameter.ForNull(tickMarkCalculation);
			CheckParameter.ForNull(_calculatedScaling);
			ITickSettings tickSettings;
			if (!IsManualScale)
			{
				// In Auto scaling mode we must return actual calculated values
				CheckParameter.ForNull(CalculatedScaling);
				// In auto mode the reported tick settings are the calculated ones, not the user's.
				tickSettings = new TickSettings(true, CalculatedScaling.NumberOfTickIntervals, CalculatedScaling.TickInterval, 0.0);
			}
			else
			{
				// In manual scaling mode, return defined values which may conflict with real data...
				tickSettings = tickMarkCalculation.GetTickSettings(ScaleType);
			}
			return tickSettings;
		}

		/// <summary>
		/// Gets the sub tick mark settings.
		/// </summary>
		/// <param name="tickMarkCalculation"></param>
		/// <returns>A <see cref="ISubTickSettings"/> containing the sub-tick settings.</returns>
		public ISubTickSettings GetCurrentSubTickSettings(TickCalculation tickMarkCalculation)
		{
			CheckParameter.ForNull(tickMarkCalculation);
			CheckParameter.ForNull(_calculatedScaling);
			ISubTickSettings subTickSettings;
			if (IsLogScale(ScaleType))
			{
				subTickSettings = tickMarkCalculation.GetSubTickSettings(ScaleType);
			}
			else
			{
				if (IsManualScale && !tickMarkCalculation.LinearTickIntervalCountSpecified)
				{
					// Follow Tick interval rather than tick count.
					CheckParameter.ForNull(CalculatedScaling);
					// Example: tick interval 10 with sub-tick interval 2 gives 5 sub-ticks. A
					// negative ratio leads to the fallback below.
					var subTickCount = (int)(CalculatedScaling.TickInterval / tickMarkCalculation.LinearSubTickInterval);
					var subTickInterval = tickMarkCalculation.LinearSubTickInterval;

					// Should never happens, but should be protected as this is a user-directed value on a linear graph!!
					// Also check subTickCount is negative if user put huge default subInterval value.
					const double log10 = 10;
					// A sub-tick wider than a tick, or a negative ratio, is replaced by a tenth of
					// the tick interval, with 10 sub-ticks.
					if (tickMarkCalculation.LinearSubTickInterval > CalculatedScaling.TickInterval || subTickCount < 0)
					{
						var saved = tickMarkCalculation.DisableEvents;
						// Set up a basic sub-tick interval
						try
						{
							// Events are suppressed so this correction does not switch the tick
							// calculation into count mode. The previous state is restored even on
							// an exception.
							tickMarkCalculation.DisableEvents = true; // To prevent change count mode
							tickMarkCalculation.LinearSubTickInterval = CalculatedScaling.TickInterval / log10; // This should never happen
						}
						finally
						{
							tickMarkCalculation.DisableEvents = saved;
						}

						subTickCount = (int)log10;
					}
					else
					{
						// More than 100 sub-ticks (MaxLogDecadesCount is used as the cap) is
						// reduced to 10 equal sub-ticks.
						if (subTickCount > MaxLogDecadesCount)
						{
							subTickCount = (int) log10;
							subTickInterval = CalculatedScaling.TickInterval / subTickCount;
						}
					}
					subTickSettings = new SubTickSettings(true, subTickCount, subTickInterval, tickMarkCalculation.LinearTickIntervalCountSpecified);
				}
				else
				{
					// Because we are not supporting sub-tick mode count, as we have to support half, quarter, etc. rather than 3,4,etc.
					double subTickInterval = 0.0;
					// A sub-tick count of zero means no sub-ticks, and it also avoids dividing by
					// zero.
					if (tickMarkCalculation.LinearSubTickIntervalCount != 0)
					{
						CheckParameter.ForNull(CalculatedScaling);
						subTickInterval = CalculatedScaling.TickInterval / tickMarkCalculation.LinearSubTickIntervalCount;
					}

					subTickSettings = new SubTickSettings(tickMarkCalculation.LinearSubTickIntervalCount != 0,
							tickMarkCalculation.LinearSubTickIntervalCount, subTickInterval, tickMarkCalculation.LinearTickIntervalCountSpecified);
				}
			}
			return subTickSettings;
		}

		/// <summary>
		/// Store manual variable ids
		/// </summary>
		private void StoreVariableIds()
		{
			// Remember the variables in use against our manual range.  This will be used
			// to see if the range has changed and we need to auto restore it if the variables
			// change or vice-versa
			List<Guid> variableIdList = _axis.DisplayedVariables.Ids;
			// The ids are copied into a new list, so later changes to the displayed variables do
			// not alter this record.
			_manualVariableIds = new List<Guid>(variableIdList.Count);
			foreach (Guid id in variableIdList)
			{
				_manualVariableIds.Add(id);
			}
		}

		/// <summary>
		/// Loads the state of the axis from a memento.
		/// </summary>
		/// <param name="stream"></param>
		public void LoadMemento(Stream stream)
		{
			CheckParameter.ForNull(stream);
			GraphCommand.LoadMemento(stream, this, null);
			// After a memento is restored, a full rescale is requested and no new undo command is
			// stored.
			OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore, null));
		}

		public void OnPropertiesChanged()
		{
			CheckParameter.ForNull(_axis, "axis");
			if (_axis.Parent != null)
			{
				_axis.Parent.OnPropertiesChanged();
			}
		}

		/// <summary>
		/// Called when one or both values of the manual range are changed.
		/// </summary>
		/// <param name="newRange">The new range.</param>
		public void OffsetManualRange(DoubleRange newRange)
		{
			CheckParameter.ForNull(_axis, "axis");
			DoubleRange oldRange;
			if (LogScale)
			{
				// On log axes the comparison and the offset happen in log units. newRange is
				// expected in log units too, and only its Antilog is stored.
				oldRange = new DoubleRange(Log(_manualRange.Min), Log(_manualRange.Max));
				// Bound ranges to -30 to 30 because [a] under min and max of doubles these overflow and
				// exceptions are thrown, and [b] Beyond -30 to + 30, you can have offsets too lost to
				// compute possibly incorrect values.  (Especially under -32, which overflows to something
				// below 0, ending up passed as a negative to antilog, which is bad).
				var range = new DoubleRange(-30, 30);
				newRange.Min = range.LimitValue(newRange.Min);
				newRange.Max = range.LimitValue(newRange.Max);
			}
			else
			{
				oldRange = _manualRange;
			}

			// An unchanged range raises no event and does not touch the calculated scaling.
			if (oldRange != newRange)
			{
				_manualRange = LogScale ? new DoubleRange(Antilog(newRange.Min), Antilog(newRange.Max)) : newRange;
				StoreVariableIds();
				if (ScaleCalculated)
				{
					CheckParameter.ForNull(_calculatedScaling);
					// The calculated scaling moves by the change of the minimum. On log axes this
					// change is in log units.
					_calculatedScaling.OffsetRange(newRange.Min - oldRange.Min);
				}
				OnManualRangeChanged();
			}
		}

		public DoubleRange GetRangeForStacking(int axisIndex, int axisCount)
		{
			if (CalculatedScaling != null)
			{
				// InitialStackRange keeps the unstacked range from the first call. Repeated calls
				// therefore widen that same base range, not a range that was already widened, so
				// the growth does not compound.
				var range = InitialStackRange.Valid ? InitialStackRange : CalculatedScaling.ScaleRange;
				// No need to save the command, as we are not interested in accepting changes at the moment.
				if (range.Valid)
				{
					var newRange = ExtendRangeForStacking(range, axisIndex, axisCount);
					if (newRange.Valid)
					{
						// This is remembered only when widening produced a valid range. Otherwise
						// it is cleared below, so the next call starts again from the calculated
						// scaling.
						InitialStackRange = range;
						return newRange;
					}
				}
			}

			InitialStackRange = DoubleRange.Undefined;
			return DoubleRange.Undefined;
		}

		#region ITrueZoomAxisScaling
		internal void Zoom(AxisScaling newAxisScaling)
		{
			CheckParameter.ForNull(newAxisScaling, "The scaling must not be null");
			CheckParameter.ForNull(newAxisScaling.CalculatedScaling);
			CheckParameter.ForNull(_axis, "axis");
			var tickCalculation = _axis.TickMarkCalculation as TickCalculation;
			CheckParameter.ForNull(tickCalculation);
			if (tickCalculation != null)
			{
				_isManualScale = true;
				// The range is set after the flag, so the setter rescales and raises
				// ManualRangeChanged.
				ManualRange = newAxisScaling.CalculatedScaling.ScaleRange;
				// The setter has already rescaled when the range changed. This call also rescales
				// when it did not.
				Rescale(false);
				// Tick changes during zoom raise no events, and the earlier state is restored
				// afterwards.
				var saved = tickCalculation.DisableEvents;
				tickCalculation.DisableEvents = true;
				try
				{
					if (!LogScale)
					{
						tickCalculation.LinearTickIntervalCountSpecified = false; // Keep tick interval, as its calculated.
						// With the count unspecified, the interval decides the spacing. The count
						// 9 only fills the field.
						tickCalculation.LinearTickIntervalCount = 9;
						tickCalculation.LinearTickInterval = newAxisScaling.CalculatedScaling.TickInterval;
					}
				}
				finally
				{
					tickCalculation.DisableEvents = saved;
				}
			}
		}

		internal void Zoom(double newMin, double newMax, AxisScaling newAxisScaling)
		{
			CheckParameter.ForNull(newAxisScaling, "The scaling must not be null");
			CheckParameter.ForNull(newAxisScaling.CalculatedScaling);
			CheckParameter.ForNull(_axis, "axis");
			var tickCalculation = _axis.TickMarkCalculation as TickCalculation;
			CheckParameter.ForNull(tickCalculation);
			if (tickCalculation != null)
			{
				_isManualScale = true;
				// Unlike the other overload, there is no explicit rescale. Only the setter's
				// rescale runs, and only when the range changed.
				ManualRange = new DoubleRange(newMin, newMax);
				var saved = tickCalculation.DisableEvents;
				tickCalculation.DisableEvents = true;
				try
				{
					if (!LogScale)
					{
						tickCalculation.LinearTickIntervalCountSpecified = false; // Keep tick interval, as its calculated.
						tickCalculation.LinearTickIntervalCount = 9;
						tickCalculation.LinearTickInterval = newAxisScaling.CalculatedScaling.TickInterval;
					}
				}
				finally
				{
					tickCalculation.DisableEvents = saved;
				}
			}
		}

		internal AxisScaling CalculateZoomRange(DoubleRange valueRange, bool exactScaling)
		{
			CheckParameter.ForNull(_calculatedScaling);
			return _calculatedScaling.CalculateZoomRange(this, valueRange, exactScaling);
		}

		/// <summary>
		/// Calculates zoom range to fit desired range as 'zoomRange' variable.
		/// </summary>
		/// <param name="valueRange">Value range for calculating zoom range for.</param>
		/// <param name="exactScaling">Parameter passed to <see cref="O:CalroVex.CommonComponents.Graph.Axis.CalculatedScaling.CalculateZoomRange"/>.</param>
		/// <returns></returns>
		internal AxisScaling CalculateZoomRangeOriginalTickInterval(DoubleRange valueRange, bool exactScaling)
		{
			CheckParameter.ForNull(_calculatedScaling);
			return _calculatedScaling.CalculateZoomRangeOriginalTickInterval(this, valueRange, exactScaling);
		}

		internal AxisScaling CalculateZoomOutRange()
		{
			CheckParameter.ForNull(_calculatedScaling);
			return _calculatedScaling.CalculateZoomOutRange(this);
		}

		internal AxisScaling CalculateZoomInRange()
		{
			CheckParameter.ForNull(_calculatedScaling);
			return _calculatedScaling.CalculateZoomInRange(this);
		}

		internal void ClearStacking()
		{
			IsManualScale = false;
			// Setting auto mode first clears the stacking base through the setter. The base is
			// cleared again here in case the axis was already in auto mode.
			InitialStackRange = DoubleRange.Undefined;
		}
		#endregion
		#endregion

		#region Private Methods

		/// <summary>
		/// Issue an event that the scaling has changed.
		/// </summary>
		private void OnScalingChanged()
		{
			ScalingChanged?.Invoke(this, new AxisEventArgs(_axis, ChangeSource.ByGraph));
		}

		private DoubleRange ExtendRangeForStacking(DoubleRange valueRange, int axisIndex, int axisCount)
		{
			// With one axis, or with an invalid range, nothing is stacked and the range is
			// returned unchanged.
			if (axisCount > 1 && valueRange.Valid)
			{
				// Expand range, which would have been fully valid up to this point
				if (LogScale)
				{
					// Must logarithmically expand by the index of the axis in the stack
					var minLog = Log(valueRange.Min);
					var maxLog = Log(valueRange.Max);
					var range = maxLog - minLog;
					// Each stacked axis widens its own range so its data fills only one slot of
					// the stack. The range is widened downward by the number of axes above this
					// index, and upward by the index. In log decades with base 10, 1..100 spans 2
					// decades; at index 1 of 3 it becomes 10^-2..10^4.
					minLog -= range * (axisCount - axisIndex - 1);
					maxLog += range * axisIndex;
					return new DoubleRange(Antilog(minLog), Antilog(maxLog));
				}

				// Linear expansion is straightforward
				return new DoubleRange(valueRange.Min - (valueRange.Range * (axisCount - axisIndex - 1)),
					valueRange.Max + (valueRange.Range * axisIndex));
			}
			return valueRange;
		}

		private AxisScalingMode GetNiceScalingMode(CalculatedScaling initialScaling, AxisScalingMode scalingMode)
		{
			switch (scalingMode)
			{
				case AxisScalingMode.MinAndMax:
					// The modes ending in 2 compare against a previous scaling. Without one there
					// is nothing to compare, so plain Zero mode is used.
					return initialScaling != null ? AxisScalingMode.MinAndMax2 : AxisScalingMode.Zero;
				case AxisScalingMode.ScaleMaxOnly:
					return initialScaling != null ? AxisScalingMode.ScaleMaxOnly2 : AxisScalingMode.Zero;
				case AxisScalingMode.ScaleMinOnly:
					return initialScaling != null ? AxisScalingMode.ScaleMinOnly2 : AxisScalingMode.Zero;
			}
			return scalingMode;
		}

		/// <summary>
		/// Recalculates a new nice scale based on the range provided.
		/// </summary>
		///
		/// <param name="originalScaling"></param>
		/// <param name="valuesAttained">The values we need to include in the new scaling.</param>
		/// <param name="scalingMode">The mode to apply to the scale.</param>
		/// <param name="ignoreDefaultMinimum"></param>
		/// <param name="defaultVariableMinimumIsZero"></param>
		/// <param name="minTickInterval"></param>
		/// <returns></returns>
		private CalculatedScaling CalculateNiceScale(CalculatedScaling originalScaling, DoubleRange valuesAttained,
			AxisScalingMode scalingMode, bool ignoreDefaultMinimum, bool defaultVariableMinimumIsZero, double minTickInterval)
		{
			CheckParameter.ForNull(_axis, "axis");
			CalculatedScaling calculatedScaling = new CalculatedScaling(_scaleType, _axis);
			bool hasDateTimeVar = _axis.IsDateTimeDisplayed;
			if (!hasDateTimeVar)
			{
				// Save the original minimum value, which will be used to determine whether 0 should be
				// changed to for the graph axis minimum or not.  This will be overriden by those options
				// below regarding expanding ranges.
				double originalMinValue = valuesAttained.Min;
				// When the variable's default minimum is zero, positive data is drawn from 0. This
				// is skipped on log axes, where 0 cannot be shown.
				if (defaultVariableMinimumIsZero && !ignoreDefaultMinimum && (valuesAttained.Min > 0) && !LogScale)
				{
					valuesAttained = new DoubleRange(0, valuesAttained.Max);
				}

				// Expansion is linear only. On a log axis, or in Zero mode, the values are used as
				// they are.
				if (scalingMode != AxisScalingMode.Zero && !LogScale)
				{
					valuesAttained = ExpandRangeIfRequired(originalScaling, valuesAttained, scalingMode,
						ignoreDefaultMinimum, defaultVariableMinimumIsZero, originalMinValue);
				}

				calculatedScaling.CalculateAxisLimits(valuesAttained, LogScale, minTickInterval, this);
			}
			else
			{
				// Because of potential conflicts with additional calculated scaling when displaying
				// dates, we can only calculate the minimum and maximum here. Since we currently position
				// date/time displays at fixed tick intervals, we don't worry about finding a nice
				// tick interval (which is quite impossible, as there can't be a relationship between
				// 30, 60 and 90 minutes or between 1, 2 and 3 years for example.
				DateTimeNumberFormat = calculatedScaling.CalculateAxisLimitsLinearDateTime(valuesAttained, minTickInterval,
					_axis.GetVariableNumberFormat());
			}

			return calculatedScaling;
		}

		/// <summary>
		/// Expands the range specified by valuesAttained as required based on minTickInterval
		/// When the values attained don't create a range large enough (based on the tick interval,
		/// we must expand the range being used to the next increment.
		/// </summary>
		///
		/// <param name="scaling">The previous scaling.  This is used to decide what to
		/// expand, or notexpand.</param>
		/// <param name="valuesAttained">The preferred range to include.</param>
		/// <param name="scalingMode"></param>
		/// <param name="defaultVariableMinimumIsZero"></param>
		/// <param name="ignoreDefaultMinimum"></param>
		/// <param name="originalMinValue"></param>
		/// <returns>A DoubleRange which is the result of expanding the scaling if required.</returns>
		private DoubleRange ExpandRangeIfRequired(CalculatedScaling scaling, DoubleRange valuesAttained, AxisScalingMode scalingMode,
			bool ignoreDefaultMinimum, bool defaultVariableMinimumIsZero, double originalMinValue)
		{
			// Save original values attained for later use
			DoubleRange origRange = valuesAttained;
			if (AbsoluteScale)
			{
				// For absolute scales the comparison with the previous scaling uses magnitudes.
				// Example: -5..3 becomes 5..3.
				origRange = new DoubleRange(Math.Abs(origRange.Min), Math.Abs(origRange.Max));
			}
			DecideWhatToExpand(scaling, origRange, out var doExpandMinimum, out var doExpandMaximum);
			if (((AxisScalingMode.ScaleMaxOnly2 == scalingMode) || (AxisScalingMode.MinAndMax2 == scalingMode))
				& doExpandMaximum)
			{
				// Widens the maximum by ExpandableMultiplier so growing data does not rescale on
				// every new point. Example: 2..6 (range 4) becomes 2..8.
				valuesAttained = new DoubleRange(origRange.Min, origRange.Min + (origRange.Range * ExpandableMultiplier));
			}

			if (((AxisScalingMode.ScaleMinOnly2 == scalingMode) || (AxisScalingMode.MinAndMax2 == scalingMode))
				& doExpandMinimum)
			{
				// Widens the minimum in the same way. Example: 2..6 becomes 0..6. This runs after
				// the maximum step and is built from origRange, so in MinAndMax2 mode, when both
				// sides expand, only this result is kept.
				valuesAttained = new DoubleRange(origRange.Max - (origRange.Range * ExpandableMultiplier), origRange.Max);
				// The zero floor is reapplied here because the expansion above may have moved the
				// minimum below zero. It uses the minimum from before any clamping, so only data
				// that was truly positive is pinned to 0.
				if (defaultVariableMinimumIsZero && !ignoreDefaultMinimum && (originalMinValue > 0))
				{
					valuesAttained = new DoubleRange(0, valuesAttained.Max);
				}
			}

			return valuesAttained;
		}

		/// <summary>
		/// Decides what, if any, part of the axis scale to expand, based on values attained on the graph.
		/// </summary>
		///
		/// <param name="scaling">The previous scaling.</param>
		/// <param name="valueRange">The values attained by the graph.</param>
		/// <param name="doExpandMinimum">Set to true if we are going to scale by the value, false otherwise.</param>
		/// <param name="doExpandMaximum">Set to true if we are checking against a scaled maximum, false otherwise.</param>
		private void DecideWhatToExpand(CalculatedScaling scaling, DoubleRange valueRange, out bool doExpandMinimum, out bool doExpandMaximum)
		{
			doExpandMinimum = false;
			doExpandMaximum = false;

			if (scaling == null)
			{
				// There is no existing scaling yet, and the values that have been loaded are equal (or almost equal) to zero.
				if (Math.Abs(valueRange.Range) <= 1e-35)
				{
					doExpandMinimum = true;
					doExpandMaximum = true;
				}
			}
			else
			{
				// InitialValues with Max below Min marks a scaling whose initial values were never
				// filled. Both sides are then expanded and not compared.
				if (scaling.InitialValues.Max < scaling.InitialValues.Min)
				{
					// Could happen on first calculation of scale, so don't reexpand
					doExpandMinimum = true;
					doExpandMaximum = true;
				}
				else
				{
					// A side is expanded only when the new data goes past the value range stored
					// in the previous scaling. Values that shrink never trigger expansion.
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

		/// <summary>
		/// Checks whether a range calculated in nice scalling mode ended up the same as the values
		/// calculated by the select range method, so no nice scaling was done.
		/// SelectRange is good, as it doesn't do any range tweaking designed for the user, and it
		/// often does nice scaling in any case (by accident, if you like).
		/// See STA-3425 for details.
		/// </summary>
		/// <param name="fullScaling"></param>
		/// <param name="valueRange"></param>
		/// <param name="minTickInterval"></param>
		/// <param name="defaultVariableMinimumIsZero"></param>
		/// <param name="ignoreDefaultMinimum"></param>
		/// <param name="tickMarkCalculation"></param>
		private void CheckAccidentalNiceScaling(CalculatedScaling fullScaling, DoubleRange valueRange,
			double minTickInterval, bool defaultVariableMinimumIsZero, bool ignoreDefaultMinimum, ITickCalculation tickMarkCalculation)
		{
			var niceScaleFullRange = CalculateNiceScale(null, valueRange, AxisScalingMode.Zero,
				ignoreDefaultMinimum, defaultVariableMinimumIsZero, minTickInterval);
			// If we got a nice scale that is equal to the original range, use it!
			if (Math.Abs(fullScaling.Min - niceScaleFullRange.Min) < 1e-30 &&
				Math.Abs(fullScaling.Max - niceScaleFullRange.Max) < 1e-30)
			{
				// So far so good, what about the tick intervals? They can be different, as they can be modified
				// through a modal property dialog, which doesn't do anything more than setting the
				// new physical values (see AxisScaling).
				var equalTickMarkCalculation = tickMarkCalculation.LinearTickIntervalCountSpecified
					? niceScaleFullRange.NumberOfTickIntervals == tickMarkCalculation.LinearTickIntervalCount
					: DoubleRange.AreValuesEqual(niceScaleFullRange.TickInterval, tickMarkCalculation.LinearTickInterval);
				if (equalTickMarkCalculation)
				{
					fullScaling.SetFullScale(niceScaleFullRange.ScaleRange, tickMarkCalculation.LinearTickIntervalCountSpecified,
						niceScaleFullRange.NumberOfTickIntervals, niceScaleFullRange.TickInterval);
					// So this is just an indicator of whether or not we had to do a nice range.
					fullScaling.IsNiceScaling = true;
				}
				else
				{
					fullScaling.IsNiceScaling = false;
				}
			}
			else
			{
				fullScaling.IsNiceScaling = false;
			}
		}

		/// <summary>
		/// Checks if the manual low or high range is within valid range.
		/// </summary>
		/// <param name="value">Specifies the low/high range value</param>
		/// <exception cref="ArgumentOutOfRangeException">Thrown if the value is out of range</exception>
		private void CheckManualRange(double value)
		{
			if (LogScale)
			{
				// The same ±30 limits as LimitValueToRange, but out-of-range values throw an
				// exception and are not clamped.
				var min = Antilog(-30.0);
				var max = Antilog(30.0);
				if (value < min || value > max)
				{
					var errorText = string.Format(Properties.Resources.ManualRange_OutOfRange, min, max);
					throw new PropertyValueOutOfRangeException(nameof(value), value, errorText, Properties.Resources.AxisSettings_Title);
				}
			}
		}

		/// <summary>
		/// Issue an event that the settings has changed.
		/// </summary>
		/// <param name="eventArgs">Specifies the event arguments</param>
		private void OnSettingsChanged(LocalAxisEventArgs eventArgs)
		{
			CheckParameter.ForNull(eventArgs);
			if (eventArgs.Command != null)
			{
				// The undo memento is stored even while events are disabled. Only the notification
				// is suppressed.
				eventArgs.Command.StoreMementoNew(this, null);
			}

			if (!_disableEvents)
			{
				SettingsChanged?.Invoke(this, eventArgs);
			}
		}

		/// <summary>
		/// Generates the OnManualRange Changed event.
		/// </summary>
		private void OnManualRangeChanged()
		{
			if (!_disableEvents)
			{
				ManualRangeChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Starts an undoable command for a change of the axis settings.
		/// </summary>
		/// <returns>The command storing the change.</returns>
		private GraphCommandAutoStore StartChangeSettings([Localizable(false)] string propertyName)
		{
			return new GraphCommandAutoStore(this, GraphAction.AxisScalingChanged, GraphStringPool.Instance.GetUndoString(propertyName));
		}

		/// <summary>
		/// Check if any manual variables is present or not.
		/// </summary>
		/// <param name="variables">Specifies the variable collection.</param>
		/// <returns>True if any is present, otherwise false.</returns>
		internal bool AnyManualVariableIdsPresent(VariableDisplayCollection variables)
		{
			if (_manualVariableIds != null && _manualVariableIds.Count > 0)
			{
				//compare auto scaled variables with manually scaled variables
				var isSame = false;
				foreach (Guid manualId in _manualVariableIds)
				{
					// True when at least one variable recorded for the manual range is still
					// displayed.
					if (variables.Contains(manualId))
					{
						isSame = true;
						break;
					}
				}
				return isSame;
			}

			return false;
		}

		private void Rescale(bool doResetScaling)
		{
			if (doResetScaling)
			{
				ResetScaling();
			}
			// Locally scaled axes do not push a rescale to the axis. Resetting the calculated
			// scaling above still applies.
			if (!IsLocalScaling) _axis.Rescale();
		}
		#endregion
	}
}
