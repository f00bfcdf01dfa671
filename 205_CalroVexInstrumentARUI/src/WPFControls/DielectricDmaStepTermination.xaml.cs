/*
 * Code-behind for a WPF user control; its visual content is declared in the paired XAML markup.
 */
using System.Windows;

using System.Windows.Controls;
using CalroVex.Rheology.AR;

namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for DielectricDmaStepTermination.xaml
    /// </summary>
    public partial class DielectricDmaStepTermination : UserControl
    {
        
        public DielectricDmaStepTermination()
        {
            // Builds the control from its XAML; named elements stay null until this call runs.
            this.InitializeComponent();
        }
    }
}
