/*
 * Builds a verification run: equilibrate, hold, ramp to the upper temperature, hold, with no data
 * segments or signals added. One constructor chooses the window from the cooling device in the
 * instrument's FEP settings status; the other takes caller values. The procedure reports itself as
 * not a calibration.
 */
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Standard
{
    public class
        DSCTzeroStandardVerificationProcedure : InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.
        DSCCmdSetProcedureAction
    {
        public DSCTzeroStandardVerificationProcedure(IMercuryInstrument instrument, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            // These defaults are kept when the status is null or the device matches no case. The
            // start of -50 differs from the -90 that the FICReservoirES and CryoChamber case sets.
            var rampRate = 20f;
            var equilibrateTemperature = -50f;
            var upperTemperature = 400f;
            var isothermalTime = 10f;
            // A null state item keeps the defaults; an object of another type makes the direct
            // cast throw.
            var fepSettings = (DSCFEPSettingsStatus)instrument.GetStateItem("DSCFEPSettingsStatus");
            if (fepSettings != null)
            {
                switch (fepSettings.CoolingDevice)
                {
                    // These devices use 25 to 725. At 20 per minute the ramp takes 35 minutes.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICChamber:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICReservoir:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.SCCChamber:
                        rampRate = 20f;
                        equilibrateTemperature = 25f;
                        upperTemperature = 725f;
                        isothermalTime = 10f;
                        break;

                    // These devices use -90 to 400, a 24.5-minute ramp at 20 per minute.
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
        /// Values are used as given, with no check that the lower temperature is below the upper
        /// one.
        /// </summary>
        public DSCTzeroStandardVerificationProcedure(IMercuryInstrument instrument, float rampRate,
            float lowerTemperature, float upperTemperature, float isothermalTime, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime);
        }


        public override bool IsCalibration => false;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCTzeroStandardVerification;

        /// <summary>
        /// The same isothermalTime is used for the holds before and after the ramp.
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

            Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = upperTemperature
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = isothermalTime
            });
        }
    }
}
