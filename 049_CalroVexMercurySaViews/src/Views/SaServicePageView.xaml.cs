using System.Windows;
using System.Windows.Controls;
using CalroVex.MercurySaViewModels.ViewModels;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Interaction logic for SaServicePageView.xaml
    /// </summary>
    internal partial class SaServicePageView : View<ISaServicePageViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaServicePageView"/> class.
        /// </summary>
        public SaServicePageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The expander expanded event
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="args">The arguments</param>
        private void GeneralExpanded(object sender, RoutedEventArgs args)
        {
            // Expanding the general section asks the view model to show its counter warning; this
            // happens each time the expander opens.
            ViewModel.ShowCounterWarning();
        }
    }
}
