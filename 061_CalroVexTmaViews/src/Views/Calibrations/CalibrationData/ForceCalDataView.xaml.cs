/*
 * Code-behind for a view typed to IForceCalDataViewModel through the generic View base;
 * construction only builds its XAML-declared controls.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for ForceCalDataView.xaml
    /// </summary>
    internal partial class ForceCalDataView : View<IForceCalDataViewModel>
    {
        public ForceCalDataView()
        {
            InitializeComponent();
        }
    }
}
