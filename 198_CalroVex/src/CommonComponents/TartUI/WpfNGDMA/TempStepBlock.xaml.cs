/*
 * Code-behind for a user control that only loads its XAML layout in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for TempStepBlock.xaml
    /// </summary>
    public partial class TempStepBlock : UserControl
    {
        public TempStepBlock()
        {
            InitializeComponent();
        }
    }
}
