/*
 * Builds a calibration procedure made of one temperature ramp segment, plus the calibration signal
 * IDs added to its signal section. Both constructors go through SetupProcedure. One uses a fixed
 * ramp of 20 per minute up to 1000, and the other uses values from the caller.
 */
using CalroVex.InstrumentRuboTGA.ProcedureClasses;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    public class TGADTACalibrationProcedure : TGACmdSetProcedureAction
    {
        public TGADTACalibrationProcedure(IMercuryInstrument instrument)
            : base(instrument)
        {
            // Default ramp settings, used only by this constructor.
            const float rampRate = 20;
            const float upperTemperature = 1000;
            this.SetupProcedure(rampRate, upperTemperature);
        }

        public TGADTACalibrationProcedure(IMercuryInstrument instrument, float rampRate, float upperTemperature)
            : base(instrument)
        {
            this.SetupProcedure(rampRate, upperTemperature);
        }

        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.Standard_TGADTACalibration;

        /// <summary>
        /// Adds a single ramp segment to the procedure, then adds the signal IDs 19 and 7 from
        /// RuboTgaSignalLists.CalibrationSignals.
        /// </summary>
        private void SetupProcedure(float rampRate, float upperTemperature)
        {
            base.Add(new MercuryRampSegment
            {
                DegreesPerMinute = rampRate,
                FinalTemperature = upperTemperature
            });

            this.SignalSection.AddList(RuboTgaSignalLists.CalibrationSignals);
        }
    }
}
