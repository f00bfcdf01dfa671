using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Creep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    #region FlowSweepHandler

    /// <summary>
    /// The base class for the run handler for a linear ramp step
    /// </summary>
    internal abstract class FlowSweepHandler : BaseRamp
    {
        #region FlowSweepHandler Methods
        public abstract ActualCommsError SendPointValue(int pointNumber);

        public abstract double GetPointValue(int pointNumber);
        #endregion
        #region FlowSweepHandler Constructor

        /// <summary>
        /// Initializes a new instance of the FlowSweepHandler class
        /// </summary>
        /// <param name="step">The step to run</param>
        protected FlowSweepHandler(FlowSweepStep step)
            : base(step)
        {
            // Both counts are fixed at construction, so the step's point settings must be final
            // before the handler is built.
            PointCount = Step.GetActualPointCount(FullDecade.No);
            FullPointCount = Step.GetActualPointCount(FullDecade.Yes);
        }

        /// <summary>
        /// Initializes a new instance of the FlowSweepHandler class
        /// CAUTION: Do not use this form of the method.
        /// </summary>
        protected FlowSweepHandler()
        {
        }
            #endregion

        #region FlowSweepHandler Properties

        /// <summary>
        /// Gets a handle to the flow step for this object
        /// </summary>
        protected FlowSweepStep FlowStep
        {
            // Null when the base step is not a flow sweep step, and then the properties below
            // throw.
            get { return Step as FlowSweepStep; }
        }

        public double StartValue
        {
            get { return FlowStep.ActualStartValue; }
        }

        public double EndValue
        {
            get { return FlowStep.ActualEndValue; }
        }

        /// <summary>
        /// Set only by derived handlers when they send a point value.
        /// </summary>
        public double CurrentControlledValue
        {
            get;
            protected set;
        }
        #endregion

        #region FlowSweepHandler Members

        public FlowSweepType SweepType
        {
            get { return this.FlowStep.SweepType; }
        }

        #endregion
    }
    #endregion

}
