/*
 * Base for a kind of flow measurement point bound to a FlowStep. Subclasses run each point, store
 * its data, finish up and judge step completion, while SendInitialValues by default sends nothing
 * and reports no error.
 */
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal abstract class FlowPoint
    {
        protected FlowPoint(FlowStep step)
        {
            Step = step;
        }
        /// <summary>
        /// Leaves Step null, so the subclass must assign it before any member uses it.
        /// </summary>
        protected FlowPoint()
        {
        }

        public FlowStep Step { get; protected set; }

        public abstract ActualCommsError DoPoint(int pointNumber, double timeOfPoint, double timeOfLastPoint, 
            StepTime stepTime);

        public abstract string StoreData(int pointNumber);

        public abstract void AllPointsCompleted();

        public abstract bool IsStepComplete(StepTime stepTime);

        public virtual ActualCommsError SendInitialValues()
        {
            return ActualCommsError.NoError;
        }
    }
}
