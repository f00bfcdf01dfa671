/*
 * Builds a humidity-controlled force ramp procedure: equilibrate to a temperature, set humidity,
 * then ramp force at a rate up to a final force. The parameterless constructor uses the static
 * defaults.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHForceRampProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are static and writable, so changing one affects every later parameterless
        /// construction.
        /// </summary>
        private static float LowerTemperature = 25;
        private static float Humidity = 20.0f;
        private static float ForceRate = 0.1f;
        private static float FinalForce = 1.0f;

        public TmaRHForceRampProcedure()
            : this(LowerTemperature, Humidity, ForceRate, FinalForce)
        {
        }

        public TmaRHForceRampProcedure(float lowerTemperature, float humidity, float forceRate, float finalForce)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new TMASetHumidity { Humidity = humidity });
            // The ramp comes last, so it follows equilibration and humidity setting in the segment
            // sequence.
            Add(new TMARampForce { FinalRate = forceRate, FinalForce = finalForce });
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
                return MercuryProcedureType.FORCERAMPRH;
            }
        }
    }
}
