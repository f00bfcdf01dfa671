 /*
  * Code-behind for the weight calibration data tab. A button sends a generic get command through
  * the view model's model. When the command succeeds with a weight-cal response, that response is
  * stored as the transducer's applied calibration. Any other result or response type shows a
  * warning box instead.
  */
 using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.InstrumentMercuryTga.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations;
using CalroVex.Utils;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// The calibration data tab
    /// </summary>
    internal partial class WeightCalDataView
    {
        /// <summary>
		/// Ctor
		/// </summary>
		public WeightCalDataView()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            InstrumentCommand cmd = ViewModel.Model.SendCommand(new MercuryGenericGet(50335748u, "GenericGet"));

            // Only SUCCESS is accepted; any other result is shown by name in the warning.
            if (cmd.Result == InstrumentCommandResult.SUCCESS)
            {
                // The explicit cast that follows needs the model's transducer to be a
                // TGATransducerNode, or it throws InvalidCastException.
                if (cmd.Response is TGATransducerGetWeightCalResponse temp)
                {
                    ((TGATransducerNode)ViewModel.Model.Transducer).WeightCal.AppliedCalibration = temp;
                }
                else
                {
                    TAMessageBox.Show("Failed to cast response as TGATransducerGetWeightCalResponse", "Failed to Cast Response", MessageBoxIcon.Warning);
                }
            }
            else
            {
                TAMessageBox.Show("Failed Response = " + cmd.Result.ToString(), "Failed to receive Get Command", MessageBoxIcon.Warning);
            }
        }
    }
}
