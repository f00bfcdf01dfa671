namespace CalroVex.CommonComponents.TartUI.DocTabs {
    partial class DMAForcePosAnalysisTab {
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
            this.dmaForcePosAnalysisPanel1 = new CalroVex.CommonComponents.TartUI.Panels.DMAForcePosAnalysisPanel();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(360, 176);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 8;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // dmaForcePosAnalysisPanel1
            // 
            this.dmaForcePosAnalysisPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.dmaForcePosAnalysisPanel1.Doc = null;
            this.dmaForcePosAnalysisPanel1.DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.None;
            this.dmaForcePosAnalysisPanel1.DockSize = new System.Drawing.Size(150, 150);
            this.dmaForcePosAnalysisPanel1.Geomdoc = null;
            this.dmaForcePosAnalysisPanel1.ImageName = null;
            this.dmaForcePosAnalysisPanel1.Location = new System.Drawing.Point(18, 18);
            this.dmaForcePosAnalysisPanel1.Name = "dmaForcePosAnalysisPanel1";
            this.dmaForcePosAnalysisPanel1.Size = new System.Drawing.Size(435, 152);
            this.dmaForcePosAnalysisPanel1.TabIndex = 9;
            this.dmaForcePosAnalysisPanel1.Title = "DockCntrlBase Title";
            // 
            // DMAForcePosAnalysisTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dmaForcePosAnalysisPanel1);
            this.Controls.Add(this.exitBtn);
            this.Name = "DMAForcePosAnalysisTab";
            this.Size = new System.Drawing.Size(498, 277);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button exitBtn;
        private Panels.DMAForcePosAnalysisPanel dmaForcePosAnalysisPanel1;

    }
}
