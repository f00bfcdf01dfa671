using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// Table of the DSC tests.
    /// </summary>
    internal partial class DscTableView : View<IDesignViewModel>
    {
        public DscTableView()
        {
            InitializeComponent();
        }
    }
}
