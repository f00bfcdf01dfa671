/*
 * A temperature ramp for steps that control no temperature: sending the initial or a ramp
 * temperature does nothing and reports NoError, and the maximum temperature is NaN, so callers get
 * no numeric limit.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    class NoTemperature : TemperatureRampBase
    {
        public NoTemperature(ProcedureStep step)
            : base(step)
        {
        }

        public override ActualCommsError SendInitialTemperature()
        {
            return ActualCommsError.NoError;
        }

        public override ActualCommsError SendTemperature(double temperature, bool doWait, int timeToWait)
        {
            return ActualCommsError.NoError;
        }

        public override double GetMaxTemperature()
        {
            return double.NaN;
        }
    }
}
