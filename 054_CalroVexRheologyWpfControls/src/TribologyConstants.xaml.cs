/*
 * Code-behind for a WPF user control that only loads the layout declared in its markup.
 */
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for TribologyConstants.xaml
    /// </summary>
    public partial class TribologyConstants : UserControl
    {
        public TribologyConstants()
        {
            InitializeComponent();
        }
    }
}
