namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	partial class ShapePanel
	{
		private System.ComponentModel.IContainer components = null;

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
			this.radioPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// radioPanel
			// 
			this.radioPanel.AutoSize = true;
			this.radioPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.radioPanel.Location = new System.Drawing.Point(0, 0);
			this.radioPanel.Name = "radioPanel";
			this.radioPanel.Size = new System.Drawing.Size(279, 117);
			this.radioPanel.TabIndex = 0;
			// 
			// ShapePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioPanel);
			this.Name = "ShapePanel";
			this.Size = new System.Drawing.Size(279, 117);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Panel radioPanel;
	}
}
