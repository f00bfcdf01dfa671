/*
 * Builds a humidity-controlled strain ramp procedure: equilibrate, set humidity, then ramp strain
 * at a rate to a final strain. It also appends two signal ids to the signal section.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHStrainRampProcedure : TMACmdSetProcedureAction
    {
        private static float EquilibrateTemp = 25;
        private static float Humidity = 20.0f;
        private static float StrainRate = 0.1f;
        private static float FinalStrain = 1.0f;

        /// <summary>
        /// The defaults are static and writable, so changes apply to every later parameterless
        /// construction.
        /// </summary>
        public TmaRHStrainRampProcedure()
            : this(EquilibrateTemp, Humidity, StrainRate, FinalStrain)
        {
        }

        public TmaRHStrainRampProcedure(float equilibrateTemp, float humidity, float strainRate, float finalStrain)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilibrateTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new TMARampStrain { StrainRate = strainRate, FinalStrain = finalStrain });

            // The stress ramp procedure adds the same two ids, and the creep procedures add these
            // two plus three more.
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
                return MercuryProcedureType.STRAINRAMPRH;
            }
        }
    }
}
