using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySaViewModels.ViewModels;

namespace CalroVex.MercurySaViews.Views
{
    internal partial class SABlendingGdmView : NavigationView<ISABlendingGdmViewModel>
    {
        public SABlendingGdmView()
        {
            InitializeComponent();
        }

        private void FrameworkElement_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Set the width of a Panel to its previous width in case the required space is not available.
            var previousWidth = e.PreviousSize.Width;
            // The panel only ever grows: a smaller new width is overridden with the old one, so
            // layout can't squeeze it narrower once it has been wider.
            if (e.NewSize.Width < previousWidth)
            {
                ((Panel) sender).Width = previousWidth;
            }
        }

        private void Label_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Set the width of a Label to its previous width in case the required space is not available.
            var previousWidth = e.PreviousSize.Width;
            // The same grow-only rule as the panel handler, applied to a label so its text isn't
            // clipped when space gets tight.
            if (e.NewSize.Width < previousWidth)
            {
                ((System.Windows.Controls.Label) sender).Width = previousWidth;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
