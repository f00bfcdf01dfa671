/*
 * Declares the callbacks handed to the two Yes/No prompts that TmaCalibrationService shows after
 * it queues a CTE or MTMACTE calibration.
 */
using System.Windows.Forms;

namespace CalroVex.TmaCalibrationService
{
    public interface IThermal_Mercury_Tma_Model_CalibrationService_TmaCalibrationService_ModalDialogDefaultResultProvider
    {
        DialogResult TmaCalibrationService_TmaCalibrationService_PromptCalibrationGenerated();
        DialogResult TmaCalibrationService_TmaCalibrationService_PromptCalibrationGeneratedMTMACTECal();
    }
}
