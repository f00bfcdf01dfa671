/*
 * Code-behind for a user control whose layout comes entirely from its XAML; the class adds nothing
 * beyond the constructor.
 */
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.ARESWPFProcedureViews.Controls
{
    /////////////////////////////////////////////////////////////////////////////////
    // ArbitraryGrid
    /////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Interaction logic for ArbitraryGrid.xaml
    /// </summary>
    public partial class ArbitraryGrid : UserControl
    {
        /////////////////////////////////////////////////////////////////////////////////
        // ArbitraryGrid
        /////////////////////////////////////////////////////////////////////////////////
        #region ArbitraryGrid
        public ArbitraryGrid()
        {
            // Loads and connects the elements declared in the matching XAML, so named elements
            // cannot be used before this call.
            InitializeComponent();
        }
        #endregion
    }
}
