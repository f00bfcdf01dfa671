namespace CalroVex.TartUI.WPFControls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GapStepTermination.xaml
    /// </summary>
    public partial class GapStepTermination : UserControl
    {
        public GapStepTermination()
        {
            // Builds the named Link_ and Indirect_ children declared in the XAML.
            InitializeComponent();
        }
    }
}
