/*
 * Places the view model's Windows Forms balance control in the WPF panel on the first load only.
 * Loaded can fire again when the view is reattached; the flag makes those calls return early, so
 * only one host is added.
 */
namespace CalroVex.MercurySaViews.Views.Calibrations.WeightCal
{
    using System.Windows;
    using System.Windows.Forms.Integration;

    using CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal;

    /// <summary>
    /// Interaction logic for WeightCalMainView.xaml
    /// </summary>
    internal partial class WeightCalMainView
    {
        private bool _loadedOnce;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeightCalMainView"/> class.
        /// </summary>
        public WeightCalMainView()
        {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_loadedOnce)
            {
                return;
            }

            // WindowsFormsHost lets the WinForms control sit in the WPF tree.
            WindowsFormsHost host = new WindowsFormsHost
                                        {
                                            Child = this.ViewModel.BalanceUiControl
                                        };

            this.BalancePanel.Children.Add(host);

            _loadedOnce = true;
        }
    }
}
