using CalroVex.CommonComponents.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// This is a temperature ramp built from a sweep step's inherit setting and its start
    /// temperature only.
    /// </summary>
    internal class SingleTemperatureForSweep : TemperatureRampBase
    {
        /// <summary>
        /// Constructor for the single temperature.
        /// </summary>
        /// <param name="step">Sweep step to use to generate a single temp ramp.</param>
        public SingleTemperatureForSweep(ProcedureStep step):base(step)
        {
        }

        /// <summary>
        /// Gets whether temperature inheritance is enabled for this ramp.
        /// </summary>
        public override TemperatureInherit DoInheritTemperature
        {
            // The stored integer is cast straight to the enum, so a value outside the enum range
            // is passed on unchecked.
            get { return (TemperatureInherit)Step.GetIntParameter(ARScalarIds.ARProcedureInheritTemperature); }
        }

        /// <summary>
        /// Gets the maximum temperature that is part of this ramp (not inheritance from previous step).
        /// </summary>
        /// <returns>The maximum temperature, or NaN if there is no step.</returns>
        public override double GetMaxTemperature()
        {
            // NaN is passed in as the starting maximum, so the result comes only from the start
            // temperature.
            return Step==null? double.NaN: UpdateMaxTemperatureWithStartTemperature(double.NaN);
        }
    }
}
