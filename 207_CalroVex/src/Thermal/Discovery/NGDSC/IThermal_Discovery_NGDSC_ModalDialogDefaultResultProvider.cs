/*
 * Declares one method for each NGDSC modal dialog or prompt, and each method returns the default
 * result for that dialog. Plain prompts return only a DialogResult. File, folder, template and
 * filter prompts return a tuple of the DialogResult and a string. Each method name joins the
 * namespace part, the class and the prompt of the dialog it answers for.
 */
using System;
using System.Windows.Forms;

using CalroVex.XmlRpc.BaseInterface;


namespace CalroVex.Thermal.Discovery.NGDSC
{
    /// <summary>
    /// Supplies default results for the NGDSC modal dialogs, as the NGTGA provider does for the
    /// NGTGA ones.
    /// </summary>
    public interface IThermal_Discovery_NGDSC_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Takes the calibration type and the current filter, and returns a result together with a
        /// filter string.
        /// </summary>
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptCalFilterSelectionForm(string calType, string filter);
        DialogResult ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptDeleteCalibrationRecords();
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_DSCCalInfoForm_PromptSaveFileDialogForExportDataToolStripMenuItem();
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_GetDefaultDirectory(string initialDirectory);
        DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptCalibrationGenerated();
        DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptCalibrationSetup();
        DialogResult ElsaFen_NGDSC_Calibrations_ExperimentCalibrationTab_PromptNoWeightWarning();
        DialogResult ElsaFen_NGDSC_Calibrations_ServiceCalibrationTab_PromptChangeInstSerialNumberWarning();
        /// <summary>
        /// Unlike the other file prompts, the second tuple item holds two named strings: the file
        /// path and the initial directory.
        /// </summary>
        ValueTuple<DialogResult, (string filePath, string initialDirectory)> ElsaFen_NGDSC_Calibrations_ServiceCalibrationTab_PromptSaveFileDialogOnLoadECalValues();
        /// <summary>
        /// This is the only member that takes the startup info of the instrument.
        /// </summary>
        DialogResult ElsaFen_NGDSC_DSCInstruments_PromptInstrumentRestart(InstStartupInfo startup);
        DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidAbove400C();
        DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidBelowAmbient();
        DialogResult ElsaFen_NGDSC_DSCInstrument_PromptLidOpenWhileRunning();
        DialogResult ElsaFen_NGDSC_DSCInstrument_PromptRestartVerification();
        DialogResult ElsaFen_NGDSC_DSCInstrument_PromptShutdown();
        DialogResult ElsaFen_NGDSC_ProcedureTemplate_PromptCalibrationGenerated();
        DialogResult ElsaFen_NGDSC_ProcedureTemplate_PromptCalibrationGeneratedDesignView();
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_ProcedureTemplate_PromptOpenTemplateFileToolStripMenuItem();
        /// <summary>
        /// Takes both the starting directory and the starting file name; the returned string is the
        /// chosen template path.
        /// </summary>
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_ProcedureTemplate_PromptSaveTemplateFile(string initialDirectory, string initialFileName);
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_SampleInfoForm_GetDefaultDirectory(string initialDirectory);
        ValueTuple<DialogResult, string> ElsaFen_NGDSC_SampleInfoForm_PromptOpenFolderDialogOnButtonBrowseDataFile(string initialDirectory);
    }
}
