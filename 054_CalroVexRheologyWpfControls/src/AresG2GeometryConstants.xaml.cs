/*
 * Code-behind for a WPF user control that adds nothing beyond loading the layout declared in its
 * markup.
 */
using System.Windows.Controls;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for AresG2GeometryConstants.xaml
    /// </summary>
    public partial class AresG2GeometryConstants : UserControl
    {
        public AresG2GeometryConstants()
        {
            // Creates the named elements from the markup, so it must run before any of them is
            // used.
            InitializeComponent();
        }
    }
}
