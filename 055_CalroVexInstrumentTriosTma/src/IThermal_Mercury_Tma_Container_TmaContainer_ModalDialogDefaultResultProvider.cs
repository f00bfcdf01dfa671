/*
 * Declares one method, InstrumentTriosTma_TriosTmaInstrument_PromptSendHistory, that returns a
 * Windows Forms DialogResult.
 */
using DialogResult = System.Windows.Forms.DialogResult;

namespace CalroVex.InstrumentTriosTma
{
    public interface IThermal_Mercury_Tma_Container_TmaContainer_ModalDialogDefaultResultProvider
    {
        DialogResult InstrumentTriosTma_TriosTmaInstrument_PromptSendHistory();
    }
}
