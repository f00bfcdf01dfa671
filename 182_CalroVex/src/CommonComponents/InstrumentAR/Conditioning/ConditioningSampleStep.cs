/*
 * Implements the conditioning step of a procedure. It registers its scalars on the procedure,
 * exposes them as typed parameters and, at run time, drives the instrument through up to four
 * phases. PerformStep always starts with the temperature phase; then, where enabled, it waits for
 * normal force, preshears and equilibrates, each phase gated by CheckContinue on the previous
 * error. Preshear sets either a velocity or a torque, converting shear rate or stress through the
 * instrument, holds it for a timed wait and then sets zero torque. All parameter values live in
 * the procedure's scalar pool and are reached through the base class Get/Set helpers.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    internal class ConditioningSampleStep : ProcedureNoDataStep, ITemperatureControlStep
    {
        public ConditioningSampleStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Guards that the procedure passed in has the Conditioning type; the two enum values
            // are compared as integers.
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Conditioning, null);
            // All three constructors default to letting the user override the set temperature, and
            // the property can be changed afterwards.
            TemperatureOverrideAllowed = AllowUserOverride.Yes;
        }

        public ConditioningSampleStep()
        {
            TemperatureOverrideAllowed = AllowUserOverride.Yes;
        }

        public ConditioningSampleStep(IProcedure stepToRun)
            : base(stepToRun)
        {
            TemperatureOverrideAllowed = AllowUserOverride.Yes;
        }

        public override ProcedureType ProcedureType
        {
            get
            {
                return ProcedureType.Conditioning;
            }
        }

        public override int RampType
        {
            get { return 7; }
        }

        /// <summary>
        /// Gets or sets whether to set the temperature.
        /// </summary>
        public bool DoSetTemperature
        {
            get
            {
                // The stored scalar is an inherit flag, so its meaning is inverted. A stored true
                // gives DoSetTemperature false, and setting DoSetTemperature to true stores false.
                return !GetBoolParameter(RheologyScalarIds.ProcedureInheritTemperature);
            }
            set
            {
                SetBoolParameter(RheologyScalarIds.ProcedureInheritTemperature, !value);
            }
        }

        /// <summary>
        /// Gets or sets the temperature to condition to.
        /// </summary>
        public double Temperature
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureTemperature);
            }
            set
            {
                SetParameter(RheologyScalarIds.ProcedureTemperature, value);
            }
        }

        /// <summary>
        /// Gets or sets the amount of time to wait after the temperature is reached.
        /// </summary>
        public double TemperatureSoakTime
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureEquilibrationTime);
            }
            set
            {
                SetParameter(RheologyScalarIds.ProcedureEquilibrationTime, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to preshear the sample.
        /// </summary>
        public bool DoPerformPreshear
        {
            get
            {
                return GetBoolParameter(RheologyScalarIds.ProcedurePreshearEnabled);
            }
            set
            {
                SetBoolParameter(RheologyScalarIds.ProcedurePreshearEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets whether to equilibrate the sample.
        /// </summary>
        public bool DoPerformEquilibration
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureEquilibrationEnabled);
            }
            set
            {
                SetBoolParameter(ARScalarIds.ARProcedureEquilibrationEnabled, value);
            }
        }

        /// <summary>
        /// Duration to hold motor at zero speed/torque.
        /// </summary>
        public double EquilibrationDuration
        {
            get
            {
                // There is no setter, so this value comes only from the procedure's stored scalar,
                // which InitializeParameters registers.
                return GetParameter(ARScalarIds.ARProcedureEquilibrationTime);
            }
        }

        /// <summary>
        /// Gets or sets whether to wait for the normal force before doing the experiment.
        /// </summary>
        public bool DoPerformWaitForNormalForce
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureWaitForNormalForceEnabled);
            }
            set
            {
                SetBoolParameter(ARScalarIds.ARProcedureWaitForNormalForceEnabled, value);
            }
        }

        public override bool IsConditioningStep
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets whether the user can override the set temperature.
        /// </summary>
        public AllowUserOverride TemperatureOverrideAllowed { get; set; }

        protected double PreshearTorque
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePreshearTorque);
            }
        }

        protected double PreshearStress
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePreshearStress);
            }
        }

        protected double PreshearVelocity
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePreshearVelocity);
            }
        }

        protected double PreshearRate
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePreshearRate);
            }
        }

        protected double PreshearDuration
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedurePreshearTime);
            }
        }

        protected int MotorMode
        {
            get
            {
                return GetIntParameter(ARScalarIds.ARProcedureMotorMode);
            }
        }

        protected NormalForceVariable NormalForceControlledVariable
        {
            get
            {
                return (NormalForceVariable)GetIntParameter(ARScalarIds.ARProcedureNormalForceVariable);
            }
        }

        protected double NormalForce
        {
            get
            {
                return GetParameter(ARScalarIds.ARProcedureNormalForce);
            }
        }

        protected double NormalStress
        {
            get
            {
                return GetParameter(ARScalarIds.ARProcedureNormalStress);
            }
        }

        private bool PreshearControllingRate
        {
            get
            {
                PreshearControlledVariable preshearVariable = PreshearVariable;
                // Velocity and Rate both mean the preshear controls speed. Torque, Stress and any
                // other value fall to the torque branch.
                return preshearVariable == PreshearControlledVariable.Velocity || preshearVariable == PreshearControlledVariable.Rate;
            }
        }

        private PreshearControlledVariable PreshearVariable
        {
            get
            {
                // The stored integer is cast directly. A value outside 0 to 3 matches none of the
                // named cases, so it is treated as torque control, with the stored stress
                // converted to torque.
                return (PreshearControlledVariable)GetIntParameter(ARScalarIds.ARProcedurePreshearVariable);
            }
        }


        #region StepBase<IProcedure> Overrides

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // The handler wraps the instrument's procedure scalar handler. It is used below to
            // report scalar changes once each group has been added.
            StepScalarHandler handler = new StepScalarHandler(instrument.ProcedureScalarHandler);
            // The standard temperature scalars come from the ramp base class, so this step shares
            // them with temperature ramps.
            TemperatureRampBase.AddStandardTemperatureScalars(procedure);

            // normal force
            AddScalar(procedure, ARScalarIds.ARProcedureWaitForNormalForceEnabled);
            AddScalar(procedure, ARScalarIds.ARProcedureNormalForceVariable);
            AddScalar(procedure, ARScalarIds.ARProcedureNormalForce);
            AddScalar(procedure, ARScalarIds.ARProcedureNormalStress);
            // The normal force scalar is reported as changed, with value 0, only after all four
            // normal force scalars exist in the main bucket.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, ARScalarIds.ARProcedureNormalForce, 0);

            // preshear
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearEnabled);
            AddScalar(procedure, ARScalarIds.ARProcedurePreshearVariable);
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearVelocity);
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearRate);
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearTorque);
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearStress);
            // Torque and then velocity are reported as changed after the whole preshear control
            // group is added, and before the time and motor settings are added.
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedurePreshearTorque, 0);
            handler.ProcedureScalarChanged(procedure.ScalarPool.MainBucket, RheologyScalarIds.ProcedurePreshearVelocity, 0);
            AddScalar(procedure, RheologyScalarIds.ProcedurePreshearTime);
            AddScalar(procedure, ARScalarIds.ARZeroSpeedAfterPreshear2);
            AddScalar(procedure, ARScalarIds.ARVelocityWaitTolerance2);
            AddScalar(procedure, ARScalarIds.ARProcedureMotorMode);

            // equilibration
            AddScalar(procedure, ARScalarIds.ARProcedureEquilibrationEnabled);
            AddScalar(procedure, ARScalarIds.ARProcedureEquilibrationTime);
        }

        protected override ActualCommsError PerformStep()
        {
            // Temperature is handled first and unconditionally. SingleTemperature receives this
            // step, through ITemperatureControlStep, together with the override setting.
            ActualCommsError commError = SetTemperature();

            if (CheckContinue(commError) && DoPerformWaitForNormalForce)
            {
                // Without a normal force transducer the wait is skipped silently, and commError
                // keeps the temperature result.
                if (Instrument.HasNormalForceTransducer)
                {
                    commError = WaitForNormalForce();
                }
            }

            // Each later phase runs only if CheckContinue accepts the error from the phases before
            // it.
            if (CheckContinue(commError) && DoPerformPreshear)
            {
                commError = PerformPreshear();
            }

            if (CheckContinue(commError) && DoPerformEquilibration)
            {
                commError = PerformEquilibration();
            }
            return commError;
        }

        public override double GetMaxTemperature()
        {
            // NaN signals that this step sets no temperature, as when the inherit flag is stored
            // as true.
            return DoSetTemperature ? Temperature : double.NaN;
        }
        #endregion

        /// <summary>
        /// Performs the step operations related to setting the temperature.
        /// </summary>
        /// <returns></returns>
        private ActualCommsError SetTemperature()
        {
            SingleTemperature tempControl = new SingleTemperature(this);
            tempControl.AllowUserOverride = TemperatureOverrideAllowed;
            ActualCommsError commError = tempControl.SendInitialTemperature();
            return commError;
        }

        private ActualCommsError PerformPreshear()
        {
            ActualCommsError commError = ActualCommsError.NoError;


            // The motor mode is sent only for speed-controlled preshear; torque control goes
            // straight to SetTorque.
            if (PreshearControllingRate)
            {
                commError = Instrument.SendMotorMode(MotorMode);
            }

            if (CheckContinue(commError))
            {
                if (PreshearControllingRate)
                {
                    // With PreshearVariable set to Rate, the stored shear rate is converted to a
                    // velocity by Instrument.ShearRateToVelocity. With Velocity, the stored value
                    // is sent unchanged.
                    commError = Instrument.MotorControlInternal.SetVelocity(GetPreshearVelocityInstrumentUnits(), CommsRequestFlags.Internal);
                }
                else
                {
                    // With Torque the stored torque is used as it is. With Stress the stored
                    // stress is converted by Instrument.StressToTorque.
                    commError = Instrument.MotorControlInternal.SetTorque(GetPreshearTorqueInstrumentUnits(), CommsRequestFlags.Internal);
                }

                if (CheckContinue(commError))
                {
                    // Holds the preshear setting for PreshearDuration while showing a countdown,
                    // and the user may override the wait.
                    using (WaitTimeHandler wait = new WaitTimeHandler(PreshearDuration, Properties.Resources.PerformingPreshear, AllowUserOverride.Yes, Instrument))
                    {
                        wait.ShowTimeToGo = true;
                        commError = wait.Wait();
                    }
                }

                // This flag is cleared after the preshear set and wait, whatever their outcome, so
                // the override state from the preshear wait is reset before the remaining phases.
                Instrument.UserOverridden = false;
            }

            if (CheckContinue(commError))
            {
                // The motor is returned to zero only if the set and wait above passed
                // CheckContinue.
                commError = ZeroSpeedAfterPreshear();
            }
            return commError;
        }

        private double GetPreshearTorqueInstrumentUnits()
        {
            double value;
            if (PreshearVariable == PreshearControlledVariable.Torque)
            {
                value = PreshearTorque;
            }
            else
            {
                value = Instrument.StressToTorque(PreshearStress);
            }

            return value;
        }

        private double GetPreshearVelocityInstrumentUnits()
        {
            double value;
            if (PreshearVariable == PreshearControlledVariable.Velocity)
            {
                value = PreshearVelocity;
            }
            else
            {
                value = Instrument.ShearRateToVelocity(PreshearRate);
            }

            return value;
        }

        private ActualCommsError ZeroSpeedAfterPreshear()
        {
            ActualCommsError commError;


            // Zero torque is always sent first. Waiting for zero velocity happens only when the
            // conditioning options choose ZeroTorque and the torque set succeeded.
            commError = Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Internal);

            ZeroSpeedAfterPreshearType zeroAfterPreshearType = Instrument.ExperimentOptionsInternal.ConditioningOptions.ZeroSpeedAfterPreshear;
            if (commError.IsNoError && zeroAfterPreshearType == ZeroSpeedAfterPreshearType.ZeroTorque)
            {
                commError = Instrument.MotorControlInternal.WaitForZeroVelocity();
            }

            return commError;
        }

        private ActualCommsError PerformEquilibration()
        {
            // Equilibration sets zero torque, then waits for EquilibrationDuration with a
            // countdown the user may override.
            ActualCommsError ret = Instrument.MotorControlInternal.SetTorque(0, CommsRequestFlags.Internal);
            if (CheckContinue(ret))
            {
                using (WaitTimeHandler wait = new WaitTimeHandler(EquilibrationDuration, Properties.Resources.Equilibrating,
                    AllowUserOverride.Yes, Instrument))
                {
                    wait.ShowTimeToGo = true;
                    ret = wait.Wait();
                }
            }

            return ret;
        }

        private ActualCommsError WaitForNormalForce()
        {
            ActualCommsError commErrorResult;
            // The factor stays 1 for force control. For stress control, the instrument's
            // NormalForceFactor is passed to the scalar read together with the stress target.
            double normalForceFactor = 1;
            double normalForceValue;
            string waitingMessage;
            if (NormalForceControlledVariable == NormalForceVariable.NormalForce)
            {
                normalForceValue = NormalForce;
                waitingMessage = Properties.Resources.WaitingForNormalForce;
            }
            else
            {
                normalForceValue = NormalStress;
                normalForceFactor = Instrument.NormalForceFactor;
                waitingMessage = Properties.Resources.WaitingForNormalStress;
            }

            // The read request writes its result into StatusCurrentValue in the main bucket of the
            // status scalar pool.
            ScalarCommsRequest commOp = new ScalarCommsRequest("READ NF", CommsRequestFlags.Internal, Instrument, normalForceFactor);
            commOp.ScalarId = ScalarIds.StatusCurrentValue;
            commOp.Scalars = Instrument.StatusScalarPool.MainBucket;

            WaitValueRequiredFixed waitValueOp = new WaitValueRequiredFixed(commOp, normalForceValue);
            // The wait compares the read value with the fixed target using the LessThan test.
            waitValueOp.TestType = WaitValueTestType.LessThan;

            using (WaitValueHandler wait = new WaitValueHandler(waitValueOp, waitingMessage,
                AllowUserOverride.Yes, Instrument))
            {
                commErrorResult = wait.Wait();
            }

            return commErrorResult;
        }

        public bool IsTemperatureRampStep { get { return false; } }

        /// <summary>
        /// Reads the same inherit scalar as DoSetTemperature, but as an integer cast to
        /// TemperatureInherit.
        /// </summary>
        public TemperatureInherit TemperatureInherit { get { return (TemperatureInherit)GetIntParameter(RheologyScalarIds.ProcedureInheritTemperature); } }

        // user input of motor mode to preshear variable convertor
        public enum PreshearControlledVariable
        {
            /// <summary>
            /// These are the stored integer values of ARProcedurePreshearVariable: 0 and 1 select
            /// speed control, and 2 and 3 select torque control.
            /// </summary>
            Velocity = 0,
            Rate = 1,
            Torque = 2,
            Stress = 3,
        }

        public enum NormalForceVariable
        {
            /// <summary>
            /// These are the stored values of ARProcedureNormalForceVariable. WaitForNormalForce
            /// treats any value other than 0 as stress.
            /// </summary>
            NormalForce = 0,
            NormalStress = 1
        }
    }
}
