/*
 * Hosts one calibration panel inside a collapsible section, with a summary header above it that
 * shows a formatted value and the calibration date. Derived sections override init, which the
 * constructor calls after the controls exist, and use SetCal to place their panel. UpdateFromClamp
 * must run before any date is read, because GetCalDateTime reads DmaInstr or DmaClamp; it also
 * resolves the date scalar id and resets the panel. RunState is changed by PushCalState, by
 * ShowCalibration and by expanding the section, and each of those changes raises
 * OnCalRunStateChange. TdInfoDate chooses the date source: the instrument's calibration scalars
 * when it is set, otherwise the clamp's miscellaneous bucket.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.AresLink;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.DMACalSection
{
    public class DMACalSectionBase : UserControl , IDMACalSection
    {
        public delegate void CalRunStateChange(CalRunState runState);

        private ICalBase calPanel;
        private TocDef        _tdInfoDate;//Default status...

        private FlowLayoutPanel flowLayoutPanel1;
        private CalibrationSummary calSummary;
        private Misc.CustomControls.ControlExpander controlExpander;
        private FlowLayoutPanel CalLayoutPanel;
        private GroupBox calGroupBox;
        private Panel calMainPanel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The defaults are set after InitializeComponent because they write to the summary and
        /// expander controls. Setting ShowCalibration false collapses the expander, which may reach
        /// onExpandChng while calPanel is still null; the null check there covers that case.
        /// </summary>
        public DMACalSectionBase()
        {
            InitializeComponent();
            
            // init state
            CalState = CalibrationRequiredState.Unknown;
            RunState = CalRunState.None;
            ShowCalibration = false;
            TdInfoDate = TocDef.TOC_NONE;
            CalDateScalarId = System.Guid.Empty;
       
            init();
        }

        [Localizable(true)]
        public string HeaderText
        {
            get { return calSummary.HeaderText; }
            set { calSummary.HeaderText = value; }
        }

        /// <summary>
        /// Write-only: the state lives in the summary control.
        /// </summary>
        public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState CalState
        {
            set
            {
                calSummary.CalState = value;
            }
        }
        public CalRunState RunState { get; set; }
        public Guid CalDateScalarId { get; set; }
        public ICalPanelMgr CalMgr { get; set; }
        #region Protected Members
        protected TocDef TdInfoDate
        {
            get { return _tdInfoDate; }
            set
            {
                _tdInfoDate = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// On CalCommit the ShowCalibration setter collapses the section, sets RunState to None and
        /// raises the event with None. The second assignment then restores CalCommit, and the event
        /// fires again with CalCommit. Listeners therefore see None and then CalCommit. The method
        /// returns true for every input.
        /// </summary>
        public bool PushCalState(CalRunState runState)
        {
            RunState = runState;
            if (RunState == CalRunState.CalCommit)
            {
                ShowCalibration = false;
                RunState = runState;
            }
            if (OnCalRunStateChange != null)
                OnCalRunStateChange(RunState);
            return true;
        }
        #endregion
        #region protected methods
        protected virtual void init()
        {
        }

        protected virtual void UpdateUI()
        {
        }

        protected System.DateTime GetCalDateTime()
        {
            // The instrument path stores the date as a Windows file time in a ulong scalar and
            // converts it with FromFileTime. The other path reads a DateTime directly and returns
            // MinValue when the id is absent, which makes ShowCurrentValueInHeader report Unknown.
            if (TdInfoDate != TocDef.TOC_NONE)
            {
                Scalar scalar = DmaInstr.CalScalars.Scalars[CalDateScalarId];
                ulong calTimeStamp = scalar.GetULong();
                System.DateTime dateTime = System.DateTime.FromFileTime((long)calTimeStamp);
                return dateTime;
            }
            else
            {
                ScalarBucket scalarBucket = DmaClamp.MiscellaneousBucket;
                if (scalarBucket.Contains(CalDateScalarId))
                    return scalarBucket[CalDateScalarId].GetDateTime();
                else
                    return System.DateTime.MinValue;
            }
        }
        protected void SetCalDate()
        {
            // Only the clamp bucket branch writes a value, stamping the current local time.
            if (TdInfoDate != TocDef.TOC_NONE)
            {
                Scalar scalar = DmaInstr.CalScalars.Scalars[CalDateScalarId];
                System.DateTime mydate = scalar.GetDateTime();
            }
            else
            {
                ScalarBucket scalarBucket = DmaClamp.GetMiscellaneous();
                scalarBucket[CalDateScalarId].SetValue(System.DateTime.Now);
            }
}

// Can tune the order of cals
protected virtual void SetCal(ICalBase calBase)
{
    // calPanel holds only the latest panel. Controls added by earlier calls stay in the layout.
    calPanel = calBase;
    CalLayoutPanel.Controls.Add(calPanel as Control);
}
// Some cal sections need to reorder calibration!
protected FlowLayoutPanel LayoutPanel
{
    get { return CalLayoutPanel; }
}

protected void UpdateControls()
{
    if (!DesignMode)
    {
        controlExpander.Visible = true;
    }
}

/// <summary>
/// headerText is a format string that takes the formatted value as {0} and the current units as
/// {1}. The value is multiplied by factor first; for example 0.002 with factor 1000 is formatted as
/// 2 in the user's preferred units.
/// </summary>
protected void ShowCurrentValueInHeader(double value, Guid variableId, string headerText, double factor)
{
    IVariableDisplay myVar = VariablesManager.Instance.FindVariable(variableId);
    IVariablesHandler variablesHandler = ((IVariablesApp)MainApp.App).VariablesHandler;

    string cleanval = myVar.Format(value * factor, variablesHandler.VariablePreferences, null, true, 0, false);
    string currUnits = myVar.GetCurrentUnits(variablesHandler.VariablePreferences, null);

    HeaderText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
        headerText, cleanval, currUnits);

    calSummary.CalDate = GetCalDateTime();
}

protected void ShowCurrentValueInHeader(string headerText)
{
    HeaderText = headerText;
    calSummary.CalDate = GetCalDateTime();
}

#endregion

#region Public Members
public void UpdateFromClamp(AresG2Instrument dmaInstr, DMAClampGeometry dmaClamp)
{
    // SetCal must have run before this, because calPanel is dereferenced without a check. An id
    // that is already set is kept, so the TOC definition supplies it only while it is empty.
    DmaInstr = dmaInstr;
    DmaClamp = dmaClamp;
    if ((TdInfoDate != TocDef.TOC_NONE) && (CalDateScalarId == Guid.Empty))
        setCalGuidFromTocDef(TdInfoDate);
    ShowCurrentValueInHeader();
    calPanel.ForceReset();
    calPanel.InitCalibrationText();
}

public void ZapTestType()
{
    DmaInstr.SuperTart.PushIntObject(TocDef.TOC_DYNA_TYPE_OF_DYNA, 0);
}
public virtual void ShowCurrentValueInHeader()
{
    // The designer default CalDate is tick 0, which is year 1, and a missing date is MinValue.
    // Both fail this year test and give Unknown.
    if (calSummary.CalDate.Year > 2000)
        CalState = CalibrationRequiredState.CalibrationHasBeenCreated;
    else
        CalState = CalibrationRequiredState.Unknown;

}
public AresG2Instrument DmaInstr { get; set; }
public DMAClampGeometry DmaClamp { get; set; }


protected bool AutoSizeCalLayout
{
    get { return CalLayoutPanel.AutoSize; }
    set { CalLayoutPanel.AutoSize = value; } 
}
public void ForceReset()
{
    calPanel.ForceReset();
}
public bool ShowCalibration
{
    get
    {
        return controlExpander.ExpandedState;
    }
    set
    {
        // Expanding gives Idle and collapsing gives None, and every assignment raises the event.
        controlExpander.ExpandedState = value;
        RunState = value ? CalRunState.Idle : CalRunState.None;
        if (OnCalRunStateChange != null)
            OnCalRunStateChange(RunState);
    }
}

public bool LockFlag
{
    // Locking disables the expander, so the user cannot open or close the section.
    get { return !controlExpander.Enabled; }
    set { controlExpander.Enabled=!value; }
}

public virtual void Disconnect()
{
    calPanel.Disconnect();
}

#endregion

#region Events
public event CalRunStateChange OnCalRunStateChange;


private void onExpandChng (object sender, EventArgs e)
{
    // Expanding with a manager present lets the manager take ownership of this section. Collapsing
    // tells the panel only when a calibration state is active.
    bool expand = controlExpander.ExpandedState;
    if (expand && CalMgr != null)
    {
        CalMgr.TakeOwnership(this);
        RunState = CalRunState.Idle;
        if (OnCalRunStateChange != null)
            OnCalRunStateChange(RunState);
    }
    else if (!expand)
    {
        if ((calPanel != null) && (RunState != CalRunState.None))
            calPanel.OnExpandoClose();
    }
}

        #endregion


        #region Helpers
private void setCalGuidFromTocDef(TocDef td)
{
            // The date scalar id is derived from the TOC definition.
            Guid guid = AresG2ID.AresG2GuidFromTocDef(td);
            CalDateScalarId = guid;
}
#endregion

        #region Component Designer generated code

/// <summary> 
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

private void InitializeComponent()
{
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMACalSectionBase));
    this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
    this.calSummary = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSummary();
    this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
    this.calMainPanel = new System.Windows.Forms.Panel();
    this.calGroupBox = new System.Windows.Forms.GroupBox();
    this.CalLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
    this.flowLayoutPanel1.SuspendLayout();
    this.calMainPanel.SuspendLayout();
    this.calGroupBox.SuspendLayout();
    this.SuspendLayout();
    // 
    // flowLayoutPanel1
    // 
    resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
    this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
    this.flowLayoutPanel1.Controls.Add(this.calSummary);
    this.flowLayoutPanel1.Controls.Add(this.controlExpander);
    this.flowLayoutPanel1.Controls.Add(this.calMainPanel);
    this.flowLayoutPanel1.Name = "flowLayoutPanel1";
    // 
    // calSummary
    // 
    resources.ApplyResources(this.calSummary, "calSummary");
    this.calSummary.BackColor = System.Drawing.SystemColors.Window;
    this.calSummary.CalDate = new System.DateTime(((long)(0)));
    this.calSummary.HeaderText = "<<heading>>";
    this.calSummary.Name = "calSummary";
    this.calSummary.SizeToParent = true;
    // 
    // controlExpander
    // 
    this.controlExpander.AttachedPanel = this.calMainPanel;
    resources.ApplyResources(this.controlExpander, "controlExpander");
    this.controlExpander.BackColor = System.Drawing.Color.Transparent;
    this.controlExpander.ExclusiveOpen = true;
    this.controlExpander.ExpandedState = true;
    this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
    this.controlExpander.ForwardFocus = false;
    this.controlExpander.Name = "controlExpander";
    this.controlExpander.SimpleExpander = true;
    this.controlExpander.ExpandedStateChanged += new System.EventHandler(this.onExpandChng);
    // 
    // calMainPanel
    // 
    resources.ApplyResources(this.calMainPanel, "calMainPanel");
    this.calMainPanel.Controls.Add(this.calGroupBox);
    this.calMainPanel.Name = "calMainPanel";
    // 
    // calGroupBox
    // 
    resources.ApplyResources(this.calGroupBox, "calGroupBox");
    this.calGroupBox.Controls.Add(this.CalLayoutPanel);
    this.calGroupBox.Name = "calGroupBox";
    this.calGroupBox.TabStop = false;
    // 
    // CalLayoutPanel
    // 
    resources.ApplyResources(this.CalLayoutPanel, "CalLayoutPanel");
    this.CalLayoutPanel.Name = "CalLayoutPanel";
    // 
    // DMACalSectionBase
    // 
    resources.ApplyResources(this, "$this");
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.flowLayoutPanel1);
    this.Name = "DMACalSectionBase";
    this.flowLayoutPanel1.ResumeLayout(false);
    this.flowLayoutPanel1.PerformLayout();
    this.calMainPanel.ResumeLayout(false);
    this.calMainPanel.PerformLayout();
    this.calGroupBox.ResumeLayout(false);
    this.ResumeLayout(false);
    this.PerformLayout();

}
    }
}
