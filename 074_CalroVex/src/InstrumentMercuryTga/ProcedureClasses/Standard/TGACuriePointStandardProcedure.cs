using CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentGartanorTypesTga.Segments;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Standard
{
    /// <summary>
    /// TGA curie point procedure
    /// </summary>
    internal class TGACuriePointStandardProcedure : TGACmdSetProcedureAction
    {
        /// <summary>
        /// Curie Point Standard procedure - upper temperature defaults to 255C
        /// </summary>
        /// <param name="instrument"></param>
        public TGACuriePointStandardProcedure(IMercuryInstrument instrument)
            : this(instrument, 20f, 55f, 255f)
        {
        }

        /// <summary>
        /// Curie Point Standard Procedure
        /// </summary>
        /// <param name="instrument"></param>
        /// <param name="rampRate"></param>
        /// <param name="lowerTemperature"></param>
        /// <param name="upperTemperature"></param>
        public TGACuriePointStandardProcedure(IMercuryInstrument instrument, float rampRate , float lowerTemperature, float upperTemperature) 
            : base(instrument)
        {
            //use base.<function> instead of adding new overriden to take advantage of any new code changes later
            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.Off });

            // Data collection is switched off before this step, so the jump to the lower
            // temperature and the gas and pressure setup that follow are not recorded. Only the
            // final ramp is logged.
            base.Add(new MercuryJumpSegment() { JumpTemperature = lowerTemperature });

            // The gas line pressure is set before the per-line flow and before the equilibrate
            // step. Those later steps then run against a line that is already configured.
            base.Add(new JalraRixGasLineSegment750() { Pressure = 2f, Gas2Enabled = true, Gas3Enabled = true, Gas4Enabled = true });

            base.Add(new JalraRixGasLineSegment() { GasLine = 1, Flow = 50, Pressure = 10 });

            // This holds at the lower temperature and 10 psig before recording starts. With the
            // defaults, the ramp then begins from a settled 55 degrees.
            base.Add(new JalraRixEquilibrateTPSegment750() { EquilibratePressure = 10f, EquilibrateTemperature = lowerTemperature }); //The pressure should be 10 psig

            // Recording is switched on only after equilibration. The recorded data therefore holds
            // just the ramp from lower to upper; with the defaults, that is 55 to 255 at 20 per
            // minute, about 10 minutes.
            base.Add(new MercuryDataOnOffSegment() { OnOff = OnOffEnum.On });

            // Nothing here checks that upperTemperature is above lowerTemperature, so the ramp
            // uses whatever pair is passed in.
            base.Add(new MercuryRampSegment() {DegreesPerMinute = rampRate , FinalTemperature = upperTemperature });
        }

        /// <summary>
        /// True if the procedure is a calibration and not for data acquisition
        /// </summary>
        public override bool IsCalibration => false;

        /// <summary>
        /// The type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType => MercuryProcedureType.CuriePointStandardProcedure;
    }
}
