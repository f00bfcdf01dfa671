/*
 * Has the same members as ICalibrationDocumentSettings but is a separate type, so neither can
 * stand in for the other.
 */
using System;
using System.Drawing;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IHistoryDocumentSettings
    {
        int Type { get; }
        string Title { get; }
        string Description { get; }
        Image Image { get; }
    }
}
