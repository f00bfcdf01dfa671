/*
 * Summarises the acquisition time settings by joining the condition type combo text and then the
 * sampling type combo text. No separator or line break is added between them or after them.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOscillationDataAcqTimeBlock.xaml
    /// </summary>
    public partial class ArOscillationDataAcqTimeBlock : UserControl
    {
        public ArOscillationDataAcqTimeBlock()
        {
            InitializeComponent();
        }
        public override string ToString()
        {
            StringBuilder strBuild = new StringBuilder();
            strBuild.Append(ConditionTypeCombo.ToString());
            strBuild.Append(SamplingTypeCombo.ToString());
            return strBuild.ToString();
        }
    }
}
