/*
 * Builds the motor panel's control tree and connects each control's events to the handlers in the
 * MotorPanel class. InitializeComponent first creates every control and suspends layout on each
 * container. It then sets properties, mostly from the resource file through ApplyResources, nests
 * the controls, attaches handlers, and finally resumes layout from the outside in. Four expanders
 * each open one panel stacked in tableLayoutPanel1. Text boxes turn an Enter key press into a
 * motor command, and buttons and toolbar items carry Tag strings that ButtonClicked turns into
 * commands. Every other method of the class reads these fields, which stay null until
 * InitializeComponent has run.
 */
namespace CalroVex.InstrumentARUI.ControlPanels
{
    partial class MotorPanel
    {
        /// <summary>
        /// Signature of a method with no arguments and no result. MotorControlSpindleLockedChanged
        /// and MicroscopeStatusChanged wrap UpdateClampSpindleToolTip and
        /// ShowOrHideCounterRotationControls in it. App.BeginInvokeForUI can then post the call to
        /// the UI thread without waiting when the event arrives on another thread.
        /// </summary>
        private delegate void NoParametersDelegate();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            // Text, sizes, positions and the other properties that ApplyResources sets in this
            // method come from the resource file tied to the MotorPanel type. Each ApplyResources
            // call copies the entries stored under the given name onto that control, so a layout
            // change belongs in the resources rather than here. The same manager supplies the
            // combo box item strings through GetString.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotorPanel));
            // Every control is created before any property is set. This lets later statements such
            // as AttachedPanel and Controls.Add refer to controls declared further down the list
            // without meeting a null field.
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.panelMain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            // Header for the torque section. It is tied to panelSetTorque through AttachedPanel
            // below. Together with the three other expanders, it goes into the _expanders array
            // that the instrument constructor builds after this method returns.
            this.expanderSetTorque = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelSetTorque = new System.Windows.Forms.Panel();
            this.panelSetTorque2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelTorqueOrStress = new System.Windows.Forms.FlowLayoutPanel();
            // Chooses between torque entry and stress entry. ShowOrHideTorqueControls casts its
            // SelectedIndex to TorqueIndex to decide which text box and unit label are visible.
            this.Link_ArTorqueOrStressEntered_N = new System.Windows.Forms.ComboBox();
            this.panelTorqueAndStressValues = new System.Windows.Forms.Panel();
            this.panelTorque = new System.Windows.Forms.Panel();
            this.Link_ArTorqueEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArTorqueEntered_U = new System.Windows.Forms.Label();
            this.panelStress = new System.Windows.Forms.Panel();
            this.Link_ArStressEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArStressEntered_U = new System.Windows.Forms.Label();
            this.buttonGoToTorque = new System.Windows.Forms.Button();
            this.expanderSetVelocity = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelSetVelocity = new System.Windows.Forms.Panel();
            this.panelSetVelocity2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelVelocityOrShearRate = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArVelocityOrShearRateEntered_N = new System.Windows.Forms.ComboBox();
            this.panelVelocityAndShearRateValues = new System.Windows.Forms.Panel();
            this.panelVelocity = new System.Windows.Forms.Panel();
            this.Link_ArVelocityEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArVelocityEntered_U = new System.Windows.Forms.Label();
            this.panelShearRate = new System.Windows.Forms.Panel();
            this.Link_ArShearRateEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArShearRateEntered_U = new System.Windows.Forms.Label();
            this.buttonGoToVelocity = new System.Windows.Forms.Button();
            this.expanderSetDisplacement = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelSetDisplacement = new System.Windows.Forms.Panel();
            this.panelSetDisplacement2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelDisplacementOrStrain = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArDisplacementOrStrainEntered_N = new System.Windows.Forms.ComboBox();
            this.panelDisplacementAndStrainValules = new System.Windows.Forms.Panel();
            this.panelDisplacement = new System.Windows.Forms.Panel();
            this.Link_ArDisplacementEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArDisplacementEntered_U = new System.Windows.Forms.Label();
            this.panelStrain = new System.Windows.Forms.Panel();
            this.Link_ArStrainEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArStrainEntered_U = new System.Windows.Forms.Label();
            this.panelPercentStrain = new System.Windows.Forms.Panel();
            this.Link_ArStrainPercentEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArStrainPercentEntered_U = new System.Windows.Forms.Label();
            this.buttonGoToDisplacement = new System.Windows.Forms.Button();
            this.expanderOptions = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelOptions = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ARMotorModeEntered_E = new System.Windows.Forms.ComboBox();
            // ToolStripNoDrag comes from CalroVex.Utils in place of the standard ToolStrip. Its
            // six buttons are added to Items further down, and EnableControls passes that Items
            // collection to the command router.
            this.toolStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripButtonStopMotor = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClampSpindle = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZeroDisplacement = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonStartManualOscillation = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGoToDefaultPosition = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.panelMotorMode = new System.Windows.Forms.FlowLayoutPanel();
            // Holds every counter rotation control. ShowOrHideCounterRotationControls shows the
            // box only while a selected microscope accessory reports IsCounterRotationAvailable.
            // With no microscope, Microscope stays null and the box stays hidden.
            this.counterRotationGroupBox = new System.Windows.Forms.GroupBox();
            this.counterRotationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.counterRotationCurrentPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeCounterRotationRatio_E = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeCounterRotationRatio_U = new System.Windows.Forms.Label();
            this.counterRotationEntryPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ArMicroscopeCounterRotationRatioEntered_D = new System.Windows.Forms.Label();
            this.Link_ArMicroscopeCounterRotationRatioEntered_E = new System.Windows.Forms.TextBox();
            this.Link_ArMicroscopeCounterRotationRatioEntered_U = new System.Windows.Forms.Label();
            // A slider that sits beside the ratio text box of almost the same name. EnableControls
            // enables and disables the two of them together, along with buttonSetCounterRotation.
            this.Link_ArMicroscopeCounterRotationRatioEntered__E = new System.Windows.Forms.TrackBar();
            this.buttonSetCounterRotation = new System.Windows.Forms.Button();
            // Layout is suspended on each container before its children and properties are set.
            // Each container then lays itself out once when it is resumed at the end of the
            // method, instead of once per change. Every SuspendLayout here has a matching
            // ResumeLayout below; dropping one would leave that container suspended.
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelSetTorque.SuspendLayout();
            this.panelSetTorque2.SuspendLayout();
            this.panelTorqueOrStress.SuspendLayout();
            this.panelTorqueAndStressValues.SuspendLayout();
            this.panelTorque.SuspendLayout();
            this.panelStress.SuspendLayout();
            this.panelSetVelocity.SuspendLayout();
            this.panelSetVelocity2.SuspendLayout();
            this.panelVelocityOrShearRate.SuspendLayout();
            this.panelVelocityAndShearRateValues.SuspendLayout();
            this.panelVelocity.SuspendLayout();
            this.panelShearRate.SuspendLayout();
            this.panelSetDisplacement.SuspendLayout();
            this.panelSetDisplacement2.SuspendLayout();
            this.panelDisplacementOrStrain.SuspendLayout();
            this.panelDisplacementAndStrainValules.SuspendLayout();
            this.panelDisplacement.SuspendLayout();
            this.panelStrain.SuspendLayout();
            this.panelPercentStrain.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.panelMotorMode.SuspendLayout();
            this.counterRotationGroupBox.SuspendLayout();
            this.counterRotationPanel.SuspendLayout();
            this.counterRotationCurrentPanel.SuspendLayout();
            this.counterRotationEntryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeCounterRotationRatioEntered__E)).BeginInit();
            // The TrackBar's BeginInit call just above is paired with EndInit just before the
            // final ResumeLayout. Between the two, the TrackBar accepts Maximum, TickFrequency and
            // resource values in any order without checking them against each other.
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.panelMain);
            // The content panel hosts panelMain. Its size and docking come from this resource
            // entry, applied after panelMain has been added.
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            // The left panel is hidden here and the bottom one just above, leaving only the top
            // panel, which receives the toolbar. The toolbar can therefore only sit above the
            // content.
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tableLayoutPanel1, 0, 0);
            // panelMain holds tableLayoutPanel1 in its single cell. The MasterForm override
            // returns panelMain to the base class as the control on which to place the panel
            // state.
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Name = "panelMain";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            // Rows alternate between an expander header and the panel it opens: torque uses rows 0
            // and 1, velocity rows 2 and 3, displacement rows 4 and 5, and options rows 6 and 7.
            // Moving a panel to another row without its expander would separate a header from its
            // content.
            this.tableLayoutPanel1.Controls.Add(this.expanderSetTorque, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelSetTorque, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.expanderSetVelocity, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelSetVelocity, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.expanderSetDisplacement, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.panelSetDisplacement, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.expanderOptions, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.panelOptions, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // expanderSetTorque
            // 
            resources.ApplyResources(this.expanderSetTorque, "expanderSetTorque");
            // The expander shows and hides whatever AttachedPanel names. panelSetTorque is
            // therefore created in the block above, before this assignment.
            this.expanderSetTorque.AttachedPanel = this.panelSetTorque;
            this.expanderSetTorque.BackColor = System.Drawing.Color.Transparent;
            // All four expanders set ExclusiveOpen and start with ExpandedState true. The
            // instrument constructor then calls CloseAllExpanders on all four, so at run time the
            // panel opens with every section closed. The parameterless constructor skips that call
            // and leaves them as set here.
            this.expanderSetTorque.ExclusiveOpen = true;
            this.expanderSetTorque.ExpandedState = true;
            // All four expander headers are given this same color; change it in all four places to
            // keep them matching.
            this.expanderSetTorque.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderSetTorque.ForwardFocus = false;
            this.expanderSetTorque.Name = "expanderSetTorque";
            this.expanderSetTorque.SimpleExpander = false;
            // The handler is attached only after ExpandedState has been set, and _expanders is
            // assigned only after this whole method returns. A handler run during this method
            // would pass a null array to OnExpandedStateChanged. After construction, each state
            // change reaches OnExpandedStateChanged together with all four expanders.
            this.expanderSetTorque.ExpandedStateChanged += new System.EventHandler(this.SetTorqueExpandedStateChanged);
            // 
            // panelSetTorque
            // 
            resources.ApplyResources(this.panelSetTorque, "panelSetTorque");
            this.panelSetTorque.Controls.Add(this.panelSetTorque2);
            this.panelSetTorque.Name = "panelSetTorque";
            // 
            // panelSetTorque2
            // 
            resources.ApplyResources(this.panelSetTorque2, "panelSetTorque2");
            this.panelSetTorque2.BackColor = System.Drawing.SystemColors.Window;
            // Row 0 holds the torque or stress selector with its value boxes, and row 1 holds the
            // go button. The velocity and displacement sections repeat this two-row pattern.
            this.panelSetTorque2.Controls.Add(this.panelTorqueOrStress, 0, 0);
            this.panelSetTorque2.Controls.Add(this.buttonGoToTorque, 0, 1);
            this.panelSetTorque2.Name = "panelSetTorque2";
            // 
            // panelTorqueOrStress
            // 
            resources.ApplyResources(this.panelTorqueOrStress, "panelTorqueOrStress");
            this.panelTorqueOrStress.BackColor = System.Drawing.SystemColors.Window;
            this.panelTorqueOrStress.Controls.Add(this.Link_ArTorqueOrStressEntered_N);
            this.panelTorqueOrStress.Controls.Add(this.panelTorqueAndStressValues);
            this.panelTorqueOrStress.Name = "panelTorqueOrStress";
            // 
            // Link_ArTorqueOrStressEntered_N
            // 
            this.Link_ArTorqueOrStressEntered_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArTorqueOrStressEntered_N.FormattingEnabled = true;
            // Item positions carry meaning. ShowOrHideTorqueControls casts SelectedIndex directly
            // to TorqueIndex, so item 0 becomes the TorqueIndex member with value 0 and item 1 the
            // member with value 1. Reordering or inserting items here changes which box appears,
            // and nothing fails at compile time.
            this.Link_ArTorqueOrStressEntered_N.Items.AddRange(new object[] {
            resources.GetString("Link_ArTorqueOrStressEntered_N.Items"),
            resources.GetString("Link_ArTorqueOrStressEntered_N.Items1")});
            resources.ApplyResources(this.Link_ArTorqueOrStressEntered_N, "Link_ArTorqueOrStressEntered_N");
            this.Link_ArTorqueOrStressEntered_N.Name = "Link_ArTorqueOrStressEntered_N";
            // A new selection calls VariableSwitchSelectedIndexChanged with panelSetTorque. That
            // method reruns ShowOrHideControls for all four groups, then moves focus to a text box
            // in panelSetTorque, but only while that panel is visible.
            this.Link_ArTorqueOrStressEntered_N.SelectedIndexChanged += new System.EventHandler(this.TorqueSwitchSelectedIndexChanged);
            // 
            // panelTorqueAndStressValues
            // 
            resources.ApplyResources(this.panelTorqueAndStressValues, "panelTorqueAndStressValues");
            this.panelTorqueAndStressValues.BackColor = System.Drawing.SystemColors.Window;
            // Both value panels stay in the container. ShowOrHideTorqueControls hides the text
            // boxes and unit labels inside them, not these panels themselves.
            this.panelTorqueAndStressValues.Controls.Add(this.panelTorque);
            this.panelTorqueAndStressValues.Controls.Add(this.panelStress);
            this.panelTorqueAndStressValues.Name = "panelTorqueAndStressValues";
            // 
            // panelTorque
            // 
            resources.ApplyResources(this.panelTorque, "panelTorque");
            this.panelTorque.BackColor = System.Drawing.SystemColors.Window;
            this.panelTorque.Controls.Add(this.Link_ArTorqueEntered_E);
            this.panelTorque.Controls.Add(this.Link_ArTorqueEntered_U);
            this.panelTorque.Name = "panelTorque";
            // 
            // Link_ArTorqueEntered_E
            // 
            resources.ApplyResources(this.Link_ArTorqueEntered_E, "Link_ArTorqueEntered_E");
            this.Link_ArTorqueEntered_E.Name = "Link_ArTorqueEntered_E";
            // Each key press here reaches OnKeyPressed with SetTorque, but only the carriage
            // return character acts. For that key, panelHelper.ControlToData is asked to take the
            // box's value. The command is sent and the key marked handled only if ControlToData
            // returns true. Any other key, or a value ControlToData rejects, is left to the
            // TextBox.
            this.Link_ArTorqueEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TorqueEnteredKeyPress);
            // 
            // Link_ArTorqueEntered_U
            // 
            resources.ApplyResources(this.Link_ArTorqueEntered_U, "Link_ArTorqueEntered_U");
            this.Link_ArTorqueEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArTorqueEntered_U.Name = "Link_ArTorqueEntered_U";
            // 
            // panelStress
            // 
            resources.ApplyResources(this.panelStress, "panelStress");
            this.panelStress.BackColor = System.Drawing.SystemColors.Window;
            this.panelStress.Controls.Add(this.Link_ArStressEntered_E);
            this.panelStress.Controls.Add(this.Link_ArStressEntered_U);
            this.panelStress.Name = "panelStress";
            // 
            // Link_ArStressEntered_E
            // 
            resources.ApplyResources(this.Link_ArStressEntered_E, "Link_ArStressEntered_E");
            this.Link_ArStressEntered_E.Name = "Link_ArStressEntered_E";
            // StressEnteredKeyPress sends the same SetTorque command as torque entry; only the box
            // passed to ControlToData differs.
            this.Link_ArStressEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.StressEnteredKeyPress);
            // 
            // Link_ArStressEntered_U
            // 
            resources.ApplyResources(this.Link_ArStressEntered_U, "Link_ArStressEntered_U");
            this.Link_ArStressEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArStressEntered_U.Name = "Link_ArStressEntered_U";
            // 
            // buttonGoToTorque
            // 
            resources.ApplyResources(this.buttonGoToTorque, "buttonGoToTorque");
            this.buttonGoToTorque.BackColor = System.Drawing.SystemColors.Control;
            // All four go buttons on the panel use this same Enter image.
            this.buttonGoToTorque.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonGoToTorque.Name = "buttonGoToTorque";
            // ButtonClicked reads this Tag, converts it to a MotorControlCommand with
            // GetCommandFromTag, and sends it through DoCommand. The text must therefore be one
            // that conversion accepts, and a button with a null Tag does nothing. A click sends
            // the command without calling ControlToData, unlike pressing Enter in the text box.
            this.buttonGoToTorque.Tag = "SetTorque";
            this.buttonGoToTorque.UseVisualStyleBackColor = true;
            this.buttonGoToTorque.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // expanderSetVelocity
            // 
            resources.ApplyResources(this.expanderSetVelocity, "expanderSetVelocity");
            // The velocity section follows the torque pattern. Its expander opens panelSetVelocity
            // and reports changes through SetVelocityExpandedStateChanged.
            this.expanderSetVelocity.AttachedPanel = this.panelSetVelocity;
            this.expanderSetVelocity.BackColor = System.Drawing.Color.Transparent;
            this.expanderSetVelocity.ExclusiveOpen = true;
            this.expanderSetVelocity.ExpandedState = true;
            this.expanderSetVelocity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderSetVelocity.ForwardFocus = false;
            this.expanderSetVelocity.Name = "expanderSetVelocity";
            this.expanderSetVelocity.SimpleExpander = false;
            this.expanderSetVelocity.ExpandedStateChanged += new System.EventHandler(this.SetVelocityExpandedStateChanged);
            // 
            // panelSetVelocity
            // 
            resources.ApplyResources(this.panelSetVelocity, "panelSetVelocity");
            this.panelSetVelocity.Controls.Add(this.panelSetVelocity2);
            this.panelSetVelocity.Name = "panelSetVelocity";
            // 
            // panelSetVelocity2
            // 
            resources.ApplyResources(this.panelSetVelocity2, "panelSetVelocity2");
            this.panelSetVelocity2.BackColor = System.Drawing.SystemColors.Window;
            this.panelSetVelocity2.Controls.Add(this.panelVelocityOrShearRate, 0, 0);
            this.panelSetVelocity2.Controls.Add(this.buttonGoToVelocity, 0, 1);
            this.panelSetVelocity2.Name = "panelSetVelocity2";
            // 
            // panelVelocityOrShearRate
            // 
            resources.ApplyResources(this.panelVelocityOrShearRate, "panelVelocityOrShearRate");
            this.panelVelocityOrShearRate.BackColor = System.Drawing.SystemColors.Window;
            this.panelVelocityOrShearRate.Controls.Add(this.Link_ArVelocityOrShearRateEntered_N);
            this.panelVelocityOrShearRate.Controls.Add(this.panelVelocityAndShearRateValues);
            this.panelVelocityOrShearRate.Name = "panelVelocityOrShearRate";
            // 
            // Link_ArVelocityOrShearRateEntered_N
            // 
            this.Link_ArVelocityOrShearRateEntered_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArVelocityOrShearRateEntered_N.FormattingEnabled = true;
            // ShowOrHideVelocityControls maps item order by casting SelectedIndex to
            // VelocityIndex. Positions 0 and 1 must therefore match that enum's Velocity and
            // ShearRate values.
            this.Link_ArVelocityOrShearRateEntered_N.Items.AddRange(new object[] {
            resources.GetString("Link_ArVelocityOrShearRateEntered_N.Items"),
            resources.GetString("Link_ArVelocityOrShearRateEntered_N.Items1")});
            resources.ApplyResources(this.Link_ArVelocityOrShearRateEntered_N, "Link_ArVelocityOrShearRateEntered_N");
            this.Link_ArVelocityOrShearRateEntered_N.Name = "Link_ArVelocityOrShearRateEntered_N";
            // A new selection calls VariableSwitchSelectedIndexChanged with panelSetVelocity. That
            // method reshows all groups and focuses a text box in that panel if the panel is
            // visible.
            this.Link_ArVelocityOrShearRateEntered_N.SelectedIndexChanged += new System.EventHandler(this.VelocitySwitchSelectedIndexChanged);
            // 
            // panelVelocityAndShearRateValues
            // 
            resources.ApplyResources(this.panelVelocityAndShearRateValues, "panelVelocityAndShearRateValues");
            this.panelVelocityAndShearRateValues.BackColor = System.Drawing.SystemColors.Window;
            this.panelVelocityAndShearRateValues.Controls.Add(this.panelVelocity);
            this.panelVelocityAndShearRateValues.Controls.Add(this.panelShearRate);
            this.panelVelocityAndShearRateValues.Name = "panelVelocityAndShearRateValues";
            // 
            // panelVelocity
            // 
            resources.ApplyResources(this.panelVelocity, "panelVelocity");
            this.panelVelocity.BackColor = System.Drawing.SystemColors.Window;
            this.panelVelocity.Controls.Add(this.Link_ArVelocityEntered_E);
            this.panelVelocity.Controls.Add(this.Link_ArVelocityEntered_U);
            this.panelVelocity.Name = "panelVelocity";
            // 
            // Link_ArVelocityEntered_E
            // 
            resources.ApplyResources(this.Link_ArVelocityEntered_E, "Link_ArVelocityEntered_E");
            this.Link_ArVelocityEntered_E.Name = "Link_ArVelocityEntered_E";
            // Enter in this box sends SetVelocity once ControlToData accepts the value, in the
            // same way as torque entry.
            this.Link_ArVelocityEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.VelocityEnteredKeyPress);
            // 
            // Link_ArVelocityEntered_U
            // 
            resources.ApplyResources(this.Link_ArVelocityEntered_U, "Link_ArVelocityEntered_U");
            this.Link_ArVelocityEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArVelocityEntered_U.Name = "Link_ArVelocityEntered_U";
            // 
            // panelShearRate
            // 
            resources.ApplyResources(this.panelShearRate, "panelShearRate");
            this.panelShearRate.BackColor = System.Drawing.SystemColors.Window;
            this.panelShearRate.Controls.Add(this.Link_ArShearRateEntered_E);
            this.panelShearRate.Controls.Add(this.Link_ArShearRateEntered_U);
            this.panelShearRate.Name = "panelShearRate";
            // 
            // Link_ArShearRateEntered_E
            // 
            resources.ApplyResources(this.Link_ArShearRateEntered_E, "Link_ArShearRateEntered_E");
            this.Link_ArShearRateEntered_E.Name = "Link_ArShearRateEntered_E";
            // Shear rate entry also sends SetVelocity; the two boxes differ only in which control
            // ControlToData reads.
            this.Link_ArShearRateEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ShearRateEnteredKeyPress);
            // 
            // Link_ArShearRateEntered_U
            // 
            resources.ApplyResources(this.Link_ArShearRateEntered_U, "Link_ArShearRateEntered_U");
            this.Link_ArShearRateEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArShearRateEntered_U.Name = "Link_ArShearRateEntered_U";
            // 
            // buttonGoToVelocity
            // 
            resources.ApplyResources(this.buttonGoToVelocity, "buttonGoToVelocity");
            this.buttonGoToVelocity.BackColor = System.Drawing.SystemColors.Control;
            this.buttonGoToVelocity.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonGoToVelocity.Name = "buttonGoToVelocity";
            // GetCommandFromTag in ButtonClicked converts this text, so renaming the tag changes
            // the command this button sends, or stops it from sending a valid one.
            this.buttonGoToVelocity.Tag = "SetVelocity";
            this.buttonGoToVelocity.UseVisualStyleBackColor = true;
            this.buttonGoToVelocity.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // expanderSetDisplacement
            // 
            resources.ApplyResources(this.expanderSetDisplacement, "expanderSetDisplacement");
            // The displacement expander opens panelSetDisplacement and reports changes through
            // SetDisplacementExpandedStateChanged.
            this.expanderSetDisplacement.AttachedPanel = this.panelSetDisplacement;
            this.expanderSetDisplacement.BackColor = System.Drawing.Color.Transparent;
            this.expanderSetDisplacement.ExclusiveOpen = true;
            this.expanderSetDisplacement.ExpandedState = true;
            this.expanderSetDisplacement.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderSetDisplacement.ForwardFocus = false;
            this.expanderSetDisplacement.Name = "expanderSetDisplacement";
            this.expanderSetDisplacement.SimpleExpander = false;
            this.expanderSetDisplacement.ExpandedStateChanged += new System.EventHandler(this.SetDisplacementExpandedStateChanged);
            // 
            // panelSetDisplacement
            // 
            resources.ApplyResources(this.panelSetDisplacement, "panelSetDisplacement");
            this.panelSetDisplacement.Controls.Add(this.panelSetDisplacement2);
            this.panelSetDisplacement.Name = "panelSetDisplacement";
            // 
            // panelSetDisplacement2
            // 
            resources.ApplyResources(this.panelSetDisplacement2, "panelSetDisplacement2");
            this.panelSetDisplacement2.BackColor = System.Drawing.SystemColors.Window;
            this.panelSetDisplacement2.Controls.Add(this.panelDisplacementOrStrain, 0, 0);
            this.panelSetDisplacement2.Controls.Add(this.buttonGoToDisplacement, 0, 1);
            this.panelSetDisplacement2.Name = "panelSetDisplacement2";
            // 
            // panelDisplacementOrStrain
            // 
            resources.ApplyResources(this.panelDisplacementOrStrain, "panelDisplacementOrStrain");
            this.panelDisplacementOrStrain.BackColor = System.Drawing.SystemColors.Window;
            this.panelDisplacementOrStrain.Controls.Add(this.Link_ArDisplacementOrStrainEntered_N);
            this.panelDisplacementOrStrain.Controls.Add(this.panelDisplacementAndStrainValules);
            this.panelDisplacementOrStrain.Name = "panelDisplacementOrStrain";
            // 
            // Link_ArDisplacementOrStrainEntered_N
            // 
            this.Link_ArDisplacementOrStrainEntered_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ArDisplacementOrStrainEntered_N.FormattingEnabled = true;
            // This selector has three items, where the others have two.
            // ShowOrHideDisplacementControls casts SelectedIndex to DisplacementIndex and compares
            // the result with Displacement, Stain and StainPercent. If item 2 is picked, the pair
            // of controls whose member has value 2 shows and the other two pairs hide. If no
            // member has value 2, all six controls hide.
            this.Link_ArDisplacementOrStrainEntered_N.Items.AddRange(new object[] {
            resources.GetString("Link_ArDisplacementOrStrainEntered_N.Items"),
            resources.GetString("Link_ArDisplacementOrStrainEntered_N.Items1"),
            resources.GetString("Link_ArDisplacementOrStrainEntered_N.Items2")});
            resources.ApplyResources(this.Link_ArDisplacementOrStrainEntered_N, "Link_ArDisplacementOrStrainEntered_N");
            this.Link_ArDisplacementOrStrainEntered_N.Name = "Link_ArDisplacementOrStrainEntered_N";
            // A new selection calls VariableSwitchSelectedIndexChanged with panelSetDisplacement.
            // That method reshows all groups and focuses a box in that panel when it is visible.
            this.Link_ArDisplacementOrStrainEntered_N.SelectedIndexChanged += new System.EventHandler(this.DisplacementSwitchSelectedIndexChanged);
            // 
            // panelDisplacementAndStrainValules
            // 
            resources.ApplyResources(this.panelDisplacementAndStrainValules, "panelDisplacementAndStrainValules");
            this.panelDisplacementAndStrainValules.BackColor = System.Drawing.SystemColors.Window;
            // This container holds three value panels, one per selector item.
            // ShowOrHideDisplacementControls toggles the text boxes and labels inside them, not
            // the panels.
            this.panelDisplacementAndStrainValules.Controls.Add(this.panelDisplacement);
            this.panelDisplacementAndStrainValules.Controls.Add(this.panelStrain);
            this.panelDisplacementAndStrainValules.Controls.Add(this.panelPercentStrain);
            this.panelDisplacementAndStrainValules.Name = "panelDisplacementAndStrainValules";
            // 
            // panelDisplacement
            // 
            resources.ApplyResources(this.panelDisplacement, "panelDisplacement");
            this.panelDisplacement.BackColor = System.Drawing.SystemColors.Window;
            this.panelDisplacement.Controls.Add(this.Link_ArDisplacementEntered_E);
            this.panelDisplacement.Controls.Add(this.Link_ArDisplacementEntered_U);
            this.panelDisplacement.Name = "panelDisplacement";
            // 
            // Link_ArDisplacementEntered_E
            // 
            resources.ApplyResources(this.Link_ArDisplacementEntered_E, "Link_ArDisplacementEntered_E");
            this.Link_ArDisplacementEntered_E.Name = "Link_ArDisplacementEntered_E";
            // Enter in the displacement box sends SetDisplacement, but only after ControlToData
            // accepts the typed value.
            this.Link_ArDisplacementEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DisplacementEnteredKeyPress);
            // 
            // Link_ArDisplacementEntered_U
            // 
            resources.ApplyResources(this.Link_ArDisplacementEntered_U, "Link_ArDisplacementEntered_U");
            this.Link_ArDisplacementEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArDisplacementEntered_U.Name = "Link_ArDisplacementEntered_U";
            // 
            // panelStrain
            // 
            resources.ApplyResources(this.panelStrain, "panelStrain");
            this.panelStrain.BackColor = System.Drawing.SystemColors.Window;
            this.panelStrain.Controls.Add(this.Link_ArStrainEntered_E);
            this.panelStrain.Controls.Add(this.Link_ArStrainEntered_U);
            this.panelStrain.Name = "panelStrain";
            // 
            // Link_ArStrainEntered_E
            // 
            resources.ApplyResources(this.Link_ArStrainEntered_E, "Link_ArStrainEntered_E");
            this.Link_ArStrainEntered_E.Name = "Link_ArStrainEntered_E";
            // Strain entry sends the same SetDisplacement command as displacement entry, through
            // StrainEnteredKeyPress.
            this.Link_ArStrainEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.StrainEnteredKeyPress);
            // 
            // Link_ArStrainEntered_U
            // 
            resources.ApplyResources(this.Link_ArStrainEntered_U, "Link_ArStrainEntered_U");
            this.Link_ArStrainEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ArStrainEntered_U.Name = "Link_ArStrainEntered_U";
            // 
            // panelPercentStrain
            // 
            resources.ApplyResources(this.panelPercentStrain, "panelPercentStrain");
            this.panelPercentStrain.BackColor = System.Drawing.SystemColors.Window;
            this.panelPercentStrain.Controls.Add(this.Link_ArStrainPercentEntered_E);
            this.panelPercentStrain.Controls.Add(this.Link_ArStrainPercentEntered_U);
            this.panelPercentStrain.Name = "panelPercentStrain";
            // 
            // Link_ArStrainPercentEntered_E
            // 
            resources.ApplyResources(this.Link_ArStrainPercentEntered_E, "Link_ArStrainPercentEntered_E");
            this.Link_ArStrainPercentEntered_E.Name = "Link_ArStrainPercentEntered_E";
            // Percent strain entry also sends SetDisplacement, through
            // StrainPercentEnteredKeyPress. All three displacement-type boxes therefore share one
            // command.
            this.Link_ArStrainPercentEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.StrainPercentEnteredKeyPress);
            // 
            // Link_ArStrainPercentEntered_U
            // 
            resources.ApplyResources(this.Link_ArStrainPercentEntered_U, "Link_ArStrainPercentEntered_U");
            this.Link_ArStrainPercentEntered_U.Name = "Link_ArStrainPercentEntered_U";
            // 
            // buttonGoToDisplacement
            // 
            resources.ApplyResources(this.buttonGoToDisplacement, "buttonGoToDisplacement");
            this.buttonGoToDisplacement.BackColor = System.Drawing.SystemColors.Control;
            this.buttonGoToDisplacement.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonGoToDisplacement.Name = "buttonGoToDisplacement";
            // ButtonClicked converts this tag with GetCommandFromTag, the same way as the torque
            // and velocity go buttons.
            this.buttonGoToDisplacement.Tag = "SetDisplacement";
            this.buttonGoToDisplacement.UseVisualStyleBackColor = true;
            this.buttonGoToDisplacement.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // expanderOptions
            // 
            resources.ApplyResources(this.expanderOptions, "expanderOptions");
            // The options expander opens panelOptions, which holds both the motor mode selector
            // and the counter rotation group.
            this.expanderOptions.AttachedPanel = this.panelOptions;
            this.expanderOptions.BackColor = System.Drawing.Color.Transparent;
            this.expanderOptions.ExclusiveOpen = true;
            this.expanderOptions.ExpandedState = true;
            this.expanderOptions.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderOptions.ForwardFocus = false;
            this.expanderOptions.Name = "expanderOptions";
            this.expanderOptions.SimpleExpander = false;
            this.expanderOptions.ExpandedStateChanged += new System.EventHandler(this.OptionsExpandedStateChanged);
            // 
            // panelOptions
            // 
            this.panelOptions.Controls.Add(this.panelMotorMode);
            this.panelOptions.Controls.Add(this.counterRotationGroupBox);
            resources.ApplyResources(this.panelOptions, "panelOptions");
            this.panelOptions.Name = "panelOptions";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ARMotorModeEntered_E
            // 
            this.Link_ARMotorModeEntered_E.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_ARMotorModeEntered_E.FormattingEnabled = true;
            resources.ApplyResources(this.Link_ARMotorModeEntered_E, "Link_ARMotorModeEntered_E");
            this.Link_ARMotorModeEntered_E.Name = "Link_ARMotorModeEntered_E";
            this.Link_ARMotorModeEntered_E.SelectedIndexChanged += new System.EventHandler(this.MotorModeSelectedIndexChanged);
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            // The order here is the display order. EnableControls passes this Items collection to
            // ApplicationHelper.CommandRouter.CheckAllVisibleButtons each time the control state
            // is updated.
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonStopMotor,
            this.toolStripButtonClampSpindle,
            this.toolStripButtonZeroDisplacement,
            this.toolStripButtonStartManualOscillation,
            this.toolStripButtonGoToDefaultPosition,
            this.toolStripButton1});
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonStopMotor
            // 
            this.toolStripButtonStopMotor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStopMotor.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gear_stop_16;
            resources.ApplyResources(this.toolStripButtonStopMotor, "toolStripButtonStopMotor");
            this.toolStripButtonStopMotor.Name = "toolStripButtonStopMotor";
            // ButtonClicked handles each toolbar item's Tag in its ToolStripItem branch and
            // converts it the same way as the Button tags; this one gives StopRotation.
            this.toolStripButtonStopMotor.Tag = "StopRotation";
            this.toolStripButtonStopMotor.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripButtonClampSpindle
            // 
            this.toolStripButtonClampSpindle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonClampSpindle.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gear_lock;
            resources.ApplyResources(this.toolStripButtonClampSpindle, "toolStripButtonClampSpindle");
            this.toolStripButtonClampSpindle.Name = "toolStripButtonClampSpindle";
            // On Load, and whenever the motor control raises SpindleLockedChanged, the tooltip
            // from the resources is replaced. UpdateClampSpindleToolTip picks
            // UnClampSpindleTooltip while SpindleLocked is true and ClampSpindleTooltip otherwise.
            // The tag stays the same in both states, so the same command is sent either way.
            this.toolStripButtonClampSpindle.Tag = "ToggleClampSpindle";
            this.toolStripButtonClampSpindle.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripButtonZeroDisplacement
            // 
            this.toolStripButtonZeroDisplacement.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonZeroDisplacement.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.zerodisplacement;
            resources.ApplyResources(this.toolStripButtonZeroDisplacement, "toolStripButtonZeroDisplacement");
            this.toolStripButtonZeroDisplacement.Name = "toolStripButtonZeroDisplacement";
            this.toolStripButtonZeroDisplacement.Tag = "ZeroDisplacement";
            this.toolStripButtonZeroDisplacement.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripButtonStartManualOscillation
            // 
            this.toolStripButtonStartManualOscillation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonStartManualOscillation.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.sinewaveblack16;
            resources.ApplyResources(this.toolStripButtonStartManualOscillation, "toolStripButtonStartManualOscillation");
            this.toolStripButtonStartManualOscillation.Name = "toolStripButtonStartManualOscillation";
            // The instrument constructor sets this button's Visible from
            // CheckIfSupportsTestType(ProcedureType.Oscillation). The parameterless constructor
            // leaves it as set here.
            this.toolStripButtonStartManualOscillation.Tag = "StartManualOscillation";
            this.toolStripButtonStartManualOscillation.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripButtonGoToDefaultPosition
            // 
            this.toolStripButtonGoToDefaultPosition.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonGoToDefaultPosition.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gear_line;
            resources.ApplyResources(this.toolStripButtonGoToDefaultPosition, "toolStripButtonGoToDefaultPosition");
            this.toolStripButtonGoToDefaultPosition.Name = "toolStripButtonGoToDefaultPosition";
            this.toolStripButtonGoToDefaultPosition.Tag = "GoToDefaultMotorPosition";
            this.toolStripButtonGoToDefaultPosition.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.gearMoveToZero;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // The tag, not the field name, shows what this toolbar button sends:
            // GoToHeadAlignmentPosition, converted by ButtonClicked.
            this.toolStripButton1.Tag = "GoToHeadAlignmentPosition";
            this.toolStripButton1.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // panelMotorMode
            // 
            resources.ApplyResources(this.panelMotorMode, "panelMotorMode");
            this.panelMotorMode.Controls.Add(this.label2);
            this.panelMotorMode.Controls.Add(this.Link_ARMotorModeEntered_E);
            this.panelMotorMode.Name = "panelMotorMode";
            // 
            // counterRotationGroupBox
            // 
            this.counterRotationGroupBox.Controls.Add(this.buttonSetCounterRotation);
            this.counterRotationGroupBox.Controls.Add(this.counterRotationPanel);
            resources.ApplyResources(this.counterRotationGroupBox, "counterRotationGroupBox");
            this.counterRotationGroupBox.Name = "counterRotationGroupBox";
            // TabStop false keeps the group box itself out of the tab order, so Tab moves only
            // among the controls inside it.
            this.counterRotationGroupBox.TabStop = false;
            // 
            // counterRotationPanel
            // 
            resources.ApplyResources(this.counterRotationPanel, "counterRotationPanel");
            // The flow panel holds three parts in this order: the current ratio display, the ratio
            // entry box with its labels, and the slider.
            this.counterRotationPanel.Controls.Add(this.counterRotationCurrentPanel);
            this.counterRotationPanel.Controls.Add(this.counterRotationEntryPanel);
            this.counterRotationPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatioEntered__E);
            this.counterRotationPanel.Name = "counterRotationPanel";
            // 
            // counterRotationCurrentPanel
            // 
            resources.ApplyResources(this.counterRotationCurrentPanel, "counterRotationCurrentPanel");
            this.counterRotationCurrentPanel.Controls.Add(this.label7);
            // The current ratio is shown in a Label, so it cannot be edited, and EnableControls
            // leaves it alone.
            this.counterRotationCurrentPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatio_E);
            this.counterRotationCurrentPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatio_U);
            this.counterRotationCurrentPanel.Name = "counterRotationCurrentPanel";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Link_ArMicroscopeCounterRotationRatio_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatio_E, "Link_ArMicroscopeCounterRotationRatio_E");
            // MotorPanelLoad and Microscope_CounterRotationChanged both write the microscope's
            // CounterRotationRatio into the scalar ArMicroscopeCounterRotationRatio, which shares
            // this label's name stem. Both writes happen inside a Transaction on ControlScalars.
            this.Link_ArMicroscopeCounterRotationRatio_E.Name = "Link_ArMicroscopeCounterRotationRatio_E";
            // 
            // Link_ArMicroscopeCounterRotationRatio_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatio_U, "Link_ArMicroscopeCounterRotationRatio_U");
            this.Link_ArMicroscopeCounterRotationRatio_U.Name = "Link_ArMicroscopeCounterRotationRatio_U";
            // 
            // counterRotationEntryPanel
            // 
            resources.ApplyResources(this.counterRotationEntryPanel, "counterRotationEntryPanel");
            this.counterRotationEntryPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatioEntered_D);
            this.counterRotationEntryPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatioEntered_E);
            this.counterRotationEntryPanel.Controls.Add(this.Link_ArMicroscopeCounterRotationRatioEntered_U);
            this.counterRotationEntryPanel.Name = "counterRotationEntryPanel";
            // 
            // Link_ArMicroscopeCounterRotationRatioEntered_D
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatioEntered_D, "Link_ArMicroscopeCounterRotationRatioEntered_D");
            this.Link_ArMicroscopeCounterRotationRatioEntered_D.Name = "Link_ArMicroscopeCounterRotationRatioEntered_D";
            // 
            // Link_ArMicroscopeCounterRotationRatioEntered_E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatioEntered_E, "Link_ArMicroscopeCounterRotationRatioEntered_E");
            // EnableControls enables this entry box, the slider and the set button only when
            // Instrument is set, is master, and is neither busy nor running. Otherwise all three
            // are disabled.
            this.Link_ArMicroscopeCounterRotationRatioEntered_E.Name = "Link_ArMicroscopeCounterRotationRatioEntered_E";
            // 
            // Link_ArMicroscopeCounterRotationRatioEntered_U
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatioEntered_U, "Link_ArMicroscopeCounterRotationRatioEntered_U");
            this.Link_ArMicroscopeCounterRotationRatioEntered_U.Name = "Link_ArMicroscopeCounterRotationRatioEntered_U";
            // 
            // Link_ArMicroscopeCounterRotationRatioEntered__E
            // 
            resources.ApplyResources(this.Link_ArMicroscopeCounterRotationRatioEntered__E, "Link_ArMicroscopeCounterRotationRatioEntered__E");
            // The slider's Maximum is 100 with a tick every 10 units. From the TrackBar's default
            // minimum of 0, that gives 11 marks: 0, 10, 20 and so on up to 100.
            this.Link_ArMicroscopeCounterRotationRatioEntered__E.Maximum = 100;
            this.Link_ArMicroscopeCounterRotationRatioEntered__E.Name = "Link_ArMicroscopeCounterRotationRatioEntered__E";
            this.Link_ArMicroscopeCounterRotationRatioEntered__E.TickFrequency = 10;
            // 
            // buttonSetCounterRotation
            // 
            resources.ApplyResources(this.buttonSetCounterRotation, "buttonSetCounterRotation");
            this.buttonSetCounterRotation.BackColor = System.Drawing.SystemColors.Control;
            this.buttonSetCounterRotation.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.Enter;
            this.buttonSetCounterRotation.Name = "buttonSetCounterRotation";
            this.buttonSetCounterRotation.Tag = "SetCounterRotation";
            this.buttonSetCounterRotation.UseVisualStyleBackColor = true;
            this.buttonSetCounterRotation.Click += new System.EventHandler(this.ButtonClicked);
            // 
            // MotorPanel
            // 
            resources.ApplyResources(this, "$this");
            // With Font scaling, the whole control tree resizes in proportion when the font in use
            // differs from the one the resources were laid out with.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.toolStripContainer);
            // The name reuses KeyStr, the same constant the instrument constructor passes to the
            // base class, so the control name and the panel key match.
            this.Name = MotorPanel.KeyStr;
            // MotorPanelLoad runs only when Instrument is set. It copies the microscope ratios
            // into the control scalars, updates visibility and enabling, starts the motor control
            // refresh that Disconnect stops, and sets the clamp tooltip.
            this.Load += new System.EventHandler(this.MotorPanelLoad);
            // Layout resumes from the outside in. Each ResumeLayout(false) lifts the suspension
            // without forcing an immediate pass, and the PerformLayout calls that follow lay out
            // the containers that need it.
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            // The top tool strip panel is laid out now, so the toolbar has its final size before
            // the container around it resumes.
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelSetTorque.ResumeLayout(false);
            this.panelSetTorque.PerformLayout();
            this.panelSetTorque2.ResumeLayout(false);
            this.panelSetTorque2.PerformLayout();
            this.panelTorqueOrStress.ResumeLayout(false);
            this.panelTorqueOrStress.PerformLayout();
            this.panelTorqueAndStressValues.ResumeLayout(false);
            this.panelTorqueAndStressValues.PerformLayout();
            this.panelTorque.ResumeLayout(false);
            this.panelTorque.PerformLayout();
            this.panelStress.ResumeLayout(false);
            this.panelStress.PerformLayout();
            this.panelSetVelocity.ResumeLayout(false);
            this.panelSetVelocity.PerformLayout();
            this.panelSetVelocity2.ResumeLayout(false);
            this.panelSetVelocity2.PerformLayout();
            this.panelVelocityOrShearRate.ResumeLayout(false);
            this.panelVelocityOrShearRate.PerformLayout();
            this.panelVelocityAndShearRateValues.ResumeLayout(false);
            this.panelVelocityAndShearRateValues.PerformLayout();
            this.panelVelocity.ResumeLayout(false);
            this.panelVelocity.PerformLayout();
            this.panelShearRate.ResumeLayout(false);
            this.panelShearRate.PerformLayout();
            this.panelSetDisplacement.ResumeLayout(false);
            this.panelSetDisplacement.PerformLayout();
            this.panelSetDisplacement2.ResumeLayout(false);
            this.panelSetDisplacement2.PerformLayout();
            this.panelDisplacementOrStrain.ResumeLayout(false);
            this.panelDisplacementOrStrain.PerformLayout();
            this.panelDisplacementAndStrainValules.ResumeLayout(false);
            this.panelDisplacementAndStrainValules.PerformLayout();
            this.panelDisplacement.ResumeLayout(false);
            this.panelDisplacement.PerformLayout();
            this.panelStrain.ResumeLayout(false);
            this.panelStrain.PerformLayout();
            this.panelPercentStrain.ResumeLayout(false);
            this.panelPercentStrain.PerformLayout();
            this.panelOptions.ResumeLayout(false);
            this.panelOptions.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelMotorMode.ResumeLayout(false);
            this.panelMotorMode.PerformLayout();
            this.counterRotationGroupBox.ResumeLayout(false);
            this.counterRotationGroupBox.PerformLayout();
            this.counterRotationPanel.ResumeLayout(false);
            this.counterRotationPanel.PerformLayout();
            this.counterRotationCurrentPanel.ResumeLayout(false);
            this.counterRotationCurrentPanel.PerformLayout();
            this.counterRotationEntryPanel.ResumeLayout(false);
            this.counterRotationEntryPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Link_ArMicroscopeCounterRotationRatioEntered__E)).EndInit();
            // The panel's own layout resumes last, after every child and the TrackBar's EndInit,
            // so that single pass sees the finished tree.
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Fills the panel and splits it into the top toolbar area and the content panel that holds
        /// panelMain.
        /// </summary>
        private System.Windows.Forms.ToolStripContainer toolStripContainer;

        /// <summary>
        /// The toolbar whose items EnableControls passes to the command router.
        /// </summary>
        private CalroVex.Utils.ToolStripNoDrag toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonStopMotor;
        /// <summary>
        /// Returned by the MasterForm override as the control the base class uses to place the
        /// panel state.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel panelMain;
        /// <summary>
        /// Its tooltip follows the spindle's locked state through UpdateClampSpindleToolTip.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonClampSpindle;
        private System.Windows.Forms.ToolStripButton toolStripButtonZeroDisplacement;
        /// <summary>
        /// Shown only when the instrument supports the Oscillation test type, as the instrument
        /// constructor decides.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonStartManualOscillation;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoToDefaultPosition;
        /// <summary>
        /// Sends GoToHeadAlignmentPosition through its Tag.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// One of the four expanders gathered into _expanders for CloseAllExpanders and
        /// OnExpandedStateChanged.
        /// </summary>
        private CalroVex.Misc.CustomControls.ControlExpander expanderSetTorque;
        private System.Windows.Forms.TableLayoutPanel panelSetTorque2;
        private System.Windows.Forms.FlowLayoutPanel panelTorqueOrStress;
        /// <summary>
        /// Its SelectedIndex is cast to TorqueIndex, so the order of its items matters.
        /// </summary>
        private System.Windows.Forms.ComboBox Link_ArTorqueOrStressEntered_N;
        private System.Windows.Forms.Panel panelTorqueAndStressValues;
        private System.Windows.Forms.Panel panelTorque;
        private System.Windows.Forms.Label Link_ArTorqueEntered_U;
        private System.Windows.Forms.TextBox Link_ArTorqueEntered_E;
        private System.Windows.Forms.Panel panelStress;
        private System.Windows.Forms.Label Link_ArStressEntered_U;
        private System.Windows.Forms.TextBox Link_ArStressEntered_E;
        private System.Windows.Forms.Button buttonGoToTorque;
        private CalroVex.Misc.CustomControls.ControlExpander expanderSetVelocity;
        private System.Windows.Forms.Panel panelSetVelocity;
        private System.Windows.Forms.TableLayoutPanel panelSetVelocity2;
        private System.Windows.Forms.FlowLayoutPanel panelVelocityOrShearRate;
        /// <summary>
        /// Its SelectedIndex is cast to VelocityIndex to choose between the velocity and shear rate
        /// boxes.
        /// </summary>
        private System.Windows.Forms.ComboBox Link_ArVelocityOrShearRateEntered_N;
        private System.Windows.Forms.Panel panelVelocityAndShearRateValues;
        private System.Windows.Forms.Panel panelVelocity;
        private System.Windows.Forms.TextBox Link_ArVelocityEntered_E;
        private System.Windows.Forms.Panel panelShearRate;
        private System.Windows.Forms.Label Link_ArShearRateEntered_U;
        private System.Windows.Forms.Label Link_ArVelocityEntered_U;
        private System.Windows.Forms.TextBox Link_ArShearRateEntered_E;
        private System.Windows.Forms.Button buttonGoToVelocity;
        private CalroVex.Misc.CustomControls.ControlExpander expanderSetDisplacement;
        private System.Windows.Forms.Panel panelSetDisplacement;
        private System.Windows.Forms.TableLayoutPanel panelSetDisplacement2;
        private System.Windows.Forms.FlowLayoutPanel panelDisplacementOrStrain;
        /// <summary>
        /// Its SelectedIndex is cast to DisplacementIndex to pick one of three box pairs.
        /// </summary>
        private System.Windows.Forms.ComboBox Link_ArDisplacementOrStrainEntered_N;
        private System.Windows.Forms.Panel panelDisplacementAndStrainValules;
        private System.Windows.Forms.Panel panelDisplacement;
        private System.Windows.Forms.TextBox Link_ArDisplacementEntered_E;
        private System.Windows.Forms.Panel panelStrain;
        private System.Windows.Forms.Panel panelPercentStrain;
        private System.Windows.Forms.TextBox Link_ArStrainEntered_E;
        private System.Windows.Forms.Label Link_ArStrainPercentEntered_U;
        private System.Windows.Forms.Label Link_ArDisplacementEntered_U;
        private System.Windows.Forms.TextBox Link_ArStrainPercentEntered_E;
        private System.Windows.Forms.Label Link_ArStrainEntered_U;
        private System.Windows.Forms.Button buttonGoToDisplacement;
        private CalroVex.Misc.CustomControls.ControlExpander expanderOptions;
        private System.Windows.Forms.FlowLayoutPanel panelOptions;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its SelectedIndex is the argument sent with SetMotorMode whenever Initializing is false.
        /// </summary>
        private System.Windows.Forms.ComboBox Link_ARMotorModeEntered_E;
        private System.Windows.Forms.Panel panelSetTorque;
        private System.Windows.Forms.FlowLayoutPanel panelMotorMode;
        /// <summary>
        /// Visible only while a microscope is selected that reports counter rotation as available.
        /// </summary>
        private System.Windows.Forms.GroupBox counterRotationGroupBox;
        private System.Windows.Forms.FlowLayoutPanel counterRotationPanel;
        private System.Windows.Forms.FlowLayoutPanel counterRotationCurrentPanel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label Link_ArMicroscopeCounterRotationRatio_E;
        private System.Windows.Forms.Label Link_ArMicroscopeCounterRotationRatio_U;
        private System.Windows.Forms.FlowLayoutPanel counterRotationEntryPanel;
        private System.Windows.Forms.Label Link_ArMicroscopeCounterRotationRatioEntered_D;
        private System.Windows.Forms.TextBox Link_ArMicroscopeCounterRotationRatioEntered_E;
        private System.Windows.Forms.Label Link_ArMicroscopeCounterRotationRatioEntered_U;
        /// <summary>
        /// Enabled and disabled together with the ratio entry box and buttonSetCounterRotation.
        /// </summary>
        private System.Windows.Forms.TrackBar Link_ArMicroscopeCounterRotationRatioEntered__E;
        private System.Windows.Forms.Button buttonSetCounterRotation;

    }
}
