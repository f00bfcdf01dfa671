/*
 * Declares one member that supplies a DialogResult for confirming removal of all history of
 * connected instruments.
 */
using System.Windows.Forms;

namespace CalroVex.Common.QuadaRio
{
    public interface ICommon_QuadaRio_ModalDialogDefaultResultProvider
    {
        DialogResult QuadaRio_GetRemoveAllHistoryOfConnnectedInstrumentsConfirmation();
    }
}
