/*
 * Indexes calibration document settings for one instrument. ShowDocument and IsDocumentCalibrating
 * are keyed by the int Type that those settings expose.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICalibrationDocuments
    {
        int Count { get; }
        ICalibrationDocumentSettings this[int index] { get; }
        IInstrument Instrument { get; }
        void ShowDocument(int type);
        bool IsDocumentCalibrating(int type);
        event EventHandler<CalibrationDocumentStateChangedEventArgs> CalibrationStateChanged;
    }
}
