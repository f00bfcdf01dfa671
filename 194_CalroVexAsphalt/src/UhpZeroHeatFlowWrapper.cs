using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// UHP zero heat flow calibration wrapper; adds the calibration's sub-state and zero-gap
    /// handler, and saving or clearing the gradient span and offset the user entered.
    /// </summary>
    internal class UhpZeroHeatFlowWrapper : AsphaltCalibrationWrapper
    {
        public UhpZeroHeatFlowWrapper(IUhpZeroHeatFlowCalibration calibrationHandler, AsphaltCalibrationType calibrationType)
            : base(calibrationHandler, calibrationType)
        {
            LocalHandler = calibrationHandler;
        }

        private IUhpZeroHeatFlowCalibration LocalHandler { get; set; }

        public UhpZeroHeatFlowSubState SubState
        {
            get { return LocalHandler.SubState; }
        }

        public IZeroGapHandler ZeroGapHandler
        {
            get { return LocalHandler.ZeroGapHandler; }
        }

        /// <summary>
        /// Sends the span and offset entered on the report panel to the instrument, then tells
        /// the report the values were saved.
        /// </summary>
        public void SaveEnteredSpanAndOffset()
        {
            if (LocalHandler != null && LocalHandler.ScalarPool != null)
            {
                double span = LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltUHPGradientCalibrationSpan].GetDouble();
                double offset = LocalHandler.ScalarPool[AsphaltScalarIds.AsphaltUHPGradientCalibrationOffset].GetDouble();
                LocalHandler.SaveEnteredValues(span, offset);
            }

            //raise Event - for calibration report
            RaiseScalarsSavedEvent();
        }

        /// <summary>
        /// Puts the entered span and offset back to their defaults and sends those to the
        /// instrument.
        /// </summary>
        public void ClearCalibration(IInstrumentAr instrumentAr)
        {
            if (LocalHandler == null || LocalHandler.ScalarPool == null)
            {
                return;
            }
            TemperatureCalibrationWrapper.SetScalarValueToDefault(AsphaltScalarIds.AsphaltUHPGradientCalibrationSpan, LocalHandler.ScalarPool);
            TemperatureCalibrationWrapper.SetScalarValueToDefault(AsphaltScalarIds.AsphaltUHPGradientCalibrationOffset, LocalHandler.ScalarPool);
            SaveEnteredSpanAndOffset();
        }
    }
}
