namespace CalroVex.CommonComponents.TartUI.DocTabs
{
    partial class ADGainCalTab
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.adGainPanel2 = new CalroVex.CommonComponents.TartUI.Forms.AdGainPanel();
            this.adGainPanel1 = new CalroVex.CommonComponents.TartUI.Forms.AdGainPanel();
            this.commitBtn = new System.Windows.Forms.Button();
            this.exitBtn = new System.Windows.Forms.Button();
            this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.adGainPanel2);
            this.groupBox2.Controls.Add(this.adGainPanel1);
            this.groupBox2.Location = new System.Drawing.Point(10, 10);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(356, 272);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "A/D Gain Calibration";
            // 
            // adGainPanel2
            // 
            this.adGainPanel2.Location = new System.Drawing.Point(3, 138);
            this.adGainPanel2.Name = "adGainPanel2";
            this.adGainPanel2.Size = new System.Drawing.Size(350, 132);
            this.adGainPanel2.TabIndex = 1;
            // 
            // adGainPanel1
            // 
            this.adGainPanel1.Location = new System.Drawing.Point(3, 16);
            this.adGainPanel1.Name = "adGainPanel1";
            this.adGainPanel1.Size = new System.Drawing.Size(350, 130);
            this.adGainPanel1.TabIndex = 0;
            // 
            // commitBtn
            // 
            this.commitBtn.Location = new System.Drawing.Point(23, 288);
            this.commitBtn.Name = "commitBtn";
            this.commitBtn.Size = new System.Drawing.Size(136, 32);
            this.commitBtn.TabIndex = 5;
            this.commitBtn.Text = "&Apply New Values";
            this.commitBtn.UseVisualStyleBackColor = true;
            this.commitBtn.Click += new System.EventHandler(this.onCommit);
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.exitBtn.Location = new System.Drawing.Point(165, 288);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 6;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.NotYetSaved;
            this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
            // 
            // ADGainCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.commitBtn);
            this.Controls.Add(this.groupBox2);
            this.Name = "ADGainCalTab";
            this.Size = new System.Drawing.Size(382, 332);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button commitBtn;
        private System.Windows.Forms.Button exitBtn;
        private CalroVex.CommonComponents.TartUI.Forms.AdGainPanel adGainPanel1;
        private CalroVex.CommonComponents.TartUI.Forms.AdGainPanel adGainPanel2;
        private CalroVex.AresLink.TartDBWrapper.CalFileWorker calFileWorker1;
    }
}
