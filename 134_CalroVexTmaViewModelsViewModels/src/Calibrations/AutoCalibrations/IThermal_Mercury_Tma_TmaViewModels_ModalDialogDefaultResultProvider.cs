/*
 * Declares one hook per dialog call site, each returning a DialogResult with a path and named
 * after the calling view model and member. TmaAutoCalibrationTabViewModel gets this interface from
 * ModalDialogDefaultResultProviderLocatorSingleton and passes its GetDefaultDirectory call, with
 * the dialog's InitialDirectory, to ShowDialogTAFolderBrowser as a lambda.
 */
using System.Windows.Forms;

namespace CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IThermal_Mercury_Tma_TmaViewModels_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) TmaViewModels_ViewModels_Calibrations_AutoCalibrations_CTEAutoCalViewModel_GetDefaultDirectory(string initialDirectory);
        (DialogResult, string) TmaViewModels_ViewModels_Calibrations_AutoCalibrations_MTMACTEAutoCalViewModel_GetDefaultDirectory(string initialDirectory);
        (DialogResult, string) TmaViewModels_ViewModels_Calibrations_AutoCalibrations_TmaAutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
        (DialogResult, string) TmaViewModels_ViewModels_TmaServicePageViewModel_PromptOpenFileDialogOnImportCsv();
        (DialogResult, string) TmaViewModels_ViewModels_TmaServicePageViewModel_PromptSaveFileDialogOnExportCsv();
    }
}
