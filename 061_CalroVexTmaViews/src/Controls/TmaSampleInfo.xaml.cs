using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalroVex.TmaViews.Controls
{
    internal partial class TmaSampleInfo:View<ITest>
    {
        public TmaSampleInfo()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// Responds to the lostfocus event because we don't have a commit explicitly, we can't
        /// figure out when the user has entered a new value. So this tells the service we
        /// created a new current test object, and when they save the test, it can pick up
        /// the current changes.
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }
            // Both checks return quietly, because focus can be lost before the view model or the
            // service has been attached.
            if (ViewModel.TestService == null)
            {
                return;
            }
        
            ((ICurrenTestSupport)ViewModel.TestService).NotifyCurrent();
        }

        /// <summary>
        /// Looks for the presence of a Visibile SampleShape label next to the grid parameter, and toggles
        /// the combo box open if the invisible Shape was clicked
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">not used</param>
        private void OnClickLabel(object sender, RoutedEventArgs e)
        {
            // Clicks only act while the shape label is visible; if it is collapsed, this does
            // nothing.
            if (SampleShapeLabel1.Visibility == Visibility.Visible)
            {
                SampleShapeComboBox.Focus();
                // Focusing first lets the opened drop-down take keyboard selection.
                SampleShapeComboBox.IsDropDownOpen = true;
            }
        }
    }
}
