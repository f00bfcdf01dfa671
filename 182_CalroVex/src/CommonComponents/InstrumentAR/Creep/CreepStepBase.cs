/*
 * Runs a creep-type procedure step. It sends the initial temperature and may zero displacement,
 * then starts a background data reader and moves point records into a results matrix. Collection
 * stops when the step duration elapses, a termination check fires or, with steady-state sensing
 * on, equilibrium is reached. PerformStep calls CollectData, which calls ReadDataForStep, which
 * picks either a timed wait loop or a loop of sample periods that feeds a steady-state handler.
 * Subclasses start collection, create the handler, store torque and display means. PtData holds
 * one record of values at fixed positions, or a not-ready marker that sets the shared
 * _dataSynchronized flag ending fast-sampling drains.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Subclasses must implement StartDataCollection, CreateSteadyStateHandler, DisplayMeans and
    /// the abstract StoreTorqueValue. They must also set DataReader before the step runs, because
    /// CollectData skips collection entirely and returns NoError when DataReader is null.
    /// </summary>
    internal abstract class CreepStepBase : ProcedureStep, IStepGapValue, ITemperatureControlStep
    {
        /// <summary>
        /// Only the constructor taking an instrument creates this handler, so the other two
        /// constructors leave it null; GetMaxTemperature returns NaN in that case.
        /// </summary>
        private readonly SingleTemperature _temperatureHandler;

        /// <summary>
        /// Set to true by StoreData(PtData) when a not-ready record arrives after at least one
        /// point has been stored. This class never clears it. Once true, it ends the ReadPoints
        /// loop and the ReadDataUntilSynchronized loop.
        /// </summary>
        private bool _dataSynchronized;
        /// <summary>
        /// A fresh handler is created by each ReadDataSteadyState call, and ReadDataForSamplePeriod
        /// calls Calculate on it, so that method needs ReadDataSteadyState to have run first.
        /// </summary>
        private SteadyState _steadyState;
        /// <summary>
        /// Timer for the current sample period, restarted by each ReadDataForSamplePeriod call.
        /// ReadPoints reads its TimeLeft and Duration, so it must only run after this timer has
        /// been set.
        /// </summary>
        private StepTime _samplePeriodTime;

        /// <summary>
        /// Optional redirect target for stored points; while null, ActiveResults returns the step's
        /// own Results.
        /// </summary>
        private ResultsMatrix _activeResults;

        protected abstract ActualCommsError StartDataCollection();

        /// <summary>
        /// The temperature handler is built with this step as its owner, so it can read this step's
        /// temperature parameters.
        /// </summary>
        protected CreepStepBase(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            _temperatureHandler = new SingleTemperature(this);
        }

        protected CreepStepBase()
        {
        }

        protected CreepStepBase(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public override ProcedureType ProcedureType
        {
            get
            {
                return ProcedureType.Ar_Creep;
            }
        }

        public override double MaxTime
        {
            get
            {
                return Duration;
            }
        }

        public override Guid StepTerminationBoundsCheckVariableId
        {
            get
            {
                Guid guid = GetGuidParameter(ARScalarIds.ARProcedureStepTerminationVariable);
                // A stored Viscosity choice is reported as TransientViscosity for bounds checks;
                // StepTerminationEquilibriumVariableId below applies the same substitution.
                if (guid == VariableConstants.Viscosity) guid = VariableConstants.TransientViscosity;
                return guid;
            }
        }

        public override Guid StepTerminationEquilibriumVariableId
        {
            get
            {
                Guid guid = GetGuidParameter(ARScalarIds.ARProcedureStepEquilibriumVariable);
                if (guid == VariableConstants.Viscosity) guid = VariableConstants.TransientViscosity;
                return guid;
            }
        }

        protected abstract SteadyState CreateSteadyStateHandler();

        protected SingleTemperature TemperatureHandler
        {
            get
            {
                return _temperatureHandler;
            }
        }

        /// <summary>
        /// When true, ReadDataForSamplePeriod stores up to 10 points per ReadPoints call instead of
        /// 1. The end-of-step drain in ReadDataUntilSynchronized also only runs in this mode.
        /// </summary>
        protected virtual bool FastSampling
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureFastSampling);
            }
        }

        public double InitialTimeBetweenPoints
        {
            get
            {
                return GetParameter(ARScalarIds.ARProcedureInitialTimeBetweenSamples);
            }
        }

        public int NumberOfPointsBeforeAdjust
        {
            get
            {
                return GetIntParameter(ARScalarIds.ARProcedureNumberOfPointsBeforeChange);
            }
        }

        public bool DoAdjustTime
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureAdjustSampleTime);
            }
        }

        protected virtual bool UsingSteadyState
        {
            get
            {
                return GetBoolParameter(RheologyScalarIds.ProcedureSteadyStateSensing);
            }
        }

        protected double PercentTolerance
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePercentTolerance);
            }
        }

        protected double SamplePeriod
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureToleranceOverTime);
            }
        }

        protected int ConsecutiveWithinTolerance
        {
            get
            {
                return GetIntParameter(ARScalarIds.ARProcedureConsecutiveWithinTolerance);
            }
        }

        protected PtBackgroundDataReader DataReader { get; set; }

        protected ManualResetEvent EndDataCollectionEvent
        {
            get
            {
                return DataReader.EndDataCollectionEvent;
            }
        }

        protected AutoResetEvent DataAvailableEvent
        {
            get
            {
                return DataReader.DataAvailableEvent;
            }
        }

        /// <summary>
        /// Storage methods read the matrix through this property, so a subclass can send points to
        /// another matrix; assigning null restores Results.
        /// </summary>
        protected ResultsMatrix ActiveResults
        {
            get
            {
                return _activeResults ?? Results;
            }
            set
            {
                _activeResults = value;
            }
        }

        /// <summary>
        /// Registers the termination and equilibrium variable scalars under the AR-specific ids,
        /// linked to the caller's repeat scalar id.
        /// </summary>
        public static void AddStepTerminationScalars(IProcedure procedure, Guid repeatScalarsId)
        {
            AddStepTerminationScalars(procedure, ARScalarIds.ARProcedureStepTerminationVariables, ARScalarIds.ARProcedureStepTerminationVariable,
                                      ARScalarIds.ARProcedureStepEquilibriumVariables, ARScalarIds.ARProcedureStepEquilibriumVariable,
                                      repeatScalarsId, ARScalarIds.ARProcedureRepeatScalarId);
        }

        public static void InitializeDerivedStepTerminationScalars(IProcedure procedure, ArInstrument instrument)
        {
            // Both calls work on the procedure's main scalar bucket, so the procedure must
            // implement IHasScalars or the cast throws.
            ArProcedureScalarHandler.StepTerminationScalarChanged(ARScalarIds.ARProcedureStepTerminationVariables,
                                                                  ArProcedureScalarHandler.StepTerminationScalars, ((IHasScalars)procedure).ScalarPool.MainBucket);
            ArProcedureScalarHandler.StepTerminationScalarChanged(ARScalarIds.ARProcedureStepEquilibriumVariables,
                                                                  ArProcedureScalarHandler.StepEquilibriumScalars, ((IHasScalars)procedure).ScalarPool.MainBucket);
        }

        /// <summary>
        /// Returns a live value only when steady-state sensing is on and a reader exists, otherwise
        /// NaN. Each variable maps to its position in the reader's record, the same positions
        /// StoreData reads: 1 temperature, 2 torque, 3 velocity, 4 normal force, 5 displacement, 6
        /// gap. For example, Gap passes index 6. Time returns the seconds elapsed since
        /// StepStartTime, and any other variable passes index -1 to the reader.
        /// </summary>
        public override double GetStepTerminationValueToTest(Guid variableId)
        {
            if (UsingSteadyState)
            {
                if (DataReader != null)
                {
                    int index = -1;
                    if (variableId == VariableConstants.Gap) index = 6;
                    else if (variableId == VariableConstants.Temperature) index = 1;
                    else if (variableId == VariableConstants.Torque || variableId == VariableConstants.OscillatoryTorque) index = 2;
                    else if (variableId == VariableConstants.Displacement || variableId == VariableConstants.OscillatoryDisplacement) index = 5;
                    else if (variableId == VariableConstants.Velocity) index = 3;
                    else if (variableId == VariableConstants.NormalForce) index = 4;
                    else if (variableId == VariableConstants.TimeSeconds) return (DateTime.UtcNow - StepStartTime).TotalSeconds;

                    return DataReader.GetStepTerminationValueToTest(index);
                }                
            }

            return double.NaN;
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddStandardTemperatureScalars(procedure);
        }

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return 0;
        }

        public override bool AllowsAccessoryData(ArAccessoryType accessoryType)
        {
            return true;
        }

        public virtual double GetActualDuration()
        {
            return Duration;
        }

        public override double GetStepRepeatInitialValue()
        {
            return GetStepRepeatInitialValue(TemperatureHandler);
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            // MaxTime returns Duration, so this makes the step end once its configured duration
            // has been reached.
            TerminateOnMaxTime = true;
            UpdateStepTerminationType();
            return ActualCommsError.NoError;
        }

        protected override ActualCommsError SendInitialValues()
        {
            // Displacement is zeroed only after the temperature has been sent without error.
            ActualCommsError comms = SendInitialTemperature();
            if (CheckContinue(comms))
            {
                if (GetDoZeroDisplacement()) comms = ZeroDisplacement();
            }

            return comms;            
        }

        protected virtual bool GetDoZeroDisplacement()
        {
            // Displacement is only zeroed on the first repeat, and only if the last step of this type used a different ramp type
            bool result = false;
            if (IsFirstRepeat)
            {
                // The using block disposes the step that was looked up. A null result means no
                // earlier step of this type exists, and that counts as a different ramp type, so
                // displacement is zeroed.
                using (ProcedureStep lastStep = Instrument.GetLastStepOfSameType(Step))
                {
                    result = lastStep == null || lastStep.RampType != RampType;
                }
            }

            return result;
        }

        protected ActualCommsError SendInitialTemperature()
        {
            return _temperatureHandler.SendInitialTemperature();
        }

        protected virtual ActualCommsError SendSampleCommand()
        {
            // The same zero-displacement decision used in SendInitialValues is embedded in the
            // sample command, and the request returns without waiting for an instrument reply.
            string command = PtBlockDataReader.MakeSampleCommand("SAMPLE", GetDoZeroDisplacement());
            CommsRequest commsRequest = new CommsRequest(command, CommsRequestFlags.NoWaitForReply, Instrument, 1);
            ActualCommsError comms = commsRequest.Request();
            return comms;
        }

        protected override ActualCommsError PerformStep()
        {
            InitializeTimeLeftDisplay();
            // The start time is stored before collection begins, so elapsed-time termination
            // values and the time-left display measure from this point.
            StoreStartTime();
            ActualCommsError comms = CollectData();
            // The final comms status of collection decides the termination reason, which is
            // recorded on the last results zone.
            CopyTerminationReasonToLastZone(DetermineTerminationReason(comms));
            return comms;
        }

        protected ActualCommsError CollectData()
        {
            if (DataReader != null)
            {
                // DataReader.Stop runs even when StartDataCollection fails. Any error from
                // OnEndCollectData is combined with the collection result through
                // UpdateFailReason.
                ActualCommsError comms = StartDataCollection();
                if (CheckContinue(comms))
                {
                    DataReader.Start();
                    comms = ReadDataForStep();
                }
                DataReader.Stop();
                comms = ActualCommsError.UpdateFailReason(OnEndCollectData(), comms);
                return comms;
            }
            return ActualCommsError.NoError;
        }

        protected virtual ActualCommsError OnEndPerformStep()
        {
            return ActualCommsError.NoError;
        }

        protected virtual ActualCommsError OnEndCollectData()
        {
            return ActualCommsError.NoError;
        }

        protected virtual ActualCommsError ReadDataForStep()
        {
            return UsingSteadyState ? ReadDataSteadyState() : ReadDataStandard();
        }

        protected ActualCommsError ReadDataSteadyState()
        {
            bool equilibriumReached = false;
            // Each steady-state run gets a new handler, and only its first sample period is
            // flagged; ReadDataForSamplePeriod clears the flag when a period ends.
            _steadyState = CreateSteadyStateHandler();
            _steadyState.FirstSamplePeriod = true;
            ActualCommsError comms;
            do
            {
                // Each pass reads one whole sample period, tests equilibrium, shows the means and
                // checks all termination types. The loop repeats until an error occurs,
                // equilibrium is reached or the step ends.
                comms = ReadDataForSamplePeriod();
                if (CheckContinue(comms) && !HasStepEnded)
                {
                    equilibriumReached = _steadyState.TestEquilibrium();
                    DisplayMeans();
                    CheckStepEnded(TerminationValue.FromStep, StepTerminationTypes.All);
                }
            } while (CheckContinue(comms) && !equilibriumReached && !HasStepEnded);

            // If equilibrium was not reached and the step either is still running or stopped on
            // max time, data keeps being stored until synchronized. Outside fast sampling,
            // ReadDataUntilSynchronized does nothing.
            if (CheckContinue(comms) && !equilibriumReached && (!HasStepEnded || TerminationReason == StepTerminationReason.MaxTime))
            {
                comms = ReadDataUntilSynchronized();
            }

            // Subclasses receive the outcome and the handler's last mean after all reading has
            // finished, including the drain.
            OnReadDataSteadyStateEnds(equilibriumReached, _steadyState.LastMean);

            return comms;
        }

        protected virtual void OnReadDataSteadyStateEnds(bool equilibriumReached, double lastMean)
        {
        }

        protected ActualCommsError ReadDataForSamplePeriod()
        {
            ActualCommsError comms;
            // With fast sampling, each ReadPoints call returns after 10 stored points, so
            // Calculate runs once per 10 points rather than once per point.
            int maxPointsToSave = FastSampling ? 10 : 1;

            // The period timer restarts on every call, so each period runs SamplePeriod from this
            // moment, whatever time the previous period used.
            _samplePeriodTime = new StepTime(SamplePeriod, DateTime.UtcNow);
                       
            do
            {
                comms = ReadPoints(maxPointsToSave);
                if (CheckContinue(comms))
                {
                    _steadyState.Calculate();
                }
            } while (CheckContinue(comms) && _samplePeriodTime.TimeLeft > 0 && !HasStepEnded);

            _steadyState.FirstSamplePeriod = false;
            return comms;
        }

        /// <summary>
        /// Waits only when the reader's buffer is empty, using the period's duration in
        /// milliseconds as the limit. Event1 is data and Event2 is end of collection. Not-ready
        /// records are consumed but never counted. The loop runs until maxPointCount points are
        /// stored, data is synchronized, an error occurs, the step ends or the reader is gone.
        /// </summary>
        protected ActualCommsError ReadPoints(int maxPointCount)
        {
            ActualCommsError comms = ActualCommsError.NoError;
            int pointsRead = 0;

            do
            {
                if (DataReader != null && DataReader.Count == 0)
                {
                    // The remaining period time is truncated to a whole number, so a remainder
                    // below one counts as no time left and the method returns without waiting,
                    // possibly having stored no points.
                    int waitTime = (int) _samplePeriodTime.TimeLeft;
                    if (waitTime > 0)
                    {
                        WaitTerminationReason waitReason;
                        using (WaitTimeHandler waitHandler = new WaitTimeHandler(_samplePeriodTime.Duration*1000, null, AllowUserOverride.No, Instrument))
                        {
                            waitHandler.Event1 = DataAvailableEvent;
                            waitHandler.Event2 = EndDataCollectionEvent;
                            waitHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.None;
                            waitHandler.ShowTimeToGo = false;
                            // Equilibrium is left out of the termination types tested while
                            // waiting, because ReadDataSteadyState tests it after each complete
                            // sample period.
                            waitReason = WaitForTime(waitHandler, _samplePeriodTime.Duration * 1000, _samplePeriodTime.StartTime,
                                                     StepTerminationTypes.AllExceptEquilibrium);
                        }

                        System.Diagnostics.Trace.WriteLine("After wait for time " + waitReason.ToString());
                        if (waitReason == WaitTerminationReason.TimeExpired)
                        {
                            System.Diagnostics.Trace.WriteLine("Creep Step completed - timed out");
                        }
                        else if (waitReason == WaitTerminationReason.Event1)
                        {
                            System.Diagnostics.Trace.WriteLine("Creep wait - data available " + DataReader.Count.ToString());
                        }
                        else
                        {
                            // Data collection must have terminated, so get out of here
                            comms = DataReader.RequestError;
                            if (RequireAbortStep) comms = ActualCommsError.UserAbort;
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (CheckContinue(comms) && DataReader != null && DataReader.Count > 0 && !HasStepEnded)
                {
                    // Breaking once maxPointCount is reached leaves any records still buffered for
                    // the next ReadPoints call.
                    for (int i=0; i<DataReader.Count;i++)
                    {
                       bool notReady = StoreData(DataReader.GetData());
                       if (!notReady)
                       {
                           pointsRead++;
                           if (pointsRead >= maxPointCount) break;
                       }
                    }
                }
            } while (pointsRead < maxPointCount && !_dataSynchronized && CheckContinue(comms) && !HasStepEnded && DataReader != null);

            return comms;
        }

        protected virtual ActualCommsError ReadDataStandard()
        {
            // Duration comes from GetActualDuration, so a subclass can shorten or lengthen
            // standard collection without overriding this method.
            return ReadDataStandard(GetActualDuration());
        }

        /// <summary>
        /// Waits on data, end of collection and user abort, recomputing the remaining time each
        /// pass; a timeout just loops again. Index 0 stores everything buffered, and index 1 or 2
        /// leaves the loop, with UserAbort set if an abort is pending. When time runs out, fast
        /// sampling drains until synchronized. After the loop, a still-good status takes the
        /// reader's RequestError, and another drain runs if data is still not synchronized.
        /// </summary>
        protected virtual ActualCommsError ReadDataStandard(double duration)
        {
            ActualCommsError comms = ActualCommsError.NoError;
            if (DataReader != null)
            {
                WaitHandle[] handles = new WaitHandle[] { DataAvailableEvent, EndDataCollectionEvent, Instrument.UserAbortEvent };
                StepTime timeToRun = new StepTime(duration, DateTime.UtcNow);
                while (!RequireAbortStep && !HasStepEnded)
                {
                    int waitTime = (int) timeToRun.TimeLeft;
                    if (waitTime > 0)
                    {
                        // WaitAny returns the index of the signalled handle, so 0 is
                        // DataAvailableEvent; WaitTimeout means the remaining time passed with no
                        // signal.
                        int waitResult = WaitHandle.WaitAny(handles, waitTime, false);
                        if (waitResult == 0)
                        {
                            // Data available
                            if (DataReader.Count > 0)
                            {
                                StoreAllData();
                            }
                        }
                        else if (waitResult != WaitHandle.WaitTimeout)
                        {
                            // Data collection has terminated
                            if (RequireAbortStep) comms = ActualCommsError.UserAbort;
                            break;
                        }
                    }
                    else
                    {
                        if (!_dataSynchronized && FastSampling)
                        {
                            System.Diagnostics.Trace.WriteLine("Standard step end data sync " + _dataSynchronized.ToString());
                            comms = ReadDataUntilSynchronized();
                        }
                        break;
                    }
                }

                if (CheckContinue(comms))
                {
                    comms = DataReader.RequestError;
                }

                if (CheckContinue(comms) && !_dataSynchronized && FastSampling)
                {
                    System.Diagnostics.Trace.WriteLine("Standard step end data sync(2) ");
                    comms = ReadDataUntilSynchronized();
                }
            }
            return comms;
        }

        /// <returns>True if the record is not ready - can be ignored</returns>
        protected bool StoreData(PtData record)
        {
            ResultsMatrix results = ActiveResults;
            if (results != null)
            {
                using (Transaction.On(results))
                {
                    if (record.NotReady)
                    {
                        if (results.PointCount > 0) _dataSynchronized = true;
                        return true;
                    }

                    StoreData(record, results);
                }
            }

            return record.NotReady;
        }

        /// <summary>
        /// The whole buffered batch is stored under one transaction. After each record, termination
        /// is checked against the matrix, and on a hit the loop stops with the remaining records
        /// left in the reader.
        /// </summary>
        protected virtual void StoreAllData()
        {
            ResultsMatrix results = ActiveResults;
            if (results != null && DataReader != null && DataReader.Count > 0)
            {
                using (Transaction.On(results))
                {
                    while (DataReader.Count > 0)
                    {
                        StoreData(DataReader.GetData());
                        if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All)) break;
                    }
                }
            }            
        }

        /// <summary>
        /// Record positions used here are 0 zone time in seconds, 1 temperature, 3 velocity, 4
        /// normal force, 5 displacement, 6 gap and 7 to 10 heat sink and circulator temperatures;
        /// torque is stored by the subclass. The new point's index is the count before AddPoint, so
        /// with 3 points stored the new point gets index 3.
        /// </summary>
        protected virtual void StoreData(PtData record, ResultsMatrix results)
        {
            int pointIndex = results.PointCount;

            results.AddPoint();
            double startSeconds = record.GetValue(0);
            SetValueInResults(results, VariableConstants.ZoneTimeSeconds, pointIndex, startSeconds);
            SetValueInResults(results, VariableConstants.Temperature, pointIndex, record.GetValue(1));

            SetValueInResults(results, ARVariableConstants.UppHeatSinkTemperature, pointIndex, record.GetValue(7));
            SetValueInResults(results, ARVariableConstants.LppHeatSinkTemperature, pointIndex, record.GetValue(8));
            SetValueInResults(results, ARVariableConstants.CirculatorSetTemperature, pointIndex, record.GetValue(9));
            SetValueInResults(results, ARVariableConstants.CirculatorTemperature, pointIndex, record.GetValue(10));

            double value = record.GetValue(5);
            // The first point's displacement is also saved as the zone's DisplacementAtStart
            // scalar, narrowed to float.
            if (pointIndex == 0) ((IHasScalars)results.Zone).ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetNumericValue((float) value);
            SetValueInResults(results, VariableConstants.Displacement, pointIndex, value);

            StoreNormalForceValue(record, results, pointIndex);

            value = record.GetValue(3);
            // When accessories are present, velocity passes through their adjustment before it is
            // stored.
            if (Accessories != null) value = Accessories.AdjustValueToStore(value, VariableConstants.Velocity);
            SetValueInResults(results, VariableConstants.Velocity, pointIndex, value);

            StoreGapValue(record, results, pointIndex);
            StoreTorqueValue(record, results, pointIndex);

            if (Accessories != null)
            {
                // Accessory values are stored after the standard variables, so they are written to
                // the same point index.
                Accessories.StoreValuesIfRequired(results, pointIndex, startSeconds, StepStartTime, RunTrail, record, true);
            }

            StoreImageIfRequired(pointIndex, results);

            ((IResultsZoneMain)results.Zone).BackupPoint(pointIndex);
        }

        /// <summary>
        /// Virtual so a subclass can take normal force from another source or adjust it before
        /// storing.
        /// </summary>
        protected virtual void StoreNormalForceValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            SetValueInResults(results, VariableConstants.NormalForce, pointIndex, record.GetValue(4));
        }

        /// <summary>
        /// Virtual so a subclass can take the gap from another source or adjust it before storing.
        /// </summary>
        protected virtual void StoreGapValue(PtData record, ResultsMatrix results, int pointIndex)
        {
            SetValueInResults(results, VariableConstants.Gap, pointIndex, record.GetValue(6));
        }

        protected abstract void DisplayMeans();

        protected abstract void StoreTorqueValue(PtData record, ResultsMatrix results, int pointIndex);

        /// <summary>
        /// Helper for subclass torque overrides. At point 0 it also records the TorqueAtStart zone
        /// scalar, as float.
        /// </summary>
        protected static void StoreTorqueValue(double torque, ResultsMatrix results, int pointIndex)
        {
            SetValueInResults(results, VariableConstants.Torque, pointIndex, torque);
            if (pointIndex == 0) ((IHasScalars)results.Zone).ScalarPool.MainBucket[ScalarIds.TorqueAtStart].SetNumericValue((float)torque);
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            return _temperatureHandler.GetRequiredTemperature();
        }

        public override double GetMaxTemperature()
        {
            if (_temperatureHandler != null) return _temperatureHandler.GetMaxTemperature();

            return double.NaN;
        }

        protected static void AddSteadyStateScalars(IProcedure procedure)
        {
            AddScalar(procedure, RheologyScalarIds.ProcedureSteadyStateSensing);
            AddScalar(procedure, RheologyScalarIds.ProcedurePercentTolerance);
            AddScalar(procedure, RheologyScalarIds.ProcedureToleranceOverTime);
            AddScalar(procedure, ARScalarIds.ARProcedureConsecutiveWithinTolerance);
        }

        protected static void AddFastSamplingScalars(IProcedure procedure)
        {
            AddScalar(procedure, ARScalarIds.ARProcedureFastSampling);
            AddScalar(procedure, ARScalarIds.ARProcedureInitialTimeBetweenSamples);
            AddScalar(procedure, ARScalarIds.ARProcedureAdjustSampleTime);
            AddScalar(procedure, ARScalarIds.ARProcedureNumberOfPointsBeforeChange);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The reader is set to null after disposal, so later collection calls see no
                // reader and skip their work.
                if (DataReader != null)
                {
                    DataReader.Dispose();
                    DataReader = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only in fast sampling. The wait has no timeout: it blocks until data arrives, collection
        /// ends or the user aborts, and it returns only once data is synchronized, collection has
        /// ended or an abort is requested.
        /// </summary>
        private ActualCommsError ReadDataUntilSynchronized()
        {
            ActualCommsError comms = ActualCommsError.NoError;
            if (FastSampling && DataReader != null)
            {
                WaitHandle[] handles = new WaitHandle[] { DataAvailableEvent, EndDataCollectionEvent, Instrument.UserAbortEvent };
                while (!RequireAbortStep && !_dataSynchronized)
                {
                    int waitResult = WaitHandle.WaitAny(handles);

                    if (waitResult == 0)
                    {
                        // Data available
                        if (DataReader.Count > 0)
                        {
                            StoreAllData();
                        }
                    }
                    else
                    {
                        // Data collection has terminated
                        if (RequireAbortStep) comms = ActualCommsError.UserAbort;
                        break;
                    }
                }
            }

            return comms;
        }

        /// <summary>
        /// Sends the reader's initial values only when DataReader is a LocalCreepDataReader; any
        /// other reader type returns NoError without sending.
        /// </summary>
        protected ActualCommsError SendLocalDataReaderInitialValues()
        {
            ActualCommsError comms = ActualCommsError.NoError;
            LocalCreepDataReader localDataReader = DataReader as LocalCreepDataReader;
            if (localDataReader != null)
            {
                comms = localDataReader.SendInitialValues();
            }

            return comms;
        }

        public bool IsTemperatureRampStep
        {
            get
            {
                return false;
            }
        }

        public TemperatureInherit TemperatureInherit
        {
            get
            {
                // The stored integer parameter is cast straight to the enum.
                return (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature);
            }
        }
    }

    /// <summary>
    /// Holds one record of values at fixed positions. The parameterless constructor makes a
    /// not-ready marker with no list, and every member checks _notReady first, so the missing list
    /// is never read.
    /// </summary>
    internal class PtData : IArBlockData
    {
        private readonly List<double> _data;
        private readonly bool _notReady;

        public PtData(List<double> data, DataConfigureSettings dataFlags, int standardValuesCount)
        {
            _data = data;
            DataFlags = dataFlags;
            StandardValuesCount = standardValuesCount;
        }

        public PtData()
        {
            _notReady = true;
        }

        public bool NotReady
        {
            get
            {
                return _notReady;
            }
        }

        public int Count
        {
            get
            {
                // A not-ready marker reports zero values.
                return _notReady ? 0 : _data.Count;
            }
        }

        public int StandardValuesCount { get; private set; }

        public DataConfigureSettings DataFlags { get; private set; }

        public double GetValue(int index)
        {
            // A marker, or an index at or past the end, gives NaN instead of throwing.
            return _notReady || index >= _data.Count ? double.NaN : _data[index];
        }

        /// <summary>
        /// Writing past the end pads with NaN up to the index. For example, with 3 values, index 5
        /// adds NaN at positions 3 and 4, then the value at 5. It returns the stored value, or NaN
        /// for a marker, which ignores the write.
        /// </summary>
        public double SetValue(int index, double value)
        {
            if (!_notReady)
            {
                if (index < _data.Count)
                {
                    _data[index] = value;
                }
                else
                {
                    while (_data.Count < index)
                    {
                        _data.Add(double.NaN);
                    }
                    _data.Add(value);
                }
            }
            
            return _notReady ? double.NaN : _data[index];
        }
    }
}
