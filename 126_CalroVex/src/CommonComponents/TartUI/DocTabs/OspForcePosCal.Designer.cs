using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    partial class OspForcePosCal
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
            this.exitBtn = new System.Windows.Forms.Button();
            this.applyButton = new System.Windows.Forms.Button();
            this.currentSplineBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.c2Prev = new System.Windows.Forms.TextBox();
            this.c1Prev = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.corrRes = new System.Windows.Forms.TextBox();
            this.c2Calc = new System.Windows.Forms.TextBox();
            this.c1Calc = new System.Windows.Forms.TextBox();
            this.c0Calc = new System.Windows.Forms.TextBox();
            this.unCorrRes = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.currentSplineBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // exitBtn
            // 
            this.exitBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.exitBtn.Location = new System.Drawing.Point(184, 243);
            this.exitBtn.Name = "exitBtn";
            this.exitBtn.Size = new System.Drawing.Size(75, 32);
            this.exitBtn.TabIndex = 8;
            this.exitBtn.Text = "&Exit";
            this.exitBtn.UseVisualStyleBackColor = true;
            this.exitBtn.Click += new System.EventHandler(this.onExit);
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(118, 190);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(136, 32);
            this.applyButton.TabIndex = 7;
            this.applyButton.Text = "&Apply New Values";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.onApply);
            // 
            // currentSplineBox
            // 
            this.currentSplineBox.Controls.Add(this.label1);
            this.currentSplineBox.Controls.Add(this.applyButton);
            this.currentSplineBox.Controls.Add(this.label9);
            this.currentSplineBox.Controls.Add(this.label8);
            this.currentSplineBox.Controls.Add(this.label4);
            this.currentSplineBox.Controls.Add(this.label3);
            this.currentSplineBox.Controls.Add(this.c2Prev);
            this.currentSplineBox.Controls.Add(this.c1Prev);
            this.currentSplineBox.Controls.Add(this.textBox5);
            this.currentSplineBox.Controls.Add(this.corrRes);
            this.currentSplineBox.Controls.Add(this.c2Calc);
            this.currentSplineBox.Controls.Add(this.c1Calc);
            this.currentSplineBox.Controls.Add(this.c0Calc);
            this.currentSplineBox.Controls.Add(this.unCorrRes);
            this.currentSplineBox.Controls.Add(this.label5);
            this.currentSplineBox.Controls.Add(this.label6);
            this.currentSplineBox.Location = new System.Drawing.Point(5, 5);
            this.currentSplineBox.Name = "currentSplineBox";
            this.currentSplineBox.Size = new System.Drawing.Size(260, 232);
            this.currentSplineBox.TabIndex = 5;
            this.currentSplineBox.TabStop = false;
            this.currentSplineBox.Text = "Orthogonal Force versus Position Calibration";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 167);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Corrected residual";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(187, 34);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(48, 13);
            this.label9.TabIndex = 24;
            this.label9.Text = "Previous";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(118, 34);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(57, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "Calculated";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(93, 89);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(20, 13);
            this.label4.TabIndex = 22;
            this.label4.Text = "C1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(93, 115);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(20, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "C2";
            // 
            // c2Prev
            // 
            this.c2Prev.Location = new System.Drawing.Point(190, 112);
            this.c2Prev.Name = "c2Prev";
            this.c2Prev.ReadOnly = true;
            this.c2Prev.Size = new System.Drawing.Size(60, 20);
            this.c2Prev.TabIndex = 20;
            this.c2Prev.TabStop = false;
            // 
            // c1Prev
            // 
            this.c1Prev.Location = new System.Drawing.Point(190, 86);
            this.c1Prev.Name = "c1Prev";
            this.c1Prev.ReadOnly = true;
            this.c1Prev.Size = new System.Drawing.Size(60, 20);
            this.c1Prev.TabIndex = 19;
            this.c1Prev.TabStop = false;
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(190, 60);
            this.textBox5.Name = "textBox5";
            this.textBox5.ReadOnly = true;
            this.textBox5.Size = new System.Drawing.Size(60, 20);
            this.textBox5.TabIndex = 18;
            this.textBox5.TabStop = false;
            this.textBox5.Text = "----------";
            this.textBox5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // corrRes
            // 
            this.corrRes.Location = new System.Drawing.Point(121, 164);
            this.corrRes.Name = "corrRes";
            this.corrRes.ReadOnly = true;
            this.corrRes.Size = new System.Drawing.Size(60, 20);
            this.corrRes.TabIndex = 17;
            this.corrRes.TabStop = false;
            // 
            // c2Calc
            // 
            this.c2Calc.Location = new System.Drawing.Point(121, 112);
            this.c2Calc.Name = "c2Calc";
            this.c2Calc.ReadOnly = true;
            this.c2Calc.Size = new System.Drawing.Size(60, 20);
            this.c2Calc.TabIndex = 16;
            this.c2Calc.TabStop = false;
            // 
            // c1Calc
            // 
            this.c1Calc.Location = new System.Drawing.Point(121, 86);
            this.c1Calc.Name = "c1Calc";
            this.c1Calc.ReadOnly = true;
            this.c1Calc.Size = new System.Drawing.Size(60, 20);
            this.c1Calc.TabIndex = 15;
            this.c1Calc.TabStop = false;
            // 
            // c0Calc
            // 
            this.c0Calc.Location = new System.Drawing.Point(121, 60);
            this.c0Calc.Name = "c0Calc";
            this.c0Calc.ReadOnly = true;
            this.c0Calc.Size = new System.Drawing.Size(60, 20);
            this.c0Calc.TabIndex = 12;
            this.c0Calc.TabStop = false;
            // 
            // unCorrRes
            // 
            this.unCorrRes.Location = new System.Drawing.Point(121, 138);
            this.unCorrRes.Name = "unCorrRes";
            this.unCorrRes.ReadOnly = true;
            this.unCorrRes.Size = new System.Drawing.Size(60, 20);
            this.unCorrRes.TabIndex = 10;
            this.unCorrRes.TabStop = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 141);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(105, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Uncorrected residual";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(93, 63);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(20, 13);
            this.label6.TabIndex = 7;
            this.label6.Text = "C0";
            // 
            // OspForcePosCal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.exitBtn);
            this.Controls.Add(this.currentSplineBox);
            this.Name = "OspForcePosCal";
            this.Size = new System.Drawing.Size(274, 287);
            this.currentSplineBox.ResumeLayout(false);
            this.currentSplineBox.PerformLayout();
            this.ResumeLayout(false);
        }
        private System.Windows.Forms.Button exitBtn;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.GroupBox currentSplineBox;
        private System.Windows.Forms.TextBox c0Calc;
        private System.Windows.Forms.TextBox unCorrRes;
        private Label label5;
        private Label label6;
        private TextBox c2Prev;
        private TextBox c1Prev;
        private TextBox c2Calc;
        private TextBox c1Calc;
        private Label label9;
        private Label label8;
        private Label label4;
        private Label label3;
        private TextBox textBox5;
        private TextBox corrRes;
        private Label label1;
        #endregion
    }
}
