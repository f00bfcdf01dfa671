/*
 * Drives a three-page clamp calibration wizard as a WinForms control: a prompt page, a progress
 * page and an accept page that compares current and newly calculated values. Button clicks and
 * ForceReset feed calibration states into PushCalState, which picks the page, updates the LCD
 * status and forwards the state to the calibration section. Progress arrives through UpdateTicks,
 * which stores the counts and raises TweakFlag under the shared lockObj. The 500 ms timer tick
 * then applies them on the UI thread through UpdateUI, and also gates the Calibrate button on the
 * instrument's run state and online status.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    /// <summary>
    /// public class for common logic for clamp cals
    /// </summary>
    public class ClampCalBase : CalBase, ICalBase
    {
        /// <summary>
        /// Set by UpdateTicks and cleared by onTick once UpdateUI has run; it is read and written
        /// only through TweakFlag, so every access holds lockObj.
        /// </summary>
        private bool _tweakFlag;

        /// <summary>
        /// delegate to the method that updates the LCD to show calibration status
        /// </summary>
        /// <param name="runState"></param>
        protected delegate bool PushCalStateDelagete( CalRunState runState );

        /// <summary>
        /// Pages are added in the order prompt, calibrate, accept, so their indexes are 0, 1 and 2.
        /// PushCalState selects pages by these numbers, so reordering the pages changes which page
        /// each state shows.
        /// </summary>
        private WizardControl tabControl1;
        private TabPage promptTab;
        private TabPage calTab;
        private FlowLayoutPanel buttonPanel;
        private TabPage acceptTab;
        private Button calibrateBtn;
        private Button acceptBtn;
        private Button cancelBtn;
        private GroupBox groupBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel2;
        private GroupBox groupBox4;
        private ProgressBar progressBar1;
        private Label label2;
        private Label calTimeLblTwo;
        private FlowLayoutPanel calInstrPanel;
        private Label calPrompt;
        private Label calTimeLabel;
        private Timer timer1;
        private TableLayoutPanel calSummaryPanel;
        private Label calCompleteLbl;
        private Label currValLbl;
        private Label newValLbl;
        private Label currUnitsLbl;
        private Label newUnitsLbl;
        private TextBox textBox1;
        private TextBox textBox2;
        private ComplianceBarPanel complianceBarPanel1;  
        private Label calTypicalValue;

        /// <summary>
        /// reports out of range errors; (warnings, actually)
        /// </summary>
        protected internal ErrorProvider errorProvider1;

        /// <summary>
        /// Passed to the compliance panel by HandleComplianceBar; it stays false unless a subclass
        /// sets it.
        /// </summary>
        protected bool filmComplFlag = false;

        /// <summary>
        /// Owns timer1 and errorProvider1, so disposing it stops the timer and releases the error
        /// provider.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// constructor
        /// </summary>
        public ClampCalBase()
        {
            
            // No calibration section is set here, so onTick does nothing and PushCalState only
            // switches pages and updates the LCD status.
            InitializeComponent();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="calSection"></param>
        public ClampCalBase( IDMACalSection calSection )
        {
            // The section is stored before InitializeComponent and subscribed to afterwards, so
            // the controls already exist when any section event arrives.
            this.calSection = calSection;
            InitializeComponent();
            // Paired with HandleCalSectionEvents(false) in Dispose.
            HandleCalSectionEvents( true );
        }

        /// <summary>got to idle no matter what, clean up</summary>
        public override void ForceReset()
        {
            // Idle selects the prompt page and is also forwarded to the section.
            PushCalState( CalRunState.Idle );
        }

        /// <summary>
        /// determines the state of the Timer Control
        /// </summary>
        public override bool TimerOn
        {
            // timer1 starts enabled from InitializeComponent. While it is off, progress stored by
            // UpdateTicks is not shown and the Calibrate button is not re-gated.
            get { return timer1.Enabled; }
            set { timer1.Enabled = value; }
        }

        private void onCalButton( object sender, EventArgs e )
        {
            // Each button only pushes a state. Which buttons are enabled is decided in UpdateUI
            // and onTick.
            PushCalState( CalRunState.CalStart );
        }

        private void onAcceptButton( object sender, EventArgs e )
        {
            PushCalState( CalRunState.CalCommit);
        }

        private void onCancelButton( object sender, EventArgs e )
        {
            PushCalState( CalRunState.CalReset);
        }

        /// <summary>
        /// state machine:
        /// </summary>
        /// <param name="runState"></param>
        /// <returns></returns>
        protected virtual bool PushCalState( CalRunState runState )
        {
            // Only Idle, CalStart and CalDone move the wizard. CalCommit and CalReset, for
            // example, leave the current page showing but still reach the LCD and the section.
            if ( runState == CalRunState.Idle )
                tabControl1.SelectedIndex = 0;
            else if ( runState == CalRunState.CalStart)
            {
                tabControl1.SelectedIndex = 1;
            }
            else if ( runState == CalRunState.CalDone)
            {
                tabControl1.SelectedIndex = 2;
            }
            // Runs for every state, whether or not the page changed.
            setLCDStatus( runState );

            if ( calSection != null )
                calSection.PushCalState( runState );
            // Returns true on every path; overrides can report otherwise.
            return true;
        }

        /// <summary>
        /// flag if UI needs to be updated
        /// </summary>
        protected bool TweakFlag
        {
            get
            {
                lock ( lockObj )
                {
                    return _tweakFlag;
                }
            }
            set
            {
                lock ( lockObj )
                {
                    _tweakFlag = value;
                }
            }
        }

        /// <summary>
        /// shows states unique to the DMA's ranges 
        /// </summary>
        protected override void UpdateUI()
        {
            // This reads calSection without a null check, so it relies on onTick, which has
            // already checked calSection, being the caller.
            CalRunState runState = calSection.RunState;

            calibrateBtn.Enabled = ( runState == CalRunState.Idle && IsDMAReady );
            acceptBtn.Enabled = ( runState == CalRunState.CalWaiting );
            // Cancel stays usable in every non-Idle state. During Calibrate it is labelled Abort,
            // and Restart otherwise.
            cancelBtn.Enabled = !( runState == CalRunState.Idle);
            if ( runState == CalRunState.Calibrate )
                cancelBtn.Text = DMACalResources.BtnAbort;
            else
                cancelBtn.Text = DMACalResources.BtnRestart;

            // Maximum is set before Value because ProgressBar rejects a Value above Maximum. For
            // example, moving from 50 of 100 to 150 of 200 would fail if Value were set first.
            // Callers must keep tickCnt between 0 and totalTicks for the same reason.
            if ( progressBar1.Maximum != iTotalTicks )
                progressBar1.Maximum = iTotalTicks;
            if ( progressBar1.Value != iTickCnt )
                progressBar1.Value = iTickCnt;
            
        }

        /// <summary>
        /// some cals (film) don't use this, hide it
        /// </summary>
        public void HideCompliancePanel()
        {
            complianceBarPanel1.Visible = false;
        }

        /// <summary>
        /// does the work to choose the correct compliance bar to use
        /// </summary>
        /// <param name="dmaGeom"></param>
        public virtual void HandleComplianceBar( DMAClampGeometry dmaGeom )
        {
            // The film flag is passed along so the panel can pick the bar to use.
            complianceBarPanel1.UpdateFromClamp( dmaGeom , filmComplFlag );
        }

        public void UpdateComplianceBar()
        {
            complianceBarPanel1.CalculateComplianceBarCompliance();
        }

        /// <summary>
        /// convenience function
        /// </summary>
        public override void InitCalibrationText()
        {
        }

        /// <summary>
        /// convenience function
        /// </summary>
        public override void SetCalibrationText()
        {
        }

        /// <summary>
        /// called when we want to set text of the results;
        /// </summary>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        protected void setCurrent( string label, string value, string units )
        {
            currValLbl.Text = label;
            textBox1.Text = value;
            currUnitsLbl.Text = units;
        }

        /// <summary>
        /// called when we want to set text of the results;
        /// </summary>
        /// <param name="label"></param>
        /// <param name="value"></param>
        /// <param name="units"></param>
        protected void setCalculated( string label, string value, string units )
        {
            newValLbl.Text = label;
            textBox2.Text = value;
            newUnitsLbl.Text = units;
            // An empty string makes ErrorProvider remove any warning icon left on textBox2 by an
            // earlier setCalculatedError call.
            errorProvider1.SetError( textBox2, string.Empty );
        }

        /// <summary>
        /// called when we want to set text of the results;
        /// with an error
        /// </summary>
        /// <param name="label">the value label</param>
        /// <param name="value">the value</param>
        /// <param name="units">affects the error string</param>
        /// <param name="errorString">the error string for the error provider</param>
        protected void setCalculatedError( string label, string value, string units, string errorString )
        {
            newValLbl.Text = label;
            textBox2.Text = value;
            newUnitsLbl.Text = units;
            // A non-empty errorString shows the provider's icon beside the new value, with the
            // string as its tooltip.
            errorProvider1.SetError( textBox2, errorString );
        }

        /// <summary>
        /// convenience function to get the cal prompt
        /// </summary>
        protected string CalPrompt
        {
            get { return calPrompt.Text; }
            set { calPrompt.Text = value; }
        }

        /// <summary>
        /// picture changes with cal; different DMA's have different geometry
        /// </summary>
        /// <param name="img"></param>
        protected void SetImage( Image img )
        {
            pictureBox1.Image = img;
        }

        /// <summary>
        /// canceled by the state machine, or a fault, etc.
        /// </summary>
        protected bool CanCancelButton
        {
            get
            {
                return cancelBtn.Enabled;
            }
            set
            {
                cancelBtn.Enabled = value;
            }
        }

        /// <summary>
        /// calTime property
        /// </summary>
        protected string CalTimeLabel
        {
            get { return calTimeLabel.Text; }
            set
            {
                calTimeLabel.Text = value;
                // Both the prompt page and the progress page show the time, so the setter writes
                // both labels. The getter reads only the prompt-page label.
                calTimeLblTwo.Text = value;
            }
        }

        /// <summary>
        /// shows a typical value if applicable
        /// </summary>
        protected string CalTypicalValue
        {
            get
            {
                return calTypicalValue.Text;
            }
            set
            {
                calTypicalValue.Text = value;
                // The label hides itself when given null or an empty string, so clearing the text
                // also removes the blank line.
                calTypicalValue.Visible = string.IsNullOrEmpty( value ) == false;
            }
        }

        private void onTick( object sender, EventArgs e )
        {
            // The designer and a control built without a section skip all work. Every instrument
            // access below depends on DmaInstr being non-null.
            if ( this.DesignMode == false && calSection != null &&
                calSection.DmaInstr != null )
            {
                // Pending progress is applied here on the UI thread, and the flag is cleared
                // afterwards.
                if ( TweakFlag )
                {
                    UpdateUI();
                    TweakFlag = false;
                }

                // When the section is idle, the button follows the instrument: Running disables
                // it, and Standby enables it only if IsDMAReady. Other run states leave it as it
                // is.
                if ( calSection.RunState == CalRunState.Idle )
                {
                    if ( calSection.DmaInstr.RunState == ResultsHandler.InstrumentGeneral.RunState.Running )
                    {
                        if ( calibrateBtn.Enabled == true )
                            calibrateBtn.Enabled = false;
                    }
                    else if ( calSection.DmaInstr.RunState == ResultsHandler.InstrumentGeneral.RunState.Standby )
                    {
                        if ( calibrateBtn.Enabled == false &&
                            IsDMAReady == true )
                            calibrateBtn.Enabled = true;

                    }
                }
                // This check runs last, so an offline instrument disables Calibrate whatever the
                // branches above decided.
                if ( calSection.DmaInstr.IsOnline == false )
                    calibrateBtn.Enabled = false;
            }
        }

        /// <param name="tickCnt"></param>
        /// <param name="totalTicks"></param>
        protected void UpdateTicks( int tickCnt, int totalTicks )
        {
            // The outer lock keeps the two counts and the flag consistent for a reader holding
            // lockObj. The nested lock taken by the TweakFlag setter does not deadlock, because
            // Monitor locks are re-entrant on the same thread.
            lock ( lockObj )
            {
                iTickCnt = tickCnt;
                iTotalTicks = totalTicks;
                TweakFlag = true;
            }
        }

        /// <summary>
        /// necessary cleanup for this class
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Section events are unhooked only on an explicit dispose, matching the subscription
            // made in the section constructor.
            if ( disposing && ( components != null ) )
            {
                HandleCalSectionEvents( false );
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            calibrateBtn = new System.Windows.Forms.Button();
            acceptBtn = new System.Windows.Forms.Button();
            cancelBtn = new System.Windows.Forms.Button();
            timer1 = new System.Windows.Forms.Timer( components );
            tabControl1 = new WizardControl();
            promptTab = new System.Windows.Forms.TabPage();
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            groupBox2 = new System.Windows.Forms.GroupBox();
            calInstrPanel = new System.Windows.Forms.FlowLayoutPanel();
            calPrompt = new System.Windows.Forms.Label();
            complianceBarPanel1 = new ComplianceBarPanel();
            calTimeLabel = new System.Windows.Forms.Label();
            groupBox3 = new System.Windows.Forms.GroupBox();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            calTab = new System.Windows.Forms.TabPage();
            flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            groupBox4 = new System.Windows.Forms.GroupBox();
            progressBar1 = new System.Windows.Forms.ProgressBar();
            label2 = new System.Windows.Forms.Label();
            calTimeLblTwo = new System.Windows.Forms.Label();
            acceptTab = new System.Windows.Forms.TabPage();
            groupBox1 = new System.Windows.Forms.GroupBox();
            calSummaryPanel = new System.Windows.Forms.TableLayoutPanel();
            calCompleteLbl = new System.Windows.Forms.Label();
            currValLbl = new System.Windows.Forms.Label();
            newValLbl = new System.Windows.Forms.Label();
            currUnitsLbl = new System.Windows.Forms.Label();
            newUnitsLbl = new System.Windows.Forms.Label();
            textBox1 = new System.Windows.Forms.TextBox();
            textBox2 = new System.Windows.Forms.TextBox();
            calTypicalValue = new System.Windows.Forms.Label();
            errorProvider1 = new System.Windows.Forms.ErrorProvider( components );
            buttonPanel.SuspendLayout();
            tabControl1.SuspendLayout();
            promptTab.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            groupBox2.SuspendLayout();
            calInstrPanel.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)( pictureBox1 )).BeginInit();
            calTab.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            groupBox4.SuspendLayout();
            acceptTab.SuspendLayout();
            groupBox1.SuspendLayout();
            calSummaryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)( errorProvider1 )).BeginInit();
            SuspendLayout();
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add( calibrateBtn );
            buttonPanel.Controls.Add( acceptBtn );
            buttonPanel.Controls.Add( cancelBtn );
            buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttonPanel.Location = new System.Drawing.Point( 0, 254 );
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size( 610, 31 );
            buttonPanel.TabIndex = 1;
            // 
            // calibrateBtn
            // 
            calibrateBtn.Location = new System.Drawing.Point( 3, 3 );
            calibrateBtn.Name = "calibrateBtn";
            calibrateBtn.Size = new System.Drawing.Size( 75, 23 );
            calibrateBtn.TabIndex = 0;
            calibrateBtn.Text = "Calibrate";
            calibrateBtn.UseVisualStyleBackColor = true;
            calibrateBtn.Click += new System.EventHandler( onCalButton );
            // 
            // acceptBtn
            // 
            acceptBtn.Location = new System.Drawing.Point( 84, 3 );
            acceptBtn.Name = "acceptBtn";
            acceptBtn.Size = new System.Drawing.Size( 75, 23 );
            acceptBtn.TabIndex = 1;
            acceptBtn.Text = "Accept";
            acceptBtn.UseVisualStyleBackColor = true;
            acceptBtn.Click += new System.EventHandler( onAcceptButton );
            // 
            // cancelBtn
            // 
            cancelBtn.Location = new System.Drawing.Point( 165, 3 );
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new System.Drawing.Size( 75, 23 );
            cancelBtn.TabIndex = 2;
            cancelBtn.Text = "Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += new System.EventHandler( onCancelButton );
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 500;
            timer1.Tick += new System.EventHandler( onTick );
            // 
            // tabControl1
            // 
            tabControl1.Anchor = ( ( AnchorStyles )( ( ( AnchorStyles.Top | AnchorStyles.Left )
                        | AnchorStyles.Right ) ) );
            tabControl1.Controls.Add( promptTab );
            tabControl1.Controls.Add( calTab );
            tabControl1.Controls.Add( acceptTab );
            tabControl1.Location = new System.Drawing.Point( 0, 0 );
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size( 607, 260 );
            tabControl1.TabIndex = 0;
            // 
            // promptTab
            // 
            promptTab.Controls.Add( flowLayoutPanel1 );
            promptTab.Location = new System.Drawing.Point( 4, 22 );
            promptTab.Name = "promptTab";
            promptTab.Padding = new System.Windows.Forms.Padding( 3 );
            promptTab.Size = new System.Drawing.Size( 599, 234 );
            promptTab.TabIndex = 0;
            promptTab.Text = "tabPage1";
            promptTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add( groupBox2 );
            flowLayoutPanel1.Controls.Add( groupBox3 );
            flowLayoutPanel1.Location = new System.Drawing.Point( 0, 0 );
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new System.Drawing.Size( 599, 238 );
            flowLayoutPanel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add( calInstrPanel );
            groupBox2.Location = new System.Drawing.Point( 3, 3 );
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new System.Windows.Forms.Padding( 1 );
            groupBox2.Size = new System.Drawing.Size( 373, 220 );
            groupBox2.TabIndex = 0;
            groupBox2.TabStop = false;
            // 
            // calInstrPanel
            // 
            calInstrPanel.Controls.Add( calPrompt );
            calInstrPanel.Controls.Add( complianceBarPanel1 );
            calInstrPanel.Controls.Add( calTimeLabel );
            calInstrPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            calInstrPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            calInstrPanel.Location = new System.Drawing.Point( 1, 14 );
            calInstrPanel.Margin = new System.Windows.Forms.Padding( 2 );
            calInstrPanel.Name = "calInstrPanel";
            calInstrPanel.Size = new System.Drawing.Size( 371, 205 );
            calInstrPanel.TabIndex = 0;
            // 
            // calPrompt
            // 
            calPrompt.AutoSize = true;
            calPrompt.Location = new System.Drawing.Point( 3, 0 );
            calPrompt.Name = "calPrompt";
            calPrompt.Size = new System.Drawing.Size( 54, 13 );
            calPrompt.TabIndex = 0;
            calPrompt.Text = "calPrompt";
            // 
            // complianceBarPanel1
            // 
            complianceBarPanel1.AutoSize = true;
            complianceBarPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            complianceBarPanel1.Location = new System.Drawing.Point( 23, 16 );
            complianceBarPanel1.Margin = new System.Windows.Forms.Padding( 23, 3, 3, 3 );
            complianceBarPanel1.Name = "complianceBarPanel1";
            complianceBarPanel1.Size = new System.Drawing.Size( 156, 71 );
            complianceBarPanel1.TabIndex = 2;
            // 
            // calTimeLabel
            // 
            calTimeLabel.AutoSize = true;
            calTimeLabel.Location = new System.Drawing.Point( 3, 95 );
            calTimeLabel.Margin = new System.Windows.Forms.Padding( 3, 5, 3, 0 );
            calTimeLabel.Name = "calTimeLabel";
            calTimeLabel.Size = new System.Drawing.Size( 70, 13 );
            calTimeLabel.TabIndex = 1;
            calTimeLabel.Text = "calTimeLabel";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add( pictureBox1 );
            groupBox3.Location = new System.Drawing.Point( 382, 3 );
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size( 211, 220 );
            groupBox3.TabIndex = 1;
            groupBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = ( (System.Drawing.Image)( Properties.Resources.NGDMA ) );
            pictureBox1.Location = new System.Drawing.Point( 6, 16 );
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size( 200, 200 );
            pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 0;
            pictureBox1.TabStop = false;
            // 
            // calTab
            // 
            calTab.Controls.Add( flowLayoutPanel2 );
            calTab.Location = new System.Drawing.Point( 4, 22 );
            calTab.Name = "calTab";
            calTab.Padding = new System.Windows.Forms.Padding( 3 );
            calTab.Size = new System.Drawing.Size( 599, 234 );
            calTab.TabIndex = 1;
            calTab.Text = "tabPage2";
            calTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel2
            // 
            flowLayoutPanel2.Controls.Add( groupBox4 );
            flowLayoutPanel2.Location = new System.Drawing.Point( 0, 0 );
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            flowLayoutPanel2.Size = new System.Drawing.Size( 363, 156 );
            flowLayoutPanel2.TabIndex = 0;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add( progressBar1 );
            groupBox4.Controls.Add( label2 );
            groupBox4.Controls.Add( calTimeLblTwo );
            groupBox4.Location = new System.Drawing.Point( 3, 3 );
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new System.Drawing.Size( 308, 108 );
            groupBox4.TabIndex = 1;
            groupBox4.TabStop = false;
            // 
            // progressBar1
            // 
            progressBar1.Location = new System.Drawing.Point( 39, 42 );
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new System.Drawing.Size( 192, 23 );
            progressBar1.TabIndex = 2;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point( 36, 78 );
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size( 115, 13 );
            label2.TabIndex = 1;
            label2.Text = "Calibrating, please wait";
            // 
            // calTimeLblTwo
            // 
            calTimeLblTwo.AutoSize = true;
            calTimeLblTwo.Location = new System.Drawing.Point( 36, 16 );
            calTimeLblTwo.Name = "calTimeLblTwo";
            calTimeLblTwo.Size = new System.Drawing.Size( 79, 13 );
            calTimeLblTwo.TabIndex = 0;
            calTimeLblTwo.Text = "calTimeLblTwo";
            // 
            // acceptTab
            // 
            acceptTab.Controls.Add( groupBox1 );
            acceptTab.Location = new System.Drawing.Point( 4, 22 );
            acceptTab.Name = "acceptTab";
            acceptTab.Padding = new System.Windows.Forms.Padding( 3 );
            acceptTab.Size = new System.Drawing.Size( 599, 234 );
            acceptTab.TabIndex = 2;
            acceptTab.Text = "tabPage3";
            acceptTab.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add( calSummaryPanel );
            groupBox1.Controls.Add( calTypicalValue );
            groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox1.Location = new System.Drawing.Point( 3, 3 );
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size( 593, 228 );
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            // 
            // calSummaryPanel
            // 
            calSummaryPanel.AutoSize = true;
            calSummaryPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            calSummaryPanel.ColumnCount = 4;
            calSummaryPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            calSummaryPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            calSummaryPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            calSummaryPanel.ColumnStyles.Add( new System.Windows.Forms.ColumnStyle() );
            calSummaryPanel.Controls.Add( calCompleteLbl, 0, 0 );
            calSummaryPanel.Controls.Add( currValLbl, 0, 1 );
            calSummaryPanel.Controls.Add( newValLbl, 0, 2 );
            calSummaryPanel.Controls.Add( currUnitsLbl, 2, 1 );
            calSummaryPanel.Controls.Add( newUnitsLbl, 2, 2 );
            calSummaryPanel.Controls.Add( textBox1, 1, 1 );
            calSummaryPanel.Controls.Add( textBox2, 1, 2 );
            calSummaryPanel.Location = new System.Drawing.Point( 19, 19 );
            calSummaryPanel.Name = "calSummaryPanel";
            calSummaryPanel.RowCount = 3;
            calSummaryPanel.RowStyles.Add( new System.Windows.Forms.RowStyle() );
            calSummaryPanel.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
            calSummaryPanel.RowStyles.Add( new System.Windows.Forms.RowStyle( System.Windows.Forms.SizeType.Percent, 50F ) );
            calSummaryPanel.Size = new System.Drawing.Size( 184, 78 );
            calSummaryPanel.TabIndex = 0;
            // 
            // calCompleteLbl
            // 
            calCompleteLbl.AutoSize = true;
            calSummaryPanel.SetColumnSpan( calCompleteLbl, 2 );
            calCompleteLbl.Location = new System.Drawing.Point( 3, 3 );
            calCompleteLbl.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 10 );
            calCompleteLbl.Name = "calCompleteLbl";
            calCompleteLbl.Size = new System.Drawing.Size( 108, 13 );
            calCompleteLbl.TabIndex = 0;
            calCompleteLbl.Text = "Calibration completed";
            // 
            // currValLbl
            // 
            currValLbl.AutoSize = true;
            currValLbl.Location = new System.Drawing.Point( 3, 29 );
            currValLbl.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 0 );
            currValLbl.Name = "currValLbl";
            currValLbl.Size = new System.Drawing.Size( 54, 13 );
            currValLbl.TabIndex = 1;
            currValLbl.Text = "currValLbl";
            // 
            // newValLbl
            // 
            newValLbl.AutoSize = true;
            newValLbl.Location = new System.Drawing.Point( 3, 55 );
            newValLbl.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 0 );
            newValLbl.Name = "newValLbl";
            newValLbl.Size = new System.Drawing.Size( 56, 13 );
            newValLbl.TabIndex = 2;
            newValLbl.Text = "newValLbl";
            // 
            // currUnitsLbl
            // 
            currUnitsLbl.AutoSize = true;
            currUnitsLbl.Location = new System.Drawing.Point( 154, 29 );
            currUnitsLbl.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 0 );
            currUnitsLbl.Name = "currUnitsLbl";
            currUnitsLbl.Size = new System.Drawing.Size( 25, 13 );
            currUnitsLbl.TabIndex = 3;
            currUnitsLbl.Text = "curr";
            // 
            // newUnitsLbl
            // 
            newUnitsLbl.AutoSize = true;
            newUnitsLbl.Location = new System.Drawing.Point( 154, 55 );
            newUnitsLbl.Margin = new System.Windows.Forms.Padding( 3, 3, 3, 0 );
            newUnitsLbl.Name = "newUnitsLbl";
            newUnitsLbl.Size = new System.Drawing.Size( 27, 13 );
            newUnitsLbl.TabIndex = 4;
            newUnitsLbl.Text = "new";
            // 
            // textBox1
            // 
            textBox1.Location = new System.Drawing.Point( 65, 29 );
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.Size = new System.Drawing.Size( 73, 20 );
            textBox1.TabIndex = 5;
            // 
            // textBox2
            // 
            textBox2.Location = new System.Drawing.Point( 65, 55 );
            textBox2.Margin = new System.Windows.Forms.Padding( 3, 3, 13, 3 );
            textBox2.Name = "textBox2";
            textBox2.ReadOnly = true;
            textBox2.Size = new System.Drawing.Size( 73, 20 );
            textBox2.TabIndex = 6;
            // 
            // calTypicalValue
            // 
            calTypicalValue.AutoSize = true;
            calTypicalValue.Location = new System.Drawing.Point( 19, 113 );
            calTypicalValue.Margin = new System.Windows.Forms.Padding( 3, 5, 3, 0 );
            calTypicalValue.Name = "calTypicalValue";
            calTypicalValue.Size = new System.Drawing.Size( 82, 13 );
            calTypicalValue.TabIndex = 3;
            calTypicalValue.Text = "calTypicalValue";
            calTypicalValue.Visible = false;
            // 
            // errorProvider1
            // 
            errorProvider1.ContainerControl = this;
            // 
            // ClampCalBase
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add( buttonPanel );
            Controls.Add( tabControl1 );
            Name = "ClampCalBase";
            Size = new System.Drawing.Size( 610, 285 );
            buttonPanel.ResumeLayout( false );
            tabControl1.ResumeLayout( false );
            promptTab.ResumeLayout( false );
            flowLayoutPanel1.ResumeLayout( false );
            groupBox2.ResumeLayout( false );
            calInstrPanel.ResumeLayout( false );
            calInstrPanel.PerformLayout();
            groupBox3.ResumeLayout( false );
            ((System.ComponentModel.ISupportInitialize)( pictureBox1 )).EndInit();
            calTab.ResumeLayout( false );
            flowLayoutPanel2.ResumeLayout( false );
            groupBox4.ResumeLayout( false );
            groupBox4.PerformLayout();
            acceptTab.ResumeLayout( false );
            groupBox1.ResumeLayout( false );
            groupBox1.PerformLayout();
            calSummaryPanel.ResumeLayout( false );
            calSummaryPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)( errorProvider1 )).EndInit();
            ResumeLayout( false );
        }

        #endregion

    }
}
