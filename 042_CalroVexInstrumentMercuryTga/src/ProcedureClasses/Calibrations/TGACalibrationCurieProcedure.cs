/*
 * Builds a Curie-point calibration program for the TGA: equilibrate at the lower temperature,
 * switch the electromagnet on at 50 percent when the PCU reports a Curie magnet, then ramp to the
 * upper temperature. Segments are added in that order, and the shared calibration signal list is
 * recorded.
 */
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    class TGACalibrationCurieProcedure : TGACmdSetProcedureAction
    {
        #region Constructors

        /// <summary>
        /// Chains to the full constructor with the default ramp rate and temperature bounds from
        /// MercuryCurieSegment.
        /// </summary>
        public TGACalibrationCurieProcedure(IMercuryInstrument instrument) : this(instrument, 
            MercuryCurieSegment.DefaultRampRate, MercuryCurieSegment.DefaultLowerBoundTemperature, MercuryCurieSegment.DefaultUpperBoundTemperature)
        {
        }

        public TGACalibrationCurieProcedure(IMercuryInstrument instrument, float rampRate, float lowerTemperature, float upperTemperature) : base(instrument)
        {
            var step = new MercuryEquilibrateSegment { EquilibrateTemperature = lowerTemperature };
            Add(step);

            // Set EM to ~50%
            // Should not be adding this segment if the magnet does not exist.
            if (Instrument.PCU.HasCurieMagnet)
            {
                var emStep = new MercuryElectroMagnetSegment { OnOff = OnOffEnum.On, Percent = 50.0F };
                Add(emStep);
            }

            var scriptRamp = new MercuryRampSegment { DegreesPerMinute = rampRate, FinalTemperature = upperTemperature };
            Add(scriptRamp);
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
                // Identifies this program as the Curie calibration template, distinct from the DTA
                // and magnet calibrations.
                return MercuryProcedureType.MercuryCalibrationCurieProcedure;
            }
        }

        #endregion
    }
}
