/*
 * Adapts the steady-state detector to one value per call: each Test stores the reading as the
 * mean, recalculates, marks the first sample period over and returns whether equilibrium holds.
 */
using CalroVex.CommonComponents.InstrumentAR.Creep;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    class StepTerminationEquilibrium : SteadyState
    {
        public StepTerminationEquilibrium(double percentTolerance, int consecutiveWithin)
            : base(percentTolerance, consecutiveWithin)
        {
            Value = double.NaN;
        }

        protected override bool AnyData => !double.IsNaN(Value);

        double Value { get; set; }

        public bool Test(double value)
        {
            Value = value;
            Calculate();
            FirstSamplePeriod = false;
            return TestEquilibrium();
        }

        protected override void CalculateMean()
        {
            Mean = Value;
        }
    }
}
