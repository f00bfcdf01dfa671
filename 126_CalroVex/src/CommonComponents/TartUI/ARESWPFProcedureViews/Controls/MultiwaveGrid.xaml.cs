using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // MultiwaveGrid
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Interaction logic for MultiwaveGrid.xaml
    /// </summary>
    public partial class MultiwaveGrid : UserControl
    {
        /////////////////////////////////////////////////////////////////////////////////
        // MultiwaveGrid
        /////////////////////////////////////////////////////////////////////////////////
        #region MultiwaveGrid
        public MultiwaveGrid()
        {
            // Builds the grid layout declared in MultiwaveGrid.xaml. Named elements from that
            // markup are null until this call has run.
            InitializeComponent();
        }
        #endregion
    }
}
