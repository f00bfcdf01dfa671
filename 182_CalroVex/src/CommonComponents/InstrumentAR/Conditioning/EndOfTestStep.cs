/*
 * Implements the end-of-test step, which puts the instrument into its end state after a procedure.
 * PerformStep runs a fixed sequence: an optional temperature set, an optional temperature-system
 * shutdown, the purge gas setting for the oven systems, an optional move to a target gap, and then
 * an optional spindle or torque release. Each stage runs only if CheckContinue accepts the error
 * so far. The settings are procedure scalars registered in InitializeParameters. CheckContents
 * converts a stored conditioning procedure into an end-of-test one and fills in a missing
 * go-to-gap flag.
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
    internal class EndOfTestStep : ProcedureNoDataStep
    {
        /// <summary>
        /// This is the raw command sent to switch the temperature system off.
        /// </summary>
        private const string TemperatureSystemOffCommand = "TSYSOFF";

        public EndOfTestStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // Guards that the procedure passed in has the EndOfTest type.
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.EndOfTest, null);
        }

        public EndOfTestStep()
        {
        }

        public EndOfTestStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public override ProcedureType ProcedureType
        {
            get
            {
                return ProcedureType.EndOfTest;
            }
        }

        public override int RampType
        {
            get { return 0; }
        }

        protected bool DoSetTemperature
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureDoSetTemperature);
            }
        }

        protected double Temperature
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureTemperature);
            }
        }

        protected bool DoSetTemperatureSystemIdle
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ARProcedureSetTemperatureSystemIdle);
            }
        }

        protected bool DoUnlockBearing
        {
            get
            {
                return GetBoolParameter(ARScalarIds.ArProcedureUnlockBearing);
            }
        }

        protected bool PurgeGasOnly
        {
            get
            {
                if (!ContainsScalar(ARScalarIds.ARProcedurePurgeGasOnly))
                {
                    // The purge-gas scalar is added on first read, so a procedure without it can
                    // still be read through GetBoolParameter.
                    AddScalar(Step, ARScalarIds.ARProcedurePurgeGasOnly);
                }
                
                return GetBoolParameter(ARScalarIds.ARProcedurePurgeGasOnly);
            }
        }

        protected bool DoGoToGap
        {
            get
            {
                return GetBoolParameter(RheologyScalarIds.ProcedureEndOfTestGoToGap);
            }
        }

        public double TargetGap
        {
            get
            {
                return GetParameter(RheologyScalarIds.ProcedureEndOfTestTargetGap);
            }
        }

        #region StepBase<IProcedure> Overrides

        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            AddScalar(procedure, ARScalarIds.ARProcedureDoSetTemperature);
            AddScalar(procedure, RheologyScalarIds.ProcedureTemperature);
            AddScalar(procedure, ARScalarIds.ARProcedureSetTemperatureSystemIdle);
            AddScalar(procedure, ARScalarIds.ArProcedureUnlockBearing);
            AddScalar(procedure, ARScalarIds.ARProcedurePurgeGasOnly);
            AddScalar(procedure, RheologyScalarIds.ProcedureEndOfTestGoToGap);
            AddScalar(procedure, RheologyScalarIds.ProcedureEndOfTestTargetGap);
        }

        /// <summary>
        /// Initiates the End of test commands.  The End of test step is where we set the 
        ///     idle temperature to one for the specific test system (see TemperatureSystem).
        /// </summary>
        /// <returns>Returns the comms error on failure; otherwise no error.</returns>
        protected override ActualCommsError PerformStep()
        {
            ActualCommsError commError = ActualCommsError.NoError;

            // Check if we need to set the temperature
            if (DoSetTemperature)
            {
                // Unlike the conditioning step, the temperature is sent straight through the
                // instrument here.
                commError = Instrument.SetTemperature(Temperature);
            }

            // Set the temperature system to idle
            if (CheckContinue(commError))
            {
                if (DoSetTemperatureSystemIdle)
                {
                    // Outside the humidity chamber, the normal force control state of the
                    // instrument decides whether the temperature system is turned off
                    bool turnOffTemperature = true;
                    TemperatureSystem t = Instrument.TemperatureControl.CurrentTemperatureSystem;
                    if(t != TemperatureSystem.HumidityChamber)
                    {
                        // In the humidity chamber, or without a transducer, the flag stays true
                        // and the system is turned off. Otherwise the flag follows the
                        // instrument's normal force control state.
                        if (Instrument.HasNormalForceTransducer)
                        {
                            CommsReply<bool> getNFActiveResponse = Instrument.GapControlBackground.IsControlNormalForceActive(CommsRequestFlags.Internal);
                            if (CheckContinue(getNFActiveResponse.CommsError))
                            {
                                turnOffTemperature = getNFActiveResponse.Value;
                            }
                            else
                            {
                                // A failed query leaves the temperature system on and carries the
                                // error forward, where later stages see it through CheckContinue.
                                turnOffTemperature = false;
                                commError = getNFActiveResponse.CommsError;
                            }
                        }
                    }
                    
                    if(turnOffTemperature)
                    {
                        commError = Instrument.SendCommsRequest(TemperatureSystemOffCommand, CommsRequestFlags.Internal);
                    }
                }
            }

            if (CheckContinue(commError))
            {
                TemperatureSystem ts = Instrument.TemperatureControl.CurrentTemperatureSystem;
                // Only the two oven modes get the purge gas setting. It is written to the
                // temperature control scalar and then applied with the PurgeGasOnly command, and
                // this stage never changes commError.
                if (ts == TemperatureSystem.OvenPlateMode || ts == TemperatureSystem.OvenSolidSampleMode)
                {
                    Instrument.TemperatureControl.Scalars.GetScalar(ArTemperatureControlHelper.PurgeGasOnlyId).SetValue(PurgeGasOnly);
                    Instrument.TemperatureControl.DoCommand(TemperatureControlCommand.PurgeGasOnly, false);
                }
            }

                

            if (CheckContinue(commError))
            {
                if (DoGoToGap)
                {
                    // When TargetGap is NaN, SetGap returns NoError without contacting the
                    // instrument.
                    commError = SetGap(TargetGap);
                }
            }

            // Stop the spindle, or release the torque when not using a bending geometry
            if (CheckContinue(commError))
            {
                if (DoUnlockBearing)
                {
                    if (GeometryArHelper.IsBendingGeometry(Instrument.CurrentGeometry))
                    {
                        // Bending geometries have their spindle stopped with TTZerosLockGap when
                        // SpindleLocked is set, and with ZeroTorqueGap otherwise. All other
                        // geometries just get zero torque.
                        commError = Instrument.MotorControlBackground.StopSpindle(Instrument.MotorControlInternal.SpindleLocked ? StopSpindleCommand.TTZerosLockGap : StopSpindleCommand.ZeroTorqueGap, CommsRequestFlags.Internal);
                    }
                    else
                    {
                        commError = Instrument.MotorControlBackground.SetTorque(0.0, CommsRequestFlags.Internal);
                    }
                }
            }

            return commError;
        }

        public override double GetMaxTemperature()
        {
            // NaN means this step sets no temperature.
            return DoSetTemperature ? Temperature : double.NaN;
        }

        internal override void CheckContents(IProcedure step, ArInstrument instrument, IGeometry geometry)
        {
            // Turns a procedure stored with the conditioning type into the end-of-test type, and
            // resets its ramp type to 0 to match RampType.
            if (step.ProcedureType == ProcedureType.Conditioning)
            {
                step.ProcedureType = ProcedureType.EndOfTest;
                step.RampType = 0;
            }

            if (!step.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureEndOfTestGoToGap))
            {
                // A missing go-to-gap flag is stored as false, so such a procedure does not move
                // the gap.
                step.ScalarPool[RheologyScalarIds.ProcedureEndOfTestGoToGap].SetValue(false);
            }
        }

        #endregion

        /// <summary>
        /// Goes to an endtestGap specified in the method and Show the information to the user.
        /// </summary>
        /// <returns>Returns an object that indicates failure (if any) and reason.</returns>
        private ActualCommsError SetGap(double gap)
        {
            if (!double.IsNaN(gap))
            {
                SendGapParameters parameters = new SendGapParameters(gap);
                // WaitForGap asks SendGapAndWait to wait for the gap, and the outcome comes back
                // through the ref parameters.
                parameters.WaitForGap = true;
                ShowStatusTextOnly(Properties.Resources.WaitForGap);
                Instrument.GapControlBackground.SendGapAndWait(ref parameters);

                // A head that could not be raised is not treated as an error: the user is told,
                // and the NoError FailReason is returned.
                if (parameters.FailReason.IsNoError && parameters.CannotRaiseHead)
                {
                    TAMessageBox.ShowWithRequest(Properties.Resources.HeadCouldNotBeRaised, "Contoso TRIOS", MessageBoxIcon.Information);
                }

                return parameters.FailReason;
            }
            return ActualCommsError.NoError;

        }
    }
}
