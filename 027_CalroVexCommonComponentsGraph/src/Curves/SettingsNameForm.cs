/*
 * Dialog that asks for a settings name, prefilled with the name given to the constructor. The OK
 * handler checks the text against CurvesDisplaySettings.AutoCurveSettingsList. An empty name, or
 * one matching a default entry, is refused. A name matching a user entry needs a Yes answer to
 * continue. Refusals set DialogResult to None so the dialog stays open, and the caller reads
 * SettingsName after an OK result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Graph.Curves
{
  /// <summary>
  /// Form to display to enter a new name.
  /// </summary>
  public class SettingsNameForm : Form
  {
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.TextBox textBox1;
    private System.Windows.Forms.ErrorProvider errorProvider1;
    private Label label1;
    private Panel panelHeader;
    private PictureBox pictureHeader;
    private Label labelHeader;
    private Panel panelContent;
    private FlowLayoutPanel flowLayoutPanel1;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Default name for the settings.</param>
    public SettingsNameForm(string name)
    {
      InitializeComponent();
      textBox1.Text = name;
    }

    /// <summary>
    /// Get the name for the settings.
    /// </summary>
    public string SettingsName
    {
      get
      {
        return textBox1.Text;
      }
    }

    private void OkButtonClick(object sender, EventArgs e)
    {
      // Only an empty string is rejected; a name made of spaces passes this check.
      if (textBox1.Text.Length == 0)
      {
        TAMessageBox.Show(this, Text, Properties.Resources.SettingsNameEmpty, MessageBoxIcon.Error);
        // Clearing the OK result set by the button keeps the dialog open for another try.
        this.DialogResult = DialogResult.None;
        return;
      }
      else
      {
        int pos = CurvesDisplaySettings.AutoCurveSettingsList.FindEntryWithName(textBox1.Text, false);

        // int.MinValue means no entry has this name; a negative position is treated as a match
        // with a default entry.
        if (pos != int.MinValue)
        {
          if (pos < 0)
          {
            TAMessageBox.Show(this, Text, Properties.Resources.SettingsNameMatchesDefault, MessageBoxIcon.Error);
            this.DialogResult = DialogResult.None;
          }
          else
          {
            // The lambda obtains a default answer through the modal dialog result provider for
            // this confirmation.
            var answer = TAMessageBox.Show(this, Text, Properties.Resources.SettingsNameMatchesUserEntry, MessageBoxButtons.YesNo, MessageBoxIcon.Error,
                        () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Common.Graph.ICommon_Graph_ModalDialogDefaultResultProvider>().CommonComponents_Graph_Curves_GetSettingsNameMatchesUserEntryConfirmation()
                        );
            if (DialogResult.Yes == answer)
            {
              // Yes accepts the duplicate name and closes the dialog with the button's OK result.
              this.Close();
            }
            else
            {
              this.DialogResult = DialogResult.None;
            }
          }
        }
        else
        {
          this.Close();
        }
      }
    }

    /// <summary>
    /// See Form.Dispose in .NET help for details.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsNameForm));
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.label1 = new System.Windows.Forms.Label();
      this.panelHeader = new System.Windows.Forms.Panel();
      this.pictureHeader = new System.Windows.Forms.PictureBox();
      this.labelHeader = new System.Windows.Forms.Label();
      this.panelContent = new System.Windows.Forms.Panel();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.panelHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
      this.panelContent.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.CausesValidation = false;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.OkButtonClick);
      // 
      // textBox1
      // 
      resources.ApplyResources(this.textBox1, "textBox1");
      this.textBox1.Name = "textBox1";
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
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
      // panelContent
      // 
      resources.ApplyResources(this.panelContent, "panelContent");
      this.panelContent.BackColor = System.Drawing.SystemColors.Window;
      this.panelContent.Controls.Add(this.label1);
      this.panelContent.Controls.Add(this.textBox1);
      this.panelContent.Name = "panelContent";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.cancelButton);
      this.flowLayoutPanel1.Controls.Add(this.okButton);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // SettingsNameForm
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.panelContent);
      this.Controls.Add(this.panelHeader);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SettingsNameForm";
      this.ShowIcon = false;
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.panelHeader.ResumeLayout(false);
      this.panelHeader.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
      this.panelContent.ResumeLayout(false);
      this.panelContent.PerformLayout();
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
