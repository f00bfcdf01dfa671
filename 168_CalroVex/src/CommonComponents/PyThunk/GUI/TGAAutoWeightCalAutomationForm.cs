/*
 * Lays out three rows of pan number and weight inputs and sends them to the weight calibration
 * facility of the request center. Start sends all six values in one SetProperties request, then an
 * OnStart request. Stop sends OnStop with no values, and Close only closes the form.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.PyThunk.GUI
{
    /// <summary>
    /// Drives the TGA automatic weight calibration through the "WeightCalibrationAutomation"
    /// requests: the three fixture pan numbers and weights are sent with SetProperties, then the
    /// automatic calibration is started; Stop ends a running calibration.
    /// </summary>
    public class TGAAutoWeightCalAutomationForm : Form
    {
        private const string Facility = "WeightCalibrationAutomation";

        /// <summary>
        /// Index i holds fixture i + 1; the constructor fills both arrays together.
        /// </summary>
        private readonly NumericUpDown[] _panNumbers = new NumericUpDown[3];
        private readonly NumericUpDown[] _weights = new NumericUpDown[3];

        public TGAAutoWeightCalAutomationForm()
        {
            Text = "Automatic Weight Calibration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Three columns: a header row first, then one row per fixture with its number, pan
            // number and weight.
            var table = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            table.Controls.Add(new Label { Text = "Fixture", AutoSize = true });
            table.Controls.Add(new Label { Text = "Pan number", AutoSize = true });
            table.Controls.Add(new Label { Text = "Weight (mg)", AutoSize = true });
            for (int i = 0; i < 3; i++)
            {
                // Pan numbers are whole numbers from 1 to 25 and start at 1, 2 and 3. Weights run
                // from 0 to 1500 mg with three decimals.
                _panNumbers[i] = new NumericUpDown { Minimum = 1, Maximum = 25, DecimalPlaces = 0, Value = i + 1 };
                _weights[i] = new NumericUpDown { Minimum = 0, Maximum = 1500, DecimalPlaces = 3 };
                table.Controls.Add(new Label { Text = (i + 1).ToString(CultureInfo.CurrentCulture), AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(_panNumbers[i]);
                table.Controls.Add(_weights[i]);
            }

            var start = new Button { Text = "Start" };
            start.Click += (s, e) => OnStart();
            var stop = new Button { Text = "Stop" };
            stop.Click += (s, e) => Send("OnStop", null);
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true, Padding = new Padding(8) };
            buttons.Controls.Add(close);
            buttons.Controls.Add(stop);
            buttons.Controls.Add(start);

            Controls.Add(table);
            Controls.Add(buttons);
            CancelButton = close;
        }

        private void OnStart()
        {
            var info = new Dictionary<string, string>();
            for (int i = 0; i < 3; i++)
            {
                // Keys use the one-based fixture number. For example, fixture 2 with pan 5 and
                // 100.250 mg gives FIXTURE_2_PAN_NUMBER = "5" and FIXTURE_2_WEIGHT = "100.25".
                // Numbers are formatted in the current culture, so a comma culture gives "100,25".
                info["FIXTURE_" + (i + 1) + "_PAN_NUMBER"] = ((uint)_panNumbers[i].Value).ToString(CultureInfo.CurrentCulture);
                info["FIXTURE_" + (i + 1) + "_WEIGHT"] = ((double)_weights[i].Value).ToString(CultureInfo.CurrentCulture);
            }
            // The properties go first so they are set before the start request. OnStart is sent
            // whatever SetProperties returns.
            Send("SetProperties", info);
            Send("OnStart", new Dictionary<string, string> { { "which", "Auto" } });
        }

        /// <summary>
        /// A null info becomes an empty dictionary, so every request carries a non-null Info. The
        /// button handlers do not use the bool result.
        /// </summary>
        private static bool Send(string command, Dictionary<string, string> info)
        {
            var request = new RequestCenter.Request
            {
                Facility = Facility,
                Command = command,
                Info = info ?? new Dictionary<string, string>()
            };
            return RequestCenter.RequestCenter.Manager.HandleRequest(request);
        }
    }
}
