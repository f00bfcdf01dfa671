/*
 * Code-behind for a WPF user control; everything it displays is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for FlowStepTermination.xaml
    /// </summary>
    public partial class FlowStepTermination : UserControl
    {
        public FlowStepTermination()
        {
            // Creates the elements from the markup, so none of them exist before this call.
            InitializeComponent();
        }
    }
}
