using System.Windows.Forms;

namespace CalroVex.MercurySDTCalibrationService
{
    /// <summary>
    /// Default result provider interface for MercurySDTCalibrationService ModalDialogService :  Prompt SDT Missing Material Weight
    /// </summary>
    public interface IThermal_Mercury_Sdt_Model_MercurySDTCalibrationService_ModalDialogDefaultResultProvider
    {
        /// <summary>
        /// Supplies the answer given in place of showing the missing sample weight prompt.
        /// </summary>
        DialogResult MercurySDTCalibrationService_SdtCalibrationService_PromptSdtMissingMaterialWeight();
    }
}
