using System.Windows;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercurySaViews.Views.Calibrations.WeightCal
{
    /// <summary>
    /// Interaction logic for AutoWeightCalView.xaml
    /// </summary>
    internal partial class AutoWeightCalView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoWeightCalView"/> class.
        /// </summary>
        public AutoWeightCalView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A visibility on this page is being changed, if it is becoming visible then update state
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The Dependency Events args.
        /// </param>
        private void AutoWeightCalView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The controls are only synchronised when the view becomes visible; hiding it leaves
            // them as they are.
            if (!IsVisible)
            {
                return;
            }

            // The two radio buttons are always set as opposites, both driven from the single
            // AutoCalRadio flag.
            CalibrationRadioButton.IsChecked = ViewModel.AutoCalRadio;
            VerificationRadioButton.IsChecked = !ViewModel.AutoCalRadio;
            VerifyAfterCheckBox.IsChecked = ViewModel.VerifyAfterCheckBox;
        }
    }
}
