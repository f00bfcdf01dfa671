using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.Forms
{
    /// <summary>
    /// Result step of the RSA deflection calibration script: when the script signals that its
    /// results are ready, the operator commits them or keeps the previous scaling.
    /// </summary>
    public static class RsaDeflectionResults
    {
        public static bool RSADeflectionCommit(ITartInstrument ares)
        {
            return MessageBox.Show(CalroVex.Utils.MainApp.App.MainForm,
                       "The RSA deflection calibration has completed. Commit the new transducer and motor scaling?",
                       ares != null ? ares.Name : string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
