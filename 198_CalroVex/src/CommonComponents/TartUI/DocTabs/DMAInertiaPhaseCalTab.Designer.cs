namespace CalroVex.CommonComponents.TartUI.DocTabs {
    partial class DMAInertiaPhaseCalTab {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.exitBtn = new System.Windows.Forms.Button();
            this.restoreBtn = new System.Windows.Forms.Button();
            this.splinePhasePanel = new System.Windows.Forms.GroupBox();
            this.applyButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.rSqrPhaseBox = new System.Windows.Forms.TextBox();
            this.calFileWorker1 = new CalroVex.AresLink.TartDBWrapper.CalFileWorker();
            this.splinePhasePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(146, 155);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 2;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // restoreBtn
            // 
            this.restoreBtn.Enabled = false;
            this.restoreBtn.Location = new System.Drawing.Point(77, 90);
            this.restoreBtn.Name = "restoreBtn";
            this.restoreBtn.Size = new System.Drawing.Size(136, 32);
            this.restoreBtn.TabIndex = 5;
            this.restoreBtn.Text = "&Restore Old Values";
            this.restoreBtn.UseVisualStyleBackColor = true;
            this.restoreBtn.Click += new System.EventHandler(this.onRestore);
            // 
            // splinePhasePanel
            // 
            this.splinePhasePanel.AutoSize = true;
            this.splinePhasePanel.Controls.Add(this.applyButton);
            this.splinePhasePanel.Controls.Add(this.restoreBtn);
            this.splinePhasePanel.Controls.Add(this.label2);
            this.splinePhasePanel.Controls.Add(this.rSqrPhaseBox);
            this.splinePhasePanel.Location = new System.Drawing.Point(8, 8);
            this.splinePhasePanel.Name = "splinePhasePanel";
            this.splinePhasePanel.Size = new System.Drawing.Size(219, 141);
            this.splinePhasePanel.TabIndex = 0;
            this.splinePhasePanel.TabStop = false;
            this.splinePhasePanel.Text = "Calculated Inertia Phase angle correction";
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(77, 52);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(136, 32);
            this.applyButton.TabIndex = 4;
            this.applyButton.Text = "&Apply New Values";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.onApply);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Phase correlation coefficient";
            // 
            // rSqrPhaseBox
            // 
            this.rSqrPhaseBox.Location = new System.Drawing.Point(153, 26);
            this.rSqrPhaseBox.Name = "rSqrPhaseBox";
            this.rSqrPhaseBox.ReadOnly = true;
            this.rSqrPhaseBox.Size = new System.Drawing.Size(60, 20);
            this.rSqrPhaseBox.TabIndex = 3;
            this.rSqrPhaseBox.TabStop = false;
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = CalroVex.AresLink.TartDBWrapper.CalStateTypes.DefaultState;
            this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
            // 
            // DMAInertiaPhaseCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.splinePhasePanel);
            this.Name = "DMAInertiaPhaseCalTab";
            this.Size = new System.Drawing.Size(230, 190);
            this.splinePhasePanel.ResumeLayout(false);
            this.splinePhasePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.Button restoreBtn;
        private System.Windows.Forms.GroupBox splinePhasePanel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox rSqrPhaseBox;
        private CalroVex.AresLink.TartDBWrapper.CalFileWorker calFileWorker1;

    }
}
