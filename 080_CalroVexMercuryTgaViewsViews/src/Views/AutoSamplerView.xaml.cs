using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Autosampler page of the TGA.
    /// </summary>
    internal partial class AutoSamplerView : View<IAutoSamplerViewModel>
    {
        public AutoSamplerView()
        {
            InitializeComponent();
        }
    }
}
