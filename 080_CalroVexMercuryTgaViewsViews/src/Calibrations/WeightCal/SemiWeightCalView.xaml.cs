/*
 * Code-behind for the semi-automatic weight calibration view, bound to its view model interface
 * through the View base and loading its markup on construction.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.WeightCal
{
    /// <summary>
    /// Semi-automatic weight calibration of the TGA.
    /// </summary>
    internal partial class SemiWeightCalView : View<ISemiWeightCalViewModel>
    {
        public SemiWeightCalView()
        {
            InitializeComponent();
        }
    }
}
