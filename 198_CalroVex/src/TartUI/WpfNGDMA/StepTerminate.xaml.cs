using System.Windows.Controls;


namespace CalroVex.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for StepTerminateTransient.xaml
    /// </summary>
    public partial class StepTerminateTransient : UserControl
    {
        /// <summary>
        /// Only the comparison-based end condition is built here, with no equilibrium or repeat
        /// settings.
        /// </summary>
        public StepTerminateTransient()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Interaction logic for StepTerminateOscillation.xaml
    /// </summary>
    public partial class StepTerminateOscillation : UserControl
    {
        /// <summary>
        /// Same layout as the transient panel, but its lists and fields use the oscillation
        /// termination variables.
        /// </summary>
        public StepTerminateOscillation()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Interaction logic for StepStepTermination.xaml
    /// </summary>
    public partial class StepStepTermination : UserControl
    {
        /// <summary>
        /// In this namespace the panel holds only the repeat switch and the repeat count.
        /// </summary>
        public StepStepTermination()
        {
            this.InitializeComponent();
        }
    }
}
