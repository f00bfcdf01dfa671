/*
 * Builds an isohume procedure: equilibrate to a temperature, set humidity, then hold isothermal
 * for a time.
 */
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    public class TmaRHIsohumeProcedure : TMACmdSetProcedureAction
    {
        /// <summary>
        /// The defaults here are literals rather than static fields: 25 for temperature, 20 for
        /// humidity and 60 for the hold time, in the order of the constructor's arguments.
        /// </summary>
        public TmaRHIsohumeProcedure()
            : this(25, 20, 60)
        {
        }

        public TmaRHIsohumeProcedure(float lowerTemperature, float humidity, float time)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature });
            Add(new TMASetHumidity { Humidity = humidity });
            // No other segments or signal ids are added, unlike in the creep procedures.
            Add(new MercuryIsothermalSegment { IsothermTime = time });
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
                return MercuryProcedureType.ISOHUMERH;
            }
        }
    }
}
