/*
 * Builds a salt deliquescence procedure in the constructor as six segments and the shared ten
 * signal ids. The segments are equilibrate, set humidity, isothermal hold and data on/off,
 * followed by two humidity ramps. This is the same segment sequence and parameter list as the
 * humidity verification procedure. Only the template type reported by the override differs. The
 * procedure is marked as not a calibration.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    public class SASaltDeliquescenceProcedure : SACmdSetProcedureAction
    {
        #region constructors -- 

        /// <summary>
        /// The integer literals convert implicitly to float, so 25 becomes 25f. With the defaults,
        /// the procedure equilibrates at 25, sets humidity to 10, holds for 60 with data On, then
        /// ramps at 0.2 to 80 and at 0.2 back to 65.
        /// </summary>
        public SASaltDeliquescenceProcedure() : this(25, 10, 60, OnOffEnum.On, 0.2, 80, 0.2, 65) { }      

        public SASaltDeliquescenceProcedure(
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
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = equilibrateTemp });
            Add(new SAHumidity() { Humidity = humidity });
            Add(new MercuryIsothermalSegment() { IsothermTime = isoTime });
            Add(new MercuryDataOnOffSegment() { OnOff = onOff});
            // The first ramp's final humidity becomes the starting point of the second ramp below.
            // Each double rate is cast to float.
            Add(new SARampHumidity() { HumidityRate = (float)humidityRamp1, FinalHumidity = finalHumidity1 });    
            Add(new SARampHumidity() { HumidityRate = (float)humidityRamp2, FinalHumidity = finalHumidity2 });

            // The ten signal ids match the list used by the other procedures in this folder.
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

        #endregion construtors --


        #region -- IMercuryProcedures --

        public override bool IsCalibration { get { return false; } }


        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.SASaltDeliquescence; } }

        #endregion IMercuryProcedures --
    }
}
