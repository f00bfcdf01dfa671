/*
 * Builds a DTA calibration program for the TGA made of a single ramp segment plus the shared
 * calibration signal list. Both constructors funnel into SetupProcedure, so the two differ only in
 * where the ramp rate and final temperature come from.
 */
using System;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    public class TGADTACalibrationProcedure : TGACmdSetProcedureAction
    {
        #region Constructors

        /// <summary>
        /// Defaults give a ramp of 20 degrees per minute up to 1000 degrees, about 50 minutes if
        /// the furnace starts near 0, since 1000 / 20 = 50.
        /// </summary>
        public TGADTACalibrationProcedure(IMercuryInstrument instrument) : base(instrument)
        {
            const float rampRate = 20.0f;
            const float upperTemperature = 1000.0f;

            SetupProcedure(rampRate, upperTemperature);
        }

        public TGADTACalibrationProcedure(IMercuryInstrument instrument, float rampRate, float upperTemperature) : base(instrument)
        {
            SetupProcedure(rampRate, upperTemperature);
        }

        private void SetupProcedure(float rampRate, float upperTemperature)
        {
            // No equilibrate segment precedes the ramp, unlike the Curie program, so it starts
            // from whatever temperature the furnace holds.
            Add(new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature });
            SignalSection.AddList(TgaSignalLists.CalibrationSignals);
        }

        #endregion
        #region Public methods
        /// <summary>
        ///     This procedure is only for calibration
        /// </summary>
        public override bool IsCalibration
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        ///     Type of procedure
        /// </summary>
        public override MercuryProcedureType TemplateType
        {
            get
            {
                return MercuryProcedureType.MercuryDTACalibrationProcedure;
            }
        }

        #endregion
    }
}
