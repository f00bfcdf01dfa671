/*
 * Builds an isohume procedure: humidity is set once and held while temperature moves in steps. The
 * constructor adds four segments: equilibrate, set humidity, isothermal hold, then a temperature
 * step segment. It then adds the shared ten signal ids. The parameterless constructor supplies
 * defaults, and the overrides give a non-calibration flag and the template type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    public class SAIsohumeProcedure : SACmdSetProcedureAction
    {
        #region -- Constructors --

        /// <summary>
        /// With the defaults, the procedure equilibrates at 25, sets humidity to 50 and holds for
        /// 60. It then steps temperature by 1 with a dwell of 1 at each step, up to a final 80.
        /// </summary>
        public SAIsohumeProcedure() : this(25.0f, 50.0f, 60.0f, 1f, 1f, 80.0f) { }

        public SAIsohumeProcedure(float equilTemp, float humidity, float isoTime, float stepSize, float stepTime, float finalTemp)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilTemp });
            Add(new SAHumidity { Humidity = humidity });
            Add(new MercuryIsothermalSegment { IsothermTime = isoTime });
            // Unlike the sorption procedure, this step segment changes temperature, not humidity.
            // The humidity set earlier is not changed again in this list.
            Add(new MercuryStepSegment { StepSize = stepSize, DwellTime = stepTime, FinalTemperature = finalTemp });
                        
            SignalSection.Add(1);
            SignalSection.Add(8);
            SignalSection.Add(53);
            SignalSection.Add(39);
            SignalSection.Add(37);
            SignalSection.Add(43);
            SignalSection.Add(44);
            SignalSection.Add(27);
            SignalSection.Add(41);
            SignalSection.Add(66);
        }
        #endregion

        #region -- MercuryProcedures --
        public override bool IsCalibration
        {
            get { return false; }
        }

        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.SAIsohume; }
        }
        #endregion
    }
}
