/*
 * Returns a dialog result together with a directory string for the auto-calibration
 * default-directory prompt, starting from initialDirectory.
 */
using System.Windows.Forms;

namespace CalroVex.MercuryTgaViewModels
{
    public interface IThermal_Mercury_Tga_MercuryTgaViewModels_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) MercuryTgaViewModels_ViewModels_Calibrations_AutoCalibrations_AutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
    }
}
