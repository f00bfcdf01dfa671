using System;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.InstrumentMercuryTypesSa.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.Calibration
{
    /// <summary>
    /// Humidity auto-tuning: a procedure that holds the chamber at the standby temperature, dries
    /// it, then steps the humidity up to the top of the range and back down, holding each step so
    /// the humidity controller response can be recorded, and ends at the standby humidity.
    /// The procedure is sent to the instrument and started.
    /// </summary>
    public class HumidityAutoTuning
    {
        /// <summary>
        /// Humidity step size (%RH) and hold time per step (minutes).
        /// </summary>
        private const float TuningHumidityStep = 10.0f;
        private const float TuningStepTime = 30.0f;
        private const float TuningLowHumidity = 0.0f;
        private const float TuningHighHumidity = 90.0f;

        private readonly ISAInstrument _instrument;

        public HumidityAutoTuning(ISAInstrument instrument)
        {
            _instrument = instrument;
        }

        /// <summary>
        /// Builds the tuning procedure, sends it to the instrument and starts it. Failures are
        /// only logged.
        /// </summary>
        public void BuildCalibrationSequence()
        {
            if (_instrument == null)
                return;

            var procedure = new SACmdSetProcedureAction
            {
                IsCalibration = true,
                ProcedureGuid = Guid.NewGuid()
            };

            procedure.Add(new MercuryEquilibrateSegment { EquilibrateTemperature = _instrument.GetIdleTemperature() });
            procedure.Add(new SAHumidity { Humidity = TuningLowHumidity });
            procedure.Add(new MercuryIsothermalSegment { IsothermTime = TuningStepTime });
            procedure.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.On });
            // Steps up to the high humidity, then back down to the low one; as with the humidity
            // ramps, the final humidity sets the direction.
            procedure.Add(new SAStepHumidity { HumidityStep = TuningHumidityStep, Time = TuningStepTime, FinalHumidity = TuningHighHumidity });
            procedure.Add(new SAStepHumidity { HumidityStep = TuningHumidityStep, Time = TuningStepTime, FinalHumidity = TuningLowHumidity });
            procedure.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
            procedure.Add(new SAHumidity { Humidity = _instrument.GetIdleHumidity() });

            // Same signal list as the standard SA templates.
            foreach (int signal in new[] { 1, 8, 53, 39, 37, 43, 44, 27, 41, 66 })
                procedure.SignalSection.Add(signal);

            AutoTuningRunner.Run(_instrument, procedure, "Humidity auto tuning");
        }
    }
}
