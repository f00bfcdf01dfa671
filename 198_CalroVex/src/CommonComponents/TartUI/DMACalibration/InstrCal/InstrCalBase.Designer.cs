namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    partial class InstrCalBase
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
            this.components = new System.ComponentModel.Container();
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateBtn = new System.Windows.Forms.Button();
            this.acceptBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.tabControl1 = new CalroVex.CommonComponents.TartUI.DMACalibration.WizardControl();
            this.promptTab = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.calInstrPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calPrompt = new System.Windows.Forms.Label();
            this.calTimeLabel = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.calTab = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.CalibratingStrLbl = new System.Windows.Forms.Label();
            this.calTimeLblTwo = new System.Windows.Forms.Label();
            this.acceptTab = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.calDoneSummaryLbl = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.calSummaryPanel = new System.Windows.Forms.TableLayoutPanel();
            this.calCompleteLbl = new System.Windows.Forms.Label();
            this.currValLbl = new System.Windows.Forms.Label();
            this.newValLbl = new System.Windows.Forms.Label();
            this.currUnitsLbl = new System.Windows.Forms.Label();
            this.newUnitsLbl = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.buttonPanel.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.promptTab.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.calInstrPanel.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.calTab.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.acceptTab.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.calSummaryPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.calibrateBtn);
            this.buttonPanel.Controls.Add(this.acceptBtn);
            this.buttonPanel.Controls.Add(this.cancelBtn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 254);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(610, 31);
            this.buttonPanel.TabIndex = 1;
            // 
            // calibrateBtn
            // 
            this.calibrateBtn.Location = new System.Drawing.Point(3, 3);
            this.calibrateBtn.Name = "calibrateBtn";
            this.calibrateBtn.Size = new System.Drawing.Size(75, 23);
            this.calibrateBtn.TabIndex = 0;
            this.calibrateBtn.Text = "Start";
            this.calibrateBtn.UseVisualStyleBackColor = true;
            this.calibrateBtn.Click += new System.EventHandler(this.onCalButton);
            // 
            // acceptBtn
            // 
            this.acceptBtn.Location = new System.Drawing.Point(84, 3);
            this.acceptBtn.Name = "acceptBtn";
            this.acceptBtn.Size = new System.Drawing.Size(75, 23);
            this.acceptBtn.TabIndex = 1;
            this.acceptBtn.Text = "Accept";
            this.acceptBtn.UseVisualStyleBackColor = true;
            this.acceptBtn.Click += new System.EventHandler(this.onAcceptButton);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(165, 3);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 2;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.onCancelButton);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.onTick);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.promptTab);
            this.tabControl1.Controls.Add(this.calTab);
            this.tabControl1.Controls.Add(this.acceptTab);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(607, 260);
            this.tabControl1.TabIndex = 0;
            // 
            // promptTab
            // 
            this.promptTab.Controls.Add(this.flowLayoutPanel1);
            this.promptTab.Location = new System.Drawing.Point(4, 22);
            this.promptTab.Name = "promptTab";
            this.promptTab.Padding = new System.Windows.Forms.Padding(3);
            this.promptTab.Size = new System.Drawing.Size(599, 234);
            this.promptTab.TabIndex = 0;
            this.promptTab.Text = "tabPage1";
            this.promptTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.Controls.Add(this.groupBox3);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(599, 236);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.calInstrPanel);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(1);
            this.groupBox2.Size = new System.Drawing.Size(373, 220);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            // 
            // calInstrPanel
            // 
            this.calInstrPanel.Controls.Add(this.calPrompt);
            this.calInstrPanel.Controls.Add(this.calTimeLabel);
            this.calInstrPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.calInstrPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.calInstrPanel.Location = new System.Drawing.Point(1, 14);
            this.calInstrPanel.Margin = new System.Windows.Forms.Padding(2);
            this.calInstrPanel.Name = "calInstrPanel";
            this.calInstrPanel.Size = new System.Drawing.Size(371, 205);
            this.calInstrPanel.TabIndex = 0;
            // 
            // calPrompt
            // 
            this.calPrompt.AutoSize = true;
            this.calPrompt.Location = new System.Drawing.Point(3, 0);
            this.calPrompt.Name = "calPrompt";
            this.calPrompt.Size = new System.Drawing.Size(54, 13);
            this.calPrompt.TabIndex = 0;
            this.calPrompt.Text = "calPrompt";
            // 
            // calTimeLabel
            // 
            this.calTimeLabel.AutoSize = true;
            this.calTimeLabel.Location = new System.Drawing.Point(3, 18);
            this.calTimeLabel.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.calTimeLabel.Name = "calTimeLabel";
            this.calTimeLabel.Size = new System.Drawing.Size(70, 13);
            this.calTimeLabel.TabIndex = 1;
            this.calTimeLabel.Text = "calTimeLabel";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.pictureBox1);
            this.groupBox3.Location = new System.Drawing.Point(382, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(211, 220);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NGDMA;
            this.pictureBox1.Location = new System.Drawing.Point(6, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(200, 200);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // calTab
            // 
            this.calTab.Controls.Add(this.groupBox5);
            this.calTab.Controls.Add(this.flowLayoutPanel2);
            this.calTab.Location = new System.Drawing.Point(4, 22);
            this.calTab.Name = "calTab";
            this.calTab.Padding = new System.Windows.Forms.Padding(3);
            this.calTab.Size = new System.Drawing.Size(599, 234);
            this.calTab.TabIndex = 1;
            this.calTab.Text = "tabPage2";
            this.calTab.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.pictureBox2);
            this.groupBox5.Location = new System.Drawing.Point(382, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(211, 220);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NGDMA;
            this.pictureBox2.Location = new System.Drawing.Point(6, 16);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 200);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 0;
            this.pictureBox2.TabStop = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.groupBox4);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(363, 156);
            this.flowLayoutPanel2.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.progressBar1);
            this.groupBox4.Controls.Add(this.CalibratingStrLbl);
            this.groupBox4.Controls.Add(this.calTimeLblTwo);
            this.groupBox4.Location = new System.Drawing.Point(3, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(308, 108);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(39, 42);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(192, 23);
            this.progressBar1.TabIndex = 2;
            // 
            // CalibratingStrLbl
            // 
            this.CalibratingStrLbl.AutoSize = true;
            this.CalibratingStrLbl.Location = new System.Drawing.Point(36, 78);
            this.CalibratingStrLbl.Name = "CalibratingStrLbl";
            this.CalibratingStrLbl.Size = new System.Drawing.Size(115, 13);
            this.CalibratingStrLbl.TabIndex = 1;
            this.CalibratingStrLbl.Text = "Calibrating, please wait";
            // 
            // calTimeLblTwo
            // 
            this.calTimeLblTwo.AutoSize = true;
            this.calTimeLblTwo.Location = new System.Drawing.Point(36, 16);
            this.calTimeLblTwo.Name = "calTimeLblTwo";
            this.calTimeLblTwo.Size = new System.Drawing.Size(79, 13);
            this.calTimeLblTwo.TabIndex = 0;
            this.calTimeLblTwo.Text = "calTimeLblTwo";
            // 
            // acceptTab
            // 
            this.acceptTab.Controls.Add(this.groupBox1);
            this.acceptTab.Location = new System.Drawing.Point(4, 22);
            this.acceptTab.Name = "acceptTab";
            this.acceptTab.Padding = new System.Windows.Forms.Padding(3);
            this.acceptTab.Size = new System.Drawing.Size(599, 234);
            this.acceptTab.TabIndex = 2;
            this.acceptTab.Text = "tabPage3";
            this.acceptTab.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.calDoneSummaryLbl);
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Controls.Add(this.calSummaryPanel);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(593, 228);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // calDoneSummaryLbl
            // 
            this.calDoneSummaryLbl.AutoSize = true;
            this.calDoneSummaryLbl.Location = new System.Drawing.Point(16, 115);
            this.calDoneSummaryLbl.Name = "calDoneSummaryLbl";
            this.calDoneSummaryLbl.Size = new System.Drawing.Size(35, 13);
            this.calDoneSummaryLbl.TabIndex = 3;
            this.calDoneSummaryLbl.Text = "label1";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.pictureBox3);
            this.groupBox6.Location = new System.Drawing.Point(382, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(211, 220);
            this.groupBox6.TabIndex = 2;
            this.groupBox6.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::CalroVex.CommonComponents.TartUI.Properties.Resources.NGDMA;
            this.pictureBox3.Location = new System.Drawing.Point(6, 16);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(200, 200);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 0;
            this.pictureBox3.TabStop = false;
            // 
            // calSummaryPanel
            // 
            this.calSummaryPanel.AutoSize = true;
            this.calSummaryPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.calSummaryPanel.ColumnCount = 3;
            this.calSummaryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.calSummaryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.calSummaryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.calSummaryPanel.Controls.Add(this.calCompleteLbl, 0, 0);
            this.calSummaryPanel.Controls.Add(this.currValLbl, 0, 1);
            this.calSummaryPanel.Controls.Add(this.newValLbl, 0, 2);
            this.calSummaryPanel.Controls.Add(this.currUnitsLbl, 2, 1);
            this.calSummaryPanel.Controls.Add(this.newUnitsLbl, 2, 2);
            this.calSummaryPanel.Controls.Add(this.textBox1, 1, 1);
            this.calSummaryPanel.Controls.Add(this.textBox2, 1, 2);
            this.calSummaryPanel.Location = new System.Drawing.Point(19, 19);
            this.calSummaryPanel.Name = "calSummaryPanel";
            this.calSummaryPanel.RowCount = 3;
            this.calSummaryPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.calSummaryPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.calSummaryPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.calSummaryPanel.Size = new System.Drawing.Size(174, 78);
            this.calSummaryPanel.TabIndex = 0;
            // 
            // calCompleteLbl
            // 
            this.calCompleteLbl.AutoSize = true;
            this.calSummaryPanel.SetColumnSpan(this.calCompleteLbl, 2);
            this.calCompleteLbl.Location = new System.Drawing.Point(3, 3);
            this.calCompleteLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.calCompleteLbl.Name = "calCompleteLbl";
            this.calCompleteLbl.Size = new System.Drawing.Size(108, 13);
            this.calCompleteLbl.TabIndex = 0;
            this.calCompleteLbl.Text = "Calibration completed";
            // 
            // currValLbl
            // 
            this.currValLbl.AutoSize = true;
            this.currValLbl.Location = new System.Drawing.Point(3, 29);
            this.currValLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.currValLbl.Name = "currValLbl";
            this.currValLbl.Size = new System.Drawing.Size(54, 13);
            this.currValLbl.TabIndex = 1;
            this.currValLbl.Text = "currValLbl";
            // 
            // newValLbl
            // 
            this.newValLbl.AutoSize = true;
            this.newValLbl.Location = new System.Drawing.Point(3, 55);
            this.newValLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.newValLbl.Name = "newValLbl";
            this.newValLbl.Size = new System.Drawing.Size(56, 13);
            this.newValLbl.TabIndex = 2;
            this.newValLbl.Text = "newValLbl";
            // 
            // currUnitsLbl
            // 
            this.currUnitsLbl.AutoSize = true;
            this.currUnitsLbl.Location = new System.Drawing.Point(144, 29);
            this.currUnitsLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.currUnitsLbl.Name = "currUnitsLbl";
            this.currUnitsLbl.Size = new System.Drawing.Size(25, 13);
            this.currUnitsLbl.TabIndex = 3;
            this.currUnitsLbl.Text = "curr";
            // 
            // newUnitsLbl
            // 
            this.newUnitsLbl.AutoSize = true;
            this.newUnitsLbl.Location = new System.Drawing.Point(144, 55);
            this.newUnitsLbl.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.newUnitsLbl.Name = "newUnitsLbl";
            this.newUnitsLbl.Size = new System.Drawing.Size(27, 13);
            this.newUnitsLbl.TabIndex = 4;
            this.newUnitsLbl.Text = "new";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(65, 29);
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(73, 20);
            this.textBox1.TabIndex = 5;
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(65, 55);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(73, 20);
            this.textBox2.TabIndex = 6;
            // 
            // InstrCalBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.tabControl1);
            this.Name = "InstrCalBase";
            this.Size = new System.Drawing.Size(610, 285);
            this.buttonPanel.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.promptTab.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.calInstrPanel.ResumeLayout(false);
            this.calInstrPanel.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.calTab.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.acceptTab.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.calSummaryPanel.ResumeLayout(false);
            this.calSummaryPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private CalroVex.CommonComponents.TartUI.DMACalibration.WizardControl tabControl1;
        private System.Windows.Forms.TabPage promptTab;
        private System.Windows.Forms.TabPage calTab;
        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.TabPage acceptTab;
        private System.Windows.Forms.Button calibrateBtn;
        private System.Windows.Forms.Button acceptBtn;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label CalibratingStrLbl;
        private System.Windows.Forms.Label calTimeLblTwo;
        private System.Windows.Forms.FlowLayoutPanel calInstrPanel;
        private System.Windows.Forms.Label calPrompt;
        private System.Windows.Forms.Label calTimeLabel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.TableLayoutPanel calSummaryPanel;
        private System.Windows.Forms.Label calCompleteLbl;
        private System.Windows.Forms.Label currValLbl;
        private System.Windows.Forms.Label newValLbl;
        private System.Windows.Forms.Label currUnitsLbl;
        private System.Windows.Forms.Label newUnitsLbl;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label calDoneSummaryLbl;
    }
}
