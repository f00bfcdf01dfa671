/*
 * A dialog that adds one instrument entry to InstrumentVeiw.AccessedDic, either online from a
 * typed IP address or offline as a localhost entry. Load centres it on the parent, disables the
 * parent and fills the type list. Field checks run through DoValidate, which probes the network
 * for the IP and port fields and fills the other fields from what answers. OK stores the entry
 * keyed by its serial number and runs the parent's timer handler. FormClosed re-enables the
 * parent, writes the dictionary to XML on OK, and disposes the form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Net;
using System.Globalization;
using System.ComponentModel;

namespace QuadaRio
{
	public class AddInstForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// May be null when the parameterless constructor is used; every use checks for null first,
		/// so such a form neither centres, disables the parent nor saves on close.
		/// </summary>
		private readonly InstrumentVeiw parent;

		public AddInstForm()
		{
			InitializeComponent();
		}

		#region Member Variables & Preporties

		/// <summary>
		/// Result of probing the typed address; stays null when nothing answers or the address
		/// fails the format check.
		/// </summary>
		private INSTRUMENT_DATA iA1;
		/// <summary>
		/// Result of the second probe on the other of ports 8080 and 8081 (NG types only); both iA1
		/// and iA2 non-null means the user must pick one with the radio buttons.
		/// </summary>
		private INSTRUMENT_DATA iA2;

		/// <summary>
		/// True while code writes cmbInstType.Text, so that cmbInstType_SelectedIndexChanged does
		/// not clear the fields that are being filled from a probe result.
		/// </summary>
		public bool BlockTypeUpdate { get; set; }

		#endregion

		#region Constructors

		public AddInstForm(InstrumentVeiw parent)
		{
			InitializeComponent();

			this.parent = parent;
			// Setting Visible shows the form as soon as it is constructed, which also raises Load.
			Visible = true;
		}

		#endregion

		#region Events

		private void AddInstForm_Load(object sender, System.EventArgs e)
		{
			// position the window relative to the parent
			if (parent != null)
			{
				// Centres the dialog on the parent; for example, parent Left 100 and Width 800
				// with a dialog Width 400 gives x = 100 + (800 - 400) / 2 = 300.
				Location = new System.Drawing.Point(parent.Left + (parent.Width - Width) / 2,
					parent.Top + (parent.Height - Height) / 2);
			}

			// disable the main window
			if (parent != null) parent.Enabled = false;

			// populate the Make drop down menu
			InstrumentVeiw.FillTypeComboBox(cmbInstType);
		}

		/// <summary>
		/// Combo index i maps to TypeList[i + 1]; the same offset is used by every method that
		/// reads the selected type.
		/// </summary>
		private void cmbInstType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Should we have an extra parameter for port number(NG only)
			string instType = InstrumentVeiw.TypeList[cmbInstType.SelectedIndex + 1];
			bool isNG = ConnectionHelper.IsNgThermal(instType);
			lblIPAddress.Text = (isNG ? Properties.Resources.IPandPort : Properties.Resources.IPonly);
			lblSlash.Visible = isNG;
			numericUpDown1.Visible = isNG;
			
			// Clear text during hand key locating for new instrument. 
			if (BlockTypeUpdate)
				return;
			else
			{
				// This branch runs only for a real user change of type. It blanks the port and,
				// for NG types, resets it to Minimum (8080), so a new type never keeps the old
				// port.
				numericUpDown1.Text = string.Empty;
				if (isNG)
				{
					numericUpDown1.Show();
					lblSlash.Show();
					numericUpDown1.Text = numericUpDown1.Minimum.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					numericUpDown1.Hide();
					lblSlash.Hide();
				}

				txtSerialNo.Text = string.Empty;
				txtLocation.Text = string.Empty;
				txtName.Text = string.Empty;
				txtIP.Text = string.Empty;
			
				SetControlReadOnly(false);

				errorProvider1.Clear();
				// The fields were just cleared, so OK stays off unless the entry is offline and
				// needs no fields.
				btnOK.Enabled = checkBoxOffline.Checked;
			}
		}

		/// <summary>
		/// Builds an INST_ACCESS entry and stores it with the indexer, so an existing entry with
		/// the same serial key is replaced rather than duplicated.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string instType = InstrumentVeiw.TypeList[cmbInstType.SelectedIndex + 1];
			bool isNG = ConnectionHelper.IsNgThermal(instType);
			if (!checkBoxOffline.Checked)
			{
				// add the instrument to the accessed list
				INST_ACCESS ia = new INST_ACCESS();
				ia.type = instType;
				ia.dotIP = txtIP.Text;
				ia.name = txtName.Text;
				ia.location = txtLocation.Text;
				// Non-NG types store port 0 because GetTargetUDPIPAddress supplies their fixed
				// port.
				ia.portNo = isNG ? (int)numericUpDown1.Value : 0;
				ia.instSerialNo = txtSerialNo.Text;
				ia.editable = true;
				ia.language = "en-US";
				ia.userLevel = Program.DoScramble("Normal", true);
				InstrumentVeiw.AccessedDic[ia.instSerialNo] = ia;
			}
			else
			{
				// add an offline instrument to the accessed list
				INST_ACCESS ia = new INST_ACCESS();
				ia.type = instType;
				ia.dotIP = "localhost";
				// With Offline resource text R and type text T, the name is "T R" and the serial
				// key is "R-T". Adding the same offline type twice therefore overwrites one entry.
				ia.name = string.Format("{1} {0}", Properties.Resources.Offline, cmbInstType.Text);
				ia.portNo = isNG ? (int)numericUpDown1.Value : 0;
                ia.instSerialNo = string.Format("{0}-{1}", Properties.Resources.Offline, cmbInstType.Text);
                ia.offline = true;
                ia.editable = true;
                ia.language = "en-US";
                ia.userLevel = Program.DoScramble("Normal", true);
                InstrumentVeiw.AccessedDic[ia.instSerialNo] = ia;
			}

			// The main window is looked up by its form name. Its update block is cleared, and its
			// tick handler is called directly so the list is rebuilt without waiting for the
			// timer.
			InstrumentVeiw iv = Application.OpenForms["InstrumentVeiw"] as InstrumentVeiw;
			if (iv != null)
			{
				InstrumentVeiw.blockUpdate = false;
				iv.timerRefresh_Tick(iv.timerRefresh, EventArgs.Empty);
			}
			// FormClosed checks this value to decide whether to save the dictionary.
			DialogResult = System.Windows.Forms.DialogResult.OK;

			Close();
		}

		/// <summary>
		/// Offline entries need no address or identity, so the inputs are disabled and their errors
		/// cleared. Unchecking runs VerifyAll, which probes the network.
		/// </summary>
		private void checkBoxOffline_CheckedChanged(object sender, System.EventArgs e)
		{
			txtIP.Enabled = !checkBoxOffline.Checked;
			this.errorProvider1.SetError(txtIP, string.Empty);

			this.numericUpDown1.Enabled = !checkBoxOffline.Checked;

			txtName.Enabled = !checkBoxOffline.Checked;
			this.errorProvider1.SetError(txtName, string.Empty);

			txtLocation.Enabled = !checkBoxOffline.Checked;
			this.errorProvider1.SetError(txtLocation, string.Empty);

			txtSerialNo.Enabled = !checkBoxOffline.Checked;
			this.errorProvider1.SetError(txtSerialNo, string.Empty);

			btnOK.Enabled = checkBoxOffline.Checked || VerifyAll();
		}

		/// <summary>
		/// The &amp;&amp; chain stops at the first failure, so later fields are left unchecked.
		/// Each DoValidate call also resets btnOK.Enabled, but the caller overwrites it with this
		/// return value.
		/// </summary>
		private bool VerifyAll()
		{
			string instType = InstrumentVeiw.TypeList[cmbInstType.SelectedIndex + 1];
			// The IP and port checks each query the network, so this can block for two rounds of
			// probes. The port is checked only when IsNgThermal holds. A typed address shows its
			// error, so a bad one keeps OK off once the fields are edited again.
			bool b = DoValidate(txtIP, txtIP.Text.Length > 0) &&
			(!ConnectionHelper.IsNgThermal(instType) || DoValidate(numericUpDown1, false))
				&& DoValidate(txtSerialNo, false) 
				&& DoValidate(txtName, false) 
				&& DoValidate(txtLocation, false);
			return b;
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// The Cancel button's DialogResult is Cancel, so FormClosed skips the save; only the
			// main window's update block is released here.
			InstrumentVeiw iv = Application.OpenForms["InstrumentVeiw"] as InstrumentVeiw;
			if (iv != null)
			{
				InstrumentVeiw.blockUpdate = false;
			}
			Close();
		}

		/// <summary>
		/// The parent is re-enabled before the save and refresh, and brought to front afterwards.
		/// Dispose at the end frees the form even though it was not shown modally.
		/// </summary>
		private void AddInstForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// re-enable the main window
			if (parent != null)
			{
				parent.Enabled = true;
				if (DialogResult == DialogResult.OK)
				{
					Program.SerializeObjectToXmlFile(parent.accessedPath, InstrumentVeiw.AccessedDic);
					parent.InitialHotObjectsForPictureBox();
					parent.UpdateHotPictureButtons(parent.SelectedInstPicButton);
					parent.RecreateToolTip();
				}

				parent.BringToFront();
			}

			Dispose();
		}

		/// <summary>
		/// e.Cancel is never set, so focus can always leave a field; an invalid field only shows
		/// its error icon.
		/// </summary>
		private void InputValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Control inputControl = sender as Control;
			if (inputControl == null) return;

			DoValidate(inputControl, true);
		}
		#endregion

		internal static string GetTargetUDPIPAddress(string dotIP, string instType, string portString)
		{
			// Identify Model
			instType = instType.ToLower();
			if (instType == "aresg2" || instType == "rsag2")
			{
				// Ares G2 UDP IP address: Port 17767
				return dotIP + ":17767";
			}
			else if (instType == "arg2" || instType == "ar1500ex" || instType == "ar2000ex" || instType.StartsWith("dhr"))
			{
				return dotIP + ":20010";
			}
			else if (instType == "ngdma") 
				return dotIP;
			else if(instType.StartsWith("ng"))
			{
				return dotIP + ":" + portString;
			}
			else
				return string.Empty;
		}

		#region Verification

		/// <summary>
		/// Checks one control, selected by its Name, and returns whether it passed. It then
		/// recomputes btnOK.Enabled from all fields, whatever the control was.
		/// </summary>
		private bool DoValidate(Control control, bool setErrorProvider)
		{
			bool result = true;
			string instType = InstrumentVeiw.TypeList[cmbInstType.SelectedIndex + 1];
			switch (control.Name)
			{
				case "txtIP":
				// The port control shares the IP branch because the probe target depends on both
				// values; every error from this branch is set on txtIP.
				case "numericUpDown1":
				{
					// The field's error is cleared only when setErrorProvider is true, so a
					// silent check leaves an error that is shown.
					if (setErrorProvider)
						errorProvider1.SetError(txtIP, string.Empty);

					// First, check ip format (localhost won't reach)
					if (txtIP.Text.Split('.').Length != 4)
					{
						// Only the dot count is checked here; for example, "10.0.0" splits into 3
						// parts and fails, while IPAddress.Parse below rejects bad parts such as
						// "10.0.0.x".
						if (setErrorProvider)
							errorProvider1.SetError(txtIP, Properties.Resources.MustDotIP);
						result = false;
						break;
					}

					// Second, check whether it's online or not
					iA1 = null;
					// Both results are reset so that a failed parse cannot leave results from an
					// earlier address in place for SetControlReadOnly or the radio handler.
					iA2 = null;
					try
					{
						this.Cursor = Cursors.WaitCursor;

						IPAddress.Parse(txtIP.Text);
						bool busy;
						string dotIP = GetTargetUDPIPAddress(txtIP.Text, instType, numericUpDown1.Value.ToString());
						iA1 = ConnectionHelper.VerifyInstrumentInfoByIp(dotIP, string.Empty, out busy);
						if (instType.StartsWith("NG") && dotIP.Contains(":"))
						{
							dotIP = dotIP.EndsWith("8080") ? dotIP.Replace("8080", "8081") : dotIP.Replace("8081", "8080");
							iA2 = ConnectionHelper.VerifyInstrumentInfoByIp(dotIP, string.Empty, out busy);
						}

						// If we get two non-null instruments for an NG request, then the user needs to choose which one was meant
						if (iA1 != null && iA2 != null)
						{
							this.pnlSerialNos.Visible = true;
							// When this changes rdoSerial1 to checked, its CheckedChanged handler
							// copies iA1's fields into the form.
							rdoSerial1.Checked = true;
						}
						else if (iA1 != null && iA1.sModel == instType && iA2 == null)
						{
							// Only an exact, case-sensitive sModel match fills the fields.
							// BlockTypeUpdate keeps the type change from wiping them.
							BlockTypeUpdate = true;
							cmbInstType.Text = INST_ACCESS.GetInstTypeName(iA1.sModel);
							numericUpDown1.Text = iA1.PortNumber.ToString(CultureInfo.InvariantCulture);
							txtSerialNo.Text = iA1.sInstSerial;
							txtName.Text = iA1.sInstName;
							txtLocation.Text = iA1.sInstLocation;
							pnlSerialNos.Visible = false;
							BlockTypeUpdate = false;
						}
						else
						{
							// Covers no answer, a model mismatch and an answer only on the second
							// port. In all three, stale identity fields are cleared while result
							// stays true, so only the format checks make this branch fail.
							txtSerialNo.Text = string.Empty;
							txtName.Text = string.Empty;
							txtLocation.Text = string.Empty;
							numericUpDown1.Text = ConnectionHelper.isNGInstrument(ConnectionHelper.getInstrumentTypeByModleName(instType)) ? 
								numericUpDown1.Minimum.ToString(CultureInfo.InvariantCulture) 
								: string.Empty;
							pnlSerialNos.Visible = false;
						}
					}
					catch (FormatException ex)
					{
						if (setErrorProvider)
							errorProvider1.SetError(txtIP, ex.Message);
						// Only FormatException is caught; any other exception propagates, and the
						// finally block still restores the cursor.
						result = false;
					}
					finally
					{
						this.Cursor = Cursors.Default;
					}
				}
					break;
				// Unlike the IP branch, this branch clears the field's error even when
				// setErrorProvider is false.
				case "txtSerialNo":
					errorProvider1.SetError(txtSerialNo, string.Empty);

					// Serial No. requires 10 max and 1 min. non white space characters
					if (HasBadCharacterInSerialNumber(txtSerialNo.Text, instType))
					{
						if (setErrorProvider)
							errorProvider1.SetError(txtSerialNo, Properties.Resources.InvalidCharacter);
						// Character rules depend on the type prefix; for example, "AB 12" fails
						// for an NG type because of the space, before the length check is reached.
						result = false;
					}
					else if (string.IsNullOrEmpty(txtSerialNo.Text) || (txtSerialNo.Text.Length > 10))
					{
						if (setErrorProvider)
							errorProvider1.SetError(txtSerialNo, Properties.Resources.MissingSerialNo);
						result = false;
					}
					break;
				case "txtName":
					errorProvider1.SetError(txtName, string.Empty);

					// Instrument name requires 32 max and 1 min. characters
					if (string.IsNullOrEmpty(txtName.Text) || (txtName.Text.Length > 32))
					{
						if (setErrorProvider)
							errorProvider1.SetError(txtName, Properties.Resources.MissingInstName);
						result = false;
					}
					break;
				case "txtLocation":
					errorProvider1.SetError(txtLocation, string.Empty);

					// Location requires 32 max. characters, 0 min.
					if (txtLocation.Text.Length > 32)
					{
						if (setErrorProvider)
							errorProvider1.SetError(txtLocation, Properties.Resources.WrongLocationSize);
						result = false;
					}
					break;
			}

			// Location may be empty, but the IP, serial and name fields must be filled and none of
			// the four text boxes may carry an error.
			btnOK.Enabled = (!ErrorProviderHasError(errorProvider1)) && (!string.IsNullOrEmpty(txtIP.Text))
				&& (!string.IsNullOrEmpty(txtSerialNo.Text)) && (!string.IsNullOrEmpty(txtName.Text));

			return result;
		}

		// serial number cannot have any of these characters, which are
		// reserved for URI encoding(Thermal), Ascii(Rface).
		[Localizable(false)]
		private bool HasBadCharacterInSerialNumber(string serialNo, string instType)
		{
			// [Only for Thermal] The first character of all Q devices begin with “Q”, 
			// so the EBC writes the with the name with a space in between. 
			// So the first TA-E announcement shows “Q 80x0091133q20…” 
			if (instType.StartsWith("NG"))
				return (serialNo.IndexOfAny(new[]{ ' ', '|', '/', '=', '`', '~', '%', '#', '@', '!', '^', '&', '*', '(', ')', '[', ']', '{', '}', '\\', ',', '.', '?', '<', '>' }) >= 0);
			// Ares.2 / RSA.3
			else if (instType.StartsWith("Ares") || instType.StartsWith("RSA"))
				return (serialNo.IndexOfAny(new[] { '|', '/', '=', '`', '~', '%', '#', '@', '!', '^', '&', '*', '(', ')', '[', ']', '{', '}', '\\', ',', '.', '?', '<', '>' }) >= 0);
			// DHR / AR / ARG2 / AR1500ex / AR2000ex
			else if (instType.StartsWith("DHR") || instType.StartsWith("AR")) 	// AR uses DHR as protocol. To make sure profile find.
				return (serialNo.IndexOfAny(new[] { ' ', '|', '/', '=', '`', '~', '%', '#', '@', '!', '^', '&', '*', '(', ')', '[', ']', '{', '}', '\\', ',', '.', '?', '<', '>' }) >= 0);
			else
				return false;
		}

		/// <summary>
		/// Returns true at the first of txtIP, txtSerialNo, txtName and txtLocation with error
		/// text. The port control is not checked because its errors go on txtIP. When the provider
		/// has no container, it reports no error.
		/// </summary>
		private bool ErrorProviderHasError(ErrorProvider errorProvider)
		{
			string errorMsg = string.Empty;

			if (errorProvider.Container != null)
			{
				foreach (var control in new Control[] { txtIP, txtSerialNo, txtName, txtLocation })
				{
					TextBox aTextBox = control as TextBox;
					if (aTextBox != null)
					{
						errorMsg += errorProvider.GetError(aTextBox);
						if (!string.IsNullOrEmpty(errorMsg)) return true;
					}
				}
			}

			return false;
		}

		#endregion

		private void SetControlReadOnly(bool readOnly)
		{
			// The port text is always made read-only, whatever the argument, and the port control
			// stays disabled for offline entries.
			numericUpDown1.ReadOnly = true;
			numericUpDown1.Enabled = !readOnly;
			if (checkBoxOffline.Checked)
				numericUpDown1.Enabled = false;
			txtSerialNo.ReadOnly = readOnly;
			txtName.ReadOnly = readOnly;
			txtLocation.ReadOnly = readOnly;
			// The only call passes false, which hides the panel and shows the serial box again.
			pnlSerialNos.Visible = (iA1 != null && iA2 != null) && readOnly;	// Display serial selection radios if we have 2 instruments and are via NG IP protocol
			labelSerialNo.Visible = !pnlSerialNos.Visible;
			txtSerialNo.Visible = !pnlSerialNos.Visible;
		}

		#region frmAddAInst GUI events

		/// <summary>
		/// Shared by both radio buttons. CheckedChanged fires for the unchecked one too, so the
		/// Checked tests make only the newly selected button copy its instrument's fields.
		/// </summary>
		private void rdoSerial_CheckedChanged(object sender, EventArgs e)
		{
			RadioButton rdoSerial = sender as RadioButton;
			if (rdoSerial == null) return;

			Debug.Assert(iA1 != null && iA2 != null);
			if (rdoSerial.Name == "rdoSerial1" && rdoSerial.Checked)
			{
				BlockTypeUpdate = true;
				cmbInstType.Text = INST_ACCESS.GetInstTypeName(iA1.sModel);
				txtSerialNo.Text = iA1.sInstSerial;
				txtName.Text = iA1.sInstName;
				txtLocation.Text = iA1.sInstLocation;
				if (numericUpDown1.Visible)
					numericUpDown1.Text = iA1.PortNumber.ToString(CultureInfo.InvariantCulture);
				BlockTypeUpdate = false;
			}
			else if (rdoSerial.Name == "rdoSerial2" && rdoSerial.Checked)
			{
				BlockTypeUpdate = true;
				cmbInstType.Text = INST_ACCESS.GetInstTypeName(iA2.sModel);
				txtSerialNo.Text = iA2.sInstSerial;
				txtName.Text = iA2.sInstName;
				txtLocation.Text = iA2.sInstLocation;
				if (numericUpDown1.Visible)
					numericUpDown1.Text = iA2.PortNumber.ToString(CultureInfo.InvariantCulture);
				BlockTypeUpdate = false;
			}
		}

		private void txtIP_TextChanged(object sender, System.EventArgs e)
		{
			// An empty box is left alone; Substring below would fail on length 0.
			if (string.IsNullOrEmpty(txtIP.Text)) return;

			// Suppress non-numeric or '.' character
			char newestCharacter = Convert.ToChar(txtIP.Text.Substring(txtIP.Text.Length - 1));
			// Only the last character is tested, so this catches typing but not a bad character
			// earlier in pasted text.
			if (!Char.IsNumber(newestCharacter) && newestCharacter != '.')
			{
				// The text is cut at the first occurrence of the bad character; for example,
				// "1a2a" becomes "1", and a bad first character empties the box. Setting Text
				// raises this handler again, but the new last character then passes.
				int i = txtIP.Text.IndexOf(newestCharacter);
				txtIP.Text = (i <= 0) ? "" : txtIP.Text.Substring(0, i);
				txtIP.Select(txtIP.Text.Length, 0);
			}
		}

		/// <summary>
		/// Each port step re-runs the IP branch with errors shown, so every change probes the
		/// network again.
		/// </summary>
		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			DoValidate(sender as Control, true);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// components owns errorProvider1, so disposing it here releases the provider with the
		/// form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout from the designer. The port range is 8080 to 8081, starting at 8080. Enter maps
		/// to btnOK and Escape to btnCancel, and Validating is wired on all four text boxes.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddInstForm));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cmbInstType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.lblIPAddress = new System.Windows.Forms.Label();
			this.labelSerialNo = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.checkBoxOffline = new System.Windows.Forms.CheckBox();
			this.txtSerialNo = new System.Windows.Forms.TextBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.txtLocation = new System.Windows.Forms.TextBox();
			this.txtIP = new System.Windows.Forms.TextBox();
			this.lblSlash = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.pnlSerialNos = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.rdoSerial2 = new System.Windows.Forms.RadioButton();
			this.rdoSerial1 = new System.Windows.Forms.RadioButton();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.panelContent = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.pictureHeader = new System.Windows.Forms.PictureBox();
			this.labelHeader = new System.Windows.Forms.Label();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.pnlSerialNos.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.panelContent.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
			this.flowLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cmbInstType
			// 
			this.cmbInstType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbInstType.FormattingEnabled = true;
			resources.ApplyResources(this.cmbInstType, "cmbInstType");
			this.cmbInstType.Name = "cmbInstType";
			this.cmbInstType.SelectedIndexChanged += new System.EventHandler(this.cmbInstType_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lblIPAddress
			// 
			resources.ApplyResources(this.lblIPAddress, "lblIPAddress");
			this.lblIPAddress.Name = "lblIPAddress";
			// 
			// labelSerialNo
			// 
			resources.ApplyResources(this.labelSerialNo, "labelSerialNo");
			this.labelSerialNo.Name = "labelSerialNo";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// checkBoxOffline
			// 
			resources.ApplyResources(this.checkBoxOffline, "checkBoxOffline");
			this.tableLayoutPanel1.SetColumnSpan(this.checkBoxOffline, 2);
			this.checkBoxOffline.Name = "checkBoxOffline";
			this.checkBoxOffline.UseVisualStyleBackColor = true;
			this.checkBoxOffline.CheckedChanged += new System.EventHandler(this.checkBoxOffline_CheckedChanged);
			// 
			// txtSerialNo
			// 
			resources.ApplyResources(this.txtSerialNo, "txtSerialNo");
			this.txtSerialNo.Name = "txtSerialNo";
			this.txtSerialNo.Validating += new System.ComponentModel.CancelEventHandler(this.InputValidating);
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			this.txtName.Validating += new System.ComponentModel.CancelEventHandler(this.InputValidating);
			// 
			// txtLocation
			// 
			resources.ApplyResources(this.txtLocation, "txtLocation");
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.Validating += new System.ComponentModel.CancelEventHandler(this.InputValidating);
			// 
			// txtIP
			// 
			resources.ApplyResources(this.txtIP, "txtIP");
			this.txtIP.Name = "txtIP";
			this.txtIP.TextChanged += new System.EventHandler(this.txtIP_TextChanged);
			this.txtIP.Validating += new System.ComponentModel.CancelEventHandler(this.InputValidating);
			// 
			// lblSlash
			// 
			resources.ApplyResources(this.lblSlash, "lblSlash");
			this.lblSlash.Name = "lblSlash";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// pnlSerialNos
			// 
			this.pnlSerialNos.BackColor = System.Drawing.SystemColors.Info;
			this.pnlSerialNos.Controls.Add(this.label2);
			this.pnlSerialNos.Controls.Add(this.rdoSerial2);
			this.pnlSerialNos.Controls.Add(this.rdoSerial1);
			resources.ApplyResources(this.pnlSerialNos, "pnlSerialNos");
			this.pnlSerialNos.Name = "pnlSerialNos";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// rdoSerial2
			// 
			resources.ApplyResources(this.rdoSerial2, "rdoSerial2");
			this.rdoSerial2.Name = "rdoSerial2";
			this.rdoSerial2.TabStop = true;
			this.rdoSerial2.UseVisualStyleBackColor = true;
			this.rdoSerial2.CheckedChanged += new System.EventHandler(this.rdoSerial_CheckedChanged);
			// 
			// rdoSerial1
			// 
			resources.ApplyResources(this.rdoSerial1, "rdoSerial1");
			this.rdoSerial1.Name = "rdoSerial1";
			this.rdoSerial1.TabStop = true;
			this.rdoSerial1.UseVisualStyleBackColor = true;
			this.rdoSerial1.CheckedChanged += new System.EventHandler(this.rdoSerial_CheckedChanged);
			// 
			// numericUpDown1
			// 
			resources.ApplyResources(this.numericUpDown1, "numericUpDown1");
			this.numericUpDown1.Maximum = new decimal(new int[] { 8081, 0, 0, 0 });
			this.numericUpDown1.Minimum = new decimal(new int[] { 8080, 0, 0, 0 });
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Value = new decimal(new int[] { 8080, 0, 0, 0 });
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// panelContent
			// 
			resources.ApplyResources(this.panelContent, "panelContent");
			this.panelContent.BackColor = System.Drawing.SystemColors.Window;
			this.panelContent.Controls.Add(this.tableLayoutPanel1);
			this.panelContent.Controls.Add(this.pnlSerialNos);
			this.panelContent.Name = "panelContent";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.txtSerialNo, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.txtLocation, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.checkBoxOffline, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.cmbInstType, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.label5, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.txtName, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.label4, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.lblIPAddress, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelSerialNo, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.txtIP);
			this.flowLayoutPanel1.Controls.Add(this.lblSlash);
			this.flowLayoutPanel1.Controls.Add(this.numericUpDown1);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// panelHeader
			// 
			resources.ApplyResources(this.panelHeader, "panelHeader");
			this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
			this.panelHeader.Controls.Add(this.pictureHeader);
			this.panelHeader.Controls.Add(this.labelHeader);
			this.panelHeader.Name = "panelHeader";
			// 
			// pictureHeader
			// 
			this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureHeader, "pictureHeader");
			this.pictureHeader.Name = "pictureHeader";
			this.pictureHeader.TabStop = false;
			// 
			// labelHeader
			// 
			resources.ApplyResources(this.labelHeader, "labelHeader");
			this.labelHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelHeader.Name = "labelHeader";
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.btnOK);
			this.flowLayoutPanel2.Controls.Add(this.btnCancel);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// flowLayoutPanel3
			// 
			resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
			this.flowLayoutPanel3.Controls.Add(this.panelHeader);
			this.flowLayoutPanel3.Controls.Add(this.panelContent);
			this.flowLayoutPanel3.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			// 
			// AddInstForm
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.flowLayoutPanel3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AddInstForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AddInstForm_FormClosed);
			this.Load += new System.EventHandler(this.AddInstForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.pnlSerialNos.ResumeLayout(false);
			this.pnlSerialNos.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

        private System.ComponentModel.IContainer components = null;
        private Button btnCancel;
        private Button btnOK;
        private ComboBox cmbInstType;
        private Label label1;
        private Label lblIPAddress;
        private Label labelSerialNo;
        private Label label4;
        private Label label5;
        private CheckBox checkBoxOffline;
        private TextBox txtSerialNo;
        private TextBox txtName;
        private TextBox txtLocation;
        private TextBox txtIP;
        private Label lblSlash;
        private ErrorProvider errorProvider1;
        private Panel pnlSerialNos;
        private Label label2;
        private RadioButton rdoSerial2;
        private RadioButton rdoSerial1;
        /// <summary>
        /// Holds the NG port; its 8080–8081 range matches the two ports swapped by the probe in
        /// DoValidate.
        /// </summary>
        private NumericUpDown numericUpDown1;
        private Panel panelContent;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel2;
    }
}
