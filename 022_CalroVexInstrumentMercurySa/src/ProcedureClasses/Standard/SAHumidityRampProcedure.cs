/*
 * Builds a humidity-ramp procedure in the constructor as five segments and ten signal ids, on top
 * of SACmdSetProcedureAction. The segments are added in this order: equilibrate, set humidity,
 * isothermal hold, data on/off, then a humidity ramp. The parameterless constructor chains into
 * the full one, so both paths add the same segments and signals. The two overrides report that
 * this is not a calibration and give its template type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    /// <summary>
    /// SAHumidity Ramp Procedure
    /// </summary>
    public class SAHumidityRampProcedure : SACmdSetProcedureAction
    {
        #region -- Constructors --

        /// <summary>
        /// With the defaults, the procedure equilibrates at 25, sets humidity to 10, holds for 60,
        /// turns data On, then ramps humidity at 0.2 up to a final 90.
        /// </summary>
        public SAHumidityRampProcedure() : this(25.0f, 10.0f, 60.0f, OnOffEnum.On, 0.2, 90) { }

        /// <summary>
        /// humidityRamp comes in as a double but is cast to float for HumidityRate, so 0.2 is
        /// stored as the nearest float value.
        /// </summary>
        public SAHumidityRampProcedure(
            float equilibrateTemp,
            float humidity, 
            float isoTime, 
            OnOffEnum onOff,
            double humidityRamp,
            float finalHumidity)
        {
            //Standard Segments
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });
            Add(new SAHumidity() { Humidity = humidity });
            Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });
            Add(new MercuryDataOnOffSegment() { OnOff = onOff});
            //Custom Segments
            Add(new SARampHumidity() { HumidityRate = (float)humidityRamp, FinalHumidity = finalHumidity });    // this segment changes every time
            
            // These ten signal ids, in this order, are the same list that every parameterized
            // constructor in this folder adds.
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

        #region -- IMercuryProcedure --

        public override bool IsCalibration { get { return false; } }

        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.SAHumidityRamp; } }

        #endregion
    }
}
