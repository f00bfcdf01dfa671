namespace Trios.OptionsDialog
{
  partial class LimsExportSettingsPanel
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
        this.buttonBrowseFolder.Click -= new System.EventHandler(this.buttonBrowseFolder_Click);
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimsExportSettingsPanel));
            this.panelHighlineSubHeader = new System.Windows.Forms.Panel();
            this.header1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.checkBoxAutomaticExport = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxFolderPath = new System.Windows.Forms.TextBox();
            this.buttonBrowseFolder = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.controlsPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHighlineSubHeader
            // 
            resources.ApplyResources(this.panelHighlineSubHeader, "panelHighlineSubHeader");
            this.panelHighlineSubHeader.BackColor = System.Drawing.SystemColors.ScrollBar;
            this.panelHighlineSubHeader.Name = "panelHighlineSubHeader";
            // 
            // header1
            // 
            resources.ApplyResources(this.header1, "header1");
            this.header1.BackColor = System.Drawing.SystemColors.Window;
            this.header1.Name = "header1";
            this.header1.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.header1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panelHighlineSubHeader, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.controlsPanel, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // controlsPanel
            // 
            resources.ApplyResources(this.controlsPanel, "controlsPanel");
            this.controlsPanel.Controls.Add(this.checkBoxAutomaticExport);
            this.controlsPanel.Controls.Add(this.flowLayoutPanel1);
            this.controlsPanel.Name = "controlsPanel";
            // 
            // checkBoxAutomaticExport
            // 
            resources.ApplyResources(this.checkBoxAutomaticExport, "checkBoxAutomaticExport");
            this.checkBoxAutomaticExport.Name = "checkBoxAutomaticExport";
            this.checkBoxAutomaticExport.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.textBoxFolderPath);
            this.flowLayoutPanel1.Controls.Add(this.buttonBrowseFolder);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxFolderPath
            // 
            resources.ApplyResources(this.textBoxFolderPath, "textBoxFolderPath");
            this.textBoxFolderPath.Name = "textBoxFolderPath";
            // 
            // buttonBrowseFolder
            // 
            resources.ApplyResources(this.buttonBrowseFolder, "buttonBrowseFolder");
            this.buttonBrowseFolder.Name = "buttonBrowseFolder";
            this.buttonBrowseFolder.UseVisualStyleBackColor = true;
            this.buttonBrowseFolder.Click += new System.EventHandler(this.buttonBrowseFolder_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LimsExportSettingsPanel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            this.controlsPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    #endregion
    private System.Windows.Forms.Panel panelHighlineSubHeader;
    private CalroVex.Utils.OptionsBorderBox header1;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Panel controlsPanel;
    private System.Windows.Forms.CheckBox checkBoxAutomaticExport;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox textBoxFolderPath;
    private System.Windows.Forms.Button buttonBrowseFolder;
  }
}
