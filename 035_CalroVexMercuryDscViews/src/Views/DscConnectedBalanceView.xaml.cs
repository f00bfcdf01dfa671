using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Connected balance page of the DSC.
    /// </summary>
    internal partial class DscConnectedBalanceView : View<IDscConnectedBalanceViewModel>
    {
        public DscConnectedBalanceView()
        {
            InitializeComponent();
        }
    }
}
