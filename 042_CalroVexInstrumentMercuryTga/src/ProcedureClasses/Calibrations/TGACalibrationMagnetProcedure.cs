using System;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.ProcedureClasses.Calibrations
{
    /// <summary>
    /// Calibration program for the magnet: only the hold at 500 C between steps 5 and 7 is
    /// recorded, and the jumps to 0 C before and after run with data capture off.
    /// </summary>
    class TGACalibrationMagnetProcedure : TGACmdSetProcedureAction
    {
        #region Constructors

        /// <summary>
        /// Segments run in the order they are added, so moving a data on/off segment changes which
        /// holds end up in the recorded data.
        /// </summary>
        public TGACalibrationMagnetProcedure(IMercuryInstrument instrument) : base(instrument)
        {
            // Step 1 - Turn data capture off
            Add(new MercuryDataOnOffSegment {OnOff = OnOffEnum.Off});
            // Step 2 - Jump to 0 C
            Add(new MercuryJumpSegment {JumpTemperature = 0.0F});
            // Step 3 - Hold isothermal for 60 seconds
            Add(new MercuryIsothermalSegment {IsothermTime = 60.0F});
            // Step 4 - Equilibrate at 500 Deg C
            Add(new MercuryEquilibrateSegment {EquilibrateTemperature = 500.0F});
            // Step 5 - Turn data capture on
            Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.On });
            // Step 6 - Hold isothermal for 60 seconds
            Add(new MercuryIsothermalSegment { IsothermTime = 60.0F });
            // Step 7 - Turn data capture off
            Add(new MercuryDataOnOffSegment { OnOff = OnOffEnum.Off });
            // Step 8 - Jump to 0 C
            Add(new MercuryJumpSegment { JumpTemperature = 0.0F });
            // Step 9 - Hold isothermal for 10 seconds
            Add(new MercuryIsothermalSegment { IsothermTime = 10.0F });

            // Set signal values
            SignalSection.Add((int)TGASignalEnum.TGAFurnaceEnum);
            // Only furnace and sample temperature and the weight ADC are recorded, unlike the DTA and
            // Curie programs, which use the shared calibration signal list.
            SignalSection.Add((int)TGASignalEnum.TGASampleTempEnum);
            SignalSection.Add((int)CalroVex.InstrumentMercuryTypesTga.TgaSignalIds.IdWeightADC_Avg);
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
                return MercuryProcedureType.MercuryCalibrationMagnetProcedure;
            }
        }

        #endregion
    }
}
