/*
 * A Windows Forms panel that lets the user drive an instrument's motor by hand: set a velocity or
 * shear rate, move to a strain or angular position, start a manual oscillation, and stop, lock,
 * zero or reorient the motor from a toolbar. The constructor builds the controls, hides the
 * sections that do not apply to the instrument type, and syncs the lock button with the motor.
 * UpdateControlsState then re-enables buttons from motor power, run state and the motor control's
 * CanDoCmd answers. Each apply button validates only the entry box currently shown, then issues
 * one MotorControlCmd through the shared motorCntrl.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Options;
using CalroVex.Utils;
namespace CalroVex.CommonComponents.TartUI.ControlPanels {
	/// <summary>
	/// Summary description for MotorPanel.
	/// </summary>
	public class MotorPanel : ARESControlPanelBase {
		/// <summary>
		/// Panel key handed to the base constructor.
		/// </summary>
		public const string KeyStr = "MotorPanel";
		readonly IMotorControl motorCntrl;
		/// <summary>
		/// Lock state the lock button currently depicts; starts false, which matches the designer's
		/// default gear_lock icon.
		/// </summary>
		bool lastLockState;

		#region Windows Form Designer generated code
		private System.Windows.Forms.ToolStripContainer toolStripContainer;
		private System.Windows.Forms.Panel mainPanel;
		private ToolStripNoDrag toolStrip;
		private System.Windows.Forms.ToolStripButton buttonMotorStop;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton OptionButton;
		private System.Windows.Forms.Panel panel1;
		private Misc.CustomControls.ControlExpander expanderSetVelocity;
		private System.Windows.Forms.ToolStripButton buttonLockMotor;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button buttonSetPosition;
		private System.Windows.Forms.Label Link_AngularEntered_U;
		private System.Windows.Forms.TextBox Link_AngularEntered_E;
		private Misc.CustomControls.ControlExpander expanderSetPosition;
		private System.Windows.Forms.Button buttonSetVelocity;
		private System.Windows.Forms.ComboBox Link_VelocityOrShearRateEntered_N;
		private System.Windows.Forms.Label Link_ShearRateEntered_U;
		private System.Windows.Forms.TextBox Link_ShearRateEntered_E;
		private System.Windows.Forms.Label Link_VelocityEntered_U;
		private System.Windows.Forms.TextBox Link_VelocityEntered_E;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox Link_StrainOrAngularEntered_N;
		private System.Windows.Forms.Label Link_StrainEntered_U;
		private System.Windows.Forms.TextBox Link_StrainEntered_E;
		private Misc.CustomControls.ControlExpander controlExpanderManualOscillation;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.TextBox Link_StrainEnteredOsc_E;
		private System.Windows.Forms.ComboBox Link_StrainOrAngularEnteredOsc_N;
		private System.Windows.Forms.Label Link_AngularEnteredOsc_U;
		private System.Windows.Forms.TextBox Link_AngularEnteredOsc_E;
		private System.Windows.Forms.Button buttonManualOscilliation;
		private System.Windows.Forms.Label Link_CntrlMotorFreqCmdG_U;
		private System.Windows.Forms.TextBox Link_CntrlMotorFreqCmdG_E;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.TextBox Link_LinearEnteredOsc_E;
		private System.Windows.Forms.Label Link_LinearEnteredOsc_U;
		private System.Windows.Forms.Label Link_StrainEnteredOsc_U;
		private System.Windows.Forms.ToolStripButton buttonZeroDisplacement;
		private System.Windows.Forms.ToolStripButton buttonGotoZero;
		private System.Windows.Forms.ToolStripButton buttonOrientationAngle;
		private System.Windows.Forms.TableLayoutPanel displacementLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel manualOscLayoutPanel;
		private System.Windows.Forms.Panel panel7;
		private System.Windows.Forms.Panel panel6;
		private System.Windows.Forms.Panel panel5;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Panel panel9;
		private System.Windows.Forms.Panel panel8;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public MotorPanel(AresG2Instrument instrument) : base(KeyStr, instrument) {
			motorCntrl = instrument.MotorControl;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
   
			OptionButton.Click += new EventHandler(OptionButton_Click);
			// Replaces the designer Tag "ToolsOptions" with the same prefix plus a separator and
			// the options panel name.
			OptionButton.Tag = "ToolsOptions" + CalroVex.Utils.MenuItemWrapper.ParameterSeperator + AresMainOptions.PanelName;

			//
			// Additional WinForm Designer required boilerplate code
			//
			if (components == null) {
				components = new System.ComponentModel.Container();
			}

			// Collapses all three sections, then reopens only the position section, so it is the
			// one open at start.
			expanderSetPosition.ExpandedState = controlExpanderManualOscillation.ExpandedState = expanderSetVelocity.ExpandedState = false;
			expanderSetPosition.ExpandedState = true;
			if (isRSADMA)
				buttonLockMotor.Text = CalroVex.CommonComponents.TartUI.Properties.Resources.MotorControlPanelResetMotor;
			InitializePanelHelper(instrument, components);

			calcComboWidth(Link_StrainOrAngularEnteredOsc_N);
			calcComboWidth(Link_StrainOrAngularEntered_N);
			calcComboWidth(Link_VelocityOrShearRateEntered_N);
			if (isRSADMA) {
				expanderSetVelocity.Visible = false;
				panel1.Visible = false;
				buttonOrientationAngle.Visible  = false;
				buttonGotoZero.Visible = false;
				buttonZeroDisplacement.Visible = false;
			}
			if (isRSA) {
				expanderSetPosition.Visible = false;
				panel3.Visible = false;
			}
			// Passing false only refreshes the lock icon from the motor's current state and sends
			// no command.
			motorLockCommand(false);
			// Runs after the instrument-type checks above, because the oscillation field choice
			// depends on isRSADMA.
			init();
		}

		bool isRSADMA { get { return (((TartInstrumentBase)Instrument).InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.RSAG2 || ((TartInstrumentBase)Instrument).InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DMA); } }
		bool isRSA { get { return (((TartInstrumentBase)Instrument).InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.RSAG2); } }
		bool isDMA { get { return (((TartInstrumentBase)Instrument).InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.DMA); } }
		/// <summary>
		/// True only for instruments that are neither RSA G2 nor DMA and whose scalars report OSP
		/// enabled; it decides whether the orientation button is shown.
		/// </summary>
		bool isAresOSP { get { return !isRSADMA && ((AresTartScalars)Instrument.GeneralScalars).OSPEnabled; } }
		protected override void UpdateControlsState() {
			base.Tick();
			motorLockCommand(false);

			// Update general state
			var bob = motorCntrl.MotorPower;
			// ip is true while no test is running; together with motor power it gates most
			// buttons.
			var ip = !((TartInstrumentBase)Instrument).IsRunning;

			buttonSetVelocity.Enabled = bob & ip;
			buttonLockMotor.Enabled = bob & ip;
			buttonZeroDisplacement.Enabled = bob & ip;
			buttonGotoZero.Enabled = bob & ip;
			// Stop stays usable during a running test only while manual oscillation is the active
			// command, which buttonMotorStop_Click turns into a test stop.
			buttonMotorStop.Enabled = ip || motorCntrl.MotorCmdStatus == MotorControlCmd.ManualOscilliation;

			var canDoManualOsc = motorCntrl.CanDoCmd(MotorControlCmd.ManualOscilliation);
			buttonManualOscilliation.Enabled = bob & canDoManualOsc;

			// Strain/Angular entry
			var ebob =  !(Link_StrainOrAngularEntered_N.SelectedIndex == 0);
			buttonSetPosition.Enabled = ebob ? motorCntrl.CanDoCmd(MotorControlCmd.SetPositionAngular) : motorCntrl.CanDoCmd(MotorControlCmd.SetPositionStrain);

			// visocity or shear rate entered
			buttonSetVelocity.Enabled = motorCntrl.CanDoCmd(MotorControlCmd.Velocity);

			buttonOrientationAngle.Visible = isAresOSP;
			buttonOrientationAngle.Enabled = motorCntrl.CanDoCmd(MotorControlCmd.GotoOrientificationAngleCmd);
		}

		protected override Control MasterForm { get { return mainPanel; } }

		/// <summary>
		/// Shared click handler for the three apply buttons: it picks the validator and command by
		/// sender and sends the command only if the visible fields have no errors.
		/// </summary>
		private void ApplyClick(object sender, EventArgs e) {
			bool hasErrors = false;
			MotorControlCmd issueCmd = 0;
			if (sender == buttonSetVelocity) {
				hasErrors = hasErrorsSetVelocity();
				issueCmd = MotorControlCmd.SetVelocity;
			} else if (sender == buttonSetPosition) {
				hasErrors = hasErrorsDisplacement();
				issueCmd = MotorControlCmd.SetPosition;
			} else if (sender == buttonManualOscilliation) {
				hasErrors = hasErrorsManualOsc();
				issueCmd = MotorControlCmd.ManualOscilliation;
			}

			if (!hasErrors)
				motorCntrl.DoCmd(issueCmd);
		}

		/// <summary>
		/// The frequency box is always checked; the amplitude box checked is whichever one the
		/// selector makes visible.
		/// </summary>
		private bool hasErrorsManualOsc() {
			bool hasErrors = false;

			if (HasErrors(Link_CntrlMotorFreqCmdG_E)) hasErrors = true;

			if (Link_StrainOrAngularEnteredOsc_N.SelectedIndex == 0) {
				//Strain
				if (HasErrors(Link_StrainEnteredOsc_E)) hasErrors = true;
			} else {
				//cAngular;
				if (HasErrors(isRSADMA ? Link_LinearEnteredOsc_E : Link_AngularEnteredOsc_E)) hasErrors = true;

			}
			return hasErrors;
		}
		private bool hasErrorsDisplacement() {
			bool hasErrors = false;

			if (Link_StrainOrAngularEntered_N.SelectedIndex == 0) {
				//Strain
				if (HasErrors(Link_StrainEntered_E)) hasErrors = true;
			} else {
				//Angular;
				if (HasErrors(Link_AngularEntered_E)) hasErrors = true;
			}
			return hasErrors;
		}
		private bool hasErrorsSetVelocity() {
			bool hasErrors = false;

			if (Link_VelocityOrShearRateEntered_N.SelectedIndex == 0) {
				//Velocity
				if (HasErrors(Link_VelocityEntered_E)) hasErrors = true;
			} else {
				//Rate
				if (HasErrors(Link_ShearRateEntered_E)) hasErrors = true;
			}
			return hasErrors;
		}

		/// <summary>
		/// Calls each selector handler with null arguments so box visibility matches the initial
		/// selections; the handlers never use their arguments.
		/// </summary>
		private void init() {
			Link_VelocityOrShearRateEntered_N_SelectedIndexChanged(null, null);
			Link_StrainOrAngularEntered_N_SelectedIndexChanged(null, null);
			Link_StrainOrAngularEnteredOsc_N_SelectedIndexChanged(null, null);
		}

		private void Link_VelocityOrShearRateEntered_N_SelectedIndexChanged(object sender, EventArgs e) {
			// Index 0 shows the velocity box and unit; any other index, including no selection,
			// shows shear rate.
			var isVelocity = Link_VelocityOrShearRateEntered_N.SelectedIndex == 0;
			Link_VelocityEntered_E.Visible = Link_VelocityEntered_U.Visible = isVelocity;
			Link_ShearRateEntered_E.Visible = Link_ShearRateEntered_U.Visible = !isVelocity;

			if (isVelocity)
				Link_VelocityEntered_E.Focus();
			else
				Link_ShearRateEntered_E.Focus();
		}

		private void Link_StrainOrAngularEntered_N_SelectedIndexChanged(object sender, EventArgs e) {
			var isStrain = Link_StrainOrAngularEntered_N.SelectedIndex == 0;
			Link_StrainEntered_E.Visible = Link_StrainEntered_U.Visible = isStrain;
			Link_AngularEntered_E.Visible = Link_AngularEntered_U.Visible = !isStrain;

			if (isStrain)
				Link_StrainEntered_E.Focus();
			else
				Link_AngularEntered_E.Focus();
		}

		private void Link_StrainOrAngularEnteredOsc_N_SelectedIndexChanged(object sender, EventArgs e) {
			var isStrain = Link_StrainOrAngularEnteredOsc_N.SelectedIndex == 0;
			Link_StrainEnteredOsc_E.Visible = Link_StrainEnteredOsc_U.Visible = isStrain;
			// The non-strain choice shows the angular box on other instruments and the linear box
			// on RSA G2 and DMA, so exactly one amplitude box is visible.
			Link_AngularEnteredOsc_E.Visible = Link_AngularEnteredOsc_U.Visible = !isStrain && !isRSADMA;
			Link_LinearEnteredOsc_E.Visible = Link_LinearEnteredOsc_U.Visible = !isStrain && isRSADMA;
			if (isStrain)
				Link_StrainEnteredOsc_E.Focus();
			else if (!isRSADMA)
				Link_AngularEnteredOsc_E.Focus();
			else
				Link_LinearEnteredOsc_E.Focus();
		}

		private void buttonLockMotor_Click(object sender, EventArgs e) {
			// On RSA G2 this button sends a motor reset through AresG2MotorControl instead of
			// toggling the lock.
			if (((TartInstrumentBase)Instrument).InstrumentType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.RSAG2) {
				((AresG2MotorControl)motorCntrl).DoMotorStop((int)MotorControlCmd.MotorResetCmd);
			} else {
				motorLockCommand(true);
			}

		}


		/// <summary>
		/// Derives the lock state, updates the button icon only when it differs from lastLockState,
		/// and sends the opposite command only when toggling. Example: motor locked, toggle true
		/// gives cmd Unlock, lockingMotor becomes false, the icon becomes gear_lock with the lock
		/// tooltip, then Unlock is sent.
		/// </summary>
		private void motorLockCommand(bool bToggleState) {
			if (null != motorCntrl) {
				// Casts to AresG2MotorControl to read MotorControlState, so motorCntrl must be
				// that type.
				var lockingMotor = ((AresG2MotorControl)motorCntrl).MotorControlState == MotorControlStateType.Lock;
				var cmd = lockingMotor ? MotorControlCmd.Unlock : MotorControlCmd.Lock;
				lockingMotor = bToggleState ? !lockingMotor : lockingMotor;
				// Don't modify if state from last time was the same.
				if (lastLockState != lockingMotor) {
					buttonLockMotor.Visible = false; // hate the flickering.
					if (lockingMotor) {
						buttonLockMotor.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.lock_open;
						buttonLockMotor.ToolTipText = CalroVex.CommonComponents.TartUI.Properties.Resources.UnlockMotorButtonText;
					} else {
						buttonLockMotor.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.gear_lock;
						buttonLockMotor.ToolTipText = CalroVex.CommonComponents.TartUI.Properties.Resources.LockMotorButtonText;
					}
					buttonLockMotor.Visible = true;
					lastLockState = lockingMotor;
				}

				// The command is sent after the icon change, so the button already shows the
				// expected state.
				if (bToggleState) motorCntrl.DoCmd(cmd);
			}
		}



		/// <summary>
		/// Sends the same ZeroMotorPosition command as the go-to-zero button.
		/// </summary>
		private void ZeroMotor_Click(object sender, EventArgs e) {

			if (null != motorCntrl) {
				motorCntrl.DoCmd(MotorControlCmd.ZeroMotorPosition);
			}
		}

		private void buttonMotorStop_Click(object sender, EventArgs e) {
			// Stop the test while manual oscillation runs
			if (motorCntrl.MotorCmdStatus == MotorControlCmd.ManualOscilliation)
				((TartInstrumentBase)Instrument).StopTest(false);
			else
				motorCntrl.DoCmd(MotorControlCmd.NoCmd);
		}

		private void OnSetPositionKeyDown(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Enter key
			if (e.KeyChar == 13) {
				// Need to invoke the click event...
				if (panelHelper.ControlToData(sender as System.Windows.Forms.TextBox)) {
					buttonSetPosition.PerformClick();
				}
			}
		}
		private void OnSetVelocityKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Enter key
			if (e.KeyChar == 13) {
				// Need to invoke the click event...
				if (panelHelper.ControlToData(sender as System.Windows.Forms.TextBox)) {
					buttonSetVelocity.PerformClick();
				}
			}
		}
		private void OnManualOscilliationKeyDown(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			// Enter key
			if (e.KeyChar == 13) {
				// Need to invoke the click event...
				if (panelHelper.ControlToData(sender as System.Windows.Forms.TextBox)) {
					buttonManualOscilliation.PerformClick();
				}
			}
		}


		private void buttonZeroDisplacement_Click(object sender, EventArgs e) {
			if (null != motorCntrl) {
				// ZeroDisplacement differs from the ZeroMotorPosition command sent by the
				// go-to-zero button.
				motorCntrl.DoCmd(MotorControlCmd.ZeroDisplacement);
			}
		}

		private void buttonGotoZero_Click(object sender, EventArgs e) {
			if (null != motorCntrl) {
				motorCntrl.DoCmd(MotorControlCmd.ZeroMotorPosition);
			}
		}

		private void buttonGotoOrientation_Click(object sender, EventArgs e) {
			if (null != motorCntrl) {
				motorCntrl.DoCmd(MotorControlCmd.GotoOrientificationAngleCmd);
			}
		}


		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// The components container is disposed only on an explicit Dispose, not during
			// finalization.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
		/// <summary>
		/// Builds the nested layout, loads text and sizes from resources, and wires every button,
		/// key press and selector handler used above. The three expanders set ExclusiveOpen and
		/// each is bound to its own panel through AttachedPanel.
		/// </summary>
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MotorPanel));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.controlExpanderManualOscillation = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panel2 = new System.Windows.Forms.Panel();
            this.manualOscLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.Link_StrainEnteredOsc_U = new System.Windows.Forms.Label();
            this.Link_AngularEnteredOsc_U = new System.Windows.Forms.Label();
            this.Link_LinearEnteredOsc_U = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.Link_StrainEnteredOsc_E = new System.Windows.Forms.TextBox();
            this.Link_AngularEnteredOsc_E = new System.Windows.Forms.TextBox();
            this.Link_LinearEnteredOsc_E = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.Link_StrainOrAngularEnteredOsc_N = new System.Windows.Forms.ComboBox();
            this.Link_CntrlMotorFreqCmdG_E = new System.Windows.Forms.TextBox();
            this.Link_CntrlMotorFreqCmdG_U = new System.Windows.Forms.Label();
            this.buttonManualOscilliation = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.displacementLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.Link_StrainEntered_U = new System.Windows.Forms.Label();
            this.Link_AngularEntered_U = new System.Windows.Forms.Label();
            this.panel6 = new System.Windows.Forms.Panel();
            this.Link_StrainEntered_E = new System.Windows.Forms.TextBox();
            this.Link_AngularEntered_E = new System.Windows.Forms.TextBox();
            this.Link_StrainOrAngularEntered_N = new System.Windows.Forms.ComboBox();
            this.buttonSetPosition = new System.Windows.Forms.Button();
            this.expanderSetPosition = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.Link_VelocityEntered_U = new System.Windows.Forms.Label();
            this.Link_ShearRateEntered_U = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.Link_ShearRateEntered_E = new System.Windows.Forms.TextBox();
            this.Link_VelocityEntered_E = new System.Windows.Forms.TextBox();
            this.Link_VelocityOrShearRateEntered_N = new System.Windows.Forms.ComboBox();
            this.buttonSetVelocity = new System.Windows.Forms.Button();
            this.expanderSetVelocity = new CalroVex.Misc.CustomControls.ControlExpander();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.toolStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.buttonMotorStop = new System.Windows.Forms.ToolStripButton();
            this.buttonLockMotor = new System.Windows.Forms.ToolStripButton();
            this.buttonZeroDisplacement = new System.Windows.Forms.ToolStripButton();
            this.buttonGotoZero = new System.Windows.Forms.ToolStripButton();
            this.buttonOrientationAngle = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.OptionButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.manualOscLayoutPanel.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.displacementLayoutPanel.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.controlExpanderManualOscillation);
            this.mainPanel.Controls.Add(this.panel2);
            this.mainPanel.Controls.Add(this.panel3);
            this.mainPanel.Controls.Add(this.expanderSetPosition);
            this.mainPanel.Controls.Add(this.panel1);
            this.mainPanel.Controls.Add(this.expanderSetVelocity);
            this.mainPanel.Controls.Add(this.groupBox1);
            this.mainPanel.Name = "mainPanel";
            // 
            // controlExpanderManualOscillation
            // 
            resources.ApplyResources(this.controlExpanderManualOscillation, "controlExpanderManualOscillation");
            this.controlExpanderManualOscillation.AttachedPanel = this.panel2;
            this.controlExpanderManualOscillation.BackColor = System.Drawing.Color.Transparent;
            this.controlExpanderManualOscillation.ExclusiveOpen = true;
            this.controlExpanderManualOscillation.ExpandedState = true;
            this.controlExpanderManualOscillation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpanderManualOscillation.ForwardFocus = false;
            this.controlExpanderManualOscillation.Name = "controlExpanderManualOscillation";
            this.controlExpanderManualOscillation.SimpleExpander = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.manualOscLayoutPanel);
            this.panel2.Name = "panel2";
            // 
            // manualOscLayoutPanel
            // 
            resources.ApplyResources(this.manualOscLayoutPanel, "manualOscLayoutPanel");
            this.manualOscLayoutPanel.Controls.Add(this.panel5, 2, 1);
            this.manualOscLayoutPanel.Controls.Add(this.panel4, 1, 1);
            this.manualOscLayoutPanel.Controls.Add(this.label15, 0, 0);
            this.manualOscLayoutPanel.Controls.Add(this.Link_StrainOrAngularEnteredOsc_N, 0, 1);
            this.manualOscLayoutPanel.Controls.Add(this.Link_CntrlMotorFreqCmdG_E, 1, 0);
            this.manualOscLayoutPanel.Controls.Add(this.Link_CntrlMotorFreqCmdG_U, 2, 0);
            this.manualOscLayoutPanel.Controls.Add(this.buttonManualOscilliation, 1, 2);
            this.manualOscLayoutPanel.Name = "manualOscLayoutPanel";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.Link_StrainEnteredOsc_U);
            this.panel5.Controls.Add(this.Link_AngularEnteredOsc_U);
            this.panel5.Controls.Add(this.Link_LinearEnteredOsc_U);
            this.panel5.Name = "panel5";
            // 
            // Link_StrainEnteredOsc_U
            // 
            this.Link_StrainEnteredOsc_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_StrainEnteredOsc_U, "Link_StrainEnteredOsc_U");
            this.Link_StrainEnteredOsc_U.Name = "Link_StrainEnteredOsc_U";
            // 
            // Link_AngularEnteredOsc_U
            // 
            this.Link_AngularEnteredOsc_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_AngularEnteredOsc_U, "Link_AngularEnteredOsc_U");
            this.Link_AngularEnteredOsc_U.Name = "Link_AngularEnteredOsc_U";
            // 
            // Link_LinearEnteredOsc_U
            // 
            this.Link_LinearEnteredOsc_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_LinearEnteredOsc_U, "Link_LinearEnteredOsc_U");
            this.Link_LinearEnteredOsc_U.Name = "Link_LinearEnteredOsc_U";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.Link_StrainEnteredOsc_E);
            this.panel4.Controls.Add(this.Link_AngularEnteredOsc_E);
            this.panel4.Controls.Add(this.Link_LinearEnteredOsc_E);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // Link_StrainEnteredOsc_E
            // 
            resources.ApplyResources(this.Link_StrainEnteredOsc_E, "Link_StrainEnteredOsc_E");
            this.Link_StrainEnteredOsc_E.Name = "Link_StrainEnteredOsc_E";
            this.Link_StrainEnteredOsc_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnManualOscilliationKeyDown);
            // 
            // Link_AngularEnteredOsc_E
            // 
            resources.ApplyResources(this.Link_AngularEnteredOsc_E, "Link_AngularEnteredOsc_E");
            this.Link_AngularEnteredOsc_E.Name = "Link_AngularEnteredOsc_E";
            this.Link_AngularEnteredOsc_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnManualOscilliationKeyDown);
            // 
            // Link_LinearEnteredOsc_E
            // 
            resources.ApplyResources(this.Link_LinearEnteredOsc_E, "Link_LinearEnteredOsc_E");
            this.Link_LinearEnteredOsc_E.Name = "Link_LinearEnteredOsc_E";
            this.Link_LinearEnteredOsc_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnManualOscilliationKeyDown);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // Link_StrainOrAngularEnteredOsc_N
            // 
            this.Link_StrainOrAngularEnteredOsc_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_StrainOrAngularEnteredOsc_N.FormattingEnabled = true;
            this.Link_StrainOrAngularEnteredOsc_N.Items.AddRange(new object[] {
            resources.GetString("Link_StrainOrAngularEnteredOsc_N.Items"),
            resources.GetString("Link_StrainOrAngularEnteredOsc_N.Items1")});
            resources.ApplyResources(this.Link_StrainOrAngularEnteredOsc_N, "Link_StrainOrAngularEnteredOsc_N");
            this.Link_StrainOrAngularEnteredOsc_N.Name = "Link_StrainOrAngularEnteredOsc_N";
            this.Link_StrainOrAngularEnteredOsc_N.SelectedIndexChanged += new System.EventHandler(this.Link_StrainOrAngularEnteredOsc_N_SelectedIndexChanged);
            // 
            // Link_CntrlMotorFreqCmdG_E
            // 
            resources.ApplyResources(this.Link_CntrlMotorFreqCmdG_E, "Link_CntrlMotorFreqCmdG_E");
            this.Link_CntrlMotorFreqCmdG_E.Name = "Link_CntrlMotorFreqCmdG_E";
            this.Link_CntrlMotorFreqCmdG_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnManualOscilliationKeyDown);
            // 
            // Link_CntrlMotorFreqCmdG_U
            // 
            this.Link_CntrlMotorFreqCmdG_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_CntrlMotorFreqCmdG_U, "Link_CntrlMotorFreqCmdG_U");
            this.Link_CntrlMotorFreqCmdG_U.Name = "Link_CntrlMotorFreqCmdG_U";
            // 
            // buttonManualOscilliation
            // 
            resources.ApplyResources(this.buttonManualOscilliation, "buttonManualOscilliation");
            this.buttonManualOscilliation.BackColor = System.Drawing.SystemColors.Control;
            this.manualOscLayoutPanel.SetColumnSpan(this.buttonManualOscilliation, 2);
            this.buttonManualOscilliation.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            this.buttonManualOscilliation.Name = "buttonManualOscilliation";
            this.buttonManualOscilliation.Tag = "";
            this.buttonManualOscilliation.UseVisualStyleBackColor = true;
            this.buttonManualOscilliation.Click += new System.EventHandler(this.ApplyClick);
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.displacementLayoutPanel);
            this.panel3.Name = "panel3";
            // 
            // displacementLayoutPanel
            // 
            resources.ApplyResources(this.displacementLayoutPanel, "displacementLayoutPanel");
            this.displacementLayoutPanel.Controls.Add(this.panel7, 2, 0);
            this.displacementLayoutPanel.Controls.Add(this.panel6, 1, 0);
            this.displacementLayoutPanel.Controls.Add(this.Link_StrainOrAngularEntered_N, 0, 0);
            this.displacementLayoutPanel.Controls.Add(this.buttonSetPosition, 1, 1);
            this.displacementLayoutPanel.Name = "displacementLayoutPanel";
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Controls.Add(this.Link_StrainEntered_U);
            this.panel7.Controls.Add(this.Link_AngularEntered_U);
            this.panel7.Name = "panel7";
            // 
            // Link_StrainEntered_U
            // 
            this.Link_StrainEntered_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_StrainEntered_U, "Link_StrainEntered_U");
            this.Link_StrainEntered_U.Name = "Link_StrainEntered_U";
            // 
            // Link_AngularEntered_U
            // 
            this.Link_AngularEntered_U.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.Link_AngularEntered_U, "Link_AngularEntered_U");
            this.Link_AngularEntered_U.Name = "Link_AngularEntered_U";
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Controls.Add(this.Link_StrainEntered_E);
            this.panel6.Controls.Add(this.Link_AngularEntered_E);
            this.panel6.Name = "panel6";
            // 
            // Link_StrainEntered_E
            // 
            resources.ApplyResources(this.Link_StrainEntered_E, "Link_StrainEntered_E");
            this.Link_StrainEntered_E.Name = "Link_StrainEntered_E";
            this.Link_StrainEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetPositionKeyDown);
            // 
            // Link_AngularEntered_E
            // 
            resources.ApplyResources(this.Link_AngularEntered_E, "Link_AngularEntered_E");
            this.Link_AngularEntered_E.Name = "Link_AngularEntered_E";
            this.Link_AngularEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetPositionKeyDown);
            // 
            // Link_StrainOrAngularEntered_N
            // 
            this.Link_StrainOrAngularEntered_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_StrainOrAngularEntered_N.FormattingEnabled = true;
            this.Link_StrainOrAngularEntered_N.Items.AddRange(new object[] {
            resources.GetString("Link_StrainOrAngularEntered_N.Items"),
            resources.GetString("Link_StrainOrAngularEntered_N.Items1")});
            resources.ApplyResources(this.Link_StrainOrAngularEntered_N, "Link_StrainOrAngularEntered_N");
            this.Link_StrainOrAngularEntered_N.Name = "Link_StrainOrAngularEntered_N";
            this.Link_StrainOrAngularEntered_N.SelectedIndexChanged += new System.EventHandler(this.Link_StrainOrAngularEntered_N_SelectedIndexChanged);
            // 
            // buttonSetPosition
            // 
            resources.ApplyResources(this.buttonSetPosition, "buttonSetPosition");
            this.buttonSetPosition.BackColor = System.Drawing.SystemColors.Control;
            this.displacementLayoutPanel.SetColumnSpan(this.buttonSetPosition, 2);
            this.buttonSetPosition.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            this.buttonSetPosition.Name = "buttonSetPosition";
            this.buttonSetPosition.Tag = "SetGap";
            this.buttonSetPosition.UseVisualStyleBackColor = true;
            this.buttonSetPosition.Click += new System.EventHandler(this.ApplyClick);
            // 
            // expanderSetPosition
            // 
            resources.ApplyResources(this.expanderSetPosition, "expanderSetPosition");
            this.expanderSetPosition.AttachedPanel = this.panel3;
            this.expanderSetPosition.BackColor = System.Drawing.Color.Transparent;
            this.expanderSetPosition.ExclusiveOpen = true;
            this.expanderSetPosition.ExpandedState = true;
            this.expanderSetPosition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderSetPosition.ForwardFocus = false;
            this.expanderSetPosition.Name = "expanderSetPosition";
            this.expanderSetPosition.SimpleExpander = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel9, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel8, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_VelocityOrShearRateEntered_N, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonSetVelocity, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel9
            // 
            resources.ApplyResources(this.panel9, "panel9");
            this.panel9.Controls.Add(this.Link_VelocityEntered_U);
            this.panel9.Controls.Add(this.Link_ShearRateEntered_U);
            this.panel9.Name = "panel9";
            // 
            // Link_VelocityEntered_U
            // 
            resources.ApplyResources(this.Link_VelocityEntered_U, "Link_VelocityEntered_U");
            this.Link_VelocityEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_VelocityEntered_U.Name = "Link_VelocityEntered_U";
            // 
            // Link_ShearRateEntered_U
            // 
            resources.ApplyResources(this.Link_ShearRateEntered_U, "Link_ShearRateEntered_U");
            this.Link_ShearRateEntered_U.BackColor = System.Drawing.SystemColors.Window;
            this.Link_ShearRateEntered_U.Name = "Link_ShearRateEntered_U";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Controls.Add(this.Link_ShearRateEntered_E);
            this.panel8.Controls.Add(this.Link_VelocityEntered_E);
            this.panel8.Name = "panel8";
            // 
            // Link_ShearRateEntered_E
            // 
            resources.ApplyResources(this.Link_ShearRateEntered_E, "Link_ShearRateEntered_E");
            this.Link_ShearRateEntered_E.Name = "Link_ShearRateEntered_E";
            this.Link_ShearRateEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetVelocityKeyPress);
            // 
            // Link_VelocityEntered_E
            // 
            resources.ApplyResources(this.Link_VelocityEntered_E, "Link_VelocityEntered_E");
            this.Link_VelocityEntered_E.Name = "Link_VelocityEntered_E";
            this.Link_VelocityEntered_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnSetVelocityKeyPress);
            // 
            // Link_VelocityOrShearRateEntered_N
            // 
            this.Link_VelocityOrShearRateEntered_N.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Link_VelocityOrShearRateEntered_N.FormattingEnabled = true;
            this.Link_VelocityOrShearRateEntered_N.Items.AddRange(new object[] {
            resources.GetString("Link_VelocityOrShearRateEntered_N.Items"),
            resources.GetString("Link_VelocityOrShearRateEntered_N.Items1")});
            resources.ApplyResources(this.Link_VelocityOrShearRateEntered_N, "Link_VelocityOrShearRateEntered_N");
            this.Link_VelocityOrShearRateEntered_N.Name = "Link_VelocityOrShearRateEntered_N";
            this.Link_VelocityOrShearRateEntered_N.SelectedIndexChanged += new System.EventHandler(this.Link_VelocityOrShearRateEntered_N_SelectedIndexChanged);
            // 
            // buttonSetVelocity
            // 
            resources.ApplyResources(this.buttonSetVelocity, "buttonSetVelocity");
            this.buttonSetVelocity.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel1.SetColumnSpan(this.buttonSetVelocity, 2);
            this.buttonSetVelocity.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            this.buttonSetVelocity.Name = "buttonSetVelocity";
            this.buttonSetVelocity.Tag = "SetGap";
            this.buttonSetVelocity.UseVisualStyleBackColor = true;
            this.buttonSetVelocity.Click += new System.EventHandler(this.ApplyClick);
            // 
            // expanderSetVelocity
            // 
            resources.ApplyResources(this.expanderSetVelocity, "expanderSetVelocity");
            this.expanderSetVelocity.AttachedPanel = this.panel1;
            this.expanderSetVelocity.BackColor = System.Drawing.Color.Transparent;
            this.expanderSetVelocity.ExclusiveOpen = true;
            this.expanderSetVelocity.ExpandedState = true;
            this.expanderSetVelocity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.expanderSetVelocity.ForwardFocus = false;
            this.expanderSetVelocity.Name = "expanderSetVelocity";
            this.expanderSetVelocity.SimpleExpander = false;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonMotorStop,
            this.buttonLockMotor,
            this.buttonZeroDisplacement,
            this.buttonGotoZero,
            this.buttonOrientationAngle,
            this.toolStripSeparator1,
            this.OptionButton});
            this.toolStrip.Name = "toolStrip";
            // 
            // buttonMotorStop
            // 
            this.buttonMotorStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonMotorStop.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.gear_stop16;
            resources.ApplyResources(this.buttonMotorStop, "buttonMotorStop");
            this.buttonMotorStop.Name = "buttonMotorStop";
            this.buttonMotorStop.Tag = "";
            this.buttonMotorStop.Click += new System.EventHandler(this.buttonMotorStop_Click);
            // 
            // buttonLockMotor
            // 
            this.buttonLockMotor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonLockMotor.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.gear_lock;
            resources.ApplyResources(this.buttonLockMotor, "buttonLockMotor");
            this.buttonLockMotor.Name = "buttonLockMotor";
            this.buttonLockMotor.Tag = "";
            this.buttonLockMotor.Click += new System.EventHandler(this.buttonLockMotor_Click);
            // 
            // buttonZeroDisplacement
            // 
            this.buttonZeroDisplacement.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonZeroDisplacement.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.zerodisplacement;
            resources.ApplyResources(this.buttonZeroDisplacement, "buttonZeroDisplacement");
            this.buttonZeroDisplacement.Name = "buttonZeroDisplacement";
            this.buttonZeroDisplacement.Tag = "";
            this.buttonZeroDisplacement.Click += new System.EventHandler(this.buttonZeroDisplacement_Click);
            // 
            // buttonGotoZero
            // 
            this.buttonGotoZero.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonGotoZero.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.motorGotoHome;
            resources.ApplyResources(this.buttonGotoZero, "buttonGotoZero");
            this.buttonGotoZero.Name = "buttonGotoZero";
            this.buttonGotoZero.Tag = "";
            this.buttonGotoZero.Click += new System.EventHandler(this.buttonGotoZero_Click);
            // 
            // buttonOrientationAngle
            // 
            this.buttonOrientationAngle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.buttonOrientationAngle.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.gotoOrientationAngle;
            resources.ApplyResources(this.buttonOrientationAngle, "buttonOrientationAngle");
            this.buttonOrientationAngle.Name = "buttonOrientationAngle";
            this.buttonOrientationAngle.Click += new System.EventHandler(this.buttonGotoOrientation_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // OptionButton
            // 
            this.OptionButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OptionButton.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.form_green3;
            resources.ApplyResources(this.OptionButton, "OptionButton");
            this.OptionButton.Name = "OptionButton";
            this.OptionButton.Tag = "ToolsOptions";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = "MotorPanel";
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.manualOscLayoutPanel.ResumeLayout(false);
            this.manualOscLayoutPanel.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.displacementLayoutPanel.ResumeLayout(false);
            this.displacementLayoutPanel.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
