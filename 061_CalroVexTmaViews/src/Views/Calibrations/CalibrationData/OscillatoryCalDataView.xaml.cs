/*
 * Code-behind for a view typed to IOscillatoryCalDataViewModel through the generic View base; its
 * constructor only loads the controls declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for OscillatoryCalDataView.xaml
    /// </summary>
    internal partial class OscillatoryCalDataView : View<IOscillatoryCalDataViewModel>
    {
        public OscillatoryCalDataView()
        {
            InitializeComponent();
        }
    }
}
