using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Table of the TGA tests.
    /// </summary>
    internal partial class TgaTableView : View<IDesignViewModel>
    {
        public TgaTableView()
        {
            InitializeComponent();
        }
    }
}
