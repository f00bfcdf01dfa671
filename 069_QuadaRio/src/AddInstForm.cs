/*
 * Collects one instrument's connection details while the parent form is disabled, then adds the
 * instrument to the shared InstrumentVeiw.AccessedDic, keyed by serial number. Choosing a type
 * resets the fields and shows the port spinner only for types that ConnectionHelper.IsNgThermal
 * accepts. Leaving the IP box runs DoValidate, which queries the instrument and may fill serial,
 * name and location from its answer, or offer two answers through radio buttons. Each DoValidate
 * call recomputes whether OK is enabled. On closing with OK, the dictionary is written to the
 * parent's accessedPath file and the parent's picture buttons and tooltips are rebuilt.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.Common.General;

namespace QuadaRio
{
  public class AddInstForm : Form
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.ComboBox cmbInstType;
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
    private NumericUpDown numericUpDown1;
    private Panel panelContent;
    private Panel panelHeader;
    private PictureBox pictureHeader;
    private Label labelHeader;
    private TableLayoutPanel tableLayoutPanel1;
    private FlowLayoutPanel flowLayoutPanel1;
    private FlowLayoutPanel flowLayoutPanel3;
    private FlowLayoutPanel flowLayoutPanel2;
    /// <summary>
    /// May be null; then the form is not centred, and on close nothing is re-enabled, saved or
    /// refreshed.
    /// </summary>
    private readonly InstrumentVeiw parent;
    /// <summary>
    /// Answers from the last IP lookup: iA1 comes from the computed target and iA2 from the sibling
    /// port for NG types. Both are cleared before each lookup, and two non-null values mean two
    /// instruments replied.
    /// </summary>
    private INSTRUMENT_DATA iA1, iA2;
    /// <summary>
    /// Set while code writes cmbInstType.Text, so that the type handler only updates the IP label
    /// and the port controls and does not wipe the fields that were just filled.
    /// </summary>
    public bool BlockTypeUpdate { get; set; }

    public AddInstForm(InstrumentVeiw parent)
    {
      this.InitializeComponent();
      this.parent = parent;
      // Showing the form here means callers need not call Show themselves.
      this.Visible = true;
    }

    private void AddInstForm_Load(object sender, System.EventArgs e)
    {
      if (parent != null)
      {
        // Centres the form on the parent, e.g. parent Left 100, Width 800 and this Width 400 give
        // 100 + (800 - 400) / 2 = 300.
        this.Location = new Point(
          parent.Left + (parent.Width - this.Width) / 2,
          parent.Top + (parent.Height - this.Height) / 2);
        // Stays disabled until AddInstForm_FormClosed re-enables it, whichever button closes the
        // form.
        parent.Enabled = false;
      }

      InstrumentVeiw.FillTypeComboBox(cmbInstType);
    }

    private void cmbInstType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Reads the TypeList entry at SelectedIndex + 1, so combo item 0 maps to TypeList[1];
      // VerifyAll, DoValidate and btnOK_Click use the same offset.
      var isNgThermal = ConnectionHelper.IsNgThermal(InstrumentVeiw.TypeList[this.cmbInstType.SelectedIndex + 1]);
      this.lblIPAddress.Text = isNgThermal ? Properties.Resources.IPandPort : Properties.Resources.IPonly;
      this.lblSlash.Visible = isNgThermal;
      this.numericUpDown1.Visible = isNgThermal;

      // A type set by code keeps the filled values; only a type picked by the user clears them
      // below.
      if (this.BlockTypeUpdate) return;

      this.numericUpDown1.Text = string.Empty;

      if (isNgThermal)
      {
        this.numericUpDown1.Show();
        this.lblSlash.Show();
        // Minimum is 8080, as set in InitializeComponent.
        this.numericUpDown1.Text = this.numericUpDown1.Minimum.ToString(CultureInfo.InvariantCulture);
      }
      else
      {
        this.numericUpDown1.Hide();
        this.lblSlash.Hide();
      }

      this.txtSerialNo.Text = string.Empty;
      this.txtLocation.Text = string.Empty;
      this.txtName.Text = string.Empty;
      this.txtIP.Text = string.Empty;

      // Makes the text fields editable again and hides the two-serial panel, because iA1 and iA2
      // are not both set with readOnly false.
      this.SetControlReadOnly(false);
      this.errorProvider1.Clear();

      // The fields have just been emptied, so OK stays enabled only in offline mode.
      this.btnOK.Enabled = this.checkBoxOffline.Checked;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      var instType = InstrumentVeiw.TypeList[this.cmbInstType.SelectedIndex + 1];
      var isNgThermal = ConnectionHelper.IsNgThermal(instType);

      if (!this.checkBoxOffline.Checked)
      {
        // The online entry takes its values from the fields; the port is 0 for types that are not
        // NgThermal.
        var iA = new INST_ACCESS
        {
          type = instType,
          dotIP = this.txtIP.Text,
          name = this.txtName.Text,
          location = this.txtLocation.Text,
          portNo = isNgThermal ? (int)this.numericUpDown1.Value : 0,
          instSerialNo = this.txtSerialNo.Text,
          editable = true,
          language = "en-US",
          userLevel = Program.DoScramble("Normal", true)
        };

        // Assigning through the indexer replaces any entry with the same serial number instead of
        // throwing on a duplicate.
        InstrumentVeiw.AccessedDic[iA.instSerialNo] = iA;
      }
      else
      {
        // The offline serial is built from the Offline resource and the type text, so there is one
        // offline entry per type and adding it again replaces it.
        var instAccess = new INST_ACCESS
        {
          type = instType,
          dotIP = "localhost",
          name = $"{this.cmbInstType.Text} {Properties.Resources.Offline}",
          portNo = isNgThermal ? (int)this.numericUpDown1.Value : 0,
          instSerialNo = $"{Properties.Resources.Offline}-{this.cmbInstType.Text}",
          offline = true,
          editable = true,
          language = "en-US",
          userLevel = Program.DoScramble("Normal", true)
        };

        InstrumentVeiw.AccessedDic[instAccess.instSerialNo] = instAccess;
      }

      // When the main form is open, clears its update block and runs one refresh tick at once, so
      // the new entry shows without waiting for the timer.
      if (Application.OpenForms["InstrumentVeiw"] is InstrumentVeiw instrumentVeiw)
      {
        InstrumentVeiw.blockUpdate = false;
        instrumentVeiw.timerRefresh_Tick(instrumentVeiw.timerRefresh, EventArgs.Empty);
      }

      // AddInstForm_FormClosed checks this result to decide whether to save and refresh the
      // parent.
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void checkBoxOffline_CheckedChanged(object sender, EventArgs e)
    {
      this.txtIP.Enabled = !this.checkBoxOffline.Checked;
      this.errorProvider1.SetError(this.txtIP, string.Empty);

      this.numericUpDown1.Enabled = !this.checkBoxOffline.Checked;

      this.txtName.Enabled = !this.checkBoxOffline.Checked;
      this.errorProvider1.SetError(this.txtName, string.Empty);

      this.txtLocation.Enabled = !this.checkBoxOffline.Checked;
      this.errorProvider1.SetError(this.txtLocation, string.Empty);

      this.txtSerialNo.Enabled = !this.checkBoxOffline.Checked;
      this.errorProvider1.SetError(this.txtSerialNo, string.Empty);

      // In online mode VerifyAll may query the network before OK is enabled.
      this.btnOK.Enabled = this.checkBoxOffline.Checked || this.VerifyAll();
    }

    /// <summary>
    /// Returns true only when every input passes; the port is checked only for NgThermal types.
    /// </summary>
    private bool VerifyAll()
    {
      var instType = InstrumentVeiw.TypeList[this.cmbInstType.SelectedIndex + 1];

      // The IP check runs first and may fill serial, name and location from the instrument before
      // they are checked. A failing check stops the chain. Only a typed address shows its error
      // icon, so a bad one keeps OK off once the fields are edited again.
      return this.DoValidate(this.txtIP, this.txtIP.Text.Length > 0)
             && (!ConnectionHelper.IsNgThermal(instType) || this.DoValidate(this.numericUpDown1, false))
             && this.DoValidate(this.txtSerialNo, false)
             && this.DoValidate(this.txtName, false)
             && this.DoValidate(this.txtLocation, false);
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      // If the main form is active, also cancel the blocking of updates
      if (Application.OpenForms["InstrumentVeiw"] is InstrumentVeiw)
        InstrumentVeiw.blockUpdate = false;

      this.Close();
    }

    /// <summary>
    /// Runs for every close; the parent is re-enabled even when the dialog is cancelled.
    /// </summary>
    private void AddInstForm_FormClosed(object sender, FormClosedEventArgs e)
    {
      if (this.parent != null)
      {
        this.parent.Enabled = true;

        if (this.DialogResult == DialogResult.OK)
        {
          // save to file
          Program.SerializeObjectToXmlFile(this.parent.accessedPath, InstrumentVeiw.AccessedDic);
          // After saving, the parent rebuilds its hot areas, picture buttons and tooltips so that
          // the new entry appears.
          this.parent.InitialHotObjectsForPictureBox();
          this.parent.UpdateHotPictureButtons(this.parent.SelectedInstPicButton);
          this.parent.RecreateToolTip();
        }
        this.parent.BringToFront();
      }
      this.Dispose();
    }

    /// <summary>
    /// e.Cancel is never set, so focus can still leave a field with a bad value; the error icon and
    /// a disabled OK are the only result.
    /// </summary>
    private void InputValidating(object sender, CancelEventArgs e)
    {
      var control = sender as Control;
      if (null != control)
        this.DoValidate(control, true);
    }

    /// <summary>
    /// If target IP address is an ares/rsag2 instrument, a port number 17767 should be added.
    /// If target IP address is an arg2/ar1500ex/ar2000ex/dhr instrument, a port number 20010 should be added.
    /// If target IP address is an ng instrument other than ngdma, the given port number should be added.
    /// </summary>
    internal static string GetTargetUDPIPAddress(string dotIP, string instType, string portString)
    {
      instType = instType.ToLower();
      if (instType.StartsWith("ares") || instType == "rsag2")
        return dotIP + ":17767";
      if (instType == "arg2" || instType == "ar1500ex" || instType == "ar2000ex" || instType.StartsWith("dhr"))
        return dotIP + ":20010";
      if (instType == "ngdma")
        return dotIP;
      if (instType.StartsWith("ng"))
        return dotIP + ":" + portString;

      return string.Empty;
    }

    /// <summary>
    /// Dispatches on control.Name: it clears that control's error icon, sets a message only when
    /// setErrorProvider is true, and always ends by recomputing btnOK.Enabled from all fields.
    /// </summary>
    private bool DoValidate(Control control, bool setErrorProvider)
    {
      var result = true;
      var instType = InstrumentVeiw.TypeList[this.cmbInstType.SelectedIndex + 1];

      if (control.Name == "txtIP")
      {
        // Clear the validation message first
        this.errorProvider1.SetError(this.txtIP, string.Empty);

        // Only the dot count is checked here, e.g. "10.0.5" splits into 3 parts and fails;
        // IPAddress.Parse below checks the rest.
        if (this.txtIP.Text.Split(new[] { '.' }).Length != 4)
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(this.txtIP, Properties.Resources.MustDotIP);

          result = false;
        }
        else
        {
          this.iA1 = null;
          this.iA2 = null;

          try
          {
            this.Cursor = Cursors.WaitCursor;
            // Used only as a check: a malformed address throws FormatException, which is caught
            // below, and the parsed value is discarded.
            System.Net.IPAddress.Parse(this.txtIP.Text);
            var systemError = false;
            var target = GetTargetUDPIPAddress(this.txtIP.Text, instType, this.numericUpDown1.Value.ToString());
            this.iA1 = ConnectionHelper.VerifyInstrumentInfoByIp(target, string.Empty, out systemError);

            if (instType.StartsWith("NG") && target.Contains(":"))
            {
              target = target.EndsWith("8080")
                  ? target.Replace("8080", "8081")
                  : target.Replace("8081", "8080");
              this.iA2 = ConnectionHelper.VerifyInstrumentInfoByIp(target, string.Empty, out systemError);
            }

            // Two answers: the user picks one. Checking rdoSerial1 fills the fields from iA1
            // through rdoSerial_CheckedChanged when its state changes.
            if ((null != this.iA1) && (null != this.iA2))
            {
              this.pnlSerialNos.Visible = true;
              this.rdoSerial1.Checked = true;
            }
            else if ((null != this.iA1) && (this.iA1.sModel == instType) && (null == this.iA2))
            {
              // One answer whose model equals the selected type: its values are copied in, with
              // BlockTypeUpdate keeping the combo handler from clearing them.
              this.BlockTypeUpdate = true;
              this.cmbInstType.Text = INST_ACCESS.GetInstTypeName(this.iA1.sModel);
              this.numericUpDown1.Text = this.iA1.PortNumber.ToString(CultureInfo.InvariantCulture);
              this.txtSerialNo.Text = this.iA1.sInstSerial;
              this.txtName.Text = this.iA1.sInstName;
              this.txtLocation.Text = this.iA1.sInstLocation;
              this.pnlSerialNos.Visible = false;
              this.BlockTypeUpdate = false;
            }
            else
            {
              // No answer, a model mismatch, or only iA2 set: the fields are cleared and the port
              // is reset to Minimum for NG instruments.
              this.txtSerialNo.Text = string.Empty;
              this.txtName.Text = string.Empty;
              this.txtLocation.Text = string.Empty;
              this.numericUpDown1.Text = ConnectionHelper.isNGInstrument(ConnectionHelper.getInstrumentTypeByModleName(instType))
                  ? this.numericUpDown1.Minimum.ToString(CultureInfo.InvariantCulture)
                  : string.Empty;
              this.pnlSerialNos.Visible = false;
            }
          }
          catch (FormatException fe)
          {
            // Shows the parser's own message next to the IP box.
            if (setErrorProvider)
              this.errorProvider1.SetError(this.txtIP, fe.Message);

            result = false;
          }
          finally
          {
            // Restores the cursor even when the lookup throws.
            this.Cursor = Cursors.Default;
          }
        }
      }
      else if (control.Name == "numericUpDown1")
      {
        this.errorProvider1.SetError(this.numericUpDown1, string.Empty);
        // Compares the text, not Value, so an empty or typed entry also fails; only "8080" and
        // "8081" pass.
        if (ConnectionHelper.IsNgThermal(instType)
              && this.numericUpDown1.Text != "8080"
              && this.numericUpDown1.Text != "8081")
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(this.numericUpDown1, Properties.Resources.BadPortNo);

          result = false;
        }
      }
      else if (control.Name == "txtSerialNo")
      {
        this.errorProvider1.SetError(this.txtSerialNo, string.Empty);

        // Character rules are checked before length, so a bad character reports InvalidCharacter
        // even when the length is also wrong. Valid serials are 1 to 10 characters.
        if (this.HasBadCharacterInSerialNumber(this.txtSerialNo.Text, instType))
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(this.txtSerialNo, Properties.Resources.InvalidCharacter);

          result = false;
        }
        else if (string.IsNullOrEmpty(this.txtSerialNo.Text) || this.txtSerialNo.Text.Length > 10)
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(this.txtSerialNo, Properties.Resources.MissingSerialNo);

          result = false;
        }
      }
      else if (control.Name == "txtName")
      {
        this.errorProvider1.SetError(this.txtName, string.Empty);

        // The name is required and 1 to 32 characters; the location below is optional but at most
        // 32.
        if (string.IsNullOrEmpty(this.txtName.Text) || this.txtName.Text.Length > 32)
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(this.txtName, Properties.Resources.MissingInstName);

          result = false;
        }
      }
      else if (control.Name == "txtLocation")
      {
        this.errorProvider1.SetError(this.txtLocation, string.Empty);

        if (this.txtLocation.Text.Length > 32)
        {
          if (setErrorProvider)
            this.errorProvider1.SetError(txtLocation, Properties.Resources.WrongLocationSize);

          result = false;
        }
      }

      // OK needs no TextBox error icon and non-empty IP, serial and name. ErrorProviderHasError
      // looks only at TextBox controls, so an icon on the port spinner does not count here.
      this.btnOK.Enabled = !this.ErrorProviderHasError(errorProvider1)
         && !string.IsNullOrEmpty(this.txtIP.Text)
         && !string.IsNullOrEmpty(this.txtSerialNo.Text)
         && !string.IsNullOrEmpty(this.txtName.Text);
      
      return result;
    }

    [Localizable(false)]
    private bool HasBadCharacterInSerialNumber(string serialNo, string instType)
    {
      if (instType.StartsWith("NG"))
        return serialNo.IndexOfAny(
                    new[] { ' ', '|', '/', '=', '`', '~',  '%', '#', '@', '!',
                        '^', '&', '*', '(', ')', '[', ']', '{', '}', '\\', ',',
                        '.', '?', '<', '>'}) >= 0;

      if (instType.StartsWith("Ares") || instType.StartsWith("RSA"))
        return serialNo.IndexOfAny(
                    new[] { '|', '/', '=', '`', '~', '%', '#', '@', '!', '^', '&',
                        '*', '(', ')', '[', ']', '{', '}', '\\',
                        ',','.', '?', '<', '>' }) >= 0;

      // AR: '\\' also not allowed
      return (instType.StartsWith("DHR") || instType.StartsWith("AR")) && serialNo.IndexOfAny(
                  new[] { ' ', '|', '/', '=', '`', '~',  '%', '#', '@', '!',
                      '^', '&', '*', '(', ')', '[', ']', '{', '}', '\\', ',',
                      '.', '?', '<', '>'}) >= 0;
    }

    /// <summary>
    /// Walks the container's direct children and recurses through HasNestedTextBoxError, returning
    /// true at the first TextBox with a non-empty error. With a null Container it reports no error.
    /// </summary>
    private bool ErrorProviderHasError(ErrorProvider errorProvider)
    {
      var result = string.Empty;

      if (null != errorProvider.Container)
      {
        foreach (Control item in errorProvider.ContainerControl.Controls)
        {
          var txtBox = item as TextBox;
          if (null != txtBox)
          {
            result += errorProvider.GetError(txtBox);

            if (!string.IsNullOrEmpty(result))
              return true;
          }

          if (HasNestedTextBoxError(errorProvider, item))
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Depth-first: it checks each child, then that child's own children, before moving on to the
    /// next sibling.
    /// </summary>
    private static bool HasNestedTextBoxError(ErrorProvider errorProvider, Control parentControl)
    {
      foreach (Control child in parentControl.Controls)
      {
        if (child is TextBox && !string.IsNullOrEmpty(errorProvider.GetError(child)))
          return true;

        if (HasNestedTextBoxError(errorProvider, child))
          return true;
      }

      return false;
    }

    private void SetControlReadOnly(bool readOnly)
    {
      // The spinner is always read-only, so the port changes only through its arrows; it is
      // enabled only when fields are editable and offline mode is off.
      this.numericUpDown1.ReadOnly = true;

      this.numericUpDown1.Enabled = !readOnly;
      if (this.checkBoxOffline.Checked)
        this.numericUpDown1.Enabled = false;

      this.txtSerialNo.ReadOnly = readOnly;
      this.txtName.ReadOnly = readOnly;
      this.txtLocation.ReadOnly = readOnly;

      // The two-serial panel shows only after a two-answer lookup and in read-only mode; the
      // serial label and box hide whenever it shows.
      this.pnlSerialNos.Visible = ((null != this.iA1) && (null != this.iA2)) && readOnly;

      this.labelSerialNo.Visible = !this.pnlSerialNos.Visible;
      this.txtSerialNo.Visible = !this.pnlSerialNos.Visible;
    }

    /// <summary>
    /// Fires for the button being unchecked as well; the Checked test picks the newly chosen answer
    /// and copies it in under BlockTypeUpdate.
    /// </summary>
    private void rdoSerial_CheckedChanged(object sender, EventArgs e)
    {
      var rdoSerial = sender as RadioButton;
      if (null == rdoSerial)
        return;

      if ((rdoSerial.Name == "rdoSerial1") && rdoSerial.Checked)
      {
        this.BlockTypeUpdate = true;
        this.cmbInstType.Text = INST_ACCESS.GetInstTypeName(this.iA1.sModel);
        this.txtSerialNo.Text = this.iA1.sInstSerial;
        this.txtName.Text = this.iA1.sInstName;
        this.txtLocation.Text = this.iA1.sInstLocation;

        // The port is copied only while the spinner is visible, i.e. for NgThermal types.
        if (this.numericUpDown1.Visible)
          this.numericUpDown1.Text = this.iA1.PortNumber.ToString(CultureInfo.InvariantCulture);

        this.BlockTypeUpdate = false;
      }
      else if ((rdoSerial.Name == "rdoSerial2") && rdoSerial.Checked)
      {
        this.BlockTypeUpdate = true;
        this.cmbInstType.Text = INST_ACCESS.GetInstTypeName(this.iA2.sModel);
        this.txtSerialNo.Text = this.iA2.sInstSerial;
        this.txtName.Text = this.iA2.sInstName;
        this.txtLocation.Text = this.iA2.sInstLocation;

        if (this.numericUpDown1.Visible)
          this.numericUpDown1.Text = this.iA2.PortNumber.ToString(CultureInfo.InvariantCulture);

        this.BlockTypeUpdate = false;
      }
    }

    /// <summary>
    /// Only the last typed character is tested. A non-digit other than '.' cuts the text at that
    /// character's first occurrence, e.g. "10.0.a" becomes "10.0.". Setting Text raises this
    /// handler again, which then stops because the last character is valid.
    /// </summary>
    private void txtIP_TextChanged(object sender, EventArgs e)
    {
      if (String.IsNullOrEmpty(this.txtIP.Text))
        return;
      // Exclude invalid characters
      var c = Convert.ToChar(this.txtIP.Text.Substring(this.txtIP.Text.Length - 1));
      if (!Char.IsNumber(c) && c != '.')
      {
        var index = this.txtIP.Text.IndexOf(c);
        this.txtIP.Text = index > 0 ? this.txtIP.Text.Substring(0, index) : "";
        this.txtIP.Select(this.txtIP.Text.Length, 0);
      }
    }

    private void numericUpDown1_ValueChanged(object sender, EventArgs e)
    {
      // Every arrow click goes through the port branch of DoValidate.
      this.DoValidate(sender as Control, true);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
        this.components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: the port spinner ranges from 8080 to 8081 and starts at 8080. Enter triggers
    /// OK and Escape triggers Cancel. The four text boxes share InputValidating, and the error
    /// icons are placed relative to this form.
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
      this.numericUpDown1.Maximum = new decimal(new int[] {
            8081,
            0,
            0,
            0});
      this.numericUpDown1.Minimum = new decimal(new int[] {
            8080,
            0,
            0,
            0});
      this.numericUpDown1.Name = "numericUpDown1";
      this.numericUpDown1.Value = new decimal(new int[] {
            8080,
            0,
            0,
            0});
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
  }
}
