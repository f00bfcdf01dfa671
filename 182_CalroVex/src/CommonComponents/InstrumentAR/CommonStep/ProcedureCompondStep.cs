using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Step used internaly for transient calculations and for sending while timing information to the instrument.
    /// This class does not call into the instrument.
    /// </summary>
    internal class ProcedureCompondStep : ProcedureNoDataStep
    {
        #region Properties

        /// <summary>
        /// The internal procedure type for this step.
        /// </summary>
        public override ProcedureType ProcedureType { get { return ProcedureType.CompoundStep; } }

        /// <summary>
        /// Ramp type for this step.
        /// </summary>
        public override int RampType { get { return -1; } }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets up the initial properties.
        /// </summary>
        /// <param name="procedure">The base procedure this step belongs to.</param>
        /// <param name="instrument">The instrument connection used for this step.</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
        }

        /// <summary>
        /// No action to perform for this step.
        /// </summary>
        /// <returns><see cref="ActualCommsError"/> indicating whether the test was successful.</returns>
        protected override ActualCommsError PerformStep()
        {
            // Nothing is sent to the instrument for this step, so it always reports success; the
            // work it exists for happens in the run trail before the step.
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Initialization for this step before the test is run.
        /// </summary>
        /// <returns><see cref="ActualCommsError"/> indicating whether the test was successful.</returns>
        protected override ActualCommsError InitializeForPerform()
        {
            // call into the run trail to configure the accessories before the start of the test
            if (RunTrail != null)
            {
                // Only the run trail is asked to configure the accessories; its first failing item
                // ends the loop and that error comes back here.
                return RunTrail.BeforeStep(this);
            }

            // With no run trail attached there are no accessories to set up, so preparation counts
            // as successful.
            return ActualCommsError.NoError;
        }
        #endregion Methods

        #region ctor

        /// <summary>
        /// Constructor for this step.
        /// </summary>
        /// <param name="stepToRun">The base step this step is created for.</param>
        /// <param name="instrumentToUse">The instrument connection object used for this step.</param>
        public ProcedureCompondStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun,instrumentToUse)
        {
        }
        #endregion ctor
    }
}
