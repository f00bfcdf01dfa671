using System;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySa.Calibration
{
    /// <summary>
    /// Furnace (humidity chamber) temperature auto-tuning: a procedure that equilibrates the
    /// chamber at the low, middle and high end of the instrument's temperature range, holding each
    /// point so the controller response can be recorded, then returns to the standby temperature.
    /// The procedure is sent to the instrument and started.
    /// </summary>
    public class FurnaceAutoTuning
    {
        /// <summary>
        /// Hold time at each tuning temperature, in minutes.
        /// </summary>
        private const float TuningHoldTime = 30.0f;

        private readonly ISAInstrument _instrument;

        public FurnaceAutoTuning(ISAInstrument instrument)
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

            float minTemperature = _instrument.Limits.MinTemperature;
            float maxTemperature = _instrument.Limits.MaxTemperature;

            var procedure = new SACmdSetProcedureAction
            {
                IsCalibration = true,
                ProcedureGuid = Guid.NewGuid()
            };

            procedure.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.On });
            foreach (float temperature in new[] { minTemperature, (minTemperature + maxTemperature) / 2.0f, maxTemperature })
            {
                procedure.Add(new MercuryEquilibrateSegment { EquilibrateTemperature = temperature });
                procedure.Add(new MercuryIsothermalSegment { IsothermTime = TuningHoldTime });
            }
            procedure.Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
            procedure.Add(new MercuryEquilibrateSegment { EquilibrateTemperature = _instrument.GetIdleTemperature() });

            // Same signal list as the standard SA templates.
            foreach (int signal in new[] { 1, 8, 53, 39, 37, 43, 44, 27, 41, 66 })
                procedure.SignalSection.Add(signal);

            AutoTuningRunner.Run(_instrument, procedure, "Furnace auto tuning");
        }
    }

    /// <summary>
    /// Sends a tuning procedure to the SA instrument and starts it.
    /// </summary>
    internal static class AutoTuningRunner
    {
        internal static void Run(ISAInstrument instrument, SACmdSetProcedureAction procedure, string name)
        {
            var log = (instrument as MercuryInstrument)?.Log;

            var command = instrument.SetProcedureBlocking(procedure, null, null);
            if (command == null || command.Result != InstrumentCommandResult.Success)
            {
                log?.Debug(name + ": set procedure failed: " + (command == null ? "no reply" : command.Result.ToString()));
                return;
            }

            command = instrument.StartProcedureBlocking();
            if (command == null || command.Result != InstrumentCommandResult.Success)
            {
                log?.Debug(name + ": start procedure failed: " + (command == null ? "no reply" : command.Result.ToString()));
                return;
            }

            log?.Debug(name + " procedure sent to the instrument and started");
        }
    }
}
