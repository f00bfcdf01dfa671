/*
 * A user control that loads its XAML layout and then gives Link_ProcedureInheritTemperature_E the
 * main check-box styling from DmaStyleHelper.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    /// <summary>
    /// Interaction logic for EnvAutoTensionBlock.xaml
    /// </summary>
    public partial class EnvAutoTensionBlock : UserControl
    {
        public EnvAutoTensionBlock()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named check box does not exist before
            // the layout is loaded.
            DmaStyleHelper.InitializeMainCheckBox(Link_ProcedureInheritTemperature_E, this);
        }
    }
}
