/*
 * Turns a sequence of blocks into one EsgData, keeping only header, timed scan info and timed
 * acquisition blocks and handling them in the order given. The header must come before the scan
 * info, and both must come before any acquisition block, or reading throws. The scan info fixes
 * which header channel definitions appear and in what order. Each acquisition block then appends
 * scaled values per channel and extends a time axis carried by a running seed. After collecting,
 * the lists are replaced so the same instance can read again, while the header and scan info stay
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers.Files
{
    public class RdrFileReader : IEsgFileBuilder
    {
        private Header _header;
        private ScanInfo _scanInfo;
        /// <summary>
        /// One list per scanned channel; index i lines up with ScanChannels[i] and with
        /// _channels[i].
        /// </summary>
        private List<List<double>> _experimentData = new List<List<double>>();
        private List<double> _experimentTime = new List<double>();
        /// <summary>
        /// Time of the next point to be added; it makes each acquisition block's time values follow
        /// on from the previous block's.
        /// </summary>
        private double _experimentTimeSeed = 0;

        private List<DataChannel> _channels = new List<DataChannel>();

        public EsgData ReadData(IEnumerable<EsgDataBlock> blocks)
        {
            foreach (var block in FilterBlocks(blocks))
            {
                switch (block.BlockType)
                {
                    case EsgBlockType.Hdr:
                        ReadHeader(block);
                        break;
                    
                    case EsgBlockType.Timed_Scan_Info:
                        ReadScanInfo(block);
                        break;
                    
                    case EsgBlockType.Timed_Dacq:
                        ReadChannelData(block);
                        break;
                    
                    default:
                        throw new InvalidOperationException(
                            $"Unexpected block type: {block.BlockType} at {block.Offset}");
                }
            }

            // CollectData hands these same list instances to the result, so ClearData must replace
            // the fields rather than empty them in place, or the returned data would be wiped.
            var data = CollectData();
            ClearData();
            return data;
        }

        private EsgData CollectData()
        {
            return new EsgData
            {
                Channels = _channels.ToList(),
                Data = _experimentData, 
                ExperimentTime = _experimentTime
            };
        }

        private void ClearData()
        {
            // With no scan info block, the data lists are left empty. The time seed is reset, so a
            // second call starts its time axis at zero.
            _experimentData = new List<List<double>>(_scanInfo?.ChannelCount ?? 0);

            for (var i = 0; i < (_scanInfo?.ChannelCount ?? 0); i++)
            {
                _experimentData.Add(new List<double>());
            }

            _experimentTime = new List<double>();
            _experimentTimeSeed = 0;
        }

        private void ReadChannelData(EsgDataBlock block)
        {
            if (_scanInfo == null)
            {
                throw new Exception($"Scan info missing while reading channel data.");
            }
            
            if (_header == null)
            {
                throw new Exception($"Header info missing while reading channel data.");
            }

            var data = new TimedDataReader(block, _scanInfo.ChannelCount).ReadData();

            // Example: ScanTime 100 and PointsPerScan 50 give 2 per point; a 3-point block
            // starting at seed 0 gets times 0, 2, 4, and the seed becomes 6.
            var timePerPoint = _scanInfo.ScanTime / _scanInfo.PointsPerScan;
            var timeSeries = Enumerable.Range(0, data.DataColumns.First().Count).Select(p => _experimentTimeSeed + p * timePerPoint);

            _experimentTime.AddRange(timeSeries);
            
            // Skipped when nothing has been collected yet, such as a first block with zero
            // points.
            if (_experimentTime.Count > 0)
                _experimentTimeSeed = _experimentTime.Last() + timePerPoint;

            // "data" contains one dataset per channel.
            // We need one dataset per channel in the final output (e.g. 1 channel, 1 dataset)
            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                var scanChannel = _scanInfo.ScanChannels[i];
                var existingDataset = _experimentData[i]; 
                var nextDataset = data.DataColumns[i];
                // Each stored value is the raw reading times its scan channel's conversion factor.
                existingDataset.AddRange(nextDataset.Select(d => d * scanChannel.ConversionFactor));
            }
        }

        private void ReadHeader(EsgDataBlock block)
        {
            _header = HeaderSerializer.Deserialize(block);
        }

        private void ReadScanInfo(EsgDataBlock block)
        {
            // Only the first scan info block counts; later ones are ignored, so the channel list
            // and data lists stay as built.
            if (_scanInfo != null)
                return;

            if (_header == null)
            {
                throw new Exception($"Header info missing while reading scan info.");
            }
            
            _scanInfo = ScanInfoSerializer.Deserialize(block);
            
            var channels = new List<DataChannel>(_scanInfo.ChannelCount);
            var data = new List<List<double>>(_scanInfo.ChannelCount);
            
            for (var i = 0; i < _scanInfo.ChannelCount; i++)
            {
                data.Add(new List<double>());
                // ChannelId is 1-based against the header's definitions: ChannelId 3 reads
                // ChannelDefinitions[2].
                var channelIdx = _scanInfo.ScanChannels[i].ChannelId - 1;
                var channelDef = _header.ChannelDefinitions[channelIdx];
                channels.Add(new DataChannel
                {
                    Name = channelDef.Name,
                    Unit = channelDef.Unit
                });
            }

            _channels = channels;
            
            _experimentData = data;
        }

        private IEnumerable<EsgDataBlock> FilterBlocks(IEnumerable<EsgDataBlock> blocks)
        {
            // Other block types are dropped here, so they never reach the switch in ReadData.
            return blocks.Where(b =>
                b.BlockType == EsgBlockType.Hdr ||
                b.BlockType == EsgBlockType.Timed_Scan_Info ||
                b.BlockType == EsgBlockType.Timed_Dacq);
        }
    }
}
