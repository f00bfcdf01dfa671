namespace CalroVex.AresLog.AresLogControlsG3
{
	partial class TartRegisterForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TartRegisterForm));
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.iseInfoPanel1 = new IseInfoPanel();
			this.SuspendLayout();
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 500;
			this.timer1.Tick += new System.EventHandler(this.onUpdateUI);
			// 
			// iseInfoPanel1
			// 
			this.iseInfoPanel1.AutoSize = true;
			this.iseInfoPanel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.iseInfoPanel1.Location = new System.Drawing.Point(13, 14);
			this.iseInfoPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.iseInfoPanel1.Name = "iseInfoPanel1";
			this.iseInfoPanel1.Size = new System.Drawing.Size(491, 229);
			this.iseInfoPanel1.TabIndex = 0;
			this.iseInfoPanel1.tart = null;
			// 
			// TartRegisterForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.iseInfoPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TartRegisterForm";
			this.Text = "TartRegisterForm";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private IseInfoPanel iseInfoPanel1;
		private System.Windows.Forms.Timer timer1;
	}
}
