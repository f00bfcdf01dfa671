namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
{
   using System;
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.Drawing;
   using System.Windows.Forms;

   using CalroVex.CommonComponents.General;
   using CalroVex.CommonComponents.InstrumentAres;
   using CalroVex.CommonComponents.InstrumentAresG3;
   using TartScalarIds = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
   using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
   using CalroVex.CommonComponents.TartUI.Properties;
   using CalroVex.Misc.CustomControls;
   using CalroVex.Utils;

   public class TemperaturePanel : ARESControlPanelBase
   {
   #region Windows Form Designer generated code
      public const string KeyStr = "TemperaturePanel";                  // Used to do Save complete app, we need this key

      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private ToolStripButton envOnBtn;
      private ToolStripSeparator toolStripSeparator2;
      private ToolStripSeparator toolStripSeparator3;
      private ToolStripNoDrag toolStrip1;
      private ToolStripButton buttonToggleOvenLight;
      private ToolStripButton OptionButton;
      private Panel panel1;
      private ControlExpander expanderAdvanced;
      private ToolStripContainer toolStripContainer1;
      private Panel mainPanel;
      private Button buttonSetPoint;
      private Label Link_TempCntrlSetPtCmdG_U;
      private TextBox Link_TempCntrlSetPtCmdG_E;
      private Label Link_TempCntrlSetPtCmdG_D;
      private GroupBox groupBox1;
      private Label Link_TemperaturePanelStatus2_E;
      private Label Link_TemperaturePanelStatus_E;
      private readonly char[] splitChars = new char[] { '|' };
      private Panel panel2;
      private Label tempDes;
      private CheckBox ln2RapidCheck;
      private CheckBox ln2FillCheck;
      private ComboBox fcoLN2OptCombo;
      private ComboBox fcoOptCombo;
      private ComboBox fcoChillerCombo;
      private CheckBox chillerOnChk;
      /// <summary>
      /// The order must match the item order of the three device combos. A combo's SelectedIndex is
      /// used directly as an index into this array, both when reading the state and when sending a
      /// command.
      /// </summary>
      private readonly TempControlCmd[] deviceCmd =
         {
                TempControlCmd.Oven_Solenoid,
                TempControlCmd.FCO_Standard,
                TempControlCmd.FCO_Chiller,
                TempControlCmd.LG_Solenoid,
                TempControlCmd.GOF_Solenoid,
                TempControlCmd.None
            };

      #endregion

      /// <summary>
      /// Instrument temp control
      /// </summary>
      private readonly ITempControl tempCntrl;

      /// <summary>
      /// Last state of the ovenlight
      /// </summary>
      private bool lastOvenlightState = false;
      private bool lastTempOn = false;
      private string[] tempCntrlStatStr;
      private string[] tempDeviceStr;
      private int tempDeviceSkipCnt;
      private bool tempComboOpen;
      private bool inComboUpdate;

      #region Constructors and Destructors
      /// <summary>
      /// Initializes a new instance of the <see cref="TemperaturePanel"/> class. 
      /// </summary>
      /// <param name="instrument">Instrument displayed in this control panel.</param>
      public TemperaturePanel(AresG3Instrument instrument)
         : base(KeyStr, instrument)
      {
         InitializeComponent();
         OptionButton.Click += new EventHandler(OptionButton_Click);
         // The tag names the options page to open, built from the menu command and the panel name
         // with the menu parameter separator between them.
         OptionButton.Tag = "ToolsOptions" + MenuItemWrapper.ParameterSeperator + CalroVex.CommonComponents.TartUI.Options.AresMainOptions.PanelName;
         this.buttonToggleOvenLight.ToolTipText = Resources.LightOnOven;
         tempCntrl = instrument.TempControl;

         // The designer may leave components null. A container is created here so the panel helper
         // has one, and Dispose releases it.
         if (components == null)
         {
            components = new Container();
         }

         this.InitializePanelHelper(instrument, components);

         calcComboWidth(fcoChillerCombo);
         // The designer leaves the advanced section expanded; at run time it starts collapsed.
         expanderAdvanced.ExpandedState = false;
         setOvenLight(true);
         setTempButton(true);
      }

      #endregion

      /// <summary>
      /// Returns this panels main form. Used to calculate link demands.
      /// </summary>
      protected override Control MasterForm => mainPanel;

      /// <summary>
      /// Function controlling toggling of ovenlight.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void buttonToggleOvenLight_Click(object sender, System.EventArgs e)
      {
         this.tempCntrl.DoCmd(TempControlCmd.Toggle_OvenLight);
      }

      /// <summary>
      /// Sets the visual state of the Ovenlight button.
      /// </summary>
      /// <param name="firstTime"></param>
      private void setOvenLight(bool firstTime)
      {
         bool newState = ((AresG3TemperatureControl)this.tempCntrl).OvenLightOn;
         // firstTime forces the image and tooltip to be set even when the state equals the initial
         // false.
         if (newState != this.lastOvenlightState || firstTime)
         {
            this.lastOvenlightState = newState;
            this.buttonToggleOvenLight.Visible = false;
            this.buttonToggleOvenLight.Image = lastOvenlightState ? Resources.lightbulb_off : Resources.lightbulb_on;
            this.buttonToggleOvenLight.ToolTipText = this.lastOvenlightState ?
                                                        Resources.LightOffOven : Resources.LightOnOven;
            this.buttonToggleOvenLight.Visible = true;
         }
      }

      #region properties
      /// <summary>
      /// Any status other than Off counts as on, including LN2insufficient.
      /// </summary>
      private bool isTempOn => this.tempCntrl.TempStat != TempControlStat.Off;
      #endregion
      private void setTempButton(bool firstTime)
      {
         // Enabled is set on every call, outside the change check. The LN2insufficient status can
         // therefore disable the button without the on/off state changing.
         this.envOnBtn.Enabled = this.tempCntrl.TempStat != TempControlStat.LN2insufficient;
         bool newState = this.isTempOn;
         if (newState != this.lastTempOn || firstTime)
         {
            this.lastTempOn = newState;
            this.envOnBtn.Visible = false;
            this.envOnBtn.Image = lastTempOn ? Resources.temp_disable : Resources.environmental_small;
            this.envOnBtn.ToolTipText = this.lastTempOn ?
                                                        Resources.TemperatureControlPanelOvenOff : Resources.TemperatureControlPanelOvenOn;
            this.envOnBtn.Visible = true;
         }
      }

      /// <summary>
      /// Function that is called when the apply button is pressed
      /// Validates the set point control before sending the command.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void buttonSetPoint_Click(object sender, EventArgs e)
      {
         // Validate input
         if (this.tempCntrl != null &&
             !HasErrors(Link_TempCntrlSetPtCmdG_E))
         {
            ((AresG3TemperatureControl)this.tempCntrl).DoFCOOpt(TempFCOOpt.Oven);
         }
      }

      private string buildStatusString()
      {

         // The resource lists are split once and cached. Empty entries are dropped, so the lists
         // hold only non-empty texts, and the position of each text is the enum value it stands
         // for.
         if (tempCntrlStatStr == null)
         {
            string[] strs = Resources.TempControlStatStr.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            tempCntrlStatStr = strs;
         }

         if (tempDeviceStr == null)
         {
            string[] strs = Resources.TempDeviceTypeStr.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
            tempDeviceStr = strs;
         }

         int stat = (int)tempCntrl.TempStat;
         // A status value with no matching text falls back to the first entry of the list.
         string statStr = (stat < tempCntrlStatStr.Length) ? tempCntrlStatStr[stat] : tempCntrlStatStr[0];
         int dev = (int)tempCntrl.TempDevice;
         // For an immersion setup on FCO, the device text is taken from LSTImmersionFluidCooling
         // instead of the reported device.
         if (tempCntrl.IsFCOImmersion && tempCntrl.IsFCO)
            dev = (int)TempDeviceType.LSTImmersionFluidCooling;
         string devStr = (dev < tempDeviceStr.Length) ? tempDeviceStr[dev] : tempDeviceStr[0]; ;

         // With the chiller option, the same device text is reused with "LN2" replaced by
         // "Chiller".
         if (tempCntrl.LN2Opt == OvenLN2Opt.Chiller)
            devStr = devStr.Replace("LN2", "Chiller");

         return string.Format("{0} : {1}", devStr, statStr);
      }

      /// <summary>
      /// Update the state of all of the controls on the control panel.
      /// </summary>
      protected override void UpdateControlsState()
      {
         ((SuperValue)((IInstrControlBase)this.tempCntrl).Bucket[TartScalarIds.TemperaturePanelStatus]).SetValue(buildStatusString());
         this.setOvenLight(false);
         this.setTempButton(false);
         updateTempDeviceCombo();
      }

      const int DelaySkipCntBeforeRefresh = 5;

      private void updateTempDeviceCombo()
      {
         // While a dropdown is open, the list is not refreshed, so the selection does not change
         // under the user.
         if (tempComboOpen) return;

         // After a command is sent from this panel, the next DelaySkipCntBeforeRefresh refreshes
         // leave the checkboxes and combos alone. The instrument state read back may not yet show
         // the new command, and would otherwise reset the user's choice.
         if (tempDeviceSkipCnt > 0) { tempDeviceSkipCnt--; return; }

         LN2Status ln2Status = tempCntrl.LN2Stat;
         int ln2i = (int)ln2Status;
         // Set while the controls are filled from instrument state, so the CheckedChanged and
         // SelectedIndexChanged handlers send no command. It must be cleared again at the end of
         // this method, or user input stays ignored.
         inComboUpdate = true;
         ln2FillCheck.Visible = tempCntrl.LN2Opt != OvenLN2Opt.No && tempCntrl.LN2Opt != OvenLN2Opt.Chiller;
         // Uses the numeric order of LN2Status: every status from LN2Tank_Filling through
         // LN2_RapidChill counts as on.
         ln2FillCheck.Checked = ln2i >= (int)LN2Status.LN2Tank_Filling && ln2i <= (int)LN2Status.LN2_RapidChill;
         ln2FillCheck.Enabled = tempCntrl.IsFCO && !tempCntrl.IsFCOLN2;
         chillerOnChk.Visible = tempCntrl.LN2Opt == OvenLN2Opt.Chiller;
         chillerOnChk.Checked = ln2i >= (int)LN2Status.LN2Tank_Filling && ln2i <= (int)LN2Status.LN2_RapidChill;
         chillerOnChk.Enabled = tempCntrl.TempDevice != TempDeviceType.GOF;

         ln2RapidCheck.Visible = tempCntrl.IsFCOLN2 && tempCntrl.LN2Opt != OvenLN2Opt.Chiller &&
                                 (ln2Status == LN2Status.LN2Tank_Filled ||
                                  ln2Status == LN2Status.CompLN2Cooling ||
                                  ln2Status == LN2Status.LN2_RapidChill);
         ln2RapidCheck.Checked = ln2Status == LN2Status.LN2_RapidChill;

         fcoChillerCombo.Visible = tempCntrl.IsFCO && tempCntrl.LN2Opt == OvenLN2Opt.Chiller;
         fcoLN2OptCombo.Visible = tempCntrl.IsFCO && (tempCntrl.LN2Opt == OvenLN2Opt.DewarAttached || tempCntrl.LN2Opt == OvenLN2Opt.Fixed);
         fcoOptCombo.Visible = tempCntrl.IsFCO && tempCntrl.LN2Opt == OvenLN2Opt.No;
         // Finds the position of the first checked command in deviceCmd. Example: FCO_Chiller
         // checked and nothing before it, so i = 2. If nothing is checked, i ends at
         // deviceCmd.Length (6).
         int i = 0;
         foreach (TempControlCmd dcmd in deviceCmd)
         {
            if (tempCntrl.IsTempCmdChecked(dcmd)) { break; }
            i++;
         }


         // Each combo gets the index only if it has that many items. Otherwise its selection is
         // left as it was. fcoOptCombo has 3 items, so i = 3 or more does not change it.
         if (i < fcoLN2OptCombo.Items.Count) fcoLN2OptCombo.SelectedIndex = i;
         if (i < fcoOptCombo.Items.Count) fcoOptCombo.SelectedIndex = i;
         if (i < fcoChillerCombo.Items.Count) fcoChillerCombo.SelectedIndex = i;

         inComboUpdate = false;
      }

      private void onTempDeviceComboChng(object sender, EventArgs e)
      {
         if (sender is ComboBox && !inComboUpdate)
         {
            ComboBox cb = sender as ComboBox;
            int i = cb.SelectedIndex;

            // An index past the end of deviceCmd sends no command.
            if (cb.SelectedIndex < deviceCmd.Length)
            {
               TempControlCmd cmd = deviceCmd[i];
               this.tempCntrl.DoCmd(cmd);
               tempDeviceSkipCnt = DelaySkipCntBeforeRefresh;
            }
         }
      }

      private void onTempDeviceDropDown(object sender, EventArgs e)
      {
         tempComboOpen = true;
      }
      private void onTempDeviceDropDownClosed(object sender, EventArgs e)
      {
         tempComboOpen = false;
      }

      private void evnOnBtnClick(object sender, EventArgs e)
      {
         // Sends the opposite of the current state. The button image itself is only updated on the
         // next refresh.
         this.tempCntrl.DoCmd(this.isTempOn ? TempControlCmd.OvenOff : TempControlCmd.OvenOn);
      }

      private void onLN2FillChk(object sender, EventArgs e)
      {
         if (!inComboUpdate)
         {
            LN2Status ln2Status = tempCntrl.LN2Stat;
            // The fill and chiller checkboxes both send the same command; the instrument decides
            // the resulting state.
            this.tempCntrl.DoCmd(TempControlCmd.LN2_OptFlash);
            tempDeviceSkipCnt = DelaySkipCntBeforeRefresh;
         }
      }

      private void onLN2RapidChk(object sender, EventArgs e)
      {
         if (!inComboUpdate)
         {
            this.tempCntrl.DoCmd(TempControlCmd.LN2_Rapid);
            tempDeviceSkipCnt = DelaySkipCntBeforeRefresh;
         }

      }

      private void OnSetPointKeyPress(object sender, KeyPressEventArgs e)
      {
         if (e.KeyChar == '\r')
         {
            // Enter first pushes the text box into the linked data. The set point is applied only
            // if that succeeds.
            if (base.panelHelper.ControlToData((sender as TextBox)))
            {
               this.buttonSetPoint.PerformClick();
            }
         }
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">True if resources to be released.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemperaturePanel));
         this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
         this.mainPanel = new System.Windows.Forms.Panel();
         this.panel2 = new System.Windows.Forms.Panel();
         this.Link_TempCntrlSetPtCmdG_E = new System.Windows.Forms.TextBox();
         this.Link_TempCntrlSetPtCmdG_D = new System.Windows.Forms.Label();
         this.Link_TempCntrlSetPtCmdG_U = new System.Windows.Forms.Label();
         this.buttonSetPoint = new System.Windows.Forms.Button();
         this.panel1 = new System.Windows.Forms.Panel();
         this.chillerOnChk = new System.Windows.Forms.CheckBox();
         this.fcoChillerCombo = new System.Windows.Forms.ComboBox();
         this.fcoOptCombo = new System.Windows.Forms.ComboBox();
         this.ln2RapidCheck = new System.Windows.Forms.CheckBox();
         this.ln2FillCheck = new System.Windows.Forms.CheckBox();
         this.fcoLN2OptCombo = new System.Windows.Forms.ComboBox();
         this.tempDes = new System.Windows.Forms.Label();
         this.expanderAdvanced = new CalroVex.Misc.CustomControls.ControlExpander();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.Link_TemperaturePanelStatus2_E = new System.Windows.Forms.Label();
         this.Link_TemperaturePanelStatus_E = new System.Windows.Forms.Label();
         this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
         this.envOnBtn = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.buttonToggleOvenLight = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.OptionButton = new System.Windows.Forms.ToolStripButton();
         this.toolStripContainer1.ContentPanel.SuspendLayout();
         this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
         this.toolStripContainer1.SuspendLayout();
         this.mainPanel.SuspendLayout();
         this.panel2.SuspendLayout();
         this.panel1.SuspendLayout();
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
         this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
         this.mainPanel.Controls.Add(this.panel2);
         this.mainPanel.Controls.Add(this.buttonSetPoint);
         this.mainPanel.Controls.Add(this.panel1);
         this.mainPanel.Controls.Add(this.expanderAdvanced);
         this.mainPanel.Controls.Add(this.groupBox1);
         this.mainPanel.Controls.Add(this.Link_TemperaturePanelStatus2_E);
         this.mainPanel.Controls.Add(this.Link_TemperaturePanelStatus_E);
         resources.ApplyResources(this.mainPanel, "mainPanel");
         this.mainPanel.Name = "mainPanel";
         // 
         // panel2
         // 
         this.panel2.Controls.Add(this.Link_TempCntrlSetPtCmdG_E);
         this.panel2.Controls.Add(this.Link_TempCntrlSetPtCmdG_D);
         this.panel2.Controls.Add(this.Link_TempCntrlSetPtCmdG_U);
         resources.ApplyResources(this.panel2, "panel2");
         this.panel2.Name = "panel2";
         // 
         // Link_TempCntrlSetPtCmdG_E
         // 
         resources.ApplyResources(this.Link_TempCntrlSetPtCmdG_E, "Link_TempCntrlSetPtCmdG_E");
         this.Link_TempCntrlSetPtCmdG_E.Name = "Link_TempCntrlSetPtCmdG_E";
         this.Link_TempCntrlSetPtCmdG_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetPointKeyPress);
         // 
         // Link_TempCntrlSetPtCmdG_D
         // 
         resources.ApplyResources(this.Link_TempCntrlSetPtCmdG_D, "Link_TempCntrlSetPtCmdG_D");
         this.Link_TempCntrlSetPtCmdG_D.Name = "Link_TempCntrlSetPtCmdG_D";
         // 
         // Link_TempCntrlSetPtCmdG_U
         // 
         this.Link_TempCntrlSetPtCmdG_U.BackColor = System.Drawing.SystemColors.Window;
         resources.ApplyResources(this.Link_TempCntrlSetPtCmdG_U, "Link_TempCntrlSetPtCmdG_U");
         this.Link_TempCntrlSetPtCmdG_U.Name = "Link_TempCntrlSetPtCmdG_U";
         // 
         // buttonSetPoint
         // 
         resources.ApplyResources(this.buttonSetPoint, "buttonSetPoint");
         this.buttonSetPoint.BackColor = System.Drawing.SystemColors.Control;
         this.buttonSetPoint.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
         this.buttonSetPoint.Name = "buttonSetPoint";
         this.buttonSetPoint.Tag = "SetGap";
         this.buttonSetPoint.UseVisualStyleBackColor = true;
         this.buttonSetPoint.Click += new System.EventHandler(this.buttonSetPoint_Click);
         // 
         // panel1
         // 
         resources.ApplyResources(this.panel1, "panel1");
         this.panel1.Controls.Add(this.chillerOnChk);
         this.panel1.Controls.Add(this.fcoChillerCombo);
         this.panel1.Controls.Add(this.fcoOptCombo);
         this.panel1.Controls.Add(this.ln2RapidCheck);
         this.panel1.Controls.Add(this.ln2FillCheck);
         this.panel1.Controls.Add(this.fcoLN2OptCombo);
         this.panel1.Controls.Add(this.tempDes);
         this.panel1.Name = "panel1";
         // 
         // chillerOnChk
         // 
         resources.ApplyResources(this.chillerOnChk, "chillerOnChk");
         this.chillerOnChk.Name = "chillerOnChk";
         this.chillerOnChk.UseVisualStyleBackColor = true;
         this.chillerOnChk.CheckedChanged += new System.EventHandler(this.onLN2FillChk);
         // 
         // fcoChillerCombo
         // 
         this.fcoChillerCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.fcoChillerCombo.FormattingEnabled = true;
         this.fcoChillerCombo.Items.AddRange(new object[] {
            resources.GetString("fcoChillerCombo.Items"),
            resources.GetString("fcoChillerCombo.Items1"),
            resources.GetString("fcoChillerCombo.Items2"),
            resources.GetString("fcoChillerCombo.Items3")});
         resources.ApplyResources(this.fcoChillerCombo, "fcoChillerCombo");
         this.fcoChillerCombo.Name = "fcoChillerCombo";
         this.fcoChillerCombo.DropDown += new System.EventHandler(this.onTempDeviceDropDown);
         this.fcoChillerCombo.SelectedIndexChanged += new System.EventHandler(this.onTempDeviceComboChng);
         this.fcoChillerCombo.DropDownClosed += new System.EventHandler(this.onTempDeviceDropDownClosed);
         // 
         // fcoOptCombo
         // 
         this.fcoOptCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.fcoOptCombo.FormattingEnabled = true;
         this.fcoOptCombo.Items.AddRange(new object[] {
            resources.GetString("fcoOptCombo.Items"),
            resources.GetString("fcoOptCombo.Items1"),
            resources.GetString("fcoOptCombo.Items2")});
         resources.ApplyResources(this.fcoOptCombo, "fcoOptCombo");
         this.fcoOptCombo.Name = "fcoOptCombo";
         this.fcoOptCombo.DropDown += new System.EventHandler(this.onTempDeviceDropDown);
         this.fcoOptCombo.SelectedIndexChanged += new System.EventHandler(this.onTempDeviceComboChng);
         this.fcoOptCombo.DropDownClosed += new System.EventHandler(this.onTempDeviceDropDownClosed);
         // 
         // ln2RapidCheck
         // 
         resources.ApplyResources(this.ln2RapidCheck, "ln2RapidCheck");
         this.ln2RapidCheck.Name = "ln2RapidCheck";
         this.ln2RapidCheck.UseVisualStyleBackColor = true;
         this.ln2RapidCheck.CheckedChanged += new System.EventHandler(this.onLN2RapidChk);
         // 
         // ln2FillCheck
         // 
         resources.ApplyResources(this.ln2FillCheck, "ln2FillCheck");
         this.ln2FillCheck.Name = "ln2FillCheck";
         this.ln2FillCheck.UseVisualStyleBackColor = true;
         this.ln2FillCheck.CheckedChanged += new System.EventHandler(this.onLN2FillChk);
         // 
         // fcoLN2OptCombo
         // 
         this.fcoLN2OptCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.fcoLN2OptCombo.FormattingEnabled = true;
         this.fcoLN2OptCombo.Items.AddRange(new object[] {
            resources.GetString("fcoLN2OptCombo.Items"),
            resources.GetString("fcoLN2OptCombo.Items1"),
            resources.GetString("fcoLN2OptCombo.Items2"),
            resources.GetString("fcoLN2OptCombo.Items3"),
            resources.GetString("fcoLN2OptCombo.Items4"),
            resources.GetString("fcoLN2OptCombo.Items5")});
         resources.ApplyResources(this.fcoLN2OptCombo, "fcoLN2OptCombo");
         this.fcoLN2OptCombo.Name = "fcoLN2OptCombo";
         this.fcoLN2OptCombo.DropDown += new System.EventHandler(this.onTempDeviceDropDown);
         this.fcoLN2OptCombo.SelectedIndexChanged += new System.EventHandler(this.onTempDeviceComboChng);
         this.fcoLN2OptCombo.DropDownClosed += new System.EventHandler(this.onTempDeviceDropDownClosed);
         // 
         // tempDes
         // 
         resources.ApplyResources(this.tempDes, "tempDes");
         this.tempDes.Name = "tempDes";
         // 
         // expanderAdvanced
         // 
         resources.ApplyResources(this.expanderAdvanced, "expanderAdvanced");
         this.expanderAdvanced.AttachedPanel = this.panel1;
         this.expanderAdvanced.BackColor = System.Drawing.Color.Transparent;
         this.expanderAdvanced.ExclusiveOpen = true;
         this.expanderAdvanced.ExpandedState = true;
         this.expanderAdvanced.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
         this.expanderAdvanced.ForwardFocus = false;
         this.expanderAdvanced.Name = "expanderAdvanced";
         this.expanderAdvanced.SimpleExpander = false;
         // 
         // groupBox1
         // 
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
         // 
         // Link_TemperaturePanelStatus2_E
         // 
         resources.ApplyResources(this.Link_TemperaturePanelStatus2_E, "Link_TemperaturePanelStatus2_E");
         this.Link_TemperaturePanelStatus2_E.Name = "Link_TemperaturePanelStatus2_E";
         // 
         // Link_TemperaturePanelStatus_E
         // 
         resources.ApplyResources(this.Link_TemperaturePanelStatus_E, "Link_TemperaturePanelStatus_E");
         this.Link_TemperaturePanelStatus_E.Name = "Link_TemperaturePanelStatus_E";
         // 
         // toolStrip1
         // 
         resources.ApplyResources(this.toolStrip1, "toolStrip1");
         this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.envOnBtn,
            this.toolStripSeparator3,
            this.buttonToggleOvenLight,
            this.toolStripSeparator2,
            this.OptionButton});
         this.toolStrip1.Name = "toolStrip1";
         // 
         // envOnBtn
         // 
         this.envOnBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.envOnBtn.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.temp_disable;
         resources.ApplyResources(this.envOnBtn, "envOnBtn");
         this.envOnBtn.Name = "envOnBtn";
         this.envOnBtn.Tag = "";
         this.envOnBtn.Click += new System.EventHandler(this.evnOnBtnClick);
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
         // 
         // buttonToggleOvenLight
         // 
         this.buttonToggleOvenLight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.buttonToggleOvenLight.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.lightbulb_on;
         resources.ApplyResources(this.buttonToggleOvenLight, "buttonToggleOvenLight");
         this.buttonToggleOvenLight.Name = "buttonToggleOvenLight";
         this.buttonToggleOvenLight.Tag = "";
         this.buttonToggleOvenLight.Click += new System.EventHandler(this.buttonToggleOvenLight_Click);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
         // 
         // OptionButton
         // 
         this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.OptionButton.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.form_green3;
         resources.ApplyResources(this.OptionButton, "OptionButton");
         this.OptionButton.Name = "OptionButton";
         this.OptionButton.Tag = "ToolsOptions";
         // 
         // TemperaturePanel
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.toolStripContainer1);
         this.Name = KeyStr;
         this.toolStripContainer1.ContentPanel.ResumeLayout(false);
         this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
         this.toolStripContainer1.TopToolStripPanel.PerformLayout();
         this.toolStripContainer1.ResumeLayout(false);
         this.toolStripContainer1.PerformLayout();
         this.mainPanel.ResumeLayout(false);
         this.mainPanel.PerformLayout();
         this.panel2.ResumeLayout(false);
         this.panel2.PerformLayout();
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.toolStrip1.ResumeLayout(false);
         this.toolStrip1.PerformLayout();
         this.ResumeLayout(false);

      }
   }
}
