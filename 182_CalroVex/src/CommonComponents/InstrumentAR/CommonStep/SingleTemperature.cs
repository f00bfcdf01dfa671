/*
 * Temperature step without a ramp: its maximum temperature comes from
 * UpdateMaxTemperatureWithStartTemperature given NaN, or is NaN when no step is set.
 */
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    internal class SingleTemperature : TemperatureRampBase
    {
        public SingleTemperature(ProcedureStep step) : base(step)
        {
        }

        public override double GetMaxTemperature()
        {
            return this.Step != null ? this.UpdateMaxTemperatureWithStartTemperature(double.NaN) : double.NaN;
        }
    }
}
