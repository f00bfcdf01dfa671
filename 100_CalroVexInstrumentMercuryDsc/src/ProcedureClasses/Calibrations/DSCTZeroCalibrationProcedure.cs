/*
 * Builds a T-zero calibration run: equilibrate at a lower temperature, hold, ramp to an upper
 * temperature, hold again, and record four uncorrected temperature and delta-T signals. One
 * constructor picks the range from the cooling device found in the instrument's state. The other
 * takes every value from the caller. Both pass their values to SetupProcedure, which appends the
 * segments and signal ids.
 */
using System;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    public class DSCTZeroCalibrationProcedure : DSCCmdSetProcedureAction
    {
        public DSCTZeroCalibrationProcedure(
            IMercuryInstrument instrument,
            bool isMultiSample = false) :
            base(instrument, isMultiSample)
        {
            // first setup the default values
            float rampRate = 20.0F;
            float lowerTemperature = -90.0F;
            float upperTemperature = 400.0F;
            float isothermTime = 10.0F;

            // next check which cooling device is fitted to the instrument and adjust the range accordingly
            DSCFEPSettingsStatus fepStatus = (DSCFEPSettingsStatus)instrument.GetStateItem("DSCFEPSettingsStatus");

            // If the instrument has no settings status, the default range of -90 to 400 at 20 per
            // minute is kept.
            if (fepStatus != null)
            {
                switch (fepStatus.CoolingDevice)
                {
                    // Without active cooling, the run cannot start below 25, so the range moves up
                    // to 25 through 725.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.None:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.AmbientAir:
                    {
                        rampRate = 20.0F;
                        lowerTemperature = 25.0F;
                        upperTemperature = 725.0F;
                        isothermTime = 10.0F;
                        break;
                    }

                    // These devices keep the default values unchanged, and so does any cooling
                    // device not named in this switch.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.CFAD5:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.CaperSample:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.CryogenicCooling:
                    {
                        rampRate = 20.0F;
                        lowerTemperature = -90.0F;
                        upperTemperature = 400.0F;
                        isothermTime = 10.0F;
                        break;
                    }
                }
            }

            // For ambient air, this is equilibrate at 25, hold 10, then ramp at 20 per minute to
            // 725, which takes (725 - 25) / 20 = 35 minutes, then hold 10.
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermTime);
        }


        public DSCTZeroCalibrationProcedure(
            IMercuryInstrument instrument,
            float rampRate, float lowerTemperature, float upperTemperature,
            float isothermalTime,
            bool isMultiSample = false) : base( instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime);
        }
        public override bool IsCalibration => true;
        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCTZeroCalibration;
        /// <summary>
        /// Segments run in the order they are added, so the ramp is bracketed by two holds of the
        /// same length at the lower and upper temperatures.
        /// </summary>
        private void SetupProcedure(
            float rampRate, float lowerTemperature, float upperTemperature,
            float isothermalTime)
        {
            // Setup the essential sections here
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });
            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            Add(new MercuryIsothermalSegment() { IsothermTime = isothermalTime });

            // Signal ids are stored as UInt16 values, so each enum member is cast before it is
            // added.
            SignalSection.Add((UInt16)DSCSignalIds.SampleTCUnc);
            SignalSection.Add((UInt16)DSCSignalIds.DeltaTUncUvFilt);
            SignalSection.Add((UInt16)DSCSignalIds.DeltaT0UncUvFilt);
            SignalSection.Add((UInt16)DSCSignalIds.T0UncorrectedCFilt);
           
        }
    }
}
