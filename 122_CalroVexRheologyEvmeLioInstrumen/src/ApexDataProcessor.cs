/*
 * Turns incoming blocks of instrument samples (Ls1Data) into a results document. It builds the
 * results file and its zones, maps channels and movers to variables, chooses a data reducer,
 * writes points into zone matrices, and raises events on the results' data router. Monotonic
 * blocks go through ProcessMonotonicData, which opens a new zone when the step index changes;
 * cyclic blocks go through ProcessCyclicTimeData into the first zone, up to a point limit. Blocks
 * that arrive before a sample time delta can be derived are held in _retainedData and replayed
 * once the reducer exists. For cyclic tests, EnsureCyclicResultsCreated must run before any data
 * call because it creates _results, the graph provider and the event subscriptions. Its reduction
 * handlers later write a downsampled file and a CSV copy of it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Data;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentElectroForce;
using CalroVex.CommonComponents.InstrumentElectroForce.ChannelVariables;
using CalroVex.CommonComponents.InstrumentElectroForce.Geometry;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.Variables;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers.Files;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1Events;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Readers;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.DataReduction;
using CalroVex.Utils;
using CalroVex.Rheology.EvmeLio.InstrumentLS1.Properties;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
	/// <summary>
	/// Holds the per-test state shared by all the processing calls: the results file, the reducer,
	/// the variable maps, the retained blocks, the soak tracking and the cyclic reduction inputs.
	/// One instance serves one test run.
	/// </summary>
	public class ApexDataProcessor
	{
		/// <summary>
		/// Chooses the wording of the data-limit warning built in CreateSizeWarningMessage.
		/// </summary>
		public bool LoadedFromFile { get; private set; }


		/// <summary>
		/// Passed as the second column index in every Ls1GraphDataProviderSettings built here.
		/// </summary>
		private const int GRAPH_Y2_COLUMNINDEX = 0;

		/// <summary>
		/// Set by EnsureCyclicResultsCreated. Most data paths cast and dereference it without a
		/// null check, so it must exist before ProcessMonotonicData or ProcessCyclicTimeData runs.
		/// </summary>
		protected IResultsFileLS1 _results;
		/// <summary>
		/// Assigned directly in EnsureCyclicResultsCreated and replaced by EnsureReducerCreated
		/// through _reducerFactory once a time delta is known.
		/// </summary>
		protected IDataReducer _dataReducer;

		private readonly ApexTestSetup _apexTestSetup;
		protected readonly IVariablesManager _variablesManager;
		protected readonly EsgVariableParser _variableParser;
		protected readonly Action<IResultsFile> _onResultsInitialized;
		protected readonly INotifyable2 _logger;
		/// <summary>
		/// Called once per results creation, so the instrument name, the serial number and the user
		/// come from a single read.
		/// </summary>
		protected readonly Func<(string InstrumentName, string SerialNumber, string LoggedInUser)> _getInstrumentInfo;
		private readonly Action<string> _onFilePathDiscovered;
		private readonly CreateGraphDataProvider _createGraphDataProvider;
		/// <summary>
		/// Receives the setup and the sample time delta. SelectReducerByTestSetup has this
		/// signature.
		/// </summary>
		private readonly Func<ApexTestSetup, double, IDataReducer> _reducerFactory;
		protected readonly IDocViewApp _docViewApp;
		protected readonly Action<IResultsFile> _saveResults;
		private readonly Action<string> _launchCsvFromPath;
		/// <summary>
		/// Null until TryParseVariables fills both lists. MapMatrixVariables reuses them to add the
		/// same variables to every zone after the first.
		/// </summary>
		private List<Guid> _parsedChannelVariableIds;
		private List<Guid> _parsedMoverVariableIds;
		protected ILs1GraphDataProvider _ls1GraphDataProvider;
		/// <summary>
		/// Tracks whether a soak zone is open and which raw soak type opened it, so that a soak
		/// ramp followed by a soak dwell shares one zone.
		/// </summary>
		private bool _inSoak;
		private RawMonotonicStepType _lastSoakType;
		private const string DispChannelName = "Disp";

		/// <summary>
		/// One-way flag. Once it is true, EnsureReducerCreated never calls the factory again.
		/// </summary>
		private bool _reducerCreated;

		private class Strings
		{
			public const string XAxisName = "Time (hh:mm:ss)";
		}

		/// <summary>
		/// Point ceiling used to choose and size reducers, and the default cap on points in the
		/// cyclic zone matrix.
		/// </summary>
		public const int RowCountLimit = 1000000;
		private const int MAX_SKIP_INTERVAL = RowCountLimit;

		/// <summary>
		/// Maps a channel name, plus the key "Time" for experiment time, to its column index in the
		/// first matrix. Later zones reuse it because MapMatrixVariables adds time, then channels,
		/// then movers in the same order.
		/// </summary>
		private readonly Dictionary<string, int> _channelNameToVariableIndex = new Dictionary<string, int>();
		private readonly Dictionary<string, Guid> _moverNameToVariableId = new Dictionary<string, Guid>();
		/// <summary>
		/// Starts at -1 so that the first monotonic block always counts as a step change and opens
		/// a zone.
		/// </summary>
		private int _lastStepIndex = -1;
		/// <summary>
		/// Blocks received before the reducer could be created, kept in arrival order for replay.
		/// </summary>
		protected readonly List<Ls1Data> _retainedData = new List<Ls1Data>();
		/// <summary>
		/// Once the first cyclic matrix holds this many points, AppendDataToResults stops
		/// appending.
		/// </summary>
		private readonly long _cyclicZonePointLimit;
		/// <summary>
		/// _originalFile and _cyclicDataSource are stored only when cyclic results are created. The
		/// reduction handlers depend on both.
		/// </summary>
		private IFileInfoWrapper _originalFile;
		protected CyclicDataSource _cyclicDataSource;
		/// <summary>
		/// Last settings received by OnReductionSettingsChanged. OnApplyReductionSettings does
		/// nothing until this has been set.
		/// </summary>
		private ReductionEventArgs _latestReductionArgs;

		/// <summary>
		/// Nine dependencies are required and throw ArgumentNullException when null.
		/// onFilePathDiscovered and launchCsvFromPath may be null because they are invoked with ?.
		/// syntax.
		/// </summary>
		public ApexDataProcessor(ApexTestSetup apexTestSetup,
			IVariablesManager variablesManager,
			Action<IResultsFile> onResultsInitialized,
			INotifyable2 logger,
			Func<(string InstrumentName, string SerialNumber, string LoggedInUser)> getInstrumentInfo,
			CreateGraphDataProvider createGraphDataProvider,
			Func<ApexTestSetup, double, IDataReducer> reducerFactory,
			IDocViewApp docViewApp,
			Action<IResultsFile> saveResults,
			Action<string> onFilePathDiscovered = null,
			bool loadedFromFile = false,
			long cyclicPointLimit = RowCountLimit,
			Action<string> launchCsvFromPath = null)
		{
			_apexTestSetup = apexTestSetup ?? throw new ArgumentNullException(nameof(apexTestSetup));
			_variablesManager = variablesManager ?? throw new ArgumentNullException(nameof(variablesManager));
			_onResultsInitialized = onResultsInitialized ?? throw new ArgumentNullException(nameof(onResultsInitialized));
			_logger = logger ?? throw new ArgumentNullException(nameof(logger));
			_getInstrumentInfo = getInstrumentInfo ?? throw new ArgumentNullException(nameof(getInstrumentInfo));
			_createGraphDataProvider = createGraphDataProvider ?? throw new ArgumentNullException(nameof(createGraphDataProvider));
			_reducerFactory = reducerFactory ?? throw new ArgumentNullException(nameof(reducerFactory));
			_docViewApp = docViewApp ?? throw new ArgumentNullException(nameof(docViewApp));
			_saveResults = saveResults ?? throw new ArgumentNullException(nameof(saveResults));
			_launchCsvFromPath = launchCsvFromPath;
			_onFilePathDiscovered = onFilePathDiscovered;
			_cyclicZonePointLimit = cyclicPointLimit;

			LoadedFromFile = loadedFromFile;

			_variableParser = new EsgVariableParser();
		}

		/// <summary>
		/// This should be called after data router signals it's done receiving data
		/// </summary>
		public void SignalDataRouterComplete()
		{
			// Note that we skip the cyclic hold zone
			var zone = _results?.LastOrDefault(z => ((IResultsZoneMain)z).RampType != (int)Ls1MonotonicType.CyclicHold);
			// The target zone is the last one whose RampType is not CyclicHold. Reduction is
			// flushed only when both the reducer and such a zone exist, and the router completion
			// calls still run when they do not.
			if (_dataReducer != null && zone != null)
			{
				_dataReducer.FinishReducingData(((IResultsZoneMain)zone).MatrixView);
			}
			((ILs1DataRouterSource)_results)?.DataRouter.CompleteTest();
			((ILs1DataRouterSource)_results)?.DataRouter.RaiseLs1GraphDataLoadCompleted();
		}

		/// <summary>
		/// Until EnsureReducerCreated succeeds, every block is parked and the method returns early,
		/// skipping the file-size update. On the first successful call, parked blocks that have
		/// points are replayed in order before the current block.
		/// </summary>
		public void ProcessMonotonicData(Ls1Data zoneData, long currentDataLength)
		{
			if (!EnsureReducerCreated(_apexTestSetup, zoneData))
			{
				// Blocks are parked even when they have no points. The replay below handles only
				// those with points.
				_retainedData.Add(zoneData);
				return;
			}

			if (_retainedData.Count > 0)
			{
				foreach (var retainedData in _retainedData.Where(HasNewPoints))
				{
					HandleMonotonicData(retainedData);
				}
				// Cleared after replay so that no block is reduced twice.
				_retainedData.Clear();
			}

			HandleMonotonicData(zoneData);
			// Reached only once the reducer exists, so file-size notifications start with the
			// first reduced block.
			UpdateOriginalFileSize(currentDataLength);

		}

		/// <summary>
		/// Runs inside a transaction on the results. A change in StepIndex may open a new zone, and
		/// any points are then reduced into the most recently added zone. DataReceived is raised
		/// after the transaction is disposed.
		/// </summary>
		private void HandleMonotonicData(Ls1Data zoneData)
		{
			using (Transaction.On(_results))
			{
				var index = zoneData.StepIndex;
				if (index != _lastStepIndex)
				{
					var rawType = GetRawTypeFromStepId(zoneData.StepId);
					
					// Structure:
					// Loaded Zone 0
					// Loaded Zone 1 (alternating..)
					// Cyclic Zone 2 (depending on combination of enabled steps) Enabled = 2, Disabled = 0
					// Loaded Zone 3
					// Cyclic Zone 4
					// Loaded Zone 5
					if (rawType is RawMonotonicStepType.SoakRamp or RawMonotonicStepType.SoakDwell)
					{
						// Example: a SoakRamp step opens a zone and records SoakRamp. The next
						// step, a SoakDwell, differs, so the soak state is reset without a new
						// zone, and its points still go to the soak zone. A following Precycle
						// step takes the else branch and opens its own zone.
						var differentSoakType = rawType != _lastSoakType;
						if (!_inSoak)
						{
							_inSoak = true;
							_lastSoakType = rawType;
							CreateMonotonicZone(zoneData, rawType);
							((ILs1DataRouterSource)_results).DataRouter.HandleTestStepChange(index);
						}
						else if (differentSoakType)
						{
							_inSoak = false;
							_lastSoakType = RawMonotonicStepType.Unknown;
						}
					}
					else
					{
						// Any non-soak step ends soak tracking, so a later soak step opens a fresh
						// zone.
						_inSoak = false;
						_lastSoakType = RawMonotonicStepType.Unknown;
						CreateMonotonicZone(zoneData, rawType);
						((ILs1DataRouterSource)_results).DataRouter.HandleTestStepChange(index);
					}

					// Updated on every step change, including soak changes that did not open a
					// zone, so each index is handled once.
					_lastStepIndex = index;
				}
				if (HasNewPoints(zoneData))
				{
					// Points always go to the last zone added, which is the soak zone while a
					// dwell continues it.
					var matrix = ((IResultsZoneMain)((IResultsFileMain)_results).LastZone()).MatrixView;

					_dataReducer.ReduceData(matrix, zoneData, _channelNameToVariableIndex, _moverNameToVariableId);
				}
			}

			((ILs1DataRouterSource)_results).DataRouter.RaiseDataReceived(zoneData);
		}

		/// <summary>
		/// Static form used when no instance state is available. The x-axis label is fixed, the
		/// secondary x-axis name is null, and the y axis comes from the setup's channels.
		/// </summary>
		public static ILs1GraphDataProvider CreateGraphDataProvider(ApexTestSetup testSetup, string name, ILs1EventHub dataRouter, CreateGraphDataProvider createGraphDataProvider)
		{
			var (yAxisName, yColumnIndex) = GetYAxisNameAndColumnIndex(testSetup);

			string xAxisName = null;
			var settings = new Ls1GraphDataProviderSettings(name, Strings.XAxisName, yAxisName, xAxisName, yColumnIndex, GRAPH_Y2_COLUMNINDEX);
			return createGraphDataProvider(dataRouter, settings, true);
		}

		/// <summary>
		/// Instance form that reads _results.Name and _results.DataRouter, so _results must already
		/// exist. The provider is stored for the later RaiseLs1GraphDataProviderChanged calls.
		/// </summary>
		protected void CreateGraphDataProvider(ApexTestSetup testSetup)
		{
			var (yAxisName, yColumnIndex) = GetYAxisNameAndColumnIndex(testSetup);

			string xAxisName = null;
			var settings = new Ls1GraphDataProviderSettings(_results.Name, Strings.XAxisName, yAxisName, xAxisName, yColumnIndex, GRAPH_Y2_COLUMNINDEX);
			_ls1GraphDataProvider = _createGraphDataProvider(_results?.DataRouter, settings, true);
		}

		/// <summary>
		/// Picks the plotted y channel in priority order: the control channel, then a channel named
		/// Disp (trimmed, case-insensitive), then the first channel. Example: a control channel of
		/// 2 with three channels gives index 1. A control channel of 0 gives -1 and falls through.
		/// A null or empty channel list gives (null, -1).
		/// </summary>
		private static (string YAxisName, int YColumnIndex) GetYAxisNameAndColumnIndex(ApexTestSetup testSetup)
		{
			var channels = testSetup?.Channels;
			if (channels == null || channels.Count < 1)
			{
				return (null, -1);
			}

			// Check if a Control channel is defined, otherwise find Disp channel or use first channel
			int controlChannelIndex = GetControlChannel(testSetup) - 1;
			if (controlChannelIndex >= 0 && controlChannelIndex < channels.Count)
			{
				// Control channel index found
				return (channels[controlChannelIndex].Name, controlChannelIndex);
			}

			// Find Disp channel or use first channel as fallback
			var dispChannelIndex = channels.FindIndex(c => string.Equals(c.Name?.Trim(), DispChannelName, StringComparison.InvariantCultureIgnoreCase));
			if (dispChannelIndex >= 0)
			{
				return (channels[dispChannelIndex].Name, dispChannelIndex);
			}

			return (channels[0].Name, 0);
		}

		/// <summary>
		/// Returns the first control channel found: from WaveformData, then from the monotonic test
		/// step, then the Feedback of the first block waveform setting. Returns 0 when none of
		/// these is present.
		/// </summary>
		private static int GetControlChannel(ApexTestSetup testSetup)
		{
			// 0 = greyed out = invalid
			if (testSetup.WaveformData != null)
			{
				return testSetup.WaveformData.ControlChannel;
			}
			if (testSetup.MonotonicTest?.TestStep != null)
			{
				return testSetup.MonotonicTest.TestStep.ControlChannel;
			}
			var firstBlockWithWaveFormSettings = testSetup.BlockWaveformSettings?.FirstOrDefault().BlockSetup;
			return firstBlockWithWaveFormSettings != null ? firstBlockWithWaveFormSettings.Feedback : 0;
		}

		/// <summary>
		/// Unlike the monotonic path, this parks only blocks that have points. Replayed and current
		/// blocks go through AppendDataToResults, and DataReceived is raised for each of them.
		/// </summary>
		public void ProcessCyclicTimeData(Ls1Data zoneData, long currentDataLength)
		{
			if (!EnsureReducerCreated(_apexTestSetup, zoneData))
			{
				if (HasNewPoints(zoneData))
				{
					_retainedData.Add(zoneData);
				}

				return;
			}

			if (_retainedData.Count > 0)
			{
				foreach (var retainedData in _retainedData.Where(HasNewPoints))
				{
					AppendDataToResults(retainedData);
					((ILs1DataRouterSource)_results).DataRouter.RaiseDataReceived(retainedData);
				}
				_retainedData.Clear();
			}

			if (HasNewPoints(zoneData))
			{
				AppendDataToResults(zoneData);
				((ILs1DataRouterSource)_results).DataRouter.RaiseDataReceived(zoneData);

				if (_cyclicDataSource != null)
				{
					// We pick this up from the _cyclicDataSource here because it gets updated with some
					// lag during playback. Matrix.PointCount is always the most up to date. But the
					// data reducer isn't guaranteed to have finished appending data at this moment,
					// so we use cyclicDataSource as a proxy for the true pointCount:
					UpdateTotalCycleCount(_cyclicDataSource.TotalCycleCount);
				}
			}

			// Runs on every call after the reducer exists, even for blocks without points.
			UpdateOriginalFileSize(currentDataLength);
		}

		/// <summary>
		/// Records the raw data length on the results and forwards it to router subscribers. The
		/// router may be null here.
		/// </summary>
		private void UpdateOriginalFileSize(long fileLength)
		{
			_results.UpdateOriginalFileSize(fileLength);

			((ILs1DataRouterSource)_results).DataRouter?.RaiseOriginalFileSizeChanged(fileLength);
		}

		/// <summary>
		/// Same pattern as UpdateOriginalFileSize, for the cycle total.
		/// </summary>
		protected void UpdateTotalCycleCount(long cycleCount)
		{
			_results.UpdateTotalCycleCount(cycleCount);

			((ILs1DataRouterSource)_results).DataRouter?.RaiseTotalCycleCountChanged(cycleCount);
		}

		/// <summary>
		/// Creates the reducer lazily because the factory needs the sample spacing, which may
		/// require two points across blocks. A false return tells callers to park the block.
		/// </summary>
		protected bool EnsureReducerCreated(ApexTestSetup testSetup, Ls1Data zoneData)
		{
			if (_reducerCreated)
			{
				return true;
			}

			if (!CanExtractReductionParameters(_retainedData, zoneData, out double timeDelta))
			{
				return false;
			}

			_reducerCreated = true;
			_dataReducer = _reducerFactory(testSetup, timeDelta);

			return true;
		}

		/// <summary>
		/// Monotonic and block waveform tests get an unreduced handler. Cyclic tests get a step
		/// reducer only when the estimated total points exceed RowCountLimit. Any other test type
		/// throws InvalidOperationException.
		/// </summary>
		public static IDataReducer SelectReducerByTestSetup(ApexTestSetup testSetup, double timeDelta)
		{
			const long rowCountLimit = RowCountLimit;
			IDataReducer CreateMonotonicReducer()
			{
				return new UnreducedDataHandler();
			}

			IDataReducer CreateCyclicReducer(ApexTestSetup setup, double td)
			{
				// Calculate from EstimatedFileSize
				if (setup.EstimatedFileSize != null)
				{
					var bytes = setup.EstimatedFileSize.Value;
					// Each point takes 4 bytes per channel. Example: 40,000,000 bytes with 2
					// channels is 8 bytes per point, giving 5,000,000 points and a skip interval
					// of 5.
					double bytePerPoint = 4 * setup.Channels.Count;
					var estimatedPoints = (long)Math.Round(bytes / bytePerPoint);

					if (estimatedPoints <= rowCountLimit)
					{
						return new UnreducedDataHandler();
					}

					var totalDataToAppend = estimatedPoints;
					// Integer division truncates the interval. For example, 1,500,000 points gives
					// an interval of 1.
					int skipInterval = (int)(totalDataToAppend / rowCountLimit);
					return new StepDataReducer(() => skipInterval);
				}

				// Else, calculate from WaveformData
				else if (setup.WaveformData != null && setup.WaveformData.TryGetWaveformSetup(out var waveformSetup))
				{
					var numberOfCycles = waveformSetup.Cycles;
					// Samples per second (1/td) divided by the frequency. For example, td 0.001 s and
					// 10 Hz gives 100 points per cycle. With 50,000 cycles that is 5,000,000
					// points and a skip interval of 5.
					var pointsPerCycle = 1.0 / td / waveformSetup.Frequency;
					var totalPointsEstimate = (long)(numberOfCycles * pointsPerCycle);
					if (totalPointsEstimate <= rowCountLimit)
					{
						return new UnreducedDataHandler();
					}

					int skipInterval = (int)(totalPointsEstimate / rowCountLimit);
					return new StepDataReducer(() => skipInterval);
				}

				// With neither a size estimate nor a waveform setup there is nothing to size
				// against, so data stays unreduced.
				return new UnreducedDataHandler();
			}


			switch (testSetup.TestType)
			{
				case Ls1TestType.Cyclic:
					return CreateCyclicReducer(testSetup, timeDelta);
				case Ls1TestType.Block_Waveform:
					return new UnreducedDataHandler();
				case Ls1TestType.Monotonic:
					return CreateMonotonicReducer();
				default:
					throw new InvalidOperationException($"Unhandled {nameof(ApexTestSetup)} case: {testSetup.TestType}.");
			}
		}

		/// <summary>
		/// Used when loading from a file, where the actual data section length is known. Cyclic
		/// tests estimate points from that length, and FindSkipInterval picks the interval instead
		/// of plain division.
		/// </summary>
		public static IDataReducer SelectReducerForFileLoad(ApexTestSetup testSetup, long dataSectionLength)
		{
			IDataReducer CreateMonotonicReducer()
			{
				return new UnreducedDataHandler();
			}

			IDataReducer CreateCyclicReducer(ApexTestSetup setup, long dataLength)
			{
				// 4 bytes per channel
				long bytesPerPoint = 4 * setup.Channels.Count;
				// Example: 24,000,000 bytes with 3 channels is 12 bytes per point, giving
				// 2,000,000 points, which is over the limit. FindSkipInterval then returns 2.
				long estimatedPoints = (long)Math.Round(dataLength / (double)bytesPerPoint);
				if (estimatedPoints <= RowCountLimit)
				{
					return new UnreducedDataHandler();
				}

				int target = FindSkipInterval(estimatedPoints);
				return new StepDataReducer(() => target);
			}

			switch (testSetup.TestType)
			{
				case Ls1TestType.Cyclic:
					return CreateCyclicReducer(testSetup, dataSectionLength);
				case Ls1TestType.Block_Waveform:
					return new UnreducedDataHandler();
				case Ls1TestType.Monotonic:
					return CreateMonotonicReducer();
				default:
					throw new InvalidOperationException($"Unhandled {nameof(ApexTestSetup)} case: {testSetup.TestType}.");
			}
		}

		/// <summary>
		/// Returns the smallest interval from 2 upward for which integer-divided points fit within
		/// RowCountLimit. Example: 2,500,000 points gives 1,250,000 at 2, which is too many, and
		/// 833,333 at 3, so the result is 3. Returns RowCountLimit if no smaller interval fits.
		/// </summary>
		private static int FindSkipInterval(long totalPointsEstimate)
		{
			for (var target = 2; target < RowCountLimit; target++)
			{
				if (totalPointsEstimate / target <= RowCountLimit)
				{
					return target;
				}
			}

			return RowCountLimit;
		}

		/// <summary>
		/// The time delta is the spacing of the first two time points in the block. For example,
		/// times 0.000 and 0.002 give 0.002. If the block has only one point, the delta is taken
		/// from the last time in the last retained block with points. Returns false when neither source is
		/// available.
		/// </summary>
		private bool CanExtractReductionParameters(List<Ls1Data> retainedData, Ls1Data zoneData, out double timeDelta)
		{
			// NaN marks "not found" for callers that ignore the return value.
			timeDelta = double.NaN;

			if (zoneData.ExperimentTime.Count >= 2)
			{
				timeDelta = zoneData.ExperimentTime[1] - zoneData.ExperimentTime[0];

				return true;
			}

			var lastRetainedWithPoints = retainedData.LastOrDefault(HasNewPoints);
			// The cross-block delta needs at least one point in the current block and a parked
			// block that has points.
			if (lastRetainedWithPoints != null && zoneData.ExperimentTime.Any())
			{
				timeDelta = zoneData.ExperimentTime.First() - lastRetainedWithPoints.ExperimentTime.Last();

				return true;
			}

			return false;
		}

		/// <summary>
		/// Cyclic results hold one zone, so every block goes to the first matrix. The limit is
		/// checked before appending, so the last block accepted may take the count past
		/// _cyclicZonePointLimit. Blocks after that are dropped.
		/// </summary>
		private void AppendDataToResults(Ls1Data zoneData)
		{
			using (Transaction.On(_results))
			{
				// Assumption: At this point there is only one zone and one matrix - otherwise it would 
				// behave as monotonic results, which implies block waveform, step sequence, or ramp to break.
				// Capture this here since cyclic testing doesn't really care about a "last step/zone".
				var matrix = _results[0].MatrixView;

				int pointCount = matrix.PointCount;
				if (pointCount < _cyclicZonePointLimit)
				{
					_dataReducer.ReduceData(matrix, zoneData, _channelNameToVariableIndex, _moverNameToVariableId);
				}
				else if (_stillAppendingToZone)
				{
					// The flag is never reset, so one instance warns at most once.
					_stillAppendingToZone = false; //Only show the Warn message one time
					string message = CreateSizeWarningMessage(pointCount);
					_logger.NotifyDialog(NotificationLevel.ALARM_WARNING, 39009, message);
				}
			}
		}

		/// <summary>
		/// Joins the count-and-limit sentence with advice that depends on whether the data came
		/// from a file.
		/// </summary>
		private string CreateSizeWarningMessage(int pointCount)
		{
			string shortMessage = $"Data limit reached: point count {pointCount} has met or exceeded limit {_cyclicZonePointLimit}. ";
			string longMessage = LoadedFromFile ? "To fit this full rate data within limits, adjust Data Reduction settings in the APEX instrument options menu and reload the file." : "To fit this full rate data within limits, adjust Data Reduction settings in the APEX instrument options menu, close Trios, and restart it from WinTest.";
			return shortMessage + longMessage;
		}

		private bool _stillAppendingToZone = true;

		/// <summary>
		/// Does its work only on the first call that passes CanCreateResults. Later calls return
		/// true at once, and a failed check returns false without creating anything. The steps run
		/// in this order: build the results and procedure in a transaction, announce the block
		/// control type, subscribe to events, make the graph provider, stamp instrument info,
		/// notify, save, schedule autosave, publish the provider, pass on the test setup, then
		/// store the reduction inputs.
		/// </summary>
		public bool EnsureCyclicResultsCreated(ApexTestSetup testSetup, IFileInfoWrapper originalFile, CyclicDataSource cyclicDataSource)
		{
			if (_results == null)
			{
				if (!CanCreateResults(testSetup))
				{
					return false;
				}

				_results = new ResultsFileLS1(_logger);

				// _reducerCreated is not set here, so EnsureReducerCreated later replaces this
				// reducer with the factory result once a time delta is available.
				_dataReducer = DataReducerFactory.SelectReducerByTestSetup(testSetup);

				string name;
				string instrumentSerialNumber;
				string loggedInUser;

				using (Transaction.On(_results))
				{
					_results.CreateDefaultObjects();

					var testName = SelectTestName(testSetup);
					var directory = originalFile.DirectoryName;
					// The results file sits next to the original data file and is named after the
					// test.
					_results.FullFileName = Path.Combine(directory, testName);
					_results.Name = testName;
					CreateCyclicTest(_results, testSetup);
				}

				// Only block waveform tests with waveform data send the control channel type.
				if (testSetup != null && testSetup.IsBlockWaveform && testSetup.WaveformData != null)
				{
					_results.DataRouter.RaiseBlockWaveformControlChannelTypeChanged(testSetup.WaveformData.ControlChannelType);
				}

				_results.DataRouter.UiRequestDataProvider += OnUiRequestDataProvider;

				if (_ls1GraphDataProvider == null)
				{
					CreateGraphDataProvider(testSetup);
				}

				// Capture in-memory properties in one atomic operation
				(name, instrumentSerialNumber, loggedInUser) = _getInstrumentInfo();

				_results.RunDateTime = testSetup.RunDateTime;
				_results.InstrumentName = name;
				_results.LoggedInUserAtRunStart = loggedInUser;
				_results.InstrumentSerialNumber = instrumentSerialNumber;

				_results.DataRouter.ActiveDocumentChanged += OnActiveDocumentChanged;

				// The caller receives the results after creation, subscriptions and metadata are
				// in place but before the first save.
				_onResultsInitialized(_results);

				// We need the file to exist (Document) before we tell the Graph who to connect to.
				// If we tell the DataRouter first, it can't tell the Graph, cuz RouterHandler doesn't exist yet.
				_saveResults(_results);

				// Schedule AutoSave to enable saving file progress
				_docViewApp.ScheduleAutoSave(60);
				_results.DataRouter.RaiseLs1GraphDataProviderChanged(_ls1GraphDataProvider);


				// It matters that this is late in the init sequence
				_results.DataRouter.HandleTestSetup(testSetup);

				// Reduction handlers are attached only here, and they use _originalFile and
				// _cyclicDataSource. Both must be set before the handlers can fire.
				if (_results?.DataRouter != null)
				{
					_originalFile = originalFile;
					_cyclicDataSource = cyclicDataSource;

					_results.DataRouter.ReductionSettingsChanged += OnReductionSettingsChanged;
					_results.DataRouter.ApplyReductionSettings += OnApplyReductionSettings;
				}
			}

			return true;
		}



		/// <summary>
		/// Saves the settings for a later apply and reports the estimated output size. Linear
		/// sampling takes precedence over log sampling. With neither, only the cycles kept at the
		/// beginning and end are counted.
		/// </summary>
		private void OnReductionSettingsChanged(object sender, ReductionEventArgs e)
		{
			_latestReductionArgs = e;
			long bytesNeeded = e.IsUsingLinearSampling
				? _cyclicDataSource.EstimateReducedSize(e.CyclesRetainedAtBeginning, e.CyclesRetainedAtEnd, e.LinearSamplingNumerator, e.LinearSamplingDenominator)
				: e.IsUsingLogSampling
					? _cyclicDataSource.EstimateReducedSize(e.CyclesRetainedAtBeginning, e.CyclesRetainedAtEnd, e.LogSamplingCyclesRetainedPerDecade)
					: _cyclicDataSource.EstimateReducedSize(e.CyclesRetainedAtBeginning, e.CyclesRetainedAtEnd);

			_results.DataRouter.RaiseReductionFileSizeOutputChanged(bytesNeeded);
		}

		/// <summary>
		/// Any exception from writing or converting is shown as an internal error dialog rather
		/// than passed back to the event raiser.
		/// </summary>
		private void PerformReduction(ReductionEventArgs reductionArgs)
		{
			// APEX can go from Running to Idle (via Paused) without the user doing anything
			// Skipping the write in that instance avoids a common but annoying error popup on test end
			if (_results.Doc.RunningState != RunningState.Running)
			{
				return;
			}

			try
			{
				PerformReductionImpl(reductionArgs);
			}
			catch (Exception e)
			{
				_logger.NotifyDialog(NotificationLevel.INTERNAL_ERROR, 50019, Resources.ErrorMessage_FailedToReduceData, e);
			}
		}

		/// <summary>
		/// Writes a downsampled copy next to the original, named with a DOWNSAMPLED_ prefix, a UTC
		/// timestamp and the original file name. It opens that copy as a results document, converts
		/// it to a CSV with the same stem, and then hands the CSV path to the launch callback.
		/// </summary>
		private void PerformReductionImpl(ReductionEventArgs reductionArgs)
		{
			string directory = _originalFile.DirectoryName;

			string now = $"DOWNSAMPLED_{DateTime.UtcNow:yyyy-MM-dd-HH-mm-ss}";
			string newStem = now + _originalFile.Name;

			// Step 1: Write the downsampled date and open it 
			var fullName = Path.Combine(directory, newStem);
			var fileInfo = new FileInfoWrapper(new FileInfo(fullName));

			// FileMode.Create overwrites any file of the same name. The stream is closed before
			// the file is loaded and reopened, so the written data is complete on disk.
			using (var stream = fileInfo.Open(FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
			{
				if (reductionArgs.IsUsingLinearSampling)
				{
					_cyclicDataSource.ReduceCyclicData(stream, reductionArgs.CyclesRetainedAtBeginning, reductionArgs.CyclesRetainedAtEnd, reductionArgs.LinearSamplingNumerator, reductionArgs.LinearSamplingDenominator);
				}
				else if (reductionArgs.IsUsingLogSampling)
				{
					_cyclicDataSource.ReduceCyclicData(stream, reductionArgs.CyclesRetainedAtBeginning, reductionArgs.CyclesRetainedAtEnd, reductionArgs.LogSamplingCyclesRetainedPerDecade);
				}
				else
				{
					// The overload is chosen with the same linear, then log, then plain precedence
					// as the size estimate.
					_cyclicDataSource.ReduceCyclicData(stream, reductionArgs.CyclesRetainedAtBeginning, reductionArgs.CyclesRetainedAtEnd);
				}
			}

			_docViewApp?.LoadFiles(DocumentType.Results, new[] { fileInfo.FullName });

			// Step 2: Translate to CSV
			string csvPath = Path.ChangeExtension(fileInfo.FullName, ".csv");
			using (var stream = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (var fileStream = new FileStream(csvPath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
				{
					using (var streamWriter = new StreamWriter(fileStream))
					{
						var reader = new Ls1StreamReader();
						// Blocks are read from offset 0 of the reopened downsampled file.
						var blocksFromCsf = reader.ReadBlocks(stream, 0);
						var serializer = new Ls1DataDeserializer();

						var data = serializer.ReadData(blocksFromCsf).Where(dd => dd.ExperimentTime.Any()); // Skip records without time points
						bool writtenHeader = false;
						foreach (var dataElem in data)
						{
							if (!writtenHeader)
							{
								// The header is "Time(s)", then one "Name(Unit)" per channel, then
								// the first mover's name only. Example:
								// "Time(s),Load(N),Disp(mm),Counter".
								var channelNames = dataElem.Channels.Select(c => $"{c.Name}({c.Unit})").Append(dataElem.Movers[0]).Prepend("Time(s)").ToArray();
								string header = String.Join(",", channelNames);
								streamWriter.WriteLine(header);
								writtenHeader = true;
							}

							var experimentTimes = dataElem.ExperimentTime;
							var data2D = dataElem.Data;
							// Only the first mover's cycle counts are written, matching the single
							// mover column in the header.
							var cyclesList = dataElem.CycleCounts[0];

							for (var i = 0; i < dataElem.ExperimentTime.Count; i++)
							{
								string dataVals = String.Join(",", data2D.Select(cc => cc[i])); // Select element of all channels at row i of all different cycles
								// Each row is the time, one value per channel, then the cycle
								// count, in header order.
								string row = $"{experimentTimes[i]}," + dataVals + $",{cyclesList[i]}";
								streamWriter.WriteLine(row);
							}
						}
					}
				}
			}

			// Step 3: Open the CSV
			_launchCsvFromPath?.Invoke(csvPath);
		}


		/// <summary>
		/// Applies the last settings from OnReductionSettingsChanged, and only while the document
		/// is running. PerformReduction checks the running state again before writing.
		/// </summary>
		private void OnApplyReductionSettings(object sender, EventArgs notUsed)
		{
			if (_results.Doc.RunningState == RunningState.Running && _latestReductionArgs != null)
			{
				PerformReduction(_latestReductionArgs);
			}


		}

		/// <summary>
		/// All three conditions must hold. Channels must be non-null, variable parsing must
		/// succeed, and the test must be cyclic or have a specimen. Because &amp;&amp;
		/// short-circuits, parsing runs only when channels exist. Parsing fills the variable caches
		/// and may create and save new global mover variables.
		/// </summary>
		protected bool CanCreateResults(ApexTestSetup testSetup)
		{
			return testSetup.Channels != null          // HACK: Required because the chart was configured in the past to expect a variable number of series and not complain.
				   && TryParseVariables(testSetup.Channels, testSetup.Movers, _variablesManager, _variableParser)
				   && (testSetup.TestType == Ls1TestType.Cyclic || testSetup.Specimen is object);
		}

		/// <summary>
		/// Adds a monotonic zone together with a matching procedure step. Both carry the same
		/// RampType, and the zone is named after the monotonic type, for example "Soak". The step
		/// gets its scalars from the block's MonotonicTest, and the matrix gets time, channel,
		/// mover and calculated variables.
		/// </summary>
		private IResultsZone CreateMonotonicZone(Ls1Data zoneData, RawMonotonicStepType rawType)
		{
			var zone = (ResultsZone)_results.AddZone(ProcedureType.Monotonic, false, false, false, false);
			var procedure = _results.Procedure;
			procedure.AddStep(new Procedure());
			var step = _results.Procedure.GetStep(procedure.StepCount - 1);
			Ls1MonotonicType type = GetRampTypeFromStepId(rawType);
			zone.Name = $"{type}";
			zone.RampType = (int)type;
			CopyMonotonicProcedureData(step, zoneData.MonotonicTest, type);
			step.RampType = zone.RampType;
			MapMatrixVariables(zone.Matrix, zoneData.Channels, zoneData.Movers);
			zone.Matrix.AddAvailableCalculatedVariables();
			return zone;
		}

		/// <summary>
		/// Only a request carrying this document's id gets the provider republished. Other
		/// documents' requests are ignored.
		/// </summary>
		protected void OnUiRequestDataProvider(object sender, Guid e)
		{
			if (_results?.Doc.Id == e)
			{
				_results?.DataRouter.RaiseLs1GraphDataProviderChanged(_ls1GraphDataProvider);
			}
		}

		/// <summary>
		/// Republishes the provider and this document's name and id whatever the event arguments
		/// are.
		/// </summary>
		protected void OnActiveDocumentChanged(object sender, (string, Guid) e)
		{
			_results.DataRouter.RaiseLs1GraphDataProviderChanged(_ls1GraphDataProvider);
			_results.DataRouter.RaiseActiveDocumentChanged((_results?.Name, (Guid)_results?.Id));
		}

		/// <summary>
		/// Builds the single cyclic step and the single zone named "Results" with RampType 1.
		/// AppendDataToResults relies on that zone being index 0. The waveform is set on the
		/// results before the procedure is attached.
		/// </summary>
		private void CreateCyclicTest(IResultsFileLS1 results, ApexTestSetup testSetup)
		{
			var procedure = new Procedure
			{
				InstrumentType = InstrumentType.Ls1Tester,
				ProcedureType = ProcedureType.Cyclic
			};

			results.SetCyclicWaveform(testSetup);
			procedure.AddStep(new Procedure());
			results.SetProcedure(procedure);

			var step = procedure.GetStep(procedure.StepCount - 1);
			var zone = (ResultsZone)results.AddZone(ProcedureType.Cyclic, false, false, false, false);
			zone.Name = "Results";
			zone.RampType = 1;

			CopyCyclicProcedureData(step, testSetup);

			step.RampType = zone.RampType;

			MapMatrixVariables(zone.Matrix, testSetup.Channels, testSetup.Movers);
			zone.Matrix.AddAvailableCalculatedVariables();
		}

		/// <summary>
		/// The step-type scalar is always written. When the matching step definition is null, the
		/// switch breaks and only that type scalar remains. Types that have no case return after
		/// writing it.
		/// </summary>
		private void CopyMonotonicProcedureData(IProcedure step, MonotonicTest monotonicTest, Ls1MonotonicType rampType)
		{
			step.ProcedureType = ProcedureType.Monotonic;
			step.RampType = (int)rampType;

			ScalarBucket scalars = step.ScalarPool.MainBucket;

			scalars[ElectroForceScalarIds.MonotonicStepType].SetValue(step.RampType);

			switch (rampType)
			{
				default:
					return;
				case Ls1MonotonicType.Preload:
					var preloadDef = monotonicTest.PreloadStep;
					if (preloadDef == null)
					{ break; }

					CopyPreloadStep(scalars, preloadDef);
					return;
				case Ls1MonotonicType.Soak:
					var soakDef = monotonicTest.SoakStep;
					if (soakDef == null)
					{ break; }

					CopySoakStep(scalars, soakDef);
					return;
				case Ls1MonotonicType.Precycle:
					var precycleDef = monotonicTest.PrecycleStep;
					if (precycleDef == null)
					{ break; }

					CopyPrecycleStep(scalars, precycleDef);
					return;
				case Ls1MonotonicType.Ramp:
					MonotonicTestStep rampStep = monotonicTest.TestStep;
					CopyRampStep(scalars, rampStep);
					break;
			}
		}

		/// <summary>
		/// Requires WaveformData, which is dereferenced without a check. Common waveform fields are
		/// copied first, then the first setup kind that matches, checked in the order waveform,
		/// ramp, analog input, then block.
		/// </summary>
		private void CopyCyclicProcedureData(IProcedure step, ApexTestSetup testSetup)
		{
			step.ProcedureType = ProcedureType.Cyclic;
			step.RampType = 1;

			ScalarBucket scalars = step.ScalarPool.MainBucket;

			WaveformData waveFormData = testSetup.WaveformData;
			CopyWaveformData(scalars, waveFormData);
			// The helper reads the scalar bucket, so it must run after CopyWaveformData has
			// written the control channel.
			var isDisplacementControlled = LS1ProcedureParameterHelper.CheckIfStepControlsDisplacement(scalars);

			if (waveFormData.TryGetWaveformSetup(out WaveformSetup waveformSetup))
			{
				CopyWaveformSetup(scalars, waveformSetup, isDisplacementControlled);
				return;
			}

			if (waveFormData.TryGetRampSetup(out RampSetup rampSetup))
			{
				CopyRampSetup(scalars, rampSetup, isDisplacementControlled);
				return;
			}

			if (waveFormData.TryGetADSetup(out ADSetup adSetup))
			{
				CopyAdSetup(scalars, adSetup);
				return;
			}

			if (waveFormData.TryGetBlockSetup(out BlockSetup blockSetup))
			{
				CopyBlockSetup(scalars, blockSetup);
			}
		}



		/// <summary>
		/// The rate is stored under the generic rate id and under the id that GetRateId picks,
		/// where control channel 1 counts as displacement-controlled.
		/// </summary>
		private static void CopyRampStep(ScalarBucket scalars, MonotonicTestStep rampStep)
		{
			scalars[ElectroForceScalarIds.ControlChannel].SetValue(rampStep.ControlChannel);
			scalars[ElectroForceScalarIds.ApexRate].SetValue(rampStep.Rate);

			var rateId = LS1ProcedureParameterHelper.GetRateId(rampStep.ControlChannel == 1);
			scalars[rateId].SetValue(rampStep.Rate);
		}

		/// <summary>
		/// Levels are stored under the generic ids and under the ids picked for displacement or
		/// non-displacement control, with control channel 1 counting as displacement.
		/// </summary>
		private static void CopyPrecycleStep(ScalarBucket scalars, MonotonicPrecycleStep precycleDef)
		{
			scalars[ElectroForceScalarIds.MonotonicStepEnabled].SetValue(precycleDef.Enabled);
			scalars[ElectroForceScalarIds.ControlChannel].SetValue(precycleDef.ControlChannel);
			scalars[ElectroForceScalarIds.ApexLevel1].SetValue(precycleDef.Level1);
			scalars[ElectroForceScalarIds.ApexLevel2].SetValue(precycleDef.Level2);
			scalars[ElectroForceScalarIds.ApexFrequency].SetValue(precycleDef.Frequency);
			scalars[ElectroForceScalarIds.ApexCycles].SetValue(precycleDef.Cycles);

			var isDisplacementControlled = precycleDef.ControlChannel == 1;
			var level1Id = LS1ProcedureParameterHelper.GetLevel1Id(isDisplacementControlled);
			var level2Id = LS1ProcedureParameterHelper.GetLevel2Id(isDisplacementControlled);

			scalars[level1Id].SetValue(precycleDef.Level1);
			scalars[level2Id].SetValue(precycleDef.Level2);
		}

		private static void CopySoakStep(ScalarBucket scalars, MonotonicTemperatureSoakStep soakDef)
		{
			scalars[ElectroForceScalarIds.MonotonicStepEnabled].SetValue(soakDef.Enabled);
			scalars[ElectroForceScalarIds.MonotonicTemperatureSoakSetPoint].SetValue(soakDef.SetPoint);
			scalars[ElectroForceScalarIds.MonotonicTemperatureSoakDwell].SetValue(soakDef.Dwell);
		}

		/// <summary>
		/// As with precycle, the preload value and the rate are also stored under control-specific
		/// ids chosen by whether the control channel is 1.
		/// </summary>
		private static void CopyPreloadStep(ScalarBucket scalars, MonotonicPreloadStep preloadDef)
		{
			scalars[ElectroForceScalarIds.MonotonicStepEnabled].SetValue(preloadDef.Enabled);
			scalars[ElectroForceScalarIds.ControlChannel].SetValue(preloadDef.ControlChannel);
			scalars[ElectroForceScalarIds.MonotonicPreloadValue].SetValue(preloadDef.Value);
			scalars[ElectroForceScalarIds.ApexRate].SetValue(preloadDef.Rate);

			var isDisplacementControlled = preloadDef.ControlChannel == 1;

			var monotonicPreloadId = LS1ProcedureParameterHelper.GetMonotonicPreloadId(isDisplacementControlled);
			scalars[monotonicPreloadId].SetValue(preloadDef.Value);

			var rateId = LS1ProcedureParameterHelper.GetRateId(isDisplacementControlled);
			scalars[rateId].SetValue(preloadDef.Rate);
		}

		/// <summary>
		/// Writes the three common block fields, then only the first sub-setup kind that matches,
		/// checked in the order shown.
		/// </summary>
		private static void CopyBlockSetup(ScalarBucket scalars, BlockSetup blockSetup)
		{
			scalars[ElectroForceScalarIds.BlockWaveType].SetValue((int)blockSetup.BlockWaveType);
			scalars[ElectroForceScalarIds.BlockWaveFeedback].SetValue(blockSetup.Feedback);
			scalars[ElectroForceScalarIds.BlockWaveStep].SetValue(blockSetup.Step);

			if (blockSetup.TryGetBlockWaveformSetup(out BlockWaveformSetup blockWaveformSetup))
			{
				CopyBlockWaveformSetup(scalars, blockWaveformSetup);
				return;
			}

			if (blockSetup.TryGetRampSetup(out RampSetup blockRampSetup))
			{
				CopyBlockRampSetup(scalars, blockRampSetup);
				return;
			}

			if (blockSetup.TryGetDwellSetup(out DwellSetup blockDwellSetup))
			{
				CopyDwellSetup(scalars, blockDwellSetup);
				return;
			}

			if (blockSetup.TryGetHaversineSetup(out HaversineSetup haversineSetup))
			{
				CopyHaversineSetup(scalars, haversineSetup);
				return;
			}

			if (blockSetup.TryGetRampToLevelSetup(out RampToLevelSetup rampToLevelSetup))
			{
				CopyRampToLevelSetup(scalars, rampToLevelSetup);
				return;
			}

			if (blockSetup.TryGetCycleIndirectSetup(out CycleIndirectSetup cycleIndirectSetup))
			{
				CopyCycleIndirectSetup(scalars, cycleIndirectSetup);
				return;
			}

			if (blockSetup.TryGetRepeatSetup(out RepeatSetup repeatSetup))
			{
				CopyRepeatSetup(scalars, repeatSetup);
				return;
			}

			if (blockSetup.TryGetSyncSetup(out SyncSetup syncSetup))
			{
				CopySyncSetup(scalars, syncSetup);
				return;
			}

			if (blockSetup.TryGetDOutSetup(out DOutSetup dOutSetup))
			{
				CopyDOutSetup(scalars, dOutSetup);
			}
		}

		private static void CopyDOutSetup(ScalarBucket scalars, DOutSetup dOutSetup)
		{
			scalars[ElectroForceScalarIds.DOutLine].SetValue(dOutSetup.Line);
			scalars[ElectroForceScalarIds.DOutState].SetValue(dOutSetup.State);
		}

		private static void CopySyncSetup(ScalarBucket scalars, SyncSetup syncSetup)
		{
			scalars[ElectroForceScalarIds.BlockMovers].SetValue(syncSetup.BlockMovers);
		}

		private static void CopyRepeatSetup(ScalarBucket scalars, RepeatSetup repeatSetup)
		{
			scalars[ElectroForceScalarIds.Repeats].SetValue(repeatSetup.Repeats);
			scalars[ElectroForceScalarIds.BlockTo].SetValue(repeatSetup.BlockTo);
		}

		private static void CopyCycleIndirectSetup(ScalarBucket scalars, CycleIndirectSetup cycleIndirectSetup)
		{
			scalars[ElectroForceScalarIds.DirectLevel1].SetValue(cycleIndirectSetup.DirectLevel1);
			scalars[ElectroForceScalarIds.DirectLevel2].SetValue(cycleIndirectSetup.DirectLevel2);
			scalars[ElectroForceScalarIds.IndirectLevel1].SetValue(cycleIndirectSetup.IndirectLevel1);
			scalars[ElectroForceScalarIds.IndirectLevel2].SetValue(cycleIndirectSetup.IndirectLevel2);
			scalars[ElectroForceScalarIds.ApexFrequency].SetValue(cycleIndirectSetup.Frequency);
			scalars[ElectroForceScalarIds.ApexCycles].SetValue(cycleIndirectSetup.Cycles);
			scalars[ElectroForceScalarIds.BlockSetupChannel].SetValue(cycleIndirectSetup.BlockChannel);
		}

		private static void CopyRampToLevelSetup(ScalarBucket scalars, RampToLevelSetup rampToLevelSetup)
		{
			scalars[ElectroForceScalarIds.ApexLevel].SetValue(rampToLevelSetup.Level);
			scalars[ElectroForceScalarIds.ApexRate].SetValue(rampToLevelSetup.Rate);
			scalars[ElectroForceScalarIds.BlockSetupChannel].SetValue(rampToLevelSetup.BlockChannel);
		}

		private static void CopyHaversineSetup(ScalarBucket scalars, HaversineSetup haversineSetup)
		{
			scalars[ElectroForceScalarIds.ApexLevel].SetValue(haversineSetup.Level);
			scalars[ElectroForceScalarIds.ApexFrequency].SetValue(haversineSetup.Frequency);
		}

		private static void CopyDwellSetup(ScalarBucket scalars, DwellSetup blockDwellSetup)
		{
			scalars[ElectroForceScalarIds.DwellSetupDwellTime].SetValue(blockDwellSetup.DwellTime);
		}

		private static void CopyBlockRampSetup(ScalarBucket scalars, RampSetup blockRampSetup)
		{
			scalars[ElectroForceScalarIds.ApexRate].SetValue(blockRampSetup.Rate);
			scalars[ElectroForceScalarIds.ApexLevel].SetValue(blockRampSetup.Level);
		}

		private static void CopyBlockWaveformSetup(ScalarBucket scalars, BlockWaveformSetup blockWaveformSetup)
		{
			scalars[ElectroForceScalarIds.ApexLevel1].SetValue(blockWaveformSetup.Level1);
			scalars[ElectroForceScalarIds.ApexLevel2].SetValue(blockWaveformSetup.Level2);
			scalars[ElectroForceScalarIds.ApexCycles].SetValue(blockWaveformSetup.Cycles);
			scalars[ElectroForceScalarIds.ApexFrequency].SetValue(blockWaveformSetup.Frequency);
		}

		private static void CopyAdSetup(ScalarBucket scalars, ADSetup adSetup)
		{
			scalars[ElectroForceScalarIds.AdMoverInputChannel].SetValue(adSetup.AdMoverInputChannel);
		}

		private static void CopyRampSetup(ScalarBucket scalars, RampSetup rampSetup, bool isDisplacementControlled)
		{
			scalars[ElectroForceScalarIds.ApexRate].SetValue(rampSetup.Rate);
			scalars[ElectroForceScalarIds.ApexLevel].SetValue(rampSetup.Level);

			var rateId = LS1ProcedureParameterHelper.GetRateId(isDisplacementControlled);
			scalars[rateId].SetValue(rampSetup.Rate);
		}

		private static void CopyWaveformSetup(ScalarBucket scalars, WaveformSetup waveformSetup, bool isDisplacementControlled)
		{
			scalars[ElectroForceScalarIds.ApexLevel1].SetValue(waveformSetup.Level1);
			scalars[ElectroForceScalarIds.ApexLevel2].SetValue(waveformSetup.Level2);
			scalars[ElectroForceScalarIds.ApexFrequency].SetValue(waveformSetup.Frequency);
			scalars[ElectroForceScalarIds.ApexCycles].SetValue(waveformSetup.Cycles);
			scalars[ElectroForceScalarIds.WaveformSetupStartFrequency].SetValue(waveformSetup.StartFrequency);
			scalars[ElectroForceScalarIds.WaveformSetupEndFrequency].SetValue(waveformSetup.DoneFrequency);
			scalars[ElectroForceScalarIds.WaveformSetupDoneLevel].SetValue(waveformSetup.DoneLevel);

			var level1Id = LS1ProcedureParameterHelper.GetLevel1Id(isDisplacementControlled);
			var level2Id = LS1ProcedureParameterHelper.GetLevel2Id(isDisplacementControlled);

			scalars[level1Id].SetValue(waveformSetup.Level1);
			scalars[level2Id].SetValue(waveformSetup.Level2);
		}

		private static void CopyWaveformData(ScalarBucket scalars, WaveformData waveFormData)
		{
			scalars[ElectroForceScalarIds.WaveformDataWaveType].SetValue((int)waveFormData.WaveType);
			scalars[ElectroForceScalarIds.WaveformDataDisplayPrecision].SetValue(waveFormData.DisplayPrecision);
			scalars[ElectroForceScalarIds.WaveformDataDisplayDigits].SetValue(waveFormData.DisplayDigits);
			scalars[ElectroForceScalarIds.WaveformDataMoverId].SetValue(waveFormData.MoverId);
			scalars[ElectroForceScalarIds.ControlChannel].SetValue(waveFormData.ControlChannel);
			scalars[ElectroForceScalarIds.WaveformDataOrientation].SetValue(waveFormData.Orientation);
		}

		/// <summary>
		/// Prefers the data file name without its extension, for example "runs/spec1.dat" gives
		/// "spec1", and reports the path through the optional callback. An empty path, or an
		/// ArgumentException from path parsing, falls back to the test type plus a UTC
		/// yyyy-MM-dd_HHmmss stamp.
		/// </summary>
		protected string SelectTestName(ApexTestSetup testSetup)
		{
			string filePath = testSetup.FilePath;
			if (!string.IsNullOrWhiteSpace(filePath))
			{
				try
				{
					string extractedTestName = Path.GetFileNameWithoutExtension(filePath);

					_onFilePathDiscovered?.Invoke(filePath);
					return extractedTestName;
				}
				catch (ArgumentException e)
				{
					string message = $"Failed to extract test name from given file path: {filePath}.";
					_logger.NotifyNoDialog(NotificationLevel.INTERNAL_ERROR, 50014, message, e);
				}
			}

			var now = DateTime.UtcNow;
			return $"{testSetup.TestType}-{now:yyyy-MM-dd_HHmmss}";
		}

		/// <summary>
		/// The step id counts enabled steps. Example: with preload disabled and soak and precycle
		/// enabled, id 0 gives Soak, id 1 gives Precycle, and ids 2 and 3 give Ramp. Ids outside 0
		/// to 3 give Invalid.
		/// </summary>
		public static Ls1MonotonicType GetTypeFromStepId(int stepId, MonotonicTest test)
		{
			// 0 = first step, 1 = second, 2 = third, 3 = fourth (only possible to reach this, if all before have been skipped)

			if (stepId < 0 || stepId > 3) return Ls1MonotonicType.Invalid;

			if (stepId == 0) return FindFirstStepType(test);
			if (stepId == 1) return FindNextStep(test, FindFirstStepType(test));

			if (stepId == 2)
			{
				var firstStep = FindFirstStepType(test);
				var secondStep = FindNextStep(test, firstStep);
				return FindNextStep(test, secondStep);
			}

			return Ls1MonotonicType.Ramp;
		}

		/// <summary>
		/// Both raw soak kinds collapse into one Soak type. Unknown and any other raw value give
		/// Invalid.
		/// </summary>
		public static Ls1MonotonicType GetRampTypeFromStepId(RawMonotonicStepType rawType)
		{
			return rawType switch
			{
				RawMonotonicStepType.Preload => Ls1MonotonicType.Preload,
				RawMonotonicStepType.SoakRamp or
					RawMonotonicStepType.SoakDwell => Ls1MonotonicType.Soak,
				RawMonotonicStepType.Precycle => Ls1MonotonicType.Precycle,
				RawMonotonicStepType.Ramp => Ls1MonotonicType.Ramp,
				_ => Ls1MonotonicType.Invalid
			};
		}

		/// <summary>
		/// Casts the id directly. Any value outside the enum's Preload to Ramp range becomes
		/// Unknown.
		/// </summary>
		public static RawMonotonicStepType GetRawTypeFromStepId(int stepId)
		{
			var rawType = (RawMonotonicStepType)stepId;
			if (rawType < RawMonotonicStepType.Preload ||
				rawType > RawMonotonicStepType.Ramp)
			{
				return RawMonotonicStepType.Unknown;
			}

			return rawType;
		}

		/// <summary>
		/// Checks steps in the fixed order Preload, Soak, Precycle. Ramp is the fallback.
		/// </summary>
		private static Ls1MonotonicType FindFirstStepType(MonotonicTest test)
		{
			if (test.PreloadStep.IsEnabled())
				return Ls1MonotonicType.Preload;
			if (test.SoakStep.IsEnabled())
				return Ls1MonotonicType.Soak;
			if (test.PrecycleStep.IsEnabled())
				return Ls1MonotonicType.Precycle;
			return Ls1MonotonicType.Ramp;
		}

		/// <summary>
		/// Returns the next enabled step in that same order. Ramp, or any type without a case, has
		/// no successor and gives Invalid.
		/// </summary>
		private static Ls1MonotonicType FindNextStep(MonotonicTest test, Ls1MonotonicType previousStepType)
		{
			switch (previousStepType)
			{
				case Ls1MonotonicType.Preload:
					if (test.SoakStep.IsEnabled())
						return Ls1MonotonicType.Soak;
					else if (test.PrecycleStep.IsEnabled())
						return Ls1MonotonicType.Precycle;
					else return Ls1MonotonicType.Ramp;
				case Ls1MonotonicType.Soak:
					if (test.PrecycleStep.IsEnabled())
						return Ls1MonotonicType.Precycle;
					else return Ls1MonotonicType.Ramp;
				case Ls1MonotonicType.Precycle:
					return Ls1MonotonicType.Ramp;
				default:
					return Ls1MonotonicType.Invalid;
			}

		}

		/// <summary>
		/// Each supported specimen type gets its own geometry constructor. An unrecognised type
		/// throws InvalidOperationException naming that type.
		/// </summary>
		protected static ElectroForceClampGeometry CreateGeometry(Specimen specimen)
		{
			switch (specimen)
			{
				case RectangularSpecimen rectangularSpecimen:
					return new ElectroForceClampGeometry(rectangularSpecimen);

				case CylindricalSpecimen cylindricalSpecimen:
					return new ElectroForceClampGeometry(cylindricalSpecimen);

				case FourPointBendingSpecimen fourPointBendingSpecimen:
					return new ElectroForceClampGeometry(fourPointBendingSpecimen);

				case ThreePointBendingSpecimen threePointBendingSpecimen:
					return new ElectroForceClampGeometry(threePointBendingSpecimen);

				case ShearSandwichSpecimen shearSandwichSpecimen:
					return new ElectroForceClampGeometry(shearSandwichSpecimen);

				case SpecialGeometrySpecimen specialGeometrySpecimen:
					return new ElectroForceClampGeometry(specialGeometrySpecimen);

				case ClampedBendingDualSpecimen clampedBendingDualSpecimen:
					return new ElectroForceClampGeometry(clampedBendingDualSpecimen);

				case Specimen.NoneSpecimen noneSpecimen:
					return new ElectroForceClampGeometry(noneSpecimen);

				default:
					throw new InvalidOperationException($"Cannot handle geometry of type {specimen.GetType().FullName}.");
			}
		}

		/// <summary>
		/// On the first call, when both maps are empty, the maps are built from this matrix. Later
		/// calls add time, then the cached channel ids, then the cached mover ids, so they depend
		/// on TryParseVariables having filled those caches.
		/// </summary>
		[SuppressMessage("ReSharper", "CommentTypo")]
		private void MapMatrixVariables(ResultsMatrix matrix, List<DataChannel> channels, List<string> movers)
		{
			// We have the variables cached
			if (_channelNameToVariableIndex.Count == 0 && _moverNameToVariableId.Count == 0)
			{
				CreateChannelVariableMap(matrix, channels, _channelNameToVariableIndex, _variableParser, _variablesManager);
				CreateMoverVariableMap(matrix, movers, _moverNameToVariableId, _variablesManager, _variableParser);
				return;
			}

			// Otherwise just use the data we already found
			Variable eTime = _variablesManager.FindVariable(VariableConstants.ExperimentTimeSeconds);
			matrix.AddVariable(eTime.Id, ValueStorageType.DoubleVector);

			foreach (var channelId in _parsedChannelVariableIds)
			{
				matrix.AddVariable(channelId);
			}

			foreach (var moverId in _parsedMoverVariableIds)
			{
				matrix.AddVariable(moverId);
			}
		}
		/// <summary>
		/// Runs once and then returns true for as long as both caches exist. It fails on empty
		/// channel or mover lists. Unmatched movers become new global variables that are saved.
		/// Success needs one id per channel and per mover, so two movers that match the same id
		/// give a shorter list and a false result.
		/// </summary>
		private bool TryParseVariables(List<DataChannel> channels, List<string> movers, IVariablesManager variablesManager, IEsgVariableParser variableParser)
		{
			// Already parsed
			if (_parsedChannelVariableIds != null && _parsedMoverVariableIds != null)
			{
				return true;
			}

			if (channels.Count == 0 || movers.Count == 0)
			{
				return false;
			}

			_parsedChannelVariableIds = new List<Guid>(channels.Count);
			foreach (var channel in channels)
			{
				var id = GetVariableIdFromNameAndUnitText(channel.Name, channel.Unit, variablesManager, variableParser);
				_parsedChannelVariableIds.Add(id);
			}

			_parsedMoverVariableIds = new List<Guid>(movers.Count);

			var newCountsVariables = new List<string>();
			foreach (var mover in movers)
			{
				CacheMoverVariable(variablesManager, variableParser, newCountsVariables, mover, _parsedMoverVariableIds);
			}

			if (newCountsVariables.Count > 0)
			{
				var newTypes = CreateNewMoverTypes(newCountsVariables);
				foreach (var newType in newTypes)
				{
					variablesManager.AddVariable(newType);
					_parsedMoverVariableIds.Add(newType.Id);
				}

				// A save failure is logged without a dialog. The new variables are still used in
				// this session.
				variablesManager.SaveGlobalUserVariables(out Exception saveError);
				if (saveError != null)
				{
					_logger.NotifyNoDialog(NotificationLevel.Warning, Ls1NotificationCodes.ErrorFailedToProcessData, $"New mover variables could not be saved to the global user variables: {saveError.Message}");
				}
			}

			return _parsedChannelVariableIds.Count == channels.Count
				   && _parsedMoverVariableIds.Count == movers.Count;
		}

		/// <summary>
		/// Checks the parser match first, then an exact name match, without adding duplicate ids.
		/// Names that match neither are collected for later creation.
		/// </summary>
		protected void CacheMoverVariable(IVariablesManager variablesManager, IEsgVariableParser variableParser, List<string> newCountsVariables, string mover, List<Guid> moverIdsTarget)
		{
			if (variableParser.TryMatchMover(mover, out var id))
			{
				if (!moverIdsTarget.Contains(id))
				{
					moverIdsTarget.Add(id);
				}

				return;
			}

			var variables1 = variablesManager.FindVariableExactMatchingName(mover, false);
			if (variables1.Count > 0)
			{
				var variable = variables1.First();
				if (!moverIdsTarget.Contains(variable.Id))
				{
					moverIdsTarget.Add(variable.Id);
				}
			}
			else
			{
				newCountsVariables.Add(mover);
			}
		}

		/// <summary>
		/// Time goes in first under the key "Time", then each channel in list order. Dictionary.Add
		/// throws ArgumentException if two channels share a name or one is named "Time".
		/// </summary>
		protected static void CreateChannelVariableMap(ResultsMatrix matrix, List<DataChannel> channels,
			Dictionary<string, int> channelNameToVariableIndex, IEsgVariableParser variableParser, IVariablesManager variablesManager)
		{
			Variable eTime = variablesManager.FindVariable(VariableConstants.ExperimentTimeSeconds);
			var tIndex = matrix.AddVariable(eTime.Id, ValueStorageType.DoubleVector);
			channelNameToVariableIndex.Add("Time", tIndex);

			for (int i = 0; i < channels.Count; i++)
			{
				var channel = channels[i];

				string key = channel.Name;
				Guid variableId = GetVariableIdFromNameAndUnitText(channel.Name, channel.Unit, variablesManager, variableParser);
				var matrixIndex = matrix.AddVariable(variableId);
				channelNameToVariableIndex.Add(key, matrixIndex);
			}
		}

		/// <summary>
		/// Each mover is resolved as in CacheMoverVariable, but also recorded by name and added to
		/// the matrix only if it is not already there. New variables are keyed by their Name, which
		/// equals the mover string.
		/// </summary>
		protected void CreateMoverVariableMap(ResultsMatrix matrix, List<string> movers,
			Dictionary<string, Guid> moverNameToVariableId, IVariablesManager variablesManager, IEsgVariableParser variableParser)
		{
			var newCountsVariables = new List<string>();
			foreach (var mover in movers)
			{
				if (variableParser.TryMatchMover(mover, out Guid id))
				{
					if (!moverNameToVariableId.ContainsKey(mover))
					{
						moverNameToVariableId.Add(mover, id);
					}

					if (!matrix.ContainsVariable(id))
					{
						matrix.AddVariable(id);
					}

					continue;
				}

				var variables1 = variablesManager.FindVariableExactMatchingName(mover, false);
				if (variables1.Count > 0)
				{
					var variable = variables1.First();
					id = variable.Id;
					if (!moverNameToVariableId.ContainsKey(mover))
					{
						moverNameToVariableId.Add(mover, id);
					}

					if (!matrix.ContainsVariable(id))
					{
						matrix.AddVariable(id);
					}
				}
				else
				{
					newCountsVariables.Add(mover);
				}
			}

			if (newCountsVariables.Count > 0)
			{
				var newTypes = CreateNewMoverTypes(newCountsVariables);
				foreach (var newType in newTypes)
				{
					variablesManager.AddVariable(newType);
					matrix.AddVariable(newType.Id);
					moverNameToVariableId.Add(newType.Name, newType.Id);
				}

				variablesManager.SaveGlobalUserVariables(out Exception saveError);
				if (saveError != null)
				{
					_logger.NotifyNoDialog(NotificationLevel.Warning, Ls1NotificationCodes.ErrorFailedToProcessData, $"New mover variables could not be saved to the global user variables: {saveError.Message}");
				}
			}
		}

		/// <summary>
		/// Each new variable is global, uses the cycle-count unit type, and stores a double vector.
		/// Its short name is the first space-separated word plus "Mov", so "Axial Counter" becomes
		/// "AxialMov".
		/// </summary>
		protected static List<UserDefinedVariable> CreateNewMoverTypes(List<string> newMovers)
		{
			var manager = VariablesManager.Instance;
			var cycleCountUnitType = manager.FindUnitType(WinTestIds.CycleCountUnitTypeId);
			return newMovers.Select(moverName => new UserDefinedVariable
			{
				Name = moverName,
				ShortName = moverName.Split(' ').First() + "Mov",
				IsGlobal = true,
				UnitType = cycleCountUnitType,
				StorageType = ValueStorageType.DoubleVector
			}).ToList();
		}

		private static bool HasNewPoints(Ls1Data data)
		{
			// We just read the docs about what can go into an apx file and returned the minimum possible from TDGetData
			// Since there's only one "granularity" that's how many new points came since after. If we want more detailed
			// information, or blocks that may not have a uniform timeseries all across, we need to do it otherwise.
			return data.ExperimentTime.Count > 0;
		}

		/// <summary>
		/// Uses the variable the parser matches when there is one. Otherwise it makes a variable
		/// from the name and unit, passing true when the name starts with "Temp".
		/// </summary>
		private static Guid GetVariableIdFromNameAndUnitText(string name, string unit, IVariablesManager variablesManager, IEsgVariableParser variableParser)
		{
			var matchedVariableId = variableParser.MatchChannel(name, unit);
			Variable var = matchedVariableId != null ? variablesManager.FindVariable(matchedVariableId.Value) : variablesManager.MakeVariable(name, unit, name.StartsWith("Temp"));
			return var.Id;
		}

		/// <summary>
		/// Attaches the same two router handlers that EnsureCyclicResultsCreated attaches.
		/// UnsubscribeEvents removes them again.
		/// </summary>
		private void SubscribeEvents()
		{
			_results.DataRouter.UiRequestDataProvider += OnUiRequestDataProvider;
			_results.DataRouter.ActiveDocumentChanged += OnActiveDocumentChanged;
		}

		private void UnsubscribeEvents()
		{
			_results.DataRouter.UiRequestDataProvider -= OnUiRequestDataProvider;
			_results.DataRouter.ActiveDocumentChanged -= OnActiveDocumentChanged;
		}


	}
}
