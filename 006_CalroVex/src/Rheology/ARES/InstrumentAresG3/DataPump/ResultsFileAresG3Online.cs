/*
 * Runs the online phase of a results file. The constructor makes sure six counter entries exist in
 * the tart dictionary. SetOnline acts once: it loads the results from tart and starts a
 * long-running task that runs DualDataStreamMgr with a cancellation token. SetOffline cancels and
 * waits for that task, then captures the command log, flushes zones and turns on sample autosave.
 * The token source is created in the constructor and disposed and cleared in SetOffline.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using System.Collections.Concurrent;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal class ResultsFileAresG3Online : IResultsFileOnline
    {
        private const int MAXZONERECORDS = 2000;
        private const int MAXDATAFLOATS = 200;

        private readonly ISuperTartDB _tart;

        private dataStateFlag _dataState;
        private volatile bool _isOnline;
        private volatile CancellationTokenSource _cancellationTokenSource;
        private volatile Task _dataCollectionTask;

        /// <summary>
        /// Each list has one entry per data stream, index 0 and 1, matching the numbered properties
        /// below; -1 marks no zone or point yet.
        /// </summary>
        private readonly List<int> _currZoneList = new List<int>() { -1, -1 };
        private readonly List<int> _targetZoneList = new List<int>() { -1, -1 };
        private readonly List<long> _currentPointList = new List<long>() { -1, -1 };
        private readonly List<long> _lastFileSizeList = new List<long>() { 0, 0 };

        private readonly int[] _zoneRecBuf = new int[MAXZONERECORDS];
        private readonly float[] _dataRecBuf = new float[MAXDATAFLOATS];

        public delegate void PointChange(int iPt);
        public delegate void ZoneChange(int iZone);

        public ResultsFileAresG3Online(IResultsFile rf, ISuperTartDB tart, int pgIndex)
        {
            Results = rf;
            _tart = tart;
            PgIndex = pgIndex;
            _dataState = dataStateFlag.None;
            _cancellationTokenSource = new CancellationTokenSource();
            initTartValues();

        }

        /// <summary>
        /// Each property looks up its TocDef on every access, and the as-cast yields null if the
        /// entry is not a TartValue.
        /// </summary>
        public TartValue PointCount0 => (_tart.TartDic[TocDef.nspt] as TartValue);
        public TartValue Records0 => (_tart.TartDic[TocDef.g3nrt] as TartValue); // 3905
        public TartValue Zone0 => (_tart.TartDic[TocDef.grizone] as TartValue); // 3904  
        public TartValue PointCount1 => (_tart.TartDic[TocDef.pwnspt] as TartValue); // 9302
        public TartValue Records1 => (_tart.TartDic[TocDef.g3nct] as TartValue);    // 9305
        public TartValue Zone1 => (_tart.TartDic[TocDef.gcizone] as TartValue);   // 9304
        /// <summary>
        /// Sums both streams, so it reads -2 until an entry moves off its initial -1.
        /// </summary>
        public long DataProcessed { get { return _currentPointList[0] + _currentPointList[1]; } }
        public int DataZoneCount { get; private set; }
        public int LastPoint0 { get; private set; }

        /// <summary>
        /// Adds only the counter TocDefs missing from TartDic, so the properties above always find
        /// an entry.
        /// </summary>
        private void initTartValues()
        {
            TocDef[] tartItems = { TocDef.nspt, TocDef.g3nrt, TocDef.grizone, TocDef.pwnspt, TocDef.g3nct, TocDef.gcizone };

            foreach (var td in tartItems)
            {
                if (!_tart.TartDic.HasKey(td))
                    _tart.TartDic.Add(td);
            }
        }

        /// <summary>
        /// Runs only for a ResultsFileAresG3 that has a document and FromTartFlag set. It uses
        /// Sample.FileName when the sample name is "_UseFile", otherwise the sample name. It forces
        /// Save As and clears the flag, so a second call returns false.
        /// </summary>
        public bool HandleResultsDocNaming()
        {
            if (Results is ResultsFileAresG3 rs && rs.FromTartFlag && rs.Doc != null)
            {
                var fileName = rs.Sample.Name == "_UseFile" ? rs.Sample.FileName : rs.Sample.Name;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Information, ResourceIds.ResAresG3SoftwareInformation,
                    "HandleResultsDocNaming sets Results Name <" + fileName + ">");
                Results.Name = fileName;
                Results.Doc.FileName = fileName;
                Results.Doc.MustSaveAs = true;
                rs.FromTartFlag = false;
                return true;
            }
            return false;
        }

        public IResultsFile Results { get; private set; }
        public bool DataCalcEnabled { get; set; }
        public bool DataWipeFlag { get; set; }
        public bool IsOnline { get { return _isOnline; } }
        public int PgIndex { get; private set; }
        public bool SupressData { get; set; }
        public bool UnprocessedData { get; set; }

        public void SetOnline(bool experimentIsStartingNow, Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise)
        {
            MainAppNotify.NotifyNoDialogDebug("ResultsFileAresG3Online.SetOnline()");
            // The flag stops repeat calls from starting a second collection task.
            if (!_isOnline)
            {
                _isOnline = true;

                // Copied to locals so the task lambda captures these values instead of reading the
                // instance fields.
                IResultsFile resultsFile = Results;
                ISuperTartDB tart = _tart;

                ((ResultsFileAresG3)resultsFile).FromTart(tart, MainApp.App);

                CancellationToken cancellationToken = _cancellationTokenSource.Token;
                // LongRunning asks the scheduler for a dedicated thread instead of a pool thread.
                // The token lets SetOffline stop the run.
                _dataCollectionTask = Task.Factory.StartNew(
                    () =>
                    {
                        DualDataStreamMgr.Run(tart, resultsFile, ((ITartInstrument)((IHasInstrument)MainApp.App).Instrument).PointMonitor,
                            experimentIsStartingNow, localExperimentExecutionTimeStopwatchPromise,
                            30_000, 38_000, 1_000, cancellationToken);
                    },
                    TaskCreationOptions.LongRunning);
            }
        }

        public void SetOffline()
        {
            MainAppNotify.NotifyNoDialogDebug("ResultsFileAresG3Online.SetOffline()");
            MainAppNotify.NotifyNoDialogDebug(TartInstr.PointMonitor.DataOne.ToString());
            MainAppNotify.NotifyNoDialogDebug(TartInstr.PointMonitor.DataTwo.ToString());

            // Collection has to end before the log capture and zone flush below read the results.
            WaitForDataProcessingToFinishIfNecessary();

            if (_isOnline)
                _isOnline = false;

            CaptureDSPCmdLog();

            ZoneDeleteMgr.EOTFlushZones(Results);
            var smpl = Results.Sample;
            if (smpl != null && !smpl.SampleAutoSave) smpl.SampleAutoSave = true;
        }

        public bool TickleEndState()
        {
            // With no records on stream one there is nothing to wait for. Otherwise the end state
            // is reached once the task completes, or at once if none was started.
            if (TartInstr.PointMonitor.DataOne.RecordCount == 0)
            {
                MainAppNotify.NotifyNoDialogDebug("TickleEndState handles no data)");
                return true;
            }
            var result = _dataCollectionTask?.IsCompleted ?? true;
            return result;
        }

        private ITartInstrument TartInstr => (ITartInstrument)((IHasInstrument)MainApp.App).Instrument; // Always true because we wouldn't be here

        private void CaptureDSPCmdLog()
        {
            OptionsUpdateWorker.Update((AresCalScalars)TartInstr.CalScalars, Results, TartInstr.TartUI);
        }

        private void WaitForDataProcessingToFinishIfNecessary()
        {
            // Volatile fields are read once into locals. Clearing the field makes a second call do
            // nothing. If the task ended with an exception, Wait rethrows it in an
            // AggregateException and the dispose step is skipped.
            CancellationTokenSource cancelTokenSource = _cancellationTokenSource;

            if (cancelTokenSource != null)
            {
                cancelTokenSource.Cancel();

                Task dataCollectionTask = _dataCollectionTask;
                if (dataCollectionTask != null)
                {
                    dataCollectionTask.Wait();
                }
                cancelTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
        }

    }
}
