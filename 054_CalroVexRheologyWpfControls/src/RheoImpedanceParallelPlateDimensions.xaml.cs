/*
 * Code-behind for a WPF user control whose content comes from its markup; it only loads that
 * layout.
 */
using System.Windows.Controls;
using CalroVex.Utils;

namespace CalroVex.RheologyWpfControls
{
    /// <summary>
    /// Interaction logic for RheoImpedanceParallelPlateDimensions.xaml
    /// </summary>
    public partial class RheoImpedanceParallelPlateDimensions : UserControl
    {
        public RheoImpedanceParallelPlateDimensions()
        {
            InitializeComponent();
        }
    }
}
