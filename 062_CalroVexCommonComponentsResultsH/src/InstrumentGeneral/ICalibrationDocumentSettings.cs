/*
 * Describes one calibration document by an int type, a title, a description and an image; these
 * are the entries ICalibrationDocuments indexes.
 */
using System;
using System.Drawing;
using CalroVex.Common.RenmeDor;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICalibrationDocumentSettings
    {
        int Type { get; }
        string Title { get; }
        string Description { get; }
        Image Image { get; }
    }
}
