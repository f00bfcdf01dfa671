using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal
{
    /// <summary>
    /// Automatic weight calibration of the TGA.
    /// </summary>
    internal partial class AutoWeightCalView : View<IAutoWeightCalViewModel>
    {
        public AutoWeightCalView()
        {
            InitializeComponent();
        }
    }
}
