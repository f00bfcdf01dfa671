using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    /// <summary>
    /// Flow point collector for dielectric steps. Points end on elapsed time, and torque is
    /// supplied from outside.
    /// </summary>
    internal sealed class DielectricFlowDataCollector : FlowPointDataCollector
    {
        public double AverageTorque { get; set; }

        public DielectricFlowDataCollector(FlowStep step) : base(step)
        {
        }

        /// <summary>
        /// Gets whether the point is complete
        /// </summary>
        /// <param name="dataRecord">The current data</param>
        /// <param name="stepTime">The step time</param>
        /// <param name="timeOfPoint">The elapsed time</param>
        /// <param name="timeOfLastPoint">The elapsed time of the last point</param>
        /// <param name="pointNumber">The point</param>
        /// <returns>true if complete</returns>
        public override bool GetIsPointComplete(FlowDataWrapper dataRecord, StepTime stepTime, double timeOfPoint,
            double timeOfLastPoint, int pointNumber)
        {
            // Completion is judged by the wall clock since the step start, not by the data record.
            // Comparing against UtcNow assumes StartTime is in UTC.
            var currentLocalTime = DateTime.UtcNow;
            var timeElapsedForPoint = currentLocalTime - stepTime.StartTime;
            var isPointComplete = timeElapsedForPoint.TotalSeconds >= timeOfPoint;

            return isPointComplete;
        }

        /// <summary>
        /// Returns the externally set torque and ignores the start index.
        /// </summary>
        protected override double GetAverageTorque(int startPointIndex) => AverageTorque;

        protected override double GetTime(int startPointIndex) =>
            ResultsZone.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, ResultsZone.Matrix.PointCount - 1);
    }
}
