/*
 * Code-behind for a step termination user control whose constructor only loads its XAML.
 */
using System.Windows.Controls;

namespace CalroVex.TartUI.WPFControls
{
    /// <summary>
    /// Interaction logic for StepStepTermination.xaml
    /// </summary>
    public partial class StepStepTermination : UserControl
    {
        public StepStepTermination()
        {
            this.InitializeComponent();
        }
    }
}
