/*
 * Code-behind for a WPF user control; all layout comes from its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class GeometryNotes : UserControl
    {
        public GeometryNotes()
        {
            InitializeComponent();
        }
    }
}
