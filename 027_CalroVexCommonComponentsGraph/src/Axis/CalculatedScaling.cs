/*
 * Computes and caches the numeric scale of one chart axis: the ordered min/max range, the tick
 * interval or tick count, and the same ends converted to log space and shifted by a pan offset.
 * CalculateAxisLimits and CalculateAxisLimitsLinearDateTime are the entry points; each seeds the
 * range from the data, rounds it with a linear, logarithmic or calendar-based routine, then clamps
 * the ends, clears the offset, refreshes the cache and marks the tick count as fixed. Tick arrays
 * are built from the cached values, and the public paths that change the range or offset end by
 * calling CacheValues or CacheOffsetValues. The zoom methods copy the given AxisScaling,
 * recalculate the copy and return it.
 */
using CalroVex.CommonComponents.General;
using System;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.Graph.Axis
{
	public class CalculatedScaling : ICalculatedScaling
	{
		#region Constructor

		public CalculatedScaling(AxisScaleTypes scaleType, AxisDefinition axis)
		{
			// The axis is required because the zoom, tick and linear-limit code all read from it.
			CheckParameter.ForNull(axis, "The axis must not be null.");

			_scaleType = scaleType;
			_axis = axis;
			// The cast yields null when the axis scaling is of another type; on a log axis
			// CacheValues then depends on this being non-null once the range is valid.
			AttachedAxisScaling = _axis.Scaling as AxisScaling;
			// Both ranges start inverted, with min above max; AfterCalculateAxisLimits copies the
			// first computed scale into _initialValues once the range it holds is no longer Valid.
			_initialValues = new DoubleRange(1e+35, -1e+35);
			_scaleRange = new DoubleRange(1e+35, -1e+35);
			// DataRange stays Undefined until a limit calculation records the raw input values.
			DataRange = DoubleRange.Undefined;
			CacheValues(AttachedAxisScaling);
		}

		#endregion //End of Constructor

		#region Interface ICalculatedScaling Implementation

		public DoubleRange ScaleRange
		{
			get
			{
				return _scaleRange;
			}
			set
			{
				// Assigning a new range drops any pan offset so the cached ends match the new
				// range exactly; the tick count mode is left as it was.
				_scaleRange = value;
				_offset = 0;
				CacheValues(AttachedAxisScaling);
			}
		}

		public DoubleRange DataRange { get; private set; }

		public DoubleRange InitialValues
		{
			get
			{
				return _initialValues;
			}
			set
			{
				_initialValues = value;
			}
		}

		public double Min => _scaleRange.Min;

		public double Max => _scaleRange.Max;

		/// <summary>
		/// Range between the cached ends without offset, in log units on a log axis.
		/// </summary>
		public double CachedRange => _cachedRange;

		public double CachedOffset => _offset;

		public double TickInterval
		{
			get
			{
				// When the count is fixed, the interval is derived from the range; e.g. a 0..100
				// range with 5 intervals gives 20. A NaN end or a zero count yields 0 instead of
				// dividing.
				if (_numberOfTickIntervalsSpecified)
				{
					if (!double.IsNaN(_scaleRange.Min) && !double.IsNaN(_scaleRange.Max) && NumberOfTickIntervals > 0)
					{
						return _scaleRange.Range / NumberOfTickIntervals;
					}

					return 0;
				}

				// Otherwise the stored interval is returned, which is NaN until SetFullScale or a
				// zoom copy assigns one.
				return _tickInterval;
			}

			set
			{
				_tickInterval = value;
			}
		}

		public int NumberOfTickIntervals
		{
			get
			{
				if (_numberOfTickIntervalsSpecified)
				{
					return _numberOfTickIntervals;
				}

				CheckParameter.ForNaN(_scaleRange.Min, Resources.CalculatedScaling_NumberOfTickIntervals_min_scale);
				CheckParameter.ForNaN(_scaleRange.Max, Resources.CalculatedScaling_NumberOfTickIntervals_max_scale);

				// A zero, negative or still-NaN interval fails both comparisons or the zero test
				// only partly, so zero or negative intervals and a zero-width range all fall back
				// to a single interval.
				if (DoubleRange.IsValueZero(_tickInterval) || _tickInterval < 0 || DoubleRange.IsValueZero(ScaleRange.Range))
				{
					return 1;
				}

				// Rounds rather than truncates: a range of 100 with an interval of 30 gives 3.33,
				// so 3 intervals.
				return (int)Math.Round(_scaleRange.Range / _tickInterval);
			}
		}

		public bool NumberOfTickIntervalsSpecified => _numberOfTickIntervalsSpecified;

		/// <summary>
		/// Ticks are fence posts, one more than the intervals.
		/// </summary>
		public int NumberOfTicks => NumberOfTickIntervals + 1;

		public bool IsNiceScaling { get; set; }

		/// <summary>
		/// The scale type is a flag set; any value with the Log bit set counts as logarithmic.
		/// </summary>
		public bool LogScale => (_scaleType & AxisScaleTypes.Log) != 0;

		public double ValuePerTick
		{
			get
			{
				CheckParameter.ForNaN(_scaleRange.Min, Resources.CalculatedScaling_NumberOfTickIntervals_min_scale);
				CheckParameter.ForNaN(_scaleRange.Max, Resources.CalculatedScaling_NumberOfTickIntervals_max_scale);
				// Unlike TickInterval, this throws instead of returning 0 when the range has NaN
				// ends or there are no intervals.
				CheckParameter.ForMinimum(NumberOfTickIntervals, 1, "NumberOfTickIntervals");
				return _scaleRange.Range / NumberOfTickIntervals;
			}
		}

		public AxisScaling AttachedAxisScaling { get; set; }

		public double GetCachedMin(IncludeOffset doIncludeOffset)
		{
			// The offset variants include the pan shift added by OffsetRange; on a log axis all
			// four values are in log units.
			return doIncludeOffset == IncludeOffset.Yes ? _cachedMinWithOffset : _cachedMin;
		}

		public double GetCachedMax(IncludeOffset doIncludeOffset)
		{
			return doIncludeOffset == IncludeOffset.Yes ? _cachedMaxWithOffset : _cachedMax;
		}

		public double[] GetTickValues(bool inScale)
		{
			return GetTickValues(inScale, TickInterval, NumberOfTicks);
		}

		public double[] GetDoubleTickValues(bool inScale)
		{
			// Halves the interval and doubles the interval count, so 5 intervals (6 ticks) become
			// 10 half intervals, 11 ticks; on a log axis the inner method ignores both arguments.
			return GetTickValues(inScale, TickInterval / 2, ((NumberOfTicks - 1) * 2) + 1);
		}

		/// <summary>
		/// Calculates the constants used to calculate log scale axis.
		/// </summary>
		public int CalculateLogScaleValues(out DoubleRange actualScaleRange, out DoubleRange logScaleRange, out double decade, out double fraction, out int roundedMax,
			out int roundedMin)
		{
			// The non-log range is the antilog of the offset log ends, so it includes the pan
			// offset; it is refreshed only while the scale is logarithmic.
			actualScaleRange = new DoubleRange(_cachedMinWithOffsetNonLog, _cachedMaxWithOffsetNonLog);
			actualScaleRange.Order();

			logScaleRange = new DoubleRange(_cachedMinWithOffset, _cachedMaxWithOffset);
			logScaleRange.Order();

			roundedMax = 0;

			// Splits the log minimum into a whole decade and a fraction of a decade. The cast
			// truncates toward zero, so LogRounding nudges values just under a whole number up to
			// it on the positive side and down on the negative side.
			if (logScaleRange.Min >= 0)
			{
				decade = (int)(logScaleRange.Min + LogRounding);
				// Rounded values are the log ends times 100, rounded half away from zero: a log
				// max of 2.347 gives (int)(234.7 + 0.5) = 235.
				roundedMin = (int)((logScaleRange.Min * 100) + 0.5);
			}
			else
			{
				decade = (int)(logScaleRange.Min - LogRounding);
				roundedMin = (int)((logScaleRange.Min * 100) - 0.5);
			}

			if (logScaleRange.Max >= 0)
			{
				roundedMax = (int)((logScaleRange.Max * 100) + 0.5);
			}
			else
			{
				if (logScaleRange.Max < 0)
				{
					roundedMax = (int)((logScaleRange.Max * 100) - 0.5);
				}
			}

			// For a negative minimum the truncated decade lies above the value, so the fraction is
			// taken from the decade below: -1.5 truncates to -1, fraction = 1 + (-1.5 + 1) = 0.5,
			// decade becomes -2.
			if (logScaleRange.Min < 0)
			{
				fraction = 1 + (logScaleRange.Min - decade);
				decade = decade - 1;
			}
			else
			{
				fraction = logScaleRange.Min - decade;
			}

			int i;
			// Finds the first LogTable entry, within LogRounding, at or above the fraction. With a
			// fraction of 0.5 the entries at indexes 0 to 2 are too small, so i stops at 3 and the
			// fraction is snapped up to 0.60206.
			for (i = 0; i < 9; i++)
			{
				if (LogTable[i] + LogRounding >= fraction)
				{
					break;
				}
			}

			fraction = LogTable[i];
			// If no entry among the first nine fits, the fraction has reached the top of the
			// decade, so the start moves to the next whole decade with a zero fraction.
			if (i == 9)
			{
				decade = decade + 1;
				fraction = 0;
				i = 0;
			}

			// The returned index says which LogTable entry the snapped minimum landed on, 0
			// meaning a whole decade.
			return i;
		}

		/// <summary>
		/// Calculates the axis limits based on the given values.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="logScale">if set to <c>true</c> [log scale].</param>
		/// <param name="minimumTickInterval">The minimum tick interval.</param>
		/// <param name="axisScaling">The Axis Scaling used (can be null).</param>
		public void CalculateAxisLimits(DoubleRange values, bool logScale, double minimumTickInterval, AxisScaling axisScaling)
		{
			// Records the raw values and seeds the ordered scale range that the chosen routine
			// then rounds outward.
			BeforeCalculateAxisLimits(values);

			if (logScale)
			{
				// The log routine clamps and rounds using axisScaling, so it must not be null
				// here; the linear routine ignores it and the minimum tick interval.
				CalculateAxisLimitsLog(axisScaling);
			}
			else
			{
				CalculateAxisLimitsLinear(minimumTickInterval);
			}

			// Clamps, clears the offset, refreshes the cache and sets the count-specified flag, so
			// TickInterval afterwards comes from Range / NumberOfTickIntervals.
			AfterCalculateAxisLimits(axisScaling);
		}

		/// <summary>
		/// Calculates the axis limits for linear date/time axis based on the given values.
		/// </summary>
		/// <param name="values">The values.</param>
		/// <param name="minimumTickInterval">The minimum tick interval.</param>
		/// <param name="outputFormat">The output format.</param>
		/// <returns>The new double format calculated to be used with the axis.</returns>
		public DoubleFormatter.DoubleFormat CalculateAxisLimitsLinearDateTime(DoubleRange values, double minimumTickInterval,
			DoubleFormatter.DoubleFormat outputFormat)
		{
			BeforeCalculateAxisLimits(values);

			bool calculated;
			ScalingInfo scalingInfo;
			// The range values are treated as DateTime tick counts; the cast truncates any
			// fraction of a tick.
			DateTime minDateTime = new DateTime((long)_scaleRange.Min);
			DateTime maxDateTime = new DateTime((long)_scaleRange.Max);
			TimeSpan difference = maxDateTime - minDateTime;

			DoubleFormatter.DoubleFormat newFormat;
			// The span picks the unit: up to one day works in minutes, under four days in hours,
			// over 365 days in whole years, and anything between in days; the label format
			// returned follows the same split.
			if (difference.TotalDays <= 1)
			{
				newFormat = DoubleFormatter.DoubleFormat.ShortTime;
				scalingInfo = CalculateAxisLimitsSingleDay(maxDateTime, minDateTime, out calculated);
			}
			else if (difference.TotalDays < 4)
			{
				newFormat = DoubleFormatter.DoubleFormat.ShortTime;
				scalingInfo = CalculateAxisLimitsDateTime(maxDateTime, minDateTime, out calculated);
			}
			else if (difference.TotalDays > 365)
			{
				newFormat = DoubleFormatter.DoubleFormat.CustomFormat;
				scalingInfo = CalculateAxisLimitsYears(maxDateTime, minDateTime, out calculated);
			}
			else
			{
				newFormat = DoubleFormatter.DoubleFormat.ShortDate;
				scalingInfo = CalculateAxisLimitsDate(maxDateTime, minDateTime, out calculated);
			}

			// When no table row fits, the ordered input range is kept and a single interval is
			// used.
			if (calculated)
			{
				_numberOfTickIntervals = scalingInfo.NumberOfTickIntervals;
				_scaleRange = new DoubleRange(scalingInfo.Min, scalingInfo.Max);
			}
			else
			{
				_numberOfTickIntervals = 1;
			}

			AfterCalculateAxisLimits(AttachedAxisScaling);
			return newFormat;
		}

		public bool ExpandSmallScale(bool logScale, double minimumTickInterval)
		{
			CheckParameter.ForNaN(Min, null);
			CheckParameter.ForNaN(Max, null);

			SplitDouble splitDouble = new SplitDouble(Min);

			bool expanded = false;
			// Widens a nearly flat range around Min. The threshold and the widening step are both
			// 10^(exponent − 4) for Min's SplitDouble exponent; with an exponent of 3 that is 0.1,
			// so each end moves out by 0.1.
			if (Math.Abs(Min - Max) < Math.Pow(10, splitDouble.Exponent - 4))
			{
				double offSetValue = Math.Pow(10, splitDouble.Exponent - 4);
				_scaleRange.Min -= offSetValue;
				_scaleRange.Max += offSetValue;
				CacheValues(AttachedAxisScaling);
				expanded = true;
			}

			return expanded;
		}

		public void SetFullScale(DoubleRange fullScaleRange, bool localNumberOfTickIntervalsSpecified, int localNumberOfTickIntervals,
			double localTickInterval)
		{
			// The full range replaces any previous range and pan offset, and the cache is rebuilt
			// before the tick settings are applied.
			_scaleRange = fullScaleRange;
			_scaleRange.Order();
			_offset = 0;

			CacheValues(AttachedAxisScaling);
			_numberOfTickIntervalsSpecified = localNumberOfTickIntervalsSpecified;

			if (!NumberOfTickIntervalsSpecified)
			{
				CheckParameter.ForNaN(_scaleRange.Min, Resources.CalculatedScaling_NumberOfTickIntervals_min_scale);
				CheckParameter.ForNaN(_scaleRange.Max, Resources.CalculatedScaling_NumberOfTickIntervals_max_scale);
				CheckParameter.ForNaN(localTickInterval, "tickInterval");

				// More than 50 intervals are replaced by the range divided by 50, truncated; a
				// range of 1000 gives 20 intervals.
				if (localNumberOfTickIntervals > 50)
				{
					_numberOfTickIntervals = (int)(fullScaleRange.Range / 50);
					_tickInterval = localTickInterval;
				}
				else
				{
					_numberOfTickIntervals = localNumberOfTickIntervals; // Use what we have    
					_tickInterval = localTickInterval;
				}
			}
			else
			{
				// In fixed-count mode the count must be at least 1, or NumberOfTickIntervals and
				// ValuePerTick would later report an empty scale.
				CheckParameter.ForMinimum(localNumberOfTickIntervals, 1, null);
				CheckParameter.ForNaN(localTickInterval, "tickInterval");
				_numberOfTickIntervals = localNumberOfTickIntervals; // Use what we have
				_tickInterval = localTickInterval;
			}

			// The interval is stored in every branch, whichever mode was chosen.
			_tickInterval = localTickInterval;
		}

		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			string[] strings = { "Range=", _scaleRange.ToString(), " ,", _scaleRange.Range.ToString(CultureInfo.CurrentCulture), " tickinterval ", _tickInterval.ToString(CultureInfo.CurrentCulture), ",Intervals=", NumberOfTickIntervals.ToString(CultureInfo.CurrentCulture), ",Log=", LogScale.ToString() };
			return string.Concat(strings);
		}

		public void OffsetRange(double offsetBy)
		{
			// Offsets accumulate, so two calls of +5 shift the axis by 10; only the
			// offset-dependent caches are refreshed, since the range and its width do not change.
			_offset += offsetBy;
			CacheOffsetValues(AttachedAxisScaling);
		}

		internal AxisScaling CalculateZoomRange(AxisScaling originalScaling, DoubleRange valueRange, bool exactScaling)
		{
			CheckParameter.ForNull(originalScaling, null);
			CheckParameter.ForNull(_axis, null);

			// The original scaling is copied, so zooming never alters the scaling passed in.
			AxisScaling newScaling = new AxisScaling(originalScaling);
			DoubleRange zoomRange = valueRange;
			newScaling.IsManualScale = exactScaling;

			if (newScaling.LogScale)
			{
				newScaling.ManualScalingMode = AxisScalingMode.UserSpecificScale;
				// On a log axis the requested ends are clamped between the antilogs of -30 and 30
				// so the later log of them stays finite.
				DoubleRange logLimits = new DoubleRange(_axis.Antilog(-30), _axis.Antilog(30));
				zoomRange = new DoubleRange(logLimits.LimitValue(valueRange.Min), logLimits.LimitValue(valueRange.Max));
			}
			else
			{
				newScaling.ManualScalingMode = AxisScalingMode.UserSpecificScale;
			}

			newScaling.ManualRange = zoomRange;
			// The copy recomputes its own scale from the zoom range; the remaining arguments
			// select the recalculation behaviour of that unshown method.
			newScaling.CalculateScale(zoomRange, 1e-035, false, false, true);

			return newScaling;
		}

		internal AxisScaling CalculateZoomRangeOriginalTickInterval(AxisScaling originalScaling, DoubleRange valueRange, bool exactScaling)
		{
			CheckParameter.ForNull(originalScaling, null);
			CheckParameter.ForNull(_axis, null);

			AxisScaling newScaling = new AxisScaling(originalScaling);
			DoubleRange zoomRange = valueRange;
			newScaling.IsManualScale = exactScaling;

			if (newScaling.LogScale)
			{
				newScaling.ManualScalingMode = AxisScalingMode.UserSpecificScale;
				DoubleRange logLimits = new DoubleRange(_axis.Antilog(-30), _axis.Antilog(30));
				zoomRange = new DoubleRange(logLimits.LimitValue(valueRange.Min), logLimits.LimitValue(valueRange.Max));
			}
			else
			{
				newScaling.ManualScalingMode = AxisScalingMode.UserSpecificScale;
			}

			newScaling.ManualRange = zoomRange;
			newScaling.CalculateScale(zoomRange, 1e-035, false, false, true);

			// set the ticks to be the ticks of the original scaling.
			if (newScaling.CalculatedScaling is CalculatedScaling calculatedScaling)
			{
				calculatedScaling._numberOfTickIntervalsSpecified = false;
				calculatedScaling._tickInterval = originalScaling.CalculatedScaling.TickInterval;
			}

			return newScaling;
		}

		internal AxisScaling CalculateZoomOutRange(AxisScaling originalScaling)
		{
			// Log axes zoom by a tenth of the log range on each side, linear axes by one tick
			// interval.
			return LogScale ? CalculateLogZoomOutRange(originalScaling) : CalculateLinearZoomOutRange(originalScaling);
		}

		internal AxisScaling CalculateZoomInRange(AxisScaling originalScaling)
		{
			return LogScale ? CalculateLogZoomInRange(originalScaling) : CalculateLinearZoomInRange(originalScaling);
		}

		#endregion //End of Interface ICalcuatedScaling Implementation


		#region Scaling Data Internal Header/Types - Derived from UniAspect, removed the need for fixed sized arrays

		/// <summary>
		/// One row of a lookup table: a mantissa band (MinRange exclusive, MaxRange inclusive) and
		/// the tick interval count to use when a range's mantissa falls in that band.
		/// </summary>
		struct ScaleData
		{
			public ScaleData(double newMinRange, double newMaxRange, int newNumberOfTickIntervals)
			{
				MinRange = newMinRange;
				MaxRange = newMaxRange;
				NumberOfTickIntervals = newNumberOfTickIntervals;
			}

			public double MinRange;

			public double MaxRange;

			public int NumberOfTickIntervals;
		}

		/// <summary>
		/// Ten ascending decade fractions from 0 to 1; CalculateLogScaleValues snaps a log
		/// minimum's fraction up to the first entry it does not exceed.
		/// </summary>
		static private readonly double[] LogTable = new double[] { 0, 0.30103, 0.4771213, 0.60206, 0.69897, 0.7781513, 0.845098, 0.90309, 0.9542425, 1 };

		private static readonly ScaleData[] PredefinedScaleData =
		{
			new ScaleData(1.0, 1.2, 6), new ScaleData(1.2, 1.4, 7), new ScaleData(1.4, 1.5, 6), new ScaleData(1.5, 1.75, 7),
			new ScaleData(1.75, 2.0, 8), new ScaleData(2.0, 2.25, 9), new ScaleData(2.25, 2.5, 10), new ScaleData(2.5, 3.0, 6),
			new ScaleData(3.0, 3.5, 7), new ScaleData(3.5, 4.0, 8), new ScaleData(4.0, 4.5, 9), new ScaleData(4.5, 5.0, 10),
			new ScaleData(5.0, 6.0, 6), new ScaleData(6.0, 7.0, 7), new ScaleData(7.0, 8.0, 8), new ScaleData(8.0, 9.0, 9),
			new ScaleData(9.0, 10, 10)
		};
		private static readonly ScaleData[] PredefinedMinutesScaleData =
		{
			new ScaleData(1.0, 1.2, 6),	new ScaleData( 1.2, 1.4, 7), new ScaleData(1.4, 1.5, 6), new ScaleData(1.5, 1.75, 7),
			new ScaleData(1.75, 2.0, 8), new ScaleData(2.0, 2.25, 9), new ScaleData(2.25, 2.5, 10), new ScaleData(2.5, 3.0, 6),
			new ScaleData(3.0, 3.5, 7), new ScaleData(3.5, 4.0, 8), new ScaleData(4.0, 4.5, 9), new ScaleData(4.5, 5.0, 10),
			new ScaleData(5.0, 6.0, 6), new ScaleData(6.0, 7.0, 7), new ScaleData(7.0, 8.0, 8), new ScaleData(8.0, 9.0, 9),
			new ScaleData(9.0, 10, 10)
		};
		private static readonly ScaleData[] PredefinedHoursScaleData =
		{
			new ScaleData(1.0, 1.2, 6),	new ScaleData( 1.2, 1.4, 7), new ScaleData(1.4, 1.5, 6), new ScaleData(1.5, 1.75, 7),
			new ScaleData(1.75, 2.0, 8), new ScaleData(2.0, 2.25, 9), new ScaleData(2.25, 2.5, 10), new ScaleData(2.5, 3.0, 6),
			new ScaleData(3.0, 3.5, 7), new ScaleData(3.5, 4.0, 8), new ScaleData(4.0, 4.5, 9), new ScaleData(4.5, 5.0, 10),
			new ScaleData(5.0, 6.0, 6), new ScaleData(6.0, 7.0, 7), new ScaleData(7.0, 8.0, 8), new ScaleData(8.0, 9.0, 9),
			new ScaleData(9.0, 10, 10)
		};
		/// <summary>
		/// Coarser rows for spans in whole years, with at most 5 intervals per row.
		/// </summary>
		private static readonly ScaleData[] PredefinedYearScaleData =
		{
			new ScaleData(1.0, 2.0, 2), new ScaleData(2.0, 3.0, 3), new ScaleData(3.0, 4.0, 4), new ScaleData(4.0, 5.0, 5), new ScaleData(5.0, 10, 5)
		};


		#endregion

		#region Other Private Stuff

		/// <summary>
		/// Tolerance in log units used to absorb rounding error when comparing against decade
		/// boundaries and LogTable entries.
		/// </summary>
		public const double LogRounding = 0.0001;

		private readonly AxisScaleTypes _scaleType;
		private readonly AxisDefinition _axis;
		private DoubleRange _scaleRange;
		private DoubleRange _initialValues;
		private double _cachedMin;
		private double _cachedMinWithOffset;
		/// <summary>
		/// The NonLog fields hold the antilogs of the offset log ends and are written only while
		/// the scale is logarithmic.
		/// </summary>
		private double _cachedMinWithOffsetNonLog;
		private double _cachedMax;
		private double _cachedMaxWithOffset;
		private double _cachedMaxWithOffsetNonLog;
		private double _cachedRange;
		private double _offset;
		private bool _numberOfTickIntervalsSpecified;
		private int _numberOfTickIntervals;
		/// <summary>
		/// NaN marks an interval that has not been set yet.
		/// </summary>
		private double _tickInterval = double.NaN;

		protected CalculatedScaling()
		{
		}

		private double[] GetTickValues(bool inScale, double tickInterval, int numberOfTicks)
		{
			// An undefined range yields an empty array instead of ticks.
			if (double.IsNaN(_scaleRange.Min) || double.IsNaN(_scaleRange.Max))
			{
				return new double[0];
			}

			if (LogScale)
			{
				// Log ticks come from the decade layout, so the interval and count arguments do
				// not apply.
				return GetLogTickValues();
			}

			if (NumberOfTickIntervals <= 0)
			{
				// With no intervals only the two offset ends are returned.
				return new double[] { _cachedMinWithOffset, _cachedMaxWithOffset };
			}

			return GetLinearTickValues(inScale, tickInterval, numberOfTicks);
		}

		private static double LimitValue(double value, bool logScale, AxisScaling axisScaling)
		{
			if (logScale)
			{
				// On a log axis the value is clamped between the antilogs of -30 and 30, which
				// keeps later log values within ±30.
				double minNonLogLimit = axisScaling.Antilog(-30);
				if (value < minNonLogLimit)
				{
					return minNonLogLimit;
				}

				double maxNonLogLimit = axisScaling.Antilog(30);
				if (value > maxNonLogLimit)
				{
					return maxNonLogLimit;
				}
			}
			else
			{
				// If the value is outside the bounds of the axis range limits imposed by UltraChart, 
				// the axis doesn't draw.
				if (value < -1e+35)
				{
					return -1e+35;
				}

				if (value > 1e+35)
				{
					return 1e+35;
				}
			}

			return value;
		}

		/// <summary>
		/// Calculates the scaling info.
		/// </summary>
		/// <param name="minimumTickInterval">The minimum tick interval allowed on the axis.</param>
		/// <param name="range">The range.</param>
		/// <param name="scaleRange">The scale.</param>
		/// <param name="calculated">if set to <c>true</c> [calculated].</param>
		private static ScalingInfo CalculateScalingInfo(double minimumTickInterval, double range, DoubleRange scaleRange, AxisScaling axisScaling,
			ScaleData[] predefinedScaleData, out bool calculated)
		{
			CheckParameter.ForNull(predefinedScaleData, null);
			CheckParameter.ForNull(axisScaling, null);

			ScalingInfo result = new ScalingInfo(scaleRange, 0.0, 1);
			SplitDouble splitDouble = new SplitDouble(range);
			int splitDoubleExponent = splitDouble.Exponent;
			calculated = false;
			// Scans for the row whose band holds the mantissa of the range. A mantissa of 3.7
			// matches (3.5, 4.0, 8); with exponent 1 that proposes 4.0 × 10 / 8 = 5 per tick.
			for (int i = 0; i < predefinedScaleData.Length && !calculated; i++)
			{
				bool found = (splitDouble.Mantissa > predefinedScaleData[i].MinRange) && (splitDouble.Mantissa <= predefinedScaleData[i].MaxRange);
				// The first band excludes exactly 1.0, so a mantissa that fits no row is retried
				// at the last row as ten times larger with the exponent lowered by one: mantissa 1
				// with exponent 2 becomes 10 with exponent 1.
				if (!found && i == predefinedScaleData.Length - 1)
				{
					found = (splitDouble.Mantissa * 10 > predefinedScaleData[i].MinRange) && (splitDouble.Mantissa * 10 <= predefinedScaleData[i].MaxRange);

					// We have gone too far so adjust range and exponent
					if (found)
					{
						splitDoubleExponent--;
					}
				}

				if (found)
				{
					calculated = true;
					result = CalculateTickInfo(predefinedScaleData[i], splitDoubleExponent, scaleRange, axisScaling);

					// Check that using this scaling lets us fit all the way to the maximum, and that the number of tick marks
					// is equal to the default.
					if (result.NumberOfTickIntervals != predefinedScaleData[i].NumberOfTickIntervals || result.TickInterval < minimumTickInterval)
					{
						int j = i;

						// Tries the following rows, wrapping to the first row with the exponent
						// raised by one, until a row keeps its own interval count; only the count
						// is compared there. If the scan comes back to the starting row the last
						// attempt is left in result.
						do
						{
							j++;
							if (j >= predefinedScaleData.Length)
							{
								j = 0;
								splitDoubleExponent++;
							}

							if (j != i)
							{
								result = CalculateTickInfo(predefinedScaleData[j], splitDoubleExponent, scaleRange, axisScaling);
								if (result.NumberOfTickIntervals == predefinedScaleData[j].NumberOfTickIntervals)
								{
									break;
								}
							}

						} while (j != i); // Let it wrap around; we had to check one beyond it so if we did this last time it means we haven't found one.
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Calculates the tick info.
		/// </summary>
		/// <param name="scaleData">The scale data.</param>
		/// <param name="exponent">The exponent.</param>
		/// <param name="scaleRange">The scale.</param>
		/// <param name="axisScaling">The axis scaling.</param>
		private static ScalingInfo CalculateTickInfo(ScaleData scaleData, double exponent, DoubleRange scaleRange, AxisScaling axisScaling)
		{
			CheckParameter.ForMinimum(scaleData.NumberOfTickIntervals, 1, "Number of tick intervals");
			CheckParameter.ForNull(axisScaling, null);

			ScalingInfo result = new ScalingInfo(DoubleRange.Undefined, 0.0, 0);
			// The scale factor is 10^exponent, or the axis scaling's antilog when that scaling is
			// logarithmic.
			double temp = Antilog(exponent, axisScaling);

			// Compute the tick interval.
			double tickInterval = (scaleData.MaxRange * temp) / scaleData.NumberOfTickIntervals;
			// An interval too small to use is replaced by the whole range, giving a single
			// interval.
			if (tickInterval <= 1e-035)
			{
				tickInterval = scaleRange.Range;
			}

			result.TickInterval = tickInterval;

			// Now that we have the tick interval we can calculate max and min
			result.Max = result.TickInterval * Math.Ceiling(scaleRange.Max / result.TickInterval);
			result.Min = result.TickInterval * Math.Floor(scaleRange.Min / result.TickInterval);

			// Calculate the number of tick intervals, which could be less than the scale data tick intervals. Due to rounding
			// of min/max, the new tick interval may have expanded past the ends of the scale. 
			// We also use the fudge factor to get a reasonable number of tick marks in the case where rounding creates big ranges.
			int tickIntervalCount = (int)Math.Floor((result.Max - result.Min + 1e-006 * temp) / result.TickInterval);

			// Make sure there's at least one
			if (tickIntervalCount < 1)
			{
				tickIntervalCount = 1;
			}

			result.NumberOfTickIntervals = tickIntervalCount;

			return result;
		}

		/// <summary>
		/// Antilogs the specified value.
		/// </summary>
		private static double Antilog(double value, AxisScaling axisScaling)
		{
			return axisScaling != null && axisScaling.LogScale ? axisScaling.Antilog(value) : Math.Pow(10, value);
		}

		private double[] GetLinearTickValues(bool inScale, double tickInterval, int numberOfTicks)
		{
			CheckParameter.ForNull(_axis, null);
			double minRange = _cachedMinWithOffset;
			double tickIntervalLocal = tickInterval;
			int numberOfTicksLocal = numberOfTicks;
			ITickSettings tickSettings = _axis.TickMarkCalculation.GetTickSettings(_axis.ScaleType);

			// On a manually scaled axis the ticks start at the offset minimum plus the label
			// offset and the count is recomputed from the cached span: 0..10 with interval 2.5
			// gives (int)(10 / 2.5) + 1 = 5 ticks.
			if (_axis.Scaling.IsManualScale)
			{
				minRange += tickSettings.LabelOffset;
				if (DoubleRange.IsValueZero(tickIntervalLocal))
				{
					// A zero interval would divide by zero, so only two ticks are made, both at
					// the start value since adding zero never moves it.
					numberOfTicksLocal = 2;
				}
				else
				{
					numberOfTicksLocal = (int)((_cachedMaxWithOffset + tickSettings.LabelOffset - minRange) / tickIntervalLocal) + 1;
				}
			}

			double[] tickValues = new double[numberOfTicksLocal];

			// Ticks are built by repeated addition from the start, so floating-point error
			// accumulates toward the far end.
			for (int i = 0; i < numberOfTicksLocal; i++)
			{
				tickValues[i] = minRange;

				// Only round to zero if the tick value is very small, otherwise we could have two ticks both labeled as -0
				if (tickValues[i] < tickIntervalLocal / 10.0 && Math.Abs(tickValues[i]) < 1e-10)
				{
					tickValues[i] = 0;
				}

				minRange += tickIntervalLocal;
			}

			return tickValues;
		}

		private double[] GetLogTickValues()
		{
			DoubleRange actualScaleRange;
			DoubleRange logScaleRange;
			double decade;
			double fraction;
			int max;
			int min;

			List<double> ticks = new List<double>();
			CalculateLogScaleValues(out actualScaleRange, out logScaleRange, out decade, out fraction, out max, out min);

			// A minimum that is not on a whole decade gets its own first tick, and decade ticks
			// start at the next whole decade.
			if (fraction > 0.01)
			{
				ticks.Add(logScaleRange.Min);
				decade += 1;
			}

			double lastTickValue = logScaleRange.Min;
			// Adds a tick at each whole decade up to the log maximum, in log units. For a log
			// range of 2.5..4.2 the ticks are 2.5, 3, 4 and then 4.2.
			while (decade - LogRounding <= logScaleRange.Max)
			{
				ticks.Add(decade);
				lastTickValue = decade;
				decade += 1;
			}

			// The maximum gets its own tick when it lies more than 0.01 past the last decade, or
			// when the only tick so far is the partial-decade minimum.
			if (lastTickValue + 0.01 < logScaleRange.Max || (fraction > 0.01 && ticks.Count == 1))
			{
				ticks.Add(logScaleRange.Max);
			}

			return ticks.ToArray();
		}

		void CacheValues(AxisScaling axisScaling)
		{
			// On a log axis every cached value is in log units and the offset is added after
			// taking the log, so a pan shifts by whole log units.
			if (LogScale)
			{
				if (_scaleRange.Valid)
				{
					_cachedMin = axisScaling.Log(_scaleRange.Min);
					_cachedMinWithOffset = axisScaling.Log(_scaleRange.Min) + _offset;
					_cachedMax = axisScaling.Log(_scaleRange.Max);
					_cachedMaxWithOffset = axisScaling.Log(_scaleRange.Max) + _offset;
					_cachedMinWithOffsetNonLog = axisScaling.Antilog(_cachedMinWithOffset);
					_cachedMaxWithOffsetNonLog = axisScaling.Antilog(_cachedMaxWithOffset);
					// The range comes from the un-offset ends; an offset moves both ends alike and
					// leaves the width unchanged.
					_cachedRange = _cachedMax - _cachedMin;
				}
				else
				{
					// Log of 0 = -infinity, so we use 1 instead
					_cachedMin = 1;
					_cachedMinWithOffset = 1;
					_cachedMax = 1;
					_cachedMaxWithOffset = 1;
					_cachedRange = 0;
				}
			}
			else
			{
				// Linear caches are the range ends themselves; the NonLog fields keep whatever
				// values they last held.
				_cachedMin = _scaleRange.Min;
				_cachedMinWithOffset = _scaleRange.Min + _offset;
				_cachedMax = _scaleRange.Max;
				_cachedMaxWithOffset = _scaleRange.Max + _offset;
				_cachedRange = _scaleRange.Range;
			}
		}

		void CacheOffsetValues(AxisScaling axisScaling)
		{
			// Only the offset-dependent fields change; _cachedMin, _cachedMax and _cachedRange do
			// not depend on the offset.
			if (LogScale && _scaleRange.Valid)
			{
				_cachedMinWithOffset = axisScaling.Log(_scaleRange.Min) + _offset;
				// The non-log cached ends are refreshed here and in CacheValues, and
				// CalculateLogScaleValues reads them.
				_cachedMinWithOffsetNonLog = axisScaling.Antilog(_cachedMinWithOffset);
				_cachedMaxWithOffset = axisScaling.Log(_scaleRange.Max) + _offset;
				_cachedMaxWithOffsetNonLog = axisScaling.Antilog(_cachedMaxWithOffset);
			}
			else
			{
				_cachedMinWithOffset = _scaleRange.Min + _offset;
				_cachedMaxWithOffset = _scaleRange.Max + _offset;
			}
		}

		private AxisScaling CalculateLinearZoomOutRange(AxisScaling originalScaling)
		{
			CheckParameter.ForNull(originalScaling, null);

			AxisScaling newScaling = new AxisScaling(originalScaling);

			// Widens by one tick interval on each side: 0..100 with interval 20 becomes -20..120.
			double newMin = _scaleRange.Min - TickInterval;
			double newMax = _scaleRange.Max + TickInterval;

			// UniCharts has an imposed maximum/minimum on its axis ranges, so make sure that plus infinity wasn't passed
			if (Double.IsNegativeInfinity(newMin))
			{
				newMin = double.MinValue;
			}

			if (Double.IsPositiveInfinity(newMax))
			{
				newMax = double.MaxValue;
			}

			// On an absolute-scale axis the widened minimum is not allowed below zero, so -20..120
			// becomes 0..120.
			if (_axis.AbsoluteScale)
			{
				if (newMin < 0)
				{
					newMin = 0;
				}
			}

			// Linear zoom out leaves the copy in automatic mode so CalculateScale can round the
			// widened range.
			newScaling.IsManualScale = false;
			newScaling.CalculateScale(new DoubleRange(newMin, newMax), 1e-035, true, false, false);

			return newScaling;
		}

		private AxisScaling CalculateLogZoomOutRange(AxisScaling originalScaling)
		{
			CheckParameter.ForNull(originalScaling, null);

			AxisScaling newScaling = new AxisScaling(originalScaling);

			// Widens by a tenth of the log range on each side, from the offset ends: log ends 1..3
			// have range 2, so the new ends are the antilogs of 0.8 and 3.2.
			double newRange = _cachedRange / 10;
			double newMin = _axis.Antilog(_cachedMinWithOffset - newRange);
			double newMax = _axis.Antilog(_cachedMaxWithOffset + newRange);
			// Log zooms use a manual range clamped between the antilogs of -30 and 30 so the log
			// of each end stays finite.
			newScaling.IsManualScale = true;
			DoubleRange logLimits = new DoubleRange(_axis.Antilog(-30), _axis.Antilog(30));
			newMin = logLimits.LimitValue(newMin);
			newMax = logLimits.LimitValue(newMax);
			newScaling.ManualRange = new DoubleRange(newMin, newMax);
			newScaling.CalculateScale(newScaling.ManualRange, 1e-035, true, false, false);

			return newScaling;
		}

		private AxisScaling CalculateLinearZoomInRange(AxisScaling originalScaling)
		{
			CheckParameter.ForNull(originalScaling, null);

			double newMin = _scaleRange.Min + TickInterval;
			double newMax = _scaleRange.Max - TickInterval;

			// We don't want the range to get this small, so return
			if (newMin > newMax)
			{
				return null;
			}

			AxisScaling newScaling = new AxisScaling(originalScaling);
			newScaling.IsManualScale = false;
			newScaling.CalculateScale(new DoubleRange(newMin, newMax), 1e-035, true, false, false);

			return newScaling;
		}

		private AxisScaling CalculateLogZoomInRange(AxisScaling originalScaling)
		{
			CheckParameter.ForNull(originalScaling, null);

			// Narrows by a tenth of the log range on each side; a null result again means the ends
			// would cross.
			double range = _cachedRange / 10;
			double newMin = _axis.Antilog(_cachedMinWithOffset + range);
			double newMax = _axis.Antilog(_cachedMaxWithOffset - range);

			// We don't want the range to get this small, so return
			if (newMin > newMax)
			{
				return null;
			}

			AxisScaling newScaling = new AxisScaling(originalScaling);
			newScaling.IsManualScale = true;
			newScaling.ManualRange = new DoubleRange(newMin, newMax);
			newScaling.CalculateScale(newScaling.ManualRange, 1e-035, true, false, false);

			return newScaling;
		}

		/// <summary>
		/// Calculates the axis limits for general linear axis based on the given values.
		/// </summary>
		/// <param name="minimumTickInterval">The minimum tick interval.</param>
		private void CalculateAxisLimitsLinear(double minimumTickInterval)
		{
			// Linear rounding is delegated to this helper, which works in single precision, so
			// range values beyond float's limits lose precision or overflow here.
			UaCalculateScaling calculateScaling = new UaCalculateScaling();
			calculateScaling.AutoscaleNormalAxis(_axis.Horizontal, (float)_scaleRange.Min, (float)_scaleRange.Max, true, 0);

			// The range is replaced with the helper's rounded ends even when it reports a math
			// error; only the interval count then falls back to 1.
			_scaleRange = new DoubleRange(calculateScaling.AxisMin, calculateScaling.AxisMax);
			ScalingInfo scalingInfo = new ScalingInfo(_scaleRange, calculateScaling.MajorTickInterval, calculateScaling.TickCount);

			bool calculated = !calculateScaling.MathErrorDetected;
			if (calculated)
			{
				_numberOfTickIntervals = scalingInfo.NumberOfTickIntervals;
				_scaleRange = new DoubleRange(scalingInfo.Min, scalingInfo.Max);
			}
			else
			{
				_numberOfTickIntervals = 1;
			}
		}

		private double ExtendSmallRangeDateTime(double range)
		{
			// A zero span is widened by a minute on each side in _scaleRange; the range value
			// passed in is returned unchanged.
			if (range < 1e-035)
			{
				DateTime minDateTime = new DateTime((long)_scaleRange.Min);
				DateTime maxDateTime = new DateTime((long)_scaleRange.Max);
				_scaleRange = new DoubleRange(minDateTime.AddMinutes(-1.0).Ticks, (double)maxDateTime.AddMinutes(1.0).Ticks);
			}

			return range;
		}

		/// <summary>
		/// Calculates the axis limits for log axis based on the given values.
		/// </summary>
		private void CalculateAxisLimitsLog(AxisScaling axisScaling)
		{
			CheckParameter.ForNull(axisScaling, null);

			// If the value is outside the bounds of the axis range limits imposed by UltraChart, 
			// the axis doesn't draw.
			_scaleRange.Min = LimitValue(_scaleRange.Min, true, axisScaling);
			_scaleRange.Max = LimitValue(_scaleRange.Max, true, axisScaling);

			// The range is rounded outward to whole decades of the axis scaling's log: with a
			// base-10 log, 20..80 gives floor(1.3) = 1 and ceil(1.9) = 2, so 10..100 with one
			// interval.
			int scaleMin = (int)Math.Floor(axisScaling.Log(_scaleRange.Min));
			int scaleMax = (int)Math.Ceiling(axisScaling.Log(_scaleRange.Max));
			// Equal decades mean both ends are the same exact power, such as 100..100; the range
			// is widened a decade each way, unless the minimum is already at the lowest allowed
			// decade.
			if (scaleMin == scaleMax)
			{
				if (scaleMin != (int)Math.Floor(axisScaling.Log(1e-035)))
				{
					scaleMin--;
				}

				scaleMax++;
			}

			_scaleRange = new DoubleRange(axisScaling.Antilog(scaleMin), axisScaling.Antilog(scaleMax));

			// On a log axis there is one interval per decade.
			_numberOfTickIntervals = scaleMax - scaleMin;
		}

		private ScalingInfo CalculateAxisLimitsSingleDay(DateTime maxDateTime, DateTime minDateTime, out bool calculated)
		{
			// Works in minutes from the start of the minimum's day, so table rows produce round
			// minute values. From 09:30 to 11:00: minimum 570, range 90, maximum 660.
			double minimum = minDateTime.TimeOfDay.TotalMinutes;
			double range = (maxDateTime - minDateTime).TotalMinutes;
			double maximum = minimum + range;
			range = ExtendSmallRangeDateTime(range);

			// For a range of 90 with mantissa 9 and exponent 1, the row (8, 9, 9) gives 10-minute
			// ticks and keeps 570..660 with 9 intervals.
			ScalingInfo scalingInfo = CalculateScalingInfo(1,
				range, new DoubleRange(minimum, maximum), AttachedAxisScaling, PredefinedMinutesScaleData, out calculated);

			if (calculated)
			{
				// The rounded minute values are mapped back onto the minimum's calendar day and
				// stored as DateTime ticks, with the interval recomputed in ticks.
				DateTime min = new DateTime(minDateTime.Year, minDateTime.Month, minDateTime.Day);
				DateTime max = min;
				min = min.AddMinutes(scalingInfo.Min);
				max = max.AddMinutes(scalingInfo.Max);

				CheckParameter.ForMinimum(scalingInfo.NumberOfTickIntervals, 1, null);

				double tickInterval = (double)(max - min).Ticks / scalingInfo.NumberOfTickIntervals;

				scalingInfo = new ScalingInfo(min.Ticks, max.Ticks, tickInterval, scalingInfo.NumberOfTickIntervals);
			}

			return scalingInfo;
		}

		private ScalingInfo CalculateAxisLimitsDateTime(DateTime maxDateTime, DateTime minDateTime, out bool calculated)
		{
			// Same scheme in hours from the start of the minimum's day, using the hours table.
			double minimum = minDateTime.TimeOfDay.TotalHours;
			double range = (maxDateTime - minDateTime).TotalHours;
			double maximum = minimum + range;
			range = ExtendSmallRangeDateTime(range);

			ScalingInfo scalingInfo = CalculateScalingInfo(1,
				range, new DoubleRange(minimum, maximum), AttachedAxisScaling, PredefinedHoursScaleData, out calculated);

			if (calculated)
			{
				DateTime min = new DateTime(minDateTime.Year, minDateTime.Month, minDateTime.Day);
				DateTime max = min;
				min = min.AddHours(scalingInfo.Min);
				max = max.AddHours(scalingInfo.Max);

				CheckParameter.ForMinimum(scalingInfo.NumberOfTickIntervals, 1, null);

				double tickInterval = (double)(max - min).Ticks / scalingInfo.NumberOfTickIntervals;

				scalingInfo = new ScalingInfo(min.Ticks, max.Ticks, tickInterval, scalingInfo.NumberOfTickIntervals);
			}

			return scalingInfo;
		}

		private ScalingInfo CalculateAxisLimitsDate(DateTime maxDateTime, DateTime minDateTime, out bool calculated)
		{
			// Same scheme in days: the minimum is a fraction of a day and the range is the span in
			// days.
			double minimum = minDateTime.TimeOfDay.TotalDays;
			double range = (maxDateTime - minDateTime).TotalDays;
			double maximum = minimum + range;
			range = ExtendSmallRangeDateTime(range);

			ScalingInfo scalingInfo = CalculateScalingInfo(1,
				range, new DoubleRange(minimum, maximum), AttachedAxisScaling, PredefinedMinutesScaleData, out calculated);

			if (calculated)
			{
				DateTime min = new DateTime(minDateTime.Year, minDateTime.Month, minDateTime.Day);
				DateTime max = min;
				min = min.AddDays(scalingInfo.Min);
				max = max.AddDays(scalingInfo.Max);

				CheckParameter.ForMinimum(scalingInfo.NumberOfTickIntervals, 1, null);

				double tickInterval = (double)(max - min).Ticks / scalingInfo.NumberOfTickIntervals;

				scalingInfo = new ScalingInfo(min.Ticks, max.Ticks, tickInterval, scalingInfo.NumberOfTickIntervals);
			}

			return scalingInfo;
		}

		private ScalingInfo CalculateAxisLimitsYears(DateTime maxDateTime, DateTime minDateTime, out bool calculated)
		{
			// One is added to the last year so the maximum's own year is inside the range:
			// 2001..2010 becomes 2001..2011, a range of 10.
			int minimum = minDateTime.Year;
			int maximum = maxDateTime.Year + 1;
			double range = maximum - minimum;

			ScalingInfo scalingInfo = CalculateScalingInfo(1,
				range, new DoubleRange(minimum, maximum), AttachedAxisScaling, PredefinedYearScaleData, out calculated);

			if (calculated)
			{
				// Rounded year values become the first of January of each year, and the interval
				// is the average span per interval in ticks.
				DateTime min = new DateTime((int)scalingInfo.Min, 1, 1);
				DateTime max = new DateTime((int)scalingInfo.Max, 1, 1);

				CheckParameter.ForMinimum(scalingInfo.NumberOfTickIntervals, 1, null);

				double tickInterval = (double)(max - min).Ticks / scalingInfo.NumberOfTickIntervals;

				scalingInfo = new ScalingInfo(min.Ticks, max.Ticks, tickInterval, scalingInfo.NumberOfTickIntervals);
			}

			return scalingInfo;
		}

		private void BeforeCalculateAxisLimits(DoubleRange values)
		{
			DataRange = values;
			// Both the raw data range and the working scale start from the given values, with ends
			// swapped if needed.
			_scaleRange = values;
			_scaleRange.Order();
		}

		private void AfterCalculateAxisLimits(AxisScaling axisScaling)
		{
			// Clamping happens after the rounding routine, so a rounded end beyond the allowed
			// limits is pulled back.
			_scaleRange.Min = LimitValue(Min, LogScale, axisScaling);
			_scaleRange.Max = LimitValue(Max, LogScale, axisScaling);
			_offset = 0;
			CacheValues(axisScaling);

			// Only the first calculation that leaves a Valid range is stored; later calculations
			// keep the original initial values.
			if (!_initialValues.Valid)
			{
				_initialValues = _scaleRange;
			}

			_numberOfTickIntervalsSpecified = true;
		}
		#endregion
	}
}
