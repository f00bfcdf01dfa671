using System.Windows;
using System.Windows.Controls;
using CalroVex;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for ARGeometryConstants.xaml
    /// </summary>
    public partial class ARGeometryConstants : UserControl
    {
        /// <summary>
        /// constructor
        /// </summary>
        public ARGeometryConstants()
        {
            // Builds the tree from XAML; code touching Link_Compliance_E or the Show checkboxes
            // must run after this call, not before.
            InitializeComponent();
        }
    }
}
