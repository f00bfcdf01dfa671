/*
 * Code-behind for a view bound to IHistoryColumnSelectViewModel through the generic View base; it
 * only loads its XAML content.
 */
using CalroVex.AppCommonViewModels.ViewModel;

namespace CalroVex.AppCommonViews.Views {
    /// <summary>
    /// Interaction logic for HistoryColumnSelectView.xaml
    /// </summary>
    internal partial class HistoryColumnSelectView : CalroVex.Common.PrismUtility.View<IHistoryColumnSelectViewModel> {
        public HistoryColumnSelectView() {
            // InitializeComponent builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
