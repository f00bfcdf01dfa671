/*
 * Turns a stream of level-crossing data blocks into one EsgData result: scaled channel columns
 * plus an experiment time axis. ReadData keeps only the block types it handles and processes them
 * in order. Header and scan-info blocks must come first, because data blocks index into the scan
 * channels and the header channel definitions. Data arrives either whole in Level_Dacq blocks or
 * split across a Data_Block_Begin and its Data_Block_Partial blocks, which share counters and one
 * PartialDataReaderLevelCrossing. Header, scan info, channels and the first time stamp stay on the
 * instance across ReadData calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class LcdFileReader : IEsgFileBuilder
    {
        /// <summary>
        /// -1 means no reference tick has been seen yet. The first Time_Stamp block or the first
        /// decoded point sets it, and nothing resets it, so later ReadData calls measure time from
        /// the same origin.
        /// </summary>
        private long _firstTimeStamp = -1;
        /// <summary>
        /// Holds one inner list per scan channel, in scan-channel order. GatherPointData indexes it
        /// by channel position, so it must be sized before any data arrives.
        /// </summary>
        private List<List<double>> _experimentData = new List<List<double>>();
        private List<double> _experimentTime = new List<double>();
        private List<DataChannel> _channels = new List<DataChannel>();

        private Header _header;
        private ScanInfo _scanInfo;

        /// <summary>
        /// These are non-null only while a split sequence is open. BeginReadingChannelData sets
        /// them and FinishPartialRead clears them together. The Check methods use their null state
        /// to require Begin before Partial and to refuse a second Begin.
        /// </summary>
        private int? _totalBlockLength;
        private int? _totalBytesProcessed;
        private int? _totalPointsProcessed;
        private PartialDataReaderLevelCrossing _partialReader;

        /// <summary>
        /// Blocks are handled strictly in the given order. CollectData must run before ClearData,
        /// because ClearData swaps in new lists. That way the returned EsgData keeps the lists
        /// filled by this call, and later calls do not append to them.
        /// </summary>
        public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            var filteredBlocks = FilterBlocks(blocks);
            foreach (var block in filteredBlocks)
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;
                    case EsgBlockType.Timed_Scan_Info:
                        ReadTimedScanInfo(block);
                        break;
                    case EsgBlockType.Level_Scan_Info:
                        ReadLevelScanInfo(block);
                        break;
                    case EsgBlockType.Time_Stamp:
                        AdvanceTimeStamps(block);
                        break;
                    case EsgBlockType.Level_Dacq:
                        ReadChannelData(block);
                        break;
                    case EsgBlockType.Data_Block_Begin:
                        BeginReadingChannelData(block);
                        break;
                    case EsgBlockType.Data_Block_Partial:
                        ContinueReadingPartialChannelData(block);
                        break;
                    // This is reachable only if FilterBlocks admits a type that has no case here.
                    default:
                        throw new InvalidOperationException($"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            EsgData data = CollectData();
            ClearData();

            return data;
        }

        private void BeginReadingChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckBeginReadingStatePrerequisites();

            // TotalContentLength is the byte size of the whole split payload. Continue compares
            // the running byte count against it to detect the end of the sequence.
            _totalBlockLength = block.TotalContentLength;
            _totalPointsProcessed = 0;
            _totalBytesProcessed = 0;
            // A fresh reader is created per sequence, so no leftover bytes from an earlier
            // sequence enter this one.
            _partialReader = new PartialDataReaderLevelCrossing(_scanInfo.ChannelCount);

            // Returns null when the chunk holds less than one whole point. The bytes stay buffered
            // inside the reader, and the counters below are left unchanged.
            var data = _partialReader.ReadData(block.Data);
            if (data != null)
            {
                GatherPointData(data);

                // Points are counted as rows, taken from the length of the first channel column.
                _totalPointsProcessed = _totalPointsProcessed + data.DataColumns.First().Count;
                _totalBytesProcessed = _totalBytesProcessed + block.Data.Length;
            }
        }

        private void ContinueReadingPartialChannelData(EsgDataBlock block)
        {
            CheckChannelDataPrerequisites();
            CheckContinueReadingStatePrerequisuites();
            
            int? futureTotalBytesProcessed = block.Data.Length + _totalBytesProcessed;

            // Example: a total of 100 with 80 already processed plus a 30-byte chunk gives 110,
            // which throws before any bytes reach the reader.
            if (futureTotalBytesProcessed > _totalBlockLength)
            {
                throw new Exception($"Partial data read error: block length {block.Data.Length} and previously processed bytes {_totalBytesProcessed} exceed given total block length {_totalBlockLength}");
            }

            var data = _partialReader.ReadData(block.Data);
            if (data != null)
            {
                GatherPointData(data);

                _totalPointsProcessed = _totalPointsProcessed + data.DataColumns.First().Count;
                _totalBytesProcessed = _totalBytesProcessed + block.Data.Length;

                // Example: a total of 100 with 70 processed plus a 30-byte chunk reaches exactly
                // 100 and closes the sequence. Closing it is what lets the next Data_Block_Begin
                // pass its state check.
                if (_totalBytesProcessed == _totalBlockLength)
                {
                    FinishPartialRead();
                }
            }
        }

        /// <summary>
        /// Returns all sequence state to null, the state that CheckBeginReadingStatePrerequisites
        /// requires.
        /// </summary>
        private void FinishPartialRead()
        {
            _totalBlockLength = null;
            _totalBytesProcessed = null;
            _totalPointsProcessed = null;
            _partialReader = null;
        }

        private void CheckChannelDataPrerequisites()
        {
            if (_scanInfo == null) { throw new Exception("Scan info missing while reading channel data."); }
            if (_header == null) { throw new Exception("Header info missing while reading channel data."); }
        }

        private void CheckBeginReadingStatePrerequisites()
        {
            if (_totalBlockLength != null) { throw new Exception("Total block length is already set - it should have been cleared on the completion of the previous partial read sequence."); }
            if (_totalPointsProcessed != null) { throw new Exception("Total points processed is already set - it should have been cleared on the completion of the previous partial read sequence."); }
            if (_partialReader != null) { throw new Exception("Found instantiated partial block reader - it should have been cleared on the completion of the previous partial read sequence."); }
        }

        private void CheckContinueReadingStatePrerequisuites()
        {
            if (_totalBlockLength == null) { throw new Exception("Total block length is not set - it should have been set at the beginning of this partial read sequence."); }
            if (_totalPointsProcessed == null) { throw new Exception("Total points processed is not set - it should have been set at the beginning of this partial read sequence."); }
            if (_partialReader == null) { throw new Exception("Found uninstantiated partial block reader - it should have been instantiated at the beginning of this partial read sequence."); }
        }

        /// <summary>
        /// Channels is copied, but Data and ExperimentTime hand over the live lists, which is why
        /// ClearData must replace them afterwards.
        /// </summary>
        private EsgData CollectData()
        {
            EsgData data = new EsgData
            {
                Channels = _channels.ToList(),
                Data = _experimentData,
                ExperimentTime = _experimentTime
            };

            return data;
        }

        private void ClearData()
        {
            // Pre-builds one empty column per channel, because ReadLevelScanInfo returns early
            // once scan info exists. Without this, a later ReadData call would find no columns to
            // append to. With no scan info the list stays empty.
            _experimentData = new List<List<double>>(_scanInfo?.ChannelCount ?? 0);
            for (int i=0; i<(_scanInfo?.ChannelCount ?? 0); i++)
            {
                _experimentData.Add(new List<double>());
            }
            _experimentTime = new List<double>();
        }

        private void ReadChannelData(EsgDataBlock block)
        {
            if (_scanInfo == null) { throw new Exception("Scan info missing while reading channel data."); }
            if (_header == null) { throw new Exception("Header info missing while reading channel data."); }

            // A Level_Dacq block is decoded whole, with no buffering across blocks.
            var data = new LevelCrossingDataReader(block, _scanInfo.ChannelCount).ReadData();

            GatherPointData(data);
        }

        private void GatherPointData(LevelCrossingData data)
        {
            // If no Time_Stamp block came first, the first point's own time stamp becomes the
            // origin.
            if (_firstTimeStamp == -1)
            {
                _firstTimeStamp = data.TimeStamps.First();
            }

            // Example: origin 500, tick 510 and ScanInterval 0.002 give 0.02. The query is lazy
            // and is evaluated by AddRange.
            IEnumerable<double> expTime = data.TimeStamps.Select(ts => (ts - _firstTimeStamp) * _header.ScanInterval);
            _experimentTime.AddRange(expTime);

            // Raw integer samples are scaled by each scan channel's ConversionFactor, so 1200 with
            // factor 0.01 becomes 12. Column i of the data matches scan channel i, not the header
            // channel id.
            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                ScanChannel scanChannel = _scanInfo.ScanChannels[i];
                List<double> expDataColumn = _experimentData[i];
                List<int> dataCol = data.DataColumns[i];

                expDataColumn.AddRange(dataCol.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        /// <summary>
        /// A later header block replaces the earlier one, but channels already built from it are
        /// not rebuilt.
        /// </summary>
        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);
        }

        private void ReadLevelScanInfo(EsgDataBlock block)
        {
            // Only the first level scan info is used and later ones are ignored, which keeps the
            // columns built here stable across calls.
            if (_scanInfo != null) { return; }

            if (_header == null) { throw new Exception("Header info missing while reading scan info."); }

            _scanInfo = new LevelScanInfoReader(block).ReadScanInfo();

            List<DataChannel> channels = new List<DataChannel>(_scanInfo.ChannelCount);
            List<List<double>> expData = new List<List<double>>(_scanInfo.ChannelCount);
            for (int i=0; i<_scanInfo.ChannelCount; i++)
            {
                expData.Add(new List<double>());
                // ChannelId is 1-based, so id 3 reads ChannelDefinitions[2].
                int channelIndex = _scanInfo.ScanChannels[i].ChannelId - 1;
                ChannelDefinition def = _header.ChannelDefinitions[channelIndex];
                channels.Add(new DataChannel
                {
                    Name = def.Name,
                    Unit = def.Unit
                });
            }

            _channels = channels;
            _experimentData = expData;
        }

        /// <summary>
        /// Unlike ReadLevelScanInfo, every timed scan info block replaces the scan info, channels
        /// and columns. Values already gathered into the old columns are dropped.
        /// </summary>
        private void ReadTimedScanInfo(EsgDataBlock block)
        {
            if (_header == null) { throw new Exception("Header info missing while reading scan info."); }

            _scanInfo = ScanInfoSerializer.Deserialize(block);

            List<DataChannel> channels = new List<DataChannel>(_scanInfo.ChannelCount);
            List<List<double>> expData = new List<List<double>>(_scanInfo.ChannelCount);
            for (int i = 0; i < _scanInfo.ChannelCount; i++)
            {
                expData.Add(new List<double>());
                int channelIndex = _scanInfo.ScanChannels[i].ChannelId - 1;
                ChannelDefinition def = _header.ChannelDefinitions[channelIndex];
                channels.Add(new DataChannel
                {
                    Name = def.Name,
                    Unit = def.Unit
                });
            }

            _channels = channels;
            _experimentData = expData;
        }

        /// <summary>
        /// Only records the origin. Later time stamps are decoded but do not affect point times,
        /// which come from the points themselves.
        /// </summary>
        private void AdvanceTimeStamps(EsgDataBlock block)
        {
            TimeStamp ts = new TimeStampReader(block).ReadTimeStamp();
            if (_firstTimeStamp == -1) { _firstTimeStamp = ts.Ticks; }
        }

        /// <summary>
        /// Other block types are dropped without error. Where is deferred, so filtering happens
        /// during the foreach in ReadData.
        /// </summary>
        private IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            return blocks.Where(b => b.BlockType == EsgBlockType.Hdr
                || b.BlockType == EsgBlockType.Timed_Scan_Info
                || b.BlockType == EsgBlockType.Level_Scan_Info
                || b.BlockType == EsgBlockType.Time_Stamp
                || b.BlockType == EsgBlockType.Level_Dacq
                || b.BlockType == EsgBlockType.Data_Block_Begin
                || b.BlockType == EsgBlockType.Data_Block_Partial);
        }
    }
}
