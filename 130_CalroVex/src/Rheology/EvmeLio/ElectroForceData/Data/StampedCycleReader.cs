using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

/// <summary>
/// Streams LS1 chunks into per-cycle <see cref="CycleAnalysisResults"/> rows by grouping
/// chunks on the Axial mover's cycle-count stamp (<c>CycleCounts[axialIndex][0]</c>).
///
/// Contract:
/// - Only data chunks are accepted. The caller is responsible for excluding pre-cycle
///   (preload/precycle) data from the stream.
/// - Consecutive chunks with equal stamps accumulate in the buffer. When a chunk with a
///   different stamp arrives, the prior buffered cycle is emitted and buffering restarts.
/// - <see cref="FinishReadingCycleData"/> emits the final buffered cycle if any.
/// - A defensive cap (<see cref="MaxBufferedChunks"/>) bounds memory: past the cap,
///   subsequent reads and the final emit are suppressed and <see cref="IsBufferLimitExceeded"/>
///   is set.
/// </summary>
public class StampedCycleReader
{
    /// <summary>
    /// Maximum number of chunks we're willing to buffer for a single in-progress cycle.
    /// A stamp whose cycle accumulates more chunks than this is treated as a pathological
    /// run of constant stamp values; the reader suppresses further reads and the final
    /// emit rather than letting memory grow unboundedly.
    /// </summary>
    public const int MaxBufferedChunks = 10000;

    private readonly IPvSetupData _testSetup;
    private readonly int _axialMoverIndex;
    /// <summary>
    /// Chunks of the cycle now being buffered; all of them carry _currentStamp.
    /// </summary>
    private readonly List<ICycleData> _currentSections = new();
    private int? _currentStamp;
    private uint _cycleCount;
    /// <summary>
    /// Set by Clear and FinishReadingCycleData; after that every ReadPvCycleData call yields
    /// nothing.
    /// </summary>
    private bool _finished;

    public StampedCycleReader(IPvSetupData testSetup)
    {
        _testSetup = testSetup ?? throw new ArgumentNullException(nameof(testSetup));
        // Found once at construction; a header with no mover name starting with "Axial" makes the
        // constructor throw.
        _axialMoverIndex = FindAxialMoverIndex(_testSetup);
    }

    /// <summary>
    /// The cycle index that the next emitted <see cref="CycleAnalysisResults"/> will carry.
    /// Indices advance only when a cycle is actually emitted; this reader emits at most one
    /// cycle per stamp transition plus one final partial at finalize.
    /// </summary>
    public uint EmittedCycleCount => _cycleCount;

    /// <summary>
    /// Whether the reader has entered a terminal state: buffer exceeded the
    /// <see cref="MaxBufferedChunks"/> cap, and no further reads will be processed
    /// (and no final emit will happen).
    /// </summary>
    public bool IsBufferLimitExceeded { get; private set; }

    /// <summary>
    /// Drops the buffered cycle without emitting it and ends reading for good.
    /// </summary>
    public void Clear()
    {
        _currentSections.Clear();
        _currentStamp = null;
        _finished = true;
    }

    public IEnumerable<CycleAnalysisResults> ReadPvCycleData(ICycleData data)
    {
        if (_finished || IsBufferLimitExceeded)
            yield break;

        // Chunks with no samples or no axial cycle stamp are ignored and do not end the current
        // cycle.
        if (data.ExperimentTime.Count == 0
            || data.CycleCounts == null
            || data.CycleCounts.Count <= _axialMoverIndex
            || data.CycleCounts[_axialMoverIndex].Count == 0)
            yield break;

        // Only the first axial count in the chunk is used, truncated to int, as the stamp for the
        // whole chunk.
        var dataStamp = (int)data.CycleCounts[_axialMoverIndex][0];

        if (_currentStamp != null && dataStamp != _currentStamp)
        {
            // Because this is an iterator, nothing here runs until the caller enumerates; a chunk
            // is buffered only once its sequence is consumed.
            yield return EmitCycle();
            _currentSections.Clear();
            _currentStamp = null;
        }

        // Sets the stamp only after a reset or on the first chunk; equal stamps keep accumulating.
        _currentStamp ??= dataStamp;

        _currentSections.Add(data);

        // The chunk count reaches 10001 before this trips; the buffered cycle is then discarded
        // and never emitted.
        if (_currentSections.Count > MaxBufferedChunks)
        {
            // Pathological stamp data: the current cycle has accumulated more chunks than
            // any real cycle should. Bail out rather than letting memory grow without bound.
            IsBufferLimitExceeded = true;
            // Discarded so FinishReadingCycleData has nothing to emit, which matches the check on
            // IsBufferLimitExceeded there.
            _currentSections.Clear();
            _currentStamp = null;
        }
    }

    public IEnumerable<CycleAnalysisResults> FinishReadingCycleData()
    {
        // Set before the checks, so even an empty or over-cap finish ends reading.
        _finished = true;

        if (IsBufferLimitExceeded || _currentSections.Count == 0)
            yield break;

        yield return EmitCycle();
        _currentSections.Clear();
        _currentStamp = null;
    }

    private CycleAnalysisResults EmitCycle()
    {
        var numChannels = _testSetup.Channels.Count;

        // Layout: slot 0 holds the start time, then one (valley, peak) pair per channel, for
        // example 3 channels give 7 doubles and 6 indices.
        var doubleLength = 1 + numChannels * 2;
        var intLength = numChannels * 2;

        var peakValleyAnalysisDoubles = new double[doubleLength];
        var peakValleyAnalysisInts = new int[intLength];

        // Time index
        peakValleyAnalysisDoubles[0] = _currentSections[0].ExperimentTime[0];
        // Start time in scan intervals, rounded: time 1.25 with interval 0.5 gives 3.
        var timeStamp = TimeToTimeStamp(peakValleyAnalysisDoubles[0], _testSetup.Header.ScanInterval);

        for (var i = 0; i < numChannels; i++)
        {
            // Starts at MaxValue and keeps the smallest sample, so "peak" here ends up as the
            // minimum and "valley" as the maximum.
            var peak = double.MaxValue;
            var valley = double.MinValue;

            var peakIndex = int.MaxValue;
            var valleyIndex = int.MinValue;

            foreach (var section in _currentSections)
            {
                var data = section.Data[i];
                // The index comes from RawData at the same position, so RawData[i] must be at
                // least as long as Data[i].
                var rawData = section.RawData[i];
                for (var j = 0; j < data.Count; j++)
                {
                    var dataPoint = data[j];
                    // Strict comparisons keep the first occurrence when equal values repeat.
                    if (dataPoint < peak)
                    {
                        peak = dataPoint;
                        peakIndex = rawData[j];
                    }

                    if (dataPoint > valley)
                    {
                        valley = dataPoint;
                        valleyIndex = rawData[j];
                    }
                }
            }

            // Channel i uses double slots 1+2i and 2+2i, and int slots 2i and 2i+1.
            var index = 1 + 2 * i;
            var rIndex = index + 1;
            peakValleyAnalysisDoubles[index] = valley;
            peakValleyAnalysisDoubles[rIndex] = peak;

            peakValleyAnalysisInts[index - 1] = valleyIndex;
            peakValleyAnalysisInts[rIndex - 1] = peakIndex;
        }

        var result = peakValleyAnalysisDoubles;
        var timeSeconds = timeStamp;
        var indices = peakValleyAnalysisInts;
        // Post-increment: this cycle takes the current index and the next one gets index plus one.
        var index_ = _cycleCount++;

        return new CycleAnalysisResults((result, timeSeconds, indices), index_);
    }

    /// <summary>
    /// A scan interval of zero gives infinity or NaN before the cast to long.
    /// </summary>
    private static long TimeToTimeStamp(double time, double scanInterval) =>
        (long)Math.Round(time / scanInterval);

    private static int FindAxialMoverIndex(IPvSetupData testSetup)
    {
        var movers = testSetup.Header?.Movers;
        if (movers == null) throw new ArgumentException("testSetup.Header.Movers must be populated.");
        for (var i = 0; i < movers.Count; i++)
            if (movers[i] != null && movers[i].StartsWith("Axial", StringComparison.InvariantCultureIgnoreCase))
                return i;
        throw new ArgumentException("testSetup.Header.Movers must include a mover starting with \"Axial\".");
    }
}
