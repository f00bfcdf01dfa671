/*
 * Builds a humidity-controlled stress ramp procedure: equilibrate, set humidity, then ramp stress
 * at a rate to a final stress. It also appends two signal ids to the signal section.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHStressRampProcedure : TMACmdSetProcedureAction
    {
        private static float EquilibrateTemperature = 25;
        private static float Humidity = 20.0f;
        private static float StressRate = 1.0f;
        private static float FinalStress = 10.0f;

        /// <summary>
        /// The defaults raise stress at 1.0 per time unit to 10.0, which takes ten time units if
        /// the ramp starts from zero.
        /// </summary>
        public TmaRHStressRampProcedure()
            : this(EquilibrateTemperature, Humidity, StressRate, FinalStress)
        {
        }

        public TmaRHStressRampProcedure(float equilibrateTemperature, float humidity, float stressRate, float finalStress)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilibrateTemperature });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new TMARampStress { StressRate = stressRate, FinalStress = finalStress });

            // These are the same two ids that the strain ramp procedure adds.
            SignalSection.Add(21);
            SignalSection.Add(22);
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
                return MercuryProcedureType.STRESSRAMPRH;
            }
        }
    }
}
