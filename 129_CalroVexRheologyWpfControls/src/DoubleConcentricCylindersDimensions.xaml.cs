/*
 * Code-behind for a WPF user control that adds no behavior beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class DoubleConcentricCylindersDimensions : UserControl
    {
        public DoubleConcentricCylindersDimensions()
        {
            InitializeComponent();
        }
    }
}
