using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA.TransientTestSettings
{
    /// <summary>
    /// Interaction logic for TransientTestSettingsControl.xaml
    /// </summary>
    public partial class TransientTestSettingsControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransientTestSettingsControl"/> class.
        /// </summary>
        public TransientTestSettingsControl()
        {
            // This control has no logic of its own; its markup holds only an empty MasterPanel.
            InitializeComponent();
        }
    }
}
