/*
 * View over IStabilizationViewModel whose only code loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    internal partial class StabilizationView : View<IStabilizationViewModel>
    {
        public StabilizationView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
