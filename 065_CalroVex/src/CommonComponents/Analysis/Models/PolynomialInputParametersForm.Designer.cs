namespace CalroVex.CommonComponents.Analysis.Models
{
	partial class PolynomialInputParametersForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PolynomialInputParametersForm));
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownTerms = new System.Windows.Forms.NumericUpDown();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTerms)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// numericUpDownTerms
			// 
			resources.ApplyResources(this.numericUpDownTerms, "numericUpDownTerms");
			this.numericUpDownTerms.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
			this.numericUpDownTerms.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
			this.numericUpDownTerms.Name = "numericUpDownTerms";
			this.numericUpDownTerms.Value = new decimal(new int[] { 2, 0, 0, 0 });
			this.numericUpDownTerms.ValueChanged += new System.EventHandler(this.numericUpDownTerms_ValueChanged);
			this.numericUpDownTerms.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numericUpDownTerms_KeyPress);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.numericUpDownTerms);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// PolynomialInputParametersForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Name = "PolynomialInputParametersForm";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownTerms)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownTerms;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
