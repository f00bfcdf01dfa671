/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout through
 * InitializeComponent, adding no behaviour.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for AutoTensionStepBlock.xaml
    /// </summary>
    public partial class AutoTensionStepBlock : UserControl
    {
        public AutoTensionStepBlock()
        {
            InitializeComponent();
        }
    }
}
