/*
 * Reads the weight calibration from the instrument when a button is clicked and stores it as the
 * FEP's applied weight calibration for display. The click handler builds a generic get request and
 * sends it through the view model's model. It then checks the command result, and after that the
 * response type. Either failure is reported in a message box and leaves the stored calibration
 * unchanged.
 */
using System.Windows;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData;

using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentSupport;

using CalroVex.Utils;

namespace CalroVex.MercurySaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for WeightCalDataView.xaml
    /// </summary>
    internal partial class WeightCalDataView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WeightCalDataView"/> class.
        /// </summary>
        public WeightCalDataView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the Applied weight  calibration to the Fep for display
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The numeric identifier picks what is read; the reply's type is checked below rather
            // than assumed.
            var getWeightCal = new MercuryGenericGet(50335748u, "GenericGet");

            var instCommand = ViewModel.Model.SendCommand(getWeightCal, null);

            if (instCommand.Result == InstrumentCommandResult.Success)
            {
                // A successful command may still carry another response type; the as-cast then
                // yields null and leads to the cast-failure message instead of an exception.
                var response = instCommand.Response as MercuryTransducerGetWeightCalResponse;
                if (response != null)
                {
                    (ViewModel.Model.FEP as InstrumentMercurySa.Nodes.IMercurySAAFep).WeightCal.AppliedCalibration = response;

                }
                else
                {
                    TAMessageBox.Show("Failed to cast response as MercuryTransducerGetWeightCalResponse", "Failed to Cast Response", MessageBoxIcon.Exclamation, "");
                }
            }
            else
            {
                // The message appends the non-success result value, so the user sees which result
                // came back.
                TAMessageBox.Show("Failed Response = " + instCommand.Result, "Failed to receive Get Command", MessageBoxIcon.Exclamation, "");
            }
        }
    }
}
