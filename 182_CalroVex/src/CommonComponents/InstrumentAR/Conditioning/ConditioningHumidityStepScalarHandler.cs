using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Handles the calculation of Estimated time based on Start and End humidities, step size etc in Humidity Sweep in Conditioning
    /// </summary>
    internal class ConditioningHumidityStepScalarHandler : StepScalarHandler
    {
        private readonly Guid[] _sweepTimeScalars = new Guid[] { ARScalarIds.ArProcedureHumidityControlType, RheologyScalarIds.ProcedureHumidityCmd, RheologyScalarIds.ProcedureEndHumidityCmd, ARScalarIds.ArProcedureHumidityStep, ARScalarIds.ArProcedureHumidityStepTime };

        public ConditioningHumidityStepScalarHandler(ArProcedureScalarHandler handler) : base(handler) { }
        protected ConditioningHumidityStepScalarHandler() { }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            CalculateHumiditySweepTime(scalarBucket);
            base.ProcedureCreated(scalarBucket);
        }

        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            if (_sweepTimeScalars.Contains(scalarId))
            {
                CalculateHumiditySweepTime(scalarBucket);
            }
            base.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
        }

        protected void CalculateHumiditySweepTime(ScalarBucket scalarBucket)
        {
            // NaN is the estimate whenever the control type is not a sweep.
            double time = double.NaN;
            var controlType = (ConditioningHumidityStep.HumidityControlType)scalarBucket[ARScalarIds.ArProcedureHumidityControlType].GetInt();
            if (controlType == ConditioningHumidityStep.HumidityControlType.Sweep)
            {
                double start = scalarBucket[RheologyScalarIds.ProcedureHumidityCmd].GetDouble();
                double end = scalarBucket[RheologyScalarIds.ProcedureEndHumidityCmd].GetDouble();
                double step = scalarBucket[ARScalarIds.ArProcedureHumidityStep].GetDouble();
                double eachStepTime = scalarBucket[ARScalarIds.ArProcedureHumidityStepTime].GetDouble();

                double range = Math.Abs(end - start);
                // A step of zero gives Infinity or NaN here, so the estimate becomes meaningless.
                double stepCount = range / step;
                // Truncates to whole steps; any remainder is added as one extra step below.
                int numberOfSteps = (int)stepCount;

                // This is an estimation assuming the conditioning chamber is very close to program and the humidity algorithm will not take much time
                double timePerStep = ((step / 0.03333333333333333) /* time required to change step at the rate of 2% per min */ + eachStepTime); 
                // Example: start 20, end 80, step 10, step time 60 gives 6 steps of (300 + 60) =
                // 360 each, 2160 in total.
                time = timePerStep * numberOfSteps;

                // A partial final step counts as a full step, e.g. a range of 65 with step 10 is 7
                // steps, not 6.
                if (stepCount> numberOfSteps)
                {
                    time += timePerStep;
                }
             }

            scalarBucket[RheologyScalarIds.ProcedureEstimatedTime].SetValue(time);
        }
    }
}
