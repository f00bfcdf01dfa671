using System;
using System.Collections.Generic;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

/// <summary>
/// Drives the per-chunk strided append pattern.
///
/// Wraps <see cref="MatrixDataAppender.AppendPortion"/>(increment, startingIndex)
/// and tracks the state needed to keep stride alignment coherent across chunk boundaries
/// and step transitions.
///
/// Semantics:
/// - Stride continuity. The starting index for each chunk is derived from the tail that
///   <c>AppendPortion</c> left unappended in the previous chunk, so the stride continues
///   across chunk boundaries.
/// - Tail flushing. When <c>AppendPortion</c> returns a non-zero tail, the chunk is kept
///   as a deferred tail. Its last sample is written when the step changes or when
///   <see cref="Finish"/> is called. A later chunk that ends on a stride-aligned sample
///   clears the deferral.
/// - Step transitions. When <c>data.StepIndex</c> differs from the current step, the
///   deferred tail is flushed and the next chunk starts fresh stride alignment.
/// - Interval changes. When the point interval changes, the next chunk starts fresh
///   stride alignment.
/// </summary>
public sealed class StridedChunkAppender
{
    private readonly Func<int> _getPointInterval;

    /// <summary>
    /// Index where the next chunk resumes the stride, derived from the previous chunk's tail.
    /// </summary>
    private int _nextStartingIndex = 0;
    private int? _pointInterval;
    private int? _currentStepId;

    /// <summary>
    /// Smallest point interval accepted by <see cref="Append"/>; smaller values throw.
    /// </summary>
    private const int PointIntervalLowerBound = 1;

    /// <summary>
    /// Most recent chunk whose tail was not aligned to stride, together with the maps it
    /// was appended with, so its last sample can be flushed later.
    /// </summary>
    private Ls1Data _deferredTailChunk = null;
    /// <summary>
    /// Kept with the deferred chunk so a later flush writes through the same maps it was appended
    /// with.
    /// </summary>
    private Dictionary<string, int> _deferredChannelMap = null;
    private Dictionary<string, Guid> _deferredMoverMap = null;

    public StridedChunkAppender(Func<int> getPointInterval)
    {
        _getPointInterval = getPointInterval ?? throw new ArgumentNullException(nameof(getPointInterval));
    }

    /// <summary>
    /// The point interval used for the most recent chunk, or the current value of the
    /// interval source if no chunk has been processed yet.
    /// </summary>
    public int PointInterval => _pointInterval ?? _getPointInterval.Invoke();

    /// <summary>
    /// Append a chunk via stride-aware <see cref="MatrixDataAppender.AppendPortion"/>
    /// calls, with deferred-tail flushing and step-transition handling.
    /// Returns whether the table was empty before appending this chunk.
    /// </summary>
    public bool Append(IDataMatrixWriter writer, Ls1Data data,
        Dictionary<string, int> channelNameToVariableIndex,
        Dictionary<string, Guid> moverNameToVariableId)
    {
        // Refresh the interval snapshot at the start of each chunk so setting changes
        // always take effect on a chunk boundary.
        var refreshedInterval = _getPointInterval.Invoke();
        // Also true on the first chunk, because _pointInterval starts as null.
        if (_pointInterval != refreshedInterval)
        {
            // Stride changed; re-anchor so we don't end up double-appending the same points
            // (AppendPortion's bookkeeping is keyed to the old stride).
            _pointInterval = refreshedInterval;
            _nextStartingIndex = 0;
        }

        // The first chunk also passes through here; with nothing deferred the flush does nothing.
        if (_currentStepId != data.StepIndex)
        {
            // The tail of the old step is flushed before the new step's rows, so its last sample
            // stays in row order.
            FlushDeferredTail(writer);
            _currentStepId = data.StepIndex;
            _nextStartingIndex = 0;
        }

        // Checked after the state updates, so a bad interval still replaces the stored interval
        // and step.
        if (refreshedInterval < PointIntervalLowerBound)
            throw new InvalidOperationException(
                $"Point reduction interval {refreshedInterval} cannot be less than {PointIntervalLowerBound}.");

        var (tail, tableWasEmpty) = MatrixDataAppender.AppendPortion(
            writer, data, channelNameToVariableIndex, moverNameToVariableId,
            refreshedInterval, _nextStartingIndex);

        // Continues the stride: with interval 5 and a tail of 2, the next chunk starts at index 2,
        // five samples after the last kept one.
        _nextStartingIndex = refreshedInterval - (tail) - 1;
        // Only the most recent unaligned chunk is kept; a later unaligned chunk replaces it
        // without writing its tail.
        if (tail > 0)
        {
            _deferredTailChunk = data;
            _deferredChannelMap = channelNameToVariableIndex;
            _deferredMoverMap = moverNameToVariableId;
            return tableWasEmpty;
        }

        // A chunk ending on a stride sample drops any earlier deferred tail without flushing it.
        ClearDeferral();
        return tableWasEmpty;
    }

    /// <summary>
    /// Force-flush any deferred tail sample to the writer so the trailing chunk's last
    /// sample is not lost.
    /// </summary>
    public void Finish(IDataMatrixWriter writer)
    {
        FlushDeferredTail(writer);
    }

    private void FlushDeferredTail(IDataMatrixWriter writer)
    {
        if (_deferredTailChunk == null) return;
        // Increment 1 from the last index appends exactly one row, that chunk's final sample.
        var tailStart = _deferredTailChunk.ExperimentTime.Count - 1;
        MatrixDataAppender.AppendPortion(
            writer, _deferredTailChunk, _deferredChannelMap, _deferredMoverMap,
            1, tailStart);
        ClearDeferral();
    }

    private void ClearDeferral()
    {
        _deferredTailChunk = null;
        _deferredChannelMap = null;
        _deferredMoverMap = null;
    }
}
