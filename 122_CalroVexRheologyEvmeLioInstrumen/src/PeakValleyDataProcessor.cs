/*
 * Derives per-cycle peak and valley values from LS1 cyclic data and stores each cycle twice: as
 * binary blocks appended to a .pvf file and as a row in the second zone of the shared results
 * document. EnsurePeakValleyResultsCreated has to run before any data arrives. It creates the
 * cyclic results through the base class, writes the .pvf header and adds a peak-valley zone
 * holding a peak and a valley variable per channel plus the mover variables. ProcessData hands
 * each chunk to base cyclic processing, and to HandlePvData when the chunk carries cycle counts;
 * HandlePvData feeds StampedCycleReader and writes every cycle it returns. A circuit breaker stops
 * peak-valley handling for the rest of the run, and Finish drains the cycles still held by the
 * reader.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.ElectroForceData.Data.Readers;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.Variables;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public class PeakValleyDataProcessor : ApexDataProcessor, IApexDataProcessor
    {
        /// <summary>
        /// Null until TryParsePeakValleyVariables assigns both lists; once both are set, later
        /// calls return true without parsing again.
        /// </summary>
        private List<Guid> _parsedPeakValleyChannelVariableIds;//used to input the variables for peak valley 
        private List<Guid> _parsedPeakValleyMoverVariableIds;//also used to input the varialbles for peak valley
        public const string PeakValleyExtension = ".pvf";
        /// <summary>
        /// Target .pvf file: it is opened once to write the header, then reopened for every cycle
        /// and written at its end.
        /// </summary>
        private readonly IFileInfoWrapper _peakValleyFileInfo;
        /// <summary>
        /// Filled by CreateChannelVariableMap and CreateMoverVariableMap on the first
        /// MapMatrixVariablesPeakValley call; while both maps are empty, that method maps names
        /// instead of adding variables directly.
        /// </summary>
        private readonly Dictionary<string, int> _channelNameToVariableIndexPeakValley = new Dictionary<string, int>();
        private readonly Dictionary<string, Guid> _moverNameToVariableIdPeakValley = new Dictionary<string, Guid>();
        /// <summary>
        /// Turns chunks into completed cycles; its EmittedCycleCount and IsBufferLimitExceeded
        /// drive the circuit breaker in HandlePvData.
        /// </summary>
        private readonly StampedCycleReader _cycleReader;
        private readonly ApexTestSetup _testSetup;
        
        // PV detection disabled due to no cycles after receiving data
        private int _pvDataChunksReceived = 0;
        /// <summary>
        /// Once set, it is never cleared in this class, so HandlePvData returns at once for every
        /// later chunk.
        /// </summary>
        private bool _pvDisabledDueToNoCycles = false;
        /// <summary>
        /// The comparison is strictly greater, so the breaker trips on chunk 5001 at the earliest,
        /// and only if no cycle has been emitted by then.
        /// </summary>
        private const int MaxChunksBeforeFirstCycle = 5000;

        /// <summary>
        /// Passes the base class null, a fixed 1000000 and a callback that opens a CSV path through
        /// Process.Start; the null checks below run only after the base constructor has already
        /// received testSetup.
        /// </summary>
        public PeakValleyDataProcessor(ApexTestSetup testSetup,
            IVariablesManager variablesManager,
            Action<IResultsFile> onResultsInitialized,
            INotifyable2 logger,
            Func<(string ModelName, string SerialNumber, string IPAddress)> getInstrumentInfo,
            CreateGraphDataProvider createGraphDataProvider,
            IFileInfoWrapper peakValleyFileInfo,
            IDocViewApp docViewApp,
            Func<ApexTestSetup, double, IDataReducer> reducerFactory,
            Action<IResultsFile> saveResults,
            bool loadedFromFile = false) :
            base(testSetup, variablesManager, onResultsInitialized, logger, getInstrumentInfo, createGraphDataProvider,
                reducerFactory, docViewApp, saveResults, null, loadedFromFile,
                1000000L,
                csvPath => Process.Start(csvPath))
        {

            _peakValleyFileInfo = peakValleyFileInfo ?? throw new ArgumentNullException(nameof(peakValleyFileInfo));
            _testSetup = testSetup ?? throw new ArgumentNullException(nameof(testSetup));
            // The reader is built from the same setup that WriteAndAppendData later uses.
            _cycleReader = new StampedCycleReader(_testSetup);
        }

        /// <summary>
        /// Evaluation short-circuits: if the cyclic results are not created, the .pvf header and
        /// the peak-valley zone are not touched. It returns true only when both exist.
        /// </summary>
        public bool EnsurePeakValleyResultsCreated(ApexTestSetup testSetup, IFileInfoWrapper dataLogFile, CyclicDataSource cyclicDataSource)
        {
            return EnsureCyclicResultsCreated(testSetup, dataLogFile, cyclicDataSource)
                && EnsurePeakValleyZoneCreated(testSetup, _peakValleyFileInfo) != null;
        }

        private IResultsZone EnsurePeakValleyZoneCreated(ApexTestSetup testSetup, IFileInfoWrapper pvFile)
        {
            // Relies on the peak-valley zone being the second zone added, so a repeated call
            // returns it without writing the .pvf header again.
            if (_results.Count >= 2)//if the peak-valley zone already exists, return it
            {
                return _results[1];
            }

            // The header is written first so that the per-cycle records, which are written at the
            // stream's end, follow it.
            WritePvHeaderInfo(testSetup.Header, testSetup.ScanInfo, pvFile);// Write the header and scan info to the peak-valley file
            using (var txRes = Transaction.On(_results))
            {
                var pvZone = _results.AddZone(ProcedureType.PeakValley, false, false, false, false);
                pvZone.Name = "Peak-valley";
                pvZone.ProcedureType = ProcedureType.PeakValley;
                pvZone.RampType = (int)OscillationRampType.Undefined;
                /* add channels to variable manager*/
                var dataChannels = testSetup.Channels;
                var moverNames = testSetup.Movers;
                // Each channel becomes two entries, peak then valley; for example, channels Load
                // and Disp give Load(peak), Load(valley), Disp(peak), Disp(valley).
                // AppendPeakValleyRow reads each row in the same interleaved pairs.
                var peakValleyChannels = new List<DataChannel>(2 * dataChannels.Count);
                foreach (var channel in dataChannels)
                {
                    var unit = channel.Unit;
                    var peakChannelName = channel.Name + "(peak)";
                    var valleyChannelName = channel.Name + "(valley)";
                    var peakChannel = new DataChannel() { Name = peakChannelName, Unit = unit };
                    var valleyChannel = new DataChannel() { Name = valleyChannelName, Unit = unit };
                    peakValleyChannels.Add(peakChannel);
                    peakValleyChannels.Add(valleyChannel);
                }
                
                TryParsePeakValleyVariables(peakValleyChannels, moverNames, _variablesManager, _variableParser);
                MapMatrixVariablesPeakValley(pvZone.Matrix, peakValleyChannels, moverNames);
                pvZone.Matrix.AddAvailableCalculatedVariables();
            }
            // Reads the zone back through index 1 rather than through pvZone.
            return this._results[1];
        }
		
        /// <summary>
        /// Serializes the timed header unchanged, then a copy of the scan info with PointsPerScan
        /// set to 2 and tagged as a PV_Points_Info block, in that order.
        /// </summary>
        private static void WritePvHeaderInfo(Header timedHeader, ScanInfo scanInfo, IFileInfoWrapper pvFile)
        {
            // for PV data, add the new "peak" and "valley" vars
            var newScanInfo = new ScanInfo()
            {
                ChannelCount = scanInfo.ChannelCount,
                ScanTime = scanInfo.ScanTime, 
                PointsPerScan = 2, //new PointsPerScan:  2 x One peak and One Valley point
                ScanChannels = scanInfo.ScanChannels //we want to log the same stuff for Peak-Valley channels
            };
            using (var stm = pvFile.OpenWrite())
            {
                var header = HeaderSerializer.Serialize(timedHeader);
                var peakValleyScanInfo = ScanInfoSerializer.Serialize(newScanInfo, EsgBlockType.PV_Points_Info);                
                stm.Write(header, 0, header.Length);
                stm.Write(peakValleyScanInfo, 0, peakValleyScanInfo.Length);
            }
        }
        
        /// <summary>
        /// Channels found by the parser (by name and unit) use the official variable; any other
        /// channel gets a new user variable, flagged through the third argument when its name
        /// starts with "Temp".
        /// </summary>
        private bool TryParsePeakValleyVariables(List<DataChannel> channels, List<string> movers, IVariablesManager variablesManager,
            IEsgVariableParser variableParser)
        {
            if (_parsedPeakValleyChannelVariableIds != null && _parsedPeakValleyMoverVariableIds != null)
            {
                return true; // Already parsed
            }

            // Nothing is assigned on this path, so a later call can still parse once names are
            // available.
            if (channels.Count == 0 || movers.Count == 0)
            {
                return false; // Can't parse until we have variable names
            }

            _parsedPeakValleyChannelVariableIds = new List<Guid>(channels.Count);
            foreach (var channelInfo in channels)
            {
                var channelName = channelInfo.Name;
                var unitName = channelInfo.Unit;
                var knownChannelId = _variableParser.MatchChannel(channelName, unitName);
                Variable unit = knownChannelId.HasValue
                    ? variablesManager.FindVariable(knownChannelId.Value)// Known channel, use the official variable
                    : variablesManager.MakeVariable(channelName, unitName, channelName.StartsWith("Temp"));// Unknown channel, create a new user variable
                _parsedPeakValleyChannelVariableIds.Add(unit.Id);
            }

            _parsedPeakValleyMoverVariableIds = new List<Guid>(movers.Count);
            var unknownMovers = new List<string>();
            // Going by the check that follows, mover names that cannot be resolved are collected
            // in unknownMovers instead of getting an id here.
            foreach (var moverName in movers)
            {
                CacheMoverVariable(variablesManager, variableParser, unknownMovers, moverName, _parsedPeakValleyMoverVariableIds);
            }

            // Unknown movers become new custom mover variables, which are registered and then
            // saved globally. A save failure only logs a warning, and the new ids are kept.
            if (unknownMovers.Count > 0)
            {
                var newCustomMovers = CreateNewMoverTypes(unknownMovers);
                foreach (var userMover in newCustomMovers)
                {
                    variablesManager.AddVariable(userMover);
                    _parsedPeakValleyMoverVariableIds.Add(userMover.Id);
                }
                variablesManager.SaveGlobalUserVariables(out Exception saveError);
                if (saveError != null)
                {
                    _logger.NotifyNoDialog(NotificationLevel.Warning, (ushort)ExperimentContextProxyErrors.PvMissingData, $"New mover variables could not be saved to the global user variables: {saveError.Message}");
                }
            }
            // True only when every channel and every mover has an id; for example, 4 channels and
            // 2 movers need exactly 4 and 2 ids.
            return _parsedPeakValleyChannelVariableIds.Count == channels.Count && _parsedPeakValleyMoverVariableIds.Count == movers.Count;
        }
        
        /// <summary>
        /// The matrix already has the "channels" in it, we just have to add the peak corresponding values in 
        /// </summary>
        private void MapMatrixVariablesPeakValley(ResultsMatrix matrix, List<DataChannel> channels, List<string> movers)
        {
            // On the first call both maps are empty, so the method builds the name maps and
            // returns. Later calls add experiment time in display units, then the channel ids,
            // then the mover ids, in that order.
            if (_channelNameToVariableIndexPeakValley.Count == 0 && _moverNameToVariableIdPeakValley.Count == 0)
            {
                CreateChannelVariableMap(matrix, channels, _channelNameToVariableIndexPeakValley, _variableParser, _variablesManager);
                CreateMoverVariableMap(matrix, movers, _moverNameToVariableIdPeakValley, _variablesManager, _variableParser);
                return;
            }

            var var = _variablesManager.FindVariable(VariableConstants.ExperimentTimeSeconds);// assumes that the ET variable already exists
            matrix.AddVariable(var.Id, ValueStorageType.DisplayUnit);
            foreach (var variableId in _parsedPeakValleyChannelVariableIds)
            {
                matrix.AddVariable(variableId);
            }
            
            foreach (var variableId in _parsedPeakValleyMoverVariableIds)
            {
                matrix.AddVariable(variableId);
            }
        }

        /// <summary>
        /// Cyclic time data is always processed. Peak-valley handling runs only when the first
        /// CycleCounts entry has a count above zero; a null or empty CycleCounts gives 0 and skips
        /// it.
        /// </summary>
        public void ProcessData(Ls1Data data, long currentDataLength)
        {
            ProcessCyclicTimeData(data, currentDataLength);
            var numCyclesInData = data.CycleCounts?.FirstOrDefault()?.Count ?? 0;
            
            
            if (numCyclesInData > 0)//only processes the data if there is actually data to process
            {
                HandlePvData(data);
            }
        }

        /// <summary>
        /// Every cycle the reader returns for this chunk is written before the breaker checks run,
        /// so cycles completed in the chunk that trips it are still stored.
        /// </summary>
        public void HandlePvData(Ls1Data data)
        {
            // If P-V detection is disabled, short-circuit
            if (_pvDisabledDueToNoCycles)
            {
                return;
            }

            _pvDataChunksReceived++;
            foreach (var cycleData in _cycleReader.ReadPvCycleData(data))
            {
                WriteAndAppendData(_testSetup, cycleData.Cycle, cycleData);
            }

            // Check if circuit breaker tripped due to buffer limit exceeded
            if (_cycleReader.IsBufferLimitExceeded)
            {
                _pvDisabledDueToNoCycles = true;
                _logger.NotifyNoDialog(NotificationLevel.Warning, (ushort)ExperimentContextProxyErrors.PvMissingData, $"Peak-valley detection disabled: buffer limit exceeded. The cycle stamp has not changed for an extended period. This likely indicates the data does not contain cyclic content.");
                return;
            }

            // Check if we've received enough data chunks without detecting any cycles
            if (_pvDataChunksReceived > MaxChunksBeforeFirstCycle && _cycleReader.EmittedCycleCount == 0)
            {
                _pvDisabledDueToNoCycles = true;
                _cycleReader.Clear(); // Free memory from buffered data
                _logger.NotifyNoDialog(NotificationLevel.Warning, (ushort)ExperimentContextProxyErrors.PvMissingData, $"Peak-valley detection disabled: no cycles detected after {_pvDataChunksReceived} data chunks.");
                return;
            }
        }

        /// <summary>
        /// The total cycle count is updated only when a cyclic source is set. The data router is
        /// then signalled complete, and the cycles still held by the reader are written to the file
        /// and the zone.
        /// </summary>
        public void Finish()
        {
            if (_cyclicDataSource != null)
            {
                UpdateTotalCycleCount(_cyclicDataSource.TotalCycleCount);
            }
            SignalDataRouterComplete();
            foreach (var cycleData in _cycleReader.FinishReadingCycleData())
            {
                WriteAndAppendData(_testSetup, cycleData.Cycle, cycleData);
            }
        }

        /// <summary>
        /// PeakValleyResults splits into a row of doubles with experiment time first, a raw
        /// timestamp and the int values written to the .pvf file.
        /// </summary>
        private void WriteAndAppendData(ApexTestSetup testSetup, uint cycle, CycleAnalysisResults cycleData)
        {
            var (rowWithTime, timeStampOfPeakValley, intArrayToBeWritten) = cycleData.PeakValleyResults;
            using (var stream = _peakValleyFileInfo.OpenWrite())
            using(var writer = new BinaryWriter(stream))
            {
                // Seeking to the end makes each record follow the header and the earlier records
                // instead of overwriting them.
                stream.Seek(0, SeekOrigin.End);
                var moverId = FindCountStampMoverId(testSetup);
                WritePeakValleyRow(writer, timeStampOfPeakValley, moverId, cycle, intArrayToBeWritten);
            }
            AppendPeakValleyRow(rowWithTime, cycle);
        }

        private short FindCountStampMoverId(ApexTestSetup testSetup)
        {
            return (short)1;
        }

        /// <summary>
        /// Writes the Peak-Valley stuff to a abstracted .pvf file
        /// </summary>
        public static void WritePeakValleyRow(BinaryWriter writer, long timeStamp, short countMoverId, uint cycleCount, int[] pvPairs)
        {
            ushort timeStampBytesTotal = sizeof(long); // just one long
            writer.Write((short)EsgBlockType.Time_Stamp);
            writer.Write(timeStampBytesTotal);
            writer.Write(timeStamp);
            
            ushort cycleCountStampBytesTotal = 4 + 2; // uint + short
            writer.Write((short)EsgBlockType.Count_Stamp);
            writer.Write(cycleCountStampBytesTotal);
            writer.Write(countMoverId);
            writer.Write(cycleCount);

            ushort channelDataBytesTotal = (ushort)(pvPairs.Length * sizeof(int));
            writer.Write((short)EsgBlockType.PV_Dacq);
            writer.Write(channelDataBytesTotal);
            for (int dataPt = 0; dataPt < pvPairs.Length; dataPt++)
            {
                writer.Write(pvPairs[dataPt]);
            }
        }
        
        
        /// <summary>
        /// Appends the row of peak-valley data from both Time and the other stuff to a IResults file as well as to a results variable 
        /// </summary>
        private void AppendPeakValleyRow(double[] rowWithTime, uint cycle)
        {
            IResultsZone peakValleyZone = _results[1];
            using (var transaction = Transaction.On(_results))
            {
                var matrix = peakValleyZone.Matrix;
                var pointCount = matrix.PointCount;
                matrix.AddPoint();

                
                matrix.SetValue(VariableConstants.ExperimentTimeSeconds, pointCount, rowWithTime[0], FromExperiment.True);
                
                for (int dataPt = 1; dataPt < rowWithTime.Length - 1; dataPt += 2)// goes up by 2 to account for both the peak and the valley
                {
                    var peak = rowWithTime[dataPt];
                    var valley = rowWithTime[dataPt + 1];
                    var peakVarId = dataPt;
                    var valleyVarId = 1 + dataPt;
                    matrix.SetValue(peakVarId, pointCount, peak, FromExperiment.True);
                    matrix.SetValue(valleyVarId, pointCount, valley, FromExperiment.True);
                }
                var cycleVarId = rowWithTime.Length;
                
                //record the cycle
                matrix.SetValue(cycleVarId, pointCount, (long)cycle, FromExperiment.True);
            }
        }
    }
}
