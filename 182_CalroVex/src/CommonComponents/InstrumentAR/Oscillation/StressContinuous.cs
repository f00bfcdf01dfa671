/*
 * Runs stress- or torque-controlled oscillation in the continuous-stress mode, measuring a
 * standard point at each step. SendInitialValues sets the oscillation type, motor mode, standard
 * values and required torque, then initialises the point. DoOscillationPoint waits for the step's
 * settings, sends them, and waits for the point. It then measures and stores the point inside a
 * transient-acquisition window that is always closed once it has been opened.
 */
using System.Diagnostics;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// StressContinuous
    /// </summary>
    internal class StressContinuous : StressControlledVariable
    {
        #region Construction
        /// <summary>
        /// StressContinuous
        /// </summary>
        public override OscillationStep.OscillationType OscillationType
        {
            get { return OscillationStep.OscillationType.ContinuousStress; }
        }

        /// <summary>
        /// StressContinuous
        /// </summary>
        /// <param name="step"></param>
        public StressContinuous(OscillationStep step)
            : base(step)
        {
            Point = new ArStandardOscillationPoint(step, step.Instrument, false);
        }

        protected StressContinuous()
        {
        }
        #endregion

        #region IOscillationControlledVariable Members
        /// <summary>
        /// StressContinuous
        /// </summary>
        /// <returns></returns>
        public override ActualCommsError SendInitialValues()
        {
            // Each stage returns its error at once, so later settings are not sent after a
            // failure.
            ActualCommsError error = SetOscillationType();
            if (!error.IsNoError)
            {
                return error;
            }

            error = Step.SendMotorMode();
            if (!error.IsNoError)
            {
                return error;
            }

            error = SendStandardValues();
            if (!error.IsNoError)
            {
                return error;
            }

            // Sends the procedure's torque, or its stress converted to torque at the current gap,
            // according to what the step controls.
            error = SetTorque(RheologyScalarIds.ProcedureOscillatoryTorque, RheologyScalarIds.ProcedureOscillatoryStress);
            if (!error.IsNoError)
            {
                return error;
            }

            if (Point != null)
            {
                error = Point.SendInitialValues();
            }

            return error;
        }

        /// <summary>
        /// StressContinuous
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            ActualCommsError error;
            WaitTerminationReason reason;

            // This is only here to wait for the next frequency / gap  / temperatures value to ramp to
            reason = Step.WaitForNextPointSettings(pointNumber);

            if (reason == WaitTerminationReason.MotorModeChanged)
            {
                // Tracks whether transient acquisition was opened, so that it is closed below on
                // both success and failure paths.
                bool transientAcquisitionHasStarted = false;
                error = Step.SendSettingsToInstrument(pointNumber);

                if (error.IsNoError)
                {
                    reason = Step.WaitForNextPoint(pointNumber);

                    if (reason == WaitTerminationReason.MotorModeChanged)
                    {
                        if (Point != null)
                        {
                            error = Step.StartTransientDataAcquisitionForPoint(pointNumber, out transientAcquisitionHasStarted);
                            if (error.IsNoError)
                            {
                                error = Point.DoPoint();

                                if (error.IsNoError)
                                {
                                    error = Step.StoreStandardOscillationResults(pointNumber, false);
                                }
                            }
                        }
                        else
                        {
                            // With no point to measure, a finished ramp is not treated as a
                            // failure.
                            if (!Step.IsRampEnded())
                            {
                                Trace.WriteLine("WaitForNextPoint failed");
                                error = new ActualCommsError(reason);
                            }
                        }
                    }
                    else
                    {
                        Trace.WriteLine("WaitForNextPoint failed");
                        error = new ActualCommsError(reason);
                    }
                }
                
                if (transientAcquisitionHasStarted)
                {
                    // Passes the current error in, so acquisition is completed even after DoPoint
                    // or storing fails, and the returned error replaces the earlier one.
                    error = Step.CompleteTransientDataAcquisitionForPoint(pointNumber, error);
                }
            }
            else
            {
                error = new ActualCommsError(reason);
            }

            return error;
        }
        #endregion
    }
}
