namespace CalroVex.CommonComponents.TartUI.Panels
{
    partial class DMAForcePosAnalysisPanel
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.commitBtn = new System.Windows.Forms.Button();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.posSqrCalcBox = new System.Windows.Forms.TextBox();
            this.massOneCalcBox = new System.Windows.Forms.TextBox();
            this.massZeroCalcBox = new System.Windows.Forms.TextBox();
            this.posSqrCurrBox = new System.Windows.Forms.TextBox();
            this.massOneCurrBox = new System.Windows.Forms.TextBox();
            this.massZeroCurrBox = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(422, 130);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Discovery DMA Force Position Correction Calibration";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.restoreBtn);
            this.groupBox2.Controls.Add(this.commitBtn);
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.label18);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.posSqrCalcBox);
            this.groupBox2.Controls.Add(this.massOneCalcBox);
            this.groupBox2.Controls.Add(this.massZeroCalcBox);
            this.groupBox2.Controls.Add(this.posSqrCurrBox);
            this.groupBox2.Controls.Add(this.massOneCurrBox);
            this.groupBox2.Controls.Add(this.massZeroCurrBox);
            this.groupBox2.Controls.Add(this.label16);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Location = new System.Drawing.Point(16, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(400, 100);
            this.groupBox2.TabIndex = 83;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Analysis";
            // 
            // restoreBtn
            // 
            this.restoreBtn.Location = new System.Drawing.Point(319, 63);
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.Size = new System.Drawing.Size(66, 23);
            this.restoreBtn.TabIndex = 95;
            this.restoreBtn.Tag = "Reset";
            this.restoreBtn.Text = "&Restore";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Visible = false;
            this.restoreBtn.Click += new System.EventHandler(this.onRestore);
            // 
            // commitBtn
            // 
            this.commitBtn.Location = new System.Drawing.Point(319, 32);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new System.Drawing.Size(66, 23);
            this.commitBtn.TabIndex = 84;
            this.commitBtn.Tag = "Reset";
            this.commitBtn.Text = "&Commit";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new System.EventHandler(this.onCommit);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(231, 13);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(65, 13);
            this.label19.TabIndex = 94;
            this.label19.Text = "2nd Position";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(167, 13);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(49, 13);
            this.label18.TabIndex = 93;
            this.label18.Text = "1st Mass";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(103, 13);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(50, 13);
            this.label17.TabIndex = 92;
            this.label17.Text = "0th Mass";
            // 
            // posSqrCalcBox
            // 
            this.posSqrCalcBox.Location = new System.Drawing.Point(242, 65);
            this.posSqrCalcBox.Name = "posSqrCalcBox";
            this.posSqrCalcBox.ReadOnly = true;
            this.posSqrCalcBox.Size = new System.Drawing.Size(58, 20);
            this.posSqrCalcBox.TabIndex = 91;
            this.posSqrCalcBox.TabStop = false;
            // 
            // massOneCalcBox
            // 
            this.massOneCalcBox.Location = new System.Drawing.Point(174, 65);
            this.massOneCalcBox.Name = "massOneCalcBox";
            this.massOneCalcBox.ReadOnly = true;
            this.massOneCalcBox.Size = new System.Drawing.Size(58, 20);
            this.massOneCalcBox.TabIndex = 90;
            this.massOneCalcBox.TabStop = false;
            // 
            // massZeroCalcBox
            // 
            this.massZeroCalcBox.Location = new System.Drawing.Point(106, 65);
            this.massZeroCalcBox.Name = "massZeroCalcBox";
            this.massZeroCalcBox.ReadOnly = true;
            this.massZeroCalcBox.Size = new System.Drawing.Size(58, 20);
            this.massZeroCalcBox.TabIndex = 89;
            this.massZeroCalcBox.TabStop = false;
            // 
            // posSqrCurrBox
            // 
            this.posSqrCurrBox.Location = new System.Drawing.Point(242, 34);
            this.posSqrCurrBox.Name = "posSqrCurrBox";
            this.posSqrCurrBox.ReadOnly = true;
            this.posSqrCurrBox.Size = new System.Drawing.Size(58, 20);
            this.posSqrCurrBox.TabIndex = 88;
            this.posSqrCurrBox.TabStop = false;
            // 
            // massOneCurrBox
            // 
            this.massOneCurrBox.Location = new System.Drawing.Point(174, 34);
            this.massOneCurrBox.Name = "massOneCurrBox";
            this.massOneCurrBox.ReadOnly = true;
            this.massOneCurrBox.Size = new System.Drawing.Size(58, 20);
            this.massOneCurrBox.TabIndex = 87;
            this.massOneCurrBox.TabStop = false;
            // 
            // massZeroCurrBox
            // 
            this.massZeroCurrBox.Location = new System.Drawing.Point(106, 34);
            this.massZeroCurrBox.Name = "massZeroCurrBox";
            this.massZeroCurrBox.ReadOnly = true;
            this.massZeroCurrBox.Size = new System.Drawing.Size(58, 20);
            this.massZeroCurrBox.TabIndex = 86;
            this.massZeroCurrBox.TabStop = false;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 68);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(91, 13);
            this.label16.TabIndex = 85;
            this.label16.Text = "Calculated values";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 37);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(75, 13);
            this.label15.TabIndex = 84;
            this.label15.Text = "Current values";
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.idle;
            // 
            // DMAForcePosAnalysisPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Name = "DMAForcePosAnalysisPanel";
            this.Size = new System.Drawing.Size(435, 147);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button restoreBtn;
        private System.Windows.Forms.Button commitBtn;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox posSqrCalcBox;
        private System.Windows.Forms.TextBox massOneCalcBox;
        private System.Windows.Forms.TextBox massZeroCalcBox;
        private System.Windows.Forms.TextBox posSqrCurrBox;
        private System.Windows.Forms.TextBox massOneCurrBox;
        private System.Windows.Forms.TextBox massZeroCurrBox;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private CalroVex.AresLink.TartDBWrapper.CalFileWorker calFileWorker1;
    }
}
