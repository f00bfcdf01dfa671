/*
 * Runs a stepwise powder compression: a list of target normal forces is built from the stress
 * increment and the maximum stress, and each target is applied and then held for an equilibration
 * time. While PerformStep drives the compressions on the calling thread, a background thread
 * (DataReader) polls the instrument about once a second and appends each point to the current
 * results. Each target after the first opens a new results zone, and a shared lock keeps the
 * reader from writing into a zone while that zone is being created. A manual-reset event both
 * stops the reader and wakes it from its wait. PerformStep signals that event and joins the thread
 * before merging any reader failure into its own result.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using VariableConstants = CalroVex.CommonComponents.Variables.VariableConstants;

namespace CalroVex.Rheology.AR.InstrumentAR.Powder
{
    // Compress sample until stress is reached.
    internal class PowderCompressibilityStep : ProcedureStep
    {
        #region Variables

        /// <summary>
        /// Failure reported by the reader thread; it is reset to no error at the start of
        /// PerformStep and read only after the thread has been joined.
        /// </summary>
        private volatile object _dataReadFailReason;

        /// <summary>
        /// Signalled once data collection must stop; it is polled through EndDataCollection and
        /// also handed to the point-interval wait, so a pending wait ends as soon as it is set.
        /// </summary>
        private readonly ManualResetEvent _endDataCollectionEvent = new ManualResetEvent(false);

        /// <summary>
        /// Set once the event has been disposed; it is read and written across threads, so after
        /// disposal the event is never touched again.
        /// </summary>
        private volatile bool _alreadyDisposed;

        /// <summary>
        /// Seconds from the step start to the creation of the current results zone, subtracted from
        /// each stored zone time so every zone starts its own time axis; it is zero for the first
        /// zone.
        /// </summary>
        private double _timeOffset;

        /// <summary>
        /// Guards LastResults: PerformStep holds it while adding a new zone, and StoreData holds it
        /// while writing a point.
        /// </summary>
        private object lockObj = new object();

        private static readonly Guid[] CompressibilityRealTimeVariables = new Guid[]
                                                                         {
                                                                             VariableConstants.ZoneTimeSeconds,
                                                                             VariableConstants.Temperature,
                                                                             VariableConstants.Gap,
                                                                             VariableConstants.NormalStress
                                                                         };

        #endregion

        /// <summary>
        /// Passed as both gap-change limits to SetNormalForceAndWait in PerformCompression.
        /// </summary>
        public const double MaxGapChange = 0.2;
        /// <summary>
        /// Also used when building the force list, where a step that lands within this of the
        /// maximum is replaced by the maximum itself.
        /// </summary>
        public const double Tolerance = 0.01;

        public PowderCompressibilityStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            TemperatureHandler = new SingleTemperature(this);
        }

        public override ProcedureType ProcedureType => ProcedureType.PowderCompressibilityStep;

        public override int RampType => (int)ArRampType.PowderCompressibilityStep;
        public override Guid[] RealTimeVariables => CompressibilityRealTimeVariables;

        public bool InheritNormalStress => GetBoolParameter(ARScalarIds.ARProcedurePowderCompressibilityInheritNornalStress);

        public double InitialGap => GetParameter(ARScalarIds.ARProcedurePowderTestGap);

        /// <summary>
        /// Reads true after disposal or once the event is signalled; the zero-timeout WaitOne only
        /// polls and never blocks. Writing true signals the event and writing false resets it, and
        /// writes after disposal are ignored.
        /// </summary>
        private bool EndDataCollection
        {
            get { return _alreadyDisposed || _endDataCollectionEvent.WaitOne(0, false); }
            set
            {
                if (!_alreadyDisposed)
                {
                    if (value)
                        _endDataCollectionEvent.Set();
                    else
                        _endDataCollectionEvent.Reset();
                }
            }
        }

        public SingleTemperature TemperatureHandler { get; private set; }

        public override int GetActualPointCount(FullDecade fullDecades) => 0;

        public override double GetMaxTemperature()
        {
            return TemperatureHandler.GetMaxTemperature();
        }

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            InitializeProcedureParameters(procedure, instrument);
        }

        protected override CommsReply<double> GetRequiredTemperature()
        {
            return TemperatureHandler.GetRequiredTemperature();
        }

        protected override ActualCommsError InitializeParametersForRun()
        {
            // PtAll is always requested, and each heat-sink or circulator diagnostic selected in
            // DiagnosticSignals adds its own flag, e.g. choosing both circulator signals requests
            // PtAll plus the two circulator flags.
            DataConfigureSettings requestSettings = DataConfigureSettings.PtAll;
            if ((DiagnosticSignals & DiagnosticSignals.UppHeatSinkTemperature) != 0)
                requestSettings |= DataConfigureSettings.GTUppHeatSinkTemperature;
            if ((DiagnosticSignals & DiagnosticSignals.LppHeatSinkTemperature) != 0)
                requestSettings |= DataConfigureSettings.GTLppHeatSinkTemperature;
            if ((DiagnosticSignals & DiagnosticSignals.CirculatorSetTemperature) != 0)
                requestSettings |= DataConfigureSettings.GTCirculatorSetTemperature;
            if ((DiagnosticSignals & DiagnosticSignals.CirculatorTemperature) != 0)
                requestSettings |= DataConfigureSettings.GTCirculatorTemperature;
            return SendDataConfigure(requestSettings);
        }

        protected override ActualCommsError SendInitialValues()
        {
            // Torque and velocity are zeroed and the temperature is sent before any gap move; each
            // call runs only if the previous one succeeded, so the first failure is the one
            // returned.
            ActualCommsError failReason = Instrument.MotorControlInternal.SetTorque(0,
                CommsRequestFlags.Queue);
            if (CheckContinue(failReason))
                failReason = Instrument.MotorControlInternal.SetVelocity(0,
                    CommsRequestFlags.Queue);
            if (CheckContinue(failReason))
                failReason = TemperatureHandler.SendInitialTemperature();
            // When normal stress is inherited, the sample is left at its current gap so
            // compression carries on from the previous state; otherwise the plates first go to the
            // configured test gap.
            if (CheckContinue(failReason) && !InheritNormalStress)
                failReason = GoToInitialGap();
            return failReason;
        }

        protected override ActualCommsError PerformStep()
        {
            StoreStartTime();

            // Cleared before the reader starts, so a failure stored by an earlier call cannot leak
            // into this one.
            _dataReadFailReason = ActualCommsError.NoError;

            List<double> normalForceList;
            ActualCommsError failReason = GetNormalForceList(out normalForceList);
            if (CheckContinue(failReason))
            {
                double equilibrateTime = GetParameter(ARScalarIds.ARProcedurePowderCompressibilityEquilibrationTime);

                // Runs as a background thread and is always joined in the finally block below.
                Thread thread = new Thread(DataReader)
                {
                    Name = "Compressibility data",
                    IsBackground = true
                };

                // The first zone uses the results that exist when the step starts, with times
                // measured from the step start itself.
                _timeOffset = 0;

                try
                {
                    thread.Start();

                    // The loop also ends when the reader has ended collection, for example after a
                    // read failure, because CheckStepCanContinue tests the end event as well as
                    // the fail reason.
                    for (int index = 0, total = normalForceList.Count; index < total && CheckStepCanContinue(failReason); index++)
                    {
                        // Each target after the first gets its own uniquely named results zone;
                        // the lock keeps the reader from storing a point while LastResults is
                        // being replaced.
                        if (index != 0)
                        {
                            lock (lockObj)
                            {
                                AddResults(GetUniqueStepName(Name));

                                DateTime lastPointWasTaken = DateTime.UtcNow;
                                LastResults.Zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue((DateTime.UtcNow - TestStartTime).TotalSeconds);

                                // Example: a zone created 120 s after the step start sets the
                                // offset to 120, so a point whose zone time is 125 s is stored as
                                // 5 s.
                                _timeOffset = (lastPointWasTaken - StepStartTime).TotalSeconds;
                            }
                        }

                        // Blocks until the target force is reached and the equilibration time has
                        // passed, or returns a failure that stops the loop.
                        failReason = PerformCompression(normalForceList[index], equilibrateTime);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are reported without a dialog, and failReason keeps its last
                    // value.
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.ERROR, 10126, "", ex, false);
                }
                finally
                {
                    // Runs even after an exception, so the reader always leaves its wait and its
                    // loop; Join then guarantees the reader's final failure value is written
                    // before it is read.
                    EndDataCollection = true;
                    thread.Join();
                    failReason = ActualCommsError.UpdateFailReason((ActualCommsError)_dataReadFailReason, failReason);
                }
            }
            return failReason;
        }

        protected override void Dispose(bool disposing)
        {
            // Check the guarantees for this method call to see if it is safe to interact with native objects.
            if (disposing && !_alreadyDisposed)
            {
                _endDataCollectionEvent.Dispose();
                _alreadyDisposed = true;
            }

            base.Dispose(disposing);
        }

        #region Support methods

        public static void InitializeProcedureParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddStandardTemperatureScalars(procedure);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderTestGap, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderCompressibilityInheritNornalStress, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderCompressibilityNormalStressIncrement, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderCompressibilityMaxNormalStress, instrument);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderCompressibilityEquilibrationTime, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureImageTime, instrument);
        }

        private ActualCommsError PerformCompression(double normalForce, double equilibrateTime)
        {
            // Drives the sample in compression toward the target force; the equilibration wait
            // follows only when this succeeded and collection has not been ended.
            ActualCommsError failReason = Instrument.GapControlInternal.SetNormalForceAndWait(
                TensionOrCompression.Compression, normalForce,
                MaxGapChange, MaxGapChange, Tolerance, Resources.WaitingForNormalStress);

            if (CheckStepCanContinue(failReason))
            {
                using (WaitTimeHandler waitTimeHandler = new WaitTimeHandler(equilibrateTime, Resources.Equilibrating,
                                                                     AllowUserOverride.Yes, Instrument))
                {
                    waitTimeHandler.ShowTimeToGo = true;
                    waitTimeHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.Replace;
                    WaitTerminationReason terminationReason = WaitForTime(waitTimeHandler, equilibrateTime * 1000, 
                                                                DateTime.UtcNow, StepTerminationTypes.MaxTime);
                    // Any termination reason other than Complete is reported as UserAbort.
                    if (terminationReason != WaitTerminationReason.Complete)
                        failReason = ActualCommsError.UserAbort;
                }
            }
            return failReason;
        }

        private bool CheckStepCanContinue(ActualCommsError failReason)
        {
            return CheckContinue(failReason) && !EndDataCollection;
        }

        /// <summary>
        /// Builds the ascending list of target normal forces, converting the stress increment and
        /// the maximum stress to forces for this instrument.
        /// </summary>
        private ActualCommsError GetNormalForceList(out List<double> normalForceList)
        {
            ActualCommsError error = ActualCommsError.NoError;
            normalForceList = new List<double>();

            double normalForceIncrement = ArInstrumentConversion.NormalStressToNormalForce(
                GetParameter(ARScalarIds.ARProcedurePowderCompressibilityNormalStressIncrement), Instrument);
            double currentNormalForce;
            // With inherited stress, the list starts one increment above the last force set on the
            // instrument; otherwise the first target is the increment itself.
            if (InheritNormalStress)
            {
                double lastForceSet, lastFeedback, lastError;
                int lastSlack;
                error = Instrument.GapControlInternal.GetLastSetNormalForce(out currentNormalForce, out lastForceSet,
                    out lastFeedback, out lastError, out lastSlack);
                currentNormalForce += normalForceIncrement;
            }
            else
            {
                currentNormalForce = normalForceIncrement;
            }
            double maxNormalForce = ArInstrumentConversion.NormalStressToNormalForce(
                GetParameter(ARScalarIds.ARProcedurePowderCompressibilityMaxNormalStress), Instrument);
            // If either converted value is NaN the list stays empty, so PerformStep runs no
            // compression.
            if (double.IsNaN(normalForceIncrement) || double.IsNaN(maxNormalForce))
                return error;
            // A start above the maximum is capped, which yields a single-entry list holding the
            // maximum.
            double normalForce = Math.Min(currentNormalForce, maxNormalForce);
            while (true)
            {
                // Example: an increment of 2 and a maximum of 7 give 2, 4, 6, 7, because 8 + 0.01
                // reaches 7; with a maximum of 6 the list is 2, 4, 6, since 6 + 0.01 already
                // reaches 6. The maximum is always the last entry.
                if (normalForce + Tolerance >= maxNormalForce)
                {
                    normalForceList.Add(maxNormalForce);
                    break;
                }
                normalForceList.Add(normalForce);
                normalForce += normalForceIncrement;
            }
            return error;
        }

        /// <summary>
        /// Waits until timeBetweenPoints has passed since lastPointTime, without user override or
        /// status updates; setting the end event finishes the wait early.
        /// </summary>
        private void WaitForPointTime(DateTime lastPointTime, double timeBetweenPoints)
        {
            using (WaitTimeHandler waitTimeHandler = new WaitTimeHandler(timeBetweenPoints * 1000, null,
                                                                     AllowUserOverride.No, Instrument))
            {
                waitTimeHandler.Event1 = _endDataCollectionEvent;
                waitTimeHandler.StatusUpdateRequired = StatusDisplaySettingsUpdates.None;
                waitTimeHandler.ShowTimeToGo = false;
                waitTimeHandler.StatusText = StatusText1;
                WaitForTime(waitTimeHandler, timeBetweenPoints * 1000, lastPointTime, StepTerminationTypes.All);
            }
        }

        private ActualCommsError GoToInitialGap()
        {
            double currentGapDurintRealTimeCollection;
            // The real-time sampling frequency parameter is read, replaced by a fixed value for
            // the gap move, and then set back to the value read first.
            ActualCommsError failReason = Instrument.ReadPrmValue(ParameterConstant.RtSamplingFrequency,
                CommsRequestFlags.Queue, out currentGapDurintRealTimeCollection);
            if (CheckContinue(failReason))
                failReason = Instrument.SendNewPrmValue(ParameterConstant.RtSamplingFrequency, 330000,
                     CommsRequestFlags.Queue);
            if (CheckContinue(failReason))
                failReason = Instrument.GapControlInternal.SetGapAndWait(InitialGap);
            if (CheckContinue(failReason))
                failReason = Instrument.SendNewPrmValue(ParameterConstant.RtSamplingFrequency, 
                    currentGapDurintRealTimeCollection, CommsRequestFlags.Queue);
            return failReason;
        }

        private void DataReader()
        {
            try
            {
                // Explicit requests carry the step start time, and the accessory record reads any
                // extra accessory signals for the same point.
                CreepExplicitRequest request = new CreepExplicitRequest(CommsRequestFlags.Queue, Instrument,
                    DiagnosticSignals) {StepStartTime = StepStartTime};
                AccessoryDataPoint accessoryRecord = new AccessoryDataPoint(this, Instrument);
                DateTime lastPointWasTaken = DateTime.UtcNow;
                // About one point per second.
                double timeBetweenPoints = 1.0;
                ActualCommsError failReason = ActualCommsError.NoError;
                while (!EndDataCollection && failReason.IsNoError)
                {
                    // Make sure Sampling Time has passed
                    WaitForPointTime(lastPointWasTaken, timeBetweenPoints);
                    // A signalled end or an ended step stops the reader without a failure.
                    if (!EndDataCollection && !HasStepEnded)
                    {
                        failReason = request.Request();
                        if (failReason.IsNoError)
                            failReason = accessoryRecord.Request();

                        // A read failure is published for PerformStep and ends collection, which
                        // also stops the compression loop at its next check.
                        if (!failReason.IsNoError)
                        {
                            _dataReadFailReason = failReason;
                            EndDataCollection = true;
                            break;
                        }
                        // Accessory values are appended after the standard values; e.g. with seven
                        // standard values, the first accessory value goes to slot 7.
                        if ((long)accessoryRecord.DataFlags != 0)
                        {
                            for (int index = 0; index < accessoryRecord.Count; index++)
                            {
                                double value = accessoryRecord.GetValue(index);
                                request.DataRecord.SetValue(index + request.DataRecord.StandardValuesCount, value);
                            }
                        }
                        StoreData(request.DataRecord);
                        // The next interval is counted from this point's time.
                        lastPointWasTaken = request.PointTime;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.ERROR, 35213,
                                        Resources.PTDataReadFailed, ex, false);
                // Exceptions become an explicit-data-read failure, which is merged into the step
                // result after the join.
                _dataReadFailReason = new ActualCommsError(ArCommsErrorCode.ExplicitDataReadFailed,
                                        Resources.PTDataReadFailed, "");
            }
        }

        /// <summary>
        /// Record slots are read as 0 zone time, 1 temperature, 2 torque, 3 velocity, 4 normal
        /// force, 5 displacement and 6 gap, and are written as one new point at the end of the
        /// matrix.
        /// </summary>
        private void StoreData(PtData record, ResultsMatrix results)
        {
            int lastPointIndex = results.PointCount;
            results.AddPoint();
            double zoneTime = record.GetValue(0);
            SetValueInResults(results, VariableConstants.ZoneTimeSeconds, lastPointIndex, zoneTime - _timeOffset);
            SetValueInResults(results, VariableConstants.Temperature, lastPointIndex, record.GetValue(1));
            double displacement = record.GetValue(5);
            // The first point of each results matrix also records its displacement as the zone's
            // starting displacement.
            if (lastPointIndex == 0)
                results.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetNumericValue((float)displacement);
            SetValueInResults(results, VariableConstants.Displacement, lastPointIndex, displacement);
            SetValueInResults(results, VariableConstants.NormalForce, lastPointIndex, record.GetValue(4));
            SetValueInResults(results, VariableConstants.Velocity, lastPointIndex, record.GetValue(3));
            SetValueInResults(results, VariableConstants.Gap, lastPointIndex, record.GetValue(6));
            SetValueInResults(results, VariableConstants.Torque, lastPointIndex, record.GetValue(2));

            Accessories?.StoreValuesIfRequired(results, lastPointIndex, zoneTime,
                StepStartTime, RunTrail, record, true);

            StoreImageIfRequired(lastPointIndex, results);

            results.Zone.BackupPoint(lastPointIndex);
        }

        private bool StoreData(PtData record)
        {
            // Taking the lock means a point always goes to a fully created zone; the write happens
            // inside a transaction on the matrix, and points read while no results exist are
            // dropped.
            lock (lockObj)
            {
                ResultsMatrix data = LastResults;
                if (data != null)
                {
                    using (Transaction.On(data))
                    {
                        StoreData(record, data);
                    }
                }
                return record.NotReady;
            }
        }

        #endregion
    }
}
