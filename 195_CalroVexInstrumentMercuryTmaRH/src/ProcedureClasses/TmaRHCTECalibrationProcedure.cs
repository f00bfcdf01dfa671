using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    /// <summary>
    /// Calibration template: equilibrate at the lower temperature, ramp to the upper one, and
    /// record the listed signals.
    /// </summary>
    public class TmaRHCTECalibrationProcedure : TMACmdSetProcedureAction
    {
        /// <summary>The tma rh cte calibration procedure.</summary>
        public TmaRHCTECalibrationProcedure() : this(1f, 25f, 120f)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="TmaRHCTECalibrationProcedure"/> class.</summary>
        /// <param name="rampRate">The ramp rate.</param>
        /// <param name="lowerTemperature">The lower temperature.</param>
        /// <param name="upperTemperature">The upper temperature.</param>
        public TmaRHCTECalibrationProcedure(float rampRate, float lowerTemperature, float upperTemperature)
        {
            Add(new MercuryEquilibrateSegment
            {
                EquilibrateTemperature = lowerTemperature,
            });

            // The defaults are passed in the order rate, lower, upper. They ramp from 25 to 120 at
            // 1 degree per minute, so (120 - 25) / 1 = 95 minutes.
            Add(
                new MercuryRampSegment
                {
                    DegreesPerMinute = rampRate,
                    FinalTemperature = upperTemperature,
                });

            SignalSection.Add(1); // Sample Id
            SignalSection.Add(116); // temperature
            SignalSection.Add(39); // Length 
            SignalSection.Add(13); // Relative Length
            SignalSection.Add(81); // dZ Ratio
        }

        /// <summary>Gets a value indicating whether is calibration.</summary>
        public override bool IsCalibration => true;

        public override MercuryProcedureType TemplateType => MercuryProcedureType.TmaCteCalibration;
    }
}
