namespace Trios.Bqr.IntegrationTests
{
    partial class BqrTestFormView
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private global::System.ComponentModel.IContainer components = null;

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
		    this.panel1 = new System.Windows.Forms.Panel();
		    this.label1 = new System.Windows.Forms.Label();
		    this.cmbIntegrationTests = new System.Windows.Forms.ComboBox();
		    this.pnlContent = new System.Windows.Forms.Panel();
		    this.panel1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // panel1
		    // 
		    this.panel1.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (255)))), ((int) (((byte) (192)))), ((int) (((byte) (255)))));
		    this.panel1.Controls.Add(this.cmbIntegrationTests);
		    this.panel1.Controls.Add(this.label1);
		    this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		    this.panel1.Location = new System.Drawing.Point(0, 0);
		    this.panel1.Name = "panel1";
		    this.panel1.Size = new System.Drawing.Size(895, 52);
		    this.panel1.TabIndex = 0;
		    // 
		    // label1
		    // 
		    this.label1.AutoSize = true;
		    this.label1.Location = new System.Drawing.Point(13, 16);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(84, 13);
		    this.label1.TabIndex = 0;
		    this.label1.Text = "Integration Test:";
		    // 
		    // cmbIntegrationTests
		    // 
		    this.cmbIntegrationTests.FormattingEnabled = true;
		    this.cmbIntegrationTests.Location = new System.Drawing.Point(103, 13);
		    this.cmbIntegrationTests.Name = "cmbIntegrationTests";
		    this.cmbIntegrationTests.Size = new System.Drawing.Size(314, 21);
		    this.cmbIntegrationTests.TabIndex = 1;
		    this.cmbIntegrationTests.SelectedIndexChanged += new System.EventHandler(this.cmbIntegrationTests_SelectedIndexChanged);
		    // 
		    // pnlContent
		    // 
		    this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.pnlContent.Location = new System.Drawing.Point(0, 52);
		    this.pnlContent.Name = "pnlContent";
		    this.pnlContent.Padding = new System.Windows.Forms.Padding(4);
		    this.pnlContent.Size = new System.Drawing.Size(895, 477);
		    this.pnlContent.TabIndex = 1;
		    // 
		    // BqrTestFormView
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.AutoSize = true;
		    this.ClientSize = new System.Drawing.Size(895, 529);
		    this.Controls.Add(this.pnlContent);
		    this.Controls.Add(this.panel1);
		    this.Name = "BqrTestFormView";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "BQR Communication Channel Test";
		    this.panel1.ResumeLayout(false);
		    this.panel1.PerformLayout();
		    this.ResumeLayout(false);

		}

		#endregion

		private global::System.Windows.Forms.Panel panel1;
		private global::System.Windows.Forms.ComboBox cmbIntegrationTests;
		private global::System.Windows.Forms.Label label1;
		private global::System.Windows.Forms.Panel pnlContent;
	}
}
