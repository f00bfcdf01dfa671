using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // OWChGrid
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Interaction logic for OWChGrid.xaml
    /// </summary>
    public partial class OWChGrid : UserControl
    {
        /////////////////////////////////////////////////////////////////////////////////
        // OWChGrid
        /////////////////////////////////////////////////////////////////////////////////
        #region OWChGrid
        public OWChGrid()
        {
            // Builds the grid layout declared in OWChGrid.xaml. It must run before any named
            // element from that markup is touched, because those fields stay null until it has
            // run.
            InitializeComponent();
        }
        #endregion
    }
}
