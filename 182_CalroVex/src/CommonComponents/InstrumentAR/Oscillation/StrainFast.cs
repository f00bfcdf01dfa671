using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// Class used when the controlled variable is Strain, Strain% or Displacement and the controlling variable is Time or Angle.
    /// </summary>
    internal class StrainFast : StrainControlledVariable
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="step">Oscillation step object used to retrieve parameter information and send information back to the step.</param>
        public StrainFast(OscillationStep step)
            : base(step)
        {
            // Kept separately as ArFastOscillationPoint so StartOscillation can be called; Point
            // refers to the same object.
            FastPoint = new ArFastOscillationPoint(step, step.Instrument);
            Point = FastPoint;
        }

        /// <summary>
        /// Class constructor to eliminate warnings in mock class.
        /// </summary>
        protected StrainFast()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether multi-frequency is allowed to be used.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow multi frequency]; otherwise, <c>false</c>.
        /// </value>
        public override bool AllowMultiFrequency
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is fast sampling.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is fast sampling; otherwise, <c>false</c>.
        /// </value>
        public override bool IsFastSampling
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a predefined oscillation type used for this object.
        /// </summary>
        /// <value>
        /// The oscillation type.
        /// </value>
        public override OscillationStep.OscillationType OscillationType
        {
            get
            {
                return OscillationStep.OscillationType.ContinuousStrain;
            }
        }

        /// <summary>
        /// Gets or sets the fast point.
        /// </summary>
        /// <value>
        /// The fast point.
        /// </value>
        private ArFastOscillationPoint FastPoint { get; set; }
        #endregion


        #region Methods

        /// <summary>
        /// Sends the initial parameters to the instrument.
        /// </summary>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError SendInitialValues()
        {
            // Needs to be called before calling SetDisplacement
            OscillatoryMap map = Step.FindMatchingOscillatoryMap();

            ActualCommsError error = Step.Instrument.OscillatoryMapHandlerInternal.SendMapToInstrument(map);

            if (!error.IsNoError)
            {
                return error;
            }
            if (map != null)
            {
                Step.Instrument.OscillatoryMapHandlerInternal.StoreMapToResults(Step.ResultsZones, map);
            }

            error = Step.SendMotorMode();
            if (!error.IsNoError)
            {
                return error;
            }
            // The starting torque is clamped between the lower limit and MaxTorque, e.g. initial
            // 0.5 with max 0.1 sends 0.1.
            var torqueRange = new DoubleRange(LowerTorqueLimit, MaxTorque);
            double torque = torqueRange.LimitValue(InitialTorque);

            error = SetTorque(torque);
            if (!error.IsNoError)
            {
                return error;
            }
            error = SetMinTorque(LowerTorqueLimit);
            if (!error.IsNoError)
            {
                return error;
            }
            double oscillationFrequency = Step.GetStartFrequency();

            error = Step.SetFrequency(oscillationFrequency);
            if (!error.IsNoError)
            {
                return error;
            }

            // Uses the base rheology scalar ids instead of the overridable id properties used by
            // StrainContinuous.
            error = SetDisplacement(
                RheologyScalarIds.ProcedureOscillatoryDisplacement,
                RheologyScalarIds.ProcedureOscillatoryStrain,
                RheologyScalarIds.ProcedureOscillatoryStrainPercent);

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

            // Oscillation starts only once every parameter has been sent; from then on it runs
            // continuously.
            error = FastPoint.StartOscillation();
            if (!error.IsNoError)
            {
                return error;
            }
            // else
            return error;
        }

        /// <summary>
        /// Execute a point of the ramp.  Parameters required for this point are sent here.
        /// </summary>
        /// <param name="pointNumber">Number of the point in the ramp.</param>
        /// <returns>The first occurring communications error, otherwise ActualCommsError.NoError.</returns>
        public override ActualCommsError DoOscillationPoint(int pointNumber)
        {
            // Fast sampling runs as one continuous oscillation started in SendInitialValues, so
            // there is no per-point work.
            return ActualCommsError.NoError;
        }
        #endregion
    }
}
