/*
 * Declares one interface whose methods each return a dialog result for a modal prompt without
 * showing any UI. Eight methods return only a DialogResult. The three tuple-returning methods also
 * return a string next to the result, which is a directory or file name; only the directory method
 * takes an input, the starting directory.
 */
using System.Windows.Forms;

namespace CalroVex.MercuryDscViewModels
{
    /// <summary>
    /// Default results for DSC ViewModel dialogs when the Application project did not register UI hooks.
    /// </summary>
    public interface IThermal_Mercury_Dsc_MercuryDscViewModels_ModalDialogDefaultResultProvider
    {
        (DialogResult,string) MercuryDscViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
        /// <summary>
        /// The three lid prompts here (below ambient, above 400 C, open while running) appear a
        /// second time among the general view model's members further down, so each view model can
        /// get its own default.
        /// </summary>
        DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidBelowAmbient();
        DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidAbove400C();
        DialogResult MercuryDscViewModels_ViewModels_AutoSamplerViewModel_PromptLidOpenWhileRunning();
        DialogResult MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFactoryDefaultsToAutoSampler();
        DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptDisableHeaterPower();
        DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidBelowAmbient();
        DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidAbove400C();
        DialogResult MercuryDscViewModels_ViewModel_GeneralViewModel_PromptLidOpenWhileRunning();
        (DialogResult, string) MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToSaveAutoSamplerCSV();
        (DialogResult, string) MercuryDscViewModels_ViewModel_DscServicePageViewModel_PromptFileNameToLoadAutoSamplerCSV();
    }
}
