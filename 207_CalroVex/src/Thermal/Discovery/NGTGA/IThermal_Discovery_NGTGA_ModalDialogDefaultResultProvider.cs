/*
 * Declares one method per NGTGA modal prompt, each yielding the DialogResult to use for that
 * prompt; file, folder and filter prompts return a tuple pairing that result with a string value,
 * and some receive an initial directory, file name or filter.
 */
using System.Windows.Forms;

using CalroVex.XmlRpc.BaseInterface;


namespace CalroVex.Thermal.Discovery.NGTGA
{
    /// <summary>
    /// Supplies default results for the NGTGA modal dialogs.
    /// </summary>
    public interface IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// This and the next six methods take no arguments and return only a DialogResult, so the
        /// answer cannot depend on caller context.
        /// </summary>
        DialogResult ElsaFen_NGTGA_Calibrations_ExperimentCalibrationTab_PromptCalibrationSetup();
        DialogResult ElsaFen_NGTGA_Calibrations_ServiceCalibrationTab_PromptChangeInstSerialNumberWarning();
        DialogResult ElsaFen_NGTGA_Calibrations_TareTab_ComfirmClearValues();
        DialogResult ElsaFen_NGTGA_Calibrations_WeightCalForm_ComfirmWeightCalInProgress();
        DialogResult ElsaFen_NGTGA_ProcedureTemplate_ComfirmCalibrationGenerated();
        DialogResult ElsaFen_NGTGA_TGAInstrument_ComfirmRestart();
        DialogResult ElsaFen_NGTGA_TGAInstrument_ComfirmShutdown();
        (DialogResult Result, string Value) ElsaFen_NGTGA_ProcedureTemplate_GetDefaultDirectory(string initialDirectory);
        (DialogResult Result, string Value) ElsaFen_NGTGA_SampleInfoform_GetDefaultDirectory(string initialDirectory);
        /// <summary>
        /// Unlike the tuple-returning methods around it, this delete prompt yields a bare
        /// DialogResult with no string.
        /// </summary>
        DialogResult ElsaFen_NGTGA_Calibrations_TGACalInfoForm_PromptDeleteCalibrationRecords();
        (DialogResult Result, string Value) ElsaFen_NGTGA_Calibrations_TGACalInfoForm_PromptCalFilterSelectionForm(string calType, string filter);
        (DialogResult Result, string Value) ElsaFen_NGTGA_ProcedureTemplate_PromptOpenTemplateFileToolStripMenuItem();
        (DialogResult Result, string Value) ElsaFen_NGTGA_ProcedureTemplate_PromptSaveTemplateFile(string initialDirectory, string initialFileName);
        (DialogResult Result, string Value) ElsaFen_NGTGA_SampleInfoForm_PromptOpenFolderDialogOnButtonBrowseDataFile(string initialDirectory);
        /// <summary>
        /// This is the only method taking an InstStartupInfo, which an implementation can consult
        /// when choosing the restart answer.
        /// </summary>
        DialogResult ElsaFen_NGTGA_DSCInstruments_PromptInstrumentRestart(InstStartupInfo startup);
    }
}
