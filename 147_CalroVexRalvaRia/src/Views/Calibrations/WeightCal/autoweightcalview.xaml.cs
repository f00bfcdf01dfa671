/*
 * Code-behind for an auto weight calibration view that, each time it becomes visible, copies the
 * view model's calibration-mode flag and verify-after flag into its two radio buttons and its
 * check box.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

namespace CalroVex.RalvaRia.Views.Calibrations.WeightCal
{
    /// <summary>
    ///     Interaction logic for AutoWeightCalView.xaml
    /// </summary>
    internal partial class AutoWeightCalView : View<IRuboAutoWeightCalViewModel>
    {
        #region Constructors

        public AutoWeightCalView()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods
        private void AutoWeightCalView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The handler also fires when the view is hidden, and in that case nothing is copied.
            if (!IsVisible)
            {
                return;
            }

            CalibrationRadioButton.IsChecked = ViewModel.AutoCalRadio;
            // Both radio buttons come from the one AutoCalRadio flag, so they are always set as
            // opposites.
            VerificationRadioButton.IsChecked = !ViewModel.AutoCalRadio;
            VerifyAfterCheckBox.IsChecked = ViewModel.VerifyAfterCheckBox;
        }
        #endregion
    }
}
