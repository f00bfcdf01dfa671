using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA.TransientTestSettings.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientZeroingTiming.xaml
    /// </summary>
    public partial class DMATransientZeroingTiming : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMATransientZeroingTiming"/> class.
        /// </summary>
        public DMATransientZeroingTiming()
        {
            // This control has no logic of its own; in the markup, the button for mode 1 comes
            // before the button for mode 0.
            InitializeComponent();
        }
    }
}
