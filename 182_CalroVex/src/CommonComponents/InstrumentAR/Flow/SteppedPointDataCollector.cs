using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class SteppedPointDataCollector : FlowPointDataCollector
    {
         public SteppedPointDataCollector(FlowSweepStep step, FlowSweepHandler sweepHandler)
            : base(step)
         {
             SweepHandler = sweepHandler;
             AverageTorque = Double.NaN;
        }

        public double AverageTorque { get; set; }

        private FlowSweepHandler SweepHandler { get; set; }
        private double RevolutionCount { get; set; }

        private bool PointCompleted { get; set; }

        public override bool StoreData(FlowDataWrapper record, StepTime stepTime, double timeOfPoint, double timeOfLastPoint)
        {
            ResultsMatrix resultsMatrix = ((IResultsZoneMain) ResultsZone).Matrix;
            if (resultsMatrix != null)
            {
                using (Transaction.On(resultsMatrix))
                {
                     FlowSweepStep sweepStep = Step as FlowSweepStep;
                    // not coming back yet, so set the stepStep to the excess ...
                    if (Step.ControllingStress && sweepStep != null)
                    {
                        // Stress control cannot predict revolutions from time, so the point runs
                        // until the displacement covers the whole revolutions already started.
                        if (sweepStep.IsIntegerRotationAveraging)
                        {
                            TimeSpan timeFromStartOfStep = DateTime.UtcNow - stepTime.StartTime;
                            if (timeFromStartOfStep.TotalMilliseconds > timeOfPoint * 1000)
                            {
                                if (resultsMatrix.PointCount > 0)
                                {
                                   double refPos = resultsMatrix.GetDouble(VariableConstants.Displacement, 0);
                                    // The target is fixed once per point at the first check past
                                    // the point time; it is cleared in ClearData.
                                    if (RevolutionCount < 0.1)
                                    {
                                        double lastPos = resultsMatrix.GetDouble(VariableConstants.Displacement, resultsMatrix.PointCount - 1);
                                        // Whole revolutions covered so far, rounded up; 7 rad from
                                        // the first point gives ceil(1.11) = 2.
                                        double revolutions = Math.Ceiling(Math.Abs(lastPos - refPos)/(2*Math.PI));
                                        // Gives at least one revolution when the sample has not
                                        // moved.
                                        if (revolutions < 0.1)
                                            revolutions = 1;
                                        RevolutionCount = revolutions;
                                        Step.StatusText1 = InstrumentAR.Properties.Resources.CollectingOneRevolution;
                                    }

                                    if (Math.Abs(record.Displacement - refPos) / (2 * Math.PI) > RevolutionCount)
                                    {
                                        PointCompleted = true;
                                    }
                                }
                            }
                        }
                    }

                    // Once complete, later records are no longer stored for this point.
                    if (PointCompleted == false)
                        base.StoreData(record, stepTime, timeOfPoint, timeOfLastPoint);
                }
            }

            // True when the record holds no data.
            return !record.ContainsData;
        }

        public override bool GetIsPointComplete(FlowDataWrapper dataRecord, StepTime stepTime, double timeOfPoint, double timeOfLastPoint, int pointNumber)
        {
            // returns true if the duration of point has been spent in the measurement mode
            FlowSweepStep sweepStep = Step as FlowSweepStep;
            if (sweepStep != null && sweepStep.IsIntegerRotationAveraging)
            {
                // If used integer rotation averaging need to continue collecting
                // data until an exact number of revolutions has been collected. This is
                // easy when controlling velocity as the number of revolutions per
                // second is constant. When controlling stress this also true but we 
                // have to query the instrument to obtain the actual average velocity 
                // used to collect the data and which could be one degree/second on one 
                // point and one radian/second on the next etc

                if (Step.ControllingStress == false)
                {
                    double setAngularVelocity = SweepHandler.CurrentControlledValue;

                    // how many seconds for one rotation
                    double timePerRevolution = 2 * Math.PI/setAngularVelocity;

                    // delay before measure
                    double delayBeforeMeasure = ((FlowSweepStep) Step).GetDelayBeforeMeasure(pointNumber);

                    // how long is this point expected to be
                    double expectedPointTime = ((FlowSweepStep) Step).GetAverageTime(pointNumber);

                    // how many revolutions did we come round?
                    double revolutions = Math.Ceiling(expectedPointTime/timePerRevolution);

                    double totalPointTime = (timeOfLastPoint + delayBeforeMeasure) +
                                            (timePerRevolution*revolutions);

                    // hold on to the point until the whole number of revolutions have been performed
                    TimeSpan timeFromStartOfStep = DateTime.UtcNow - stepTime.StartTime;
                    // Completes only after the delay plus the whole revolutions, counted from the
                    // end of the last point.
                    PointCompleted = timeFromStartOfStep.TotalMilliseconds > totalPointTime*1000;
                    if (PointCompleted == false)
                    {
                        if (timeFromStartOfStep.TotalMilliseconds > timeOfPoint*1000)
                        {
                            if (RevolutionCount < 0.1)
                            {
                                Step.StatusText1 = InstrumentAR.Properties.Resources.CollectingOneRevolution;
                                RevolutionCount = 1;
                            }
                        }
                    }
                }

                return PointCompleted;
            }

            // Without revolution averaging the point ends exactly at its scheduled time.
            return (DateTime.UtcNow - stepTime.StartTime).TotalMilliseconds > timeOfPoint * 1000;
        }

        public override void ClearData()
        {
            base.ClearData();
            RevolutionCount = 0;
            PointCompleted = false;
        }

        protected override double GetAverageTorque(int startPointIndex)
        {
            // Returns the torque set from outside, NaN until one is given, whatever start index is
            // passed.
            return AverageTorque;
        }

        protected override double GetTime(int startPointIndex)
        {
            ResultsMatrix matrix = ((IResultsZoneMain) ResultsZone).Matrix;
            // Uses the zone time of the latest stored point, or zero when nothing is stored.
            return matrix.PointCount > 0? matrix.GetDouble(VariableConstants.ZoneTimeSeconds, matrix.PointCount - 1) : 0;
        }
    }
}
