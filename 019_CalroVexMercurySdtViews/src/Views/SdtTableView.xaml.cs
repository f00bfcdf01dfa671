using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercurySdtViews.Views
{
    /// <summary>
    /// Table of the SDT tests.
    /// </summary>
    internal partial class SdtTableView : View<IDesignViewModel>
    {
        public SdtTableView()
        {
            InitializeComponent();
        }
    }
}
