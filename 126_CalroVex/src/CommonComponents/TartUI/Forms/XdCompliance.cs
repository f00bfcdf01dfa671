using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.TartUI.G3.Forms
{
    /// <summary>
    /// Transducer compliance form of the ARES and RSA calibration menus: runs the rsaCompCal script,
    /// averages the motor and transducer displacement magnitudes it posts and scales the stored
    /// compliance factor by their ratio; Apply writes the new factor and its calibration date.
    /// </summary>
    public class XdCompliance : Form
    {
        private readonly AresG3Instrument ares;
        private readonly ITartDictionary tartDic;
        private readonly List<double> tqMag = new List<double>();
        private readonly List<double> mMag = new List<double>();
        private AresG3CodeWrapper codeWrapper;
        private double currFac;
        private double currFacNew;

        /// <summary>
        /// Number of transducer samples that end a measurement; it also sets the progress bar
        /// maximum.
        /// </summary>
        private const int maxPts = 15;
        /// <summary>
        /// Number of leading samples left out of the averages.
        /// </summary>
        private const int minPts = 5;
        private int lastCnt;
        private const string fmtStr = "G5";

        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label5;
        private Label label7;
        private TextBox textBox1;
        private TextBox textBox2;
        private TextBox textBox3;
        private TextBox textBox4;
        private TextBox textBox5;
        private ProgressBar progressBar1;
        private Button startBtn;
        private Button applyBtn;
        private Button exitBtn;
        private Timer timer1;
        private IContainer components = null;

        public XdCompliance(AresG3Instrument ares)
        {
            this.ares = ares;
            this.tartDic = ares.SuperTart.TartDic;
            this.InitializeComponent();

            // Get existing calibration factor and add to window
            this.ares.SuperTart.PullObjectFromServer(TocDef.XDCOMP_SCALE_FACTOR);
            this.ares.SuperTart.WaitTx(TocDef.XDCOMP_SCALE_FACTOR);
            this.currFac = Convert.ToSingle(this.ares.SuperTart.GetObject(TocDef.XDCOMP_SCALE_FACTOR));
            this.textBox4.Text = this.currFac.ToString(fmtStr);

            // The magnitudes are watched only while this dialog is open; OnClosing removes them.
            this.tartDic.Add(TocDef.XDCOMP_MOTOR_MAG, false);
            this.tartDic.Add(TocDef.XDCOMP_XDUCER_MAG, false);
            this.tartDic[TocDef.XDCOMP_MOTOR_MAG].OnValueChanged += this.onTocDefChng;
            this.tartDic[TocDef.XDCOMP_XDUCER_MAG].OnValueChanged += this.onTocDefChng;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            this.tartDic[TocDef.XDCOMP_MOTOR_MAG].OnValueChanged -= this.onTocDefChng;
            this.tartDic[TocDef.XDCOMP_XDUCER_MAG].OnValueChanged -= this.onTocDefChng;
            this.tartDic.Remove(TocDef.XDCOMP_XDUCER_MAG);
            this.tartDic.Remove(TocDef.XDCOMP_MOTOR_MAG);
            base.OnClosing(e);
        }

        private void onTocDefChng(ITartWrap tw, TocDef tdChng)
        {
            // Readings that arrive while no measurement runs are dropped.
            if (!this.timer1.Enabled)
                return;

            ITartValue tv = this.tartDic[tdChng];
            switch (tdChng)
            {
                case TocDef.XDCOMP_XDUCER_MAG:
                    this.tqMag.Add(tv.GetDouble());
                    break;
                case TocDef.XDCOMP_MOTOR_MAG:
                    this.mMag.Add(tv.GetDouble());
                    break;
            }
        }

        private void calcFactor()
        {
            // Pulls the factor again so the ratio scales the current instrument value.
            this.ares.SuperTart.PullObjectFromServer(TocDef.XDCOMP_SCALE_FACTOR);
            this.ares.SuperTart.WaitTx(TocDef.XDCOMP_SCALE_FACTOR);
            this.currFac = Convert.ToSingle(this.ares.SuperTart.GetObject(TocDef.XDCOMP_SCALE_FACTOR));

            // Averages skip the first minPts samples; magnitudes are shown in mrad.
            double avgT = 1000 * this.tqMag.Skip(minPts).Average();
            double avgM = 1000 * this.mMag.Skip(minPts).Average();
            double diff = avgM - avgT;
            this.currFacNew = this.currFac * (avgM / avgT);

            Trace.WriteLine("TqAvg: " + avgT + " MotAvg: " + avgM + " old: " + this.currFac + " new: " + this.currFacNew);

            this.textBox5.Text = this.currFacNew.ToString(fmtStr);
            this.textBox1.Text = avgM.ToString(fmtStr);
            this.textBox2.Text = avgT.ToString(fmtStr);
            this.textBox3.Text = diff.ToString(fmtStr);
            this.progressBar1.Visible = false;
            this.applyBtn.Enabled = true;
            this.startBtn.Text = Resources.RsaCompliance_calcFactor__Start;
        }

        private void onTimerTick(object sender, EventArgs e)
        {
            if (this.tqMag.Count != this.lastCnt && this.tqMag.Count > 0 && this.mMag.Count > 0)
            {
                this.lastCnt = Math.Min(this.tqMag.Count, maxPts);

                // Shows the newest sample pair in the units of the averages.
                double avgT = 1000 * this.tqMag.Last();
                double avgM = 1000 * this.mMag.Last();
                this.textBox1.Text = avgM.ToString(fmtStr);
                this.textBox2.Text = avgT.ToString(fmtStr);
                this.textBox3.Text = (avgM - avgT).ToString(fmtStr);
                this.progressBar1.Value = this.lastCnt;
            }

            if (this.lastCnt == maxPts && this.mMag.Count > minPts)
            {
                this.timer1.Stop();
                this.calcFactor();
            }
        }

        private void startBtn_Click(object sender, EventArgs e)
        {
            if (!this.timer1.Enabled)
                this.startMeas();
            else
                this.stopMeas();
        }

        private void startMeas()
        {
            this.tqMag.Clear();
            this.mMag.Clear();
            this.lastCnt = 0;
            // Clearing the pending factor makes Apply do nothing until a new calculation ends.
            this.currFacNew = 0;
            this.applyBtn.Enabled = false;
            this.textBox2.Text = this.textBox1.Text = this.textBox3.Text = this.textBox5.Text = "";
            this.progressBar1.Value = 0;
            this.progressBar1.Visible = true;

            this.codeWrapper = new AresG3CodeWrapper(this.ares);
            this.codeWrapper.DoScript("rsaCompCal");
            this.timer1.Start();
            this.startBtn.Text = Resources.RsaCompliance_startMeas__Stop;
        }

        private void stopMeas()
        {
            this.startBtn.Text = Resources.RsaCompliance_calcFactor__Start;
            this.timer1.Stop();
            // Ends the running script on the instrument.
            if (this.codeWrapper != null)
                this.codeWrapper.CmdStopRemote();
        }

        private void onApplyCal(object sender, EventArgs e)
        {
            // Applies only a nonzero result, so a measurement that never finished cannot overwrite
            // the calibration.
            if (this.currFacNew.NotZeroish())
            {
                this.ares.SuperTart.SetObject(TocDef.XDCOMP_SCALE_FACTOR, (float)this.currFacNew);
                this.ares.SuperTart.PushObjectToServer(TocDef.XDCOMP_SCALE_FACTOR);
                this.ares.SuperTart.WaitTx(TocDef.XDCOMP_SCALE_FACTOR);

                this.currFac = this.currFacNew;
                this.textBox4.Text = this.currFac.ToString(fmtStr);
                this.applyBtn.Enabled = false;

                // Save the calibration to the instrument and stamp its date.
                this.ares.SuperTart.SetCmdOpRemote(OpId.eOpWriteCalibrations, new UVar(0));
                this.ares.SuperTart.SetObject(TocDef.XDCOMP_CAL_DATE, (ulong)DateTime.Now.ToFileTime());
                this.ares.SuperTart.PushObjectToServer(TocDef.XDCOMP_CAL_DATE);
                this.ares.SuperTart.WaitTx(TocDef.XDCOMP_CAL_DATE);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label5 = new Label();
            this.label7 = new Label();
            this.textBox1 = new TextBox();
            this.textBox2 = new TextBox();
            this.textBox3 = new TextBox();
            this.textBox4 = new TextBox();
            this.textBox5 = new TextBox();
            this.progressBar1 = new ProgressBar();
            this.startBtn = new Button();
            this.applyBtn = new Button();
            this.exitBtn = new Button();
            this.timer1 = new Timer(this.components);
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 69F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 31F));
            this.tableLayoutPanel1.RowCount = 5;
            for (int i = 0; i < 5; i++)
                this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBox3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBox4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBox5, 1, 4);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.label1.Text = "Motor Displacement [mrad]";
            this.label3.Text = "Transducer Displacement [mrad]";
            this.label5.Text = "Displacement Difference [mrad]";
            this.label7.Text = "Compliance Scaling Factor";
            this.label2.Text = "New Compliance Scaling Factor";
            foreach (Label l in new[] { this.label1, this.label2, this.label3, this.label5, this.label7 })
            {
                l.Dock = DockStyle.Fill;
                l.TextAlign = ContentAlignment.MiddleLeft;
            }
            foreach (TextBox t in new[] { this.textBox1, this.textBox2, this.textBox3, this.textBox4, this.textBox5 })
            {
                t.Dock = DockStyle.Fill;
                t.ReadOnly = true;
            }
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Location = new Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(328, 169);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(12, 192);
            this.progressBar1.Maximum = maxPts;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(328, 16);
            this.progressBar1.Step = 1;
            this.progressBar1.Visible = false;
            // 
            // startBtn
            // 
            this.startBtn.Location = new Point(12, 220);
            this.startBtn.Name = "startBtn";
            this.startBtn.Size = new Size(75, 23);
            this.startBtn.TabIndex = 1;
            this.startBtn.Text = "&Start";
            this.startBtn.Click += this.startBtn_Click;
            // 
            // applyBtn
            // 
            this.applyBtn.Enabled = false;
            this.applyBtn.Location = new Point(93, 220);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new Size(75, 23);
            this.applyBtn.TabIndex = 2;
            this.applyBtn.Text = "&Apply";
            this.applyBtn.Click += this.onApplyCal;
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = DialogResult.Cancel;
            this.exitBtn.Location = new Point(265, 220);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new Size(75, 23);
            this.exitBtn.TabIndex = 3;
            this.exitBtn.Text = "Close";
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += this.onTimerTick;
            // 
            // XdCompliance
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.exitBtn;
            this.ClientSize = new Size(352, 255);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.startBtn);
            this.Controls.Add(this.applyBtn);
            this.Controls.Add(this.exitBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "XdCompliance";
            this.ShowIcon = false;
            this.Text = Resources.AresCalXdCompTitle;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
