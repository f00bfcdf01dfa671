using System.Windows.Forms;

namespace CalroVex.Common.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Combines the online state with the touch-screen prompt. The prompt returns a WinForms
    /// DialogResult, so callers branch as they would on a MessageBox result.
    /// </summary>
    public interface IInstrStatusProxy
    {
        /// <summary>
        /// true if the instrument is online.
        /// </summary>
        bool IsOnline { get; }

        /// <summary>
        /// Shows a prompt on the instrument touch screen.
        /// </summary>
        DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes,
            MessageBoxButtons buttons, int state, MessageBoxIcon mode, AlertType alertType, InputMode inputType);
    }
}
