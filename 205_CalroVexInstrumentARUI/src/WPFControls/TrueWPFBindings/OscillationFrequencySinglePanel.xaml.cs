/*
 * Code-behind for a XAML user control that only loads its markup; it adds no logic and no text
 * summary of its own.
 */
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OscillationFrequencySinglePanel.xaml
    /// </summary>
    public partial class OscillationFrequencySinglePanel : UserControl
    {
        public OscillationFrequencySinglePanel()
        {
            // Builds the child elements declared in the XAML, which must exist before any named
            // element is used.
            InitializeComponent();
        }
        
    }
}
