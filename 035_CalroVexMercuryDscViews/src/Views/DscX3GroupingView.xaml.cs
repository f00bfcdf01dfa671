using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    /// X3 grouping dialog of the DSC.
    /// </summary>
    internal partial class DscX3GroupingView : View<IDscX3GroupingDialogViewModel>
    {
        public DscX3GroupingView()
        {
            InitializeComponent();
        }
    }
}
