/*
 * Defines the change events a results matrix raises: point insertions, removals and edits of
 * values, flags, comments and attachments; variable insertions, removals and edits of flags and
 * comments; clears, dirty-state changes and reloads. Each event passes a fixed integer type code
 * to SingleEventArgs. Point events carry a list of PointRange values and variable events a list of
 * Guid ids, and both kinds can absorb further ranges or ids through their Merge methods.
 * ResultsMatrixTransactedEventsMerger checks an event arriving in a transaction against the events
 * already collected and returns true when it has folded the event into one of them.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    // Events that can happen in a matrix.

    public class ResultsMatrixTransactedEventsMerger : ITransactedEventsMerger
    {
        /// <summary>
        /// Tries to fold thisEvent into the last event in events, or, for value and flag edits,
        /// into the one before it. It returns true when the event was absorbed and false when
        /// events was left unchanged. Only insertions, removals, value edits and flag edits are
        /// ever merged; every other event type, and any event arriving on an empty list, gets
        /// false.
        /// </summary>
        public bool Merge(MultipleEventArgs events, SingleEventArgs thisEvent)
        {
            CheckParameter.ForNull(events);
            CheckParameter.ForNull(thisEvent);

            // Consecutive insertions combine: each incoming range is merged into the last
            // insertion event, so ranges [3,3] and then [4,4] end up as one event holding [3,4].
            if (thisEvent is InsertedPointsEventArgs
                && events.Count > 0
                && events[events.Count - 1] is InsertedPointsEventArgs)
            {
                var thisInserted = thisEvent as InsertedPointsEventArgs;
                var lastInserted = events[events.Count - 1] as InsertedPointsEventArgs;
                foreach (PointRange r in thisInserted.PointRanges)
                {
                    lastInserted.Merge(r);
                }

                return true;
            }

            // Removals merge the same way, but only when they arrive back to back; an insertion
            // between two removals keeps them as separate events.
            if (thisEvent is RemovedPointsEventArgs
                && events.Count > 0
                && events[events.Count - 1] is RemovedPointsEventArgs)
            {
                var thisRemoved = thisEvent as RemovedPointsEventArgs;
                var lastRemoved = events[events.Count - 1] as RemovedPointsEventArgs;
                foreach (PointRange r in thisRemoved.PointRanges)
                {
                    lastRemoved.Merge(r);
                }

                return true;
            }

            // A value edit can join the last event if it is also a value edit, or the event two
            // back when a flag edit sits between them.
            if (thisEvent is ModifiedPointValuesEventArgs
                && events.Count > 0)
            {
                if (events[events.Count - 1] is ModifiedPointValuesEventArgs)
                {
                    var thisModified = thisEvent as ModifiedPointValuesEventArgs;
                    var lastModified = events[events.Count - 1] as ModifiedPointValuesEventArgs;
                    foreach (PointRange r in thisModified.PointRanges)
                    {
                        lastModified.Merge(r);
                    }

                    // Once VariableIndex is -1 it stays -1. Otherwise the merged event keeps its
                    // index only while both events name the same variable: 2 and 2 stays 2, while
                    // 2 and 5 becomes -1.
                    if (lastModified.VariableIndex != -1)
                    {
                        if (lastModified.VariableIndex != thisModified.VariableIndex)
                        {
                            lastModified.VariableIndex = -1;
                        }
                    }

                    return true;
                }
                else if (events.Count > 1
                    && events[events.Count - 1] is ModifiedPointFlagsEventArgs
                    && events[events.Count - 2] is ModifiedPointValuesEventArgs)
                {
                    // A flags event sits between this value edit and an earlier value edit, so the
                    // ranges go into the event two back. An alternating run of value and flag
                    // edits therefore stays at one event of each kind.
                    var thisModified = thisEvent as ModifiedPointValuesEventArgs;
                    var previousModified = events[events.Count - 2] as ModifiedPointValuesEventArgs;
                    foreach (PointRange r in thisModified.PointRanges)
                    {
                        previousModified.Merge(r);
                    }

                    // Differing indexes give -1; if the earlier index was already -1 the result is
                    // still -1.
                    if (previousModified.VariableIndex != thisModified.VariableIndex)
                    {
                        previousModified.VariableIndex = -1;
                    }

                    return true;
                }
            }
            else if (thisEvent is ModifiedPointFlagsEventArgs
                && events.Count > 0)
            {
                if (events[events.Count - 1] is ModifiedPointFlagsEventArgs)
                {
                    var thisModified = thisEvent as ModifiedPointFlagsEventArgs;
                    var lastModified = events[events.Count - 1] as ModifiedPointFlagsEventArgs;
                    // Flag edits merge only when the two flag values compare equal; different
                    // flags fall through to false, so each distinct flag change stays its own
                    // event.
                    if (thisModified.Flags == lastModified.Flags)
                    {
                        foreach (PointRange r in thisModified.PointRanges)
                        {
                            lastModified.Merge(r);
                        }

                        return true;
                    }
                }
                else if (events.Count > 1
                    && events[events.Count - 1] is ModifiedPointValuesEventArgs
                    && events[events.Count - 2] is ModifiedPointFlagsEventArgs)
                {
                    // Mirror of the value-edit case: a value edit sits between this flag edit and
                    // an earlier flag edit, and the same equal-flags rule applies.
                    var thisModified = thisEvent as ModifiedPointFlagsEventArgs;
                    var previousModified = events[events.Count - 2] as ModifiedPointFlagsEventArgs;
                    if (thisModified.Flags == previousModified.Flags)
                    {
                        foreach (PointRange r in thisModified.PointRanges)
                        {
                            previousModified.Merge(r);
                        }

                        return true;
                    }
                }
            }

            // No merge rule matched, so events is left as it was.
            return false;
        }
    }

    /// <summary>
    /// Base for events that name matrix points through a list of PointRange values. The list is
    /// exposed directly and Merge changes it in place.
    /// </summary>
    public class PointsEventArgs : SingleEventArgs
    {
        readonly System.Collections.Generic.List<PointRange> _pointRanges =
            new System.Collections.Generic.List<PointRange>();

        public System.Collections.Generic.List<PointRange> PointRanges
        {
            get { return _pointRanges; }
        }

        /// <summary>
        /// Starts with no ranges, so IsEmpty is true until a range is added or merged.
        /// </summary>
        public PointsEventArgs(int type)
            : base(type)
        { }

        public PointsEventArgs(PointRange range, int type)
            : base(type)
        {
            _pointRanges.Add(range);
        }

        public PointsEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges,
            int type)
            : base(type)
        {
            CheckParameter.ForNull(ranges);

            // Copies the supplied ranges into a new list, so later changes to the caller's
            // sequence do not reach this event.
            _pointRanges = new System.Collections.Generic.List<PointRange>(ranges);
        }

        public bool IsEmpty
        {
            get
            {
                return _pointRanges.Count == 0;
            }
        }

        /// <summary>
        /// Widens every stored range that overlaps or directly adjoins mergeRange so it covers
        /// mergeRange, and appends mergeRange only when no stored range does. Ranges one apart
        /// count as touching: with [5,10] stored, [11,15] gives [5,15], while [12,15] is appended.
        /// Stored ranges are never joined to each other, so with [1,3] and [7,9] stored, merging
        /// [4,6] widens them to [1,6] and [4,9].
        /// </summary>
        public void Merge(PointRange mergeRange)
        {
            bool addIt = true;
            for (int i = 0; i < PointRanges.Count; i++)
            {
                PointRange range = PointRanges[i];
                if (!(mergeRange.Start - 1 > range.End) && !(mergeRange.End + 1 < range.Start))
                {
                    range.Start = System.Math.Min(range.Start, mergeRange.Start);
                    range.End = System.Math.Max(range.End, mergeRange.End);
                    // Writes the widened range back into slot i of the list.
                    PointRanges[i] = range;

                    addIt = false;
                }
            }

            if (addIt)
            {
                PointRanges.Add(mergeRange);
            }
        }
    }

    /// <summary>
    /// Point insertion event with type code 0; the parameterless form starts with no ranges.
    /// </summary>
    public class InsertedPointsEventArgs : PointsEventArgs
    {
        public InsertedPointsEventArgs()
            : base(0)
        { }

        public InsertedPointsEventArgs(PointRange range)
            : base(range, 0)
        { }

        public InsertedPointsEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges)
            : base(ranges, 0)
        { }
    }

    /// <summary>
    /// Point removal event with type code 1.
    /// </summary>
    public class RemovedPointsEventArgs : PointsEventArgs
    {
        public RemovedPointsEventArgs()
            : base(1)
        { }

        public RemovedPointsEventArgs(PointRange range)
            : base(range, 1)
        { }

        public RemovedPointsEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges)
            : base(ranges, 1)
        { }
    }

    /// <summary>
    /// Value edit event with type code 5 that also records a variable index. The range-only
    /// constructor sets VariableIndex to -1.
    /// </summary>
    public class ModifiedPointValuesEventArgs : PointsEventArgs
    {
        /// <summary>
        /// Single-point form: wraps pointNumber in a PointRange.
        /// </summary>
        public ModifiedPointValuesEventArgs(int pointNumber, int variableIndex)
            : base(new PointRange(pointNumber), 5)
        {
            VariableIndex = variableIndex;
        }

        public ModifiedPointValuesEventArgs(PointRange range)
            : base(range, 5)
        {
            VariableIndex = -1;
        }

        public ModifiedPointValuesEventArgs(PointRange range, int variableIndex)
            : base(range, 5)
        {
            VariableIndex = variableIndex;
        }

        public ModifiedPointValuesEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges,
            int variableIndex)
            : base(ranges, 5)
        {
            VariableIndex = variableIndex;
        }

        public int VariableIndex { get; set; }
    }

    /// <summary>
    /// Base for events that name variables by Guid. Merge skips duplicate ids and Remove drops ids,
    /// so the list is kept as a set of ids.
    /// </summary>
    public class VariablesEventArgs : SingleEventArgs
    {
        readonly System.Collections.Generic.List<System.Guid> _variables =
            new System.Collections.Generic.List<System.Guid>();

        public System.Collections.Generic.List<System.Guid> Variables
        {
            get { return _variables; }
        }

        public VariablesEventArgs(int type)
            : base(type)
        { }

        public VariablesEventArgs(System.Guid variable, int type)
            : base(type)
        {
            _variables.Add(variable);
        }

        public VariablesEventArgs(
            System.Collections.Generic.IEnumerable<System.Guid> variables,
            int type)
            : base(type)
        {
            CheckParameter.ForNull(variables);

            // Copies the supplied ids into a new list, replacing the empty list created by the
            // field initializer.
            _variables = new System.Collections.Generic.List<System.Guid>(variables);
        }

        public bool IsEmpty
        {
            get
            {
                return _variables.Count == 0;
            }
        }

        public void Clear()
        {
            _variables.Clear();
        }

        /// <summary>
        /// Appends each id from merge that is not already present, keeping the existing order;
        /// merging {A,B} into {B,C} gives {B,C,A}.
        /// </summary>
        public void Merge(VariablesEventArgs merge)
        {
            var vars = merge._variables;
            foreach (System.Guid var in vars)
            {
                if (!_variables.Contains(var))
                {
                    _variables.Add(var);
                }
            }
        }

        /// <summary>
        /// Drops each id listed in remove. The Contains test skips ids that are not present, and
        /// List.Remove takes out only the first match.
        /// </summary>
        public void Remove(VariablesEventArgs remove)
        {
            var vars = remove._variables;
            foreach(System.Guid var in vars)
            {
                if(_variables.Contains(var))
                {
                    _variables.Remove(var);
                }
            }
        }
    }

    /// <summary>
    /// Variable insertion event with type code 2.
    /// </summary>
    public class InsertedVariablesEventArgs : VariablesEventArgs
    {
        public InsertedVariablesEventArgs()
            : base(2)
        { }

        public InsertedVariablesEventArgs(System.Guid variable)
            : base(variable, 2)
        { }

        public InsertedVariablesEventArgs(
            System.Collections.Generic.IEnumerable<System.Guid> variables)
            : base(variables, 2)
        { }
    }

    /// <summary>
    /// Variable removal event with type code 3.
    /// </summary>
    public class RemovedVariablesEventArgs : VariablesEventArgs
    {
        public RemovedVariablesEventArgs()
            : base(3)
        { }

        public RemovedVariablesEventArgs(System.Guid variable)
            : base(variable, 3)
        { }

        public RemovedVariablesEventArgs(
            System.Collections.Generic.IEnumerable<System.Guid> variables)
            : base(variables, 3)
        { }
    }

    /// <summary>
    /// Matrix cleared event with type code 4; it carries no data.
    /// </summary>
    public class MatrixClearedEventArgs : SingleEventArgs
    {
        public MatrixClearedEventArgs()
            : base(4)
        { }
    }

    /// <summary>
    /// Flag edit event with type code 6. Its flags are fixed at construction, so merging only
    /// extends the ranges.
    /// </summary>
    public class ModifiedPointFlagsEventArgs : PointsEventArgs
    {
        readonly ResultsPointFlags _flags;

        public ResultsPointFlags Flags
        {
            get { return _flags; }
        }

        public ModifiedPointFlagsEventArgs(PointRange range, ResultsPointFlags flags)
            : base(range, 6)
        {
            _flags = flags;
        }
    }

    /// <summary>
    /// Point comment edit event with type code 7.
    /// </summary>
    public class ModifiedPointCommentsEventArgs : PointsEventArgs
    {
        public ModifiedPointCommentsEventArgs(int pointNumber)
            : base(new PointRange(pointNumber), 7)
        { }

        public ModifiedPointCommentsEventArgs(PointRange range)
            : base(range, 7)
        { }

        public ModifiedPointCommentsEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges)
            : base(ranges, 7)
        { }
    }

    /// <summary>
    /// Point attachment edit event with type code 8.
    /// </summary>
    public class ModifiedPointAttachmentsEventArgs : PointsEventArgs
    {
        public ModifiedPointAttachmentsEventArgs(int pointNumber)
            : base(new PointRange(pointNumber), 8)
        { }

        public ModifiedPointAttachmentsEventArgs(PointRange range)
            : base(range, 8)
        { }

        public ModifiedPointAttachmentsEventArgs(
            System.Collections.Generic.IEnumerable<PointRange> ranges)
            : base(ranges, 8)
        { }
    }

    /// <summary>
    /// Variable flag edit event with type code 9. It holds a single id and column flags and is
    /// never merged by the merger above.
    /// </summary>
    public class ModifiedVariableFlagsEventArgs : SingleEventArgs
    {
        readonly System.Guid _variableId;
        readonly ResultsColumnFlags _flags;

        public System.Guid VariableId
        {
            get { return _variableId; }
        }

        public ResultsColumnFlags Flags
        {
            get { return _flags; }
        }

        public ModifiedVariableFlagsEventArgs(
            System.Guid variableId,
            ResultsColumnFlags flags)
            : base(9)
        {
            _variableId = variableId;
            _flags = flags;
        }
    }

    /// <summary>
    /// Variable comment edit event with type code 10.
    /// </summary>
    public class ModifiedVariableCommentsEventArgs : VariablesEventArgs
    {
        public ModifiedVariableCommentsEventArgs(System.Guid variable)
            : base(variable, 10)
        { }

        public ModifiedVariableCommentsEventArgs(
            System.Collections.Generic.IEnumerable<System.Guid> variables)
            : base(variables, 10)
        { }
    }

    /// <summary>
    /// Dirty-state change event with type code 11, carrying the new state.
    /// </summary>
    public class ResultsMatrixDirtyStateChangedEventArgs : SingleEventArgs
    {
        readonly bool _dirty;

        public bool Dirty
        {
            get { return _dirty; }
        }

        public ResultsMatrixDirtyStateChangedEventArgs(bool dirty)
            : base(11)
        {
            _dirty = dirty;
        }
    }

    /// <summary>
    /// Reload event with type code 12; it carries no data.
    /// </summary>
    public class ReloadedEventArgs : SingleEventArgs
    {
        public ReloadedEventArgs()
            : base(12)
        { }
    }
}
