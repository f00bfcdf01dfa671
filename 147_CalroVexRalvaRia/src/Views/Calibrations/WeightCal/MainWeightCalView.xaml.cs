/*
 * Places a Windows Forms balance control, supplied by the view model, inside this WPF view by
 * wrapping it in a WindowsFormsHost added to BalancePanel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

namespace CalroVex.RalvaRia.Views.Calibrations.WeightCal
{
    /// <summary>
    /// Interaction logic for WeightCalMainView.xaml
    /// </summary>
    internal partial class WeightCalMainView : View<IWeightCalMainViewModel>
    {
        /// <summary>
        /// Loaded can fire again when the view is shown anew. This flag limits BalancePanel to a
        /// single host for the same child control.
        /// </summary>
        private bool _loadedOnce;

        public WeightCalMainView()
        {
            InitializeComponent();
        }

        #region Loaded
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_loadedOnce)
                return;

            var h = new WindowsFormsHost();
            h.Child = ViewModel.BalanceUiControl;
            BalancePanel.Children.Add(h);

            // The flag is set only after the host is added, so a throw above lets a later Loaded
            // try again.
            _loadedOnce = true;
        }
        #endregion
    }
}
