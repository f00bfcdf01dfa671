using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercurySdtViews.Views
{
    /// <summary>
    /// Table of the queued SDT tests.
    /// </summary>
    internal partial class SdtRunningTableView : View<IQueuedViewModel>
    {
        public SdtRunningTableView()
        {
            InitializeComponent();
        }
    }
}
