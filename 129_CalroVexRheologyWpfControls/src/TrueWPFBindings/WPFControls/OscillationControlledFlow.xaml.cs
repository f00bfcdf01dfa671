/*
 * Code-behind for an oscillation controlled-flow panel. Its text summary is just the ToString of
 * the flow variable combo box, so the combo box decides what appears.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.RheologyWpfControls.TrueWPFBindings;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for OscillationControlledFlow.xaml
    /// </summary>
    public partial class OscillationControlledFlow : UserControl {
        public OscillationControlledFlow() {
            InitializeComponent();
        }

        public override string ToString() {
            return FlowVarCombo.ToString();
        }
    }
}
