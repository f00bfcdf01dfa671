/*
 * Code-behind for a user control that only loads its XAML-defined content in the constructor; it
 * holds no logic or state.
 */
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for DMAGeometryConstants.xaml
    /// </summary>
    public partial class DMAGeometryConstants : UserControl
    {
        public DMAGeometryConstants()
        {
            InitializeComponent();
        }
    }
}
