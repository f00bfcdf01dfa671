/*
 * Builds a modulated reversing-Cp calibration program: recording off, equilibrate, start
 * temperature modulation, settle five minutes, recording on, hold, ramp to the upper temperature,
 * hold again. The instrument-reading constructor picks temperatures from the cooling device in the
 * instrument's FEP settings status, while the other constructor takes every value from the caller.
 * Both pass their values to SetupProcedure, which adds the segments in order and then the signals
 * for single-sample or multi-sample use.
 */
using System;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    public class DSCRevCpCalibrationProcedure : InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.
        DSCCmdSetProcedureAction
    {
        public DSCRevCpCalibrationProcedure(IMercuryInstrument instrument, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            // These defaults are used when the status is null or the cooling device matches no
            // case. They equal the values of the FICReservoirES and CryoChamber case.
            float rampRate = 2;
            var equilibrateTemperature = -90f;
            var upperTemperature = 400f;
            var isothermalTime = 10f;
            var modulationPeriod = 120f;
            float modulationAmplitude = 1;

            // This is a direct cast, so a null state item falls through to the defaults, while an
            // object of another type throws InvalidCastException.
            var fepSettings = (DSCFEPSettingsStatus)instrument.GetStateItem("DSCFEPSettingsStatus");
            if (fepSettings != null)
            {
                switch (fepSettings.CoolingDevice)
                {
                    // These devices shift the window to 25 through 725. At 2 per minute the ramp
                    // covers 700 degrees in 350 minutes.
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICChamber:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICReservoir:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.SCCChamber:
                        rampRate = 2f;
                        equilibrateTemperature = 25f;
                        upperTemperature = 725f;
                        isothermalTime = 10f;
                        break;

                    case DSCFEPSettingsStatus.CoolingDeviceEnum.FICReservoirES:
                    case DSCFEPSettingsStatus.CoolingDeviceEnum.CryoChamber:

                        rampRate = 2f;
                        equilibrateTemperature = -90f;
                        upperTemperature = 400f;
                        isothermalTime = 10f;
                        break;
                }
            }

            // The cooling device never alters the modulation period and amplitude; they are always
            // 120 and 1 on this path.
            SetupProcedure(rampRate, equilibrateTemperature, upperTemperature, isothermalTime,
                modulationPeriod, modulationAmplitude, isMultiSample);
        }

        public DSCRevCpCalibrationProcedure(IMercuryInstrument instrument, float rampRate,
            float lowerTemperature, float upperTemperature, float isothermalTime,
            float modulationPeriod, float modulationAmplitude, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime,
                modulationPeriod, modulationAmplitude, isMultiSample);
        }

        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCRevCpCalibration;

        /// <summary>
        /// Parameters go into the segments unchanged. No range or order check is made, so a lower
        /// temperature above the upper one is passed on as given.
        /// </summary>
        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature,
            float isothermalTime, float modulationPeriod, float modulationAmplitude,
            bool isMultiSample = false)
        {
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = lowerTemperature
            });
            Add(new MercuryModulateTemperatureSegment
            {
                ModulationAmplitude = modulationAmplitude, // 1.0C
                ModulationPeriod = modulationPeriod //120s
            });
            // This is a fixed five-minute settle after modulation starts, independent of
            // isothermalTime, and recording is still off.
            Add(new MercuryIsothermalSegment
            {
                IsothermTime = 5f
            });
            // Recording turns on here, so the data covers the two isothermal holds and the ramp
            // but not the equilibrate or the settle.
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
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

            // add signals that need to be enabled when this procedure is used
            if (!isMultiSample)
            {
                // Single-sample mode enables these three signals; multi-sample mode enables the
                // nine in the else branch instead.
                SignalSection.Add(76); // Specific Heat (Single Sample)
                SignalSection.Add(299); // REV CP/Direct-Cp Calibration Step
                SignalSection.Add((int)DSCSignalIds.ModulatedHeatCapacityReversingUncFinal);
            }
            else
            {
                SignalSection.Add(448); // Specific Heat (Multi-Sample,1)
                SignalSection.Add(449); // Specific Heat (Multi-Sample,2)
                SignalSection.Add(450); // Specific Heat (Multi-Sample,3)

                SignalSection.Add(514); // REV CP/Direct-Cp Calibration Step (Multi-Sample,1)
                SignalSection.Add(515); // REV CP/Direct-Cp Calibration Step (Multi-Sample,2)
                SignalSection.Add(516); // REV CP/Direct-Cp Calibration Step (Multi-Sample,3)
                SignalSection.Add((int)DSCSignalIds.IdTemperatureA);
                SignalSection.Add((int)DSCSignalIds.IdTemperatureB);
                SignalSection.Add((int)DSCSignalIds.IdTemperatureC);
            }
        }
    }
}
