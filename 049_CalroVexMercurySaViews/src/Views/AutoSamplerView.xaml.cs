using CalroVex.Common.PrismUtility;
using CalroVex.MercurySaViewModels.ViewModels;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Autosampler page of the SA.
    /// </summary>
    internal partial class AutoSamplerView : View<IAutoSamplerViewModel>
    {
        public AutoSamplerView()
        {
            InitializeComponent();
        }
    }
}
