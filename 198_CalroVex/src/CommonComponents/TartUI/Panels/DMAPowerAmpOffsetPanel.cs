/*
 * Runs a button-driven calibration of the DMA motor power offset as a state machine that advances
 * one step per force sample. The constructor subscribes onForceChng to force changes, and each
 * callback stores the force, skips samples while waitTicks counts down, and otherwise acts on
 * theState by sending motor commands, filling forceQueue and moving to the next state. Buttons
 * only set theState through pushState, so the work for that step runs on the next sample. A lock
 * shared by the callback, the buttons and UpdateUI guards the state, and tweakUI redraws the
 * controls whenever the state differs from the last one shown. Commit writes the computed offset
 * to the instrument and records the calibration result.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.AresLink.TartDBWrapper;
using DFE = CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2;
using Calibration = CalroVex.CommonComponents.TartUI.Calibration;
using Properties = CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    public class DMAPowerAmpOffsetPanel : TartPanel
    {
        /// <summary>
        /// Passed to the base panel as its key and also used as the control Name in
        /// InitializeComponent.
        /// </summary>
        public const string KeyStr = "DMAPowerAmpOffsetPanel";
        /// <summary>
        /// theState is what the sample callback acts on. uiState is the last state tweakUI drew, so
        /// UpdateUI redraws the controls only when the two differ.
        /// </summary>
        calState theState;
        calState uiState;

        /// <summary>
        /// The numeric order matters: tweakUI shows the check pictures with &gt;= comparisons, so
        /// moving a member past Tare or Commit changes which pictures appear. TareFail, Tare,
        /// Commit and Done have no work in the callback and stay put until a button pushes a new
        /// state.
        /// </summary>
        private enum calState
        {
            Reset = 0,
            TareFail = 1,
            Idle = 2,
            DoInit = 3,
            RunInit = 4,
            RunMidPoint = 5,
            MidPoint = 6,
            DoTare = 7,
            RunTare = 8,
            Tare = 9,
            DoMotorOff = 10,
            RunMeasure = 11,
            ResetMotor = 12,
            Commit = 13,
            DoCommit = 14,
            Done = 15
        }

        private ITartInstrument tartInstr;
        private readonly object lockObj = new object();
        private readonly int maxCount;
        private double lastForce;

        private double currOffset;
        private double calcOffset;
        private double prevOffset;

        /// <summary>
        /// Number of incoming force samples to ignore before the state machine acts again, giving
        /// the motor time to settle after a command. Ignored samples still update lastForce but
        /// return before the UI refresh.
        /// </summary>
        private int waitTicks = 0;

        /// <summary>
        /// Shared by the tare check (a sliding window) and the measurement (a filling buffer).
        /// ResetTare clears it before each phase.
        /// </summary>
        Queue<double> forceQueue = new Queue<double>();

        /// <summary>
        /// tareCount counts samples in the current phase and drives the progress bar value.
        /// tareWidth is the window and buffer size, and tareCountMax caps how many samples the tare
        /// may take.
        /// </summary>
        private int tareCount = 0;
        private int tareWidth = 10;
        private int tareCountMax = 40;
        /// <summary>
        /// Upper bound on the windowed average for a tare to count as good. The test uses the
        /// magnitude, so a large negative average fails too.
        /// </summary>
        private double maxTareValue = 0.200;

        /// <summary>
        /// Only builds the controls. It leaves the instrument unset and subscribes to no force
        /// updates.
        /// </summary>
        public DMAPowerAmpOffsetPanel()
        {
            InitializeComponent();
        }

        public DMAPowerAmpOffsetPanel(ITartInstrument instr, Calibration.TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            InitializeComponent();
            tartInstr = instr;
            // maxCount holds the designer maximum of 20. setProgressBar later replaces the bar's
            // maximum for each phase.
            maxCount = progressBar1.Maximum;
            toggleTocDef(true);
            theState = calState.Idle;
            uiState = calState.Idle;
            Doc.DocState = Calibration.CalDocRunState.Run;

            // The worker is set up here and started asynchronously by doCommit after the new
            // offset is written.
            calFileWorker1.Init(tart, CalModeTypes.Arg2Dma);

            tweakUI();
        }

        /// <summary>
        /// Passing true makes sure the three dictionary entries exist, subscribes onForceChng and
        /// loads the stored offset; false only unsubscribes. Each true call adds one more
        /// subscription, so calls must stay paired with false. Here only the constructor and
        /// disconnect call it.
        /// </summary>
        private void toggleTocDef(bool bAdd)
        {
            if (bAdd)
            {
                if (!tart.TartDic.HasKey(DFE.TocDef._3093_TopMotor_POffset_DSP))
                    tart.TartDic.Add(DFE.TocDef._3093_TopMotor_POffset_DSP, false);
                if (!tart.TartDic.HasKey(DFE.TocDef._120_DMA_Force_DSP))
                    tart.TartDic.Add(DFE.TocDef._120_DMA_Force_DSP);
                tart.TartDic[DFE.TocDef._120_DMA_Force_DSP].OnValueChanged += onForceChng;

                if (!tart.TartDic.HasKey(DFE.TocDef._3094_TopMotor_Poffset))
                    tart.TartDic.Add(DFE.TocDef._3094_TopMotor_Poffset);

                //update ui
                currOffset = GetTartDbl(DFE.TocDef._3094_TopMotor_Poffset);
                prevOffset = currOffset;
                // NaN marks "no offset computed yet". Reset sets it back to NaN as well.
                calcOffset = double.NaN;
            }
            else
            {
                tart.TartDic[DFE.TocDef._120_DMA_Force_DSP].OnValueChanged -= onForceChng;
            }
        }

        /// <summary>
        /// Turns the bypass off and sends a no-op control command before unsubscribing, so the
        /// instrument is not left in calibration mode when the panel leaves.
        /// </summary>
        protected override void disconnect()
        {
            DMACalHelper.ByPassMagTempForcePos(tartInstr, false);
            DMACalHelper.DMAControlCmd(tartInstr, DMAControlCmd.DMACTRLCMD_SET_NOP);
            toggleTocDef(false);
            base.disconnect();
        }

        //force change callback
        private void onForceChng(ITartWrap tw, DFE.TocDef tdChng)
        {
            // Serializes the state machine with pushState and UpdateUI, which read and write the
            // same fields.
            lock (lockObj)
            {
                lastForce = GetTartDbl(tdChng);

                //hold until motor is default position
                if (this.waitTicks > 0)
                {
                    this.waitTicks--;
                    return;
                }
                switch (theState)
                {
                    case calState.Idle:
                        {
                            break;
                        }
                    case calState.DoInit:
                        {
                            DMACalHelper.ByPassMagTempForcePos(tartInstr, true);
                            DMACalHelper.DMAControlCmd(tartInstr, DMAControlCmd.DMACTRLCMD_SET_INIT);
                            DMACalHelper.DoAcqZero(tartInstr, 8192u); //rezero

                            theState = calState.RunInit;
                            // The next three samples are skipped. The fourth reaches RunInit,
                            // which sends the midpoint command.
                            waitTicks = 3; //wait for INIT to return
                            break;
                        }
                    case calState.RunInit:
                        {
                            //move motor to mid point
                            DMACalHelper.DMAControlCmd(tartInstr, DMAControlCmd.DMACTRLCMD_SET_MIDPOINT);
                            theState = calState.RunMidPoint;
                            break;
                        }
                    // Polls on every sample with no time limit, so the flow stays here until the
                    // motor reports the midpoint or Reset is pressed.
                    case calState.RunMidPoint:
                        {
                            //go to Tare state only when motor is at mid point
                            if (DMACalHelper.IsMidPoint(tartInstr))
                                theState = calState.DoTare;
                            break;
                        }
                    case calState.DoTare:
                        {
                            // After three skipped samples, RunTare starts with an empty queue and
                            // a zero count.
                            waitTicks = 3;
                            ResetTare();
                            theState = calState.RunTare;
                            break;
                        }
                    // CheckTare sets TareFail itself when it runs out of samples and returns
                    // false, so this case only handles success.
                    case calState.RunTare:
                        {
                            if (CheckTare(lastForce))
                                theState = calState.Tare;
                            break;
                        }
                    case calState.Tare:
                        {
                            break;
                        }
                    case calState.DoMotorOff:
                        {
                            //apply the offset to the motor current
                            DMACalHelper.DMAControlCmd(tartInstr, DMAControlCmd.DMACTRLCMD_SET_MTROFFSET);
                            // Five samples are skipped so the force settles after the offset
                            // command. ResetTare then empties the queue for the measurement.
                            waitTicks = 5;

                            ResetTare();
                            theState = calState.RunMeasure;
                            break;
                        }
                    case calState.RunMeasure:
                        {
                            if (CheckForce(lastForce))
                            {
                                // CheckForce returns true once the queue holds tareWidth samples,
                                // so this is the plain mean of the first 10 samples after the
                                // wait.
                                double avgForce = forceQueue.Average();
                                //use the average force to compute the motor offset
                                this.calculateMotorOffset(-avgForce);

                                //reset normal motor operation
                                theState = calState.ResetMotor;
                            }
                            break;
                        }
                    case calState.ResetMotor:
                        {
                            DMACalHelper.DMAControlCmd(tartInstr, DMAControlCmd.DMACTRLCMD_SET_MIDPOINT);
                            waitTicks = 5;
                            // No case handles Commit, so the flow stops here until the Commit
                            // button is pressed.
                            theState = calState.Commit;
                            break;
                        }
                    case calState.DoCommit:
                        {
                            waitTicks = 5;
                            theState = calState.Done;
                            break;
                        }
                    // Pushed by the always-enabled Reset button from any state. It drops the
                    // computed offset and returns to Idle without sending a motor command.
                    case calState.Reset:
                        {
                            calcOffset = double.NaN;
                            theState = calState.Idle;
                            break;
                        }
                }
            }
            //update the current force and display the progress bar
            InvokeUpdateUI();
        }

        protected override void UpdateUI()
        {
            lock (lockObj)
            {
                forceBox.Text = formatDbl(lastForce);

                // The bar is visible only in RunTare and RunMeasure, so the count is shown only
                // while a phase is filling.
                if (progressBar1.Visible)
                    progressBar1.Value = tareCount;

                if (theState != uiState)
                {
                    uiState = theState;
                    tweakUI();
                }
            }
        }

        /// <summary>
        /// All status labels are placed at the same spot, and each state makes at most one of them
        /// visible. Tare is enabled only in Idle, Measure only in Tare and Commit only in Commit.
        /// Reset is never disabled.
        /// </summary>
        private void tweakUI()
        {
            currOffsetBox.Text = formatDbl(currOffset);
            calcOffsetBox.Text = formatDbl(calcOffset);

            tareBtn.Enabled = theState == calState.Idle;
            measBtn.Enabled = theState == calState.Tare;
            commitBtn.Enabled = (theState == calState.Commit);

            pictureBox1.Visible = (theState >= calState.Tare);
            pictureBox2.Visible = (theState >= calState.Commit);
            pictureBox3.Visible = (theState == calState.Done);

            labelRemoveClamp.Visible = theState == calState.Idle;
            labelMoveMidPoint.Visible = (theState == calState.RunMidPoint || theState == calState.ResetMotor);
            labelCheckZero.Visible = theState == calState.RunTare;
            labelMeasureOffset.Visible = theState == calState.Tare;
            labelAvgForce.Visible = theState == calState.RunMeasure;
            labelMeasureDone.Visible = theState == calState.Commit;
            labelCommit.Visible = theState == calState.Done;
            labelBadZero.Visible = theState == calState.TareFail;

            progressBar1.Visible = (theState == calState.RunTare || theState == calState.RunMeasure);
        }

        private string formatDblFixed(double d)
        {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.ffffff, 8, 3, false);
        }

        /// <summary>
        /// Sizes the bar one above the most samples a phase can count: 41 for the tare (tareCount
        /// can reach 41 on the failing call) and 11 for the measurement (it stops at 10). Other
        /// pushed states keep the last maximum and only reset the value.
        /// </summary>
        private void setProgressBar()
        {
            if (theState == calState.DoInit)
                progressBar1.Maximum = tareCountMax + 1;
            else if (theState == calState.DoMotorOff)
                progressBar1.Maximum = tareWidth + 1;

            progressBar1.Value = 0;
        }

        //Measure and calculate the new DSP offset
        private void calculateMotorOffset(double avgForce)
        {
            // The offset is the negated average force minus the drive offset, divided by the
            // multiplier. For example, an average force of 0.5 arrives as -0.5, and with a drive
            // offset of 0.1 and a multiplier of 2 the result is (-0.5 - 0.1) / 2 = -0.3. A
            // multiplier of zero gives an infinity or NaN under double division.
            double drvOffset = GetTartDbl(DFE.TocDef._5039_NorMotor_Drv_Offset);
            double currMulti = GetTartDbl(DFE.TocDef._3093_TopMotor_POffset_DSP);
            //compute offset
            calcOffset = (avgForce - drvOffset) / currMulti;
        }

        /// <summary>
        /// Runs on the UI thread outside the lock. It stores the offset as a float, pushes it to
        /// the server, marks the document done, logs the result with a formatted comment and starts
        /// the file worker. pushState(DoCommit) follows, and five samples later the state becomes
        /// Done.
        /// </summary>
        private void doCommit()
        {
            tart.SetObject(DFE.TocDef._3094_TopMotor_Poffset, (float)calcOffset);
            tart.PushObjectToServer(DFE.TocDef._3094_TopMotor_Poffset);
            currOffset = calcOffset;
            Doc.DocState = Calibration.CalDocRunState.Done;
            string stComment = string.Format(Properties.Resources.DMAPowerAmpOffset_onCommit, formatDblFixed(calcOffset));
            UpdateCal(DFE.TocDef._6585_Results_DMA_Powoff, TartInstrError.eTartCalSuccess, stComment);
            calFileWorker1.RunWorkerAsync();
        }

        private void ResetTare()
        {
            tareCount = 0;
            forceQueue.Clear();
        }

        /// <summary>
        /// Every call adds one sample and increments the count. A call that finds the count already
        /// at 40 (the 41st) fails the tare. Once the queue passes 10 entries, the oldest is dropped
        /// and the 10-sample mean is tested, so the first test happens on the 11th sample and
        /// averages samples 2 to 11.
        /// </summary>
        private bool CheckTare(double force)
        {
            this.forceQueue.Enqueue(force);

            if (tareCount++ >= tareCountMax)
            {
                theState = calState.TareFail;
                return false;
            }
            //tare for certain width
            if (this.forceQueue.Count > tareWidth)
            {
                this.forceQueue.Dequeue();

                double avg = forceQueue.Average();

                if (Math.Abs(avg) < maxTareValue)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike the tare, nothing is dropped and the values are not tested. The buffer simply
        /// fills to tareWidth, and the count only feeds the progress bar.
        /// </summary>
        private bool CheckForce(double force)
        {
            tareCount++;
            this.forceQueue.Enqueue(force);

            if (this.forceQueue.Count >= tareWidth)
                return true;

            return false;
        }

        private void onTareBtn(object sender, EventArgs e)
        {
            pushState(calState.DoInit);
        }

        private void onMeasureBtn(object sender, EventArgs e)
        {
            pushState(calState.DoMotorOff);
        }

        private void onResetBtn(object sender, EventArgs e)
        {
            pushState(calState.Reset);
        }

        private void onCommitBtn(object sender, EventArgs e)
        {
            doCommit();
            pushState(calState.DoCommit);
        }

        /// <summary>
        /// Sets the state, resets the bar and redraws at once under the lock. The matching hardware
        /// step runs on the next force sample.
        /// </summary>
        private void pushState(calState state)
        {
            lock (lockObj)
            {
                theState = state;
                setProgressBar();
                tweakUI();
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The progress bar maximum set here is overwritten by setProgressBar each time a phase
        /// starts. The check pictures mark the tare, measure and commit rows, and tweakUI toggles
        /// them.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelMoveMidPoint = new System.Windows.Forms.Label();
            this.labelCheckZero = new System.Windows.Forms.Label();
            this.labelCommit = new System.Windows.Forms.Label();
            this.labelMeasureDone = new System.Windows.Forms.Label();
            this.labelAvgForce = new System.Windows.Forms.Label();
            this.labelBadZero = new System.Windows.Forms.Label();
            this.labelRemoveClamp = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.currOffsetBox = new System.Windows.Forms.TextBox();
            this.resetBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.calcOffsetBox = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.forceBox = new System.Windows.Forms.TextBox();
            this.tareBtn = new System.Windows.Forms.Button();
            this.measBtn = new System.Windows.Forms.Button();
            this.commitBtn = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
            this.labelMeasureOffset = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelMeasureOffset);
            this.groupBox1.Controls.Add(this.labelMoveMidPoint);
            this.groupBox1.Controls.Add(this.labelCheckZero);
            this.groupBox1.Controls.Add(this.labelCommit);
            this.groupBox1.Controls.Add(this.labelMeasureDone);
            this.groupBox1.Controls.Add(this.labelAvgForce);
            this.groupBox1.Controls.Add(this.labelBadZero);
            this.groupBox1.Controls.Add(this.labelRemoveClamp);
            this.groupBox1.Controls.Add(this.pictureBox3);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.progressBar1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.currOffsetBox);
            this.groupBox1.Controls.Add(this.resetBtn);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.calcOffsetBox);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.forceBox);
            this.groupBox1.Controls.Add(this.tareBtn);
            this.groupBox1.Controls.Add(this.measBtn);
            this.groupBox1.Controls.Add(this.commitBtn);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(10, 10);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(426, 190);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DMA Power Amplifier Offset Calibration";
            // 
            // labelMoveMidPoint
            // 
            this.labelMoveMidPoint.AutoSize = true;
            this.labelMoveMidPoint.Location = new System.Drawing.Point(18, 32);
            this.labelMoveMidPoint.Name = "labelMoveMidPoint";
            this.labelMoveMidPoint.Size = new System.Drawing.Size(134, 13);
            this.labelMoveMidPoint.TabIndex = 72;
            this.labelMoveMidPoint.Text = "Moving motor to midpoint...";
            // 
            // labelCheckZero
            // 
            this.labelCheckZero.AutoSize = true;
            this.labelCheckZero.Location = new System.Drawing.Point(18, 32);
            this.labelCheckZero.Name = "labelCheckZero";
            this.labelCheckZero.Size = new System.Drawing.Size(167, 13);
            this.labelCheckZero.TabIndex = 71;
            this.labelCheckZero.Text = "Checking force zero, please wait..";
            // 
            // labelCommit
            // 
            this.labelCommit.AutoSize = true;
            this.labelCommit.Location = new System.Drawing.Point(18, 32);
            this.labelCommit.Name = "labelCommit";
            this.labelCommit.Size = new System.Drawing.Size(108, 13);
            this.labelCommit.TabIndex = 70;
            this.labelCommit.Text = "Calibration completed";
            // 
            // labelMeasureDone
            // 
            this.labelMeasureDone.AutoSize = true;
            this.labelMeasureDone.Location = new System.Drawing.Point(18, 32);
            this.labelMeasureDone.Name = "labelMeasureDone";
            this.labelMeasureDone.Size = new System.Drawing.Size(224, 13);
            this.labelMeasureDone.TabIndex = 69;
            this.labelMeasureDone.Text = "Calibration completed, press \"Commit\" to save";
            // 
            // labelAvgForce
            // 
            this.labelAvgForce.AutoSize = true;
            this.labelAvgForce.Location = new System.Drawing.Point(18, 32);
            this.labelAvgForce.Name = "labelAvgForce";
            this.labelAvgForce.Size = new System.Drawing.Size(175, 13);
            this.labelAvgForce.TabIndex = 68;
            this.labelAvgForce.Text = "Averaging DSP Force, please wait..";
            // 
            // labelBadZero
            // 
            this.labelBadZero.AutoSize = true;
            this.labelBadZero.Location = new System.Drawing.Point(18, 32);
            this.labelBadZero.Name = "labelBadZero";
            this.labelBadZero.Size = new System.Drawing.Size(322, 13);
            this.labelBadZero.TabIndex = 67;
            this.labelBadZero.Text = "Failed to optain a good force tare, please adjust analog force offset";
            // 
            // labelRemoveClamp
            // 
            this.labelRemoveClamp.AutoSize = true;
            this.labelRemoveClamp.Location = new System.Drawing.Point(18, 32);
            this.labelRemoveClamp.Name = "labelRemoveClamp";
            this.labelRemoveClamp.Size = new System.Drawing.Size(257, 13);
            this.labelRemoveClamp.TabIndex = 66;
            this.labelRemoveClamp.Text = "Remove clamp from motor shaft, press \"Tare\" to start";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Properties.Resources.smallcheck;
            this.pictureBox3.Location = new System.Drawing.Point(353, 125);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(16, 16);
            this.pictureBox3.TabIndex = 65;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Properties.Resources.smallcheck;
            this.pictureBox2.Location = new System.Drawing.Point(353, 96);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(16, 16);
            this.pictureBox2.TabIndex = 64;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Properties.Resources.smallcheck;
            this.pictureBox1.Location = new System.Drawing.Point(353, 67);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 63;
            this.pictureBox1.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(57, 155);
            this.progressBar1.Maximum = 20;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(178, 17);
            this.progressBar1.Step = 1;
            this.progressBar1.TabIndex = 62;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(238, 125);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(14, 13);
            this.label6.TabIndex = 61;
            this.label6.Text = "A";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(27, 125);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(126, 13);
            this.label7.TabIndex = 60;
            this.label7.Text = "Current motor force offset";
            // 
            // currOffsetBox
            // 
            this.currOffsetBox.BackColor = System.Drawing.SystemColors.Window;
            this.currOffsetBox.Location = new System.Drawing.Point(169, 122);
            this.currOffsetBox.Name = "currOffsetBox";
            this.currOffsetBox.ReadOnly = true;
            this.currOffsetBox.Size = new System.Drawing.Size(66, 20);
            this.currOffsetBox.TabIndex = 59;
            this.currOffsetBox.TabStop = false;
            // 
            // resetBtn
            // 
            this.resetBtn.Location = new System.Drawing.Point(281, 149);
            this.resetBtn.Name = "resetBtn";
            this.resetBtn.Size = new System.Drawing.Size(66, 23);
            this.resetBtn.TabIndex = 58;
            this.resetBtn.Tag = "Reset";
            this.resetBtn.Text = "&Reset";
            this.resetBtn.UseVisualStyleBackColor = true;
            this.resetBtn.Click += new System.EventHandler(this.onResetBtn);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(239, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(14, 13);
            this.label1.TabIndex = 57;
            this.label1.Text = "A";
            // 
            // calcOffsetBox
            // 
            this.calcOffsetBox.BackColor = System.Drawing.SystemColors.Window;
            this.calcOffsetBox.Location = new System.Drawing.Point(169, 93);
            this.calcOffsetBox.Name = "calcOffsetBox";
            this.calcOffsetBox.ReadOnly = true;
            this.calcOffsetBox.Size = new System.Drawing.Size(66, 20);
            this.calcOffsetBox.TabIndex = 56;
            this.calcOffsetBox.TabStop = false;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(238, 67);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(13, 13);
            this.label18.TabIndex = 54;
            this.label18.Text = "g";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(27, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(81, 13);
            this.label5.TabIndex = 53;
            this.label5.Text = "Measured force";
            // 
            // forceBox
            // 
            this.forceBox.BackColor = System.Drawing.SystemColors.Window;
            this.forceBox.Location = new System.Drawing.Point(169, 64);
            this.forceBox.Name = "forceBox";
            this.forceBox.ReadOnly = true;
            this.forceBox.Size = new System.Drawing.Size(66, 20);
            this.forceBox.TabIndex = 52;
            this.forceBox.TabStop = false;
            // 
            // tareBtn
            // 
            this.tareBtn.Location = new System.Drawing.Point(281, 62);
            this.tareBtn.Name = "tareBtn";
            this.tareBtn.Size = new System.Drawing.Size(66, 23);
            this.tareBtn.TabIndex = 49;
            this.tareBtn.Tag = "Tare";
            this.tareBtn.Text = "&Tare";
            this.tareBtn.UseVisualStyleBackColor = true;
            this.tareBtn.Click += new System.EventHandler(this.onTareBtn);
            // 
            // measBtn
            // 
            this.measBtn.Location = new System.Drawing.Point(281, 91);
            this.measBtn.Name = "measBtn";
            this.measBtn.Size = new System.Drawing.Size(66, 23);
            this.measBtn.TabIndex = 48;
            this.measBtn.Tag = "Measure";
            this.measBtn.Text = "&Measure";
            this.measBtn.UseVisualStyleBackColor = true;
            this.measBtn.Click += new System.EventHandler(this.onMeasureBtn);
            // 
            // commitBtn
            // 
            this.commitBtn.Location = new System.Drawing.Point(281, 120);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new System.Drawing.Size(66, 23);
            this.commitBtn.TabIndex = 47;
            this.commitBtn.Tag = "Commit";
            this.commitBtn.Text = "&Commit";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new System.EventHandler(this.onCommitBtn);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 96);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 13);
            this.label3.TabIndex = 46;
            this.label3.Text = "New Motor force offset";
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalStateTypes.None;
            // 
            // labelMeasureOffset
            // 
            this.labelMeasureOffset.AutoSize = true;
            this.labelMeasureOffset.Location = new System.Drawing.Point(18, 32);
            this.labelMeasureOffset.Name = "labelMeasureOffset";
            this.labelMeasureOffset.Size = new System.Drawing.Size(143, 13);
            this.labelMeasureOffset.TabIndex = 73;
            this.labelMeasureOffset.Text = "Press \"Measure\" to continue";
            // 
            // DMAPowerAmpOffsetPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Name = KeyStr;
            this.Size = new System.Drawing.Size(448, 215);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox currOffsetBox;
        private System.Windows.Forms.Button resetBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox calcOffsetBox;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox forceBox;
        private System.Windows.Forms.Button tareBtn;
        private System.Windows.Forms.Button measBtn;
        private System.Windows.Forms.Button commitBtn;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelCommit;
        private System.Windows.Forms.Label labelMeasureDone;
        private System.Windows.Forms.Label labelAvgForce;
        private System.Windows.Forms.Label labelBadZero;
        private System.Windows.Forms.Label labelRemoveClamp;
        /// <summary>
        /// Initialized in the constructor for the Arg2Dma mode and run asynchronously after a
        /// commit.
        /// </summary>
        private CalroVex.AresLink.TartDBWrapper.CalFileWorker calFileWorker1;
        private System.Windows.Forms.Label labelCheckZero;
        private System.Windows.Forms.Label labelMoveMidPoint;
        private System.Windows.Forms.Label labelMeasureOffset;
    }
}
