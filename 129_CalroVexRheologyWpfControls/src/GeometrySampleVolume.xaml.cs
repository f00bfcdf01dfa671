/*
 * Code-behind for a WPF user control whose constructor only runs the XAML-generated
 * initialization.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class GeometrySampleVolume : UserControl
    {
        public GeometrySampleVolume()
        {
            InitializeComponent();
        }
    }
}
