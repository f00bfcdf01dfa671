/*
 * Code-behind for a view bound to IHistoryViewModel through the generic View base; it only loads
 * its XAML content.
 */
using CalroVex.AppCommonViewModels.ViewModel;

namespace CalroVex.AppCommonViews.Views {
    /// <summary>
    /// Interaction logic for HistoryPropertiesView.xaml
    /// </summary>
    internal partial class HistoryPropertiesView : CalroVex.Common.PrismUtility.View<IHistoryViewModel> {
        public HistoryPropertiesView() {
            // InitializeComponent builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
