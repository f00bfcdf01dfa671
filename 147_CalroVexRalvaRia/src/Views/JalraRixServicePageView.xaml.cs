/*
 * Service page view whose XAML layout is loaded in the constructor, with
 * IRuboTgaServicePageViewModel as its base's type argument.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    /// Interaction logic for JalraRixServicePageView.xaml
    /// </summary>
    internal partial class JalraRixServicePageView : View<IRuboTgaServicePageViewModel>
    {
        public JalraRixServicePageView()
        {
            InitializeComponent();
        }
    }
}
