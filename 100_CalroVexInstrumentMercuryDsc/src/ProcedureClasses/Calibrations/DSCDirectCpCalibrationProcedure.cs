using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    /**************
    * Used to create the procedure for the direct Cp calibration
    *
    * * equilibrate to the lower temperature
    * * isothermal
    * * ramp to the upper temperature
    * * isothermal
    */

    public class DSCDirectCpCalibrationProcedure :
        InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.
        DSCCmdSetProcedureAction
    {
        /// <summary>
        /// No default constructor, so every value must come from the caller.
        /// </summary>
        public DSCDirectCpCalibrationProcedure(IMercuryInstrument instrument, float rampRate,
            float lowerTemperature, float upperTemperature, float isothermalTime, bool isMultiSample = false)
            : base(instrument, isMultiSample)
        {
            SetupProcedure(rampRate, lowerTemperature, upperTemperature, isothermalTime, isMultiSample);
        }


        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCDirectCpCalibration;

        private void SetupProcedure(float rampRate, float lowerTemperature, float upperTemperature,
            float isothermalTime, bool isMultiSample = false)
        {
            // Data on/off is never set here.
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


            // add signals that need to be enabled when this procedure is used
            if (!isMultiSample)
            {
                SignalSection.Add(74); // dcp, single holder
                SignalSection.Add(85); // Direct Cp Single Calibration Step
                SignalSection.Add((int)DSCSignalIds.SamplePanTc);
                SignalSection.Add((int)DSCSignalIds.DirectHeatCapacityUnc);
            }
            else
            {
                SignalSection.Add(448); // Specific Heat (Multi-Sample,1), multi holder
                SignalSection.Add(449); // Specific Heat (Multi-Sample,2), multi holder
                SignalSection.Add(450); // Specific Heat (Multi-Sample,3), multi holder
                SignalSection.Add(437); // Direct Cp Multi Calibration Step (Multi-Sample,1), multi holder,
                SignalSection.Add(440); // Direct Cp Multi Calibration Step (Multi-Sample,2), multi holder,
                SignalSection.Add(443); // Direct Cp Multi Calibration Step (Multi-Sample,3), multi holder,
                SignalSection.Add((int)DSCSignalIds.IdTemperatureA);
                SignalSection.Add((int)DSCSignalIds.IdTemperatureB);
                SignalSection.Add((int)DSCSignalIds.IdTemperatureC);
            }
        }
    }
}
