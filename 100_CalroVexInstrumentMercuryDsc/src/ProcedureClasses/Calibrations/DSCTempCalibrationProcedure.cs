/*
 * Builds a temperature calibration run that equilibrates at a lower temperature and then ramps to
 * an upper one, with no holds. The default constructor chains to the explicit one with 10 per
 * minute from 105 to 185. The isMultiSample flag picks which set of heat flow and uncalibrated
 * temperature signals is recorded.
 */
using System;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    public class DSCTempCalibrationProcedure : DSCCmdSetProcedureAction
    {
        /// <summary>
        /// With the defaults, the ramp covers 185 - 105 = 80 degrees at 10 per minute, which takes
        /// 8 minutes.
        /// </summary>
        public DSCTempCalibrationProcedure(bool isMultiSample = false) : 
            this(10.0F, 105.0F, 185.0F, isMultiSample)
        {

        }

        /// <summary>
        /// Unlike the T-zero procedure, this constructor passes only the multi-sample flag to the
        /// base class, with no instrument.
        /// </summary>
        public DSCTempCalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature, bool isMultiSample = false ) : base( isMultiSample)
        {
            // Setup the essential sections here
            Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = lowerTemperature });
            // The run ends when the ramp reaches upperTemperature, because no isothermal segment
            // follows it.
            Add(new MercuryRampSegment() { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            // Add sections based on a single sample or multiple samples. IsMultiSample will determine if these sections are added or removed
            if (!isMultiSample)
            {
                // In single-sample mode, three filtered heat flow signals and two uncalibrated
                // thermocouple temperatures are recorded.
                SignalSection.Add((UInt16)DSCSignalIds.HeatFlowT4PFilt);
                SignalSection.Add((UInt16)DSCSignalIds.HeatFlowT4Filt);
                SignalSection.Add((UInt16)DSCSignalIds.HeatFlowT1Filt);
                SignalSection.Add((UInt16)DSCSignalIds.SamplePanTcUncalib);
                SignalSection.Add((UInt16)DSCSignalIds.SampleTcUncalib);
            }
            else
            {
                // The multi-sample set records each sample's heat flow and uncalibrated
                // temperature in place of the single-sample ones.
                SignalSection.Add((UInt16)DSCSignalIds.IdT4PHeatFlowAUncal);
                // Each of the three samples, A, B and C, gets one heat flow id and one temperature
                // id.
                SignalSection.Add((UInt16)DSCSignalIds.IdT4PHeatFlowBUncal);
                SignalSection.Add((UInt16)DSCSignalIds.IdT4PHeatFlowCUncal);
                SignalSection.Add((UInt16)DSCSignalIds.IdTemperatureAUncalibrated);
                SignalSection.Add((UInt16)DSCSignalIds.IdTemperatureBUncalibrated);
                SignalSection.Add((UInt16)DSCSignalIds.IdTemperatureCUncalibrated);
            }
        }


        /// <summary>
        /// Like the T-zero procedure, this reports itself as a calibration, but under its own
        /// template type.
        /// </summary>
        public override bool IsCalibration => true;
        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCTemperatureCalibration;
    }
}
