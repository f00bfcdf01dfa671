/*
 * Code-behind of a view typed through View to IServiceTabViewModel; the constructor only loads the
 * XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryCommonViews.Views.CalibrationView
{
    /// <summary>
    /// Interaction logic for ServiceTabView.xaml
    /// </summary>
    internal partial class ServiceTabView : View<IServiceTabViewModel>
    {
        public ServiceTabView()
        {
            InitializeComponent();
        }
    }
}
