/*
 * Code-behind for a WPF user control whose content is built from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class TribologyConstants : UserControl
    {
        public TribologyConstants()
        {
            InitializeComponent();
        }
    }
}
