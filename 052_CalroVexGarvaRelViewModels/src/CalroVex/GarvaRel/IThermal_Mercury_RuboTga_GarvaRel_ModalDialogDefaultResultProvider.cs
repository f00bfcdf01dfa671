/*
 * Returns a DialogResult and string pair for a default-directory request, given an initial
 * directory.
 */
using System.Windows.Forms;

namespace CalroVex.GarvaRel
{
    public interface IThermal_Mercury_RuboTga_GarvaRel_ModalDialogDefaultResultProvider
    {
        (DialogResult, string) GarvaRel_ViewModels_Calibrations_AutoCalibrations_RuboAutoCalibrationTabViewModel_GetDefaultDirectory(string initialDirectory);
    }
}
