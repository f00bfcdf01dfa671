/*
 * WPF user control code-behind whose constructor just builds the visual tree declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class ExtensionalFixtureDimensions : UserControl
    {
        public ExtensionalFixtureDimensions()
        {
            InitializeComponent();
        }
    }
}
