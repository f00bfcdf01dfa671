using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    /// <summary>
    /// Asks the technician to take the calibration weight off the DMA once the force calibration
    /// has finished, and waits until it is acknowledged.
    /// </summary>
    public static class RemoveWeightForm
    {
        public static void HandleCalibrationWeightRemoval()
        {
            TAMessageBox.Show("Remove the calibration weight from the instrument, then press OK.", icon: MessageBoxIcon.Information);
        }
    }
}
