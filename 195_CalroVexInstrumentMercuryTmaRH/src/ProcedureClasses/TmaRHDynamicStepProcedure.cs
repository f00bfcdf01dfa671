/*
 * Builds a five-segment procedure: equilibrate, set humidity, apply modulated force, hold
 * isothermally, then one humidity step segment. The parameterless form feeds in the static
 * defaults below. The force modulation is added before the isothermal hold, so it comes ahead of
 * the hold in the procedure's segment order.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHDynamicStepProcedure : TMACmdSetProcedureAction
    {
        //  Default values
        private static float EquilTemp = 50;
        /// <summary>
        /// These defaults are static but not readonly, so assigning any of them changes what every
        /// later parameterless construction uses.
        /// </summary>
        private static float Humidity = 0;
        private static float ForceAmplitude = .1f;
        private static float ForceFrequency = .5f;
        private static float IsoTime = 60;
        private static float StepSize = 10;
        private static float StepTime = 60;
        private static float StepFinal = 80;

        /// <summary>
        /// With the defaults the segments are: equilibrate at 50, humidity 0, force amplitude 0.1
        /// at frequency 0.5, isothermal 60, then a step of 10 with time 60 and final humidity 80.
        /// </summary>
        public TmaRHDynamicStepProcedure() :
            this(EquilTemp, Humidity, ForceAmplitude, ForceFrequency, IsoTime,
                StepSize, StepTime, StepFinal)
        { }

        public TmaRHDynamicStepProcedure(
            float equilTemp,
            float humidity,
            float forceAmplitude,
            float forceFrequency,
            float isoTime,
            float stepSize,
            float stepTime,
            float stepFinal)
        {
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = equilTemp
            });

            Add(new TMASetHumidity
            {
                Humidity = humidity
            });

            Add(new TMAModulateForce
            {
                ForceAmplitude = forceAmplitude,
                ModulationFrequency = forceFrequency
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isoTime
            });

            Add(new TMAStepHumidity
            {
                HumidityStep = stepSize,
                Time = stepTime,
                FinalHumidity = stepFinal
            });
        }

        /// <summary>Gets a value indicating whether is calibration.</summary>
        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaDynamicStep;
    }
}
