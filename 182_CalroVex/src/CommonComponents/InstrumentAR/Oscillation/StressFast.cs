/*
 * Runs torque- or stress-controlled oscillation with fast sampling at a single frequency, using an
 * ArFastOscillationPoint as its point. SendInitialValues configures the motor mode, start
 * frequency, torque, oscillation type, temperature and point, and finally starts the oscillation
 * running. DoOscillationPoint does no per-point work and reports success.
 */
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// StressFast
    /// </summary>
    internal class StressFast : StressControlledVariable
    {
        #region Construction
        /// <summary>
        /// StressFast
        /// </summary>
        public override OscillationStep.OscillationType OscillationType
        {
            get { return OscillationStep.OscillationType.ContinuousStress; }
        }

        /// <summary>
        /// StressFast
        /// </summary>
        /// <param name="step"></param>
        public StressFast(OscillationStep step)
            : base(step)
        {
            // FastPoint and Point refer to the same object. This keeps the fast-only
            // StartOscillation call reachable while the base class works through Point.
            FastPoint = new ArFastOscillationPoint(step, step.Instrument);

            Point = FastPoint;
        }

        protected StressFast()
        {
        }
        #endregion

        #region Allow multi frequency
        /// <summary>
        /// StressFast
        /// </summary>
        public override bool AllowMultiFrequency
        {
            // Fixed at a single frequency, set once from the step's start frequency in
            // SendInitialValues.
            get { return false; }
        }
        #endregion

        #region IsFastSampling
        /// <summary>
        /// StressFast
        /// </summary>
        public override bool IsFastSampling
        {
            get { return true; }
        }
        #endregion

        #region Construction
        /// <summary>
        /// StressFast
        /// </summary>
        private ArFastOscillationPoint FastPoint { get; set; }
        #endregion

        #region IOscillationControlledVariable Members
        /// <summary>
        /// StressFast
        /// </summary>
        /// <returns></returns>
        public override ActualCommsError SendInitialValues()
        {
            // The order is motor mode, frequency, torque, type, temperature, point, then start.
            // Any failure returns before the oscillation is started.
            ActualCommsError error = Step.SendMotorMode();
            if (!error.IsNoError)
            {
                return error;
            }

            double frequency = Step.GetStartFrequency();
            error = Step.SetFrequency(frequency);
            if (!error.IsNoError)
            {
                return error;
            }

            error = SetTorque(RheologyScalarIds.ProcedureOscillatoryTorque, RheologyScalarIds.ProcedureOscillatoryStress);
            if (!error.IsNoError)
            {
                return error;
            }

            error = SetOscillationType();
            if (!error.IsNoError)
            {
                return error;
            }

            error = Step.SendInitialTemperature();
            if (!error.IsNoError)
            {
                return error;
            }

            if (Point != null)
            {
                error = Point.SendInitialValues();
                if (!error.IsNoError)
                {
                    return error;
                }
            }

            // Starts continuous oscillation only after every setting has been sent.
            error = FastPoint.StartOscillation();
            if (!error.IsNoError)
            {
                return error;
            }

            return error;
        }

        /// <summary>
        /// StressFast
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            // Reports success without waiting, measuring or storing anything for the point.
            return ActualCommsError.NoError;
        }
        #endregion
    }
}
