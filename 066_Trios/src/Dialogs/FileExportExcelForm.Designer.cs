namespace Trios.Dialogs
{
    partial class FileExportExcelForm
    {
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region  Windows Forms Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExportExcelForm));
            this.dialogHeaderPanel = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.checkBoxShowExcel = new System.Windows.Forms.CheckBox();
            this.dataParametersPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.includeHiddenPointsCheckBox = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.detailscomboBox = new System.Windows.Forms.ComboBox();
            this.copyDetailsButton = new System.Windows.Forms.Button();
            this.separateStepsIntoWorksheetsCheckBox = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeParameters = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeAnalyses = new System.Windows.Forms.CheckBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.buttonFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.fileExportFilesControl1 = new Trios.Dialogs.FileExportFilesControl();
            this.dialogHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.dataParametersPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.buttonFlowLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogHeaderPanel
            // 
            resources.ApplyResources(this.dialogHeaderPanel, "dialogHeaderPanel");
            this.dialogHeaderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.dialogHeaderPanel.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.dialogHeaderPanel.Controls.Add(this.pictureHeader);
            this.dialogHeaderPanel.Controls.Add(this.labelHeader);
            this.dialogHeaderPanel.Name = "dialogHeaderPanel";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::Trios.Properties.Resources.FileExportExcel32;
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
            // checkBoxShowExcel
            // 
            resources.ApplyResources(this.checkBoxShowExcel, "checkBoxShowExcel");
            this.checkBoxShowExcel.Name = "checkBoxShowExcel";
            this.checkBoxShowExcel.UseVisualStyleBackColor = true;
            this.checkBoxShowExcel.CheckedChanged += new System.EventHandler(this.ShowExcelCheckedChanged);
            // 
            // dataParametersPanel
            // 
            resources.ApplyResources(this.dataParametersPanel, "dataParametersPanel");
            this.dataParametersPanel.BackColor = System.Drawing.SystemColors.Window;
            this.dataParametersPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataParametersPanel.Controls.Add(this.tableLayoutPanel2);
            this.dataParametersPanel.Name = "dataParametersPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.includeHiddenPointsCheckBox, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.separateStepsIntoWorksheetsCheckBox, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxIncludeParameters, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxIncludeAnalyses, 0, 4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // includeHiddenPointsCheckBox
            // 
            resources.ApplyResources(this.includeHiddenPointsCheckBox, "includeHiddenPointsCheckBox");
            this.includeHiddenPointsCheckBox.Name = "includeHiddenPointsCheckBox";
            this.includeHiddenPointsCheckBox.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label2);
            this.flowLayoutPanel1.Controls.Add(this.detailscomboBox);
            this.flowLayoutPanel1.Controls.Add(this.copyDetailsButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // detailscomboBox
            // 
            this.detailscomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.detailscomboBox.FormattingEnabled = true;
            this.detailscomboBox.Items.AddRange(new object[] {
            resources.GetString("detailscomboBox.Items"),
            resources.GetString("detailscomboBox.Items1"),
            resources.GetString("detailscomboBox.Items2")});
            resources.ApplyResources(this.detailscomboBox, "detailscomboBox");
            this.detailscomboBox.Name = "detailscomboBox";
            this.detailscomboBox.SelectedIndexChanged += new System.EventHandler(this.DetailscomboBoxSelectedIndexChanged);
            // 
            // copyDetailsButton
            // 
            resources.ApplyResources(this.copyDetailsButton, "copyDetailsButton");
            this.copyDetailsButton.BackColor = System.Drawing.SystemColors.Control;
            this.copyDetailsButton.Image = global::Trios.Properties.Resources.FileExportCopySettings16;
            this.copyDetailsButton.Name = "copyDetailsButton";
            this.toolTip1.SetToolTip(this.copyDetailsButton, resources.GetString("copyDetailsButton.ToolTip"));
            this.copyDetailsButton.UseVisualStyleBackColor = false;
            // 
            // separateStepsIntoWorksheetsCheckBox
            // 
            resources.ApplyResources(this.separateStepsIntoWorksheetsCheckBox, "separateStepsIntoWorksheetsCheckBox");
            this.separateStepsIntoWorksheetsCheckBox.Name = "separateStepsIntoWorksheetsCheckBox";
            this.separateStepsIntoWorksheetsCheckBox.UseVisualStyleBackColor = true;
            this.separateStepsIntoWorksheetsCheckBox.CheckedChanged += new System.EventHandler(this.SeparateStepsIntoWorksheetsCheckBoxCheckedChanged);
            // 
            // checkBoxIncludeParameters
            // 
            resources.ApplyResources(this.checkBoxIncludeParameters, "checkBoxIncludeParameters");
            this.checkBoxIncludeParameters.Name = "checkBoxIncludeParameters";
            this.checkBoxIncludeParameters.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeAnalyses
            // 
            resources.ApplyResources(this.checkBoxIncludeAnalyses, "checkBoxIncludeAnalyses");
            this.checkBoxIncludeAnalyses.Name = "checkBoxIncludeAnalyses";
            this.checkBoxIncludeAnalyses.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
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
            // 
            // buttonFlowLayoutPanel
            // 
            resources.ApplyResources(this.buttonFlowLayoutPanel, "buttonFlowLayoutPanel");
            this.buttonFlowLayoutPanel.Controls.Add(this.okButton);
            this.buttonFlowLayoutPanel.Controls.Add(this.cancelButton);
            this.buttonFlowLayoutPanel.Name = "buttonFlowLayoutPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.dialogHeaderPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.fileExportFilesControl1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataParametersPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonFlowLayoutPanel, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.checkBoxShowExcel);
            this.panel2.Name = "panel2";
            // 
            // fileExportFilesControl1
            // 
            resources.ApplyResources(this.fileExportFilesControl1, "fileExportFilesControl1");
            this.fileExportFilesControl1.BackColor = System.Drawing.SystemColors.Window;
            this.fileExportFilesControl1.Name = "fileExportFilesControl1";
            // 
            // FileExportExcelForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FileExportExcelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.dialogHeaderPanel.ResumeLayout(false);
            this.dialogHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.dataParametersPanel.ResumeLayout(false);
            this.dataParametersPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.buttonFlowLayoutPanel.ResumeLayout(false);
            this.buttonFlowLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel dialogHeaderPanel;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ComboBox detailscomboBox;
        private System.Windows.Forms.Button copyDetailsButton;
        private System.Windows.Forms.Label label2;
        private FileExportFilesControl fileExportFilesControl1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox separateStepsIntoWorksheetsCheckBox;
        private System.Windows.Forms.CheckBox includeHiddenPointsCheckBox;
        private System.Windows.Forms.Panel dataParametersPanel;
        private System.Windows.Forms.CheckBox checkBoxShowExcel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel buttonFlowLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.CheckBox checkBoxIncludeParameters;
        private System.Windows.Forms.CheckBox checkBoxIncludeAnalyses;
    }
}
