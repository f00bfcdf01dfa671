/*
 * Builds a humidity-controlled temperature ramp held at constant strain: equilibrate at a start
 * temperature, set humidity, fix the strain, then ramp temperature at a degrees-per-minute rate to
 * an upper temperature.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHIsoStrainTempRampProcedure : TMACmdSetProcedureAction
    {
        private static float StartTemp = 25;
        private static float Humidity = 20.0f;
        private static float IsoStrain = 1.0f;
        private static float RampRate = 1.0f;
        private static float UpperTemperature = 80.0f;

        /// <summary>
        /// The defaults give a ramp from 25 to 80 at 1.0 degrees per minute, about 55 minutes, at
        /// humidity 20 and strain 1.0.
        /// </summary>
        public TmaRHIsoStrainTempRampProcedure()
            : this(StartTemp, Humidity, IsoStrain, RampRate, UpperTemperature)
        {
        }

        public TmaRHIsoStrainTempRampProcedure(float startTemp, float humidity, float isoStrain, float rampRate, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = startTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            // The strain segment precedes the temperature ramp in the sequence, so the strain
            // setting comes before the ramp.
            Add(new TMAIsoStrain { IsoStrain = isoStrain });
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
                return MercuryProcedureType.ISOSTRAINTEMPRAMPRH;
            }
        }
    }
}
