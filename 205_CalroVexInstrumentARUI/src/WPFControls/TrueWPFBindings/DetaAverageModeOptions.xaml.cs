/*
 * Builds a plain-text summary of which averaging-mode radio button is selected. The first radio
 * button is read first, and any other state counts as the second button. Each branch writes a
 * label line and then a matching detail line.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    using System.Text;

    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
    using CalroVex.VelroLio.SupportClasses.Validators;

    public partial class DetaAverageModeOptions
    {
        public DetaAverageModeOptions()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // IsChecked is read through .Value, so the radio button must hold true or false, not
            // null.
            if (this.keysightRadio.IsChecked.Value)
            {
                // string.Format calls the radio button's own ToString, so the text after the colon
                // is whatever that control reports.
                sb.AppendLine(string.Format("{0}: {1}", ProcedureDETAAvgModeLabel, keysightRadio));
                sb.AppendLine(ProcedureDETAAvgMode.ToString());
            }
            else
            {
                sb.AppendLine(string.Format("{0}: {1}", ProcedureDETAAvgModeLabel, hiokiRadio));
                sb.AppendLine(ProcedureDETAAvgModeHiokiMeter.ToString());
            }

            // Trim drops the trailing newline left by the last AppendLine.
            return sb.ToString().Trim();
        }
    }
}
