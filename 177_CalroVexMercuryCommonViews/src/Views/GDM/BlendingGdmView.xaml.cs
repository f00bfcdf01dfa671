using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel.GDMControl;

namespace CalroVex.MercuryCommonViews.Views.GDM
{
    /// <summary>
    /// Interaction logic for BlendingGdmView.xaml.
    /// </summary>
    internal partial class BlendingGdmView : NavigationView<IBlendingGdmViewModel>
    {
        #region Constructor/Destructor

        public BlendingGdmView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The width only grows: a shrink is undone by pinning the panel to its previous width, so
        /// the layout does not jitter narrower.
        /// </summary>
        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // When width reduced, attempt to expand back to previous size
            if (e.NewSize.Width < e.PreviousSize.Width)
            {
                ((Panel)sender).Width = e.PreviousSize.Width;
            }
        }

        /// <summary>
        /// Same grow-only rule for labels, keeping label columns from collapsing when their text
        /// shortens.
        /// </summary>
        private void Label_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // When width reduced, attempt to expand back to previous size
            if (e.NewSize.Width < e.PreviousSize.Width)
            {
                ((Label)sender).Width = e.PreviousSize.Width;
            }
        }

        /// <summary>
        /// No load-time work is done for this view.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
