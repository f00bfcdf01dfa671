/*
 * Builds a humidity verification procedure in the constructor as six segments and ten signal ids,
 * on top of SACmdSetProcedureAction. After equilibrate, set humidity, isothermal hold and data
 * on/off, it adds two humidity ramps. Each ramp has its own rate and final humidity. The
 * parameterless constructor chains into the full one with defaults. The overrides mark the
 * procedure as not a calibration and give its template type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    /// <summary>
    /// SAHumidity Verification Procedure
    /// </summary>
    public class SAHumidityVerificationProcedure : SACmdSetProcedureAction
    {
        #region -- Constructors --
        /// <summary>
        /// With the defaults, the procedure equilibrates at 25, sets humidity to 10, holds for 60
        /// and turns data On. It then ramps at 0.2 to 80 and after that at 0.2 to 65, so the second
        /// ramp goes back down.
        /// </summary>
        public SAHumidityVerificationProcedure() : this(25.0f, 10.0f, 60.0f, OnOffEnum.On, 0.2, 80.0f,0.2,65.0f ) { }

        public SAHumidityVerificationProcedure(
            float equilibrateTemp,
            float humidity,
            float isoTime,            
            OnOffEnum onOff,
            double humidityRamp1,
            float finalHumidity1,
            double humidityRamp2,
            float finalHumidity2
            )
        {
            //Standard Segments
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp});
            Add(new SAHumidity() { Humidity = humidity });
            Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });
            Add(new MercuryDataOnOffSegment() { OnOff = onOff});
            //custom segments
            Add(new SARampHumidity() { HumidityRate = (float)humidityRamp1, FinalHumidity = finalHumidity1 });    // this segment changes every time
            // The second ramp is added after the first, so it starts from whatever humidity the
            // first ramp reached. Both double rates are narrowed to float.
            Add(new SARampHumidity() { HumidityRate = (float)humidityRamp2, FinalHumidity = finalHumidity2 });     //    ""          ""      ""    ""     ""      "" 

            // Same ten signal ids, in the same order, as the other procedures in this folder.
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
        public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.SAHumidityVerification; } }

        #endregion
    }
}
