/*
 * Shows a timed progress bar while a CalFileWorker, initialised with the instrument's database and
 * a calibration mode, runs in the background. The worker starts when the form loads. A 125 ms
 * timer advances the bar and closes the form once CalState becomes Done or Error, or sets Timeout
 * when the bar nears its end.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    /// <summary>
    /// Progress dialog that runs a CalFileWorker and closes with OK on completion, error or timeout.
    /// Callers tell them apart by CalState, and something outside this form must set it to Done.
    /// </summary>
    public sealed class PutAresCalBox : Form
    {
        private ProgressBar progressBar1;
        /// <summary>
        /// The public setter lets other code report Done or Error; onTick itself only ever sets
        /// Timeout.
        /// </summary>
        public PutCalState CalState { get; set; }

        private Timer timer1;
        private CalFileWorker calFileWorker1;
        private IContainer components = null;

        /// <summary>
        /// Skips the worker's Init call, which only the other constructor makes.
        /// </summary>
        public PutAresCalBox()
        {
            this.CalState = PutCalState.Init;
            this.InitializeComponent();
        }
        /// <summary>
        /// PutAresCalBox constructor
        /// </summary>
        /// <remarks>
        /// Constructor expects an IAresG3Instrument to be passed in.
        /// </remarks>
        /// <param name="ares"></param>
        public PutAresCalBox(IAresG3Instrument ares, CalModeTypes calMode)
        {
            this.CalState = PutCalState.Init;
            this.InitializeComponent();
            // Modes not listed keep the default title set in InitializeComponent.
            switch (calMode)
            {
                case CalModeTypes.InstrCalFile:
                    this.Text = Resources.PutAresCalBox_PutAresCalBox_Saving_Instrument_Calibration_File;
                    break;
                case CalModeTypes.TrioCalFile:
                    this.Text = Resources.PutAresCalBox_PutAresCalBox_Saving_Trios_Calibration_File;
                    break;
                case CalModeTypes.ConfigDownload:
                    this.Text = Resources.PutAresCalBox_PutAresCalBox_Downloading_Instrument_Configuration;
                    break;
                case CalModeTypes.ConfigUpload:
                    this.Text = Resources.PutAresCalBox_PutAresCalBox_Uploading_Instrument_Configuration;
                    break;
                default:
                    break;
            }
            // Must come after InitializeComponent, which creates the worker.
            this.calFileWorker1.Init(ares.SuperTart, calMode);
        }

        /// <summary>
        /// Done and Error are checked before the timeout test. With the default Step of 10 and
        /// Maximum 400, the timeout fires when Value reaches exactly 380, on the 38th tick, about
        /// 4.75 seconds at 125 ms.
        /// </summary>
        private void onTick(object sender, EventArgs e)
        {
            bool shouldQuit = false;
            this.progressBar1.Value += this.progressBar1.Step;
            if (this.CalState == PutCalState.Done || this.CalState == PutCalState.Error)
            {
                shouldQuit = true;
            }
            else if (this.progressBar1.Value == this.progressBar1.Maximum - (this.progressBar1.Step * 2))
            {
                this.CalState = PutCalState.Timeout;
                shouldQuit = true;
            }
            if (shouldQuit)
            {
                this.timer1.Enabled = false;
                // Setting DialogResult closes a modally shown form, so all three outcomes return
                // OK.
                this.DialogResult = DialogResult.OK;
            }
        }
        private void onLoad(object sender, EventArgs e)
        {
            this.calFileWorker1.RunWorkerAsync();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.progressBar1 = new ProgressBar();
            this.timer1 = new Timer(this.components);
            this.calFileWorker1 = new CalFileWorker();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.Location = new Point(21, 12);
            this.progressBar1.Maximum = 400;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(260, 23);
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 125;
            this.timer1.Tick += new EventHandler(this.onTick);
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = default(CalStateTypes);
            // 
            // PutAresCalBox
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(302, 49);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "PutAresCalBox";
            this.ShowIcon = false;
            this.Text = "Updating Ares Calibration...";
            this.Load += new EventHandler(this.onLoad);
            this.ResumeLayout(false);
        }
    }
}
