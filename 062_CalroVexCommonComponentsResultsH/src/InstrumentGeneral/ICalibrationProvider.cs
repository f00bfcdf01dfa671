/*
 * Supplies the WinForms panel for calibration files.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ICalibrationProvider
    {
        Panel CalibrationFilePanel { get; }
    }
}
