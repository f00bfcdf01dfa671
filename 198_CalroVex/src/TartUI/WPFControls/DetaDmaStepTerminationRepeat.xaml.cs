/*
 * Code-behind for a WPF user control whose visual content comes from its companion XAML markup.
 */
namespace CalroVex.TartUI.WPFControls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for DetaDmaStepTerminationRepeat.xaml
    /// </summary>
    public partial class DetaDmaStepTerminationRepeat : UserControl
    {
        public DetaDmaStepTerminationRepeat()
        {
            // Loads the XAML-defined content and named elements; without this call the control
            // shows nothing.
            InitializeComponent();
        }
    }
}
