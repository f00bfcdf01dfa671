/*
 * Builds a humidity-controlled temperature step procedure under a set force: apply force,
 * equilibrate, set humidity, then step temperature by a fixed size, with a dwell per step, up to a
 * final temperature.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHTempStepProcedure : TMACmdSetProcedureAction
    {
        private static float Force = 0.02f;
        private static float EquilTemp = 50;
        private static float Humidity = 10;
        private static float StepSize = 1;
        private static float StepTime = 1;
        private static float StepFinal = 100;

        /// <summary>
        /// The defaults start at 50 and step by 1 to 100. If each step adds the step size, that
        /// makes 50 steps, each dwelling 1, under force 0.02 at humidity 10.
        /// </summary>
        public TmaRHTempStepProcedure()
            : this(Force, EquilTemp, Humidity, StepSize, StepTime, StepFinal)
        {
        }

        public TmaRHTempStepProcedure(float force, float equilTemp, float humidity, float stepSize, float stepTime, float stepFinal)
        {
            Add(new TMAForce { Force = force });
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilTemp });
            Add(new TMASetHumidity { Humidity = humidity });
            // The stepTime argument becomes the segment's DwellTime, and stepFinal becomes its
            // FinalTemperature.
            Add(new MercuryStepSegment { StepSize = stepSize, DwellTime = stepTime, FinalTemperature = stepFinal });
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
                return MercuryProcedureType.TEMPSTEPRH;
            }
        }
    }
}
