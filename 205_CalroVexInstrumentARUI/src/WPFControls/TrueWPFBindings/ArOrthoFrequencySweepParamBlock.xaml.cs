/*
 * Lists the shear mode, fixed magnitude and frequency ramp settings of a frequency sweep on
 * separate lines, each child's text trimmed first.
 */
using System.Windows.Controls;
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOrthoFrequencySweepParamBlock.xaml
    /// </summary>
    public partial class ArOrthoFrequencySweepParamBlock : UserControl
    {
        public ArOrthoFrequencySweepParamBlock()
        {
            this.InitializeComponent();
         
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(ShearModeBlock.ToString().Trim());
            sb.AppendLine(FixMagBlock.ToString().Trim());
            sb.AppendLine(FreqRampBlock.ToString().Trim());
            // The outer Trim removes the trailing line break, so callers get no final newline.
            return sb.ToString().Trim();
        }
    }
}
