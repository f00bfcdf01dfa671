/*
 * Pulls a growing data file off the instrument while a procedure runs, driven by two handlers that
 * Start installs. The status handler watches the Cortex's property changes and, for each accepted
 * data file status, sends a read from the current offset. The command-finished handler appends
 * each good reply to MercuryFile.DataCollectionList, advances the offset and reopens the read
 * gate. _readEvent allows one outstanding read at a time, and _sequenceNumber identifies that read
 * so stale replies are dropped. Finish runs once: on a background task it waits for
 * _procedureDoneEvent, completes the collection, unhooks both handlers, raises Finished and clears
 * every subscriber list.
 */
using NodaTime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryDataFileReader : IMercuryFileReader
    {
        private IMercuryInstrument _instrument;
        private IMercuryProcedure _procedure;
        /// <summary>
        /// Count of bytes received so far. It is both the offset of the next read request and the
        /// value compared with the file length to decide when reading is done.
        /// </summary>
        private int _offset;
        /// <summary>
        /// Latest accepted data file status. The command-finished handler uses its State and
        /// FileLength to choose between finishing and asking for more status.
        /// </summary>
        private MercuryDataFileStatus _fileStatus;
        private PropertyChangedEventHandler _statusChanged;
        private Action<uint, InstrumentCommand> _commandFinished;
        /// <summary>
        /// Set when the captured procedure ends Finished and Idle, or by Stop. Finish's background
        /// task blocks on it before it completes the data collection.
        /// </summary>
        private AutoResetEvent _procedureDoneEvent;
        /// <summary>
        /// Gate for the single outstanding read. Each accepted file status consumes the signal; a
        /// completed or failed read, a timeout, or an early return with nothing to read gives it
        /// back.
        /// </summary>
        private AutoResetEvent _readEvent;
        /// <summary>
        /// True once Updated has been scheduled. It keeps Updated to one call, and it makes Stop
        /// leave Finish to the normal end-of-file path unless data is abandoned.
        /// </summary>
        private bool _recordReadStarted;
        /// <summary>
        /// Keeps Ready to a single raise.
        /// </summary>
        private bool _readyFired;
        /// <summary>
        /// File statuses are ignored until this is true. It becomes true on a resume, or once a
        /// procedure status shows a run state other than Idle.
        /// </summary>
        private bool _startReading;
        /// <summary>
        /// Sequence number of the read currently awaited. A read reply carrying any other number is
        /// treated as stale.
        /// </summary>
        private uint _sequenceNumber;

        public MercuryDataFileReader(IMercuryInstrument instrument, IMercuryFile mercuryFile, uint readSize = 2048, uint offset = 0)
        {
            _instrument = instrument;
            // The procedure is filled in by a callback. If the request fails, _procedure stays
            // null, and the Finished check in the status handler then accepts any procedure.
            instrument.Cortex.GetInitialProcedure((b, p) =>
            {
                if (b)
                {
                    _procedure = p;
                }
                else
                {
                    _instrument.Log.Debug("READER: PROCEDURE REQUEST FAILED!");                    
                }
            });
            _offset = (int) offset;
            MercuryFile = mercuryFile;
            _procedureDoneEvent = new AutoResetEvent(false);
            // Created signalled so the first accepted file status can send a read without waiting.
            _readEvent = new AutoResetEvent(true);
        }

        /// <summary>
        /// _readyFired is set only when a subscriber exists. With no handler attached, a later
        /// status can still raise Ready once a handler has been added.
        /// </summary>
        private void FireReady(IMercuryFile file)
        {
            if (null != Ready)
            {
                _readyFired = true;
                Ready(file);
            }
        }

        /// <summary>
        /// With isResume true, file statuses are accepted at once instead of waiting for the
        /// procedure to leave Idle.
        /// </summary>
        public void Start(bool isResume = false)
        {
            _startReading = isResume;

            _statusChanged = (sender, args) =>
            {
                IMercuryStatus status;
                switch (args.PropertyName)
                {
                    // Both procedure-related property names read the same ProcedureStatus object.
                    // Any other property name leaves the handler at once.
                    case "ProcedureStatus":
                    case "InstrumentIsBusy":
                        status = _instrument.Cortex.ProcedureStatus;
                        break;
                    case "DataFileStatus":
                        status = _instrument.Cortex.DataFileStatus;
                        break;
                    default:
                        return;
                }

                // The two as-casts decide which of the two blocks below runs for this status.
                var procedureStatus = status as MercuryProcedureStatus;
                if (null != procedureStatus)
                {
                    if (!_startReading)
                    {
                        // Once set it stays true, so a later Idle procedure status does not stop
                        // file statuses from being handled.
                        _startReading = (procedureStatus.ProcedureRunStatus != MercuryProcedureRunStatus.Idle);
                    }

                    switch (procedureStatus.ProcedureEndStatus)
                    { 
                        //When procedure end status is Finished all of the data is written to file
                        //once the file status reads back with finished run status we are done
                        case MercuryProcedureEndStatus.Finished:
                            if (procedureStatus.ProcedureRunStatus == MercuryProcedureRunStatus.Idle)
                            {
                                _instrument.Log.Debug("READER: PROCEDURE STATUS COMPLETE AND INSTRUMENT IDLE");
                                // The done event is only signalled for the procedure this reader
                                // captured in its constructor (or any procedure if none was
                                // captured), so a completion from some other procedure does not
                                // end the read.
                                if (_procedure == null || procedureStatus.ProcedureID == _procedure.ProcedureGuid)
                                {
                                    _procedureDoneEvent.Set();                                    
                                }
                                else
                                {
                                    _instrument.Log.Debug("READER: GOT UNEXPECTED  PROCEDURE COMPLETE!!!");
                                }
                            }
                            break;

                        // With the run Idle, Stop(false) releases the done event but calls Finish
                        // only if no read has completed yet. Otherwise reading goes on until the
                        // file status shows Closed and fully read.
                        case MercuryProcedureEndStatus.PretestError:
                        case MercuryProcedureEndStatus.PretestUserStopped:
                            //On a pre test error, close files and stop file transfer
                            if (procedureStatus.ProcedureRunStatus == MercuryProcedureRunStatus.Idle)
                            {
                                _instrument.Log.Debug("READER: Stopping read due to pre-test stop");
                                Stop(false);
                            }
                            else
                            {
                                _instrument.Log.Debug(
                                    "READER: Procedure end status is Stopped or Error in Pretest but did not pass Stop conditions.  Run Status = " +
                                    procedureStatus.ProcedureRunStatus + ". InstrumentIsBusy = " +
                                    _instrument.Cortex.InstrumentIsBusy);
                            }
                                break;
                        //Plus test specific error conditions
                        case MercuryProcedureEndStatus.ErrorInAbnormal:
                        case MercuryProcedureEndStatus.ErrorInIsoInject:
                        case MercuryProcedureEndStatus.ErrorInPrimary:
                        case MercuryProcedureEndStatus.ErrorInSample:
                            //If the procedure that gnereated any seen error is idle, we should have captured mercury file error conditions
                            //by this point.
                            if (procedureStatus.ProcedureRunStatus == MercuryProcedureRunStatus.Idle)
                            {
                                _instrument.Log.Debug("STOPPING DATA READER THREAD DUE TO ERROR AND IDLE");
                                Stop(false);
                            }
                            break;
                    }
                }

                var fileStatus = status as MercuryDataFileStatus;
                if (null != fileStatus)
                {
                    if (!_startReading)
                    {                        
                        _instrument.Log.Debug("READER: IGNORING FILE STATUS!");
                        return;
                    }
                    // Stored before the wait, so the completion handler of the read in flight
                    // checks the newest State and FileLength.
                    _fileStatus = fileStatus;
                    // Waits up to 5 s for the previous read to complete. On timeout the pending
                    // sequence number is forgotten, a fresh status is requested and the gate is
                    // reopened, so the next status starts a new read from the same offset.
                    if (!_readEvent.WaitOne(5000))
                    {
                        _instrument.Log.Debug(string.Format("MercuryDataFileReader:WAIT TIMEDOUT {0}! Sending a new Get Data File Status", _sequenceNumber));
                        // Abandon previous transaction, issue new get file status
                        _instrument.ForgetResponse(_sequenceNumber);
                        _instrument.SendCommandAsync(new MercuryGetDataFileStatusAction());
                        _readEvent.Set();
                        return;
                    }
                    // Ready goes out once: at once when reading starts from offset 0, or, for a
                    // resumed offset, when that offset is within MaxReadRecordSize of the file
                    // length. For example, with offset 5000 and file length 6000, Ready fires
                    // whenever MaxReadRecordSize is at least 1000.
                    if (_offset == 0 && !_readyFired)
                    {
                        FireReady(MercuryFile);
                    }
                    else if ((_offset + MercuryReadFileResponse.MaxReadRecordSize) >= _fileStatus.FileLength && !_readyFired)
                    {
                        FireReady(MercuryFile);
                    }

                    // Each read asks for up to 10,000,000 bytes from the offset. The size of the
                    // reply decides how far _offset moves.
                    const uint dataLengthRequested = 10000000;

                    var cmd = new MercuryReadFileCommand(MercuryFile.Filename);
                    // The file size is refreshed from every accepted status, truncated to int.
                    MercuryFile.FileSize = (int)_fileStatus.FileLength;
                    // If no file exists yet, the gate is reopened and the next status is awaited.
                    if (_fileStatus.State == MercuryDataFileStatus.StateType.DoesNotExist)
                    {
                        _readEvent.Set();
                        return;
                    }
                    // While the file is open and still growing, the handler reads whatever lies
                    // past the offset. If there is nothing new, it returns the gate and waits.
                    if (_fileStatus.State == MercuryDataFileStatus.StateType.Open)
                    {
                        if (_fileStatus.FileLength == 0)
                        {
                            _readEvent.Set();
                            return;
                        }
                        if ((_fileStatus.FileLength - _offset) > 0)
                        {
                            cmd.FileOffset = _offset;
                            cmd.DataLengthRequested = dataLengthRequested;
                            lock (_sequenceNumberLock)
                            {
                                // handle the case where we are getting file status notifications faster than we can read data we need to hold on to sequence number
                                // we will get a new file status soon.
                                _sequenceNumber = _instrument.SendCommandAsync(cmd);
                            }
                        }
                        else
                        {
                            _readEvent.Set();
                            return;
                        }
                    }
                    else
                    {
                        // A closed file with bytes left gets one more read. A closed file read to
                        // its length, or any state other than DoesNotExist, Open or Closed, goes
                        // to Finish.
                        if (_fileStatus.State == MercuryDataFileStatus.StateType.Closed && _offset < _fileStatus.FileLength)
                        {
                            cmd.FileOffset = _offset;
                            cmd.DataLengthRequested = dataLengthRequested;
                            _sequenceNumber = _instrument.SendCommandAsync(cmd);
                        }
                        else
                        {
                            Finish();
                        }
                    }
                }
            };

            _commandFinished = (sequenceNumber, command) =>
            {
                // Only replies to read-file commands are handled; every other finished command is
                // ignored.
                if (command.SubCommandId == MercuryReadFileResponse.ReadFileSubCommandId)
                {
                    //Ignore stale sequence numbers from a timed out transaction
                    if (command.SequenceNumber != _sequenceNumber)
                    {
                        // Even a stale reply asks for fresh status while bytes remain, so a new
                        // read gets issued.
                        if (_offset != _fileStatus.FileLength) 
                        {
                            _instrument.SendCommandAsync(new MercuryGetDataFileStatusAction());
                        }
                        return;
                    }

                    if (command.Result != InstrumentCommandResult.Golden)
                    {
                        _instrument.Log.Debug("READER:READ REQUEST FAILED! Result = " + command.Result);
                    }

                    if (command.Result == InstrumentCommandResult.Golden)
                    {
                        var response = command.Response as MercuryReadFileResponse;
                        // Each reply is appended to DataCollectionList as its own list. _offset
                        // and RunningSize advance by its length: for example, 3000 bytes read at
                        // offset 2048 gives 5048.
                        MercuryFile.DataCollectionList.Add(new List<byte>(response.Data));
                        _offset += response.Data.Count;
                        MercuryFile.RunningSize = _offset;
                        // Updated is started once, on a separate task so this callback is not
                        // blocked. An exception it throws is only logged.
                        if (null != Updated && !_recordReadStarted)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                try
                                {
                                    Updated(MercuryFile);
                                }
                                catch (Exception ex)
                                {
                                    _instrument.Log.Debug("READER: CAUGHT EXCEPTION IN UPDATED", false, ex);
                                }
                            });
                            _recordReadStarted = true;
                        }

                        // Once the file is Closed, matching its length ends the transfer;
                        // otherwise a status request triggers the next read. While the file is
                        // Open, the next status notification drives the next read instead.
                        if (_fileStatus.State == MercuryDataFileStatus.StateType.Closed)
                        {
                            if (_offset == _fileStatus.FileLength)
                            {
                                Finish();
                            }
                            else
                            {
                                _instrument.SendCommandAsync(new MercuryGetDataFileStatusAction());
                            }
                        }
                        _readEvent.Set();
                    }
                    else
                    {
                        // A failed read leaves _offset unchanged. The fresh status request makes
                        // the next read retry from the same place.
                        _instrument.Log.Debug("READER: READ FAILED!", false, command.Exception);
                        _instrument.SendCommandAsync(new MercuryGetDataFileStatusAction());
                        _readEvent.Set();
                    }
                }
            };

            _instrument.CommandFinished += _commandFinished;
            _instrument.Cortex.PropertyChanged += _statusChanged;            
        }

        /// <summary>
        /// Guards Finish so its body runs at most once per reader.
        /// </summary>
        private bool _finishedCalledOnce = false;

        /// <summary>
        /// Always releases the done event so Finish's wait can end. Finish is called right away
        /// only if no read has completed yet or the data is abandoned.
        /// </summary>
        public void Stop(bool abandonData = false)
        {
            _instrument.Log.Debug(string.Format("MercuryDataFileReader:Stop called: abandonData =  {0}", abandonData));
            _procedureDoneEvent.Set();
            MercuryFile.AbandonData = abandonData;
            if (!_recordReadStarted | abandonData)
            {
                Finish();
            }            
        }

        public event Action<IMercuryFile> Finished;

        public event Action<IMercuryFile> Updated;

        public event Action<IMercuryFile> Ready;

        public IMercuryFile MercuryFile { get; private set; }

        /// <summary>
        /// GetInvocationList lets each subscriber be removed one by one. Callers check for null
        /// first, because the event field is null when it has no subscribers.
        /// </summary>
        private IEnumerable<Action<IMercuryFile>> GetFinishedEventHandlers()
        {
            return Finished.GetInvocationList().Select(d => (Action<IMercuryFile>)d);
        }

        private IEnumerable<Action<IMercuryFile>> GetUpdatedEventHandlers()
        {
            return Updated.GetInvocationList().Select(d => (Action<IMercuryFile>)d);
        }

        private IEnumerable<Action<IMercuryFile>> GetReadyEventHandlers()
        {
            return Ready.GetInvocationList().Select(d => (Action<IMercuryFile>)d);
        }

        public object _lock = new object();
        private object _sequenceNumberLock = new object();

        private void Finish(bool stopped = false)
        {

            if (_finishedCalledOnce)
            {
                return;
            }
            _finishedCalledOnce = true;
            _instrument.Log.Debug("MercuryDataFileReader:Finish called");
            Task.Factory.StartNew(() =>
            {
                //Wait for the procedure complete event to be signaled so we know the file is completely done,
                //requesting the procedure status again each time the wait times out
                while (!_procedureDoneEvent.WaitOne(30000))
                {
                    _instrument.SendCommandAsync(new MercuryGetProcedureStatusCommand());
                }

                //Make sure not more will be added to the data so we can always recieve records and request data
                //even when there is a network delay at the end of a test
                MercuryFile.DataCollectionList.CompleteAdding();

                // Both handlers are unhooked before Finished is raised, so no further status or
                // read reply changes the file during or after that event.
                _instrument.Cortex.PropertyChanged -= _statusChanged;
                _instrument.CommandFinished -= _commandFinished;
                if (null != Finished)
                {
                    Finished(MercuryFile);
                }
                // Every subscriber list is cleared after the raise, so the reader keeps no
                // references to its listeners and cannot call them again.
                if (null != Finished)
                {
                    foreach (var d in GetFinishedEventHandlers())
                        Finished -= d;
                }

                if (null != Updated)
                {
                    foreach (var d in GetUpdatedEventHandlers())
                        Updated -= d;
                }

                if (null != Ready)
                {
                    foreach (var d in GetReadyEventHandlers())
                        Ready -= d;
                }
            });
        }
    }
}
