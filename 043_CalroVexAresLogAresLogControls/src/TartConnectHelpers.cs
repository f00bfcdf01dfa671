/*
 * Opens the instrument connection view with an empty start address and no send target, titled for
 * the AresLog debugger and using the TRIOS resource image.
 */
using System.Windows.Forms;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.ISLCode.Variables;

using QuadaRio;
using Properties = CalroVex.Rheology.ARES.AresLink.AresLogControlsG3.Properties;

namespace CalroVex.AresLog.AresLogControls
{
    public class TartConnectHelpers
    {
        #region Public Interface

        public static string HandleConnection()
        {
            string dotIP = "";
            string sendTo = null;

            // Only the dotIP field of the returned result is kept and passed back to the caller.
            return ConnectionHelper.ShowInstrumentView(dotIP, "AresLog Instrument Debugger", sendTo, false, "AresLog", false, Properties.Resources.TRIOS).dotIP;
        }

        #endregion
    }
}
