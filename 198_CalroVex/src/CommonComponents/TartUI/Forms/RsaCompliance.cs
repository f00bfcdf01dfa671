/*
 * Runs a compliance calibration for an AresG2 instrument from a dialog. The constructor reads the
 * current calibration value from the server, adds two magnitude entries to the shared tart
 * dictionary and subscribes to their changes. Start launches the "rsaCompCal" script and a 500 ms
 * timer. While the timer runs, change events append transducer and motor samples to two lists, and
 * each tick shows the latest pair until maxPts samples exist. calcFactor then averages each list
 * without its first minPts samples and scales the old factor by their ratio. Apply pushes the new
 * factor, requests a flash write and stores the time, and closing undoes the dictionary additions
 * and subscriptions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Properties;
    
namespace CalroVex.CommonComponents.TartUI.Forms
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using ISLCode;
    using BaseOp = CalroVex.ISLCode.BaseOp;
   
    public class RsaCompliance : Form
    {
        private readonly AresG2Instrument ares;
        private readonly ITartDictionary tartDic;
        /// <summary>
        /// Transducer magnitudes appended by onTocDefChng only while the timer runs; cleared on
        /// each start.
        /// </summary>
        readonly List<double> tqMag;
        /// <summary>
        /// Motor sensor magnitudes, collected the same way as tqMag.
        /// </summary>
        readonly List<double> mMag;
        /// <summary>
        /// Factor last read from or written to eToc09CalValue89.
        /// </summary>
        private double currFac;
        /// <summary>
        /// Computed factor; zero means none is pending, which makes Apply do nothing.
        /// </summary>
        private double currFacNew = 0;

        /// <summary>
        /// Sample count at which the tick computes the factor; also the progress bar maximum.
        /// </summary>
        private const int maxPts = 15;
        /// <summary>
        /// Leading samples of each list left out of the averages.
        /// </summary>
        private const int minPts = 5;
        /// <summary>
        /// tqMag count at the last display update, compared on each tick to detect new samples.
        /// </summary>
        private int lastCnt;
        private const string fmtStr = "G5";

        private GroupBox groupBox1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label7;
        private Label label5;
        private Label label3;
        private Label label1;
        private Panel panel1;
        private Button exitBtn;
        private Button applyBtn;
        private Button startBtn;
        private TextBox textBox1;
        private TextBox textBox4;
        private TextBox textBox3;
        private TextBox textBox2;
        private Timer timer1;
        private TextBox textBox5;
        private Label label2;
        private ProgressBar progressBar1;
        private Label statusLbl;
        private Panel panelContent;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private IContainer components = null;
        
        /// <summary>
        /// Builds the controls only; ares, tartDic and the sample lists stay unset.
        /// </summary>
        public RsaCompliance()
        {
            this.InitializeComponent();
        }
        
        public RsaCompliance(AresG2Instrument ares)
        {
            this.ares = ares;
            this.tartDic = ares.SuperTart.TartDic;
            this.tqMag = new List<double>();
            this.mMag = new List<double>();
            this.InitializeComponent();

            //Get existing calibration factor and add to window
            this.ares.SuperTart.PullObjectFromServer(TocDef.eToc09CalValue89);
            // The pull is awaited before GetObject so the value read is the one fetched.
            this.ares.SuperTart.WaitTx(TocDef.eToc09CalValue89);    
            // The stored object is unboxed as a float and then widened to double.
            this.currFac = (float)this.ares.SuperTart.GetObject(TocDef.eToc09CalValue89);
            this.textBox4.Text = currFac.ToString(fmtStr);
            
            // These two entries are removed again in OnClosing; the status entry is subscribed but
            // not added here.
            this.tartDic.Add(TocDef.eToc09MotSensorMag87, false);
            this.tartDic.Add(TocDef.eToc09TransMag88, false);
            this.tartDic[TocDef.eToc09LoResMagStatus82].OnValueChanged += this.onTocDefChng;   
            this.tartDic[TocDef.eToc09MotSensorMag87].OnValueChanged += this.onTocDefChng;  
            this.tartDic[TocDef.eToc09TransMag88].OnValueChanged += this.onTocDefChng;          
        }
        
        protected override void OnClosing(CancelEventArgs e)
        {
            Trace.WriteLine("OnClosing");
            this.tartDic[TocDef.eToc09LoResMagStatus82].OnValueChanged -= this.onTocDefChng;    
            this.tartDic[TocDef.eToc09MotSensorMag87].OnValueChanged -= this.onTocDefChng;
            this.tartDic[TocDef.eToc09TransMag88].OnValueChanged -= this.onTocDefChng;   
            // Removal mirrors the two Adds in the constructor; the status entry keeps its place in
            // the dictionary.
            this.tartDic.Remove(TocDef.eToc09TransMag88);
            this.tartDic.Remove(TocDef.eToc09MotSensorMag87);            
            base.OnClosing(e);
        }

        private void onTocDefChng(ITartWrap tw,TocDef tdChng)
        {
            // Changes are ignored outside a measurement, so the lists hold only samples from the
            // current run.
            if (!this.timer1.Enabled)
                return;
            
            Trace.WriteLine("onTocDefChng: " + tdChng);

            var tv = this.tartDic[tdChng] as TartValue;
            
            switch (tdChng)
            {                
                // The status value is only logged, never stored.
                case TocDef.eToc09LoResMagStatus82:    
                    int stat1 = tv.GetInt();                                
                    Trace.WriteLine("stat1: " + stat1);                                   
                    break;
                    
                case TocDef.eToc09TransMag88:                      
                    this.tqMag.Add(tv.GetDouble());
                    break;
                    
                case TocDef.eToc09MotSensorMag87:                   
                    this.mMag.Add(tv.GetDouble());
                    break;                                
            }
        }
        
        private void calcFactor() 
        {            
            // The factor is re-read so the ratio scales the value the instrument holds now, not
            // the one shown at open.
            this.ares.SuperTart.PullObjectFromServer(TocDef.eToc09CalValue89);
            this.ares.SuperTart.WaitTx(TocDef.eToc09CalValue89);
            this.currFac = (float)this.ares.SuperTart.GetObject(TocDef.eToc09CalValue89);
                        
            // remove first minPts then calculate avg
            double sum = 0;
            // Each list is averaged over its own count, so unequal lengths are allowed. With 15
            // samples, indices 5 to 14 give 10 values, and the sum times 1000 over 10 gives mrad.
            for(int i = minPts; i < this.tqMag.Count; i++) 
                sum += this.tqMag[i];
            double avgT = (1000*sum / (this.tqMag.Count-minPts));            
                        
            double sum2 = 0;
            for(int i = minPts; i < this.mMag.Count; i++) 
                sum2 += this.mMag[i];
            double avgM = (1000*sum2 / (this.mMag.Count-minPts));
                        
            // Example: avgM 2.2 and avgT 2.0 give ratio 1.1, so an old factor of 0.5 becomes 0.55.
            double ratio = avgM / avgT;
            double diff = avgM - avgT;
            this.currFacNew  = this.currFac * ratio;
            
            Trace.WriteLine("TqAvg: " + avgT + " MotAvg: " + avgM + " old: " + this.currFac + " new: " + this.currFacNew);
            
            this.textBox5.Text = this.currFacNew.ToString(fmtStr);
            this.textBox1.Text = avgM.ToString(fmtStr);
            this.textBox2.Text = avgT.ToString(fmtStr);
            this.textBox3.Text = diff.ToString(fmtStr);
            this.progressBar1.Visible = false;
            this.applyBtn.Enabled = true;
            this.startBtn.Text = Resources.RsaCompliance_calcFactor__Start;
        }

        
        /// <summary>
        /// Closing comes from exitBtn's DialogResult.Cancel and its role as CancelButton, not from
        /// this handler.
        /// </summary>
        private void exitBtn_Click(object sender, EventArgs e)
        {           
        }
        
        private void onTimerTick(object sender, EventArgs e)
        {
            // lastCnt reaches maxPts on one tick and the next tick stops and computes. After the
            // stop, the display block below still runs for that tick.
            if (this.lastCnt >= maxPts) 
            {
                this.timer1.Stop();
                this.calcFactor();
            }
            
            // Updates only when tqMag has grown since the last tick and both lists hold a sample;
            // lastCnt follows tqMag alone and may jump by more than one.
            if (this.tqMag.Count != this.lastCnt  && this.tqMag.Count > 0 && this.mMag.Count > 0) 
            {
                this.lastCnt = this.tqMag.Count;
                Trace.WriteLine(" @@@@@@ lastCnt: " + this.lastCnt);
                
                // Shows the newest single samples, scaled to mrad, not averages.
                double avgT = 1000*this.tqMag.Last();
                double avgM = 1000*this.mMag.Last();                
                double diff = avgM - avgT;

                this.textBox1.Text = avgM.ToString(fmtStr);
                this.textBox2.Text = avgT.ToString(fmtStr);
                this.textBox3.Text = diff.ToString(fmtStr);
                                    
                this.progressBar1.Value = Math.Min(this.lastCnt, maxPts);
            }
        }

        private void startBtn_Click(object sender, EventArgs e)
        {
            // The timer's state stands for whether a measurement is running, so the same button
            // starts and stops it.
            if (!this.timer1.Enabled) 
                this.startMeas();
            else
                this.stopMeas();
        }
        
        private void startMeas()
        {
            // The lists are cleared before the script starts, so earlier samples cannot enter the
            // new averages.
            this.tqMag.Clear();
            this.mMag.Clear();
            this.applyBtn.Enabled = false;
            this.textBox2.Text = this.textBox1.Text = this.textBox3.Text = this.textBox5.Text = "";
            this.progressBar1.Visible = true;
            this.progressBar1.Value = 0;
            
            var cw = new AresG2CodeWrapper(this.ares);
            cw.DoScript("rsaCompCal");
            // Tick runs on the UI thread, so resetting lastCnt after Start still comes before the
            // first tick.
            this.timer1.Start();
            this.lastCnt = 0;
            this.startBtn.Text = Resources.RsaCompliance_startMeas__Stop;
            this.currFacNew = 0;           
        }
        
        /// <summary>
        /// Stops sample collection and sends a NOP op to the instrument; collected samples are kept
        /// but no factor is computed.
        /// </summary>
        private void stopMeas()
        {
            this.startBtn.Text = Resources.RsaCompliance_calcFactor__Start;
            this.timer1.Stop();
            ares.SuperTart.SetCmdOpRemote(BaseOp.OpId.eOpIdNOP);                      
        }

        private void onApplyCal(object sender, EventArgs e)
        {            
            // currFacNew is zeroed by startMeas, so Apply acts only after a completed calcFactor.
            if (this.currFacNew.NotZeroish()) 
            {              
				this.ares.SuperTart.SetObject(TocDef.eToc09CalValue89, (float) this.currFacNew);
                this.ares.SuperTart.PushObjectToServer(TocDef.eToc09CalValue89);
                this.ares.SuperTart.WaitTx(TocDef.eToc09CalValue89);
                
                // Local state changes only after the push has been awaited.
                this.currFac = this.currFacNew;
                this.textBox4.Text = this.currFac.ToString(fmtStr);
                this.applyBtn.Enabled = false;
                                
                //save the cal to processor flash
              	ares.SuperTart.SetCmdOpRemote(BaseOp.OpId.eOpWriteCalibrations, new UVar(0));
                // save current time to Toc09 first before send to Server
                ares.SuperTart.SetObject(TocDef.eToc09CalLastDate98, (ulong)DateTime.Now.ToFileTime());
                this.ares.SuperTart.PushObjectToServer(TocDef.eToc09CalLastDate98);
                this.ares.SuperTart.WaitTx(TocDef.eToc09CalLastDate98);                
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns timer1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog. textBox1 to textBox5 show motor, transducer, difference, current
        /// and new factor. The progress bar maximum is tied to maxPts, and the timer ticks every
        /// 500 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(RsaCompliance));
            this.groupBox1 = new GroupBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.textBox5 = new TextBox();
            this.label2 = new Label();
            this.textBox4 = new TextBox();
            this.textBox3 = new TextBox();
            this.textBox2 = new TextBox();
            this.label7 = new Label();
            this.label5 = new Label();
            this.label3 = new Label();
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.panel1 = new Panel();
            this.statusLbl = new Label();
            this.progressBar1 = new ProgressBar();
            this.applyBtn = new Button();
            this.startBtn = new Button();
            this.exitBtn = new Button();
            this.timer1 = new Timer(this.components);
            this.panelContent = new Panel();
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.panelHeader.SuspendLayout();
            ((ISupportInitialize)this.pictureHeader).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Location = new Point(32, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(271, 169);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 69.0566F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30.9434F));
            this.tableLayoutPanel1.Controls.Add(this.textBox5, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBox4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBox3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBox2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new Size(265, 150);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // textBox5
            // 
            this.textBox5.BackColor = SystemColors.Window;
            this.textBox5.Dock = DockStyle.Fill;
            this.textBox5.Location = new Point(185, 123);
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            this.textBox5.Size = new Size(77, 20);
            this.textBox5.TabIndex = 9;
            this.textBox5.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = DockStyle.Fill;
            this.label2.Location = new Point(3, 120);
            this.label2.Name = "label2";
            this.label2.Size = new Size(176, 30);
            this.label2.TabIndex = 8;
            this.label2.Text = "New Compliance Scaling Factor";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBox4
            // 
            this.textBox4.BackColor = SystemColors.Window;
            this.textBox4.Dock = DockStyle.Fill;
            this.textBox4.Location = new Point(185, 93);
            this.textBox4.Name = "textBox4";
            this.textBox4.ReadOnly = true;
            this.textBox4.Size = new Size(77, 20);
            this.textBox4.TabIndex = 7;
            this.textBox4.TabStop = false;
            // 
            // textBox3
            // 
            this.textBox3.BackColor = SystemColors.Window;
            this.textBox3.Dock = DockStyle.Fill;
            this.textBox3.Location = new Point(185, 63);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new Size(77, 20);
            this.textBox3.TabIndex = 5;
            this.textBox3.TabStop = false;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = SystemColors.Window;
            this.textBox2.Dock = DockStyle.Fill;
            this.textBox2.Location = new Point(185, 33);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(77, 20);
            this.textBox2.TabIndex = 3;
            this.textBox2.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = DockStyle.Fill;
            this.label7.Location = new Point(3, 90);
            this.label7.Name = "label7";
            this.label7.Size = new Size(176, 30);
            this.label7.TabIndex = 6;
            this.label7.Text = "Compliance Scaling Factor";
            this.label7.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = DockStyle.Fill;
            this.label5.Location = new Point(3, 60);
            this.label5.Name = "label5";
            this.label5.Size = new Size(176, 30);
            this.label5.TabIndex = 4;
            this.label5.Text = "Displacement Difference [mrad]";
            this.label5.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = DockStyle.Fill;
            this.label3.Location = new Point(3, 30);
            this.label3.Name = "label3";
            this.label3.Size = new Size(176, 30);
            this.label3.TabIndex = 2;
            this.label3.Text = "Transducer Displacement [mrad]";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(176, 30);
            this.label1.TabIndex = 0;
            this.label1.Text = "Motor Displacement [mrad]";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBox1
            // 
            this.textBox1.BackColor = SystemColors.Window;
            this.textBox1.Dock = DockStyle.Fill;
            this.textBox1.Location = new Point(185, 3);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new Size(77, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.statusLbl);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Controls.Add(this.applyBtn);
            this.panel1.Controls.Add(this.startBtn);
            this.panel1.Location = new Point(32, 195);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(271, 85);
            this.panel1.TabIndex = 1;
            // 
            // statusLbl
            // 
            this.statusLbl.AutoSize = true;
            this.statusLbl.Location = new Point(7, 8);
            this.statusLbl.Name = "statusLbl";
            this.statusLbl.Size = new Size(35, 13);
            this.statusLbl.TabIndex = 0;
            this.statusLbl.Text = "label4";
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new Point(6, 28);
            this.progressBar1.Maximum = maxPts;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(252, 23);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Visible = false;
            // 
            // applyBtn
            // 
            this.applyBtn.BackColor = SystemColors.Control;
            this.applyBtn.Enabled = false;
            this.applyBtn.Location = new Point(145, 57);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new Size(75, 23);
            this.applyBtn.TabIndex = 3;
            this.applyBtn.Text = "&Apply";
            this.applyBtn.UseVisualStyleBackColor = true;
            this.applyBtn.Click += this.onApplyCal;
            // 
            // startBtn
            // 
            this.startBtn.BackColor = SystemColors.Control;
            this.startBtn.Location = new Point(51, 57);
            this.startBtn.Name = "startBtn";
            this.startBtn.Size = new Size(75, 23);
            this.startBtn.TabIndex = 2;
            this.startBtn.Text = "&Start";
            this.startBtn.UseVisualStyleBackColor = true;
            this.startBtn.Click += this.startBtn_Click;
            // 
            // exitBtn
            // 
            this.exitBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.exitBtn.DialogResult = DialogResult.Cancel;
            this.exitBtn.Location = new Point(268, 385);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new Size(75, 24);
            this.exitBtn.TabIndex = 2;
            this.exitBtn.Text = "Close";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += this.exitBtn_Click;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += this.onTimerTick;
            // 
            // panelContent
            // 
            this.panelContent.BackColor = SystemColors.Window;
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Controls.Add(this.panel1);
            this.panelContent.Location = new Point(9, 58);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new Size(334, 320);
            this.panelContent.TabIndex = 1;
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelHeader.BackgroundImage = (Image)resources.GetObject("panelHeader.BackgroundImage");
            this.panelHeader.BackgroundImageLayout = ImageLayout.None;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Location = new Point(9, 8);
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new Size(334, 50);
            this.panelHeader.TabIndex = 0;
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = Color.Transparent;
            this.pictureHeader.BackgroundImage = (Image)resources.GetObject("pictureHeader.BackgroundImage");
            this.pictureHeader.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureHeader.ImeMode = ImeMode.NoControl;
            this.pictureHeader.Location = new Point(11, 10);
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.Size = new Size(34, 34);
            this.pictureHeader.TabIndex = 0;
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            this.labelHeader.AutoSize = true;
            this.labelHeader.BackColor = Color.Transparent;
            this.labelHeader.Font = new Font("Microsoft Sans Serif", 12F);
            this.labelHeader.ForeColor = SystemColors.HotTrack;
            this.labelHeader.ImeMode = ImeMode.NoControl;
            this.labelHeader.Location = new Point(70, 17);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Size = new Size(248, 20);
            this.labelHeader.TabIndex = 1;
            this.labelHeader.Text = "RSAG2 Acquator Compliance Cal";
            // 
            // RsaCompliance
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.exitBtn;
            this.ClientSize = new Size(352, 416);
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.exitBtn);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RsaCompliance";
            this.ShowIcon = false;
            this.Text = "CalroVex TRIOS";
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelContent.ResumeLayout(false);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((ISupportInitialize)this.pictureHeader).EndInit();
            this.ResumeLayout(false);
        }
    }
}
