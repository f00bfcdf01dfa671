/*
 * Reads the whole block stream eagerly through BlockConsumer and concatenates every data chunk
 * into one EsgData. Sample, time and cycle-count lists grow across all chunks, since step
 * transitions match no case and are ignored. Header and scan info create the per-mover and
 * per-channel lists that chunks append to, so both must come before the first chunk. For waveform
 * and acquisition setups, the last event of each kind wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.V2;

/// <summary>
/// Folds the parse-event stream from V2's <see cref="BlockConsumer"/> into a
/// single <see cref="EsgData"/> aggregate.
/// </summary>
public sealed class TdfAggregateBuilder
{
    public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
    {
        Header? header                                = null;
        ScanInfo? scanInfo                            = null;
        List<DataChannel>?          channels          = null;
        List<List<double>>?         aggregateData     = null;
        var                         aggregateTime     = new List<double>();
        List<List<double>>?         aggregateCycles   = null;
        WaveformData?               waveform          = null;
        DataAcqSetup?               dataAcqSetup      = null;
        DataAcqSetupBlockWave?      dataAcqSetupBW    = null;

        foreach (var evt in new BlockConsumer().Consume(blocks))
        {
            switch (evt)
            {
                case HeaderParsed h:
                    header = h.Header;
                    // Sized to the mover count; a later header would replace the cycle counts
                    // gathered so far.
                    aggregateCycles = NewLists<double>(header.Movers.Count);
                    break;

                case ScanInfoParsed s:
                    scanInfo = s.ScanInfo;
                    (channels, aggregateData) = BuildChannelsAndData(header!, scanInfo);
                    break;

                case CycleChunkParsed chunk:
                    // If a chunk arrives before header or scan info, the aggregates are still null
                    // and AppendChunk fails on them.
                    AppendChunk(chunk, aggregateData!, aggregateTime, aggregateCycles!);
                    break;

                case WaveformDataParsed w:
                    waveform = w.WaveformData;
                    break;

                case DataAcqSetupParsed da:
                    dataAcqSetup = da.DataAcqSetup;
                    break;

                case DataAcqSetupBlockWaveParsed bw:
                    dataAcqSetupBW = bw.DataAcqSetupBlockWave;
                    break;
            }
        }

        // Missing aggregates become empty lists, but Channels and Movers stay null when scan info
        // or header never arrived.
        return new EsgData
        {
            Channels                = channels,
            Data                    = aggregateData   ?? new List<List<double>>(),
            ExperimentTime          = aggregateTime,
            Movers                  = header?.Movers.ToList(),
            CycleCounts             = aggregateCycles ?? new List<List<double>>(),
            WaveformData            = waveform,
            DataAcqSetup            = dataAcqSetup,
            DataAcqSetupBlockWave   = dataAcqSetupBW,
        };
    }

    private static (List<DataChannel> channels, List<List<double>> data) BuildChannelsAndData(
        Header header, ScanInfo scanInfo)
    {
        var channels = new List<DataChannel>(scanInfo.ChannelCount);
        var data     = new List<List<double>>(scanInfo.ChannelCount);
        for (int index = 0; index < scanInfo.ChannelCount; index++)
        {
            data.Add(new List<double>());
            // Scan channel ids are 1-based, so ChannelId 1 maps to ChannelDefinitions[0].
            var zeroBasedId = scanInfo.ScanChannels[index].ChannelId - 1;
            var channelDef  = header.ChannelDefinitions[zeroBasedId];
            channels.Add(new DataChannel { Name = channelDef.Name!, Unit = channelDef.Unit! });
        }
        return (channels, data);
    }

    private static void AppendChunk(
        CycleChunkParsed chunk,
        List<List<double>> aggregateData,
        List<double> aggregateTime,
        List<List<double>> aggregateCycleCounts)
    {
        // Bounded by the channel count set from scan info, so each chunk must carry at least that
        // many channel lists; any extra are dropped.
        for (int index = 0; index < aggregateData.Count; index++)
        {
            aggregateData[index].AddRange(chunk.Data[index]);
        }

        aggregateTime.AddRange(chunk.ExperimentTime);

        // Bounded by both counts, so a chunk with 2 cycle-count lists against 3 movers fills only
        // the first 2.
        for (int index = 0; index < aggregateCycleCounts.Count && index < chunk.CycleCounts.Count; index++)
        {
            aggregateCycleCounts[index].AddRange(chunk.CycleCounts[index]);
        }
    }

    /// <summary>
    /// Produces count empty lists; a count of 0 gives an empty outer list.
    /// </summary>
    private static List<List<T>> NewLists<T>(int count)
    {
        var lists = new List<List<T>>(count);
        for (int i = 0; i < count; i++)
        {
            lists.Add(new List<T>());
        }
        return lists;
    }
}
