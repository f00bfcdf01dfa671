using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA.TransientTestSettings.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientControlledTestParameter.xaml
    /// </summary>
    public partial class DMATransientControlledTestParameter : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DMATransientControlledTestParameter"/> class.
        /// </summary>
        public DMATransientControlledTestParameter()
        {
            // This control has no logic of its own; its markup holds a combo box and four radio
            // buttons with units.
            InitializeComponent();
        }
    }
}
