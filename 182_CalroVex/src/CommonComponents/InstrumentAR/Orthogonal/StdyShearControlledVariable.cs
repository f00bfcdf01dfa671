using System;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;
using static CalroVex.CommonComponents.InstrumentAR.Properties.Resources;
namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// A class for handling steady shear control variable information and functionality
    /// </summary>
    class StdyShearControlledVariable : AxialStrainControlledVariable
    {
        /// <summary>
        /// Constructor for Non-User Scalars Giver
        /// </summary>
        /// <param name="step">Reference to OscillationStep.</param>
        public StdyShearControlledVariable(OscillationStep step) : base(step)
        {
            // The trailing true is passed to the oscillation point for the steady shear variant;
            // the other callers of this point type are not shown.
            Point = new ArStandardOscillationPoint(step, step.Instrument, true);
        }

        /// <summary>
        /// Protected default constructor for testing
        /// </summary>
        protected StdyShearControlledVariable()
        {
        }

        #region Scalars

        /// <summary>
        /// Defines the array of scalar guids specific to displacement variables in oscillations
        /// </summary>
        private readonly Guid[] _displacementVariables =
        {
            OrthogonalStepScalars.OspFlowAxialDisplacementId, OrthogonalStepScalars.OspFlowAxialStrainId,
            OrthogonalStepScalars.OspFlowAxialStrainPercentId
        };

        /// <summary>
        /// Defines the array of scalar guids specific to end position displacement variables in oscillations
        /// </summary>
        private readonly Guid[] _endDisplacementVariables = {
            OrthogonalStepScalars.EndOspFlowAxialDisplacementId, OrthogonalStepScalars.EndOspFlowAxialStrainId, OrthogonalStepScalars.EndOspFlowAxialStrainPercentId };

        /// <summary>
        /// Defines the array of scalar guids specific to displacement increment variables in oscillations
        /// </summary>
        private readonly Guid[] _displacementVariablesIncrement = {
            OrthogonalStepScalars.OspFlowAxialDisplacementIncrementId, OrthogonalStepScalars.OspFlowAxialStrainIncrementId, OrthogonalStepScalars.OspFlowAxialStrainPercentIncrementId
        };

        /// <summary>
        /// Gets the procedure scalar for displacement position at which to hold the actuator for "(Arrived)" displacement variables
        /// </summary>
        protected override Guid[] DisplacementVariables { get { return _displacementVariables; } }

        /// <summary>
        /// Gets the procedure scalar for step end displacement to which to move for "(Final)" displacement variables
        /// </summary>
        protected override Guid[] EndDisplacementVariables { get { return _endDisplacementVariables; } }

        /// <summary>
        /// Gets the procedure scalar for displacement increment at which to move the actuator for "(Incremental)" displacement variables
        /// </summary>
        protected override Guid[] DisplacementVariablesIncrement { get { return _displacementVariablesIncrement; } }

        /// <summary>
        /// Gets the scalar for controlled discrete axial displacements.
        /// </summary>
        public override Guid AxialDiscreteDisplacementsId
        {
            get { return OrthogonalStepScalars.OspFlowDiscreteAxialDisplacementsId; }
        }

        /// <summary>
        /// Gets the scalar for controlled discrete axial strains.
        /// </summary>
        public override Guid AxialDiscreteStrainsId
        {
            get { return OrthogonalStepScalars.OspFlowDiscreteAxialStrainsId; }
        }

        /// <summary>
        /// Gets the scalar for controlled discrete axial percent strain.
        /// </summary>
        public override Guid AxialDiscreteStrainPercentsId
        {
            get { return OrthogonalStepScalars.OspFlowDiscreteAxialStrainPercentsId; }
        }

        /// <summary>
        /// The delay that OSP Steady Shear into oscillation uses to let it get the sample in the meast state.
        /// </summary>
        public double StdyShearDelayBeforeOsc { get { return Step.GetScalar(RheologyScalarIds.ProcedureOSPStdyDelay).GetDouble(); } }

        #endregion // Scalars

        /// <summary>
        /// Sends the Motor Mode command to the Instrument, sets the flow variable and waits for the delay before oscillation.
        /// </summary>
        /// <returns>An ActualCommsError from the underlying commands.</returns>
        public override ActualCommsError SetFlowVariable()
        {
            // The motor mode must be sent before the flow variable. Each later step runs only if
            // the previous one succeeded according to CheckContinue.
            ActualCommsError error = Step.Instrument.SendMotorMode(Step.MotorMode);

            if (Step.CheckContinue(error))
            {
                error = Step.SetFlowVariable();
            }

            // A delay of zero or less skips the wait completely. The user cannot override this
            // wait.
            if (Step.CheckContinue(error) && StdyShearDelayBeforeOsc > 0)
            {
                // Wait for the delay before oscillation to let the shear proceed into meast state
                WaitTimeHandler waiter = new WaitTimeHandler(StdyShearDelayBeforeOsc, WaitingForOscillation, AllowUserOverride.No, Step.Instrument);
                error = waiter.Wait();
            }

            // Returns the first error that stopped the sequence, or the result of the wait if
            // every step ran.
            return error;
        }
    }
}
