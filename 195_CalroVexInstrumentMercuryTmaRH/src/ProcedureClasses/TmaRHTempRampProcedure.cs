/*
 * Builds a humidity-controlled temperature ramp under a set force: apply force, equilibrate, set
 * humidity, then ramp temperature at a degrees-per-minute rate to an upper temperature.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHTempRampProcedure : TMACmdSetProcedureAction
    {
        private static float Force = 0.05f;
        private static float EquilTemp = 25;
        private static float Humidity = 20;
        private static float RampRate = 1;
        private static float UpperTemperature = 80;

        /// <summary>
        /// The defaults give a ramp from 25 to 80 at 1 degree per minute, about 55 minutes, under
        /// force 0.05 at humidity 20.
        /// </summary>
        public TmaRHTempRampProcedure()
            : this(Force, EquilTemp, Humidity, RampRate, UpperTemperature)
        {
        }

        public TmaRHTempRampProcedure(float force, float equilTemp, float humidity, float rampRate, float upperTemperature)
        {
            // Force is set first, ahead of equilibration, unlike the ramp procedures that begin
            // with equilibrate.
            Add(new TMAForce { Force = force });
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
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
                return MercuryProcedureType.TEMPRAMPRH;
            }
        }
    }
}
