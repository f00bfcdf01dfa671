/*
 * Code-behind for a view bound to an IBalanceGdmViewModel through NavigationView. The constructor
 * only builds the XAML content, and OnLoaded has an empty body.
 */
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.GDMControl;

namespace CalroVex.MercuryCommonViews.Views.GDM
{
    /// <summary>
    /// Interaction logic for BalanceGdmView.xaml.
    /// </summary>
    internal partial class BalanceGdmView : NavigationView<IBalanceGdmViewModel>
    {
        #region Constructor/Destructor

        public BalanceGdmView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
