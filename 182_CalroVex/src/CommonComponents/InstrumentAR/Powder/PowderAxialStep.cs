using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// Base of the powder steps that shear or move the sample while the axial axis holds a force or
    /// a gap. The axial control itself is the axial step's.
    /// </summary>
    internal abstract class PowderAxialStep : AxialStep
    {
        /// <summary>
        /// Values the powder steps store in the axial controlled variable scalar; they are the
        /// axial step's own values.
        /// </summary>
        public enum AxialControlledVariable
        {
            AxialForce = (int)AxisStepControlledVariable.Force,
        }

        /// <summary>
        /// Values the powder steps store in the axial preset variable scalar. Gap follows the axial
        /// step's own values (value of our own choosing).
        /// </summary>
        public enum AxialPresetVariable
        {
            Gap = (int)AxisStepPresetVariable.Velocity + 1,
        }

        protected PowderAxialStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
        }

        protected PowderAxialStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        /// <summary>
        /// Power of two of the initial sampling interval in milliseconds (5 gives 32 ms).
        /// </summary>
        protected int InitialSamplingRate { get; set; }
    }
}
