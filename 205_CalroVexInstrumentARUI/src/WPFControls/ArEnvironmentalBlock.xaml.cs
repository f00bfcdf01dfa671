/*
 * A WPF user control whose layout and behavior come entirely from its paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for ArEnvironmentBlock.xaml
    /// </summary>
    public partial class ArEnvironmentalBlock : UserControl
    {
        public ArEnvironmentalBlock()
        {
            // Builds the XAML-declared content, which must exist before the control is shown.
            InitializeComponent();
        }
    }
}
