/*
 * A WPF user control that adds no code-behind logic; its content lives in XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for OscillationTimings.xaml
    /// </summary>
    public partial class OscillationTimings : UserControl
    {
        public OscillationTimings()
        {
            // Builds the visual tree described in the markup before the control is displayed.
            InitializeComponent();
        }
    }
}
