/*
 * Code-behind for the signal selection dialog. When the view loads, users at or below the Standard
 * level get the width cap and the fixed widths of both signal lists lifted.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.MercuryCommonViewModels.ViewModel;
using UserLevel = CalroVex.Thermal.Mercury.InstrumentSupport.ApplicationUserLevel;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for SignalSelectionView.xaml
    /// </summary>
    public partial class SignalSelectionView : View<ISignalSelectionViewModel>
    {
        public SignalSelectionView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The comparison is <=, so this applies to Standard and to every level that orders
            // below it in ApplicationUserLevel; higher levels keep the widths set in XAML.
            if (ViewModel.Model.ApplicationService.UserLevel <= UserLevel.Standard)
            {
                MaxWidth = double.MaxValue;
                ExtendedList.Width = DataGridLength.Auto;
                BasicList.Width = DataGridLength.Auto;
            }
        }
    }
}
