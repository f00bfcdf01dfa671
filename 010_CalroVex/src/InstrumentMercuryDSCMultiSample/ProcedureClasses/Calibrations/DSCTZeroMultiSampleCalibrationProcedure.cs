/*
 * Builds a four-step DSC calibration run that settles at a lower temperature, holds, ramps to an
 * upper temperature and holds again, then lists five signal IDs to record. One constructor takes
 * the temperature window from the instrument's reported cooling device. The other takes every
 * value from the caller. Both end in SetupProcedure, which adds the segments in the order they
 * run.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;

namespace CalroVex.InstrumentMercuryDSCMultiSample.ProcedureClasses.Calibrations
{
    public class DSCTZeroMultiSampleCalibrationProcedure : DSCCmdSetProcedureAction
    {
        public DSCTZeroMultiSampleCalibrationProcedure(IMercuryInstrument instrument)
            : base(instrument, true)
        {
            // These defaults stay in force when the settings status item is null or the cooling
            // device matches no case below.
            float rampRate = 20;
            float lowerTemperature = -90;
            float upperTemperature = 400;
            float isothermalTime = 10;

            DSCFEPSettingsStatus feStat = (DSCFEPSettingsStatus)instrument.GetStateItem("DSCFEPSettingsStatus");
            if (feStat != null)
            {
                switch (feStat.CoolingDevice)
                {
                    // These three devices share a 25 to 725 window; the two devices below keep the
                    // same values as the defaults.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.TAMeter:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.RCS80:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.NoCool:
                        rampRate = 20.0F;
                        lowerTemperature = 25.0F;
                        upperTemperature = 725.0F;
                        isothermalTime = 10.0F;
                        break;

                    case DSCFEPSettingsStatus.CoolingDeviceEnum.PO:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.LNCS:
                        rampRate = 20.0F;
                        lowerTemperature = -90.0F;
                        upperTemperature = 400.0F;
                        isothermalTime = 10.0F;
                        break;
                }
            }
            
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime);
        }

        /// <summary>
        /// The caller's values are used as given; no range or ordering check is made here.
        /// </summary>
        public DSCTZeroMultiSampleCalibrationProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature, float isothermalTime, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime);
        }

        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.CalibrationTzero;

        /// <summary>
        /// The ramp starts from wherever the equilibrate step left the cell. With PO cooling, for
        /// example, it runs from -90 to 400 at 20 per minute, which takes 24.5 minutes between the
        /// two holds.
        /// </summary>
        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature, float isothermalTime)
        {
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = lowerTemperature
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });

            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = upperTemperature
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });

            // Signals are added only after the segments and are stored as integer IDs.
            SignalSection.Add((int)DSCSignalIds.T0UncorrectedCFilt);
            SignalSection.Add((int)DSCSignalIds.IdDeltaT0AuVUnc);
            SignalSection.Add((int)DSCSignalIds.IdDeltaT0BuVUnc);
            SignalSection.Add((int)DSCSignalIds.IdDeltaT0CuVUnc);
            SignalSection.Add((int)DSCSignalIds.IdDeltaT0RuVUnc);
        }
    }
}
