/*
 * Code-behind of a view typed through View to IFormViewModel; its constructor only loads the XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for DebugFormView.xaml
    /// </summary>
    public partial class DebugFormView : View<IFormViewModel>
    {
        public DebugFormView()
        {
            InitializeComponent();
        }
    }
}
