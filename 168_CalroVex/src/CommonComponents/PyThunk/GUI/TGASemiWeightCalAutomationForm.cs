/*
 * Holds a low and a high weight and sends weight calibration requests for a semi-automatic run.
 * Start sends each weight in its own request, carried as a number in InfoEx, and then sends
 * OnStart. The two loaded buttons tell the facility that the low or the high weight is in place,
 * and Stop sends OnStop.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.PyThunk.GUI
{
    /// <summary>
    /// Drives the TGA semi-automatic weight calibration through the "WeightCalibrationAutomation"
    /// requests: the low and high weights are sent, the calibration is started, and the user
    /// confirms each weight once it is loaded; Stop ends a running calibration.
    /// </summary>
    public class TGASemiWeightCalAutomationForm : Form
    {
        private const string Facility = "WeightCalibrationAutomation";

        /// <summary>
        /// Both weights take 0 to 1500 mg with three decimals.
        /// </summary>
        private readonly NumericUpDown _lowWeight = new NumericUpDown { Minimum = 0, Maximum = 1500, DecimalPlaces = 3 };
        private readonly NumericUpDown _highWeight = new NumericUpDown { Minimum = 0, Maximum = 1500, DecimalPlaces = 3 };

        public TGASemiWeightCalAutomationForm()
        {
            Text = "Semi-Automatic Weight Calibration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Three columns per row: a label, the weight input and the button that confirms that
            // weight is loaded.
            var table = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            var calLow = new Button { Text = "Low weight loaded", AutoSize = true };
            // Sends no values, since the weight itself went out with Start.
            calLow.Click += (s, e) => Send("OnCalibrateLow", null);
            var calHigh = new Button { Text = "High weight loaded", AutoSize = true };
            calHigh.Click += (s, e) => Send("OnCalibrateHigh", null);
            table.Controls.Add(new Label { Text = "Low weight (mg):", AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(_lowWeight);
            table.Controls.Add(calLow);
            table.Controls.Add(new Label { Text = "High weight (mg):", AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(_highWeight);
            table.Controls.Add(calHigh);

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
            // Weights are sent as doubles rather than text; for example, 10.500 mg becomes InfoEx
            // {"value": 10.5}. Both weights go out before OnStart.
            Send("OnSetSemiLowWeight", null, (double)_lowWeight.Value);
            Send("OnSetSemiHighWeight", null, (double)_highWeight.Value);
            Send("OnStart", new Dictionary<string, string> { { "which", "Semi-Auto" } });
        }

        /// <summary>
        /// The value defaults to null, so commands without a weight leave InfoEx unset while Info
        /// is still an empty dictionary.
        /// </summary>
        private static bool Send(string command, Dictionary<string, string> info, double? value = null)
        {
            var request = new RequestCenter.Request
            {
                Facility = Facility,
                Command = command,
                Info = info ?? new Dictionary<string, string>()
            };
            if (value.HasValue)
                request.InfoEx = new Dictionary<string, object> { { "value", value.Value } };
            return RequestCenter.RequestCenter.Manager.HandleRequest(request);
        }
    }
}
