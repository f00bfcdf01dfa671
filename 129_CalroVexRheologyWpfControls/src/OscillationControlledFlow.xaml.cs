/*
 * WPF user control code-behind; the constructor loads the control's XAML markup and nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.RheologyWpfControls
{
    public partial class OscillationControlledFlow : UserControl
    {
        public OscillationControlledFlow()
        {
            InitializeComponent();
        }
    }
}
