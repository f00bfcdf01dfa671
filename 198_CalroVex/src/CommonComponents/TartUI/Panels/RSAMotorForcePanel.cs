/*
 * Calibrates the motor force constant by averaging motor current twice, first with no added mass
 * (tare) and then with a known mass, and dividing the mass by the difference of the two averages.
 * Telemetry callbacks drive a state machine in onMotorCurrentChng, and button handlers move it
 * forward with pushState. A 200 ms timer (onTick) copies the state into the controls and computes
 * the new constant once both averages exist. The state, the sample buffer and the averages are
 * shared between these paths under lockObj. Commit sends the value to the server, records it
 * through UpdateCal and starts the cal-file worker; disconnect unsubscribes the handlers and puts
 * the telemetry rate back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;

namespace CalroVex.CommonComponents.TartUI.Panels {
    /// <summary>
    /// Panel to calibrate Motor force constant (Instrument)
    /// </summary>
    public class RSAMotorForcePanel : TartPanel {
        /// <summary>
        /// String tag for this panel.
        /// </summary>
        public const String KeyStr = @"RSAMotorForcePanel";

        #region STATE DEF

        /// <summary>
        /// The state of the clock calibration.
        /// </summary>
        private enum calState {
            /// <summary>
            /// The numeric order of these values matters: onTick and tweakUI compare (int)theState
            /// with 6, 7, 10 and 11 (RunTare=7, DoneTare=8, RunMeas=10, Commit=11, Done=12), so
            /// inserting or reordering values shifts what is shown.
            /// </summary>
            Idle,
            SetRange,
            DoMidPoint,
            RunMidPoint,
            Tare,
            RunAcqZero,
            WaitAcqZero,
            RunTare,
            DoneTare,
            Measure,
            RunMeas,
            Commit,
            Done,
            Reset
        };

        #endregion STATE DEF

        #region FIELDS

        #region PRIVATE DATA MEMBERS---------------------------------------           

        /// <summary>
        /// The buffer for current history.
        /// </summary>
        private readonly List<double> currList = new List<double>();

        /// <summary>
        /// For concurrency issues.
        /// </summary>
        private readonly object lockObj = new object();

        /// <summary>
        /// Initialized the DSP flag
        /// </summary>
        private Boolean initDspFlag = false;

        /// <summary>
        /// Current step of the calibration. The telemetry callback and the button handlers write it
        /// under lockObj, and onTick reads it.
        /// </summary>
        private calState theState;

        /// <summary>
        /// The UI state. If different than theState, perform state update 
        /// action (GUI, messaging) OnTick and push on tickState
        /// </summary>
        private calState uiState;

        /// <summary>
        /// The max count.
        /// </summary>
        private readonly int maxCount;

        /// <summary>
        /// The Instrument object.
        /// </summary>
        private readonly AresG2Instrument instr = null;

        /// <summary>
        /// id for motor current telemetry
        /// </summary>
        private readonly TocDef motFloatId;

        /// <summary>
        /// Telemetry value to enable 
        /// </summary>
        private readonly int motFloatValue;

        /// <summary>
        /// The motor current
        /// </summary>
        private double motorCurr;

        /// <summary>
        /// The motor constant.
        /// </summary>
        private double motorConst;

        /// <summary>
        /// The motor constant new.
        /// </summary>
        private double motorConstNew = double.NaN;

        /// <summary>
        /// The motor constant old.
        /// </summary>
        private double motorConstOld = double.NaN;

        /// <summary>
        /// The average accumulated tare current.
        /// </summary>
        private double tareForce;

        /// <summary>
        /// The average accumulated measurement current.
        /// </summary>
        private double measForce;

        /// <summary>
        /// Can commit
        /// </summary>
        private bool canCommit;

        #endregion PRIVATE DATA MEMBERS------------------------------------        

        #region PRIVATE FORM CONTROLS--------------------------------------

        private IContainer components = null;
        private Label label3;
        private GroupBox groupBox1;
        private Button tareBtn;
        private Button measBtn;
        private Button commitBtn;
        private Label label4;
        private Label label18;
        private Label label5;
        private TextBox currentBox;
        private Label label8;
        private TextBox massBox;
        private Button resetBtn;
        private Label label1;
        private TextBox forceConstNewBox;
        private Label label6;
        private Label label7;
        private TextBox forceConstOldBox;
        private Label tareRSALabel;
        private Label measureLbl;
        private Label commitLbl;
        private ProgressBar progressBar1;
        private Timer timer1;
        private Label measLbl;
        private Label doneLbl;
        private PictureBox pictureBox3;
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;
        private CalFileWorker calFileWorker1;
        private Label tareDMALabel;
        private Label dmaMoveLbl;
        #endregion PRIVATE FORM CONTROLS-----------------------------------            

        #endregion FIELDS

        #region CONSTRUCTION

        /// <summary>
        /// Constructor.
        /// </summary>
        public RSAMotorForcePanel() {
            // Builds only the controls. No instrument, subscriptions or state are set up, so
            // maxCount stays 0.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instrument">The instrument to control</param>
        /// <param name="doc">The docment</param>
        public RSAMotorForcePanel(ITartInstrument instrument, TartCalBaseDoc doc) :
            base(KeyStr, instrument.SuperTart, instrument.TartUI, doc) {
            instr = (AresG2Instrument)instrument;
            InitializeComponent();
            // Must follow InitializeComponent, which sets the bar's Maximum to 50, so each
            // averaging phase collects 50 samples and the bar fills exactly as they arrive.
            maxCount = progressBar1.Maximum;
            // Replaces the designer text with the current culture's format, for example "1000.00",
            // so the current-culture TryParse in calcMotorConst reads it back.
            massBox.Text = 1000.0.ToString("F2", CultureInfo.CurrentCulture);

            // telemetry values
            motFloatId = IsDMA ? TocDef.TOC_DATA_MOTOR_CURRENT : TocDef.TOC_DATA_FORCE_CURRENT;
            // Written to TOC_DSP_FORCE_FILTER_BYPASS by initDSP. DMA instruments also select the
            // motor-current entry, and the others select the force-current entry.
            motFloatValue = IsDMA ? 1 : 0; // bypass filter (wideband telemetry)

            // Each change of the selected current entry runs the state machine once.
            tart.TartDic.Add(motFloatId, false);
            tart.TartDic[motFloatId].OnValueChanged += onMotorCurrentChng;

            // static and once materials
            tart.TartDic.Add(TocDef.TOC_CMD_CAL_MOTOR_DATA, false);
            // Updates to the stored constant reach onMotorConstChng, both the initial pull below
            // and any later push.
            tart.TartDic[TocDef.TOC_CMD_CAL_MOTOR_DATA].OnValueChanged += onMotorConstChng;

            // Work around sleepy bunny
            tart.TartDic[TocDef.TOC_CMD_OP_ID].OnValueChanged += onMotorCurrentChng;

            // Starting in Idle leaves the callbacks inert until Tare is pressed. The op-id
            // subscription above also routes into onMotorCurrentChng, which is how the zeroing
            // states see the offset-reset command begin and end.
            pushState(calState.Idle);
            tart.PullObjectFromServer(TocDef.TOC_CMD_CAL_MOTOR_DATA);
            Doc.DocState = CalDocRunState.Run;
            // Initilize CalClockFileWorker
            calFileWorker1.Init(tart, CalModeTypes.Manual);

            // Has an effect only on DMA instruments, because SetLCDStatus ignores the others.
            SetLCDStatus(DMAStatus.DS_CAL);
        }

        /// <summary>
        /// motorConst follows every update. motorConstOld takes only the first value, because NaN
        /// marks it unset, so later updates, including this panel's own commit, never replace it.
        /// </summary>
        private void onMotorConstChng(ITartWrap tw, TocDef tdChng) {
            motorConst = GetTartDbl(tdChng);
            if (double.IsNaN(motorConstOld)) {
                motorConstOld = motorConst;
            }
        }

        /// <summary>
        /// Called when the high frequency motor current changes.
        /// </summary>
        /// <param name="tw">The DB handle.</param>
        /// <param name="tdChng">What changed.</param>
        private void onMotorCurrentChng(ITartWrap tw, TocDef tdChng) {
            // A single callback serves both the current telemetry and the op-id entry. Each call
            // advances the machine by at most one step, so transitional states such as SetRange or
            // Tare are acted on at the next event after a button sets them.
            lock (lockObj) {
                // Until initDSP has configured telemetry, every sample reads as 0.0. The value
                // comes from whichever entry triggered the call.
                motorCurr = initDspFlag ? GetTartDbl(tdChng) : 0.0;
                switch (theState) {
                    case calState.Idle:
                        // Wait
                        break;

                    // Reached from onTare. initDSP blocks on each transmission before the state
                    // moves on; non-DMA instruments skip the midpoint move and go straight to
                    // Tare.
                    case calState.SetRange:
                        initDSP();
                        SetLCDStatus(DMAStatus.DS_GAP_CHECKING);
                        theState = IsDMA ? calState.DoMidPoint : calState.Tare;
                        break;

                    case calState.DoMidPoint:
                        doMidPoint();
                        theState = calState.RunMidPoint;
                        break;

                    // The midpoint flag is polled on every event until the DMA reports the shaft
                    // in position.
                    case calState.RunMidPoint:
                        if (IsMidPoint) {
                            theState = calState.Tare;
                        }
                        break;

                    // Clears old samples and starts the force calibration command, then waits for
                    // the zeroing handshake that follows.
                    case calState.Tare:
                        currList.Clear();
                        // TAU reading the command initiation (as done in ARES 1.0)
                        instr.TransducerControl.DoCmd(XDucerCommand.CAL_FORCE);
                        theState = calState.RunAcqZero;
                        break;

                    // Current events are ignored here. The state moves on only when the op-id
                    // entry reports XDUCER_RESET_OFFSETS, meaning zeroing has started.
                    case calState.RunAcqZero:
                        if (tdChng == TocDef.TOC_CMD_OP_ID) {
                            var op = (OpId)(tart.TartDic.GetTV(TocDef.TOC_CMD_OP_ID)).GetInt();
                            if (op == OpId.XDUCER_RESET_OFFSETS) {
                                theState = calState.WaitAcqZero;
                            }
                        }
                        break;

                    // An op id of NOP after the reset means zeroing has finished, so sampling
                    // starts only on a zeroed transducer.
                    case calState.WaitAcqZero:
                        if (tdChng == TocDef.TOC_CMD_OP_ID) {
                            var op = (OpId)(tart.TartDic.GetTV(TocDef.TOC_CMD_OP_ID)).GetInt();
                            if (op == OpId.NOP) {
                                theState = calState.RunTare;
                            }
                        }
                        break;

                    // One sample per event. On the 50th, the average becomes tareForce and
                    // DoneTare enables Measure at the next tick. The equality check relies on the
                    // buffer having been cleared in Tare.
                    case calState.RunTare:
                        currList.Add(motorCurr);
                        if (currList.Count == maxCount) {
                            theState = calState.DoneTare;
                            tareForce = currList.Average();
                            SetLCDStatus(DMAStatus.DS_CAL_DONE);
                        }
                        break;

                    case calState.DoneTare:
                        break;

                    // Reached from onMeasure. It clears the tare samples so the measurement
                    // average is independent.
                    case calState.Measure:
                        currList.Clear();
                        SetLCDStatus(DMAStatus.DS_GAP_CHECKING);
                        theState = calState.RunMeas;
                        break;

                    // Same averaging as the tare. Reaching Commit hands the computation to onTick,
                    // which runs calcMotorConst there.
                    case calState.RunMeas:
                        currList.Add(motorCurr);
                        if (currList.Count == maxCount) {
                            theState = calState.Commit;
                            measForce = currList.Average();
                            SetLCDStatus(DMAStatus.DS_CAL_DONE);
                        }
                        break;

                    case calState.Commit:
                        break;

                    // After commit, each further event only re-sends the ready status;
                    // SetLCDStatus skips it when it is unchanged.
                    case calState.Done:
                        SetLCDStatus(DMAStatus.DS_READY);
                        break;
                }
            }
        }

        /// <summary>
        /// Initializes the DSP.
        /// </summary>
        private void initDSP() {
            // Send the in phase current to telemetry
            if (IsDMA) {
                // Wideband low-pass setup applies to DMA instruments only, and its result is not
                // checked.
                doMotorBandwidthHigh();
            }
            // Each setting is set locally, pushed and waited on before the next, so all reach the
            // server in order before the bind command.
            tart.SetObject(TocDef.TOC_DSP_FORCE_FILTER_BYPASS, motFloatValue);
            tart.PushObjectToServer(TocDef.TOC_DSP_FORCE_FILTER_BYPASS);
            tart.WaitTx(TocDef.TOC_DSP_FORCE_FILTER_BYPASS);

            // Send to max telemetry rate
            tart.SetObject(TocDef.TOC_DSP_TELEM_DIVIDER, 36);
            tart.PushObjectToServer(TocDef.TOC_DSP_TELEM_DIVIDER);
            tart.WaitTx(TocDef.TOC_DSP_TELEM_DIVIDER);

            //Set the telemetry channel number from SigLeft
            tart.SetObject(TocDef.TOC_DSP_TELEM_CHAN, 2);
            tart.PushObjectToServer(TocDef.TOC_DSP_TELEM_CHAN);
            tart.WaitTx(TocDef.TOC_DSP_TELEM_CHAN);

            // Bind to DSP
            tart.SetCmdOpRemote(OpId.XDUCER_FORCE_INIT_TELEM_DSP);
            // initDspFlag is raised only after the bind has been sent, so samples taken during
            // setup stay 0.0.
            tart.WaitTx(TocDef.TOC_CMD_ID1);
            initDspFlag = true;
        }

        /// <summary>
        /// Restores the DSP.
        /// </summary>
        private void restoreDSP() {
            // Send the normal telemetry rate
            tart.SetObject(TocDef.TOC_DSP_TELEM_DIVIDER, 0);
            // Sets the telemetry divider back to 0 and rebinds the DSP so the new rate takes
            // effect.
            tart.PushObjectToServer(TocDef.TOC_DSP_TELEM_DIVIDER);
            tart.WaitTx(TocDef.TOC_DSP_TELEM_DIVIDER);

            // Bind to DSP
            tart.SetCmdOpRemote(OpId.XDUCER_FORCE_INIT_TELEM_DSP);
            tart.WaitTx(TocDef.TOC_CMD_ID1);
        }

        /// <summary>
        /// Sends the filtering command with a filter address and a cutoff of 500, and returns
        /// whatever SetCmdOp reports.
        /// </summary>
        private bool doMotorBandwidthHigh() {
            // Send the low pass filter and cutoff frequency for wideband telemetry.
            uint lowPassAddress = 0x00040000;
            int cutOffFreq = 500;
            return tart.SetCmdOp(OpId.SET_DSP_FILTERING, new UVar(lowPassAddress), new UVar(cutOffFreq));
        }

        #endregion CONSTRUCTION

        #region METHODS

        #region CONTROL EVENTS---------------------------------------------            

        /// <summary>
        /// Called when a control receives a tick.
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void onTick(Object sender, EventArgs e) {
            // tweakUI runs only when the state has changed since the last tick, so control
            // visibility is not rewritten every 200 ms.
            if (theState != uiState) {
                uiState = theState;
                tweakUI();
            }
            // Shows the tare-subtracted current from RunTare onward and is blank before that.
            // tareForce is still 0 during the tare itself, so the raw value shows then. Example:
            // motorCurr 0.35 with tareForce 0.10 displays 0.25.
            double v = motorCurr - tareForce;
            String s = (int)theState > 6 ? formatDbl(v) : "";
            if (currentBox.Text != s) {
                currentBox.Text = s;
            }
            s = formatDblFixed(motorConst);
            if (forceConstOldBox.Text != s) {
                forceConstOldBox.Text = s;
            }
            s = formatDblFixed(motorConstNew);
            if (forceConstNewBox.Text != s) {
                forceConstNewBox.Text = s;
            }

            // The lock keeps the sample count and the state consistent with the telemetry
            // callback.
            lock (lockObj) {
                switch (theState) {
                    case calState.RunTare:
                    case calState.RunMeas:
                        progressBar1.Value = currList.Count;
                        break;

                    // Runs on every tick while in Commit, so editing the mass updates the new
                    // constant and the Commit button within 200 ms. Example: mass 1000, measForce
                    // 0.60, tareForce 0.10 gives 1000 / 0.50 = 2000 g/A.
                    case calState.Commit:
                        canCommit = calcMotorConst();
                        tweakUI();
                        break;
                }
            }
        }

        /// <summary>
        /// Push a new state to be performed OnTick.
        /// </summary>
        /// <param name="state">The state.</param>
        private void pushState(calState state) {
            // Sets the state and refreshes the controls at once. Any instrument work for the new
            // state happens at the next telemetry event.
            lock (lockObj) {
                theState = state;
                tweakUI();
            }
        }

        /// <summary>
        /// Used both for the two constant boxes and for the description that onCommit records.
        /// </summary>
        private String formatDblFixed(double d) {
            return DoubleFormatter.Format(d, DoubleFormatter.DoubleFormat.FIXED,
                8, 3, false);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Int32.Parse(System.String)"),
         SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "System.Int32.TryParse(System.String,System.Int32@)"),
         SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.DateTime.ToString(System.String)"),
         SuppressMessage("Microsoft.Globalization", "CA1304:SpecifyCultureInfo", MessageId = "System.Double.ToString(System.String)"),
         SuppressMessage("Microsoft.Globalization", "CA1306:SetLocaleForDataTypes", MessageId = "System.Double.TryParse(System.String,System.Double@)")]
        private bool calcMotorConst() {
            // Reset first, so an unparsable mass leaves NaN in the box and returns false, which
            // keeps Commit disabled.
            motorConstNew = double.NaN;
            if (theState == calState.Commit) {
                // Parses with the current culture, the same culture the constructor used to format
                // the default mass.
                if (double.TryParse(massBox.Text, out double mass)) {
                    motorConstNew = mass / (measForce - tareForce);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each prompt and button is tied to one state. The check marks use state order: the first
        /// shows from DoneTare, the second from Commit and the third from Done. The Commit button
        /// also needs canCommit, which only onTick sets while in Commit.
        /// </summary>
        private void tweakUI() {
            tareBtn.Enabled = (theState == calState.Idle);
            measBtn.Enabled = (theState == calState.DoneTare);
            commitBtn.Enabled = (theState == calState.Commit && canCommit);
            progressBar1.Visible = (theState == calState.RunTare || theState == calState.RunMeas);
            tareRSALabel.Visible = !IsDMA && (theState == calState.Idle);
            tareDMALabel.Visible = IsDMA && (theState == calState.Idle);
            dmaMoveLbl.Visible = IsDMA && (theState == calState.RunMidPoint);
            measureLbl.Visible = (theState == calState.DoneTare);
            commitLbl.Visible = (theState == calState.Commit && canCommit);
            measLbl.Visible = (theState == calState.RunMeas || theState == calState.RunTare);
            doneLbl.Visible = (theState == calState.Done);
            pictureBox1.Visible = ((int)theState > 7);
            pictureBox2.Visible = ((int)theState > 10);
            pictureBox3.Visible = ((int)theState > 11);
        }

        #endregion CONTROL EVENTS------------------------------------------            

        #region ITartPanel-------------------------------------------------         

        /// <summary>
        /// Disconnects the DB.
        /// </summary>
        protected override void disconnect() {
            // The handlers are removed before any instrument commands so the state machine stops
            // reacting to the traffic they cause.
            base.disconnect();
            tart.TartDic[motFloatId].OnValueChanged -= onMotorCurrentChng;
            tart.TartDic[TocDef.TOC_CMD_CAL_MOTOR_DATA].OnValueChanged -= onMotorConstChng;

            // Work around sleepy bunny
            tart.TartDic[TocDef.TOC_CMD_OP_ID].OnValueChanged -= onMotorCurrentChng;

            // Disable Transducer
            if (IsDMA) {
                // DMA instruments end the force calibration, put the controller back to idle and
                // show ready.
                instr.TransducerControl.DoCmd(XDucerCommand.CAL_FORCE_END);
                instr.DMAControl.DoCmd(DMAControlCmd.DCCmd_State_Idle);
                SetLCDStatus(DMAStatus.DS_READY);
            }

            // Runs for both instrument types, even when no tare has called initDSP.
            restoreDSP();
        }

        /// <summary>
        /// Evaluated on every use from the instrument type rather than cached.
        /// </summary>
        private Boolean IsDMA => ((TartInstrumentBase)instr).InstrumentType == InstrumentType.DMA;

        private void doMidPoint() {
            (instr as AresG2Instrument).DMAControl.DoCmd(DMAControlCmd.DCCmd_Motor_MidPoint);
        }

        /// <summary>
        /// True for non-DMA instruments, so RunMidPoint never blocks them.
        /// </summary>
        private Boolean IsMidPoint => !IsDMA || (instr as AresG2Instrument).DMAControl.IsMotorMidPoint;

        /// <summary>
        /// Only DMA instruments have the LCD. The value is written only when it differs, because
        /// callers run on every telemetry event.
        /// </summary>
        private void SetLCDStatus(DMAStatus dmaStat) {
            if (IsDMA) {
                IDMAControl dma = (instr as AresG2Instrument).DMAControl;
                if (dmaStat != dma.LCDStatus) {
                    // Update both on TartDMA, and LCD display in instrument
                    dma.LCDStatus = dmaStat;
                    dma.PokeDMAStatus(dmaStat);
                }
            }
        }

        #endregion ITartPanel----------------------------------------------         
        #endregion METHODS

        #region EVENTS
        /// <summary>
        /// Only sets SetRange; DSP setup and the range step run on the next telemetry event.
        /// </summary>
        private void onTare(Object sender, EventArgs e) {
            pushState(calState.SetRange);
        }

        private void onMeasure(Object sender, EventArgs e) {
            pushState(calState.Measure);
        }

        /// <summary>
        /// The constant is narrowed to float for the server object. The description and UpdateCal
        /// record the same value, and the file worker runs in the background after the state is
        /// Done.
        /// </summary>
        private void onCommit(Object sender, EventArgs e) {
            // Send the data to the DSP
            tart.SetObject(TocDef.TOC_CMD_CAL_MOTOR_DATA, (float)motorConstNew);
            tart.PushObjectToServer(TocDef.TOC_CMD_CAL_MOTOR_DATA);
            String desc = Properties.Resources.RSAMotorForcePanel_onCommit_ + formatDblFixed(motorConstNew);
            pushState(calState.Done);
            Doc.DocState = CalDocRunState.Done;
            UpdateCal(TocDef.TOC_CAL_MOTOR_FORCE_CONST, TartInstrError.TcerrCalMotorConst, desc);

            calFileWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Clears the accumulated data under the lock. motorConstOld and initDspFlag are kept, and
        /// the next Tare still runs initDSP again through SetRange.
        /// </summary>
        private void onReset(Object sender, EventArgs e) {
            lock (lockObj) {
                tareForce = 0.0;
                measForce = 0.0;
                motorConstNew = double.NaN;
                currList.Clear();
            }
            pushState(calState.Idle);
        }
        #endregion EVENTS

        #region FORM IMPLEMENTATION       
        
        /// <summary>
        /// Disposes the designer container, which owns the timer, before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region FORM INITIALIZATION

        /// <summary>
        /// Designer layout. It sets the 50-sample bar maximum, the 200 ms enabled timer that drives
        /// onTick, and the button handlers for Tare, Measure, Commit and Reset.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            label3 = new Label();
            groupBox1 = new GroupBox();
            dmaMoveLbl = new Label();
            tareDMALabel = new Label();
            pictureBox3 = new PictureBox();
            pictureBox2 = new PictureBox();
            pictureBox1 = new PictureBox();
            doneLbl = new Label();
            measLbl = new Label();
            progressBar1 = new ProgressBar();
            commitLbl = new Label();
            label6 = new Label();
            measureLbl = new Label();
            label7 = new Label();
            tareRSALabel = new Label();
            forceConstOldBox = new TextBox();
            resetBtn = new Button();
            label1 = new Label();
            forceConstNewBox = new TextBox();
            label4 = new Label();
            label18 = new Label();
            label5 = new Label();
            currentBox = new TextBox();
            label8 = new Label();
            massBox = new TextBox();
            tareBtn = new Button();
            measBtn = new Button();
            commitBtn = new Button();
            timer1 = new Timer(components);
            calFileWorker1 = new CalFileWorker();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)pictureBox3).BeginInit();
            ((ISupportInitialize)pictureBox2).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(18, 129);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 13);
            label3.TabIndex = 23;
            label3.Text = @"New Force constant";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(dmaMoveLbl);
            groupBox1.Controls.Add(tareDMALabel);
            groupBox1.Controls.Add(pictureBox3);
            groupBox1.Controls.Add(pictureBox2);
            groupBox1.Controls.Add(pictureBox1);
            groupBox1.Controls.Add(doneLbl);
            groupBox1.Controls.Add(measLbl);
            groupBox1.Controls.Add(progressBar1);
            groupBox1.Controls.Add(commitLbl);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(measureLbl);
            groupBox1.Controls.Add(label7);
            groupBox1.Controls.Add(tareRSALabel);
            groupBox1.Controls.Add(forceConstOldBox);
            groupBox1.Controls.Add(resetBtn);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(forceConstNewBox);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(label18);
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(currentBox);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(massBox);
            groupBox1.Controls.Add(tareBtn);
            groupBox1.Controls.Add(measBtn);
            groupBox1.Controls.Add(commitBtn);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new System.Drawing.Point(10, 10);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(441, 212);
            groupBox1.TabIndex = 24;
            groupBox1.TabStop = false;
            groupBox1.Text = @"Motor Force Constant Calibration";
            // 
            // dmaMoveLbl
            // 
            dmaMoveLbl.AutoSize = true;
            dmaMoveLbl.Location = new System.Drawing.Point(6, 25);
            dmaMoveLbl.Name = "dmaMoveLbl";
            dmaMoveLbl.Size = new System.Drawing.Size(185, 13);
            dmaMoveLbl.TabIndex = 47;
            dmaMoveLbl.Text = @"Positioning motor shaft.  Please wait...";
            // 
            // tareDMALabel
            // 
            tareDMALabel.AutoSize = true;
            tareDMALabel.Location = new System.Drawing.Point(6, 25);
            tareDMALabel.Name = "tareDMALabel";
            tareDMALabel.Size = new System.Drawing.Size(237, 13);
            tareDMALabel.TabIndex = 46;
            tareDMALabel.Text = @"Mount plate on motor shaft with no added weight";
            // 
            // pictureBox3
            // 
            pictureBox3.Image = Properties.Resources.smallcheck;
            pictureBox3.Location = new System.Drawing.Point(318, 129);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(16, 16);
            pictureBox3.TabIndex = 45;
            pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Properties.Resources.smallcheck;
            pictureBox2.Location = new System.Drawing.Point(318, 100);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(16, 16);
            pictureBox2.TabIndex = 44;
            pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = Properties.Resources.smallcheck;
            pictureBox1.Location = new System.Drawing.Point(318, 71);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(16, 16);
            pictureBox1.TabIndex = 43;
            pictureBox1.TabStop = false;
            // 
            // doneLbl
            // 
            doneLbl.AutoSize = true;
            doneLbl.Location = new System.Drawing.Point(6, 25);
            doneLbl.Name = "doneLbl";
            doneLbl.Size = new System.Drawing.Size(150, 13);
            doneLbl.TabIndex = 27;
            doneLbl.Text = @"Motor Force constant updated";
            // 
            // measLbl
            // 
            measLbl.AutoSize = true;
            measLbl.Location = new System.Drawing.Point(6, 25);
            measLbl.Name = "measLbl";
            measLbl.Size = new System.Drawing.Size(125, 13);
            measLbl.TabIndex = 28;
            measLbl.Text = @"Measuring.... Please wait";
            // 
            // progressBar1
            // 
            progressBar1.Location = new System.Drawing.Point(134, 182);
            progressBar1.Maximum = 50;
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size(178, 17);
            progressBar1.Step = 1;
            progressBar1.TabIndex = 42;
            // 
            // commitLbl
            // 
            commitLbl.AutoSize = true;
            commitLbl.Location = new System.Drawing.Point(6, 25);
            commitLbl.Name = "commitLbl";
            commitLbl.Size = new System.Drawing.Size(251, 13);
            commitLbl.TabIndex = 27;
            commitLbl.Text = @"Press ""Commit"" to accept new motor force constant";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(209, 158);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(25, 13);
            label6.TabIndex = 41;
            label6.Text = @"g/A";
            // 
            // measureLbl
            // 
            measureLbl.AutoSize = true;
            measureLbl.Location = new System.Drawing.Point(6, 25);
            measureLbl.Name = "measureLbl";
            measureLbl.Size = new System.Drawing.Size(400, 13);
            measureLbl.TabIndex = 26;
            measureLbl.Text = @"Apply 1000g mass to lower actuator, press ""Measure"" to measure current with mass";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(18, 155);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(111, 13);
            label7.TabIndex = 40;
            label7.Text = @"Active Force constant";
            // 
            // tareRSALabel
            // 
            tareRSALabel.AutoSize = true;
            tareRSALabel.Location = new System.Drawing.Point(6, 25);
            tareRSALabel.Name = "tareRSALabel";
            tareRSALabel.Size = new System.Drawing.Size(392, 13);
            tareRSALabel.TabIndex = 25;
            tareRSALabel.Text = @"Remove fixture from lower actuator, press ""Tare"" to measure current with no mass";
            // 
            // forceConstOldBox
            // 
            forceConstOldBox.BackColor = System.Drawing.SystemColors.Window;
            forceConstOldBox.Location = new System.Drawing.Point(137, 152);
            forceConstOldBox.Name = "forceConstOldBox";
            forceConstOldBox.ReadOnly = true;
            forceConstOldBox.Size = new System.Drawing.Size(66, 20);
            forceConstOldBox.TabIndex = 38;
            forceConstOldBox.TabStop = false;
            // 
            // resetBtn
            // 
            resetBtn.Location = new System.Drawing.Point(246, 153);
            resetBtn.Name = "resetBtn";
            resetBtn.Size = new System.Drawing.Size(66, 23);
            resetBtn.TabIndex = 37;
            resetBtn.Tag = @"Reset";
            resetBtn.Text = @"&Reset";
            resetBtn.UseVisualStyleBackColor = true;
            resetBtn.Click += onReset;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(209, 129);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(25, 13);
            label1.TabIndex = 36;
            label1.Text = @"g/A";
            // 
            // forceConstNewBox
            // 
            forceConstNewBox.BackColor = System.Drawing.SystemColors.Window;
            forceConstNewBox.Location = new System.Drawing.Point(137, 126);
            forceConstNewBox.Name = "forceConstNewBox";
            forceConstNewBox.ReadOnly = true;
            forceConstNewBox.Size = new System.Drawing.Size(66, 20);
            forceConstNewBox.TabIndex = 35;
            forceConstNewBox.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(209, 100);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(13, 13);
            label4.TabIndex = 34;
            label4.Text = @"g";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(209, 71);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(14, 13);
            label18.TabIndex = 33;
            label18.Text = @"A";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(18, 71);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(70, 13);
            label5.TabIndex = 32;
            label5.Text = @"Motor current";
            // 
            // currentBox
            // 
            currentBox.BackColor = System.Drawing.SystemColors.Window;
            currentBox.Location = new System.Drawing.Point(137, 68);
            currentBox.Name = "currentBox";
            currentBox.ReadOnly = true;
            currentBox.Size = new System.Drawing.Size(66, 20);
            currentBox.TabIndex = 31;
            currentBox.TabStop = false;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(18, 100);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(69, 13);
            label8.TabIndex = 29;
            label8.Text = @"Applied mass";
            // 
            // massBox
            // 
            massBox.BackColor = System.Drawing.SystemColors.Window;
            massBox.Location = new System.Drawing.Point(137, 97);
            massBox.Name = "massBox";
            massBox.Size = new System.Drawing.Size(66, 20);
            massBox.TabIndex = 30;
            massBox.TabStop = false;
            massBox.Text = @"1000.0";
            // 
            // tareBtn
            // 
            tareBtn.Location = new System.Drawing.Point(246, 66);
            tareBtn.Name = "tareBtn";
            tareBtn.Size = new System.Drawing.Size(66, 23);
            tareBtn.TabIndex = 27;
            tareBtn.Tag = @"Tare";
            tareBtn.Text = @"&Tare";
            tareBtn.UseVisualStyleBackColor = true;
            tareBtn.Click += onTare;
            // 
            // measBtn
            // 
            measBtn.Location = new System.Drawing.Point(246, 95);
            measBtn.Name = "measBtn";
            measBtn.Size = new System.Drawing.Size(66, 23);
            measBtn.TabIndex = 26;
            measBtn.Tag = @"Measure";
            measBtn.Text = @"&Measure";
            measBtn.UseVisualStyleBackColor = true;
            measBtn.Click += onMeasure;
            // 
            // commitBtn
            // 
            commitBtn.Location = new System.Drawing.Point(246, 124);
            commitBtn.Name = "commitBtn";
            commitBtn.Size = new System.Drawing.Size(66, 23);
            commitBtn.TabIndex = 25;
            commitBtn.Tag = @"Commit";
            commitBtn.Text = @"&Commit";
            commitBtn.UseVisualStyleBackColor = true;
            commitBtn.Click += onCommit;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 200;
            timer1.Tick += onTick;
            // 
            // calFileWorker1
            // 
            calFileWorker1.CalState = CalStateTypes.CAL_STATE_NOT_ACTIVE;
            // 
            // RSAMotorForcePanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(groupBox1);
            Name = KeyStr;
            Size = new System.Drawing.Size(451, 380);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)pictureBox3).EndInit();
            ((ISupportInitialize)pictureBox2).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
        #endregion FORM INITIALIZATION

        #endregion FORM IMPLEMENTATION
    }

}
