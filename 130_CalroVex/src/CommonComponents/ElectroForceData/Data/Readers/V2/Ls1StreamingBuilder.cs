/*
 * Turns the event stream that BlockConsumer produces from the blocks into lazily yielded Ls1Data
 * records. Setup events such as header, scan info, specimen, monotonic steps, waveform and
 * acquisition setup are held in local state and stamped onto every record emitted. Data chunks
 * yield records carrying their samples, while step transitions and end of stream yield records
 * whose per-channel and per-mover lists are empty. Each chunk's read-only lists are copied into
 * new lists, so records do not share list objects with events. Event classes that carry reference
 * data reject null, except FilePathParsed, which turns null into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.V2;

/// <summary>
/// Folds the parse-event stream from V2's streaming block consumer into a
/// sequence of <see cref="Ls1Data"/> values. One <see cref="Ls1Data"/> is
/// emitted for each acquired data chunk, on every <see cref="StepTransition"/>
/// after the first one, and again at end-of-stream to flush the last record.
/// </summary>
public sealed class Ls1StreamingBuilder
{
    /// <summary>
    /// Consumes a sequence of <see cref="EsgDataBlock"/>s and yields
    /// <see cref="Ls1Data"/> values tagged with the current step index and id.
    /// </summary>
    public IEnumerable<Ls1Data> ReadData(IEnumerable<EsgDataBlock> blocks)
    {
        // Mutable header state as the stream progresses
        Header? header = null;
        ScanInfo? scanInfo = null;
        List<DataChannel>? channels = null;
        var filePath   = string.Empty;
        var testType   = Ls1TestType.Cyclic;
        // Stays null until a FileDataSizeParsed event arrives, so records emitted before it report
        // no estimate.
        ulong? estimatedFileSize = null;

        Specimen? specimen = null;
        MonotonicPreloadStep? preloadStep  = null;
        MonotonicTemperatureSoakStep? soakStep = null;
        MonotonicPrecycleStep? precycleStep = null;
        MonotonicTestStep? testStep        = null;
        // Every parsed waveform is kept, but records expose only the first one, through
        // FirstOrDefault.
        var waveformDataList  = new List<WaveformData>();
        DataAcqSetup? dataAcqSetup = null;
        var blockWaveSetups   = new List<BlockSetup>();
        var blockWaveDataAcqs = new List<DataAcqSetupBlockWave>();
        // Set once any waveform carries a block setup and never reset, so every later record in
        // the stream reports block-waveform settings.
        bool isBlockWaveform  = false;

        // A value of -1 means no step has started yet. The first StepTransition moves it to 0
        // without flushing, so chunks that arrive before any transition are emitted with StepIndex
        // -1 and StepId 0.
        int   stepIndex = -1;
        int   stepId    = 0;

        // Because ReadData is an iterator, nothing here runs until the caller enumerates it. Each
        // new enumeration reruns BlockConsumer over the blocks with fresh local state, and event
        // types not listed in the switch are ignored.
        foreach (var evt in new BlockConsumer().Consume(blocks))
        {
            switch (evt)
            {
                case HeaderParsed h:
                    header = h.Header;
                    break;

                case ScanInfoParsed s:
                    scanInfo = s.ScanInfo;
                    // BuildChannels dereferences the header, so the header event must come before
                    // scan info. A later ScanInfoParsed replaces the channel list for the records
                    // that follow.
                    channels = BuildChannels(header, scanInfo);
                    break;

                case CycleChunkParsed chunk:
                    // A header must already have been parsed, since building the record reads its
                    // Movers and RunDateTime. Trace: Header, ScanInfo, StepTransition(5), chunk,
                    // chunk, StepTransition(7), chunk yields two data records with index 0 and id
                    // 5, an empty flush with index 0 and id 5, a data record with index 1 and id
                    // 7, and then the final empty flush with index 1 and id 7.
                    yield return BuildLs1Data(
                        header, scanInfo, channels,
                        chunk.Data, chunk.RawData, chunk.ExperimentTime, chunk.CycleCounts,
                        filePath, testType, estimatedFileSize,
                        specimen, preloadStep, soakStep, precycleStep, testStep,
                        waveformDataList, dataAcqSetup,
                        blockWaveSetups, blockWaveDataAcqs, isBlockWaveform,
                        stepIndex, stepId);
                    break;

                case StepTransition st:
                    // Flush the previous step's record once a step has started;
                    // the end-of-stream flush catches the last step.
                    if (stepIndex >= 0)
                    {
                        // The flush record repeats the current setup state but holds one empty
                        // list per scanned channel, an empty time list and one empty cycle-count
                        // list per mover. It is stamped with the step that is ending, because
                        // stepIndex and stepId change only after it is yielded.
                        yield return BuildLs1Data(
                            header, scanInfo, channels,
                            EmptyChunkData(scanInfo), EmptyChunkRawData(scanInfo), new List<double>(),
                            EmptyChunkCycleCounts(header),
                            filePath, testType, estimatedFileSize,
                            specimen, preloadStep, soakStep, precycleStep, testStep,
                            waveformDataList, dataAcqSetup,
                            blockWaveSetups, blockWaveDataAcqs, isBlockWaveform,
                            stepIndex, stepId);
                    }
                    // The index counts transitions seen, starting from 0, while the id is taken as
                    // the event carries it, so ids need not be consecutive.
                    stepIndex = stepIndex + 1;
                    stepId    = st.NewStepId;
                    break;

                case FilePathParsed f:
                    filePath = f.Path;
                    break;

                case TestTypeChanged t:
                    testType = t.TestType;
                    break;

                case FileDataSizeParsed fs:
                    estimatedFileSize = fs.EstimatedSize;
                    break;

                case SpecimenParsed sp:
                    specimen = sp.Specimen;
                    break;

                case MonotonicPreloadStepParsed mp:
                    preloadStep = mp.Step;
                    break;

                case MonotonicTemperatureSoakStepParsed ms:
                    soakStep = ms.Step;
                    break;

                case MonotonicPrecycleStepParsed mpc:
                    precycleStep = mpc.Step;
                    break;

                case MonotonicTestStepParsed mt:
                    testStep = mt.Step;
                    break;

                case WaveformDataParsed wf:
                    waveformDataList.Add(wf.WaveformData);
                    // Only waveforms that expose a block setup add to blockWaveSetups. These
                    // setups are later paired by position with blockWaveDataAcqs, so arrival order
                    // matters.
                    if (wf.WaveformData.TryGetBlockSetup(out var bs))
                    {
                        blockWaveSetups.Add(bs);
                        isBlockWaveform = true;
                    }
                    break;

                case DataAcqSetupParsed da:
                    dataAcqSetup = da.DataAcqSetup;
                    break;

                case DataAcqSetupBlockWaveParsed bw:
                    // Kept in arrival order so it can be zipped by index with blockWaveSetups.
                    blockWaveDataAcqs.Add(bw.DataAcqSetupBlockWave);
                    break;
            }
        }

        // Final flush: the last record's accumulated data.
        if (header != null)
        {
            // Skipped when no header was parsed, for example on an empty stream, which keeps the
            // build from dereferencing a null header. It still runs when no step transition
            // occurred, and the record then carries StepIndex -1 and StepId 0.
            yield return BuildLs1Data(
                header, scanInfo, channels,
                EmptyChunkData(scanInfo), EmptyChunkRawData(scanInfo), new List<double>(),
                EmptyChunkCycleCounts(header),
                filePath, testType, estimatedFileSize,
                specimen, preloadStep, soakStep, precycleStep, testStep,
                waveformDataList, dataAcqSetup,
                blockWaveSetups, blockWaveDataAcqs, isBlockWaveform,
                stepIndex, stepId);
        }
    }

    // ------------------------------------------------------------------
    // Helpers
    // ------------------------------------------------------------------

    private static Ls1Data BuildLs1Data(
        Header? header,
        ScanInfo? scanInfo,
        List<DataChannel>? channels,
        IReadOnlyList<IReadOnlyList<double>> data,
        IReadOnlyList<IReadOnlyList<int>>    rawData,
        IReadOnlyList<double> experimentTime,
        IReadOnlyList<IReadOnlyList<double>> cycleCounts,
        string filePath,
        Ls1TestType testType,
        ulong? estimatedFileSize,
        Specimen? specimen,
        MonotonicPreloadStep? preloadStep,
        MonotonicTemperatureSoakStep? soakStep,
        MonotonicPrecycleStep? precycleStep,
        MonotonicTestStep? testStep,
        List<WaveformData> waveformDataList,
        DataAcqSetup? dataAcqSetup,
        List<BlockSetup> blockWaveSetups,
        List<DataAcqSetupBlockWave> blockWaveDataAcqs,
        bool isBlockWaveform,
        int stepIndex,
        int stepId) => new()
        {
            FilePath         = filePath,
            Channels         = channels?.ToList(),
            Data             = ToListOfLists(data),
            RawData          = ToListOfListsInt(rawData),
            ExperimentTime   = experimentTime.ToList(),
            Movers           = header!.Movers.ToList(),
            CycleCounts      = ToListOfLists(cycleCounts),
            WaveformData     = waveformDataList.FirstOrDefault(),
            DataAcqSetup     = dataAcqSetup,
            IsBlockWaveform  = isBlockWaveform,
            BlockWaveformSettings =
                CollectBlockWaveSettings(isBlockWaveform, blockWaveSetups, blockWaveDataAcqs),
            Specimen         = specimen,
            MonotonicTest    = CollectMonotonicSteps(preloadStep, precycleStep, soakStep, testStep),
            StepId           = stepId,
            StepIndex        = stepIndex,
            TestType         = testType,
            RunDateTime      = header.RunDateTime,
            EstimatedFileSize = estimatedFileSize,
        };

    /// <summary>
    /// Maps each scanned channel to its header definition, where scan channel ids are 1-based:
    /// ChannelId 3 reads ChannelDefinitions[2]. The result has ChannelCount entries in scan order,
    /// and both scanInfo and header are dereferenced, so both must be set.
    /// </summary>
    private static List<DataChannel>? BuildChannels(Header? header, ScanInfo? scanInfo)
    {
        var channels = new List<DataChannel>(scanInfo!.ChannelCount);
        for (int index = 0; index < scanInfo.ChannelCount; index++)
        {
            var zeroBasedId   = scanInfo.ScanChannels[index].ChannelId - 1;
            var channelDef    = header!.ChannelDefinitions[zeroBasedId];
            channels.Add(new DataChannel { Name = channelDef.Name!, Unit = channelDef.Unit! });
        }
        return channels;
    }

    /// <summary>
    /// Pairs setups and acquisition setups by position. Zip stops at the shorter list, so 3 setups
    /// and 2 acquisition setups give 2 pairs. Each call builds a new list, so every record gets its
    /// own copy.
    /// </summary>
    private static List<(BlockSetup Setup, DataAcqSetupBlockWave DataAcq)> CollectBlockWaveSettings(
        bool isBlockWaveform,
        List<BlockSetup> setups,
        List<DataAcqSetupBlockWave> dataAcqs)
    {
        // Non-block waveforms get an empty list rather than null.
        if (!isBlockWaveform)
        {
            return new List<(BlockSetup, DataAcqSetupBlockWave)>();
        }
        return setups.Zip(dataAcqs, (s, d) => (s, d)).ToList();
    }

    private static MonotonicTest? CollectMonotonicSteps(
        MonotonicPreloadStep? preload,
        MonotonicPrecycleStep? precycle,
        MonotonicTemperatureSoakStep? soak,
        MonotonicTestStep? test)
    {
        // A MonotonicTest is built only when all four step settings have been parsed; if any one
        // is missing, the record's MonotonicTest is null.
        if (preload == null || precycle == null || soak == null || test == null)
        {
            return null;
        }
        return new MonotonicTest(preload, precycle, soak, test);
    }

    /// <summary>
    /// Gives one empty sample list per scanned channel, so flush records keep the channel shape of
    /// data records. With no scan info the outer list is empty.
    /// </summary>
    private static List<List<double>> EmptyChunkData(ScanInfo? scanInfo)
    {
        var lists = new List<List<double>>(scanInfo?.ChannelCount ?? 0);
        for (var i = 0; i < (scanInfo?.ChannelCount ?? 0); i++)
        {
            lists.Add(new List<double>());
        }
        return lists;
    }

    /// <summary>
    /// Raw-sample counterpart of EmptyChunkData, following the same shape rule.
    /// </summary>
    private static List<List<int>> EmptyChunkRawData(ScanInfo? scanInfo)
    {
        var lists = new List<List<int>>(scanInfo?.ChannelCount ?? 0);
        for (var i = 0; i < (scanInfo?.ChannelCount ?? 0); i++)
        {
            lists.Add(new List<int>());
        }
        return lists;
    }

    private static List<List<double>> EmptyChunkCycleCounts(Header? header)
    {
        // One empty list per mover, or none when the header or its Movers list is null.
        var moverCount = header?.Movers?.Count ?? 0;
        var lists = new List<List<double>>(moverCount);
        for (var i = 0; i < moverCount; i++)
        {
            lists.Add(new List<double>());
        }
        return lists;
    }

    /// <summary>
    /// Copies each read-only inner list into a new List, so the record holds lists separate from
    /// the event's. An empty source gives an empty outer list.
    /// </summary>
    private static List<List<double>> ToListOfLists(IReadOnlyList<IReadOnlyList<double>> source)
    {
        var retVal = new List<List<double>>(source.Count);
        foreach (var item in source)
        {
            retVal.Add(item.ToList());
        }
        return retVal;
    }

    /// <summary>
    /// Integer counterpart of ToListOfLists, used for raw samples.
    /// </summary>
    private static List<List<int>> ToListOfListsInt(IReadOnlyList<IReadOnlyList<int>> source)
    {
        var retVal = new List<List<int>>(source.Count);
        foreach (var item in source)
        {
            retVal.Add(item.ToList());
        }
        return retVal;
    }
}

/// <summary>
/// Base type for events emitted by <see cref="BlockConsumer"/> to downstream
/// builders. Each event carries the per-section data the block yielded.
/// </summary>
public abstract class ParseEvent
{
    /// <summary>
    /// Protected, so only derived event types can be instantiated; builders dispatch on the
    /// concrete type.
    /// </summary>
    protected ParseEvent()
    {
    }
}

/// <summary>The parsed header block.</summary>
public sealed class HeaderParsed : ParseEvent
{
    public Header Header { get; }

    public HeaderParsed(Header header)
    {
        Header = header ?? throw new ArgumentNullException(nameof(header));
    }
}

/// <summary>The parsed scan info.</summary>
public sealed class ScanInfoParsed : ParseEvent
{
    public ScanInfo ScanInfo { get; }

    public ScanInfoParsed(ScanInfo scanInfo)
    {
        ScanInfo = scanInfo ?? throw new ArgumentNullException(nameof(scanInfo));
    }
}

/// <summary>A complete <see cref="WaveformData"/> block.</summary>
public sealed class WaveformDataParsed : ParseEvent
{
    public WaveformData WaveformData { get; }

    public WaveformDataParsed(WaveformData waveformData)
    {
        WaveformData = waveformData ?? throw new ArgumentNullException(nameof(waveformData));
    }
}

/// <summary>A complete <see cref="DataAcqSetup"/> block.</summary>
public sealed class DataAcqSetupParsed : ParseEvent
{
    public DataAcqSetup DataAcqSetup { get; }

    public DataAcqSetupParsed(DataAcqSetup dataAcqSetup)
    {
        DataAcqSetup = dataAcqSetup ?? throw new ArgumentNullException(nameof(dataAcqSetup));
    }
}

/// <summary>A complete block-wave <see cref="DataAcqSetupBlockWave"/> block.</summary>
public sealed class DataAcqSetupBlockWaveParsed : ParseEvent
{
    public DataAcqSetupBlockWave DataAcqSetupBlockWave { get; }

    public DataAcqSetupBlockWaveParsed(DataAcqSetupBlockWave dataAcqSetupBlockWave)
    {
        DataAcqSetupBlockWave = dataAcqSetupBlockWave
            ?? throw new ArgumentNullException(nameof(dataAcqSetupBlockWave));
    }
}

/// <summary>One yieldable per-block chunk of acquired data.</summary>
public sealed class CycleChunkParsed : ParseEvent
{
    public IReadOnlyList<IReadOnlyList<double>> Data { get; }
    public IReadOnlyList<IReadOnlyList<int>>    RawData { get; }
    public IReadOnlyList<double>                ExperimentTime { get; }
    public IReadOnlyList<IReadOnlyList<double>> CycleCounts { get; }

    public CycleChunkParsed(
        IReadOnlyList<IReadOnlyList<double>> data,
        IReadOnlyList<IReadOnlyList<int>> rawData,
        IReadOnlyList<double> experimentTime,
        IReadOnlyList<IReadOnlyList<double>> cycleCounts)
    {
        // All four lists are required: an empty list is accepted, but a null one throws.
        Data           = data           ?? throw new ArgumentNullException(nameof(data));
        RawData        = rawData        ?? throw new ArgumentNullException(nameof(rawData));
        ExperimentTime = experimentTime ?? throw new ArgumentNullException(nameof(experimentTime));
        CycleCounts    = cycleCounts    ?? throw new ArgumentNullException(nameof(cycleCounts));
    }
}

/// <summary>The file path extended block.</summary>
public sealed class FilePathParsed : ParseEvent
{
    public string Path { get; }

    public FilePathParsed(string path)
    {
        // Null becomes an empty string, so a path taken from this event is never null.
        Path = path ?? string.Empty;
    }
}

/// <summary>The test type setting block.</summary>
public sealed class TestTypeChanged : ParseEvent
{
    public Ls1TestType TestType { get; }

    public TestTypeChanged(Ls1TestType testType)
    {
        TestType = testType;
    }
}

/// <summary>The extended block carrying the writer's pre-estimated data file size.</summary>
public sealed class FileDataSizeParsed : ParseEvent
{
    public ulong EstimatedSize { get; }

    public FileDataSizeParsed(ulong size)
    {
        EstimatedSize = size;
    }
}

/// <summary>The specimen block.</summary>
public sealed class SpecimenParsed : ParseEvent
{
    public Specimen Specimen { get; }

    public SpecimenParsed(Specimen specimen)
    {
        Specimen = specimen ?? throw new ArgumentNullException(nameof(specimen));
    }
}

/// <summary>Monotonic preload step setting block.</summary>
public sealed class MonotonicPreloadStepParsed : ParseEvent
{
    public MonotonicPreloadStep Step { get; }

    public MonotonicPreloadStepParsed(MonotonicPreloadStep step)
    {
        Step = step ?? throw new ArgumentNullException(nameof(step));
    }
}

/// <summary>Monotonic temperature soak step setting block.</summary>
public sealed class MonotonicTemperatureSoakStepParsed : ParseEvent
{
    public MonotonicTemperatureSoakStep Step { get; }

    public MonotonicTemperatureSoakStepParsed(MonotonicTemperatureSoakStep step)
    {
        Step = step ?? throw new ArgumentNullException(nameof(step));
    }
}

/// <summary>Monotonic precycle step setting block.</summary>
public sealed class MonotonicPrecycleStepParsed : ParseEvent
{
    public MonotonicPrecycleStep Step { get; }

    public MonotonicPrecycleStepParsed(MonotonicPrecycleStep step)
    {
        Step = step ?? throw new ArgumentNullException(nameof(step));
    }
}

/// <summary>Monotonic test step setting block.</summary>
public sealed class MonotonicTestStepParsed : ParseEvent
{
    public MonotonicTestStep Step { get; }

    public MonotonicTestStepParsed(MonotonicTestStep step)
    {
        Step = step ?? throw new ArgumentNullException(nameof(step));
    }
}

/// <summary>
/// Monotonic-test step rollover. Carries the new step id; downstream builders
/// (e.g. <see cref="Ls1StreamingBuilder"/>) treat this as a signal to flush the
/// previous record before the next <see cref="CycleChunkParsed"/> arrives.
/// </summary>
public sealed class StepTransition : ParseEvent
{
    /// <summary>
    /// Builders use this id unchanged; Ls1StreamingBuilder counts transitions separately for its
    /// step index.
    /// </summary>
    public int NewStepId { get; }

    public StepTransition(int newStepId)
    {
        NewStepId = newStepId;
    }
}
