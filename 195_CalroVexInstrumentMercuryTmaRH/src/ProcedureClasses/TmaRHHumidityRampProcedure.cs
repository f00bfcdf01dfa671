/*
 * Builds a humidity ramp procedure: equilibrate to a temperature, set a starting humidity, then
 * ramp humidity at a rate to a final humidity. The defaults come from static fields through the
 * parameterless constructor.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHHumidityRampProcedure : TMACmdSetProcedureAction
    {
        private static float LowerTemperature = 25;
        /// <summary>
        /// With the defaults the starting humidity is 5.0 and the final humidity is 1.0, so the
        /// default ramp runs downward from the starting value.
        /// </summary>
        private static float Humidity = 5.0f;
        private static float HumidityRate = 0.1f;
        private static float FinalHumidity = 1.0f;

        public TmaRHHumidityRampProcedure()
            : this(LowerTemperature, Humidity, HumidityRate, FinalHumidity)
        {
        }

        public TmaRHHumidityRampProcedure(float lowerTemperature, float humidity, float humidityRate, float finalHumidity)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new TMASetHumidity { Humidity = humidity });
            // The rate and the target come straight from the arguments, with no range check here.
            Add(new TMARampHumidity { HumidityRate = humidityRate, FinalHumidity = finalHumidity });
        }

        public override bool IsCalibration
        {
            get
            {
                return false;
            }
        }

        public override MercuryProcedureType TemplateType
        {
            get
            {
                return MercuryProcedureType.HUMIDITYRAMPRH;
            }
        }
    }
}
