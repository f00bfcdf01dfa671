/*
 * Builds a heat-flow calibration program: equilibrate at the lower temperature, hold, ramp to the
 * upper temperature, hold. One constructor reads the cooling device from the instrument's FEP
 * settings status to choose the window; the other takes each value from the caller. SetupProcedure
 * adds the four segments and then a fixed list of five signals, the same in single-sample and
 * multi-sample mode.
 */
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    public class DSCT1CalibrationProcedure : InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.
        DSCCmdSetProcedureAction
    {
        public DSCT1CalibrationProcedure(IMercuryInstrument instrument, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            // These defaults are kept when the status is null or the cooling device matches no
            // case. They repeat the FICReservoirES and CryoChamber values.
            var rampRate = 20f;
            var equilibrateTemperature = -90f;
            var upperTemperature = 400f;
            var isothermalTime = 10f;
            // A null state item keeps the defaults; an object of another type makes the direct
            // cast throw.
            var fepSettings = (DSCFEPSettingsStatus)instrument.GetStateItem("DSCFEPSettingsStatus");
            if (fepSettings != null)
            {
                switch (fepSettings.CoolingDevice)
                {
                    // These devices use 25 to 725. At 20 per minute the ramp lasts 35 minutes.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICChamber:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICReservoir:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.SCCChamber:
                        rampRate = 20f;
                        equilibrateTemperature = 25f;
                        upperTemperature = 725f;
                        isothermalTime = 10f;
                        break;

                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICReservoirES:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.CryoChamber:

                        rampRate = 20f;
                        equilibrateTemperature = -90f;
                        upperTemperature = 400f;
                        isothermalTime = 10f;
                        break;
                }
            }

            SetupProcedure(rampRate, equilibrateTemperature, upperTemperature, isothermalTime);
        }

        /// <summary>
        /// Caller-supplied values are used as given, with no range or order check.
        /// </summary>
        public DSCT1CalibrationProcedure(IMercuryInstrument instrument, float rampRate,
            float lowerTemperature, float upperTemperature, float isothermalTime, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime);
        }

        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCT1CalibrationLower;

        /// <summary>
        /// The same isothermalTime is used for both holds, before and after the ramp.
        /// </summary>
        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature,
            float isothermalTime)
        {
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = lowerTemperature
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });

            // The ramp runs from the equilibrate temperature to upperTemperature. For the default
            // window of -90 to 400 at 20 per minute this takes 24.5 minutes.
            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = upperTemperature
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });

            // add signals that need to be enabled when this procedure is used
            SignalSection.Add(98); // Remote Cp&t1 Cal Runs
            SignalSection.Add(63); // Pre-Run Thermal Transition Test
            SignalSection.Add(31); // Standard Procedure Created
            SignalSection.Add((int)DSCSignalIds.SampleTCUnc);
            SignalSection.Add((int)DSCSignalIds.DeltaTUncUvFilt);
        }
    }
}
