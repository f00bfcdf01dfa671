/*
 * Keeps an axis's explicitly specified tick and sub-tick settings and turns them into the
 * ITickSettings and ISubTickSettings used for linear or log scales. Each public property setter
 * checks its value, returns early when nothing changes, opens a GraphCommandAutoStore through
 * StartChangeSettings, updates the fields and hands the command to OnSettingsChanged.
 * OnSettingsChanged passes this object to that command and raises SettingsChanged unless
 * DisableEvents is set. Some setters also recompute dependent fields, at times from the calculated
 * scaling of the shared AxisScaling, so the interval, count and sub-tick values stay consistent.
 * Read and Write move the same seven fields in the same order, and equality compares exactly those
 * seven fields.
 */
using System;
using System.IO;
using System.Security;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils.PropertyHandling;
using System.ComponentModel;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// The class that defines and handles the tick and sub tick calculations. 
    /// </summary>
    public class TickCalculation : ITickCalculation, ITickDefinition, IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
    {
        /// <summary>
        /// Shared by every instance; each constructor takes the current value for ThisObjectCount
        /// and then increments it.
        /// </summary>
        private static int _objectCount = 0;

        #region Fields
        /// <summary>
        /// True means ticks are spaced by LinearTickInterval; false means the range is split into
        /// LinearTickIntervalCount intervals.
        /// </summary>
        private const bool DefaultLinearTickIntervalCountSpecified = true;
        /// <summary>
        /// The LinearTickIntervalCount setter accepts only values from MinLinearTickIntervalCount
        /// to MaxLinearTickIntervalCount and throws otherwise.
        /// </summary>
        public const int DefaultLinearTickIntervalCount = 10;
        public const int MinLinearTickIntervalCount = 1;
        public const int MaxLinearTickIntervalCount = 50;
        private const double DefaultLinearTickInterval = 1.0;

        /// <summary>
        /// Sub-tick counts run from 0 to MaxLinearSubTickIntervalCount; zero means no linear
        /// sub-ticks when the count is what decides display.
        /// </summary>
        public const int DefaultLinearSubTickIntervalCount = 4;
        public const int MinLinearSubTickIntervalCount = 0;
        public const int MaxLinearSubTickIntervalCount = 20;
        private const double DefaultLinearSubTickInterval = 0.1;

        private const bool DefaultLogSubTicksDisplayed = true;
        private const double DefaultLabelOffset = 0.0;

        /// <summary>
        /// May be null; the undo members check for null before using it.
        /// </summary>
        private readonly MainGraph _mainGraph;
        /// <summary>
        /// Required by the public constructors and read by the LinearTickIntervalCountSpecified
        /// setter to recompute intervals from the calculated scale.
        /// </summary>
        private readonly AxisScaling _axisScaling;

        // These are all of the info's that are explicitly specified.
        // Other Values will be calculated from these.
        private bool _linearTickIntervalCountSpecified = DefaultLinearTickIntervalCountSpecified;
        private int _linearTickIntervalCount = DefaultLinearTickIntervalCount;
        private double _linearTickInterval = DefaultLinearTickInterval;
        private int _linearSubTickIntervalCount = DefaultLinearSubTickIntervalCount;
        private double _linearSubTickInterval = DefaultLinearSubTickInterval;
        private bool _logSubTicksDisplayed = DefaultLogSubTicksDisplayed;
        private double _labelOffset = DefaultLabelOffset;

        /// <summary>
        /// Suppresses only the SettingsChanged event; OnSettingsChanged still passes this object to
        /// any attached command.
        /// </summary>
        private bool _disableEvents;
        /// <summary>
        /// Exposed as Version and given to both the read and write helpers.
        /// </summary>
        private const int SerializationVersion = 1;
        public int ThisObjectCount { get; set; }
        #endregion Fields

        #region Constructors ...
        /// <summary>
        /// axisScaling must not be null; mainGraph may be null, in which case Undoing and CanUndo
        /// report false.
        /// </summary>
        public TickCalculation(MainGraph mainGraph, AxisScaling axisScaling)
        {
            CheckParameter.ForNull(axisScaling, null);
            ThisObjectCount = _objectCount++;

            _mainGraph = mainGraph;

            _axisScaling = axisScaling;                    
        }

        /// <summary>
        /// Copies the seven settings straight into the fields, so no range checks, undo commands or
        /// SettingsChanged events happen here.
        /// </summary>
        public TickCalculation(ITickCalculation source, MainGraph mainGraph, AxisScaling axisScaling)
            : this(mainGraph, axisScaling)
        {
            CheckParameter.ForNull(source, null);
            ThisObjectCount = _objectCount++;

            _linearTickIntervalCountSpecified = source.LinearTickIntervalCountSpecified;
            _linearTickIntervalCount = source.LinearTickIntervalCount;
            _linearTickInterval = source.LinearTickInterval;
            _linearSubTickIntervalCount = source.LinearSubTickIntervalCount;
            _linearSubTickInterval = source.LinearSubTickInterval;
            _logSubTicksDisplayed = source.LogSubTicksDisplayed;
            _labelOffset = source.LabelOffset;
        }

        /// <summary>
        /// Needed for the reader.
        /// </summary>
        protected TickCalculation()
        {
            // Leaves every setting at its default and both references null, so the
            // LinearTickIntervalCountSpecified setter would fail its null check until other state
            // is set.
            ThisObjectCount = _objectCount++;
        }
        #endregion

        #region Calculation functions ...
        /// <summary>
        /// On a log scale the stored interval and label offset are ignored: the result carries the
        /// stored count with the flag forced to true, an interval of 1.0 and an offset of 0.0.
        /// </summary>
        public ITickSettings GetTickSettings(AxisScaleTypes scaleType)
        {
            if (AxisScaling.IsLogScale(scaleType))
            {
                return new TickSettings(true, _linearTickIntervalCount, 1.0, 0.0);
            }
            else
            {
                return new TickSettings(_linearTickIntervalCountSpecified, _linearTickIntervalCount, _linearTickInterval, _labelOffset);
            }
        }

        /// <summary>
        /// On a log scale the result uses the log display flag and a fixed count of 9, leaving the
        /// interval at 0.0 and the flag at true.
        /// </summary>
        public ISubTickSettings GetSubTickSettings(AxisScaleTypes scaleType)
        {
            if (AxisScaling.IsLogScale(scaleType))
            {
                return new SubTickSettings(_logSubTicksDisplayed, 9);
            }
            else
            {
                // they specified how many intervals
                if (_linearTickIntervalCountSpecified)
                {
                    // Display is decided by the count: with a count of 0 no sub-ticks are shown,
                    // even if the stored sub-tick interval is 0.1.
                    return new SubTickSettings(_linearSubTickIntervalCount != 0, _linearSubTickIntervalCount, _linearSubTickInterval, _linearTickIntervalCountSpecified);
                }
                // if by chance they set the sub tick interval but not a sub-tick interval count
                else
                {
                    // Display is decided by the interval instead: a sub-tick interval of 0.0 hides
                    // the sub-ticks whatever the stored count is.
                    return new SubTickSettings(_linearSubTickInterval > 0.0, _linearSubTickIntervalCount, _linearSubTickInterval, _linearTickIntervalCountSpecified);
                }
            }
        }

        #endregion

        #region Public properties ...
        /// <summary>
        /// If this is true, it means that the ticks on this axis will be spaced evenly by 
        /// LinearTickInterval. If this is false it means that there will be LinearTickIntervalCount
        /// number of intervals between the min and max.
        /// </summary>
        public bool LinearTickIntervalCountSpecified
        {
            get => _linearTickIntervalCountSpecified;
            set
            {
                // Throws when this object was built by the parameterless constructor and has no
                // AxisScaling.
                CheckParameter.ForNull(_axisScaling, null);
                if (_linearTickIntervalCountSpecified == value)
                {
                    return;
                }

                GraphCommandAutoStore command = StartChangeSettings(nameof(LinearTickIntervalCountSpecified));

                _linearTickIntervalCountSpecified = value;

                // Without a calculated scale only the flag changes, and the count and interval
                // keep their previous values.
                if (_axisScaling.ScaleCalculated)
                {
                    // The earlier value is put back in the finally block, so an exception from the
                    // checks below cannot leave events switched off.
                    bool originalDisableEventsValue = DisableEvents;

                    try
                    {
                        // Recalculate the linear tick interval count...
                        DisableEvents = true;
                        if (value)
                        {
                            // A tick interval was specified so the tick interval remains the same and the 
                            // tick interval count is adjusted.
                            CheckInvalidDoubleForDivision(LinearTickInterval, nameof(LinearTickInterval));
                            // The range is divided by the interval and truncated. With Min 0 and
                            // Max 10, an interval of 2.5 gives 4 and an interval of 3 gives 3; an
                            // interval of 20 gives 0, which is raised to
                            // MinLinearTickIntervalCount below.
                            _linearTickIntervalCount = (int)((_axisScaling.CalculatedScaling.Max - _axisScaling.CalculatedScaling.Min) / LinearTickInterval);
                            if (_linearTickIntervalCount < MinLinearTickIntervalCount)
                            {
                                _linearTickIntervalCount = MinLinearTickIntervalCount;
                            }
                        }
                        else
                        {
                            // A tick count was specified so the tick interval must be adjusted based
                            // on the tick count.
                            CheckParameter.ForMinimum(LinearTickIntervalCount, MinLinearTickIntervalCount, nameof(LinearTickIntervalCount));
                            // With Min 0, Max 10 and a count of 4 the interval becomes 2.5; a
                            // sub-tick count of 5 then gives a sub-tick interval of 0.5, and a
                            // count of 0 makes the sub-tick interval equal the tick interval.
                            _linearTickInterval = (_axisScaling.CalculatedScaling.Max - _axisScaling.CalculatedScaling.Min) / LinearTickIntervalCount;
                            if (LinearSubTickIntervalCount > 0)
                            {
                                _linearSubTickInterval = LinearTickInterval / LinearSubTickIntervalCount;
                            }
                            else
                            {
                                _linearSubTickInterval = LinearTickInterval;
                            }
                        }
                    }
                    finally
                    {
                        DisableEvents = originalDisableEventsValue;
                    }
                }
                // Raised whether or not a recalculation happened; Rescale tells listeners that the
                // tick layout must be rebuilt.
                OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore, command));
            }
        }

        /// <summary>
        /// The number of tick marks there will be on the axis when the LinearTickIntervalCountSpecified
        /// flag is set to false. This is the number of intervals between the tick marks (i.e. floor of the 
        /// number of tick markes - 1)
        /// </summary>
        public int LinearTickIntervalCount
        {
            get { return _linearTickIntervalCount; }
            set
            {
                // Only the range is checked here; the interval and sub-tick interval are not
                // recomputed from the new count.
                if (value < MinLinearTickIntervalCount || value > MaxLinearTickIntervalCount)
                {
                    throw new PropertyValueOutOfRangeException("value", value, Resources.LinearTickIntervalCount_OutOfRange, Resources.AxisSettings_Title);
                }
                if (_linearTickIntervalCount != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LinearTickIntervalCount));

                    _linearTickIntervalCount = value;

                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// The distance between tick marks in value (not pixel) space. This value is only valid if the
        /// LinearTickIntervalCountSpecified flag is set to true.
        /// </summary>
        public double LinearTickInterval
        {
            get { return _linearTickInterval; }
            set
            {
                // Zero is accepted; only negative values throw.
                if (value < 0)
                {
                    throw new PropertyValueOutOfRangeException("value", value, Resources.LinearTickInterval_OutOfRange, Resources.AxisSettings_Title);
                }
                // Differences of 1e-35 or less count as no change, so no command or event is
                // produced.
                if (Math.Abs(_linearTickInterval - value) > 1e-35)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LinearTickInterval));
                    _linearTickInterval = value;
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// The number of sub-ticks (intervals) to put between major tick marks.
        /// </summary>
        public int LinearSubTickIntervalCount
        {
            get { return _linearSubTickIntervalCount; }
            set
            {
                // Bounds are 0 and MaxLinearSubTickIntervalCount, and the same bounds are written
                // into the error message.
                if (value < 0 || value > MaxLinearSubTickIntervalCount)
                {
                    string message = string.Format(Resources.LinearSubTickIntervalCount_OutOfRange, 0, MaxLinearSubTickIntervalCount);
                    throw new PropertyValueOutOfRangeException(nameof(LinearSubTickIntervalCount), value, message, Resources.AxisSettings_Title);
                }
                if (_linearSubTickIntervalCount != value)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LinearSubTickIntervalCount));

                    // Two notifications bracket the change: this one has no command and fires
                    // while the old values are still in place; the later one carries the command,
                    // so the command receives this object only after the new values are set.
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore));
                    
                    _linearSubTickIntervalCount = value;
                    // When ticks are spaced by interval, the sub-tick interval is derived from the
                    // count: a tick interval of 2 with a count of 4 gives 0.5, and a count of 0
                    // gives 2.
                    if (LinearTickIntervalCountSpecified) // <- fail safe
                    {
                        if (LinearSubTickIntervalCount > 0)
                        {
                            _linearSubTickInterval = LinearTickInterval / LinearSubTickIntervalCount;
                        }
                        else
                        {
                            _linearSubTickInterval = LinearTickInterval;
                        }
                    }                    
                    
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// The value in value coords between sub ticks. Only valid and specified if the 
        /// LinearTickIntervalCount flag is set to false.
        /// </summary>
        /// <remarks>
        /// Used when the LinearTickIntervalCount flag is set to false.
        /// </remarks>
        public double LinearSubTickInterval
        {
            get { return _linearSubTickInterval; }
            set
            {
                if (value < 0)
                {
                    throw new PropertyValueOutOfRangeException(nameof(LinearSubTickInterval), value, Resources.LinearSubTickInterval_OutOfRange, Resources.AxisSettings_Title);
                }
                if (Math.Abs(_linearSubTickInterval - value) > 1e-35)
                {
                    GraphCommandAutoStore command = StartChangeSettings(nameof(LinearSubTickInterval));

                    // Same bracketing as the sub-tick count setter: a notification without a
                    // command before the change and one with the command after it.
                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore));
                    
                    _linearSubTickInterval = value;
                    // Only has an effect when LinearTickIntervalCountSpecified is false; then the
                    // count is derived from this interval and the interval is snapped to divide
                    // the tick interval evenly.
                    FixSubTickIntervalCount();

                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, command));
                }
            }
        }

        /// <summary>
        /// Should the sub ticks (log scale) be displayed.  This must be true if the 
        /// AxisScaling.LinearOnly flag is false.
        /// </summary>
        public bool LogSubTicksDisplayed
        {
            get => _logSubTicksDisplayed;
            set
            {
                // Unchanged values produce no command or event.
                if (_logSubTicksDisplayed == value)
                {
                    return;
                }

                GraphCommandAutoStore command = StartChangeSettings(nameof(LogSubTicksDisplayed));

                OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore));

                _logSubTicksDisplayed = value;

                OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, command));
            }
        }

        /// <summary>
        /// The distance that the start of the labels are from 
        /// </summary>
        public double LabelOffset
        {
            get { return _labelOffset; }
            set
            {
                // Negative offsets throw; zero is the default.
                if (value < 0)
                {
                    throw new PropertyValueOutOfRangeException(nameof(LabelOffset), value, Resources.LabelOffset_OutOfRange, Resources.AxisSettings_Title);
                }
                if (Math.Abs(_labelOffset - value) > 1e-35)
                {
                    // The undo text is looked up under this literal key rather than under the
                    // property name.
                    GraphCommandAutoStore command = StartChangeSettings("AxisLabelOffset");

                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore));
                    
                    _labelOffset = value;

                    OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Redraw, AxisPartChanged.Ignore, command));
                }
            }
        }
        #endregion Public properties

        #region Public functions
        /// <summary>
        /// Resets all the values back to valid defaults.
        /// </summary>
        public void ResetToDefaults()
        {
            // Goes through the setters so every change is checked, recorded and notified. The flag
            // comes first because, with a calculated scale, its setter recomputes the count or
            // interval, which the explicit assignments after it then overwrite.
            LinearTickIntervalCountSpecified = DefaultLinearTickIntervalCountSpecified;
            LinearTickIntervalCount = DefaultLinearTickIntervalCount;
            LinearTickInterval = DefaultLinearTickInterval;
            LinearSubTickIntervalCount = DefaultLinearSubTickIntervalCount;
            LinearSubTickInterval = DefaultLinearSubTickInterval;
            LogSubTicksDisplayed = DefaultLogSubTicksDisplayed;
            LabelOffset = DefaultLabelOffset;
        }

        /// <summary>
        /// Sets the internal properties to the ones set in tickDefinition.
        /// </summary>
        /// <param name="tickDefinition"></param>
        public void Set(ITickDefinition tickDefinition)
        {
            // Copies through the setters in the same order as ResetToDefaults; if a value is out
            // of range the setter throws and the properties already assigned keep their new
            // values.
            CheckParameter.ForNull(tickDefinition, null);
            LinearTickIntervalCountSpecified = tickDefinition.LinearTickIntervalCountSpecified;
            LinearTickIntervalCount = tickDefinition.LinearTickIntervalCount;
            LinearTickInterval = tickDefinition.LinearTickInterval;
            LinearSubTickIntervalCount = tickDefinition.LinearSubTickIntervalCount;
            LinearSubTickInterval = tickDefinition.LinearSubTickInterval;
            LogSubTicksDisplayed = tickDefinition.LogSubTicksDisplayed;
            LabelOffset = tickDefinition.LabelOffset;
        }

        public MainGraph MainGraph => _mainGraph;

        /// <summary>
        /// Hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public bool DisableEvents
        {
            get { return _disableEvents; }
            set { _disableEvents = value; }
        }

        #region IWritable / IVersionable methods ...
        public byte Version => SerializationVersion;

        /// <summary>
        /// The same identifier is given to both the read and write helpers together with Version.
        /// </summary>
        public short ObjectTypeId => 8710;

        /// <summary>
        /// Reads the fields in the order FastWriteContent writes them, straight into the fields
        /// with no events or commands. Only the sub-tick count is clamped, through
        /// LimitLinearSubTickCount, so a stored 25 becomes 20; this method always returns true.
        /// </summary>
        private bool FastReadContent(BinaryReader reader)
        {
            _linearTickIntervalCountSpecified = reader.ReadBoolean();
            _linearTickIntervalCount = reader.ReadInt32();
            _linearTickInterval = reader.ReadDouble();
            _linearSubTickIntervalCount = LimitLinearSubTickCount(reader.ReadInt32());
            _linearSubTickInterval = reader.ReadDouble();
            _logSubTicksDisplayed = reader.ReadBoolean();
            _labelOffset = reader.ReadDouble();
            return true;
        }

        /// <summary>
        /// Order and field identifiers here must match what FastReadContent expects; all seven
        /// values go to both target formats.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, Fields.LinearTickIntervalCountSpecified, _linearTickIntervalCountSpecified, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.LinearTickIntervalCount, _linearTickIntervalCount, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.LinearTickInterval, _linearTickInterval, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.LinearSubTickIntervalCount, _linearSubTickIntervalCount, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.LinearSubTickInterval, _linearSubTickInterval, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.Displayed, _logSubTicksDisplayed, TargetFormatFlags.BothFormats);
            writer.WriteField(entityId, Fields.OffsetDouble, _labelOffset, TargetFormatFlags.BothFormats);
        }

        #region IReadWrite Methods ...
        /// <summary>
        /// Reads properties from the stream. The stream should have come from
        /// Write below.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The helper is built from this object's type identifier and version.
            var readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            // When PreRead returns false nothing is read, the fields stay as they were and Read
            // returns false; otherwise PostRead runs after the content.
            if (readHelper.PreRead(out _, out _))
            {
                var result = FastReadContent(reader);
                readHelper.PostRead();
                return result;
            }
            return false;
        }

        /// <summary>
        /// Writes all of the impl object out to the stream.
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="context"></param>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Uses entityIdToUse when given, writes the content through FastWriteContent and
            // returns the entity id used.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
        #endregion
        #endregion

        #endregion Public functions

        #region ITickDefinition Members
        /// <summary>
        /// Sets the tick intervals to the sent values.
        /// </summary>
        /// <param name="tickIntervalSpecified"></param>
        /// <param name="tickInterval"></param>
        /// <param name="intervalCount"></param>
        public void SetIntervals(
            bool tickIntervalSpecified,
            double tickInterval,
            int intervalCount)
        {
            // Writes the fields directly: no range checks, no command, no SettingsChanged event
            // and no recomputation of the sub-tick values.
            _linearTickIntervalCountSpecified = tickIntervalSpecified;
            _linearTickInterval = tickInterval;
            _linearTickIntervalCount = intervalCount;
        }
        #endregion

        #region Private and protected methods ...

        private void OnSettingsChanged(LocalAxisEventArgs eventArgs)
        {
            CheckParameter.ForNull(eventArgs, null);
            // Runs even when events are disabled, so undo state is kept while listeners are not
            // told.
            eventArgs.Command?.StoreMementoNew(this);

            if (!_disableEvents)
            {
                SettingsChanged?.Invoke(this, eventArgs);
            }
        }

        private GraphCommandAutoStore StartChangeSettings([Localizable(false)] string propertyName)
        {
            // The command is tagged TickMarkCalculationChanged and its undo text is looked up by
            // the given property name.
            return new GraphCommandAutoStore(this, GraphAction.TickMarkCalculationChanged, GraphStringPool.Instance.GetUndoString(propertyName));
        }
        #endregion Private and protected methods

        #region Public static functions...
        /// <summary>
        /// This function checks the sent value to make sure it is valid to use for denominator
        /// in a division like operation.
        /// </summary>
        /// <param name="parameter">The value to check</param>
        /// <param name="additionalMessage">The additional message that should be added to the 
        /// exception if the check fails.</param>
        public static void CheckInvalidDoubleForDivision(double parameter, string additionalMessage = null)
        {
            // Runs CheckParameter's NaN and positive checks; the LinearTickIntervalCountSpecified
            // setter calls it before dividing the scale range by the tick interval.
            CheckParameter.ForNaN(parameter, additionalMessage);
            CheckParameter.ForPositive(parameter, additionalMessage);
        }
        #endregion

        #region Other public functions ...
        public void FixSubTickIntervalCount()
        {
            // Does nothing when ticks are spaced by interval, because then the sub-tick interval
            // is derived from the count instead.
            if (!LinearTickIntervalCountSpecified)
            {
                // A zero or NaN sub-tick interval is stored as 0.0 and the count is left
                // unchanged.
                if (DoubleRange.IsValueZero(LinearSubTickInterval) || double.IsNaN(LinearSubTickInterval))
                {
                    _linearSubTickInterval = 0.0;
                }
                else
                {
                    double count = LinearTickInterval / LinearSubTickInterval;
                    // Math.Round rounds halves to the even number by default, so a ratio of 2.5
                    // gives 2 and 3.5 gives 4.
                    count = Math.Round(count);
                    if (count < 1.0)
                    {
                        count = 1.0;
                    }
                    // With a tick interval of 1.0: a sub-tick interval of 0.3 gives 3.33, then 3,
                    // and is snapped to 0.3333; 0.01 gives 100, clamped to 20 and snapped to 0.05;
                    // 5.0 gives 0.2, raised to 1 and snapped to 1.0.
                    int limitedCount = LimitLinearSubTickCount((int)count);
                    _linearSubTickIntervalCount = limitedCount;
                    if (limitedCount > 0)
                    {
                        _linearSubTickInterval = _linearTickInterval / limitedCount;
                    }
                    else
                    {
                        _linearSubTickInterval = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the sub-tick interval unchanged when the count is 0.
        /// </summary>
        public void FixSubTickInterval()
        {
            if (LinearSubTickIntervalCount > 0)
            {
                _linearSubTickInterval = LinearTickInterval / LinearSubTickIntervalCount;
            }
        }

        /// <summary>
        /// Clamps to 0 through MaxLinearSubTickIntervalCount: -3 becomes 0 and 25 becomes 20.
        /// </summary>
        public int LimitLinearSubTickCount(int count)
        {
            int result = count;
            if (count < 0)
            {
                result = 0;
            }
            else if (count > MaxLinearSubTickIntervalCount)
            {
                result = MaxLinearSubTickIntervalCount;
            }
            return result;
        }
        #endregion

        #region Equals/GetHashCode
        public static bool operator ==(TickCalculation left, TickCalculation right)
        {
            // The casts to object make these null checks compare references instead of calling
            // this operator again; two nulls are equal, and a null and a non-null are not.
            if ((object)left == null)
            {
                return (object)right == null;
            }
            return left.Equals(right);
        }

        public static bool operator !=(TickCalculation left, TickCalculation right)
        {
            if ((object)left == null)
            {
                return (object)right != null;
            }
            return !left.Equals(right);
        }

        /// <summary>
        /// Compares only the seven settings, with the doubles compared through
        /// DoubleRange.AreValuesEqual; the graph, the scaling, ThisObjectCount and DisableEvents
        /// are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TickCalculation otherTicks)
            {
                return otherTicks._linearTickIntervalCountSpecified == _linearTickIntervalCountSpecified &&
                    otherTicks._linearTickIntervalCount == _linearTickIntervalCount &&
                    DoubleRange.AreValuesEqual(otherTicks._linearTickInterval, _linearTickInterval) &&
                    otherTicks._linearSubTickIntervalCount == _linearSubTickIntervalCount &&
                    DoubleRange.AreValuesEqual(otherTicks._linearSubTickInterval, _linearSubTickInterval) &&
                    otherTicks._logSubTicksDisplayed == _logSubTicksDisplayed &&
                    DoubleRange.AreValuesEqual(otherTicks._labelOffset, _labelOffset);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region IGraphObjectUndo methods
        /// <summary>
        /// Delegates to the main graph; with no graph the getter returns false and the setter does
        /// nothing.
        /// </summary>
        public bool Undoing
        {
            get => _mainGraph != null && _mainGraph.Undoing;
            set
            {
                if (_mainGraph != null)
                {
                    _mainGraph.Undoing = value;
                }
            }
        }

        /// <summary>
        /// The notification carries no command, so loading a memento tells listeners to rescale
        /// without handing this object to a new command.
        /// </summary>
        public void LoadMemento(Stream stream)
        {
            GraphCommand.LoadMemento(stream, this);
            OnSettingsChanged(new LocalAxisEventArgs(AxisAction.Rescale, AxisPartChanged.Ignore));
        }

        /// <summary>
        /// Does nothing when there is no main graph.
        /// </summary>
        public void OnPropertiesChanged()
        {
            _mainGraph?.OnPropertiesChanged();
        }

        public bool CanUndo => _mainGraph != null && _mainGraph.CanUndo;
        #endregion

        #region IPropertyChanged
        /// <summary>
        /// This is the PropertiesChanged event that can be used in the property grid.
        /// MainGraph subscribes to this event and propagates it out to the control.
        /// The control than notifies the UI via the Modified event so it can refresh the 
        /// property grid.
        /// </summary>
        public event EventHandler<LocalAxisEventArgs> SettingsChanged;

        #endregion  IPropertyChanged
    }
}
