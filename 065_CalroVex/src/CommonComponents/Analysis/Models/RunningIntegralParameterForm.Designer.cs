namespace CalroVex.CommonComponents.Analysis.Models {
	partial class RunningIntegralParameterForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton RunInt_BaselineType_1;
		private System.Windows.Forms.RadioButton RunInt_BaselineType_0;
		private System.Windows.Forms.CheckBox RunInt_Inverted;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.CheckBox RunningIntegralAsPercentage;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunningIntegralParameterForm));
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			RunInt_BaselineType_1 = new System.Windows.Forms.RadioButton();
			RunInt_BaselineType_0 = new System.Windows.Forms.RadioButton();
			RunInt_Inverted = new System.Windows.Forms.CheckBox();
			panel1 = new System.Windows.Forms.Panel();
			flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			panel2 = new System.Windows.Forms.Panel();
			RunningIntegralAsPercentage = new System.Windows.Forms.CheckBox();
			panel1.SuspendLayout();
			flowLayoutPanel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// RunInt_BaselineType_1
			// 
			resources.ApplyResources(RunInt_BaselineType_1, "RunInt_BaselineType_1");
			RunInt_BaselineType_1.Name = "RunInt_BaselineType_1";
			RunInt_BaselineType_1.TabStop = true;
			RunInt_BaselineType_1.UseVisualStyleBackColor = true;
			// 
			// RunInt_BaselineType_0
			// 
			resources.ApplyResources(RunInt_BaselineType_0, "RunInt_BaselineType_0");
			RunInt_BaselineType_0.Name = "RunInt_BaselineType_0";
			RunInt_BaselineType_0.TabStop = true;
			RunInt_BaselineType_0.UseVisualStyleBackColor = true;
			// 
			// RunInt_Inverted
			// 
			resources.ApplyResources(RunInt_Inverted, "RunInt_Inverted");
			RunInt_Inverted.Name = "RunInt_Inverted";
			RunInt_Inverted.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			resources.ApplyResources(panel1, "panel1");
			panel1.Controls.Add(flowLayoutPanel1);
			panel1.Controls.Add(label1);
			panel1.Name = "panel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
			flowLayoutPanel1.Controls.Add(RunInt_BaselineType_0);
			flowLayoutPanel1.Controls.Add(RunInt_BaselineType_1);
			flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// panel2
			// 
			resources.ApplyResources(panel2, "panel2");
			panel2.Controls.Add(RunningIntegralAsPercentage);
			panel2.Controls.Add(label2);
			panel2.Controls.Add(RunInt_Inverted);
			panel2.Name = "panel2";
			// 
			// RunningIntegralAsPercentage
			// 
			resources.ApplyResources(RunningIntegralAsPercentage, "RunningIntegralAsPercentage");
			RunningIntegralAsPercentage.Name = "RunningIntegralAsPercentage";
			RunningIntegralAsPercentage.UseVisualStyleBackColor = true;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.SystemColors.Window;
			Controls.Add(panel2);
			Controls.Add(panel1);
			Name = "RunningIntegralParameterForm";
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			flowLayoutPanel1.ResumeLayout(false);
			flowLayoutPanel1.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
