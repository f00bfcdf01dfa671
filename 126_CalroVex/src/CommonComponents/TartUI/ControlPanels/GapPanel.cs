/*
 * Hosts the dockable gap-control panel of an AresG3 instrument: a toolbar of stage commands (stop,
 * go to geometry or trim gap, raise head, zero, tare, jog up and down) and a field that sets the
 * gap, where each button ends in a DoStageCommand call on the base class. It subscribes to the
 * stage bucket's gap-state and close-mode scalars and to geometry selection changes. Each
 * notification rereads the gap state and re-enables the buttons on the UI thread. Disconnect
 * removes the same subscriptions under the same null checks. UpdateControlsState writes a status
 * prompt built from the current close mode into a scalar rather than into a control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.G3.Options;
using CalroVex.CommonComponents.TartUI.Properties;

using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{

  public class GapPanel : ARESControlPanelBase
  {
    /// <summary>
    /// Both delegates exist only to be passed to App.BeginInvokeForUI; GapStateChangedDelegate
    /// carries the enabled flag as its single argument.
    /// </summary>
    private delegate void GapStateChangedDelegate(bool gapEnabled);
    private delegate void closeModeChangedDelegate();

    /// <summary>
    /// The same key goes to the base constructor and becomes the control's Name in
    /// InitializeComponent.
    /// </summary>
    public const string KeyStr = "GapPanel";

    /// <summary>
    /// The cast uses as, so the field is null when the instrument's stage control is some other
    /// type; formatCloseMode reads CloseMode from it.
    /// </summary>
    private readonly StageControlBase stageCntrl;
    private ScalarVariableHelper svh;

    private Panel mainPanel;
    private Panel panelSetGap;
    private Button button2;
    private TextBox textBox5;
    private Label label6;
    private TextBox textBox6;
    private Label label7;
    private TextBox textBox7;
    private Label label8;
    private TextBox textBox8;
    private Label label9;
    private ComboBox comboBox2;
    private Label label10;
    private RadioButton radioButton2;
    private RadioButton radioButton1;
    private CheckBox checkBox1;
    /// <summary>
    /// The commanded-gap entry; both the Enter key and the closure button go through it before
    /// SetGap is sent.
    /// </summary>
    private TextBox Link_ControlCommandedGap_E;
    private Label label1;
    private Label Link_ControlCommandedGap_U;
    /// <summary>
    /// The container puts toolStrip1 in its top strip panel and mainPanel in its content panel.
    /// </summary>
    private ToolStripContainer toolStripContainer1;
    private ToolStripNoDrag toolStrip1;
    private ToolStripButton stopHeadButton;
    private ToolStripButton goToGeometryGapButton;
    private ToolStripButton raiseHeadButton;
    private ToolStripButton zeroGapButton;
    private ToolStripButton headUpButton;
    private ToolStripButton headDownButton;
    private ToolStripSeparator toolStripSeparator1;
    public ToolStripButton tareTransducerButton;
    private ToolStripButton OptionButton;
    private ToolStripSeparator toolStripSeparator2;
    private ToolStripButton zeroGapOffsetButton;
    private ToolStripButton removeTareTransducerButton;
    private ToolStripSeparator toolStripSeparator3;
    private TextBox Link_GapPanelStatus_E;
    /// <summary>
    /// Sends SetGap when clicked; OnSetGapKeyPress also triggers it through PerformClick.
    /// </summary>
    private Button buttonClosure;
    private ToolStripButton gotoTrimGapBtn;

    #region Windows Form Designer generated code
    /// <summary>
    /// The designer code never creates this container, so the constructor does; Dispose then also
    /// releases the helpers that InitializePanelHelper adds to it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private FlowLayoutPanel flowLayoutPanel1;
    #endregion Windows Form Designer generated code

    /// <summary>
    /// The buttons exist only after InitializeComponent, so the Click handlers are attached after
    /// it, and components must exist before InitializePanelHelper receives it.
    /// </summary>
    public GapPanel(AresG3Instrument instrument)
        : base(KeyStr, instrument)
    {
      this.ImageName = "ConeAndPlate";
      Title = Resources.GapControlPanelTitle;
      stageCntrl = instrument.StageControl as StageControlBase;
      svh = new ScalarVariableHelper(instrument.ControlScalars);

      InitializeComponent();

      removeTareTransducerButton.Click += OnRemoveTareTransducerClick;
      tareTransducerButton.Click += OnTareTransducerClick;
      OptionButton.Click += OptionButton_Click;
      // The designer sets the tag to "ToolsOptions"; here the separator and the gap options panel
      // name are appended, so the tag also names that panel as a parameter.
      OptionButton.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + AresGapOptions.PanelName;

      // setup our control helper handling
      if (components == null) components = new System.ComponentModel.Container();

      InitializePanelHelper(instrument, components);    // this will add the helpers to the cmpnt container

      // Handlers are attached only when the stage control and its bucket exist; Disconnect checks
      // the same conditions before detaching, so both sides stay paired.
      if (Instrument != null && Instrument.StageControl != null && Instrument.StageControl.Bucket != null)
      {
        Instrument.StageControl.Bucket[RheologyScalarIds.ControlGapState].SuperValueChanged += GapPanelStateValueChanged;
        Instrument.StageControl.Bucket[TartScalarIds.ControlGapCloseMode].SuperValueChanged += ControlGapCloseModeValueChanged;

        Instrument.GeometryManager.SelectedGeometryChanged += GeometryManager_SelectedGeometryChanged;
      }

      // Sets the initial enabled state of the buttons from the current gap state, so the toolbar
      // is consistent before the first change notification arrives.
      ThreadSafeGapStateChanged(GapEnabled);
    }

    private void GeometryManager_SelectedGeometryChanged(object sender, AppDocEventArgs e)
    {
      Trace.WriteLine("GapPanel.GeometryManager_SelectedGeometryChanged");
      ThreadSafeGapStateChanged(GapEnabled);
    }
    
    /// <summary>
    /// The base class gets mainPanel, which holds the set-gap controls, rather than the whole panel
    /// with its toolbar.
    /// </summary>
    protected override Control MasterForm
    {
        get { return this.mainPanel; }
    }

    #region SetGap Panel Event Handlers
    private void ControlGapCloseModeValueChanged(object sender, SuperValueChangedEventArgs e)
    {
      // Bucket notifications can arrive off the UI thread, so the update is marshalled with
      // BeginInvoke and does not block the notifying thread.
      if (App.InvokeRequiredForUI)
        App.BeginInvokeForUI(new closeModeChangedDelegate(this.updatePanels), new object[0]);
      else
        updatePanels();
    }

    /// <summary>
    /// The scalar is read and cast to StageCommand on every call, so the value is never stale and
    /// is never cached.
    /// </summary>
    private bool GapEnabled
    {
      get
      { 
        // Only None and DisableGap count as an idle gap; any other stage command in progress
        // disables most buttons and enables Stop.
        StageCommand stateVal = ((StageCommand)Instrument.StageControl.Bucket[RheologyScalarIds.ControlGapState].GetInt());
        // For example, a state of HeadUp gives false, and GapStateChanged then leaves only Stop
        // and the up button enabled.
        return (stateVal == StageCommand.None || stateVal == StageCommand.DisableGap);
      }
    }
      
    /// <summary>
    /// The event arguments are ignored; the state is reread from the bucket.
    /// </summary>
    private void GapPanelStateValueChanged(object sender, SuperValueChangedEventArgs e)
    {
      ThreadSafeGapStateChanged(GapEnabled);
    }
    
    /// <summary>
    /// Callers from bucket and geometry events may be on any thread; the control changes in
    /// GapStateChanged must run on the UI thread.
    /// </summary>
    private void ThreadSafeGapStateChanged(bool gapEnabled)
    {
      if (App.InvokeRequiredForUI)
        App.BeginInvokeForUI(new GapStateChangedDelegate(this.GapStateChanged),new object[] { gapEnabled });
      else
        GapStateChanged(gapEnabled);
    }

    /// <summary>
    /// Example: with gapEnabled false and GapState HeadDown, stopHeadButton and headDownButton are
    /// enabled and every other button, as well as panelSetGap, is disabled.
    /// </summary>
    private void GapStateChanged(bool gapEnabled)
    {
      stopHeadButton.Enabled = !gapEnabled;
      // Go-to-geometry-gap also needs a geometry gap to be defined, so changing the selected
      // geometry re-runs this check.
      goToGeometryGapButton.Enabled = (gapEnabled && Instrument.StageControl.HasGap);
      zeroGapButton.Enabled = gapEnabled;
      zeroGapOffsetButton.Enabled = gapEnabled;
      tareTransducerButton.Enabled = gapEnabled;
      removeTareTransducerButton.Enabled = gapEnabled;
      // While the head is jogging up, the up button stays enabled even though the gap is busy, so
      // its MouseUp can still send HeadStop.
      headUpButton.Enabled = gapEnabled || (Instrument.StageControl.GapState == StageCommand.HeadUp);
      headDownButton.Enabled = gapEnabled || (Instrument.StageControl.GapState == StageCommand.HeadDown);
      buttonClosure.Enabled = gapEnabled;
      panelSetGap.Enabled = gapEnabled;
      // Trim gap is offered only when the stage reports a trim gap in addition to an idle gap.
      gotoTrimGapBtn.Enabled = (gapEnabled && Instrument.StageControl.HasTrimGap);
    }

    private void EnableControls()
    {
      // The temperature control is cast with as, so this reads IsFCOClosed from the instrument's
      // AresG3TemperatureControl.
      bool IsFCOClosed = (Instrument.TempControl as AresG3TemperatureControl).IsFCOClosed;
      // Raising the head is refused while the FCO is closed; this is checked on load and on
      // control-state updates, not on gap-state changes.
      raiseHeadButton.Enabled = GapEnabled && !IsFCOClosed;
    }

    /// <summary>
    /// The base class disconnects first; the bucket and geometry subscriptions made in the
    /// constructor are then removed.
    /// </summary>
    protected override void Disconnect()
    {
      base.Disconnect();

      if (Instrument != null && Instrument.StageControl != null && Instrument.StageControl.Bucket != null)
      {
        ScalarBucket b = Instrument.StageControl.Bucket;
        // Contains is checked before indexing, so a bucket that lacks the scalar during teardown
        // does not fail the unsubscribe.
        if(b.Contains(RheologyScalarIds.ControlGapState))
          b[RheologyScalarIds.ControlGapState].SuperValueChanged -= GapPanelStateValueChanged;
        if(b.Contains(TartScalarIds.ControlGapCloseMode))
          b[TartScalarIds.ControlGapCloseMode].SuperValueChanged -= ControlGapCloseModeValueChanged;
        if (Instrument != null && Instrument.GeometryManager != null)
          Instrument.GeometryManager.SelectedGeometryChanged -= GeometryManager_SelectedGeometryChanged;
      }
    }

    /// <summary>
    /// Example: with close mode Force, the scalar becomes GapClosePrompt, a space, then
    /// GapCloseCmdForce.
    /// </summary>
    protected override void UpdateControlsState()
    {
      EnableControls();
      // The status text is written to the GapPanelStatus scalar rather than to the text box, so
      // the panel helper shows it through the linked control.
      Instrument.StageControl.Bucket[TartScalarIds.GapPanelStatus].SetValue(Resources.GapClosePrompt + " " + formatCloseMode());
    }

    /// <summary>
    /// Each listed close mode maps to its own resource string.
    /// </summary>
    private string formatCloseMode()
    {
      switch (stageCntrl.CloseMode)
      {
        case GapCloseMode.GotoGap: return Resources.GapCloseCmdGotoGap;
        case GapCloseMode.Force: return Resources.GapCloseCmdForce;
        case GapCloseMode.Rate: return Resources.GapCloseCmdRate;
        case GapCloseMode.Hencky: return Resources.GapCloseCmdHencky;
      }
      // Any close mode not listed gives an empty suffix, leaving only the prompt in the status
      // text.
      return "";
    }

    /// <summary>
    /// InitializeComponent wires this to the Load event, so raiseHeadButton gets its first state
    /// when the panel loads.
    /// </summary>
    private void GapPanel_Load(object sender, EventArgs e)
    {
      EnableControls();
    }

    /// <summary>
    /// DoStageCommand(StageCommand.Stop)
    /// </summary>
    private void OnStopGapClick(object sender, EventArgs e)
    {
      DoStageCommand(StageCommand.Stop);
    }

    /// <summary>
    /// DoStageCommand(StageCommand.GoToGeometryGap)
    /// </summary>
    private void OnGoToGeometryGapClick(object sender, EventArgs e)
    {
        // The button is enabled only while the gap is idle and the stage reports a geometry gap.
        DoStageCommand(StageCommand.GoToGeometryGap);
    }
    
    private void OnGotoLoadingGapClk(object sender, EventArgs e)
    {
      // This handler is wired to raiseHeadButton, so raising the head sends GotoLoadingGap.
      DoStageCommand(StageCommand.GotoLoadingGap);
    }

    /// <summary>
    /// DoStageCommand(StageCommand.Tare)
    /// </summary>
    private void OnTareGap(object sender, EventArgs e)
    {
      // This handler is wired to zeroGapOffsetButton, not to the tare transducer button.
      DoStageCommand(StageCommand.Tare);
    }
    
    /// <summary>
    /// DoStageCommand(StageCommand.ZeroTool)
    /// </summary>
    private void OnZeroFixture(object sender, EventArgs e)
    {
      // This handler is wired to zeroGapButton.
      DoStageCommand(StageCommand.ZeroTool);
    }

    /// <summary>
    /// DoStageCommand(StageCommand.HeadUp)
    /// </summary>
    private void onMouseDownStepUp(object sender, MouseEventArgs e)
    {
      // HeadUp on MouseDown and HeadStop on MouseUp make the button a press-and-hold jog.
      DoStageCommand(StageCommand.HeadUp);
    }
    /// <summary>
    /// DoStageCommand(StageCommand.HeadStop)
    /// </summary>
    private void onMouseUpStepUp(object sender, MouseEventArgs e)
    {
      DoStageCommand(StageCommand.HeadStop);
    }

    /// <summary>
    /// DoStageCommand(StageCommand.HeadDown)
    /// </summary>
    private void onMouseDownStepDown(object sender, MouseEventArgs e)
    {
      // The down button jogs the same way: HeadDown on press, HeadStop on release.
      DoStageCommand(StageCommand.HeadDown);
    }
    /// <summary>
    /// DoStageCommand(StageCommand.HeadStop)
    /// </summary>
    private void onMouseUpStepDown(object sender, MouseEventArgs e)
    {
      DoStageCommand(StageCommand.HeadStop);
    }
    /// <summary>
    /// DoStageCommand(StageCommand.TrimGap)
    /// </summary>
    private void onTrimGap(object sender, EventArgs e)
    {
      DoStageCommand(StageCommand.TrimGap);
    }

    /// <summary>
    /// The KeyPress handler is attached to Link_ControlCommandedGap_E in InitializeComponent; '\r'
    /// is the character Enter produces.
    /// </summary>
    private void OnSetGapKeyPress(object sender, KeyPressEventArgs e)
    {
      // Enter commits the text to its scalar first; the set gap command is sent only when that
      // conversion succeeds.
      if (e.KeyChar == '\r')
      {
        // ControlToData is given the sender cast to TextBox and returns whether the text converted
        // to the scalar.
        if (panelHelper.ControlToData(sender as TextBox) == true)
          buttonClosure.PerformClick();
      }
    }

    private void updatePanels()
    {
    }

    /// <summary>
    /// This button sends the set gap command.
    /// </summary>
    private void onClosureBtnClick(object sender, EventArgs e)
    {
      // The set gap command is not sent while the commanded gap field reports a validation error.
      if (HasErrors(Link_ControlCommandedGap_E) == false)
        this.DoStageCommand(StageCommand.SetGap);
    }

    #endregion SetGap Panel Event Handlers

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The disposing check keeps managed components from being touched when this is called from a
      // finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Layout and texts come from the resource file through ApplyResources. Most toolbar buttons
    /// get their Click or mouse handlers here, while tareTransducerButton and
    /// removeTareTransducerButton get theirs in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapPanel));
      this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
      this.mainPanel = new System.Windows.Forms.Panel();
      this.panelSetGap = new System.Windows.Forms.Panel();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.Link_ControlCommandedGap_E = new System.Windows.Forms.TextBox();
      this.Link_ControlCommandedGap_U = new System.Windows.Forms.Label();
      this.buttonClosure = new System.Windows.Forms.Button();
      this.Link_GapPanelStatus_E = new System.Windows.Forms.TextBox();
      this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
      this.stopHeadButton = new System.Windows.Forms.ToolStripButton();
      this.goToGeometryGapButton = new System.Windows.Forms.ToolStripButton();
      this.gotoTrimGapBtn = new System.Windows.Forms.ToolStripButton();
      this.raiseHeadButton = new System.Windows.Forms.ToolStripButton();
      this.zeroGapButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.tareTransducerButton = new System.Windows.Forms.ToolStripButton();
      this.removeTareTransducerButton = new System.Windows.Forms.ToolStripButton();
      this.zeroGapOffsetButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.OptionButton = new System.Windows.Forms.ToolStripButton();
      this.headUpButton = new System.Windows.Forms.ToolStripButton();
      this.headDownButton = new System.Windows.Forms.ToolStripButton();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.radioButton2 = new System.Windows.Forms.RadioButton();
      this.radioButton1 = new System.Windows.Forms.RadioButton();
      this.checkBox1 = new System.Windows.Forms.CheckBox();
      this.button2 = new System.Windows.Forms.Button();
      this.textBox5 = new System.Windows.Forms.TextBox();
      this.label6 = new System.Windows.Forms.Label();
      this.textBox6 = new System.Windows.Forms.TextBox();
      this.label7 = new System.Windows.Forms.Label();
      this.textBox7 = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.textBox8 = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.comboBox2 = new System.Windows.Forms.ComboBox();
      this.label10 = new System.Windows.Forms.Label();
      this.toolStripContainer1.ContentPanel.SuspendLayout();
      this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
      this.toolStripContainer1.SuspendLayout();
      this.mainPanel.SuspendLayout();
      this.panelSetGap.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.toolStrip1.SuspendLayout();
      this.SuspendLayout();
      // 
      // toolStripContainer1.ContentPanel
      // 
      this.toolStripContainer1.ContentPanel.Controls.Add(this.mainPanel);
      resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
      resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
      this.toolStripContainer1.Name = "toolStripContainer1";
      // 
      // toolStripContainer1.TopToolStripPanel
      // 
      this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
      // 
      // mainPanel
      // 
      resources.ApplyResources(this.mainPanel, "mainPanel");
      this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
      this.mainPanel.Controls.Add(this.panelSetGap);
      this.mainPanel.Name = "mainPanel";
      // 
      // panelSetGap
      // 
      resources.ApplyResources(this.panelSetGap, "panelSetGap");
      this.panelSetGap.Controls.Add(this.flowLayoutPanel1);
      this.panelSetGap.Controls.Add(this.buttonClosure);
      this.panelSetGap.Controls.Add(this.Link_GapPanelStatus_E);
      this.panelSetGap.Name = "panelSetGap";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.label1);
      this.flowLayoutPanel1.Controls.Add(this.Link_ControlCommandedGap_E);
      this.flowLayoutPanel1.Controls.Add(this.Link_ControlCommandedGap_U);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Link_ControlCommandedGap_E
      // 
      resources.ApplyResources(this.Link_ControlCommandedGap_E, "Link_ControlCommandedGap_E");
      this.Link_ControlCommandedGap_E.Name = "Link_ControlCommandedGap_E";
      this.Link_ControlCommandedGap_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetGapKeyPress);
      // 
      // Link_ControlCommandedGap_U
      // 
      resources.ApplyResources(this.Link_ControlCommandedGap_U, "Link_ControlCommandedGap_U");
      this.Link_ControlCommandedGap_U.BackColor = System.Drawing.SystemColors.Window;
      this.Link_ControlCommandedGap_U.Name = "Link_ControlCommandedGap_U";
      // 
      // buttonClosure
      // 
      resources.ApplyResources(this.buttonClosure, "buttonClosure");
      this.buttonClosure.BackColor = System.Drawing.SystemColors.Control;
      this.buttonClosure.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
      this.buttonClosure.Name = "buttonClosure";
      this.buttonClosure.Tag = "SetGap";
      this.buttonClosure.UseVisualStyleBackColor = true;
      this.buttonClosure.Click += new System.EventHandler(this.onClosureBtnClick);
      // 
      // Link_GapPanelStatus_E
      // 
      this.Link_GapPanelStatus_E.BackColor = System.Drawing.SystemColors.Window;
      this.Link_GapPanelStatus_E.BorderStyle = System.Windows.Forms.BorderStyle.None;
      resources.ApplyResources(this.Link_GapPanelStatus_E, "Link_GapPanelStatus_E");
      this.Link_GapPanelStatus_E.Name = "Link_GapPanelStatus_E";
      this.Link_GapPanelStatus_E.ReadOnly = true;
      this.Link_GapPanelStatus_E.TabStop = false;
      // 
      // toolStrip1
      // 
      resources.ApplyResources(this.toolStrip1, "toolStrip1");
      this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stopHeadButton,
            this.goToGeometryGapButton,
            this.gotoTrimGapBtn,
            this.raiseHeadButton,
            this.zeroGapButton,
            this.toolStripSeparator2,
            this.tareTransducerButton,
            this.removeTareTransducerButton,
            this.zeroGapOffsetButton,
            this.toolStripSeparator1,
            this.OptionButton,
            this.headUpButton,
            this.headDownButton,
            this.toolStripSeparator3});
      this.toolStrip1.Name = "toolStrip1";
      // 
      // stopHeadButton
      // 
      this.stopHeadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.stopHeadButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.stopgap;
      resources.ApplyResources(this.stopHeadButton, "stopHeadButton");
      this.stopHeadButton.Name = "stopHeadButton";
      this.stopHeadButton.Tag = "Stop";
      this.stopHeadButton.Click += new System.EventHandler(this.OnStopGapClick);
      // 
      // goToGeometryGapButton
      // 
      this.goToGeometryGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.goToGeometryGapButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gotogap;
      resources.ApplyResources(this.goToGeometryGapButton, "goToGeometryGapButton");
      this.goToGeometryGapButton.Name = "goToGeometryGapButton";
      this.goToGeometryGapButton.Tag = "GoToGeometryGap";
      this.goToGeometryGapButton.Click += new System.EventHandler(this.OnGoToGeometryGapClick);
      // 
      // gotoTrimGapBtn
      // 
      this.gotoTrimGapBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.gotoTrimGapBtn.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gototrimgap;
      resources.ApplyResources(this.gotoTrimGapBtn, "gotoTrimGapBtn");
      this.gotoTrimGapBtn.Name = "gotoTrimGapBtn";
      this.gotoTrimGapBtn.Click += new System.EventHandler(onTrimGap);
      // 
      // raiseHeadButton
      // 
      this.raiseHeadButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.raiseHeadButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.gotobackoff;
      resources.ApplyResources(this.raiseHeadButton, "raiseHeadButton");
      this.raiseHeadButton.Name = "raiseHeadButton";
      this.raiseHeadButton.Tag = "RaiseHead";
      this.raiseHeadButton.Click += new System.EventHandler(this.OnGotoLoadingGapClk);
      // 
      // zeroGapButton
      // 
      this.zeroGapButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.zeroGapButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zerogap_16;
      resources.ApplyResources(this.zeroGapButton, "zeroGapButton");
      this.zeroGapButton.Name = "zeroGapButton";
      this.zeroGapButton.Tag = "ZeroTool";
      this.zeroGapButton.Click += new System.EventHandler(this.OnZeroFixture);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // tareTransducerButton
      // 
      this.tareTransducerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.tareTransducerButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zeronormalforce_16;
      resources.ApplyResources(this.tareTransducerButton, "tareTransducerButton");
      this.tareTransducerButton.Name = "tareTransducerButton";
      this.tareTransducerButton.Tag = global::CalroVex.CommonComponents.TartUI.Properties.Resources.String1;
      // 
      // removeTareTransducerButton
      // 
      this.removeTareTransducerButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.removeTareTransducerButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.clear_normalforce_16;
      resources.ApplyResources(this.removeTareTransducerButton, "removeTareTransducerButton");
      this.removeTareTransducerButton.Name = "removeTareTransducerButton";
      // 
      // zeroGapOffsetButton
      // 
      this.zeroGapOffsetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.zeroGapOffsetButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.zerogap_offsite_16;
      resources.ApplyResources(this.zeroGapOffsetButton, "zeroGapOffsetButton");
      this.zeroGapOffsetButton.Name = "zeroGapOffsetButton";
      this.zeroGapOffsetButton.Tag = "ZeroGap";
      this.zeroGapOffsetButton.Click += new System.EventHandler(this.OnTareGap);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // OptionButton
      // 
      this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.OptionButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.form_green3;
      resources.ApplyResources(this.OptionButton, "OptionButton");
      this.OptionButton.Name = "OptionButton";
      this.OptionButton.Tag = "ToolsOptions";
      // 
      // headUpButton
      // 
      this.headUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.headUpButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.AdjustAnalysisParamSmallIncrease;
      resources.ApplyResources(this.headUpButton, "headUpButton");
      this.headUpButton.Name = "headUpButton";
      this.headUpButton.Tag = "Up";
      this.headUpButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDownStepUp);
      this.headUpButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUpStepUp);
      // 
      // headDownButton
      // 
      this.headDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.headDownButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.AdjustAnalysisParamSmalllDecrease;
      resources.ApplyResources(this.headDownButton, "headDownButton");
      this.headDownButton.Name = "headDownButton";
      this.headDownButton.Tag = "Down";
      this.headDownButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDownStepDown);
      this.headDownButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUpStepDown);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // radioButton2
      // 
      resources.ApplyResources(this.radioButton2, "radioButton2");
      this.radioButton2.Name = "radioButton2";
      // 
      // radioButton1
      // 
      resources.ApplyResources(this.radioButton1, "radioButton1");
      this.radioButton1.Name = "radioButton1";
      // 
      // checkBox1
      // 
      resources.ApplyResources(this.checkBox1, "checkBox1");
      this.checkBox1.Name = "checkBox1";
      // 
      // button2
      // 
      resources.ApplyResources(this.button2, "button2");
      this.button2.Name = "button2";
      // 
      // textBox5
      // 
      resources.ApplyResources(this.textBox5, "textBox5");
      this.textBox5.Name = "textBox5";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // textBox6
      // 
      resources.ApplyResources(this.textBox6, "textBox6");
      this.textBox6.Name = "textBox6";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // textBox7
      // 
      resources.ApplyResources(this.textBox7, "textBox7");
      this.textBox7.Name = "textBox7";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // textBox8
      // 
      resources.ApplyResources(this.textBox8, "textBox8");
      this.textBox8.Name = "textBox8";
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // comboBox2
      // 
      resources.ApplyResources(this.comboBox2, "comboBox2");
      this.comboBox2.Name = "comboBox2";
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // GapPanel
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.toolStripContainer1);
      this.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.DockContainerWindow;
      this.DockSize = new System.Drawing.Size(175, 1500);
      this.Name = GapPanel.KeyStr;
      this.Load += new System.EventHandler(this.GapPanel_Load);
      this.toolStripContainer1.ContentPanel.ResumeLayout(false);
      this.toolStripContainer1.ContentPanel.PerformLayout();
      this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
      this.toolStripContainer1.TopToolStripPanel.PerformLayout();
      this.toolStripContainer1.ResumeLayout(false);
      this.toolStripContainer1.PerformLayout();
      this.mainPanel.ResumeLayout(false);
      this.mainPanel.PerformLayout();
      this.panelSetGap.ResumeLayout(false);
      this.panelSetGap.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.toolStrip1.ResumeLayout(false);
      this.toolStrip1.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion Windows Form Designer generated code
  }
}
