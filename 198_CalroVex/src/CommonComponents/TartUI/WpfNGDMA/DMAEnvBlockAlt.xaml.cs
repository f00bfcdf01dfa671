using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DMAEnvBlockAlt.xaml
    /// </summary>
    public partial class DMAEnvBlockAlt : UserControl
    {
        public DMAEnvBlockAlt()
        {
            InitializeComponent();
        }
    }
}
