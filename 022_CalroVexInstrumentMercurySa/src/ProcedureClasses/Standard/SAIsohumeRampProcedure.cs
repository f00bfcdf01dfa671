/*
 * Builds an isohume ramp procedure: humidity is set once and temperature then ramps continuously.
 * The constructor adds four segments: equilibrate, set humidity, isothermal hold and a temperature
 * ramp. It then adds the shared ten signal ids. The parameterless constructor chains in defaults,
 * and the overrides give a non-calibration flag and the template type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    public class SAIsohumeRampProcedure : SACmdSetProcedureAction
    {
        #region -- Constructors --
        /// <summary>
        /// With the defaults, the procedure equilibrates at 25, sets humidity to 50, holds for 60,
        /// then ramps at 0.1 per minute to 50.
        /// </summary>
        public SAIsohumeRampProcedure() : this(25.0f, 50.0f, 60.0f, 0.1f, 50.0f) { }

        public SAIsohumeRampProcedure(float equilTemp, float humidity, float isoTime, float degreePerMin, float finalTemp)
        {
            Add(new MercuryEquilibrateSegment { EquilibrateTemperature = equilTemp });
            Add(new SAHumidity { Humidity = humidity });
            Add(new MercuryIsothermalSegment { IsothermTime = isoTime });
            // This is a temperature ramp, with DegreesPerMinute and FinalTemperature. The humidity
            // ramps in the other procedures use SARampHumidity instead.
            Add(new MercuryRampSegment { DegreesPerMinute = degreePerMin, FinalTemperature = finalTemp });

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

        #region -- IMercurySaProcedure --

        public override bool IsCalibration { get { return false; } }

        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType
        {
            get { return MercuryProcedureType.SAIsohumeRamp; }
        }
        #endregion
    }
}
