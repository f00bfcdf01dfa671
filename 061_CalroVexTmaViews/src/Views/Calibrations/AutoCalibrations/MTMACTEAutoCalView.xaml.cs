/*
 * A view typed by its base to IMTMACTEAutoCalViewModel; the code-behind only loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for MTMACTEAutoCalView.xaml
    /// </summary>
    internal partial class MTMACTEAutoCalView : View<IMTMACTEAutoCalViewModel>
    {
        public MTMACTEAutoCalView()
        {
            // Loads the markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
