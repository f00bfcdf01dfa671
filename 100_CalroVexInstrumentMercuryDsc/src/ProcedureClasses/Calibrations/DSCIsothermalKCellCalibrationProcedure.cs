/*
 * Builds a fixed isothermal program for a cell calibration. With recording off, it equilibrates to
 * a temperature and holds for a 60-minute stability period, then turns recording and event 1 on
 * and holds for the measurement time. Only the temperature and the final hold can be set; the
 * stability hold always uses its constant.
 */
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.ProcedureClasses.Calibrations
{
    public class DSCIsothermalKCellCalibrationProcedure : InstrumentMercuryTypesDsc.Actions.Commands.CORTEX.
        DSCCmdSetProcedureAction
    {
        /// <summary>
        /// These defaults are used by the parameterless constructor. The stability time is applied
        /// whichever constructor is used.
        /// </summary>
        private const float DefaultEquilibrateTemp = 20f;
        private const float DefaultStabilityTimeMinutes = 60f;
        private const float DefaultMeasurementHoldTimeMinutes = 60f;

        public DSCIsothermalKCellCalibrationProcedure()
            : this(DefaultEquilibrateTemp, DefaultMeasurementHoldTimeMinutes)
        {
        }

        public DSCIsothermalKCellCalibrationProcedure(float equilibrateTemp, float measurementHoldTimeMinutes)
            : base(false)
        {
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.Off
            });

            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = equilibrateTemp
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = DefaultStabilityTimeMinutes
            });

            // Recording starts only after the stability hold, so the equilibrate and settle period
            // are not in the data.
            Add(new MercuryDataOnOffSegment
            {
                OnOff = OnOffEnum.On
            });

            Add(new MercuryEvent1Segment
            {
                OnOff = OnOffEnum.On
            });

            Add(new MercuryIsothermalSegment
            {
                IsothermTime = measurementHoldTimeMinutes
            });
            SignalSection.Add(63);
            SignalSection.Add((int)DSCSignalIds.SampleTcUncalib);
        }


        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.DSCIsothermalKCellCalibration;
    }
}
