using System.Windows.Forms;

namespace CalroVex.MercuryDSCCalibrationService
{
    /// <summary>
    /// This defines the interface for accessing the static default dialog results.
    /// </summary>
    public interface IThermal_Mercury_Dsc_Model_CalibrationService_MercuryDSCCalibrationService_ModalDialogDefaultResultProvider
    {
        //Calibration Service
        DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureT1Warning();
        /// <summary>
        /// Default answers to the Tzero and T1 high-temperature warnings, given instead of showing
        /// the modal dialog.
        /// </summary>
        DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptHighTemperatureTzeroWarning();
        /// <summary>
        /// Default answers to the missing sample weight warnings; the DSC variant has a separate
        /// default from the general one.
        /// </summary>
        DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightWarning();
        DialogResult MercuryDSCCalibrationService_DscCalibrationService_PromptMissingMaterialWeightDSCWarning();
    }
}
