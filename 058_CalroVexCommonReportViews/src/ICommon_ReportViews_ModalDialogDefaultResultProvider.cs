/*
 * Returns a dialog result together with an array of file names.
 */
using System.Windows.Forms;
namespace CalroVex.Common.ReportViews
{
    public interface ICommon_ReportViews_ModalDialogDefaultResultProvider
    {
        ( DialogResult, string[] )
            Common_ReportViews_Classes_Ribbon_RibbonHandler_GetFileNames();
    }
}
