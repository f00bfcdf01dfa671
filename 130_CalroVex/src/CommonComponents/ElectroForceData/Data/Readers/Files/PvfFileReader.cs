/*
 * Turns peak-valley data blocks into one EsgData result with a peak column and a valley column per
 * scan channel, a time axis and per-mover cycle counts. ReadData filters the blocks and handles
 * them in order. Header and scan info set up the channels and columns, time stamps set the current
 * time, and count stamps are held until the next PV_Dacq block. That block then writes times,
 * counts and scaled readings together. Header, scan info and time-stamp state persist across
 * ReadData calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class PvfFileReader : IEsgFileBuilder
    {
        /// <summary>
        /// Stays -1 until the first Time_Stamp block. While both this and _currentTimeStamp are
        /// still -1, computed times come out as 0.
        /// </summary>
        private long _firstTimeStamp = -1;
        private long _currentTimeStamp = -1;
        private List<List<double>> _experimentData = new List<List<double>>();
        private List<double> _experimentTime = new List<double>();
        /// <summary>
        /// Holds count stamps seen since the last PV_Dacq block. Mover numbers are 1-based.
        /// </summary>
        private List<(short mover, uint count)> _bufferedCycleCounts = new List<(short mover, uint count)>();
        /// <summary>
        /// Holds one list per header mover, indexed by mover number minus one. ReadHeader grows it
        /// to the mover count.
        /// </summary>
        private List<List<double>> _cycleCounts = new List<List<double>>();
        private List<DataChannel> _channels = new List<DataChannel>();

        private Header _header;
        private ScanInfo _scanInfo;

        /// <summary>
        /// Set in ReadScanInfo to half of PointsPerScan. It sets how many time and count entries
        /// each PV_Dacq block adds.
        /// </summary>
        private int _readingCount;

        /// <summary>
        /// CollectData runs before ClearData so the returned EsgData keeps this call's lists, and
        /// ClearData then gives the instance new ones.
        /// </summary>
        public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            IEnumerable<EsgDataBlock> filteredBlocks = FilterBlocks(blocks);
            foreach (var block in filteredBlocks)
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;
                    case EsgBlockType.Timed_Scan_Info:
                    // Both block types are decoded as scan info, and only the first one takes
                    // effect.
                    case EsgBlockType.PV_Points_Info:
                        ReadScanInfo(block);
                        break;
                    case EsgBlockType.Count_Stamp:
                        ReadCountStamp(block);
                        break;
                    case EsgBlockType.Time_Stamp:
                        AdvanceTimeStamps(block);
                        break;
                    case EsgBlockType.PV_Dacq:
                        ReadDataChannels(block);
                        break;
                    default:
                        throw new InvalidOperationException($"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            EsgData data = CollectData();
            ClearData();

            return data;
        }

        private void ReadCountStamp(EsgDataBlock block)
        {
            (short mover, uint count) = new CountStampReader(block).ReadCountStamp();

            _bufferedCycleCounts.Add((mover, count));
        }

        /// <summary>
        /// Reads _header.Movers, so a header block must have been seen by now. Channels and Movers
        /// are copied, and the other lists are handed over as they are.
        /// </summary>
        private EsgData CollectData()
        {
            EsgData data = new EsgData
            {
                Channels = _channels.ToList(),
                Data = _experimentData,
                ExperimentTime = _experimentTime,
                Movers = _header.Movers.ToList(),
                CycleCounts = _cycleCounts
            };

            return data;
        }

        private void ClearData()
        {
            // Two columns per channel are rebuilt here, peak then valley, because ReadScanInfo
            // will not rebuild them on later calls.
            _experimentData = new List<List<double>>(2*(_scanInfo?.ChannelCount ?? 0));
            for (int i = 0; i < (_scanInfo?.ChannelCount ?? 0); i++)
            {
                _experimentData.Add(new List<double>());
                _experimentData.Add(new List<double>());
            }
            _cycleCounts = new List<List<double>>();
            // The count lists are rebuilt from the current header's mover count.
            for (int i = 0; i < _header.Movers.Count; i++)
            {
                _cycleCounts.Add(new List<double>());
            }
            _experimentTime = new List<double>();
        }

        private void ReadDataChannels(EsgDataBlock block)
        {
            if (_scanInfo == null) { throw new Exception("Scan info missing while reading channel data."); }
            if (_header == null) { throw new Exception("Header info missing while reading channel data."); }

            // Every reading in this block gets the time of the latest Time_Stamp. Example: origin
            // 1000, current 1250 and ScanInterval 0.001 give 0.25.
            double expTime = (_currentTimeStamp - _firstTimeStamp) * _header.ScanInterval;
            PeakValleyData data = new PeakValleyDataReader(block, _scanInfo.ChannelCount, _scanInfo.PointsPerScan).ReadData();

            for (int readingIndex = 0; readingIndex < _readingCount; readingIndex++)
            {
                _experimentTime.Add(expTime);
            }

            // Each buffered count is repeated once per reading so the count lists line up with the
            // time axis; mover 2 writes to _cycleCounts[1]. If one mover has two stamps before a
            // block, both are appended.
            foreach ((short mover, uint count) in _bufferedCycleCounts)
            {
                for (int readingIndex = 0; readingIndex < _readingCount; readingIndex++)
                {
                    _cycleCounts[mover - 1].Add(count);
                }
            }
            // Cleared so these counts are not applied to the next block.
            _bufferedCycleCounts.Clear();

            for (int channelIndex = 0; channelIndex < _scanInfo.ChannelCount; channelIndex++)
            {
                // Channel i's peak is column 2i and its valley is 2i+1, so channel 1 uses columns
                // 2 and 3.
                int column = 2 * channelIndex;
                List<double> peakExpData = _experimentData[column];
                List<double> valleyExpData = _experimentData[column + 1];

                double convFactor = _scanInfo.ScanChannels[channelIndex].ConversionFactor;
                foreach (PeakValleyReading reading in data.Channels[channelIndex])
                {
                    peakExpData.Add(reading.Peak * convFactor);
                    valleyExpData.Add(reading.Valley * convFactor);
                }
            }
        }

        /// <summary>
        /// Grows _cycleCounts to the mover count but never shrinks it, so lists already holding
        /// counts are kept.
        /// </summary>
        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);

            int count = _header.Movers.Count;
            if (_cycleCounts.Count < count)
            {
                int currentCount = _cycleCounts.Count;

                for (int i = 0; i < count - currentCount; i++)
                {
                    _cycleCounts.Add(new List<double>());
                }
            }
        }

        private void ReadScanInfo(EsgDataBlock block)
        {
            if (_scanInfo != null) { return; }

            if (_header == null) { throw new Exception("Header info missing while reading scan info."); }

            _scanInfo = ScanInfoSerializer.Deserialize(block);

            // Integer division: PointsPerScan 6 gives 3 readings, and 7 also gives 3.
            _readingCount = _scanInfo.PointsPerScan / 2;

            List<DataChannel> channels = new List<DataChannel>(2 * _scanInfo.ChannelCount);
            List<List<double>> expData = new List<List<double>>(2 * _scanInfo.ChannelCount);
            for (int i=0; i<_scanInfo.ChannelCount; i++)
            {
                expData.Add(new List<double>());
                expData.Add(new List<double>());
                // ChannelId is 1-based into the header's channel definitions, so id 1 reads
                // ChannelDefinitions[0].
                int channelIndex = _scanInfo.ScanChannels[i].ChannelId - 1;
                ChannelDefinition def = _header.ChannelDefinitions[channelIndex];
                // Each scan channel becomes two named channels, suffixed "(peak)" and "(valley)",
                // in the same order as the data columns.
                channels.Add(new DataChannel
                {
                    Name = def.Name + "(peak)",
                    Unit = def.Unit
                });
                channels.Add(new DataChannel
                {
                    Name = def.Name + "(valley)",
                    Unit = def.Unit
                });
            }

            _channels = channels;
            _experimentData = expData;
        }

        /// <summary>
        /// Unlike the level-crossing reader, each stamp also moves the current time used by the
        /// PV_Dacq blocks that follow.
        /// </summary>
        private void AdvanceTimeStamps(EsgDataBlock block)
        {
            TimeStamp ts = new TimeStampReader(block).ReadTimeStamp();
            if (_firstTimeStamp == -1) { _firstTimeStamp = ts.Ticks; }
            _currentTimeStamp = ts.Ticks;
        }

        private IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            return blocks.Where(b => b.BlockType == EsgBlockType.Hdr
                || b.BlockType == EsgBlockType.PV_Points_Info
                || b.BlockType == EsgBlockType.Timed_Scan_Info
                || b.BlockType == EsgBlockType.Time_Stamp
                || b.BlockType == EsgBlockType.Count_Stamp
                || b.BlockType == EsgBlockType.PV_Dacq);
        }
    }
}
