/*
 * Drives a two-pass programming of a smart swap serial number through the "SmartSwapProgram"
 * handler, which OnConnected fetches and every later step needs. The stage lives on the handler: a
 * Program click moves Idle or Completed to Reading; ReadCompleted either ends the run or moves to
 * SelectAdapterSerialOrGeometry; a second click moves to Writing; WriteCompleted ends at
 * Completed. State-change events are marshalled onto the UI thread, and UpdateControls then
 * recomputes which buttons and panels are usable. The radio buttons and the serial text box write
 * the chosen number into the handler before the second click starts the write.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	#region class ProgramSmartSwapSection

	/// <summary>
	/// A section to calibrate the smart swap adapter, adapter serial number can only be set 1~5, and only for those adapter
	/// e.g. for the geometry, it can be set from 1000-999999
	/// </summary>
	public class ProgramSmartSwapSection : ArCalibrationSectionBase
	{
		#region constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public ProgramSmartSwapSection()
		{			
			InitializeComponent();
			// Set after InitializeComponent, because controlExpander only exists once the designer
			// code has run.
			Expander = controlExpander;
		}
		#endregion

		#region property
		/// <summary>
		/// Return the managed calibration state for this section.
		/// </summary>
		protected override CalibrationRequiredState CalibrationState
		{
			// UpdateControls copies this into State, so the section never reports that a
			// calibration is required.
			get { return CalibrationRequiredState.None; }
		}

		/// <summary>
		/// Recast on every access, so it always views whatever CalibrationHandler currently holds;
		/// it is null when the handler does not implement IProgramSmartSwap.
		/// </summary>
		private IProgramSmartSwap SmartSwapProgrammer
		{
			get { return CalibrationHandler as IProgramSmartSwap; }
		}
		#endregion property	

		#region  override from BaseControl 
		/// <summary>
		/// Override base function to complete connection.
		/// </summary>
		protected override void OnConnected()
		{
			base.OnConnected();
			// Get the calibration handler.
			CalibrationHandler = ArInstrument.GetHandler("SmartSwapProgram") as ICalibrationBase;
			// The subscription is added only when a handler was found, and Disconnect removes this
			// same delegate.
			CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
			if (CalibrationHandler != null)
			{
				CalibrationHandler.CalibrationStateChanged += CalibrationHandlerOnCalibrationStateChanged;
			}
			UpdateControls();
		}

		/// <summary>
		/// Update the visual content on the calibration controls.
		/// </summary>
		protected override void UpdateControls()
		{
			// Only a master instrument gets live controls. The Program button doubles as the write
			// trigger: it is enabled when idle or completed and the instrument is neither busy nor
			// running, or mid-calibration at SelectAdapterSerialOrGeometry. Cancel is blocked
			// during Reading.
			if ((CalibrationHandler != null) && Instrument.IsMaster)
			{
				// Get the various state variables
				ProgramSmartSwapStage smartSwapStage = SmartSwapProgrammer.Stage;
				bool busyOrRunning = Instrument.IsBusy || Instrument.IsRunning;
				// Enable the cancel button
				cancelButton.Enabled = (CalibrationHandler.IsCalibrating &&
				                        (smartSwapStage != ProgramSmartSwapStage.Reading))
				                       || CalibrationHandler.IsWaitingForAccept;
				// Enable the program button
				programButton.Enabled = ((CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted) && !busyOrRunning)
					|| ((CalibrationHandler.IsCalibrating) && (smartSwapStage == ProgramSmartSwapStage.SelectAdapterSerialOrGeometry));
				// Visiblity of status label
				labelStatus.Visible = (smartSwapStage == ProgramSmartSwapStage.Reading)
					|| (smartSwapStage == ProgramSmartSwapStage.Writing);
				// Visiblity of the serial number prompt
				groupBoxSerialNumber.Visible = (smartSwapStage == ProgramSmartSwapStage.SelectAdapterSerialOrGeometry);
				// Enabling of textBox				
				if (groupBoxSerialNumber.Visible)
				{
					// Only the Geometry choice accepts a typed number; the other radios store a
					// fixed value of 1 to 5.
					textBoxSerialNumber.Enabled = radioButtonGeometry.Checked;
				}
			}
			else
			{
				cancelButton.Enabled = false;
				programButton.Enabled = false;
				labelStatus.Visible = false;
				groupBoxSerialNumber.Visible = false;
			}

			// Complete the section
			State = CalibrationState;
		}
		#endregion

		#region Event Handlers

		private void CalibrationHandlerOnCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			Trace.WriteLine("CalibrationHandlerOnCalibrationStateChanged " + e.OldState + " new " + e.NewState);

			// Avoid cross thread invalid operation error
			if (InvokeRequired)
			{
				// BeginInvoke queues the update on the UI thread and returns without waiting for
				// it.
				BeginInvoke(new NoParametersDelegate(OnCalibrationStateChanged));
			}
			else
			{
				OnCalibrationStateChanged();
			}

		}

		private void OnCalibrationStateChanged()
		{
			Trace.WriteLine("Section OnCalibStatechanged " + CalibrationHandler.CalibratingState);

			// Update the graph section content
			UpdateOnCalibrationStateChanged();

			// Update the controls according to the calibration state
			UpdateControls();
			// A failure skips the stage handling below, so no read or write completion is
			// processed for this event.
			if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
			{
				InformCalibrationFailed(null, false);
				// Terminate current calibration once a failure is reported by
				// the instrument.
				Cancel();
			}
			else
			{
				// Stages other than the two completions need no action here; the second
				// UpdateControls picks up any stage change that CompleteRead or CompleteWrite just
				// made.
				switch (SmartSwapProgrammer.Stage)
				{
					case ProgramSmartSwapStage.ReadCompleted:
						CompleteRead();
						break;
					case ProgramSmartSwapStage.WriteCompleted:
						CompleteWrite();
						// set next stage to Completed
						SmartSwapProgrammer.Stage = ProgramSmartSwapStage.Completed;
						break;
				}
				UpdateControls();
			}
		}

		private void ProgramSmartSwapSectionLoad(object sender, EventArgs e)
		{
			// Skipped in the designer, where there is no instrument to query.
			if (!DesignMode)
			{
				// Expand (or not) on open
				controlExpander.ExpandedState = ShowCalibration;
				// Now, update our controls in accordance to the Instrument and expanded state.
				UpdateControls();
			}
		}

		private void ProgramButtonClick(object sender, EventArgs e)
		{
			ClickButton();
		}

		/// <summary>
		/// The same path starts both passes: the stage is set before StartCalibration so the
		/// handler can tell a read from a write. Any other stage clears the label and still starts
		/// a calibration.
		/// </summary>
		private void ClickButton()
		{
			if (CalibrationHandler != null)
			{
				// Set status label
				switch (SmartSwapProgrammer.Stage)
				{
					case ProgramSmartSwapStage.Idle:
					case ProgramSmartSwapStage.Completed:
						SmartSwapProgrammer.Stage = ProgramSmartSwapStage.Reading;
						labelStatus.Text = Resources.SmartSwapProgramReading;
						break;
					case ProgramSmartSwapStage.SelectAdapterSerialOrGeometry:
						SmartSwapProgrammer.Stage = ProgramSmartSwapStage.Writing;
						labelStatus.Text = Resources.SmartSwapProgramWriting;
						break;
					default:
						labelStatus.Text = string.Empty;
						break;
				}

				// Update controls
				UpdateControls();

				// start calibration 		
				Trace.WriteLine("Perform");
				StartCalibration(false);
				Trace.WriteLine("After Perform");
			}
		}

		private void CancelButtonClick(object sender, EventArgs e)
		{
			Cancel();
		}

		private void Cancel()
		{
			// Disabled at once so a second click cannot slip in before the next UpdateControls
			// recomputes it from the handler state.
			programButton.Enabled = false;
			CancelCalibration();
		}

		private void CompleteRead()
		{
			// A negative number means no serial to offer. A non-empty message is shown as an error
			// and ends the run; with no message, only -5 opens entry with a blank box, and any
			// other negative value ends the run.
			if (SmartSwapProgrammer.SerialNumber < 0)
			{
				if (!string.IsNullOrEmpty(SmartSwapProgrammer.Message))
				{
					TAMessageBox.Show(this, HeaderText, SmartSwapProgrammer.Message, MessageBoxIcon.Error);
					Cancel();
				}
				else
				{
					if (SmartSwapProgrammer.SerialNumber == -5)
					{
						StartSerialNumberEntry(string.Empty);
					}
					else
					{
						Cancel();
					}
				}
			}
			else
			{
				// Yes ends the run without writing; any other answer opens entry prefilled with
				// the current number, e.g. 1234 becomes "1234".
				DialogResult result = TAMessageBox.Show(this, HeaderText, SmartSwapProgrammer.Message, MessageBoxButtons.YesNo,
				  MessageBoxIcon.Warning, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IRheology_AR_InstrumentARUI_ModalDialogDefaultResultProvider>().InstrumentARUI_NonGeometryCalibrations_ProgramSmartSwapSection_PromptSmartSwapProgrammerRewriteSerail());

				if (result == DialogResult.Yes)
				{
					Cancel();
				}
				else
				{
					StartSerialNumberEntry(SmartSwapProgrammer.SerialNumber.ToString(CultureInfo.CurrentCulture));
				}
			}
		}

		private void StartSerialNumberEntry(string serialNumber)
		{
			// Clear status label
			labelStatus.Text = string.Empty;
			// Set serial number
			textBoxSerialNumber.Text = serialNumber;
			// Next user will select adapter serial or geometry
			SmartSwapProgrammer.Stage = ProgramSmartSwapStage.SelectAdapterSerialOrGeometry;
			// Select Radio button
			SelectRadioButton();
			UpdateControls();
		}

		/// <summary>
		/// Maps the read number to a choice: 1000 or more selects Geometry; 1, 3, 4 and 5 select
		/// their own buttons; anything else, such as 2 or 500, selects Adapter.
		/// </summary>
		private void SelectRadioButton()
		{
			if (SmartSwapProgrammer.SerialNumber >= 1000)
			{
				radioButtonGeometry.Checked = true;
			}
			else
			{
				switch (SmartSwapProgrammer.SerialNumber)
				{
					case 1:
						radioButtonUHPShaft.Checked = true;
						break;
					case 3:
						radioButtonETCDisposableShaft.Checked = true;
						break;
					case 4:
						radioButtonSubmersionClamp.Checked = true;
						break;
					case 5:
						radioButtonStandardDisposableShaft.Checked = true;
						break;
					default:
						radioButtonAdapter.Checked = true;
						break;
				}
			}
		}

		private void CompleteWrite()
		{
			// Display proper information according to the write result
			if (SmartSwapProgrammer.WriteResult == 1)
			{
				string text = string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapProgramWriteFailed, CalibrationHandler.FailReason.DisplayText);
				TAMessageBox.Show(this, HeaderText, text, MessageBoxIcon.Error);
			}
			// Runs for both outcomes, and the stage is then set to Completed, so the next click
			// starts a fresh read.
			Cancel();
			// Set next stage to Completed
			SmartSwapProgrammer.Stage = ProgramSmartSwapStage.Completed;
		}

		private void RadioButtonAdapterCheckedChanged(object sender, EventArgs e)
		{
			// These handlers run on any change of Checked, unchecking included, and each stores
			// its fixed number: Adapter 2, UHP shaft 1, ETC 3, submersion clamp 4, standard 5.
			SmartSwapProgrammer.SerialNumber = 2;
			UpdateControls();
		}

		private void RadioButtonUhpShaftCheckedChanged(object sender, EventArgs e)
		{
			SmartSwapProgrammer.SerialNumber = 1;
			UpdateControls();
		}

		private void RadioButtonEtcDisposablePlateCheckedChanged(object sender, EventArgs e)
		{
			SmartSwapProgrammer.SerialNumber = 3;
			UpdateControls();
		}

		private void RadioButtonSubmersionClampCheckedChanged(object sender, EventArgs e)
		{
			SmartSwapProgrammer.SerialNumber = 4;
			UpdateControls();
		}

		private void RadioButtonStandardDisposablePlateCheckedChanged(object sender, EventArgs e)
		{
			SmartSwapProgrammer.SerialNumber = 5;
			UpdateControls();
		}

		private void RadioButtonGeometryCheckedChanged(object sender, EventArgs e)
		{
			// Stores no number; the typed value arrives through TextBoxSerialNumberValidated.
			UpdateControls();
		}

		private void TextBoxSerialNumberValidating(object sender, CancelEventArgs e)
		{
			long value;
			string message = string.Empty;

			// Setting e.Cancel keeps focus in the box until the text passes. For a DHRX instrument
			// "500" fails (range 1000 to 999999), while for an HRX0 instrument the range is
			// 10000000 to 999999999999. Other instrument types accept any long.
			if (!long.TryParse(textBoxSerialNumber.Text, out value))
			{
				message = Resources.PleaseEnterNumber;
				e.Cancel = true;
			}
			else if (GeneralInstrument.IsDHRXSeries(Instrument.InstrumentType) && (value < 1000 || value > 999999))
			{
				message = Resources.SmartSwapProgramSerialNumberPrompt;
				e.Cancel = true;
			}
			else if (GeneralInstrument.IsHRX0Series(Instrument.InstrumentType) && (value < 10000000 || value > 999999999999))
			{
				message = Resources.BarcodeSmartSwapProgramSerialNumberPrompt;
				e.Cancel = true;
			}

			// An empty message clears a previous error icon.
			errorProvider1.SetError((Control)sender, message);
		}

		private void TextBoxSerialNumberValidated(object sender, EventArgs e)
		{
			long value;
			// Runs only after Validating accepted the text, so the parse is expected to succeed
			// here.
			if (long.TryParse(textBoxSerialNumber.Text, out value))
			{
				SmartSwapProgrammer.SerialNumber = value;
				UpdateControls();
			}
		}

		protected override void Disconnect()
		{
			if (CalibrationHandler != null)
			{
				// Removes the subscription added in OnConnected so the handler no longer calls
				// back into this control.
				CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerOnCalibrationStateChanged;
			}
		}

		private void ControlExpanderExpandedStateChanged(object sender, EventArgs e)
		{
			if (controlExpander.ExpandedState)
			{
				Trace.WriteLine("Opened");
				ClickButton();
			}
		}

		#endregion

		#region Component Designer generated code

		private ControlExpander controlExpander;
		private FlowLayoutPanel buttonsPanel;
		private Button cancelButton;
		private Button programButton;
		private ErrorProvider errorProvider1;
		private FlowLayoutPanel panelCalibration;
		private FlowLayoutPanel panelMain;
		private GroupBox groupBoxSerialNumber;
		private RadioButton radioButtonAdapter;
		private TextBox textBoxSerialNumber;
		private RadioButton radioButtonUHPShaft;
		private Label labelSerialNumber;
		private RadioButton radioButtonETCDisposableShaft;
		private RadioButton radioButtonGeometry;
		private RadioButton radioButtonSubmersionClamp;
		private RadioButton radioButtonStandardDisposableShaft;
		private Label labelStatus;
		private TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns errorProvider1, so disposing the container releases it.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ProgramSmartSwapSection));
			controlExpander = new ControlExpander();
			panelCalibration = new FlowLayoutPanel();
			labelStatus = new Label();
			groupBoxSerialNumber = new GroupBox();
			tableLayoutPanel1 = new TableLayoutPanel();
			textBoxSerialNumber = new TextBox();
			radioButtonAdapter = new RadioButton();
			labelSerialNumber = new Label();
			radioButtonUHPShaft = new RadioButton();
			radioButtonGeometry = new RadioButton();
			radioButtonETCDisposableShaft = new RadioButton();
			radioButtonSubmersionClamp = new RadioButton();
			radioButtonStandardDisposableShaft = new RadioButton();
			buttonsPanel = new FlowLayoutPanel();
			programButton = new Button();
			cancelButton = new Button();
			errorProvider1 = new ErrorProvider(components);
			panelMain = new FlowLayoutPanel();
			panelCalibration.SuspendLayout();
			groupBoxSerialNumber.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			buttonsPanel.SuspendLayout();
			((ISupportInitialize)errorProvider1).BeginInit();
			panelMain.SuspendLayout();
			SuspendLayout();
			// 
			// controlExpander
			// 
			controlExpander.AttachedPanel = panelCalibration;
			resources.ApplyResources(controlExpander, "controlExpander");
			controlExpander.BackColor = Color.Transparent;
			controlExpander.ExclusiveOpen = true;
			controlExpander.ExpandedState = true;
			controlExpander.ForeColor = Color.FromArgb(21, 66, 139);
			controlExpander.ForwardFocus = false;
			controlExpander.Name = "controlExpander";
			controlExpander.SimpleExpander = true;
			// 
			// panelCalibration
			// 
			resources.ApplyResources(panelCalibration, "panelCalibration");
			panelCalibration.Controls.Add(labelStatus);
			panelCalibration.Controls.Add(groupBoxSerialNumber);
			panelCalibration.Controls.Add(buttonsPanel);
			panelCalibration.Name = "panelCalibration";
			// 
			// labelStatus
			// 
			resources.ApplyResources(labelStatus, "labelStatus");
			labelStatus.Name = "labelStatus";
			// 
			// groupBoxSerialNumber
			// 
			resources.ApplyResources(groupBoxSerialNumber, "groupBoxSerialNumber");
			groupBoxSerialNumber.Controls.Add(tableLayoutPanel1);
			groupBoxSerialNumber.Name = "groupBoxSerialNumber";
			groupBoxSerialNumber.TabStop = false;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(textBoxSerialNumber, 1, 6);
			tableLayoutPanel1.Controls.Add(radioButtonAdapter, 0, 0);
			tableLayoutPanel1.Controls.Add(labelSerialNumber, 0, 6);
			tableLayoutPanel1.Controls.Add(radioButtonUHPShaft, 0, 1);
			tableLayoutPanel1.Controls.Add(radioButtonGeometry, 0, 5);
			tableLayoutPanel1.Controls.Add(radioButtonETCDisposableShaft, 0, 2);
			tableLayoutPanel1.Controls.Add(radioButtonSubmersionClamp, 0, 3);
			tableLayoutPanel1.Controls.Add(radioButtonStandardDisposableShaft, 0, 4);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// textBoxSerialNumber
			// 
			resources.ApplyResources(textBoxSerialNumber, "textBoxSerialNumber");
			textBoxSerialNumber.Name = "textBoxSerialNumber";
			textBoxSerialNumber.Validating += TextBoxSerialNumberValidating;
			textBoxSerialNumber.Validated += TextBoxSerialNumberValidated;
			// 
			// radioButtonAdapter
			// 
			resources.ApplyResources(radioButtonAdapter, "radioButtonAdapter");
			tableLayoutPanel1.SetColumnSpan(radioButtonAdapter, 2);
			radioButtonAdapter.Name = "radioButtonAdapter";
			radioButtonAdapter.TabStop = true;
			radioButtonAdapter.UseVisualStyleBackColor = true;
			radioButtonAdapter.CheckedChanged += RadioButtonAdapterCheckedChanged;
			// 
			// labelSerialNumber
			// 
			resources.ApplyResources(labelSerialNumber, "labelSerialNumber");
			labelSerialNumber.Name = "labelSerialNumber";
			// 
			// radioButtonUHPShaft
			// 
			resources.ApplyResources(radioButtonUHPShaft, "radioButtonUHPShaft");
			tableLayoutPanel1.SetColumnSpan(radioButtonUHPShaft, 2);
			radioButtonUHPShaft.Name = "radioButtonUHPShaft";
			radioButtonUHPShaft.TabStop = true;
			radioButtonUHPShaft.UseVisualStyleBackColor = true;
			radioButtonUHPShaft.CheckedChanged += RadioButtonUhpShaftCheckedChanged;
			// 
			// radioButtonGeometry
			// 
			resources.ApplyResources(radioButtonGeometry, "radioButtonGeometry");
			tableLayoutPanel1.SetColumnSpan(radioButtonGeometry, 2);
			radioButtonGeometry.Name = "radioButtonGeometry";
			radioButtonGeometry.TabStop = true;
			radioButtonGeometry.UseVisualStyleBackColor = true;
			radioButtonGeometry.CheckedChanged += RadioButtonGeometryCheckedChanged;
			// 
			// radioButtonETCDisposableShaft
			// 
			resources.ApplyResources(radioButtonETCDisposableShaft, "radioButtonETCDisposableShaft");
			tableLayoutPanel1.SetColumnSpan(radioButtonETCDisposableShaft, 2);
			radioButtonETCDisposableShaft.Name = "radioButtonETCDisposableShaft";
			radioButtonETCDisposableShaft.TabStop = true;
			radioButtonETCDisposableShaft.UseVisualStyleBackColor = true;
			radioButtonETCDisposableShaft.CheckedChanged += RadioButtonEtcDisposablePlateCheckedChanged;
			// 
			// radioButtonSubmersionClamp
			// 
			resources.ApplyResources(radioButtonSubmersionClamp, "radioButtonSubmersionClamp");
			tableLayoutPanel1.SetColumnSpan(radioButtonSubmersionClamp, 2);
			radioButtonSubmersionClamp.Name = "radioButtonSubmersionClamp";
			radioButtonSubmersionClamp.TabStop = true;
			radioButtonSubmersionClamp.UseVisualStyleBackColor = true;
			radioButtonSubmersionClamp.CheckedChanged += RadioButtonSubmersionClampCheckedChanged;
			// 
			// radioButtonStandardDisposableShaft
			// 
			resources.ApplyResources(radioButtonStandardDisposableShaft, "radioButtonStandardDisposableShaft");
			tableLayoutPanel1.SetColumnSpan(radioButtonStandardDisposableShaft, 2);
			radioButtonStandardDisposableShaft.Name = "radioButtonStandardDisposableShaft";
			radioButtonStandardDisposableShaft.TabStop = true;
			radioButtonStandardDisposableShaft.UseVisualStyleBackColor = true;
			radioButtonStandardDisposableShaft.CheckedChanged += RadioButtonStandardDisposablePlateCheckedChanged;
			// 
			// buttonsPanel
			// 
			resources.ApplyResources(buttonsPanel, "buttonsPanel");
			buttonsPanel.Controls.Add(programButton);
			buttonsPanel.Controls.Add(cancelButton);
			buttonsPanel.Name = "buttonsPanel";
			// 
			// programButton
			// 
			resources.ApplyResources(programButton, "programButton");
			programButton.Name = "programButton";
			programButton.UseVisualStyleBackColor = true;
			programButton.Click += ProgramButtonClick;
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.Name = "cancelButton";
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += CancelButtonClick;
			// 
			// errorProvider1
			// 
			errorProvider1.ContainerControl = this;
			// 
			// panelMain
			// 
			resources.ApplyResources(panelMain, "panelMain");
			panelMain.Controls.Add(controlExpander);
			panelMain.Controls.Add(panelCalibration);
			panelMain.Name = "panelMain";
			// 
			// ProgramSmartSwapSection
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			Controls.Add(panelMain);
			Name = "ProgramSmartSwapSection";
			Load += ProgramSmartSwapSectionLoad;
			Controls.SetChildIndex(panelMain, 0);
			panelCalibration.ResumeLayout(false);
			panelCalibration.PerformLayout();
			groupBoxSerialNumber.ResumeLayout(false);
			groupBoxSerialNumber.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			buttonsPanel.ResumeLayout(false);
			buttonsPanel.PerformLayout();
			((ISupportInitialize)errorProvider1).EndInit();
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		/// <summary>
		/// Matches OnCalibrationStateChanged so it can be passed to BeginInvoke.
		/// </summary>
		private delegate void NoParametersDelegate();
	}

	#endregion
}
