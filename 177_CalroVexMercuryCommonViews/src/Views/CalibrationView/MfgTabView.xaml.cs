/*
 * Code-behind of a view typed through View to IMfgTabViewModel; the constructor only loads the
 * XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.CalibrationViewModels;

namespace CalroVex.MercuryCommonViews.Views.CalibrationView
{
    /// <summary>
    /// Interaction logic for MfgTabView.xaml
    /// </summary>
    internal partial class MfgTabView : View<IMfgTabViewModel>
    {
        public MfgTabView()
        {
            InitializeComponent();
        }
    }
}
