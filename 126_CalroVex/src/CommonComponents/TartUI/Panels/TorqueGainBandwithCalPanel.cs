/*
 * Drives one gain-and-bandwidth calibration session per panel. The constructor lays out the
 * controls with every step disabled. Start builds a GainBandwidthCalDaemon for the transducer
 * chosen by the radio buttons and unlocks the 4 Hz, 400 Hz and Stop steps, and each step checks
 * the typed number through the daemon before sending it. The daemon is the only shared state: it
 * stays null until Start, and the enable logic keeps every step that dereferences it out of reach
 * until then. Commit follows daemon.CanCommit, and Cancel closes the daemon, if any, and then the
 * enclosing calibration document tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.DocTabs;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration panel of the torque transducer gain and bandwidth: the operator picks the
    /// transducer (FRT or spring), runs the 4 Hz amplitude step, then tries gain factors at 400 Hz
    /// while watching the measured amplitude, and commits the gain factor that suits.
    /// </summary>
    public class TorqueGainBandwithCalPanel : TartPanel
    {
        public const string KeyStr = "TorqueGainBandwithCalPanel";

        private readonly ITartInstrument tartInstr;
        /// <summary>
        /// Modes picked by the two radio buttons: the public constructor passes the torque modes,
        /// and NormalGainBandwidthCalPanel passes the normal ones.
        /// </summary>
        private readonly CalMode frtMode;
        private readonly CalMode springMode;
        /// <summary>
        /// Null until Start is clicked. Stop and Cancel use null checks, while the step handlers
        /// rely on their buttons staying disabled before then.
        /// </summary>
        private GainBandwidthCalDaemon daemon;

        private RadioButton rbFrt;
        private RadioButton rbSpring;
        private Button btnStart;
        private TextBox txtAmplitude;
        private Button btn4Hz;
        private Label lbl4HzResult;
        private TextBox txtGainFactor;
        private Button btn400Hz;
        private Label lbl400HzResult;
        private Button btnStop;
        private Button btnCommit;
        private Button btnCancel;

        public TorqueGainBandwithCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : this(KeyStr, instr, doc, CalMode.TORQUE_FRT, CalMode.TORQUE_SPRING)
        {
        }

        /// <summary>
        /// For panels that run the same steps on another transducer axis.
        /// </summary>
        protected TorqueGainBandwithCalPanel(string key, ITartInstrument instr, TartCalBaseDoc doc, CalMode frtMode, CalMode springMode)
            : base(key, instr.SuperTart, instr.TartUI, doc)
        {
            tartInstr = instr;
            this.frtMode = frtMode;
            this.springMode = springMode;
            // Name is also the caption of the Out of range message boxes, so a derived panel shows
            // its own key there.
            Name = key;
            buildControls();
            // Only the transducer choice and Start are usable at first. The daemon is still null
            // here, which enableSteps tolerates only because started is false.
            enableSteps(false);
        }

        private void buildControls()
        {
            SuspendLayout();
            BackColor = SystemColors.Window;
            rbFrt = new RadioButton { Text = "FRT transducer", Location = new Point(12, 12), AutoSize = true, Checked = true };
            rbSpring = new RadioButton { Text = "Spring transducer", Location = new Point(140, 12), AutoSize = true };
            btnStart = new Button { Text = "&Start", Location = new Point(290, 9), Size = new Size(75, 23) };
            btnStart.Click += btnStart_Click;

            Label lblAmp = new Label { Text = "4 Hz amplitude:", Location = new Point(12, 50), AutoSize = true };
            txtAmplitude = new TextBox { Location = new Point(140, 47), Size = new Size(100, 20) };
            btn4Hz = new Button { Text = "Run 4 Hz", Location = new Point(250, 45), Size = new Size(75, 23) };
            btn4Hz.Click += btn4Hz_Click;
            lbl4HzResult = new Label { Location = new Point(340, 50), AutoSize = true };

            Label lblGain = new Label { Text = "400 Hz gain factor:", Location = new Point(12, 85), AutoSize = true };
            txtGainFactor = new TextBox { Location = new Point(140, 82), Size = new Size(100, 20) };
            btn400Hz = new Button { Text = "Run 400 Hz", Location = new Point(250, 80), Size = new Size(75, 23) };
            btn400Hz.Click += btn400Hz_Click;
            lbl400HzResult = new Label { Location = new Point(340, 85), AutoSize = true };

            btnStop = new Button { Text = "S&top", Location = new Point(12, 120), Size = new Size(75, 23) };
            // Null-conditional because this handler is wired before any daemon exists, though the
            // button itself stays disabled until Start.
            btnStop.Click += (s, e) => daemon?.StopGainBandWidth();
            btnCommit = new Button { Text = "&Commit", Location = new Point(12, 160), Size = new Size(75, 23) };
            btnCommit.Click += btnCommit_Click;
            btnCancel = new Button { Text = "C&ancel", Location = new Point(95, 160), Size = new Size(75, 23) };
            btnCancel.Click += btnCancel_Click;

            Controls.AddRange(new Control[] { rbFrt, rbSpring, btnStart, lblAmp, txtAmplitude, btn4Hz, lbl4HzResult,
                lblGain, txtGainFactor, btn400Hz, lbl400HzResult, btnStop, btnCommit, btnCancel });
            Size = new Size(600, 200);
            ResumeLayout(false);
            PerformLayout();
        }

        private void enableSteps(bool started)
        {
            rbFrt.Enabled = rbSpring.Enabled = btnStart.Enabled = !started;
            txtAmplitude.Enabled = btn4Hz.Enabled = txtGainFactor.Enabled = btn400Hz.Enabled = btnStop.Enabled = started;
            // The && order matters: with started false, daemon.CanCommit is never read, so this
            // line does not throw when called from the constructor while daemon is null.
            btnCommit.Enabled = started && daemon.CanCommit;
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            // The transducer is fixed for the session once the daemon has started.
            daemon = new GainBandwidthCalDaemon(rbFrt.Checked ? frtMode : springMode, tartInstr.SuperTart);
            // Handlers are attached before Start, so an amplitude reported during Start already
            // reaches the result labels.
            daemon.On4HzAmplitudeChng += d => invokeTextUpdate(lbl4HzResult, "Measured: " + formatDbl(d));
            daemon.On400HzAmplitudeChng += d => invokeTextUpdate(lbl400HzResult, "Measured: " + formatDbl(d));
            daemon.Start();
            // The text boxes are seeded with the daemon's current amplitude and gain factor, so
            // the operator edits from the present values.
            txtAmplitude.Text = formatDbl(daemon.CurrentAmplitude);
            txtGainFactor.Text = formatDbl(daemon.CurrentGainFactor);
            enableSteps(true);
        }

        private void btn4Hz_Click(object sender, EventArgs e)
        {
            double amplitude;
            // Text that TryParse rejects, such as "abc" or an empty box, gets the same Out of
            // range message as a number the daemon refuses. Parsing follows the current culture.
            if (Double.TryParse(txtAmplitude.Text, out amplitude) && daemon.IsValidAmplitude(amplitude))
                daemon.UpdateAmplitude4Hz(amplitude);
            else
                MessageBox.Show(this, "Out of range", Name);
        }

        private void btn400Hz_Click(object sender, EventArgs e)
        {
            double gainFactor;
            if (Double.TryParse(txtGainFactor.Text, out gainFactor) && daemon.IsValidGainFactor(gainFactor))
            {
                daemon.UpdateGainBandwidth400Hz(gainFactor);
                // Commit availability is refreshed after each gain factor that is tried, because
                // only the daemon reports when a result can be committed.
                btnCommit.Enabled = daemon.CanCommit;
            }
            else
                MessageBox.Show(this, "Out of range", Name);
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            daemon.Commit();
            // CanCommit is read again after committing, so the button reflects whatever state
            // Commit leaves.
            btnCommit.Enabled = daemon.CanCommit;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close stops the DSP and puts back a gain that was tried but not committed.
            daemon?.Close();
            // Shown inside a CalDocTab, the panel sits two levels below it. Elsewhere only the
            // daemon is closed.
            if (this.Parent?.Parent is CalDocTab calDocTab)
            {
                calDocTab.Close();
            }
        }
    }
}
