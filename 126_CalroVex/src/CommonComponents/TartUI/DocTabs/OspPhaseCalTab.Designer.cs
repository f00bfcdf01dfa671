namespace CalroVex.CommonComponents.TartUI.G3.DocTabs {
    partial class OspPhaseCalTab {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.exitBtn = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.splinePhasePanel = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rSqrPhaseBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splineSpin = new System.Windows.Forms.NumericUpDown();
            this.currentSplineBox = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.currCntBox = new System.Windows.Forms.TextBox();
            this.rSqrPhaseCurrBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.calFileWorker1 = new CalroVex.Rheology.ARES.TartDBWrapperG3.CalFileWorker();
            this.splinePhasePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splineSpin)).BeginInit();
            this.currentSplineBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(208, 318);
            this.exitBtn.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(100, 39);
            this.exitBtn.TabIndex = 8;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(103, 87);
            this.applyButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(181, 39);
            this.applyButton.TabIndex = 7;
            this.applyButton.Text = "&Apply New Values";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.onApply);
            // 
            // splinePhasePanel
            // 
            this.splinePhasePanel.Controls.Add(this.applyButton);
            this.splinePhasePanel.Controls.Add(this.label2);
            this.splinePhasePanel.Controls.Add(this.rSqrPhaseBox);
            this.splinePhasePanel.Controls.Add(this.label1);
            this.splinePhasePanel.Controls.Add(this.splineSpin);
            this.splinePhasePanel.Location = new System.Drawing.Point(13, 12);
            this.splinePhasePanel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splinePhasePanel.Name = "splinePhasePanel";
            this.splinePhasePanel.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splinePhasePanel.Size = new System.Drawing.Size(312, 140);
            this.splinePhasePanel.TabIndex = 4;
            this.splinePhasePanel.TabStop = false;
            this.splinePhasePanel.Text = "Calculated Phase angle correction";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 59);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 16);
            this.label2.TabIndex = 4;
            this.label2.Text = "Phase correlation coefficient";
            // 
            // rSqrPhaseBox
            // 
            this.rSqrPhaseBox.Location = new System.Drawing.Point(204, 55);
            this.rSqrPhaseBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rSqrPhaseBox.Name = "rSqrPhaseBox";
            this.rSqrPhaseBox.ReadOnly = true;
            this.rSqrPhaseBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrPhaseBox.TabIndex = 3;
            this.rSqrPhaseBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(76, 26);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Number of Terms";
            // 
            // splineSpin
            // 
            this.splineSpin.Location = new System.Drawing.Point(204, 23);
            this.splineSpin.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splineSpin.Maximum = new decimal(new int[] { SplineArrayLength, 0, 0, 0 });
            this.splineSpin.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            this.splineSpin.Name = "splineSpin";
            this.splineSpin.Size = new System.Drawing.Size(73, 22);
            this.splineSpin.TabIndex = 1;
            this.splineSpin.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.splineSpin.ValueChanged += new System.EventHandler(this.onTermsChng);
            // 
            // currentSplineBox
            // 
            this.currentSplineBox.Controls.Add(this.label7);
            this.currentSplineBox.Controls.Add(this.currCntBox);
            this.currentSplineBox.Controls.Add(this.rSqrPhaseCurrBox);
            this.currentSplineBox.Controls.Add(this.label5);
            this.currentSplineBox.Controls.Add(this.label6);
            this.currentSplineBox.Location = new System.Drawing.Point(13, 158);
            this.currentSplineBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.currentSplineBox.Name = "currentSplineBox";
            this.currentSplineBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.currentSplineBox.Size = new System.Drawing.Size(312, 132);
            this.currentSplineBox.TabIndex = 5;
            this.currentSplineBox.TabStop = false;
            this.currentSplineBox.Text = "Current Phase angle correction";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 84);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(227, 16);
            this.label7.TabIndex = 14;
            this.label7.Text = "(Calculated relative to provided data)";
            // 
            // currCntBox
            // 
            this.currCntBox.Location = new System.Drawing.Point(204, 23);
            this.currCntBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.currCntBox.Name = "currCntBox";
            this.currCntBox.ReadOnly = true;
            this.currCntBox.Size = new System.Drawing.Size(79, 22);
            this.currCntBox.TabIndex = 12;
            this.currCntBox.TabStop = false;
            // 
            // rSqrPhaseCurrBox
            // 
            this.rSqrPhaseCurrBox.Location = new System.Drawing.Point(204, 55);
            this.rSqrPhaseCurrBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rSqrPhaseCurrBox.Name = "rSqrPhaseCurrBox";
            this.rSqrPhaseCurrBox.ReadOnly = true;
            this.rSqrPhaseCurrBox.Size = new System.Drawing.Size(79, 22);
            this.rSqrPhaseCurrBox.TabIndex = 10;
            this.rSqrPhaseCurrBox.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 59);
            this.label5.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(175, 16);
            this.label5.TabIndex = 8;
            this.label5.Text = "Phase correlation coefficient";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(76, 27);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "Number of Terms";
            // 
            // calFileWorker1
            // 
            this.calFileWorker1.CalState = default(CalroVex.Rheology.ARES.TartDBWrapperG3.CalStateTypes);
            this.calFileWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.onCalValidationDone);
            // 
            // OspPhaseCalTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.currentSplineBox);
            this.Controls.Add(this.splinePhasePanel);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "OspPhaseCalTab";
            this.Size = new System.Drawing.Size(347, 372);
            this.splinePhasePanel.ResumeLayout(false);
            this.splinePhasePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splineSpin)).EndInit();
            this.currentSplineBox.ResumeLayout(false);
            this.currentSplineBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox splinePhasePanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown splineSpin;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox rSqrPhaseBox;
        private System.Windows.Forms.GroupBox currentSplineBox;
        private System.Windows.Forms.TextBox currCntBox;
        private System.Windows.Forms.TextBox rSqrPhaseCurrBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private CalroVex.Rheology.ARES.TartDBWrapperG3.CalFileWorker calFileWorker1;
    }
}
