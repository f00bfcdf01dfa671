namespace ThermalGetLogs
{
    partial class ThermalSystemLogs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThermalSystemLogs));
            this.IPEntry = new System.Windows.Forms.TextBox();
            this.GetLogsButton = new System.Windows.Forms.Button();
            this.Status = new System.Windows.Forms.Label();
            this.IPLabel = new System.Windows.Forms.Label();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // IPEntry
            // 
            this.IPEntry.Location = new System.Drawing.Point(52, 22);
            this.IPEntry.Name = "IPEntry";
            this.IPEntry.Size = new System.Drawing.Size(97, 20);
            this.IPEntry.TabIndex = 0;
            this.IPEntry.Text = "X.X.X.X";
            this.IPEntry.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // GetLogsButton
            // 
            this.GetLogsButton.Location = new System.Drawing.Point(42, 48);
            this.GetLogsButton.Name = "GetLogsButton";
            this.GetLogsButton.Size = new System.Drawing.Size(117, 22);
            this.GetLogsButton.TabIndex = 1;
            this.GetLogsButton.Text = "Get System Logs";
            this.GetLogsButton.UseVisualStyleBackColor = true;
            this.GetLogsButton.Click += new System.EventHandler(this.GetLogsButton_Click);
            // 
            // Status
            // 
            this.Status.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Status.Location = new System.Drawing.Point(42, 73);
            this.Status.Name = "Status";
            this.Status.Size = new System.Drawing.Size(117, 66);
            this.Status.TabIndex = 2;
            this.Status.Text = "Waiting Connection";
            this.Status.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // IPLabel
            // 
            this.IPLabel.AutoSize = true;
            this.IPLabel.Location = new System.Drawing.Point(71, 6);
            this.IPLabel.Name = "IPLabel";
            this.IPLabel.Size = new System.Drawing.Size(58, 13);
            this.IPLabel.TabIndex = 3;
            this.IPLabel.Text = "IP Address";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(49, 235);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 28);
            this.label1.TabIndex = 4;
            this.label1.Text = "Version 1.0.10";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ThermalSystemLogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(199, 272);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.IPLabel);
            this.Controls.Add(this.Status);
            this.Controls.Add(this.GetLogsButton);
            this.Controls.Add(this.IPEntry);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ThermalSystemLogs";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Get Logs";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox IPEntry;
        private System.Windows.Forms.Button GetLogsButton;
        private System.Windows.Forms.Label IPLabel;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.Label Status;
    }
}
