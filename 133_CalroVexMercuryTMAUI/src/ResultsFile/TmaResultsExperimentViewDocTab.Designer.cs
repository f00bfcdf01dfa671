namespace CalroVex.Mercury.TmaUI.ResultsFile
{
	partial class TmaResultsExperimentViewDocTab
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
			this.SuspendLayout();
			// 
			// elementHost1
			// 
			this.elementHost1.AutoSize = true;
			this.elementHost1.BackColor = System.Drawing.SystemColors.Window;
			this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.elementHost1.Location = new System.Drawing.Point(0, 0);
			this.elementHost1.Name = "elementHost1";
			this.elementHost1.TabIndex = 2;
			this.elementHost1.Text = "elementHost1";
			this.elementHost1.Child = null;
			// 
			// TmaResultsExperimentViewDocTab
			// 
			this.AutoSize = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.elementHost1);
			this.Name = "MercuryDSCResultsExperimentViewDocTab";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private CalroVex.Utils.LifetimeProvidingElementHost elementHost1;
	}
}
