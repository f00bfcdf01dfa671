/*
 * Builds a fixed five-segment humidity procedure: equilibrate at a temperature, set humidity, hold
 * isothermally, then two humidity step segments, each with its own step size, time and final
 * humidity. Segments are added in the order of the constructor's Add calls. Unlike the CTE
 * calibration class, this class adds no SignalSection entries.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHAdsorptionDesorptionProcedure:TMACmdSetProcedureAction
    {
        /// <summary>
        /// With the defaults the segments are: equilibrate at 25, humidity 10, isothermal 60, a
        /// first step of 10 with time 60 and final humidity 80, then a second step of 10 with time
        /// 60 and final humidity 10.
        /// </summary>
        public TmaRHAdsorptionDesorptionProcedure() : this(25, 10, 60, 10, 60, 80, 10, 60, 10)
        {
        }

        public TmaRHAdsorptionDesorptionProcedure(float lowerTemperature, float humidity, float isoTime, float step, float time, float finalHumidity, float step2, float time2, float finalHumidity2)
        {
            Add(new MercuryEquilibrateSegment
             {
                 EquilibrateTemperature = lowerTemperature,
             });

            Add(new TMASetHumidity
            {
                Humidity = humidity
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });

            Add(new TMAStepHumidity
            {
                HumidityStep = step,
                Time = time,
                FinalHumidity = finalHumidity
            });

            // The second step segment gets its own step, time and final humidity, independent of
            // the first step segment's values.
            Add(new TMAStepHumidity
            {
                HumidityStep = step2,
                Time = time2,
                FinalHumidity = finalHumidity2
            });
        }

        /// <summary>Gets a value indicating whether is calibration.</summary>
        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaAdsorptionDesorption;
    }
}
