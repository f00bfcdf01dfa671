/*
 * A view typed by its base to ITmaFormViewModel; its content is declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for DebugTmaFormView.xaml
    /// </summary>
    internal partial class DebugTmaFormView : View<ITmaFormViewModel>
    {
        public DebugTmaFormView()
        {
            // Loads the markup and builds its elements.
            InitializeComponent();
        }
    }
}
