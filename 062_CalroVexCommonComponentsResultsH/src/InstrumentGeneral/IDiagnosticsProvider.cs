/*
 * Supplies the WinForms panel for diagnostics files, in the same way as ICalibrationProvider.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IDiagnosticsProvider
    {
        Panel DiagnosticsFilePanel { get; }
    }
}
