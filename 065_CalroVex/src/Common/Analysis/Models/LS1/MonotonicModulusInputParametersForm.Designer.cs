namespace CalroVex.Common.Analysis.Models.LS1
{
	partial class MonotonicModulusInputParametersForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonotonicModulusInputParametersForm));
			this.comboBoxModulusType = new System.Windows.Forms.ComboBox();
			this.labelModulusType = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// comboBoxModulusType
			// 
			resources.ApplyResources(this.comboBoxModulusType, "comboBoxModulusType");
			this.comboBoxModulusType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxModulusType.FormattingEnabled = true;
			this.comboBoxModulusType.Items.AddRange(new object[] {
				resources.GetString("comboBoxModulusType.Items"),
				resources.GetString("comboBoxModulusType.Items1"),
				resources.GetString("comboBoxModulusType.Items2"),
				resources.GetString("comboBoxModulusType.Items3")});
			this.comboBoxModulusType.Name = "comboBoxModulusType";
			this.comboBoxModulusType.SelectedIndexChanged += new System.EventHandler(this.comboBoxModulusType_SelectedIndexChanged);
			// 
			// labelModulusType
			// 
			resources.ApplyResources(this.labelModulusType, "labelModulusType");
			this.labelModulusType.Name = "labelModulusType";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.labelModulusType, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxModulusType, 1, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// MonotonicModulusInputParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "MonotonicModulusInputParametersForm";
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ComboBox comboBoxModulusType;
		private System.Windows.Forms.Label labelModulusType;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
