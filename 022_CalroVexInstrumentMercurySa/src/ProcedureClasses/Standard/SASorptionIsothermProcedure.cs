/*
 * Builds a sorption isotherm procedure: after equilibrating, setting humidity and holding,
 * humidity rises in steps to a final value. The constructor adds four segments and the shared ten
 * signal ids. The parameterless constructor takes its values from private static fields rather
 * than from literals. The overrides give a non-calibration flag and the template type.
 */
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.ProcedureClasses.Standard
{
    public class SASorptionIsothermProcedure : SACmdSetProcedureAction
    {
        #region -- Constructors --
        /// <summary>
        /// Only static members can be used in a constructor initializer, which is why the defaults
        /// are static fields.
        /// </summary>
        public SASorptionIsothermProcedure ()
        :this( _defaultEquilTemp,
            _defaultHumidity,
            _defaultIsoTime,
            _defaultStepHumidity,
            _defaultStepTime,
            _defaultFinalHumidity)
        { }

        public SASorptionIsothermProcedure(float equilibrateTemp, float humidity, float isoTime, float stepHumidity, float stepTime, float finalHumidity)
        {
            Add(new MercuryEquilibrateSegment {EquilibrateTemperature = equilibrateTemp}); 
            Add(new SAHumidity { Humidity = humidity });
            Add(new MercuryIsothermalSegment {IsothermTime = isoTime});
            // With the defaults, humidity starts at 10 and then steps by 10, with each step held
            // for 60, until it reaches 90. That gives the levels 10, 20 and so on up to 90.
            Add(new SAStepHumidity { HumidityStep = stepHumidity, Time = stepTime, FinalHumidity = finalHumidity});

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

        #region -- IMercuryProcedures --


        public override bool IsCalibration { get { return false; } }

        /// <summary>
        /// Customer type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType { get { return MercuryProcedureType.SASorptionIsotherm; } }

        #endregion

        /// <summary>
        /// These fields are static but not readonly, so a change made at runtime would alter the
        /// defaults of every later parameterless construction.
        /// </summary>
        private static float _defaultEquilTemp = 25f;
        private static float _defaultHumidity = 10f;
        private static float _defaultIsoTime = 60f;
        private static float _defaultStepHumidity = 10f;
        private static float _defaultStepTime = 60f;
        private static float _defaultFinalHumidity = 90f;
    }
}
