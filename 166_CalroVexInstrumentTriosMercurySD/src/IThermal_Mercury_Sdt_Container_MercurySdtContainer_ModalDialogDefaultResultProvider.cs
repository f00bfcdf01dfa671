/*
 * Declares one method that returns a DialogResult for the instrument's send-history prompt.
 */
using System.Windows.Forms;

namespace CalroVex.InstrumentTriosMercurySDT
{
    public interface IThermal_Mercury_Sdt_Container_MercurySdtContainer_ModalDialogDefaultResultProvider
    {
        DialogResult InstrumentTriosMercurySDT_TriosMercurySdtInstrument_PromptSendHistory();
    }
}
