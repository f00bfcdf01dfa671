/*
 * Code-behind that only loads the control's XAML content in its constructor.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    using System.Windows.Controls;
    
    public partial class FlowStepTermination : UserControl
    {
        public FlowStepTermination()
        {
            InitializeComponent();
        }
    }
}
