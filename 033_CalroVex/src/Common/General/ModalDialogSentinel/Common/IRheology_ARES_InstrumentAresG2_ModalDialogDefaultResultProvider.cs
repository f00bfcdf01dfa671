/*
 * Supplies a Windows Forms DialogResult for each of six named prompts, with one parameterless
 * method per prompt. Each method name joins the component, the class and the prompt with
 * underscores, so one method stands for exactly one prompt site.
 */
using System.Windows.Forms;

namespace CalroVex.Common.General.ModalDialogSentinel.Common
{
    public interface IRheology_ARES_InstrumentAresG2_ModalDialogDefaultResultProvider
    {
        DialogResult CommonComponents_InstrumentAresG2_AresG2Instrument_PromptProcedureCheckHighTemp();
        DialogResult CommonComponents_InstrumentAresG2_AresG2Instrument_CanCloseRunAppPrompt();
        DialogResult CommonComponents_InstrumentAresG2_DmaGapChecker_PromptClampSizeMismatch();
        DialogResult CommonComponents_InstrumentAresG2_DmaTestChecker_PromptDMANitrogenRecommended();
        DialogResult InstrumentAresG2_DmaTestChecker_PromptCheckDMAPoints();
        DialogResult InstrumentAresG2_DmaClampGeometry_PromptTestValuesOutOfRangeWarning();
    }
}
