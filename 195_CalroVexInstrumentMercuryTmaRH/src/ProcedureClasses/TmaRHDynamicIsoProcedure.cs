/*
 * Builds a dynamic isothermal humidity procedure as four segments: equilibrate to a temperature,
 * set humidity, modulate force at an amplitude and frequency, then hold isothermal for a time. The
 * parameterless constructor fills these from class-level defaults.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHDynamicIsoProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults are static and writable, so changing one alters every procedure made later
        /// with the parameterless constructor, but not procedures already built.
        /// </summary>
        private static float EquilTemp = 25;
        private static float Humidity = 20;
        private static float ForceAmplitude = 0.1f;
        private static float ForceFrequency = 0.5f;
        private static float IsoTime = 5;
        public TmaRHDynamicIsoProcedure()
            : this(EquilTemp, Humidity, ForceAmplitude, ForceFrequency, IsoTime)
        {
        }

        public TmaRHDynamicIsoProcedure(float equilTemp, float humidity, float forceAmplitude, float forceFrequency, float isoTime)
        {
            // Segments are added in this order, and reordering the Add calls changes the sequence
            // the procedure describes.
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            Add(new TMAModulateForce { ForceAmplitude = forceAmplitude, ModulationFrequency = forceFrequency });
            Add(new MercuryIsothermalSegment { IsothermTime = isoTime });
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
                return MercuryProcedureType.DYNAMICISORH;
            }
        }
    }
}
