/*
 * Builds a sorption isotherm procedure: equilibrate to a temperature, set a starting humidity,
 * hold isothermal, then step humidity by a fixed amount, with a time per step, up to a final
 * humidity.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHSorptionIsothermProcedure : TMACmdSetProcedureAction
    {
        private static float LowerTemperature = 25;
        private static float Humidity = 20;
        private static float DefaultIsoTime = 60;
        private static float Step = 10;
        private static float Time = 60;
        private static float FinalHumidity = 70;

        /// <summary>
        /// The defaults start humidity at 20 and step it by 10 to 70. If each step adds the step
        /// size, the steps land at 30, 40, 50, 60 and 70, each lasting 60.
        /// </summary>
        public TmaRHSorptionIsothermProcedure()
            : this(LowerTemperature, Humidity, DefaultIsoTime, Step, Time, FinalHumidity)
        {
        }

        public TmaRHSorptionIsothermProcedure(float lowerTemperature, float humidity, float isoTime, float step, float time, float finalHumidity)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new TMASetHumidity { Humidity = humidity });
            // isoTime sets only this initial hold; the separate time argument is the per-step time
            // passed to TMAStepHumidity.
            Add(new MercuryIsothermalSegment { IsothermTime = isoTime });
            Add(new TMAStepHumidity { HumidityStep = step, Time = time, FinalHumidity = finalHumidity });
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
                return MercuryProcedureType.SORPTIONISOTHERMH;
            }
        }
    }
}
