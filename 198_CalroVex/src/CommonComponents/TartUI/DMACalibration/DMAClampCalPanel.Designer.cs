namespace CalroVex.CommonComponents.TartUI.DMACalibration
{
    partial class DMAClampCalPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.massClampCalSection1 = new ClampCal.MassClampCalSection();
            this.complianceClampCalSection1 = new ClampCal.ComplianceClampCalSection();
            this.complianceFilmCalSection1 = new ClampCal.ComplianceFilmCalSection();
            this.labelSelectClamp = new System.Windows.Forms.Label();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.flowLayoutPanel1.Controls.Add(this.massClampCalSection1);
            this.flowLayoutPanel1.Controls.Add(this.complianceClampCalSection1);
            this.flowLayoutPanel1.Controls.Add(this.complianceFilmCalSection1);
            this.flowLayoutPanel1.Controls.Add(this.labelSelectClamp);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(673, 611);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // massClampCalSection1
            // 
            this.massClampCalSection1.AutoSize = true;
            this.massClampCalSection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.massClampCalSection1.CalDateScalarId = new System.Guid("65d1c8f9-c16e-489d-81a5-b5867c82946e");
            this.massClampCalSection1.CalMgr = null;
            this.massClampCalSection1.DmaClamp = null;
            this.massClampCalSection1.DmaInstr = null;
            this.massClampCalSection1.HeaderText = "<<heading>>";
            this.massClampCalSection1.Location = new System.Drawing.Point(3, 3);
            this.massClampCalSection1.LockFlag = false;
            this.massClampCalSection1.Name = "massClampCalSection1";
            this.massClampCalSection1.RunState = DMACalibration.DMACalSection.CalRunState.None;
            this.massClampCalSection1.ShowCalibration = false;
            this.massClampCalSection1.Size = new System.Drawing.Size(663, 94);
            this.massClampCalSection1.TabIndex = 0;
            // 
            // complianceClampCalSection1
            // 
            this.complianceClampCalSection1.AutoSize = true;
            this.complianceClampCalSection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.complianceClampCalSection1.CalDateScalarId = new System.Guid("372ab108-e601-405d-baba-99e116e41dab");
            this.complianceClampCalSection1.CalMgr = null;
            this.complianceClampCalSection1.DmaClamp = null;
            this.complianceClampCalSection1.DmaInstr = null;
            this.complianceClampCalSection1.HeaderText = "<<heading>>";
            this.complianceClampCalSection1.Location = new System.Drawing.Point(3, 103);
            this.complianceClampCalSection1.LockFlag = false;
            this.complianceClampCalSection1.Name = "complianceClampCalSection1";
            this.complianceClampCalSection1.RunState = DMACalibration.DMACalSection.CalRunState.None;
            this.complianceClampCalSection1.ShowCalibration = false;
            this.complianceClampCalSection1.Size = new System.Drawing.Size(663, 94);
            this.complianceClampCalSection1.TabIndex = 1;
            // 
            // complianceFilmCalSection1
            // 
            this.complianceFilmCalSection1.AutoSize = true;
            this.complianceFilmCalSection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.complianceFilmCalSection1.CalDateScalarId = new System.Guid("26d526ef-ac6b-4651-8750-8b93e52a43b3");
            this.complianceFilmCalSection1.CalMgr = null;
            this.complianceFilmCalSection1.DmaClamp = null;
            this.complianceFilmCalSection1.DmaInstr = null;
            this.complianceFilmCalSection1.HeaderText = "<<heading>>";
            this.complianceFilmCalSection1.Location = new System.Drawing.Point(3, 203);
            this.complianceFilmCalSection1.LockFlag = false;
            this.complianceFilmCalSection1.Name = "complianceFilmCalSection1";
            this.complianceFilmCalSection1.RunState = DMACalibration.DMACalSection.CalRunState.None;
            this.complianceFilmCalSection1.ShowCalibration = false;
            this.complianceFilmCalSection1.Size = new System.Drawing.Size(663, 94);
            this.complianceFilmCalSection1.TabIndex = 2;
            // 
            // labelSelectClamp
            // 
            this.labelSelectClamp.AutoSize = true;
            this.labelSelectClamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSelectClamp.Location = new System.Drawing.Point(15, 315);
            this.labelSelectClamp.Margin = new System.Windows.Forms.Padding(15, 15, 3, 0);
            this.labelSelectClamp.Name = "labelSelectClamp";
            this.labelSelectClamp.Size = new System.Drawing.Size(166, 20);
            this.labelSelectClamp.TabIndex = 3;
            this.labelSelectClamp.Text = "Please select a clamp.";
            // 
            // DMAClampCalPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = KeyStr;
            this.Size = new System.Drawing.Size(673, 611);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ClampCal.MassClampCalSection massClampCalSection1;
        private ClampCal.ComplianceClampCalSection complianceClampCalSection1;
        private ClampCal.ComplianceFilmCalSection complianceFilmCalSection1;
        private System.Windows.Forms.Label labelSelectClamp;
    }
}
