/*
 * Declares a one-method interface whose implementers return a Windows Forms DialogResult value on
 * request.
 */
using System.Windows.Forms;

namespace CalroVex.MercuryTGACalibrationService
{
  public interface IThermal_Mercury_Tga_Model_CalibrationService_MercuryTGACalibrationService_ModalDialogDefaultResultProvider
  {
  
    DialogResult MercuryTGACalibrationService_TgaCalibrationService_PromptCalibrationGenerated();
  
  }
}
