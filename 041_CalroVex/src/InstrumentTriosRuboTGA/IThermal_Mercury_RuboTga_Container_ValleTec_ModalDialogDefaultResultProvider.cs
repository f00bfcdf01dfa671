/*
 * Declares one method that returns a WinForms DialogResult for the send-history prompt.
 */
using System.Windows.Forms;

namespace CalroVex.InstrumentTriosRuboTGA;

public interface IThermal_Mercury_RuboTga_Container_ValleTec_ModalDialogDefaultResultProvider
{
	DialogResult InstrumentTriosRuboTGA_TriosRuboTGAInstrument_PromptSendHistory();
}
