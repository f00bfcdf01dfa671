/*
 * Shows the calibration summaries of a results document as read-only text in a tab, and gives the
 * same text for printing through PrintString. Each read of PrintString rebuilds the text from the
 * document, while the text box is filled from it only once, in the constructor.
 */
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The general calibration tab of the Mercury instruments: lists the calibration summaries a
    /// calibration analysis document holds (name, type, description, serial number and date) and
    /// prints the same text.
    /// </summary>
    public class MercuryCalibrationTab : PrintableDocTabFromStringBase
    {
        private readonly TextBox _text = new TextBox();

        public MercuryCalibrationTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            Title = Resources.CalibrationResultsTabName;
            _text.Multiline = true;
            _text.ReadOnly = true;
            _text.ScrollBars = ScrollBars.Both;
            _text.BackColor = SystemColors.Window;
            _text.Dock = DockStyle.Fill;
            // Filled once here, so the box does not follow later changes to the document's
            // summaries.
            _text.Text = PrintString;
            Controls.Add(_text);
        }

        protected override string PrintString
        {
            get
            {
                var sb = new StringBuilder();
                // Both casts are soft: a document that is not a results document, or results of
                // another type, give null and so an empty string instead of an exception.
                var calFile = (Doc as IResultsDoc)?.Results as ResultsFileMercuryCalAnalysis;
                if (calFile?.AnalysisSummaries == null)
                {
                    return string.Empty;
                }

                // Each summary adds four lines and a blank separator; for example, two summaries
                // give ten lines.
                foreach (ICalibrationSummaryBase summary in calFile.AnalysisSummaries)
                {
                    sb.AppendLine(summary.Name + " (" + summary.LocalizedType + ")");
                    sb.AppendLine(Resources.Description + ": " + summary.Description);
                    sb.AppendLine(Resources.InstrumentSerial + ": " + summary.InstrumentSerial);
                    sb.AppendLine(Resources.CalibrationDateAndTime + ": " + summary.Date);
                    sb.AppendLine();
                }
                return sb.ToString();
            }
        }
    }
}
