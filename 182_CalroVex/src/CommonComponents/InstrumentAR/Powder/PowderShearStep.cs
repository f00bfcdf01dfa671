/*
 * Runs one powder preshear or shear sub-procedure, holding a constant axial force while the motor
 * turns. A preshear with repeat on acts as a multi-stage step of up to 10 stages. The first stage
 * uses the first-preshear displacement lag. Each later stage resets the step, drops the
 * temperature wait and equilibration time, uses the normal lag and remembers the previous zone's
 * steady-state stress. After a later stage, PostPerformStep compares the new stress with the
 * remembered one and asks for another stage unless they agree within 1%. Torque is set to zero
 * before and after data collection.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal class PowderShearStep: PowderAxialStep, IMultiStageStep
    {
        /// <summary>
        /// Both fields stay NaN until InitializeForPerform sets them. A NaN stress never counts as
        /// in range, so a NaN here causes another stage.
        /// </summary>
        private double _lastSteadyStateShearStress = double.NaN;
        private double _peakdDetectionDisplacementLag = double.NaN;

        public override int RampType => (int)ArRampType.PowderShear;
        public bool IsFirstStage { get; private set; }
        /// <summary>
        /// Ten stages are allowed only for a preshear with repeat on; a shear, or a preshear
        /// without repeat, runs once.
        /// </summary>
        public int MaxStageCount => IsPreshearSubStep && Step.ScalarPool[ARScalarIds.ArProcedurePowderPreShearRepeatOn].GetBool() ? 10 : 1;
        public bool NextStageRequired { get; private set; }

        public bool IsPreshearSubStep => Step.ScalarPool[ARScalarIds.ARProcedurePowderIsPreshearSubStep].GetBool();
        public override bool KeepAxialForce => true;
        public PowderShearStep(IProcedure stepToRun, ArInstrument instrumentToUse) :
            base(stepToRun, instrumentToUse)
        {
            IsFirstStage = true;
            NextStageRequired = true;
        }

        public PowderShearStep(IProcedure stepToRun) : base(stepToRun)
        {
        }

        protected override SteadyState CreateSteadyStateHandler()
        {
            // Takes the lag as it stands when the handler is made. InitializeForPerform is what
            // sets it, and while it is still NaN no peak can be accepted.
            return new PowderShearPeakDetection(_peakdDetectionDisplacementLag, LastResults);
        }

        protected override ActualCommsError InitializeForPerform()
        {
            var lastZone = ResultsFile.LastZone();
            if (!IsFirstStage)
            {
                // And the step is part of 10xRepeat, then reinitiate and carry over the last steady-state shear stress.
                ResetStep();
                _peakdDetectionDisplacementLag = Step.ScalarPool[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble();
                SetBoolParameter(RheologyScalarIds.ProcedureWaitForTemperature, false);
                SetParameter(RheologyScalarIds.ProcedureEquilibrationTime, 0);
                _lastSteadyStateShearStress = double.NaN;
                // With no earlier zone, or an empty one, the remembered stress stays NaN.
                if (lastZone != null && lastZone.Matrix.PointCount > 0)
                { 
                    _lastSteadyStateShearStress = lastZone.ScalarPool[ARScalarIds.PowderPreshearSteadyStateStress].GetDouble();
                }
            }
            else
            {
                _peakdDetectionDisplacementLag = Step.ScalarPool[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear].GetDouble();
            }
            return base.InitializeForPerform();
        }

        /// <summary>
        /// If this is the first preshear stage, then send WaitForTemperature or SoakTime,
        /// otherwise bypass and wait alot later.
        /// </summary>
        /// <returns></returns>
        protected override ActualCommsError SendInitialValues()
        {
            var error = ActualCommsError.NoError;
            // Later stages clear the temperature wait and equilibration time in
            // InitializeForPerform. After that, this block sends the iso value and waits for
            // normal force only when either setting is still active.
            if (DoWaitForTemperature || SoakTime > 0)
            {
                ResumeBackground();

                error = IsoForceHandler.SendIsoValue();
                if (CheckContinue(error))
                {
                    error = WaitForNormalForce();
                }
            }
            if (CheckContinue(error))
            {
                // Make sure torque is off
                error = Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Uniquify);
            }

            if (CheckContinue(error))
            {
                // Also do Default SendInitialValues
                error = base.SendInitialValues();
            }

            return error;
        }

        protected override ActualCommsError PerformStep()
        {
            StoreStartTime();
            var error = CollectData();
            CopyTerminationReasonToLastZone(DetermineTerminationReason(error));
            return error;
        }

        protected override ActualCommsError PostPerformStep(ActualCommsError failReason)
        {
            // On the first stage the repeat check is skipped and NextStageRequired keeps the true
            // value set in the constructor.
            if (IsFirstStage)
            {
                IsFirstStage = false; // From now on, we know that it is NOT the first stage.
            }
            else if (UsingSteadyState)
            {
                // A missing zone forces another stage. Otherwise, another stage is needed unless
                // the two stresses are within 1%.
                NextStageRequired = (LastResultsZone == null) ||
                    !CheckConsecutiveSteadyStateInRange(LastResultsZone.ScalarPool[ARScalarIds.PowderPreshearSteadyStateStress].GetDouble(), _lastSteadyStateShearStress);
            }

            return base.PostPerformStep(failReason);
        }

        protected override void OnReadDataSteadyStateEnds(bool equilibriumReached, double lastMean)
        {
            LastResultsZone.ScalarPool[ARScalarIds.PowderPreshearSteadyStateStress].SetValue(equilibriumReached ? lastMean : double.NaN);
        }

        /// <summary>
        /// For example, 1000 and 1005 give 5 / 1002.5 ≈ 0.005 &lt; 0.01, which counts as in range.
        /// A NaN input, or a zero mean such as 0 and 0, gives NaN or infinity, and the result is
        /// false.
        /// </summary>
        private bool CheckConsecutiveSteadyStateInRange(double value1, double value2)
        {
            // 1% of deviation
            return Math.Abs((value1 - value2) / ((value1 + value2) / 2)) < 0.01;
        }

        protected override ActualCommsError StartDataCollection()
        {
            var error = SendControlledValue();

            // A preshear waits for the normal force to reach its target, while a shear waits a
            // fixed 20 through WaitTimeHandler.
            if (CheckContinue(error))
            {
                // For shear, we need to wait for the normal force to reach the value.
                error = IsPreshearSubStep ? WaitForNormalForce() : WaitTime(20);
            }

            if (CheckContinue(error))
            {
                InitializeTimeLeftDisplay();
                // The start time is stored again after the waits, in addition to the call in
                // PerformStep.
                StoreStartTime();
                error = SendPresetValue();
            }

            return error;
        }

        protected override ActualCommsError OnEndCollectData()
        {
            // Torque is zeroed only when the base end-of-collection steps succeeded; otherwise
            // their error is returned unchanged.
            var error = base.OnEndCollectData();

            if (CheckContinue(error))
            {
                return Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Uniquify);
            }
            return error;
        }

        /// <summary>
        /// Wait for the normal force to reach the constant force
        /// </summary>
        /// <returns></returns>
        private ActualCommsError WaitForNormalForce()
        {
            var scalar = new ScalarCommsRequest(
                "READ NF",
                CommsRequestFlags.Uniquify,
                Instrument,
                1)
            {
                ScalarId = ScalarIds.StatusCurrentValue,
                Scalars = Instrument.StatusScalarPool.MainBucket
            };
            // The target is the constant force, which the generator sets to stress divided by the
            // normal force factor. The reading counts as equal within 0.01, and the user may
            // override the wait.
            var waitForValue = new WaitValueRequiredFixed(scalar, Step.ScalarPool[RheologyScalarIds.ProcedureConstantForce].GetDouble())
            {
                TestType = WaitValueTestType.Equal,
                Tolerance = 0.01 // 10 mN tolerance
            };

            using (var waitForValueCommand = new WaitValueHandler(waitForValue, Resources.WaitingForNormalStress, AllowUserOverride.Yes, Instrument))
            {
                return waitForValueCommand.Wait();
            }
        }

        private ActualCommsError WaitTime(int timeToWait)
        {
            // Unlike the normal force wait, this conditioning wait cannot be overridden by the
            // user.
            using (var waitTime = new WaitTimeHandler(timeToWait, Resources.PowderShearConditioning, AllowUserOverride.No, Instrument)
            {
                ShowTimeToGo = true,
            })
            {
                return waitTime.Wait();
            }
        }

        protected override void OnStepEnded()
        {
            base.OnStepEnded();
            // Once the step has ended, later runs of this instance are treated as repeat stages.
            IsFirstStage = false;
        }
    }
}
