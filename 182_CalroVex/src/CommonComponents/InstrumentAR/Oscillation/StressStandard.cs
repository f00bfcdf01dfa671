/*
 * Runs torque- or stress-controlled oscillation with a standard point measured at each step,
 * reporting the Stress oscillation type. Setup sends the oscillation type, standard values,
 * required torque and point settings, stopping at the first error. Each point waits for the step's
 * settings and then for the point itself, with MotorModeChanged as the reason to continue. The
 * point is measured and stored inside a transient-acquisition window that is closed whenever it
 * was opened.
 */
using System.Diagnostics;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// StressStandard
    /// </summary>
    internal class StressStandard : StressControlledVariable
    {
        #region Construction
        /// <summary>
        /// StressStandard
        /// </summary>
        public override OscillationStep.OscillationType OscillationType
        {
            get { return OscillationStep.OscillationType.Stress; }
        }

        /// <summary>
        /// StressStandard
        /// </summary>
        /// <param name="step"></param>
        public StressStandard(OscillationStep step)
            : base(step)
        {
            Point = new ArStandardOscillationPoint(step, step.Instrument, false);
        }

        protected StressStandard()
        {
        }
        #endregion

        #region IOscillationType Members
        /// <summary>
        /// StressStandard
        /// </summary>
        /// <returns></returns>
        public override ActualCommsError SendInitialValues()
        {
            ActualCommsError error = SetOscillationType();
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
            error = SetTorque(RheologyGeneral.RheologyScalarIds.ProcedureOscillatoryTorque, RheologyGeneral.RheologyScalarIds.ProcedureOscillatoryStress);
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
        /// StressStandard
        /// </summary>
        /// <returns></returns>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            ActualCommsError error;

            // This is only here to wait for the next frequency / gap  / temperatures value to ramp to
            WaitTerminationReason reason = Step.WaitForNextPointSettings(pointNumber);

            if (reason == WaitTerminationReason.MotorModeChanged)
            {
                // Records whether transient acquisition was opened, so that it is completed below
                // even if measuring or storing fails.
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
                            // When there is no point and the ramp has not ended, the method
                            // returns at once. Acquisition was never started on this path, so
                            // nothing is left to complete.
                            if (!Step.IsRampEnded())
                            {
                                Trace.WriteLine("WaitForNextPoint failed");
                                return new ActualCommsError(reason);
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
                    // Completion receives the current error, and its return value becomes the
                    // method's result.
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
