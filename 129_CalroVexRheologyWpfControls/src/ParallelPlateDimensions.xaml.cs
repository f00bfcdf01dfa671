/*
 * Code-behind for a parallel plate dimensions user control; the constructor only loads its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for ParallelPlateDimensions.xaml
    /// </summary>
    public partial class ParallelPlateDimensions : UserControl {
        public ParallelPlateDimensions() {
            this.InitializeComponent();
        }

    }
}
