/*
 * Code-behind for the weight calibration view. On load it hosts the view model's Windows Forms
 * balance control in the balance panel, but only the first time. On every load it then selects the
 * semi or auto tab to match the PCU's auto-sampler option.
 */
using System.Windows;
using System.Windows.Forms.Integration;
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal
{
    /// <summary>
    /// The view for the weight calibration feature
    /// </summary>
    internal partial class WeightCalMainView
    {
        /// <summary>
        /// Set after the first load so that later Loaded events, which WPF can raise again, do not
        /// add a second host.
        /// </summary>
        private bool _loadedOnce;
        /// <summary>
        /// Create the view.
        /// </summary>
        public WeightCalMainView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (!_loadedOnce)
            {
                var host = new WindowsFormsHost
                {
                    Child = ViewModel.BalanceUiControl
                };
                BalancePanel.Children.Add(host);
                _loadedOnce = true;
            }

            // Semi selects the semi tab; any other option selects the auto tab.
            if (((TGAPCUNode)ViewModel.Model.PCU).SelectedAutoSamplerOption == TGAAutoSamplerOption.Semi)
            {
                AutoTab.IsSelected = false;
                SemiTab.IsSelected = true;
            }
            else
            {
                SemiTab.IsSelected = false;
                AutoTab.IsSelected = true;
            }
        }

    }

}
