using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.InstrumentRuboTGA.ProcedureClasses;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    /// <summary>
    /// Calibration procedure for a magnetic transition: set gas flows, equilibrate at the lower
    /// temperature, then ramp with data recording on.
    /// </summary>
    internal class JalraRixCalibrationCurieProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Defaults: 20 degrees per minute, equilibrate at 55, ramp to 255.
        /// </summary>
        public JalraRixCalibrationCurieProcedure(IMercuryInstrument instrument)
            : this(instrument, 20, 55, 255)
        {
        }

        public JalraRixCalibrationCurieProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature)
            : base(instrument)
        {
            // Recording stays off through gas setup and equilibration so only the ramp is
            // captured.
            base.Add(
                new MercuryDataOnOffSegment
                {
                    OnOff = OnOffEnum.Off
                });

            base.Add(
                new JalraRixGasLineSegment750
                {
                    Pressure = 2,
                    Gas2Enabled = true,
                    Gas3Enabled = true,
                    Gas4Enabled = true,
                    Gas1Flow = 10,
                    Gas2Flow = 10,
                    Gas3Flow = 10,
                    Gas4Flow = 10,
                    Gas1Slop = 10,
                    Gas2Slop = 10,
                    Gas3Slop = 10,
                    Gas4Slop = 10,
                });

            // Gas line 1 is set after the four-line segment, so its flow of 50 and pressure of 10
            // follow the earlier flow of 10 and pressure of 2.
            base.Add(
                new JalraRixGasLineSegment
                    {
                        GasLine = 1,
                        Flow = 50,
                        Pressure = 10
                    });
            // The equilibrate pressure of 10 matches the gas line 1 pressure set just before.
            base.Add(
                new JalraRixEquilibrateTPSegment750
                    {
                        EquilibratePressure = 10,
                        EquilibrateTemperature = lowerTemperature
                    });

            // Recording is switched on only after equilibration, immediately before the ramp.
            base.Add(
                new MercuryDataOnOffSegment
                {
                    OnOff = OnOffEnum.On
                });

            // Ramp starts from the lower equilibrate temperature; an upper temperature below it is
            // not checked here.
            base.Add(
                new MercuryRampSegment
                {
                    DegreesPerMinute = rampRate,
                    FinalTemperature = upperTemperature
                });

            this.SignalSection.AddList(RuboTgaSignalLists.CalibrationSignals);

        }

        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TGACalibrationCurieProcedure;
    }
}
