namespace CalroVex.CommonComponents.TartUI.DocTabs {
    partial class DMAForcePosCalTab {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.exitBtn = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dmaForcePosCalPanel1 = new CalroVex.CommonComponents.TartUI.Panels.DMAForcePosCalPanel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(341, 607);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 8;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Window;
            this.groupBox1.Controls.Add(this.dmaForcePosCalPanel1);
            this.groupBox1.Controls.Add(this.exitBtn);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(456, 648);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            // 
            // dmaForcePosCalPanel1
            // 
            this.dmaForcePosCalPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.dmaForcePosCalPanel1.Doc = null;
            this.dmaForcePosCalPanel1.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.None;
            this.dmaForcePosCalPanel1.DockSize = new System.Drawing.Size(150, 150);
            this.dmaForcePosCalPanel1.Geomdoc = null;
            this.dmaForcePosCalPanel1.ImageName = null;
            this.dmaForcePosCalPanel1.Location = new System.Drawing.Point(12, 12);
            this.dmaForcePosCalPanel1.Name = "dmaForcePosCalPanel1";
            this.dmaForcePosCalPanel1.Size = new System.Drawing.Size(435, 589);
            this.dmaForcePosCalPanel1.TabIndex = 9;
            this.dmaForcePosCalPanel1.Title = "DockCntrlBase Title";
            // 
            // DMAForcePosCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "DMAForcePosCalTab";
            this.Size = new System.Drawing.Size(467, 660);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private Panels.DMAForcePosCalPanel dmaForcePosCalPanel1;
    }
}
