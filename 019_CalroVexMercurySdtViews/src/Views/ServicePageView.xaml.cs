/*
 * Service page that drives blending gas settings straight from UI controls. On load it fills both
 * gas type combo boxes with every MercurySourceTwoGasType value, and two buttons copy those
 * selections into ViewModel.Model.BlendingGdm. A third button parses text fields into a
 * MercuryBlendingGDMSetSampleFlowRateAction and sends it through ViewModel.Model.SendCommand. It
 * reports a parse failure or a nonzero command result in a TAMessageBox.
 */
using System;
using System.Linq;
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels;
using CalroVex.Utils;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM;

namespace CalroVex.MercurySdtViews.Views
{
    /// <summary>
    /// Interaction logic for ServicePageView.xaml
    /// </summary>
    internal partial class ServicePageView : View<IServicePageViewModel>
    {
        public ServicePageView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Cast turns the untyped Array into typed items, so SelectedItem later unboxes
            // straight to MercurySourceTwoGasType.
            Gas3TypeComboBox.ItemsSource = Enum.GetValues(typeof(MercurySourceTwoGasType)).Cast<MercurySourceTwoGasType>();
            Gas4TypeComboBox.ItemsSource = Enum.GetValues(typeof(MercurySourceTwoGasType)).Cast<MercurySourceTwoGasType>();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Parse throws FormatException on empty or non-numeric text; it is caught here and
            // reported to the user.
            MercuryBlendingGDMSetSampleFlowRateAction action;
            try
            {
                // Channel text is parsed as an integer and then cast, so "2" becomes channel value
                // 2; a C# enum cast does not check that the number names a member. The float
                // parsing follows the current culture.
                action = new MercuryBlendingGDMSetSampleFlowRateAction
                {
                    FlowRate = float.Parse(TotalFlowTextBox.Text),
                    PrimaryChannel = (BlendingChannelSelectionEnum)int.Parse(PrimaryGasComboBox.Text),
                    PrimaryGasPercent = float.Parse(PrimaryPercentTextBox.Text),
                    SecondaryChannel = (BlendingChannelSelectionEnum)int.Parse(SecondaryGasComboBox.Text)
                };
            }
            catch (FormatException)
            {
                TAMessageBox.Show("Please enter numeric values for the flow rate, gas channels and percent.");
                return;
            }

            var gasCmdResult = ViewModel.Model.SendCommand(action);
            // Any nonzero Result counts as a failure, and its value is shown in the message.
            if (gasCmdResult.Result != 0)
            {
                TAMessageBox.Show($"Failed to set the Blending command on instrument: {gasCmdResult.Result.ToString()}");
            }
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.BlendingGdm.Gas3Type = (MercurySourceTwoGasType)Gas3TypeComboBox.SelectedItem;
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.BlendingGdm.Gas4Type = (MercurySourceTwoGasType)Gas4TypeComboBox.SelectedItem;
        }
    }
}
