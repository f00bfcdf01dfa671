namespace CalroVex.TartUI.WPFControls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ExtStepTermination.xaml
    /// </summary>
    public partial class ExtStepTermination : UserControl
    {
        public ExtStepTermination()
        {
            // Builds the named Link_ and Indirect_ children declared in the XAML.
            InitializeComponent();
        }
    }
}
