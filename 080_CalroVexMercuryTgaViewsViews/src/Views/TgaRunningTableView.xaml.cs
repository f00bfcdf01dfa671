using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Table of the queued TGA tests.
    /// </summary>
    internal partial class TgaRunningTableView : View<IQueuedViewModel>
    {
        public TgaRunningTableView()
        {
            InitializeComponent();
        }
    }
}
