/*
 * Declares a panel that supplies a read-only string for printing.
 */
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    interface ITartPanelPrint
    {
        string PrintString { get; }
    }
}
