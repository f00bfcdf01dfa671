/*
 * Runs a repeated creep-and-recovery test on the instrument as one procedure step. After
 * temperature, data configuration and gap are sent, StartDataCollection sends an INIT request and
 * then one command holding the applied torque, the phase times, the repeat count and the
 * zero-displacement choice. The instrument replies with the number of points it will stream for
 * each creep phase and each recovery phase. ReadDataForStep then drains the background reader, and
 * StoreDataCurrentZone writes records into the current zone until that phase's count is reached,
 * after which CreateNextZone opens the next zone, alternating creep and recovery. Records are
 * resampled by linear interpolation onto a fixed time grid, while the unresampled records go to a
 * separate raw matrix, with phase flag, counters, time offset and two cached records shared across
 * these calls.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Implements IStepGapValue and ITemperatureControlStep; temperature work is delegated to a
    /// SingleTemperature handler that only the two-argument constructor creates.
    /// </summary>
    internal class RepeatedCreepStep : ProcedureStep, IStepGapValue, ITemperatureControlStep
    {
        /// <summary>
        /// Command prefixes; the trailing space separates the command word from the value list that
        /// MakeCommand appends.
        /// </summary>
        private const string RepeatedCreepWithMultiplicationCommand = "REPASPHB ";
        private const string RepeatedCreepNoMultiplicationCommand = "REPASPH ";
        private const string InitializeCommand = "INIT";

        private readonly SingleTemperature _temperatureHandler;

        /// <summary>
        /// Created in InitializeParametersForRun and stopped at the end of PerformStep; the event
        /// properties below dereference it, so it must be set before they are used.
        /// </summary>
        private PtBackgroundDataReader _dataReader;

        /// <summary>
        /// Zero-based count of completed creep/recovery cycles, used only for zone names;
        /// ReadDataForStep does not reset it.
        /// </summary>
        private int _repeatNumber;
        /// <summary>
        /// True while the current zone holds recovery data; it selects the zone name, the point
        /// target and the phase time used when filling the grid.
        /// </summary>
        private bool _isRecovery;
        /// <summary>
        /// Points per creep phase and per recovery phase, parsed from the instrument's reply to the
        /// repeated creep command.
        /// </summary>
        private int _creepPointCount;
        private int _recoveryPointCount;
        /// <summary>
        /// Seconds subtracted from instrument record times so each zone starts near zero; it grows
        /// by CreepTime or RecoveryTime at each zone change.
        /// </summary>
        private double _timeOffset;
        /// <summary>
        /// Records expected in the current phase; when _numberOfPointsInCurve reaches it, the zone
        /// is complete.
        /// </summary>
        private int _numberOfPointsRequiredInCurve;
        private ResultsMatrix _currentResults;
        private int _numberOfPointsInCurve;
        /// <summary>
        /// Records stored across all zones of the step, compared against TotalPointCount to detect
        /// the final record.
        /// </summary>
        private int _numberOfPointsReceived;
        /// <summary>
        /// Unresampled copy of every accepted record of the current zone, including the heat-sink
        /// and circulator channels.
        /// </summary>
        private ResultsMatrix _rawDataMatrix;

        /// <summary>
        /// Previous and latest accepted record of the zone; interpolation draws a line through
        /// them, and a null first record means only one record has arrived so far.
        /// </summary>
        private PtData _cachedData1 = null;
        private PtData _cachedData2 = null;
        /// <summary>
        /// Grid points written to the current zone, and the grid spacing in seconds; with 0.1, a
        /// 60-second phase ends with about 600 resampled points.
        /// </summary>
        private int _adjustedPointCount = 0;
        private double _adjustedSampleRate = 0.1;

        protected override Guid StepRepeatVariableListId { get { return ARScalarIds.ARProcedureCreepRepeatScalars; } }

        public RepeatedCreepStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Rejects any procedure whose type is not the repeated creep type.
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.ARCreepRepeated);
            // The other two constructors leave this handler null.
            _temperatureHandler = new SingleTemperature(this);
        }

        public RepeatedCreepStep()
        {}

        public RepeatedCreepStep(IProcedure stepToRun) : base(stepToRun)
        {}


        public override ProcedureType ProcedureType { get { return ProcedureType.ARCreepRepeated; } }

        public override int RampType { get { return 6; } }

        /// <summary>
        /// Expected records for the whole step; 100 creep and 200 recovery points with 3 repeats
        /// gives (100 + 200) * 3 = 900. It stays zero until StartDataCollection has parsed the
        /// instrument reply.
        /// </summary>
        public int TotalPointCount {
            get {
                return (_creepPointCount + _recoveryPointCount) * NumberOfRepeats;
            }
        }

        public override Guid[] RealTimeVariables { get { return RepeatedCreepRealTimeVariables; } }

        public override Guid StepTerminationBoundsCheckVariableId {
            get {
                return GetGuidParameter(ARScalarIds.ARProcedureStepTerminationVariable);
            }
        }

        public override Guid StepTerminationEquilibriumVariableId {
            get {
                return GetGuidParameter(ARScalarIds.ARProcedureStepEquilibriumVariable);
            }
        }

        /// <summary>
        /// Step duration bound; 60 s creep, 120 s recovery and 3 repeats give (60 + 120) * 3 = 540
        /// s.
        /// </summary>
        public override double MaxTime { get { return (CreepTime + RecoveryTime) * NumberOfRepeats; } }

        protected PtBackgroundDataReader DataReader
        {
            get { return _dataReader; }
            set { _dataReader = value; }
        }

        /// <summary>
        /// Index 1 in the wait list of ReadDataForStep; when signalled, remaining data is drained
        /// and the reader's error ends the loop.
        /// </summary>
        protected ManualResetEvent EndDataCollectionEvent
        {
            get {
                return _dataReader.EndDataCollectionEvent;
            }
        }

        /// <summary>
        /// Index 0 in the wait list; signalled when new records are queued in the reader.
        /// </summary>
        protected AutoResetEvent DataAvailableEvent
        {
            get { return _dataReader.DataAvailableEvent; }
        }

        /// <summary>
        /// True when the controlled variable parameter is torque; otherwise GetAppliedValue
        /// converts the stress parameter to torque using the measured gap.
        /// </summary>
        protected bool ControllingTorque
        {
            get
            {
                CreepVariable creepVariable = (CreepVariable)GetIntParameter(ARScalarIds.ARProcedureControlledStressVariable);
                return creepVariable == CreepVariable.Torque;
            }
        }

        protected double CreepTime
        {
            get { return GetParameter(ARScalarIds.ARProcedureCreepTime); }
        }

        protected double RecoveryTime
        {
            get { return GetParameter(ARScalarIds.ARProcedureRecoveryTime); }
        }

        protected double ValueMultiplier
        {
            get { return GetParameter(ARScalarIds.ARProcedureValueMultiplier); }
        }

        /// <summary>
        /// Selects the longer command form that also sends ValueMultiplier and
        /// MultiplyNumberOfRepeats.
        /// </summary>
        protected bool ValueMultiplication
        {
            get { return GetBoolParameter(ARScalarIds.ARProcedureValueMultiplication); }
        }

        protected int MultiplyNumberOfRepeats
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureMultiplyNumberOfRepeats); }
        }

        protected int NumberOfRepeats
        {
            get { return GetIntParameter(ARScalarIds.ARProcedureNumberOfRepeats); }
        }

        /// <summary>
        /// Forces zeroing of displacement at the start even when GetZeroDisplacementAction would
        /// not otherwise choose it.
        /// </summary>
        protected bool DoZeroDisplacement
        {
            get { return GetBoolParameter(ARScalarIds.ARProcedureZeroDisplacementAtStart); }
        }


        /// <summary>
        /// Registers every scalar the step reads, then invokes the creep scalar handler's change
        /// handling once for the torque scalar and initializes the derived termination scalars.
        /// </summary>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddStandardTemperatureScalars(procedure);
            AddScalar(procedure, ARScalarIds.ARProcedureControlledStressVariable);
            AddScalar(procedure, RheologyScalarIds.ProcedureTorque);
            AddScalar(procedure, RheologyScalarIds.ProcedureStress);
            AddScalar(procedure, ARScalarIds.ARProcedureValueMultiplication);
            AddScalar(procedure, ARScalarIds.ARProcedureValueMultiplier);
            AddScalar(procedure, ARScalarIds.ARProcedureMultiplyNumberOfRepeats);
            AddScalar(procedure, ARScalarIds.ARProcedureCreepTime);
            AddScalar(procedure, ARScalarIds.ARProcedureRecoveryTime);
            AddScalar(procedure, ARScalarIds.ARProcedureNumberOfRepeats);
            CreepStepBase.AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureCreepRepeatScalars);
            CreepStepScalarHandler scalarHandler = new CreepStepScalarHandler(instrument.ProcedureScalarHandler);
            scalarHandler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedureTorque, 0);
            CreepStepBase.InitializeDerivedStepTerminationScalars(procedure, instrument);
        }

        /// <summary>
        /// Returns zero whatever decades are passed; this step's point counts are parsed from the
        /// instrument reply in StartDataCollection.
        /// </summary>
        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return 0;
        }

        /// <summary>
        /// Accepts every accessory type except electro-rheology.
        /// </summary>
        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return accessoryType != ArAccessoryType.ElectroRheology;
        }

        public override double GetStepRepeatInitialValue()
        {
            return GetStepRepeatInitialValue(_temperatureHandler);
        }

        /// <summary>
        /// Uses the same PtAll configuration that SendInitialValues sends to the instrument; the
        /// reader must exist before PerformStep touches its events.
        /// </summary>
        protected override ActualCommsError InitializeParametersForRun()
        {
            DataReader = new PtBlockDataReader(this, DataConfigureSettings.PtAll);
            UpdateStepTerminationType();
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Names the zone from the phase and the one-based repeat number (repeat 0 formats as 1),
        /// and stores its run time at start as step start minus test start plus the accumulated
        /// offset.
        /// </summary>
        protected override void CreateResults()
        {
            CheckParameter.ForNull(Step);
            string defaultName = _isRecovery ? Properties.Resources.RepeatedCreepRecoveryResultsName : Properties.Resources.RepeatedCreepResultsName;
            defaultName = string.Format(CultureInfo.CurrentCulture, defaultName, _repeatNumber + 1);
            AddResults(defaultName);
            LastResults.Zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue((StepStartTime - TestStartTime).TotalSeconds + _timeOffset);
        }

        /// <summary>
        /// Each stage runs only if the previous one lets the step continue: temperature, then data
        /// configuration, then reading and storing the gap.
        /// </summary>
        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError result = _temperatureHandler.SendInitialTemperature();

            if (CheckContinue(result))
            {
                result = SendDataConfigure(DataConfigureSettings.PtAll);
                if (CheckContinue(result))
                {
                    result = ReadAndStoreGap();
                }
            }

            return result;
        }

        /// <summary>
        /// The finally block stops the reader on every exit path, including a failed start or an
        /// exception while reading.
        /// </summary>
        protected override ActualCommsError PerformStep()
        {
            ActualCommsError result;
            try
            {
                InitializeTimeLeftDisplay();
                StoreStartTime();
                result = StartDataCollection();
                if (CheckContinue(result))
                {
                    // The reader is started only after the instrument accepted the command and
                    // both point counts were parsed.
                    _dataReader.Start();
                    result = ReadDataForStep();
                }

                // The termination reason is derived from the final comms result and copied to the
                // last zone whether or not collection succeeded.
                CopyTerminationReasonToLastZone(DetermineTerminationReason(result));
            }
            finally
            {
                _dataReader.Stop();
            }
            return result;
        }

        protected ActualCommsError StartDataCollection()
        {
            // OnMotorCommandSent post-processes the INIT result before any later request is
            // attempted.
            ActualCommsError result = Instrument.SendCommsRequest(InitializeCommand, CommsRequestFlags.CancelOnFail);
            result = OnMotorCommandSent(result);

            if (CheckContinue(result))
            {
                double appliedValue;
                // This can fail only under stress control, when the gap read fails.
                result = GetAppliedValue(out appliedValue);

                if (CheckContinue(result))
                {
                    // The command always carries a torque, even when the user set a stress.
                    string command = MakeCommand(GetZeroDisplacementAction(), appliedValue);
                    CommsRequest request = new CommsRequest(command, CommsRequestFlags.CancelOnFail, Instrument);
                    result = request.Request();
                    if (CheckContinue(result))
                    {
                        // The first two reply fields are the creep point count and the recovery
                        // point count; fields 100 and 200 give 100 creep and 200 recovery points
                        // per cycle.
                        var reply = request.SplitReply(0);

                        bool isValid = false;
                        if (reply.Length >= 2)
                        {
                            if (CommsRequest.TryParse(reply[0], out _creepPointCount))
                            {
                                if (CommsRequest.TryParse(reply[1], out _recoveryPointCount))
                                {
                                    isValid = true;
                                }
                            }
                        }

                        // Fewer than two fields, or a field that is not an integer, turns a
                        // successful request into an InvalidReply error quoting the command and
                        // the raw reply.
                        if (!isValid)
                        {
                            result = new ActualCommsError(ArCommsErrorCode.InvalidReply, string.Format(CultureInfo.CurrentCulture, Properties.Resources.InvalidCommsReply, request.Command, request.GetReply(0)), request.Command);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The integer value is sent to the instrument as the zero-displacement argument.
        /// </summary>
        private enum ZeroDisplacementAction
        {
            StartOfFirstCycle = 1,
            None = 2
        }

        /// <summary>
        /// Zeroing is requested on the first repeat when the instrument's last step of the same
        /// type is not a repeated creep step, including when there is none, or whenever
        /// DoZeroDisplacement is set; otherwise None.
        /// </summary>
        private ZeroDisplacementAction GetZeroDisplacementAction()
        {
            ZeroDisplacementAction zeroDisplacementAction = ZeroDisplacementAction.None;

            if (IsFirstRepeat)
            {
                // Only the runtime type of the returned step is checked, and it is disposed when
                // the block ends.
                using (ProcedureStep last = Instrument.GetLastStepOfSameType(Step))
                {
                    if (last as RepeatedCreepStep == null)
                    {
                        zeroDisplacementAction = ZeroDisplacementAction.StartOfFirstCycle;
                    }
                }
            }

            if (zeroDisplacementAction == ZeroDisplacementAction.None && DoZeroDisplacement)
            {
                zeroDisplacementAction = ZeroDisplacementAction.StartOfFirstCycle;
            }

            return zeroDisplacementAction;

        }

        /// <summary>
        /// Both forms send the same first five values in the same order: torque, creep time,
        /// recovery time, repeats and zero action; the multiplication form appends the multiplier
        /// and its repeat count.
        /// </summary>
        private string MakeCommand(ZeroDisplacementAction zeroDisplacementAction, double torque)
        {
            StringBuilder command = new StringBuilder();
            if (ValueMultiplication)
            {
                command.Append(RepeatedCreepWithMultiplicationCommand);
                CommsRequest.AppendListValueForComms(torque, command);
                CommsRequest.AppendListValueForComms(CreepTime, command);
                CommsRequest.AppendListValueForComms(RecoveryTime, command);
                CommsRequest.AppendListValueForComms(NumberOfRepeats, command);
                CommsRequest.AppendListValueForComms((int)zeroDisplacementAction, command);
                CommsRequest.AppendListValueForComms(ValueMultiplier, command);
                CommsRequest.AppendListValueForComms(MultiplyNumberOfRepeats, command);
            }
            else
            {
                command.Append(RepeatedCreepNoMultiplicationCommand);
                CommsRequest.AppendListValueForComms(torque, command);
                CommsRequest.AppendListValueForComms(CreepTime, command);
                CommsRequest.AppendListValueForComms(RecoveryTime, command);
                CommsRequest.AppendListValueForComms(NumberOfRepeats, command);
                CommsRequest.AppendListValueForComms((int)zeroDisplacementAction, command);
            }

            return command.ToString();
        }

        /// <summary>
        /// The wait list order matters because WaitAny returns an index: 0 for data, 1 for end of
        /// collection, 2 for user abort.
        /// </summary>
        protected ActualCommsError ReadDataForStep()
        {
            ActualCommsError error = ActualCommsError.NoError;

            WaitHandle[] eventsToWaitFor = { DataAvailableEvent, EndDataCollectionEvent, Instrument.UserAbortEvent };

            // Resets per-run state so collection starts in the first creep zone with zero offset,
            // writing into the step's first results.
            _isRecovery = false;
            _numberOfPointsRequiredInCurve = _creepPointCount;
            _timeOffset = 0;
            _currentResults = Results;
            _numberOfPointsInCurve = 0;
            _numberOfPointsReceived = 0;

            if (DataReader != null)
            {
                do
                {
                    if (!RequireAbortStep)
                    {
                        // Blocks until data arrives, collection ends or the user aborts.
                        int retval = WaitHandle.WaitAny(eventsToWaitFor);

                        if ((retval == 0) || (retval == 1))
                        {
                            // Keeps draining while records remain, so one signal can fill several
                            // zones.
                            do
                            {
                                StoreDataCurrentZone();

                                // StoreDataCurrentZone stops at a zone boundary; this check then
                                // either ends the step through the termination bounds on the last
                                // results or opens the next zone. After the final record the total
                                // is reached, so no further zone is made.
                                if (_numberOfPointsReceived < TotalPointCount && _numberOfPointsInCurve >= _numberOfPointsRequiredInCurve)
                                {
                                    CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All, LastResults);
                                    if (!HasStepEnded)
                                    {
                                        CreateNextZone();
                                        _currentResults = LastResults;
                                        _numberOfPointsInCurve = 0;
                                    }
                                }
                            } while (DataReader.Count > 0 && !HasStepEnded);

                            // On end of collection the reader's error becomes the result after
                            // draining, and the loop stops even if that error is NoError.
                            if (retval != 0)
                            {
                                error = DataReader.RequestError;
                                break;
                            }
                        }
                        else
                        {
                            // Index 2, the user abort; the result is whatever InjectedCommsError
                            // holds.
                            error = InjectedCommsError;
                        }
                    }
                } while (!RequireAbortStep && !HasStepEnded && error.IsNoError);
            }
            Trace.WriteLine("ReadDataForStep complete thread closed " + error.ToString());

            return error;
        }

        /// <summary>
        /// Reads queued records inside a transaction on the current zone, skipping records flagged
        /// NotReady. It breaks after the record that completes a non-final zone, leaving later
        /// records for the zone that ReadDataForStep creates next.
        /// </summary>
        protected void StoreDataCurrentZone()
        {
            if (DataReader != null)
            {
                using (Transaction.On(_currentResults))
                {
                    for (int i = 0; i < DataReader.Count; i++)
                    {
                        PtData record = DataReader.GetData();

                        if (!record.NotReady)
                        {
                            // On the last expected record of the zone, such as the 100th of 100
                            // (count 99 >= 99), the termination reason is written before the
                            // record is stored.
                            bool terminationReasonSetUninitialized = (_numberOfPointsInCurve >= _numberOfPointsRequiredInCurve - 1);

                            if (terminationReasonSetUninitialized)
                            {
                                LastResultsZone.ScalarPool[ARScalarIds.StepTermination].SetValue((int)DetermineTerminationReason(ActualCommsError.NoError));
                            }

                            StoreInterpolatedData(record, _currentResults);
                            _numberOfPointsInCurve++;
                            _numberOfPointsReceived++;

                            if (_numberOfPointsReceived < TotalPointCount && _numberOfPointsInCurve >= _numberOfPointsRequiredInCurve)
                            {
                                // Fills the rest of the phase grid from the last two records and
                                // attaches the raw matrix before the zone is closed.
                                StoreExtrapolatedData(_currentResults);
                                ProcessRawData();
                                break;
                            }
                            else if (_numberOfPointsReceived >= TotalPointCount)
                            {
                                // Final record of the whole step: marks normal termination and
                                // completes the last zone the same way.
                                TerminationReason = StepTerminationReason.Normal;
                                StoreExtrapolatedData(_currentResults);
                                ProcessRawData();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one record directly at the next row, mapping channels by position: 0 time, 1
        /// temperature, 2 torque, 3 velocity, 4 normal force, 5 displacement, 6 gap; the first row
        /// also sets the zone's displacement at start.
        /// </summary>
        protected virtual void StoreData(PtData record, ResultsMatrix results)
        {
            int nextIndex = results.PointCount;
            results.AddPoint();

            SetValueInResults(results, VariableConstants.ZoneTimeSeconds, nextIndex, record.GetValue(0) - _timeOffset);
            SetValueInResults(results, VariableConstants.Temperature, nextIndex, record.GetValue(1));
            double displacement = record.GetValue(5);
            if (nextIndex == 0)
            {
                results.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetNumericValue(displacement);
            }
            SetValueInResults(results, VariableConstants.Displacement, nextIndex, displacement);
            SetValueInResults(results, VariableConstants.NormalForce, nextIndex, record.GetValue(4));
            SetValueInResults(results, VariableConstants.Velocity, nextIndex, record.GetValue(3));
            SetValueInResults(results, VariableConstants.Gap, nextIndex, record.GetValue(6));
            SetValueInResults(results, VariableConstants.Torque, nextIndex, record.GetValue(2));

            results.Zone.BackupPoint(nextIndex);
        }

        /// <summary>
        /// Resamples each record onto the zone's time grid and also keeps the record in the raw
        /// matrix. The first record of a zone resets the cache and grid count and creates the raw
        /// matrix: at factory user level as a results zone named after the current zone plus
        /// "-raw", otherwise as an in-memory matrix.
        /// </summary>
        protected virtual void StoreInterpolatedData(PtData record, ResultsMatrix results)
        {
            int nextIndex = results.PointCount;
            if (nextIndex == 0)
            {
                _cachedData2 = null;
                _adjustedPointCount = 0;

                if (MainApp.App.UserLevel == UserLevels.Factory)
                {
                    AddResults(LastResultsZone.Name + "-raw", ProcedureType, RampType, global::CalroVex.CommonComponents.ResultsHandler.ResultsFile.AddDefaultVariables.None, false, false);
                    _rawDataMatrix = LastResults;
                }
                else
                {
                    _rawDataMatrix = new ResultsMatrix();
                    _rawDataMatrix.CalculatorActive = false;
                    _rawDataMatrix.AddVariable(VariableConstants.ZoneTimeSeconds);
                    _rawDataMatrix.AddVariable(VariableConstants.Temperature);
                    _rawDataMatrix.AddVariable(VariableConstants.Displacement);
                    _rawDataMatrix.AddVariable(VariableConstants.Gap);
                    _rawDataMatrix.AddVariable(VariableConstants.NormalForce);
                    _rawDataMatrix.AddVariable(VariableConstants.Velocity);
                    _rawDataMatrix.AddVariable(VariableConstants.Torque);
                }

                // The first record's displacement becomes the zone's displacement at start, and is
                // copied to the raw zone when that is a results zone.
                double displacement = record.GetValue(5);
                results.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetNumericValue(displacement);
                if (MainApp.App.UserLevel == UserLevels.Factory)
                {
                    _rawDataMatrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetNumericValue(displacement);
                }
            }

            // Shifts the two-record window: the previous record becomes the start of the
            // interpolation line and the new record its end.
            _cachedData1 = _cachedData2;
            _cachedData2 = record;
            // -1 marks that there is no previous record, so grid time 0 always lies after it.
            double adjustedDataTime1 = _cachedData1 == null ? -1 : _cachedData1.GetValue(0) - _timeOffset;
            double adjustedDataTime2 = _cachedData2.GetValue(0) - _timeOffset;

            // Adds a grid point for each grid time count*rate that lies after t1 and not after t2,
            // stamping the added point (count+1)*rate. A first record at 0.05 s adds the point at
            // 0.1 s with that record's values; a next record at 0.15 s adds 0.2 s on the line
            // through both records.
            while (adjustedDataTime1 < _adjustedSampleRate * _adjustedPointCount &&
                    adjustedDataTime2 >= _adjustedSampleRate * _adjustedPointCount)
            {
                AddAdjustedPointInResults(results, adjustedDataTime1, adjustedDataTime2, _adjustedSampleRate * (_adjustedPointCount + 1));
                ++_adjustedPointCount;
            }

            // Backs up the row index that was next before this record's grid points were added.
            results.Zone.BackupPoint(nextIndex);

            // The raw matrix receives every accepted record with only the time offset removed,
            // including channels 7 to 10.
            nextIndex = _rawDataMatrix.PointCount;
            _rawDataMatrix.AddPoint();

            SetValueInResults(_rawDataMatrix, VariableConstants.ZoneTimeSeconds, nextIndex, record.GetValue(0) - _timeOffset);
            SetValueInResults(_rawDataMatrix, VariableConstants.Temperature, nextIndex, record.GetValue(1));
            SetValueInResults(_rawDataMatrix, VariableConstants.Displacement, nextIndex, record.GetValue(5));
            SetValueInResults(_rawDataMatrix, VariableConstants.NormalForce, nextIndex, record.GetValue(4));
            SetValueInResults(_rawDataMatrix, VariableConstants.Velocity, nextIndex, record.GetValue(3));
            SetValueInResults(_rawDataMatrix, VariableConstants.Gap, nextIndex, record.GetValue(6));
            SetValueInResults(_rawDataMatrix, VariableConstants.Torque, nextIndex, record.GetValue(2));
            SetValueInResults(_rawDataMatrix, ARVariableConstants.UppHeatSinkTemperature, nextIndex, record.GetValue(7));
            SetValueInResults(_rawDataMatrix, ARVariableConstants.LppHeatSinkTemperature, nextIndex, record.GetValue(8));
            SetValueInResults(_rawDataMatrix, ARVariableConstants.CirculatorSetTemperature, nextIndex, record.GetValue(9));
            SetValueInResults(_rawDataMatrix, ARVariableConstants.CirculatorTemperature, nextIndex, record.GetValue(10));
        }

        /// <summary>
        /// Called when a zone is complete: continues the line through the last two records until
        /// the grid covers the phase time. With RecoveryTime 120 and 1150 grid points already
        /// written, it adds points until the count reaches about 1200, the last near 120 s.
        /// </summary>
        private void StoreExtrapolatedData(ResultsMatrix results)
        {
            double adjustedDataTime1 = _cachedData1 == null ? -1 : _cachedData1.GetValue(0) - _timeOffset;
            double adjustedDataTime2 = _cachedData2.GetValue(0) - _timeOffset;
            double zoneTime = !_isRecovery ? CreepTime : RecoveryTime;

            while ((_adjustedPointCount * _adjustedSampleRate) < zoneTime)
            {
                AddAdjustedPointInResults(results, adjustedDataTime1, adjustedDataTime2, _adjustedSampleRate * (_adjustedPointCount + 1));
                ++_adjustedPointCount;
            }
        }

        /// <summary>
        /// Appends one resampled row. The time column is the grid time itself and every other
        /// channel comes from the interpolated point. Accessories may then store their own values
        /// for the row, and they are passed the earlier record's time.
        /// </summary>
        private void AddAdjustedPointInResults(ResultsMatrix results, double time1, double time2, double adjustedZoneTime)
        {
            int nextIndex = results.PointCount;
            results.AddPoint();

            PtData point = GetAdjustedPoint(adjustedZoneTime, time1, time2);

            SetValueInResults(results, VariableConstants.ZoneTimeSeconds, nextIndex, adjustedZoneTime);
            SetValueInResults(results, VariableConstants.Temperature, nextIndex, point.GetValue(1));
            SetValueInResults(results, VariableConstants.Displacement, nextIndex, point.GetValue(5));
            SetValueInResults(results, VariableConstants.NormalForce, nextIndex, point.GetValue(4));
            SetValueInResults(results, VariableConstants.Velocity, nextIndex, point.GetValue(3));
            SetValueInResults(results, VariableConstants.Gap, nextIndex, point.GetValue(6));
            SetValueInResults(results, VariableConstants.Torque, nextIndex, point.GetValue(2));
            SetValueInResults(results, ARVariableConstants.UppHeatSinkTemperature, nextIndex, point.GetValue(7));
            SetValueInResults(results, ARVariableConstants.LppHeatSinkTemperature, nextIndex, point.GetValue(8));
            SetValueInResults(results, ARVariableConstants.CirculatorSetTemperature, nextIndex, point.GetValue(9));
            SetValueInResults(results, ARVariableConstants.CirculatorTemperature, nextIndex, point.GetValue(10));

            if (Accessories != null)
            {
                Accessories.StoreValuesIfRequired(results, nextIndex, time1, StepStartTime, RunTrail, point, true);
            }

            results.Zone.BackupPoint(nextIndex);
        }

        /// <summary>
        /// Value of one channel at the grid time, on the line through the two cached records; with
        /// only one record the value is that record's. For example, 2.0 at 0.05 s and 4.0 at 0.15 s
        /// give slope 20, intercept 1 and 6.0 at 0.25 s.
        /// </summary>
        private double GetAdjustedValue(double adjustedZoneTime, double time1, double time2, int index)
        {
            if (_cachedData1 == null)
            {
                return _cachedData2.GetValue(index);
            }
            else
            {
                double slope = (_cachedData2.GetValue(index) - _cachedData1.GetValue(index)) / (time2 - time1);
                double yIntercept = _cachedData2.GetValue(index) - slope * time2;

                return slope * adjustedZoneTime + yIntercept;
            }
        }

        /// <summary>
        /// Builds a point with the latest record's channel count, flags and standard-value count,
        /// with each channel interpolated.
        /// </summary>
        private PtData GetAdjustedPoint(double adjustedZoneTime, double time1, double time2)
        {
            int dataSize = _cachedData2.Count;
            PtData point = new PtData(new List<double>(dataSize), _cachedData2.DataFlags, _cachedData2.StandardValuesCount);

            for (int i = 0; i < dataSize; ++i)
            {
                point.SetValue(i, GetAdjustedValue(adjustedZoneTime, time1, time2, i));
            }

            return point;
        }

        /// <summary>
        /// Below factory level, the in-memory raw matrix is attached to the last zone as raw data
        /// with notifications suppressed; at factory level it already exists as its own results
        /// zone.
        /// </summary>
        private void ProcessRawData()
        {
            if (MainApp.App.UserLevel != UserLevels.Factory)
            {
                LastResultsZone.AddAttachment(new Attachment(AttachmentType.RawData, _rawDataMatrix, AttachmentVisualNotification.SuppressAlways));
            }
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            return _temperatureHandler.GetRequiredTemperature();
        }

        /// <summary>
        /// Returns NaN when the step was built by a constructor that does not create the
        /// temperature handler.
        /// </summary>
        public override double GetMaxTemperature()
        {
            if (_temperatureHandler != null)
                return _temperatureHandler.GetMaxTemperature();

            return Double.NaN;
        }

        /// <summary>
        /// The reader is disposed only on an explicit dispose and is then cleared, so a repeated
        /// call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (DataReader != null)
                {
                    DataReader.Dispose();
                    DataReader = null;
                }

            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Alternates creep and recovery. The time offset grows by the duration of the phase
        /// that just ended, so each zone's times start near zero. The repeat number goes up only after a
        /// recovery phase.
        /// </summary>
        private void CreateNextZone()
        {
            // With a 60 s creep and a 120 s recovery, the offset is 60 after the first creep;
            // after the first recovery it is 180 and the repeat number is 1, so the next creep
            // zone is named for cycle 2.
            if (!_isRecovery)
            {
                _isRecovery = true;
                _numberOfPointsRequiredInCurve = _recoveryPointCount;
                _timeOffset += CreepTime;
            }
            else
            {
                _isRecovery = false;
                _numberOfPointsRequiredInCurve = _creepPointCount;
                _timeOffset += RecoveryTime;
                _repeatNumber++;
            }
            // CreateResults reads the flag, repeat number and offset just updated, so it must run
            // after them.
            CreateResults();
        }

        /// <summary>
        /// Torque control needs no comms. Stress control reads the gap and converts through the
        /// instrument, leaving the value NaN if the gap read fails.
        /// </summary>
        private ActualCommsError GetAppliedValue(out double appliedValue)
        {
            ActualCommsError appliedValueError = ActualCommsError.NoError;

            appliedValue = double.NaN;

            if (ControllingTorque)
            {
                appliedValue = GetParameter(RheologyScalarIds.ProcedureTorque);
            }
            else
            {
                double stress = GetParameter(RheologyScalarIds.ProcedureStress);

                CommsReply<GapValue> gap = ReadGap();
                appliedValueError = gap.CommsError;
                if (appliedValueError.IsNoError)
                {
                    appliedValue = Instrument.StressToTorque(stress, gap.Value);
                }
            }

            return appliedValueError;
        }

        public bool IsTemperatureRampStep
        {
            get { return false; }
        }

        public TemperatureInherit TemperatureInherit
        {
            get { return (TemperatureInherit) GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature); }
        }

        /// <summary>
        /// Variables shown live while the step runs, returned by RealTimeVariables.
        /// </summary>
        private static readonly Guid[] RepeatedCreepRealTimeVariables =
        {
            VariableConstants.ZoneTimeSeconds,
            VariableConstants.Temperature, 
            VariableConstants.Torque,
            VariableConstants.NormalForce,
            VariableConstants.TransientViscosity,
            VariableConstants.ShearRate,
            VariableConstants.ShearStress
        };
    }
}
