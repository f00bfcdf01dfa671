using CalroVex.MercurySdtViewModels.ViewModels;
using CalroVex.Common.PrismUtility;

// ReSharper disable once CheckNamespace
namespace CalroVex.MercurySdtViews.Views
{
    /// <summary>
    /// Interaction logic for AutoSamplerView.xaml
    /// </summary>
    internal partial class AutoSamplerView : NavigationView<IAutoSamplerViewModel>
    {
        /// <summary>
        /// Behaviour comes from NavigationView and the XAML; this file only builds the components.
        /// </summary>
        public AutoSamplerView()
        {
            InitializeComponent();
        }
    }
}
