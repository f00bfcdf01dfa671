using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DmaEnvBlock.xaml
    /// </summary>
    public partial class DMAEnvBlock : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMAEnvBlock"/> class.
        /// </summary>
        public DMAEnvBlock()
        {
            // This control has no logic of its own; its only content is the inherit-temperature
            // checkbox in the markup.
            InitializeComponent();
        }
    }
}
