/*
 * Declares four parameterless prompt methods for the instrument, each returning a Windows Forms
 * DialogResult as the answer to that prompt.
 */
using CalroVex.InstrumentTriosMercuryDSC;
using System.Windows.Forms;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public interface IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// No arguments are passed, so an implementer's answer cannot depend on prompt details.
        /// </summary>
        DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptSendHistory();
        DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidBelowAmbient();
        DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidAbove400C();
        DialogResult InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidOpenWhileRunning();
    }
}
