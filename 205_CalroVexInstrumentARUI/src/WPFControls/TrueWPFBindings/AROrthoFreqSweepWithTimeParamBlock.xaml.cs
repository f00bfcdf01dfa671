/*
 * Builds a text summary of a sweep set up with a time parameter by joining the text of four child
 * blocks in a fixed order: OscTimeBlock, ShearModeBlock, FixMagBlock, then FreqRampBlock.
 */
using System.Windows.Controls;
using System.Text;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for AROrthoFreqSweepWithTimeParamBlock.xaml
    /// </summary>
    public partial class AROrthoFreqSweepWithTimeParamBlock : UserControl
    {
        public AROrthoFreqSweepWithTimeParamBlock()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each part is trimmed and appended with no separator, so the parts run together
            // unless a child's text supplies its own spacing.
            sb.Append(this.OscTimeBlock.ToString().Trim());
            sb.Append(this.ShearModeBlock.ToString().Trim());
            sb.Append(this.FixMagBlock.ToString().Trim());
            sb.Append(this.FreqRampBlock.ToString().Trim());
            return sb.ToString();
        }
    }
}
