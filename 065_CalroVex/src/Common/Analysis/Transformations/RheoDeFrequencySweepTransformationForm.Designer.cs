namespace CalroVex.Common.Analysis.Transformations
{
	partial class RheoDeFrequencySweepTransformationForm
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RheoDeFrequencySweepTransformationForm));
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.pictureHeader = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelHeader = new System.Windows.Forms.Panel();
			this.labelHeader = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.DeFreqsListBox = new System.Windows.Forms.ListBox();
			this.AllButton = new System.Windows.Forms.Button();
			this.NoneButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
			this.panelHeader.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.ButtonOk_Click);
			// 
			// pictureHeader
			// 
			this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.pictureHeader, "pictureHeader");
			this.pictureHeader.InitialImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
			this.pictureHeader.Name = "pictureHeader";
			this.pictureHeader.TabStop = false;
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
			this.panelHeader.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
			this.panelHeader.Controls.Add(this.pictureHeader);
			this.panelHeader.Controls.Add(this.labelHeader);
			this.panelHeader.Name = "panelHeader";
			// 
			// labelHeader
			// 
			resources.ApplyResources(this.labelHeader, "labelHeader");
			this.labelHeader.BackColor = System.Drawing.Color.Transparent;
			this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
			this.labelHeader.Name = "labelHeader";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.buttonOk);
			this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.DeFreqsListBox, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.AllButton, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.NoneButton, 0, 2);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// DeFreqsListBox
			// 
			this.DeFreqsListBox.FormattingEnabled = true;
			resources.ApplyResources(this.DeFreqsListBox, "DeFreqsListBox");
			this.DeFreqsListBox.Name = "DeFreqsListBox";
			this.tableLayoutPanel1.SetRowSpan(this.DeFreqsListBox, 3);
			this.DeFreqsListBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
			this.DeFreqsListBox.SelectedIndexChanged += new System.EventHandler(this.DeFreqsListBox_SelectedIndexChanged);
			// 
			// AllButton
			// 
			resources.ApplyResources(this.AllButton, "AllButton");
			this.AllButton.Name = "AllButton";
			this.AllButton.UseVisualStyleBackColor = true;
			this.AllButton.Click += new System.EventHandler(this.ButtonAll_Click);
			// 
			// NoneButton
			// 
			resources.ApplyResources(this.NoneButton, "NoneButton");
			this.NoneButton.Name = "NoneButton";
			this.NoneButton.UseVisualStyleBackColor = true;
			this.NoneButton.Click += new System.EventHandler(this.ButtonNone_Click);
			// 
			// RheoDeFrequencySweepTransformationForm
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.panelHeader);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "RheoDeFrequencySweepTransformationForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
			this.panelHeader.ResumeLayout(false);
			this.panelHeader.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.Windows.Forms.PictureBox pictureHeader;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panelHeader;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.ListBox DeFreqsListBox;
		private System.Windows.Forms.Button AllButton;
		private System.Windows.Forms.Button NoneButton;
	}
}
