namespace Trios.Dialogs
{
	partial class FileExportFilesControl
	{
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.CheckBox useOriginalDirectoryCheckBox;
		private System.Windows.Forms.TextBox directoryTextBox;
		private System.Windows.Forms.Button useSelectedDirectoryButton;
		private System.Windows.Forms.Label directoryLabel;
		private System.Windows.Forms.Button browseButton;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Button noStepsButton;
		private System.Windows.Forms.Button allStepsButton;
		private System.Windows.Forms.Label stepsLabel;
		private System.Windows.Forms.ListBox stepsListBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListBox filesListBox;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.CheckBox includeViewsOnlyCheckBox;
		private System.Windows.Forms.Button copyIncludeViewsButton;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FileExportFilesControl));
			this.useOriginalDirectoryCheckBox = new System.Windows.Forms.CheckBox();
			this.directoryTextBox = new System.Windows.Forms.TextBox();
			this.useSelectedDirectoryButton = new System.Windows.Forms.Button();
			this.directoryLabel = new System.Windows.Forms.Label();
			this.browseButton = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.includeViewsOnlyCheckBox = new System.Windows.Forms.CheckBox();
			this.copyIncludeViewsButton = new System.Windows.Forms.Button();
			this.noStepsButton = new System.Windows.Forms.Button();
			this.allStepsButton = new System.Windows.Forms.Button();
			this.stepsLabel = new System.Windows.Forms.Label();
			this.stepsListBox = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.filesListBox = new System.Windows.Forms.ListBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.panel3.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// useOriginalDirectoryCheckBox
			// 
			resources.ApplyResources(this.useOriginalDirectoryCheckBox, "useOriginalDirectoryCheckBox");
			this.useOriginalDirectoryCheckBox.Name = "useOriginalDirectoryCheckBox";
			this.useOriginalDirectoryCheckBox.UseVisualStyleBackColor = true;
			this.useOriginalDirectoryCheckBox.CheckedChanged += new System.EventHandler(this.UseOriginalDirectoryCheckBoxCheckedChanged);
			// 
			// directoryTextBox
			// 
			resources.ApplyResources(this.directoryTextBox, "directoryTextBox");
			this.directoryTextBox.Name = "directoryTextBox";
			this.directoryTextBox.TextChanged += new System.EventHandler(this.DirectoryTextBoxTextChanged);
			// 
			// useSelectedDirectoryButton
			// 
			resources.ApplyResources(this.useSelectedDirectoryButton, "useSelectedDirectoryButton");
			this.useSelectedDirectoryButton.BackColor = System.Drawing.SystemColors.Control;
			this.useSelectedDirectoryButton.Name = "useSelectedDirectoryButton";
			this.toolTip1.SetToolTip(this.useSelectedDirectoryButton, resources.GetString("useSelectedDirectoryButton.ToolTip"));
			this.useSelectedDirectoryButton.UseVisualStyleBackColor = false;
			this.useSelectedDirectoryButton.Click += new System.EventHandler(this.UseSelectedDirectoryButtonClick);
			// 
			// directoryLabel
			// 
			resources.ApplyResources(this.directoryLabel, "directoryLabel");
			this.directoryLabel.Name = "directoryLabel";
			// 
			// browseButton
			// 
			resources.ApplyResources(this.browseButton, "browseButton");
			this.browseButton.BackColor = System.Drawing.SystemColors.Control;
			this.browseButton.Name = "browseButton";
			this.browseButton.TabStop = false;
			this.toolTip1.SetToolTip(this.browseButton, resources.GetString("browseButton.ToolTip"));
			this.browseButton.UseVisualStyleBackColor = false;
			this.browseButton.Click += new System.EventHandler(this.BrowseButtonClick);
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.tableLayoutPanel1);
			this.panel3.Name = "panel3";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.includeViewsOnlyCheckBox, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.copyIncludeViewsButton, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.stepsListBox, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.stepsLabel, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// includeViewsOnlyCheckBox
			// 
			resources.ApplyResources(this.includeViewsOnlyCheckBox, "includeViewsOnlyCheckBox");
			this.includeViewsOnlyCheckBox.Name = "includeViewsOnlyCheckBox";
			this.includeViewsOnlyCheckBox.UseVisualStyleBackColor = true;
			this.includeViewsOnlyCheckBox.CheckedChanged += new System.EventHandler(this.IncludeViewsOnlyCheckBoxCheckedChanged);
			// 
			// copyIncludeViewsButton
			// 
			resources.ApplyResources(this.copyIncludeViewsButton, "copyIncludeViewsButton");
			this.copyIncludeViewsButton.BackColor = System.Drawing.SystemColors.Control;
			this.copyIncludeViewsButton.Name = "copyIncludeViewsButton";
			this.toolTip1.SetToolTip(this.copyIncludeViewsButton, resources.GetString("copyIncludeViewsButton.ToolTip"));
			this.copyIncludeViewsButton.UseVisualStyleBackColor = false;
			this.copyIncludeViewsButton.Click += new System.EventHandler(this.CopyIncludeViewsButtonClick);
			// 
			// noStepsButton
			// 
			resources.ApplyResources(this.noStepsButton, "noStepsButton");
			this.noStepsButton.BackColor = System.Drawing.SystemColors.Control;
			this.noStepsButton.Name = "noStepsButton";
			this.toolTip1.SetToolTip(this.noStepsButton, resources.GetString("noStepsButton.ToolTip"));
			this.noStepsButton.UseVisualStyleBackColor = false;
			this.noStepsButton.Click += new System.EventHandler(this.NoStepsButtonClick);
			// 
			// allStepsButton
			// 
			resources.ApplyResources(this.allStepsButton, "allStepsButton");
			this.allStepsButton.BackColor = System.Drawing.SystemColors.Control;
			this.allStepsButton.Name = "allStepsButton";
			this.toolTip1.SetToolTip(this.allStepsButton, resources.GetString("allStepsButton.ToolTip"));
			this.allStepsButton.UseVisualStyleBackColor = false;
			this.allStepsButton.Click += new System.EventHandler(this.AllStepsButtonClick);
			// 
			// stepsLabel
			// 
			resources.ApplyResources(this.stepsLabel, "stepsLabel");
			this.stepsLabel.Name = "stepsLabel";
			// 
			// stepsListBox
			// 
			resources.ApplyResources(this.stepsListBox, "stepsListBox");
			this.stepsListBox.FormattingEnabled = true;
			this.stepsListBox.Name = "stepsListBox";
			this.stepsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.stepsListBox.Click += new System.EventHandler(this.StepsListBoxClick);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// filesListBox
			// 
			this.filesListBox.FormattingEnabled = true;
			resources.ApplyResources(this.filesListBox, "filesListBox");
			this.filesListBox.Name = "filesListBox";
			this.filesListBox.SelectedIndexChanged += new System.EventHandler(this.FilesListBoxSelectedIndexChanged);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.tableLayoutPanel2);
			this.panel1.Name = "panel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.allStepsButton);
			this.flowLayoutPanel1.Controls.Add(this.noStepsButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.directoryTextBox);
			this.flowLayoutPanel2.Controls.Add(this.useSelectedDirectoryButton);
			this.flowLayoutPanel2.Controls.Add(this.browseButton);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.filesListBox, 0, 1);
			this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel2, 0, 4);
			this.tableLayoutPanel2.Controls.Add(this.useOriginalDirectoryCheckBox, 0, 2);
			this.tableLayoutPanel2.Controls.Add(this.directoryLabel, 0, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// tableLayoutPanel3
			// 
			resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
			this.tableLayoutPanel3.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.panel3, 0, 1);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			// 
			// FileExportFilesControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel3);
			this.Name = "FileExportFilesControl";
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.tableLayoutPanel3.ResumeLayout(false);
			this.tableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
