/*
 * Reads and writes the instrument's network addressing through the network ids setup handler,
 * using the calibration section machinery. Read and Write each set the handler's Stage and then
 * call StartCalibration. State changes come back through
 * CalibrationHandlerCalibrationStateChanged, which moves a completed run to the Enter stage and
 * refreshes the buttons and status. Write stays disabled until a first read has completed.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
	/// <summary>
	/// Service section that reads the network ids (MAC, IP, subnet mask, DNS and gateway addresses)
	/// of the instrument and writes new fixed addresses or DHCP addressing back to it.
	/// </summary>
	public class NetworkIdsSetupSection : ArCalibrationSectionBase
	{
		private System.ComponentModel.IContainer components = null;
		private TableLayoutPanel panelMain;
		private Label labelStatus;
		private TextBox Link_ARMACAddress_E;
		private ComboBox Link_ARNetworkAddressType_E;
		private TextBox Link_ARIPAddress_E;
		private TextBox Link_ARSubnetMask_E;
		private TextBox Link_ARDNSAddress_E;
		private TextBox Link_ARGatewayAddress_E;
		private TextBox Link_ARCurrentIPAddress_E;
		private TextBox Link_ARCurrentSubnetMask_E;
		private TextBox Link_ARCurrentDNSAddress_E;
		private TextBox Link_ARCurrentGatewayAddress_E;
		private FlowLayoutPanel panelButtons;
		private Button readButton;
		private Button writeButton;

		public NetworkIdsSetupSection()
		{
			InitializeComponent();
			HeaderText = "Network ids setup";
		}

		/// <summary>
		/// Always None, so UpdateControls always sets State to None.
		/// </summary>
		protected override CalibrationRequiredState CalibrationState
		{
			get { return CalibrationRequiredState.None; }
		}

		protected override Control MasterForm
		{
			get { return panelMain; }
		}

		/// <summary>
		/// Null unless the handler implements INetworkIdsSetup. Read, Write and UpdateControls
		/// check it for null.
		/// </summary>
		private INetworkIdsSetup NetworkIdsSetup
		{
			get { return CalibrationHandler as INetworkIdsSetup; }
		}

		protected override void OnConnected()
		{
			base.OnConnected();
			CalibrationHandler = ArInstrument.GetHandler(ArMenuCommands.ArNetworkIdsSetup) as ICalibrationBase;
			CheckParameter.ForAsFailure(CalibrationHandler, "CalibrationHandler as ICalibrationBase");
			if (CalibrationHandler != null)
			{
				CalibrationHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
				// The Link_ boxes show and edit the handler's address scalars.
				InitializePanelHelper(Instrument, components, CalibrationHandler.ScalarPool);
			}
			UpdateControls();
		}

		protected override void UpdateControls()
		{
			if (CalibrationHandler != null && NetworkIdsSetup != null && Instrument.IsMaster)
			{
				// Busy includes the handler's own run, so both buttons are disabled while a read
				// or a write is in progress.
				bool busy = Instrument.IsBusy || Instrument.IsRunning || CalibrationHandler.IsCalibrating;
				readButton.Enabled = !busy;
				// Addresses can be written once they have been read.
				writeButton.Enabled = !busy && CalibrationHandler.IsInitialDataReadComplete;
				panelMain.Enabled = true;
				// The status names the stage only while the handler is running it. Enter and any
				// other stage show nothing.
				switch (NetworkIdsSetup.Stage)
				{
					case NetworkIdsSetupStage.Read:
						labelStatus.Text = CalibrationHandler.IsCalibrating ? Resources.NetworkIdsReading : string.Empty;
						break;
					case NetworkIdsSetupStage.Write:
						labelStatus.Text = CalibrationHandler.IsCalibrating ? Resources.NetworkIdsWriting : string.Empty;
						break;
					default:
						labelStatus.Text = string.Empty;
						break;
				}
			}
			else
			{
				readButton.Enabled = false;
				writeButton.Enabled = false;
				labelStatus.Text = string.Empty;
			}
			State = CalibrationState;
		}

		protected override void Disconnect()
		{
			if (CalibrationHandler != null)
			{
				CalibrationHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
			}
			base.Disconnect();
		}

		private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e)
		{
			// State changes can arrive off the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)OnCalibrationStateChanged);
			}
			else
			{
				OnCalibrationStateChanged();
			}
		}

		private void OnCalibrationStateChanged()
		{
			UpdateOnCalibrationStateChanged();
			// A failure is reported. A completed run whose stage is not already Completed is moved
			// to Enter, so UpdateControls takes the default branch and clears the status.
			if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
			{
				InformCalibrationFailed();
			}
			else if (CalibrationHandler.CalibratingState == CalibratingState.Completed && NetworkIdsSetup.Stage != NetworkIdsSetupStage.Completed)
			{
				// The values read (or written) are shown; the next step is the user's.
				NetworkIdsSetup.Stage = NetworkIdsSetupStage.Enter;
			}
			UpdateControls();
		}

		private void ReadButtonClick(object sender, EventArgs e)
		{
			if (NetworkIdsSetup != null)
			{
				NetworkIdsSetup.Stage = NetworkIdsSetupStage.Read;
				StartCalibration();
			}
		}

		private void WriteButtonClick(object sender, EventArgs e)
		{
			// ValidateChildren validates the child controls and returns false if any of them
			// fails. In that case the stage is left unchanged and nothing is started.
			if (NetworkIdsSetup != null && ValidateChildren())
			{
				NetworkIdsSetup.Stage = NetworkIdsSetupStage.Write;
				StartCalibration();
			}
		}

		/// <summary>
		/// Puts a caption label in column 0 and the control in column 1, anchored left and right so
		/// it stretches with the column.
		/// </summary>
		private void AddRow(int row, string text, Control control)
		{
			panelMain.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			panelMain.Controls.Add(control, 1, row);
		}

		/// <summary>
		/// The MAC box and the current-address boxes are created read-only; the boxes for the
		/// addresses to write are editable.
		/// </summary>
		private static TextBox NewTextBox(string name, bool readOnly)
		{
			return new TextBox { Name = name, ReadOnly = readOnly, Width = 160 };
		}

		/// <summary>
		/// Rows 0 to 5 hold the MAC, the addressing type and the addresses to write, and rows 6 to
		/// 9 hold the current addresses. The status in row 10 and the buttons in row 11 span both
		/// columns.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelMain = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top };
			labelStatus = new Label { AutoSize = true };
			Link_ARMACAddress_E = NewTextBox("Link_ARMACAddress_E", true);
			Link_ARNetworkAddressType_E = new ComboBox { Name = "Link_ARNetworkAddressType_E", DropDownStyle = ComboBoxStyle.DropDownList };
			Link_ARIPAddress_E = NewTextBox("Link_ARIPAddress_E", false);
			Link_ARSubnetMask_E = NewTextBox("Link_ARSubnetMask_E", false);
			Link_ARDNSAddress_E = NewTextBox("Link_ARDNSAddress_E", false);
			Link_ARGatewayAddress_E = NewTextBox("Link_ARGatewayAddress_E", false);
			Link_ARCurrentIPAddress_E = NewTextBox("Link_ARCurrentIPAddress_E", true);
			Link_ARCurrentSubnetMask_E = NewTextBox("Link_ARCurrentSubnetMask_E", true);
			Link_ARCurrentDNSAddress_E = NewTextBox("Link_ARCurrentDNSAddress_E", true);
			Link_ARCurrentGatewayAddress_E = NewTextBox("Link_ARCurrentGatewayAddress_E", true);
			panelButtons = new FlowLayoutPanel { AutoSize = true };
			readButton = new Button { Text = "Read", AutoSize = true, UseVisualStyleBackColor = true };
			writeButton = new Button { Text = "Write", AutoSize = true, UseVisualStyleBackColor = true };

			panelMain.SuspendLayout();
			SuspendLayout();

			AddRow(0, "MAC address", Link_ARMACAddress_E);
			AddRow(1, "Addressing", Link_ARNetworkAddressType_E);
			AddRow(2, "IP address", Link_ARIPAddress_E);
			AddRow(3, "Subnet mask", Link_ARSubnetMask_E);
			AddRow(4, "DNS address", Link_ARDNSAddress_E);
			AddRow(5, "Gateway address", Link_ARGatewayAddress_E);
			AddRow(6, "Current IP address", Link_ARCurrentIPAddress_E);
			AddRow(7, "Current subnet mask", Link_ARCurrentSubnetMask_E);
			AddRow(8, "Current DNS address", Link_ARCurrentDNSAddress_E);
			AddRow(9, "Current gateway address", Link_ARCurrentGatewayAddress_E);
			panelMain.Controls.Add(labelStatus, 0, 10);
			panelMain.SetColumnSpan(labelStatus, 2);

			readButton.Click += ReadButtonClick;
			writeButton.Click += WriteButtonClick;
			panelButtons.Controls.Add(readButton);
			panelButtons.Controls.Add(writeButton);
			panelMain.Controls.Add(panelButtons, 0, 11);
			panelMain.SetColumnSpan(panelButtons, 2);

			BackColor = System.Drawing.SystemColors.Window;
			Controls.Add(panelMain);
			Name = "NetworkIdsSetupSection";
			Load += SectionLoad;
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// At design time UpdateControls, which reads the handler and the instrument, is not run.
		/// </summary>
		private void SectionLoad(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				UpdateControls();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
