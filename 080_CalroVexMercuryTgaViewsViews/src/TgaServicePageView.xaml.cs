/*
 * Drives a service page. On load it fills two gas-type combo boxes with the gas-type enum values
 * and asks the view model to refresh REST API verification availability. One button parses four
 * inputs into a blending flow-rate command, sends it through the model and reports any result
 * other than success. Two other buttons copy the chosen gas types onto the model's BlendingGdm.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels;
using System;
using System.Linq;
using System.Windows.Controls;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Interaction logic for TgaServicePageView.xaml
    /// </summary>
    internal partial class TgaServicePageView : View<ITgaServicePageViewModel>
    {
        #region CTOR
        public TgaServicePageView()
        {
            InitializeComponent();
        }
        #endregion CTOR

        #region EventHandlers
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Cast makes the items typed enum values, so the pattern matches on SelectedItem in
            // Button_Click_3 and Button_Click_4 can succeed. Both lists are rebuilt on every
            // Loaded.
            Gas3TypeComboBox.ItemsSource = Enum.GetValues(typeof(Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType)).Cast<Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType>();
            Gas4TypeComboBox.ItemsSource = Enum.GetValues(typeof(Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType)).Cast<Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType>();
            // DataContext is tested against the interface, so the refresh is skipped when the
            // context is some other object.
            if (DataContext is ITgaServicePageViewModel tgaVm)
            {
                tgaVm.RefreshTgaRestApiVerificationAvailability();
            }
        }
        #endregion Event Handlers

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            // All four inputs must parse before anything is sent. The check stops at the first
            // failure and shows one message. The gas combo boxes are read through Text as
            // integers, so their entries must read as channel numbers, and float parsing follows
            // the current culture.
            if (!float.TryParse(TotalFlowTextBox.Text, out float flowRate) || !int.TryParse(PrimaryGasComboBox.Text, out int primaryChannel)
                || !float.TryParse(PrimaryPercentTextBox.Text, out float primaryPercent) || !int.TryParse(SecondaryGasComboBox.Text, out int secondaryChannel))
            {
                Utils.TAMessageBox.Show("Please enter valid numeric values for the Blending command.", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information, "");
                return;
            }

            Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM.MercuryBlendingGDMSetSampleFlowRateAction _action = new Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.BlendingGDM.MercuryBlendingGDMSetSampleFlowRateAction
            {
                FlowRate = flowRate,
                PrimaryChannel = (Thermal.Mercury.InstrumentSupport.BlendingChannelSelectionEnum)primaryChannel,
                PrimaryGasPercent = primaryPercent,
                SecondaryChannel = (Thermal.Mercury.InstrumentSupport.BlendingChannelSelectionEnum)secondaryChannel
            };

            // Sends the command through the model with null as the second argument. Any Result
            // other than Success is shown to the user by name, and nothing else is done about it.
            MercuryDeviceSupport.InstrumentCommand result = ViewModel.Model.SendCommand(_action, null);

            if (result.Result != MercuryDeviceSupport.InstrumentCommandResult.Success)
            {
                Utils.TAMessageBox.Show($"Failed to set the Blending command on instrument: {result.Result}", "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information, "");
            }
        }


        private void Button_Click_3(object sender, System.Windows.RoutedEventArgs e)
        {
            // SelectedItem is null when nothing is chosen, and then nothing is set.
            if (Gas3TypeComboBox.SelectedItem is Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType gas3Type)
            {
                // The gas type goes straight onto the model, with no instrument command or result
                // check in this handler.
                ViewModel.Model.BlendingGdm.Gas3Type = gas3Type;
            }
        }

        private void Button_Click_4(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Gas4TypeComboBox.SelectedItem is Thermal.Mercury.InstrumentSupport.MercurySourceTwoGasType gas4Type)
            {
                ViewModel.Model.BlendingGdm.Gas4Type = gas4Type;
            }
        }
    }
}
