/*
 * XAML view loaded at construction; its base takes IRuboTgaServicePageViewModel, the same type
 * argument as the service page view.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    /// Interaction logic for RoomTempView.xaml
    /// </summary>
    internal partial class RoomTempView : View<IRuboTgaServicePageViewModel>
    {
        public RoomTempView()
        {
            InitializeComponent();
        }
    }
}
