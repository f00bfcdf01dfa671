using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Document state change for the calibration document to know when a primitive is running.
    /// </summary>
    public class CalibrationDocumentStateChangedEventArgs:EventArgs
    {
        /// <summary>
        /// There is no data for this event.
        /// </summary>
        public static readonly CalibrationDocumentStateChangedEventArgs NoData = new CalibrationDocumentStateChangedEventArgs();
    }
}
