/*
 * Builds the same equilibrate, set-humidity, iso-strain and isothermal sequence as the iso-strain
 * iso procedure, then adds one humidity step segment. The parameterless form uses the static
 * defaults below.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHIsoStrainStepProcedure:TMACmdSetProcedureAction
    {
        //  Default values
        private static float EquilTemp = 50;
        /// <summary>
        /// These are static and not readonly, so reassigning one changes the defaults for every
        /// later parameterless construction.
        /// </summary>
        private static float Humidity = 0;
        private static float IsoStrain = 1;
        private static float IsoTime = 60;
        private static float StepSize = 10;
        private static float StepTime = 60;
        private static float StepFinal = 80;

        /// <summary>
        /// The defaults are: equilibrate at 50, humidity 0, iso-strain 1, isothermal 60, step size
        /// 10, step time 60 and final humidity 80. They differ from the iso-strain iso defaults in
        /// humidity (0 vs 10) and isothermal time (60 vs 5).
        /// </summary>
        public TmaRHIsoStrainStepProcedure() :
            this(EquilTemp, Humidity, IsoStrain, IsoTime,
                 StepSize, StepTime, StepFinal)
        { }

        public TmaRHIsoStrainStepProcedure(
            float equilTemp,
            float humidity,
            float isoStrain,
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

            Add(new TMAIsoStrain
            {
                IsoStrain = isoStrain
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

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaIsoStrainStepForce;
    }

}
