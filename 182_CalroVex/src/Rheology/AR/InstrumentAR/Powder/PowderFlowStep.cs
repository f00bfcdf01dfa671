/*
 * Drives a powder flow test: the plates are taken to a start gap, rotation begins, and the gap is
 * then moved at constant speed toward the end gap while points are sampled. SendInitialValues
 * prepares the instrument, StartDataCollection sends the signed gap-speed move and starts the
 * sample trigger, and ReadDataForStep consumes points from the inherited data reader. Reading ends
 * on an end event, after the maximum time, or when a recorded gap reaches a stop gap set half a
 * sample's travel before the end gap. Results are created only when gap acquisition is on.
 */
using System;
using System.Threading;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.Powder;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.Rheology.AR.InstrumentAR.Powder
{
    internal class PowderFlowStep : PowderAxialStep
    {
        #region Constructors

        public PowderFlowStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            InitialSamplingRate = 5;
        }

        public PowderFlowStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        #endregion
        #region IProcedureStep Implementation

        public override int RampType => (int)ArRampType.PowderFlowStep;

        #endregion

        #region Properties

        public bool DoCollectData => GetBoolParameter(RheologyScalarIds.ProcedureGapAcqOn);

        public double AngularVelocity => GetParameter(RheologyScalarIds.ProcedureAngularVelocity);

        public double GapSpeed => GetParameter(ARScalarIds.ARProcedureGapSpeed);

        public double StartGap => GetParameter(ARScalarIds.ARProcedurePowderTestGap);

        protected override bool UsingSteadyState => false;

        protected override AxisStepControlledVariable ControlledVariable => AxisStepControlledVariable.LinearRate;

        public double EndGap => GetParameter(ARScalarIds.ARProcedurePowderTestEndGap);

        /// <summary>
        /// With InitialSamplingRate 5, as the instrument constructor sets it, this is 2^5 / 1000 =
        /// 0.032 s.
        /// </summary>
        private double SampleIntervalSec => Math.Pow(2, InitialSamplingRate) / 1000.0;

        /// <summary>
        /// Gap travel during one sample; e.g. 0.032 s at a gap speed of 100 gives 3.2.
        /// </summary>
        private double GapDistanceInSampleInterval => SampleIntervalSec * GapSpeed;

        #endregion

        #region Methods
        // Initialization methods and properties

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            base.InitializeParameters(procedure, instrument);
            AddScalar(procedure, RheologyScalarIds.ProcedureGapAcqOn, null);
            AddScalar(procedure, ARScalarIds.ARProcedureGapSpeed, null);
            AddScalar(procedure, ARScalarIds.ARProcedurePowderTestEndGap, null);
        }

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return 0;
        }

        public override double GetActualDuration()
        {
            // Travel time between the two gaps at GapSpeed plus 0.5; e.g. gaps of 2000 and 1000 at
            // speed 100 give 10.5.
            return Math.Abs(StartGap - EndGap) / GapSpeed + 0.5;
        }

        protected override ActualCommsError SendInitialValues()
        {
            ActualCommsError failReason = Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Queue);
            if (CheckContinue(failReason)) failReason = SendInitialTemperature();
            if (CheckContinue(failReason))
            {
                // Background gap control is resumed before it is used to move to the start gap.
                ResumeBackground();
                double startGap = StartGap;
                double currentGap = Instrument.InstrumentGap;
                if (!double.IsNaN(startGap))
                {
                    SendGapParameters gapInformation = new SendGapParameters(startGap) { WaitForGap = true };
                    // Within 0.0005 of the start gap, the move is made with a blank prompt instead
                    // of the waiting-for-gap text; a NaN start gap skips the move entirely.
                    gapInformation.TextPrompt = (Math.Abs(StartGap - currentGap) <= 0.0005) ? " " : Resources.WaitingForGap;
                    Instrument.GapControlBackground.SendGapAndWait(ref gapInformation);
                    failReason = gapInformation.FailReason;
                }
            }
            if (CheckContinue(failReason)) failReason = ReadAndStoreGap();
            if (CheckContinue(failReason))
                failReason = Instrument.MotorControlInternal.SetVelocity(AngularVelocity,
                    CommsRequestFlags.Queue);
            // Let Viscosity stabilize.
            if (CheckContinue(failReason))
            {
                // After rotation starts, a 0.5 wait that the user may override comes before data
                // configuration and the sample command.
                WaitTimeHandler waitTimeHandler = new WaitTimeHandler(0.5, string.Empty, AllowUserOverride.Yes, Instrument)
                {
                    ShowTimeToGo = false
                };
                using (WaitTimeHandler hold = waitTimeHandler)
                {
                    failReason = hold.Wait();
                }
            }
            if (CheckContinue(failReason)) failReason = SendDataConfigure(DataConfigureSettings.PtAll);
            if (CheckContinue(failReason))
                failReason = SendSampleCommand();
            return failReason;
        }

        protected override ActualCommsError OnEndCollectData()
        {
            // Torque is zeroed only if the base end of collection succeeded; otherwise the base
            // failure is returned.
            ActualCommsError failReason = base.OnEndCollectData();
            if (CheckContinue(failReason))
            {
                return Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Queue);
            }
            return failReason;
        }

        protected override void CreateResults()
        {
            // Without gap acquisition no results are created here; StoreDataAndCheckForStop has a
            // branch for null results that still reads records and checks the gap.
            if (!DoCollectData)
                return;

            base.CreateResults();
        }

        protected override ActualCommsError StartDataCollection()
        {
            double currentGap = StartGap;
            double endGap = EndGap;
            // The sign of the speed gives the direction and the second argument gives the
            // distance, e.g. a start of 2000 and an end of 1000 send -GapSpeed over 1000.
            ActualCommsError failReason = currentGap > endGap
                ? SendGapSpeedCommand(-GapSpeed, currentGap - endGap, this)
                : SendGapSpeedCommand(GapSpeed, endGap - currentGap, this);

            if (CheckContinue(failReason))
            {
                InitializeTimeLeftDisplay();

                // The start time is stored only after the move command succeeded, just before the
                // trigger that starts sampling.
                StoreStartTime();

                // Start the trigger 
                failReason = Instrument.SendCommsRequest("SAMPLETRIG", CommsRequestFlags.Queue);
            }
            return failReason;
        }

        protected override ActualCommsError ReadDataForStep()
        {
            ActualCommsError failReason = ActualCommsError.NoError;

            // Read Points
            double maxTime = MaxTime;
            // With no data reader, nothing is read and no error is returned.
            if (DataReader != null)
            {
                // Wait for data
                double currentGap = EndGap;
                double endGap = StartGap;
                ResultsMatrix results = ActiveResults;
                WaitValueTestType stopCollectionTestType;
                // Calculate gap where we should stop collection of data. Decrement by half sample so we always end with a full value of desired gap.
                if (currentGap > endGap)
                {
                    // For an increasing gap, collection stops at the first record at or above the
                    // end gap less half a sample's travel.
                    stopCollectionTestType = WaitValueTestType.GreaterThanOrEqual;
                    currentGap -= GapDistanceInSampleInterval / 2;
                }
                else
                {
                    // Example at 0.032 s per sample and speed 100: moving from 2000 down to 1000
                    // takes this branch and stops at the first record with a gap at or below
                    // 1001.6.
                    stopCollectionTestType = WaitValueTestType.LessThanOrEqual;
                    currentGap += GapDistanceInSampleInterval / 2;
                }

                // The WaitHandle order sets the priority order
                WaitHandle[] waitEvents = { DataAvailableEvent, EndDataCollectionEvent, Instrument.UserAbortEvent };
                // The loop ends once MaxTime from now has elapsed. In the wait, data takes
                // precedence over the end and abort events because WaitAny reports the lowest
                // signalled index.
                StepTime endTime = new StepTime(maxTime, DateTime.UtcNow);
                while (!RequireAbortStep)
                {
                    if (HasStepEnded)
                        break;
                    int timeLeft = (int)endTime.TimeLeft; // Time left until our earliest possible exit due to time alone
                    if (timeLeft > 0)
                    {   // There is a little time left to wait, so wait until it is over or wait for event to come forth
                        // A timeout only recomputes the time left, so the loop exits once that
                        // reaches zero. Data drains the queue, while an end or abort event stops
                        // the loop and counts as UserAbort only when RequireAbortStep is set.
                        int whichEvent = WaitHandle.WaitAny(waitEvents, timeLeft, false);
                        // Check to see if the wait timed out
                        if (whichEvent == WaitHandle.WaitTimeout) continue; // Just keep checking again and again
                        if (whichEvent == 0)
                            StoreDataAndCheckForStop(results, stopCollectionTestType, currentGap);
                        else
                        {
                            if (RequireAbortStep) failReason = ActualCommsError.UserAbort;
                            break;
                        }
                    }
                    else break;
                }

                // Get the read data status
                if (CheckContinue(failReason)) failReason = DataReader.RequestError;
            }
            return failReason;
        }

        /// <summary>
        /// Drains queued records while the reader is still collecting, checking each record's gap
        /// (slot 6) against the stop value. A match stops the reader, and the matrix-based step-end
        /// check can also break out. With results present, every record, including the one that
        /// reaches the stop gap, is stored within one transaction; otherwise records are only
        /// checked.
        /// </summary>
        private void StoreDataAndCheckForStop(ResultsMatrix results, WaitValueTestType stopCollectionTestType, double stopCollectionTestGapValue)
        {
            if (DataReader != null && DataReader.Count > 0)
            {
                if (results != null)
                {
                    using (Transaction.On(results))
                    {
                        while (DataReader.Count > 0 && !DataReader.EndDataCollection)
                        {
                            PtData record = DataReader.GetData();
                            StoreData(record);
                            double recordGap = record.GetValue(6);

                            // If gap has gone past or equal to gap desired, stop data collection.
                            if ((stopCollectionTestType == WaitValueTestType.LessThanOrEqual && recordGap <= stopCollectionTestGapValue) ||
                                 (stopCollectionTestType == WaitValueTestType.GreaterThanOrEqual && recordGap >= stopCollectionTestGapValue))
                            {
                                DataReader.Stop();
                                break;
                            } // else -- otherwise keep on reading data

                            if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                                break;
                        }
                    }
                }
                else
                {   // we don't need to update the data matrix
                    while (DataReader.Count > 0 && !DataReader.EndDataCollection)
                    {
                        PtData record = DataReader.GetData();
                        double recordGap = record.GetValue(6);

                        // If gap has gone past or equal to gap desired, stop data collection.
                        if ((stopCollectionTestType == WaitValueTestType.LessThanOrEqual && recordGap <= stopCollectionTestGapValue) ||
                             (stopCollectionTestType == WaitValueTestType.GreaterThanOrEqual && recordGap >= stopCollectionTestGapValue))
                        {
                            DataReader.Stop();
                            break;
                        } // else -- otherwise keep on reading data

                        if (CheckStepEnded(TerminationValue.FromMatrix, StepTerminationTypes.All))
                            break;
                    }
                }
            }
        }

        #endregion
    }
}
