/*
 * Writes the data acquisition settings as newline-separated text. The acquisition mode and time
 * come first on every call. After them, each optional block is included only while it is visible.
 */
using System.Windows.Controls;
using System.Text;


namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOrthoDataAcq.xaml
    /// </summary>
    public partial class ArOrthoDataAcq : UserControl
    {
        public ArOrthoDataAcq()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(this.AcqModeBlock.ToString().Trim());
            sb.AppendLine(this.AcqTimeBlock.ToString().Trim());
            // Unlike the mode and time blocks, these optional block texts are appended untrimmed.
            if (this.TimeSweepSplitData.IsVisible) sb.AppendLine(this.TimeSweepSplitData.ToString());
            if (this.TempRampSplitData.IsVisible) sb.AppendLine(this.TempRampSplitData.ToString());
            if (this.TempSweepSplitData.IsVisible) sb.AppendLine(this.TempSweepSplitData.ToString());
            if (this.TransientOptBlock.IsVisible) sb.AppendLine(this.TransientOptBlock.ToString());
            // NWaveForm is checked only when SaveWaveFormPanel is visible, and it follows the
            // save-waveform checkbox line.
            if (this.SaveWaveFormPanel.IsVisible)
            {
                sb.AppendLine(this.SaveWaveFormChkBox.ToString().Trim());
                if (this.NWaveForm.IsVisible) sb.AppendLine(this.NWaveForm.ToString());
            }
            // The final Trim removes the last line break and any surrounding whitespace left by
            // the untrimmed optional blocks.
            return sb.ToString().Trim();
        }
    }
}
