/*
 * Code-behind for a WPF user control whose whole interface is defined in the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for OscillationStepTermination.xaml
    /// </summary>
    public partial class OscillationStepTermination : UserControl
    {
        public OscillationStepTermination()
        {
            // Instantiates the XAML content; it must run first so the markup's elements exist.
            InitializeComponent();
        }
    }
}
