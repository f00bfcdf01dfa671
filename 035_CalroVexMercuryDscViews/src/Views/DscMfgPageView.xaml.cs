/*
 * Code-behind for DscMfgPageView that only loads its XAML through InitializeComponent and binds to
 * an IDscMfgPageViewModel through the View base class.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    ///     Interaction logic for DscMfgPageView.xaml
    /// </summary>
    internal partial class DscMfgPageView : View<IDscMfgPageViewModel>
    {
        public DscMfgPageView()
        {
            InitializeComponent();
        }
    }
}
