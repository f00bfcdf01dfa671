/*
 * Code-behind for a WPF user control; its constructor only loads the paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class AresG3GeometryConstants : UserControl
    {
        public AresG3GeometryConstants()
        {
            InitializeComponent();
        }
    }
}
