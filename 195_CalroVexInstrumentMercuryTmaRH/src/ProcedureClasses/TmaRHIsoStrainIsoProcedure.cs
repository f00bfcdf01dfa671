/*
 * Builds a four-segment procedure: equilibrate at a temperature, set humidity, apply an iso-strain
 * setting, then hold isothermally. The parameterless form uses the static defaults below.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHIsoStrainIsoProcedure:TMACmdSetProcedureAction
    {
        //  Default values
        private static float EquilTemp = 50;
        /// <summary>
        /// These are static and not readonly, so changing one alters every later parameterless
        /// construction.
        /// </summary>
        private static float Humidity = 10;
        private static float IsoStrain = 1;
        private static float IsoTime = 5;
      
        /// <summary>
        /// With the defaults the segments are: equilibrate at 50, humidity 10, iso-strain 1,
        /// isothermal time 5.
        /// </summary>
        public TmaRHIsoStrainIsoProcedure() :
            this(EquilTemp, Humidity, IsoStrain, IsoTime)
        { }

        public TmaRHIsoStrainIsoProcedure(
            float equilTemp,
            float humidity,
            float isoStrain,
            float isoTime)
        {
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = equilTemp
            });

            Add(new TMASetHumidity
            {
                Humidity = humidity
            });

            // The iso-strain segment is added after the humidity setting and before the isothermal
            // hold.
            Add(new TMAIsoStrain
            {
                IsoStrain = isoStrain
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });
        }

        /// <summary>Gets a value indicating whether is calibration.</summary>
        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaIsoStrainIsoForce;

    }
}
