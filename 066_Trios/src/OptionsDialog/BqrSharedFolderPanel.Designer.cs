namespace Trios.OptionsDialog
{
    partial class BqrSharedFolderPanel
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrSharedFolderPanel));
            this.folderLocationButton = new System.Windows.Forms.Button();
            this.folderLocationLabel = new System.Windows.Forms.Label();
            this.methodLocationLabel = new System.Windows.Forms.Label();
            this.geometryLocationLabel = new System.Windows.Forms.Label();
            this.methodLocationHeader = new CalroVex.Utils.OptionsBorderBox();
            this.geometryLocationHeader = new CalroVex.Utils.OptionsBorderBox();
            this.dataFileLocationLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.folderLocationHeader = new CalroVex.Utils.OptionsBorderBox();
            this.geometryLocationValueLabel = new System.Windows.Forms.Label();
            this.methodLocationValueLabel = new System.Windows.Forms.Label();
            this.dataFilesLocationValueLabel = new System.Windows.Forms.Label();
            this.folderLocationValueTextBox = new CalroVex.Utils.CWindowsFileEditPath();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataFileLocationHeader = new CalroVex.Utils.OptionsBorderBox();
            this.templateLocationHeader = new CalroVex.Utils.OptionsBorderBox();
            this.templateLocationLabel = new System.Windows.Forms.Label();
            this.templateLocationValueLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // folderLocationButton
            // 
            resources.ApplyResources(this.folderLocationButton, "folderLocationButton");
            this.folderLocationButton.Name = "folderLocationButton";
            this.folderLocationButton.UseVisualStyleBackColor = true;
            this.folderLocationButton.Click += new System.EventHandler(this.FolderLocationButton_Click);
            // 
            // folderLocationLabel
            // 
            resources.ApplyResources(this.folderLocationLabel, "folderLocationLabel");
            this.folderLocationLabel.Name = "folderLocationLabel";
            // 
            // methodLocationLabel
            // 
            resources.ApplyResources(this.methodLocationLabel, "methodLocationLabel");
            this.methodLocationLabel.Name = "methodLocationLabel";
            // 
            // geometryLocationLabel
            // 
            resources.ApplyResources(this.geometryLocationLabel, "geometryLocationLabel");
            this.geometryLocationLabel.Name = "geometryLocationLabel";
            // 
            // methodLocationHeader
            // 
            resources.ApplyResources(this.methodLocationHeader, "methodLocationHeader");
            this.methodLocationHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.methodLocationHeader, 4);
            this.methodLocationHeader.Name = "methodLocationHeader";
            this.methodLocationHeader.TabStop = false;
            // 
            // geometryLocationHeader
            // 
            resources.ApplyResources(this.geometryLocationHeader, "geometryLocationHeader");
            this.geometryLocationHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.geometryLocationHeader, 4);
            this.geometryLocationHeader.Name = "geometryLocationHeader";
            this.geometryLocationHeader.TabStop = false;
            // 
            // dataFileLocationLabel
            // 
            resources.ApplyResources(this.dataFileLocationLabel, "dataFileLocationLabel");
            this.dataFileLocationLabel.Name = "dataFileLocationLabel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.templateLocationValueLabel, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.templateLocationLabel, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.templateLocationHeader, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.folderLocationHeader, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dataFileLocationLabel, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.dataFileLocationHeader, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.folderLocationLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.methodLocationHeader, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.methodLocationLabel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.geometryLocationHeader, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.geometryLocationLabel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.folderLocationButton, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.geometryLocationValueLabel, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.methodLocationValueLabel, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.dataFilesLocationValueLabel, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.folderLocationValueTextBox, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // folderLocationHeader
            // 
            resources.ApplyResources(this.folderLocationHeader, "folderLocationHeader");
            this.folderLocationHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.folderLocationHeader, 4);
            this.folderLocationHeader.Name = "folderLocationHeader";
            this.folderLocationHeader.TabStop = false;
            // 
            // geometryLocationValueLabel
            // 
            resources.ApplyResources(this.geometryLocationValueLabel, "geometryLocationValueLabel");
            this.tableLayoutPanel1.SetColumnSpan(this.geometryLocationValueLabel, 2);
            this.geometryLocationValueLabel.Name = "geometryLocationValueLabel";
            // 
            // methodLocationValueLabel
            // 
            resources.ApplyResources(this.methodLocationValueLabel, "methodLocationValueLabel");
            this.tableLayoutPanel1.SetColumnSpan(this.methodLocationValueLabel, 2);
            this.methodLocationValueLabel.Name = "methodLocationValueLabel";
            // 
            // dataFilesLocationValueLabel
            // 
            resources.ApplyResources(this.dataFilesLocationValueLabel, "dataFilesLocationValueLabel");
            this.tableLayoutPanel1.SetColumnSpan(this.dataFilesLocationValueLabel, 2);
            this.dataFilesLocationValueLabel.Name = "dataFilesLocationValueLabel";
            // 
            // folderLocationValueTextBox
            // 
            resources.ApplyResources(this.folderLocationValueTextBox, "folderLocationValueTextBox");
            this.folderLocationValueTextBox.Name = "folderLocationValueTextBox";
            this.folderLocationValueTextBox.TemplateBox = false;
            this.folderLocationValueTextBox.TextChanged += new System.EventHandler(this.FolderLocationValueTextBox_TextChanged);
            // 
            // dataFileLocationHeader
            // 
            resources.ApplyResources(this.dataFileLocationHeader, "dataFileLocationHeader");
            this.dataFileLocationHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.dataFileLocationHeader, 4);
            this.dataFileLocationHeader.Name = "dataFileLocationHeader";
            this.dataFileLocationHeader.TabStop = false;
            // 
            // templateLocationHeader
            // 
            resources.ApplyResources(this.templateLocationHeader, "templateLocationHeader");
            this.templateLocationHeader.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.SetColumnSpan(this.templateLocationHeader, 4);
            this.templateLocationHeader.Name = "templateLocationHeader";
            this.templateLocationHeader.TabStop = false;
            // 
            // templateLocationLabel
            // 
            resources.ApplyResources(this.templateLocationLabel, "templateLocationLabel");
            this.templateLocationLabel.Name = "templateLocationLabel";
            // 
            // templateLocationValueLabel
            // 
            resources.ApplyResources(this.templateLocationValueLabel, "templateLocationValueLabel");
            this.templateLocationValueLabel.Name = "templateLocationValueLabel";
            // 
            // BqrSharedFolderPanel
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BqrSharedFolderPanel";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
