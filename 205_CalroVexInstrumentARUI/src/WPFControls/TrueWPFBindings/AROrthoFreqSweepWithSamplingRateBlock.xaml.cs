/*
 * Builds a text summary of a sweep set up with a sampling rate by joining the text of four child
 * blocks in a fixed order: SamplingBlock, ShearModeBlock, FixMagBlock, then FreqRampBlock.
 */
using System.Windows.Controls;
using System.Text;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for AROrthoFreqSweepWithSamplingRateBlock.xaml
    /// </summary>
    public partial class AROrthoFreqSweepWithSamplingRateBlock : UserControl
    {
        public AROrthoFreqSweepWithSamplingRateBlock()
        {
            this.InitializeComponent();

        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // Each part is trimmed and appended with no separator, so the parts run together
            // unless a child's text supplies its own spacing.
            sb.Append(this.SamplingBlock.ToString().Trim());
            sb.Append(this.ShearModeBlock.ToString().Trim());
            sb.Append(this.FixMagBlock.ToString().Trim());
            sb.Append(this.FreqRampBlock.ToString().Trim());
            return sb.ToString();
        }
    }
}
