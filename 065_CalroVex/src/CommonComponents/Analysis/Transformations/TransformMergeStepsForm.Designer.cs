namespace CalroVex.CommonComponents.Analysis.Transformations
{
	partial class TransformMergeStepsForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformMergeStepsForm));
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.intoComboBox = new System.Windows.Forms.ComboBox();
			this.sortCheckBox = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.allButton = new System.Windows.Forms.Button();
			this.noneButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.stepListBox = new System.Windows.Forms.ListBox();
			this.variablesComboBox = new System.Windows.Forms.ComboBox();
			this.averageVariablesComboBox = new System.Windows.Forms.ComboBox();
			this.averageCheckBox = new System.Windows.Forms.CheckBox();
			this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
			this.averageTypeComboBox = new System.Windows.Forms.ComboBox();
			this.valueTextBox = new System.Windows.Forms.TextBox();
			this.panel3 = new System.Windows.Forms.Panel();
			this.unitsLabel = new System.Windows.Forms.Label();
			this.labelPercent = new System.Windows.Forms.Label();
			this.labelUserVariablesHeader = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.flowLayoutPanel3.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.SystemColors.Window;
			this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel2.Controls.Add(this.panel1);
			this.panel2.Controls.Add(this.labelUserVariablesHeader);
			this.panel2.Controls.Add(this.pictureBox1);
			this.panel2.Name = "panel2";
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.Controls.Add(this.tableLayoutPanel1);
			this.panel1.Name = "panel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.Controls.Add(this.intoComboBox, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.sortCheckBox, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.stepListBox, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.variablesComboBox, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.averageVariablesComboBox, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.averageCheckBox, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel3, 1, 4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// intoComboBox
			// 
			resources.ApplyResources(this.intoComboBox, "intoComboBox");
			this.intoComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.intoComboBox.FormattingEnabled = true;
			this.intoComboBox.Name = "intoComboBox";
			this.intoComboBox.SelectedIndexChanged += new System.EventHandler(this.intoComboBox_SelectedIndexChanged);
			// 
			// sortCheckBox
			// 
			resources.ApplyResources(this.sortCheckBox, "sortCheckBox");
			this.sortCheckBox.Name = "sortCheckBox";
			this.sortCheckBox.UseVisualStyleBackColor = true;
			this.sortCheckBox.CheckedChanged += new System.EventHandler(this.sortCheckBox_CheckedChanged);
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.label1);
			this.flowLayoutPanel2.Controls.Add(this.allButton);
			this.flowLayoutPanel2.Controls.Add(this.noneButton);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// allButton
			// 
			resources.ApplyResources(this.allButton, "allButton");
			this.allButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.allButton.Name = "allButton";
			this.allButton.UseVisualStyleBackColor = false;
			this.allButton.Click += new System.EventHandler(this.allButton_Click);
			// 
			// noneButton
			// 
			resources.ApplyResources(this.noneButton, "noneButton");
			this.noneButton.BackColor = System.Drawing.SystemColors.ControlLight;
			this.noneButton.Name = "noneButton";
			this.noneButton.UseVisualStyleBackColor = false;
			this.noneButton.Click += new System.EventHandler(this.noneButton_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// stepListBox
			// 
			resources.ApplyResources(this.stepListBox, "stepListBox");
			this.stepListBox.FormattingEnabled = true;
			this.stepListBox.Name = "stepListBox";
			this.stepListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.stepListBox.SelectedIndexChanged += new System.EventHandler(this.stepListBox_SelectedIndexChanged);
			// 
			// variablesComboBox
			// 
			resources.ApplyResources(this.variablesComboBox, "variablesComboBox");
			this.variablesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.variablesComboBox.FormattingEnabled = true;
			this.variablesComboBox.Name = "variablesComboBox";
			// 
			// averageVariablesComboBox
			// 
			resources.ApplyResources(this.averageVariablesComboBox, "averageVariablesComboBox");
			this.averageVariablesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.averageVariablesComboBox.FormattingEnabled = true;
			this.averageVariablesComboBox.Name = "averageVariablesComboBox";
			this.averageVariablesComboBox.SelectedIndexChanged += new System.EventHandler(this.averageVariablesComboBox_SelectedIndexChanged);
			// 
			// averageCheckBox
			// 
			resources.ApplyResources(this.averageCheckBox, "averageCheckBox");
			this.averageCheckBox.Name = "averageCheckBox";
			this.averageCheckBox.UseVisualStyleBackColor = true;
			this.averageCheckBox.CheckedChanged += new System.EventHandler(this.averageCheckBox_CheckedChanged);
			// 
			// flowLayoutPanel3
			// 
			resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
			this.flowLayoutPanel3.Controls.Add(this.averageTypeComboBox);
			this.flowLayoutPanel3.Controls.Add(this.valueTextBox);
			this.flowLayoutPanel3.Controls.Add(this.panel3);
			this.flowLayoutPanel3.Name = "flowLayoutPanel3";
			// 
			// averageTypeComboBox
			// 
			resources.ApplyResources(this.averageTypeComboBox, "averageTypeComboBox");
			this.averageTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.averageTypeComboBox.FormattingEnabled = true;
			this.averageTypeComboBox.Items.AddRange(new object[] {
			resources.GetString("averageTypeComboBox.Items"),
			resources.GetString("averageTypeComboBox.Items1")});
			this.averageTypeComboBox.Name = "averageTypeComboBox";
			this.averageTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.averageTypeComboBox_SelectedIndexChanged);
			// 
			// valueTextBox
			// 
			resources.ApplyResources(this.valueTextBox, "valueTextBox");
			this.valueTextBox.Name = "valueTextBox";
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.unitsLabel);
			this.panel3.Controls.Add(this.labelPercent);
			this.panel3.Name = "panel3";
			// 
			// unitsLabel
			// 
			resources.ApplyResources(this.unitsLabel, "unitsLabel");
			this.unitsLabel.Name = "unitsLabel";
			// 
			// labelPercent
			// 
			resources.ApplyResources(this.labelPercent, "labelPercent");
			this.labelPercent.Name = "labelPercent";
			// 
			// labelUserVariablesHeader
			// 
			resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
			this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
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
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.okButton);
			this.flowLayoutPanel1.Controls.Add(this.cancelButton);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// TransformMergeStepsForm
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransformMergeStepsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.TransformMergeStepsForm_Load);
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.flowLayoutPanel3.ResumeLayout(false);
			this.flowLayoutPanel3.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label labelUserVariablesHeader;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.ListBox stepListBox;
		private System.Windows.Forms.Button noneButton;
		private System.Windows.Forms.Button allButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox sortCheckBox;
		private System.Windows.Forms.ComboBox variablesComboBox;
		private System.Windows.Forms.ComboBox intoComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
		private System.Windows.Forms.ComboBox averageVariablesComboBox;
		private System.Windows.Forms.CheckBox averageCheckBox;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
		private System.Windows.Forms.ComboBox averageTypeComboBox;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label unitsLabel;
		private System.Windows.Forms.Label labelPercent;
		private System.Windows.Forms.TextBox valueTextBox;
	}
}
