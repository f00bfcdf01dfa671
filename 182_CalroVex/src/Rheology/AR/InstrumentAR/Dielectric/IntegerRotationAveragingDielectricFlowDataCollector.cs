/*
 * Collects flow-step data points for dielectric averaging so that each point spans a whole number
 * of rotations. A point is complete only after its scheduled time has passed and the displacement
 * since the first point in the results matrix covers enough rotations. Before storing, trailing
 * samples within the same completed rotation are dropped, so the stored point ends at the first
 * sample of that rotation. Point time is read from the last remaining sample.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Rheology.AR.InstrumentAR.Dielectric
{
    /// <summary>
    /// This enforces the rule that data points in a controlled strain flow step must only be taken every integer number of rotations
    /// and 
    /// </summary>
    internal sealed class IntegerRotationAveragingDielectricFlowDataCollector : FlowPointDataCollector
    {
        private readonly FlowSweepHandler _sweepHandler;
        private readonly Func<int, double> _getAverageTime;

        public IntegerRotationAveragingDielectricFlowDataCollector(FlowStep step, FlowSweepHandler sweepHandler, Func<int, double> getAverageTime)
            : base(step)
        {
            _sweepHandler = sweepHandler;
            _getAverageTime = getAverageTime;
        }

        public override bool GetIsPointComplete(FlowDataWrapper dataRecord, StepTime stepTime, double timeOfPoint, double timeOfLastPoint, int pointNumber)
        {
            var pointCompleteByTime = (DateTime.UtcNow - stepTime.StartTime).TotalSeconds > timeOfPoint;
            if (pointCompleteByTime)
            {
                var firstRotationDisplacement = ResultsZone.Matrix.GetDouble(VariableConstants.Displacement, 0);
                // Under stress control, one full rotation (2π of displacement) from the first
                // point is enough.
                if (Step.ControllingStress)
                {//Just check for integer number of rotations, data should not be fast enough to require the average time
                    var numberOfRotationFromFirstPoint = Math.Abs(dataRecord.Displacement - firstRotationDisplacement) / MathConstants.TwoPi;
                    var pointIncomplete =  numberOfRotationFromFirstPoint < 1;
                    return !pointIncomplete;
                }
                else
                {
                    var averageTime = _getAverageTime(pointNumber);
                    var currentRate = _sweepHandler.CurrentControlledValue;
                    // Time per rotation at the current rate; the wait is rounded up to whole
                    // rotations. An average time of 3 at a rate of 4 gives 2π / 4 ≈ 1.571 per
                    // rotation and 3 / 1.571 ≈ 1.91, so 2 rotations.
                    var averageRotation = MathConstants.TwoPi / currentRate;

                    var totalRotationsToWait = Math.Ceiling(averageTime / averageRotation);
                    var numberOfRotationFromFirstPoint = Math.Abs(dataRecord.Displacement - firstRotationDisplacement) / MathConstants.TwoPi;
                    var pointIncomplete = numberOfRotationFromFirstPoint < totalRotationsToWait;
                    return !pointIncomplete;
                }
            }
            // Reached only when the scheduled time has not passed, so this returns false.
            return pointCompleteByTime;
        }

       
        public override string StoreDataToStep(int pointNumber)
        {
            var matrix = ResultsZone.Matrix;
            var pointCount = matrix.PointCount;
            var firstRotationDisplacement = matrix.GetDouble(VariableConstants.Displacement, 0);
            var currentRotationDisplacement = matrix.GetDouble(VariableConstants.Displacement, pointCount - 1);
            // Whole rotations completed by the latest sample since the first one; below one
            // rotation the loop does not trim anything.
            var currentNumberOfRotations = Math.Floor(Math.Abs(currentRotationDisplacement - firstRotationDisplacement) / MathConstants.TwoPi);

            // Example: offsets of 0, 3, 6.5 and 7 from the first displacement give rotation counts
            // 0, 0, 1 and 1. The last sample is removed, and the loop stops at the sample at 3,
            // leaving the sample at 6.5 as the end of the point.
            while (pointCount > 1 && currentNumberOfRotations >= 1)
            {
                currentRotationDisplacement = matrix.GetDouble(VariableConstants.Displacement, pointCount - 2);
                if (Math.Floor(Math.Abs(currentRotationDisplacement - firstRotationDisplacement) / MathConstants.TwoPi) == currentNumberOfRotations) //Same rotation
                {
                    matrix.RemovePoint(pointCount - 1);
                    --pointCount;
                    continue;
                }
                else break;// Previous point is different rotation, current point is correct for the integer number.
            }
            return base.StoreDataToStep(pointNumber);
        }

        /// <summary>
        /// Returns the zone time of the last sample, or 0 when the matrix is empty.
        /// </summary>
        protected override double GetTime(int startPointIndex)
        {
            var matrix = ResultsZone.Matrix;
            return matrix.PointCount > 0 ? matrix.GetDouble(VariableConstants.ZoneTimeSeconds, matrix.PointCount - 1) : 0;
        }
    }
}
