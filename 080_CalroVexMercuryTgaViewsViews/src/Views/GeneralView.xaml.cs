using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// General page of the TGA instrument.
    /// </summary>
    internal partial class GeneralView : View<IGeneralViewModel>
    {
        public GeneralView()
        {
            InitializeComponent();
        }
    }
}
