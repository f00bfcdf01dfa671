/*
 * A button click in the weight-calibration data view asks the cortex node of the view model's
 * model to get weight calibration data.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.InstrumentRuboTGA.Nodes;
using CalroVex.GarvaRel.ViewModels.Calibrations.CalData;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.RalvaRia.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for WeightCalDataView.xaml
    /// </summary>
    internal partial class WeightCalDataView : View<IRuboWeightCalDataViewModel>
    {
        public WeightCalDataView()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The `as` cast gives null for any cortex that is not a TGACortexNode. The call below
            // needs the view model, its model and a TGA cortex to be present.
            var t = ViewModel.Model.Cortex as TGACortexNode;
            t.GetWeightCalData();
        }
    }
}
