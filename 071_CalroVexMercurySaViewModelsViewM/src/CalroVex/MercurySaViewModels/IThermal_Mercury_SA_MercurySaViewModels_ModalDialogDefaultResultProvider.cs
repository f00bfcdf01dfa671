/*
 * Declares a provider that, given an initial directory, returns a DialogResult and user input text
 * for the auto-calibration tab's default directory.
 */
using System.Windows.Forms;

namespace CalroVex.MercurySaViewModels
{
    public interface IThermal_Mercury_SA_MercurySaViewModels_ModalDialogDefaultResultProvider
    {
        (DialogResult userResult, string userInputMessage) MercurySaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
    }
}
