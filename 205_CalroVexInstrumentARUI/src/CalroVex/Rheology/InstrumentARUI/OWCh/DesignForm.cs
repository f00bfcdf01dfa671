/*
 * Shows a modal dialog of labelled boxes, one row per design value, filled from the static fields,
 * and writes the parsed values back to those fields only when OK succeeds. The read-only
 * properties return the static fields, so a caller reads them after ShowDialog returns OK, or from
 * any later instance. Each row is placed by hand at 28 pixels per row, and the dialog height
 * follows from the row count. Zero values show as empty boxes, so a first design starts blank and
 * every box must be filled before OK is accepted.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentAR.OWCh;

namespace CalroVex.Rheology.InstrumentARUI.OWCh
{
    /// <summary>
    /// Collects the chirp design (wave algorithm, angular frequency range, duration, tapering,
    /// phase, point count) and the address the waveform is loaded to. As in PlayForm, the values
    /// are kept in static fields, so a DesignForm built later (for example for playback) reads the
    /// last design entered. OK closes the dialog only when every box holds a number.
    /// </summary>
    public class DesignForm : Form
    {
        static string _ip;
        static int _port;
        static OWChWaveAlgorithm _algorithm;
        static float _w1;
        static float _w2;
        static float _t;
        static float _r;
        static float _phase;
        static int _maxPts;
        static double _maxFrequencyTime;

        private readonly TextBox _ipTextBox;
        private readonly TextBox _portTextBox;
        private readonly ComboBox _algorithmComboBox;
        private readonly TextBox _w1TextBox;
        private readonly TextBox _w2TextBox;
        private readonly TextBox _tTextBox;
        private readonly TextBox _rTextBox;
        private readonly TextBox _phaseTextBox;
        private readonly TextBox _maxPtsTextBox;
        private readonly TextBox _maxFrequencyTimeTextBox;

        /// <summary>
        /// Index of the next row to lay out; AddTextRow and the hand-placed algorithm row advance
        /// it, and the buttons and client size are placed after the last row.
        /// </summary>
        private int _nextRow;

        /// <summary>
        /// The address passed in replaces any stored address.
        /// </summary>
        public DesignForm(string ip)
        {
            // Because the address is written to the static field here, the new address is kept
            // even if the dialog is then cancelled.
            _ip = ip;

            SuspendLayout();
            _ipTextBox = AddTextRow("Instrument address:", _ip);
            _portTextBox = AddTextRow("Port:", _port == 0 ? string.Empty : _port.ToString(CultureInfo.CurrentCulture));
            // The algorithm row is built inline because AddTextRow only makes text boxes; it uses
            // the same row geometry and advances _nextRow itself at the end.
            _algorithmComboBox = new ComboBox
            {
                Location = new Point(200, 12 + _nextRow * 28),
                Size = new Size(150, 21),
                DropDownStyle = ComboBoxStyle.DropDownList
            };
            Controls.Add(new Label { Location = new Point(12, 15 + _nextRow * 28), Size = new Size(180, 20), Text = "Wave algorithm:" });
            foreach (OWChWaveAlgorithm algorithm in Enum.GetValues(typeof(OWChWaveAlgorithm)))
            {
                _algorithmComboBox.Items.Add(algorithm);
            }
            // Every enum value is listed and the stored algorithm is reselected; the list is
            // drop-down only, so no typed text can reach OkButtonClick.
            _algorithmComboBox.SelectedItem = _algorithm;
            Controls.Add(_algorithmComboBox);
            _nextRow++;
            _w1TextBox = AddTextRow("Start angular frequency (rad/s):", Format(_w1));
            _w2TextBox = AddTextRow("End angular frequency (rad/s):", Format(_w2));
            _tTextBox = AddTextRow("Duration (s):", Format(_t));
            _rTextBox = AddTextRow("Tapering parameter:", Format(_r));
            _phaseTextBox = AddTextRow("Phase (degrees):", Format(_phase));
            _maxPtsTextBox = AddTextRow("Maximum points:", _maxPts == 0 ? string.Empty : _maxPts.ToString(CultureInfo.CurrentCulture));
            _maxFrequencyTimeTextBox = AddTextRow("Time to end frequency (s):", _maxFrequencyTime == 0 ? string.Empty : _maxFrequencyTime.ToString(CultureInfo.CurrentCulture));

            // With ten rows laid out, _nextRow is 10, so the buttons sit at y = 20 + 280 = 300 and
            // the client height set below is 55 + 280 = 335.
            var okButton = new Button { Location = new Point(194, 20 + _nextRow * 28), Size = new Size(75, 23), Text = "OK" };
            okButton.Click += OkButtonClick;
            var cancelButton = new Button { Location = new Point(275, 20 + _nextRow * 28), Size = new Size(75, 23), Text = "Cancel", DialogResult = DialogResult.Cancel };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Enter runs the same check as clicking OK; Escape and Cancel close with Cancel and
            // leave the stored values as they were.
            AcceptButton = okButton;
            CancelButton = cancelButton;

            ClientSize = new Size(362, 55 + _nextRow * 28);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "DesignForm";
            Text = "Design Chirp";
            ResumeLayout(false);
        }

        public string Ip
        {
            get { return _ip; }
        }

        public int Port
        {
            get { return _port; }
        }

        public OWChWaveAlgorithm Algorithm
        {
            get { return _algorithm; }
        }

        /// <summary>Start angular frequency in rad/s.</summary>
        public float W1
        {
            get { return _w1; }
        }

        /// <summary>End angular frequency in rad/s.</summary>
        public float W2
        {
            get { return _w2; }
        }

        /// <summary>Start frequency in Hz, from W1.</summary>
        public float F1
        {
            // Converts rad/s to Hz by dividing by 2π; for example W1 = 6.2832 gives about 1 Hz.
            get { return (float)(_w1 / (2 * Math.PI)); }
        }

        /// <summary>End frequency in Hz, from W2.</summary>
        public float f2
        {
            get { return (float)(_w2 / (2 * Math.PI)); }
        }

        /// <summary>Chirp duration in seconds.</summary>
        public float T
        {
            get { return _t; }
        }

        /// <summary>Tapering parameter.</summary>
        public float R
        {
            get { return _r; }
        }

        /// <summary>Phase in degrees.</summary>
        public float Phase
        {
            get { return _phase; }
        }

        public int MaxPts
        {
            get { return _maxPts; }
        }

        /// <summary>Time in seconds at which the sweep reaches the end frequency.</summary>
        public double MaxFrequencyTime
        {
            get { return _maxFrequencyTime; }
        }

        /// <summary>
        /// Puts a label at x = 12 and a text box at x = 200 on the current row (row n at y = 15 +
        /// 28n and 12 + 28n), adds both to the form and moves to the next row.
        /// </summary>
        private TextBox AddTextRow(string labelText, string value)
        {
            var label = new Label { Location = new Point(12, 15 + _nextRow * 28), Size = new Size(180, 20), Text = labelText };
            var textBox = new TextBox { Location = new Point(200, 12 + _nextRow * 28), Size = new Size(150, 20), Text = value };
            Controls.Add(label);
            Controls.Add(textBox);
            _nextRow++;
            return textBox;
        }

        private static string Format(float value)
        {
            // Writes with the current culture, the same culture the TryParse calls in
            // OkButtonClick read with, so a stored value round-trips through its box.
            return value == 0 ? string.Empty : value.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Stores the values and closes with OK; a box that is not a number is reported and the
        /// dialog stays open with the stored values unchanged.
        /// </summary>
        private void OkButtonClick(object sender, EventArgs e)
        {
            int port, maxPts;
            float w1, w2, t, r, phase;
            double maxFrequencyTime;
            // The checks run in order and stop at the first box that does not parse, so an empty
            // box, which is how a stored zero is shown, also fails; nothing is stored until all
            // eight values parse.
            if (!int.TryParse(_portTextBox.Text, out port)
                || !float.TryParse(_w1TextBox.Text, out w1)
                || !float.TryParse(_w2TextBox.Text, out w2)
                || !float.TryParse(_tTextBox.Text, out t)
                || !float.TryParse(_rTextBox.Text, out r)
                || !float.TryParse(_phaseTextBox.Text, out phase)
                || !int.TryParse(_maxPtsTextBox.Text, out maxPts)
                || !double.TryParse(_maxFrequencyTimeTextBox.Text, out maxFrequencyTime))
            {
                MessageBox.Show(this, "Please enter a number in every box.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The address is not parsed: any text, after trimming, is accepted.
            _ip = _ipTextBox.Text.Trim();
            _port = port;
            _algorithm = (OWChWaveAlgorithm)_algorithmComboBox.SelectedItem;
            _w1 = w1;
            _w2 = w2;
            _t = t;
            _r = r;
            _phase = phase;
            _maxPts = maxPts;
            _maxFrequencyTime = maxFrequencyTime;
            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }
    }
}
