/*
 * Builds a fixed calibration program by appending segments to the base command set in the order
 * they run. Only the 60 hold after equilibrating at 500 runs with data collection on.
 * IsCalibration returns true.
 */
using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    internal class JalraRixCalibrationMagnetProcedure : TGACmdSetProcedureAction
    {
        public JalraRixCalibrationMagnetProcedure(IMercuryInstrument instrument) 
            : base(instrument)
        {
            // Data stays off through the jump to 0 and the first hold, so those steps are not
            // recorded.
            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            base.Add(new MercuryJumpSegment() { JumpTemperature = 0 });

            base.Add(new MercuryIsothermalSegment() { IsothermTime = 60f });

            // The 500 target is fixed here, because this constructor takes no temperature
            // parameter.
            base.Add(new MercuryEquilibrateSegment() { EquilibrateTemperature = 500f }); // hard coded

            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            base.Add(new MercuryIsothermalSegment() { IsothermTime = 60f });

            // Data turns off before the second jump to 0, and a shorter hold of 10 ends the
            // program.
            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            base.Add(new MercuryJumpSegment() { JumpTemperature = 0 });

            base.Add(new MercuryIsothermalSegment() { IsothermTime = 10f });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => true;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.MagnetCalibrationProcedureGARTANOR;
    }
}
