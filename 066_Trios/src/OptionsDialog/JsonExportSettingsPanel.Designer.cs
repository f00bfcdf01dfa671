namespace Trios.OptionsDialog
{
    partial class JsonExportSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Trios.OptionsDialog.JsonExportSettingsPanel));
            this.panelHighlineSubHeader = new System.Windows.Forms.Panel();
            this.header1 = new CalroVex.Utils.OptionsBorderBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.controlsPanel = new System.Windows.Forms.Panel();
            this.schemaUrlLabel = new System.Windows.Forms.Label();
            this.schemaUrl = new System.Windows.Forms.LinkLabel();
            this.checkBoxSaveFileAsJsonAtEndOfRun = new System.Windows.Forms.CheckBox();
            this.checkBoxSaveFileAsJsonAfterManualSave = new System.Windows.Forms.CheckBox();
            this.checkBoxCompressJsonExportAsGzip = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.controlsPanel.SuspendLayout();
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
            this.controlsPanel.Controls.Add(this.schemaUrlLabel);
            this.controlsPanel.Controls.Add(this.schemaUrl);
            this.controlsPanel.Controls.Add(this.checkBoxSaveFileAsJsonAtEndOfRun);
            this.controlsPanel.Controls.Add(this.checkBoxSaveFileAsJsonAfterManualSave);
            this.controlsPanel.Controls.Add(this.checkBoxCompressJsonExportAsGzip);
            this.controlsPanel.Name = "controlsPanel";
            // 
            // schemaUrlLabel
            // 
            resources.ApplyResources(this.schemaUrlLabel, "schemaUrlLabel");
            this.schemaUrlLabel.Name = "schemaUrlLabel";
            // 
            // schemaUrl
            // 
            resources.ApplyResources(this.schemaUrl, "schemaUrl");
            this.schemaUrl.Name = "schemaUrl";
            this.schemaUrl.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.SchemaUrl_LinkClicked);
            // 
            // checkBoxSaveFileAsJsonAtEndOfRun
            // 
            resources.ApplyResources(this.checkBoxSaveFileAsJsonAtEndOfRun, "checkBoxSaveFileAsJsonAtEndOfRun");
            this.checkBoxSaveFileAsJsonAtEndOfRun.Name = "checkBoxSaveFileAsJsonAtEndOfRun";
            this.checkBoxSaveFileAsJsonAtEndOfRun.UseVisualStyleBackColor = true;
            // 
            // checkBoxSaveFileAsJsonAfterManualSave
            // 
            resources.ApplyResources(this.checkBoxSaveFileAsJsonAfterManualSave, "checkBoxSaveFileAsJsonAfterManualSave");
            this.checkBoxSaveFileAsJsonAfterManualSave.Name = "checkBoxSaveFileAsJsonAfterManualSave";
            this.checkBoxSaveFileAsJsonAfterManualSave.UseVisualStyleBackColor = true;
            // 
            // checkBoxCompressJsonExportAsGzip
            // 
            resources.ApplyResources(this.checkBoxCompressJsonExportAsGzip, "checkBoxCompressJsonExportAsGzip");
            this.checkBoxCompressJsonExportAsGzip.Name = "checkBoxCompressJsonExportAsGzip";
            this.checkBoxCompressJsonExportAsGzip.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.controlsPanel.ResumeLayout(false);
            this.controlsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Panel panelHighlineSubHeader;
        private CalroVex.Utils.OptionsBorderBox header1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel controlsPanel;
        private System.Windows.Forms.Label schemaUrlLabel;
        private System.Windows.Forms.LinkLabel schemaUrl;
        private System.Windows.Forms.CheckBox checkBoxSaveFileAsJsonAtEndOfRun;
        private System.Windows.Forms.CheckBox checkBoxSaveFileAsJsonAfterManualSave;
        private System.Windows.Forms.CheckBox checkBoxCompressJsonExportAsGzip;
    }
}
