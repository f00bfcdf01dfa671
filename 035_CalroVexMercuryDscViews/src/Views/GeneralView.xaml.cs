using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// General page of the DSC instrument.
    /// </summary>
    internal partial class GeneralView : View<IGeneralViewModel>
    {
        public GeneralView()
        {
            InitializeComponent();
        }
    }
}
