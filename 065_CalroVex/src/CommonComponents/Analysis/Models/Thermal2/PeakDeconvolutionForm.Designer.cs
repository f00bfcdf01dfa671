namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    partial class PeakDeconvolutionForm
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
            this.components = new System.ComponentModel.Container();
            this.lblBetaNotice = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbNumCurves = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbSkew = new System.Windows.Forms.CheckBox();
            this.cbUseNegativeAmplitude = new System.Windows.Forms.CheckBox();
            this.epNumPeaks = new System.Windows.Forms.ErrorProvider(this.components);
            this.cbUseSlope = new System.Windows.Forms.CheckBox();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epNumPeaks)).BeginInit();
            this.SuspendLayout();
            // 
            // lblBetaNotice
            // 
            this.lblBetaNotice.AutoSize = true;
            this.lblBetaNotice.Location = new System.Drawing.Point(6, 6);
            this.lblBetaNotice.Name = "lblBetaNotice";
            this.lblBetaNotice.Size = new System.Drawing.Size(266, 15);
            this.lblBetaNotice.TabIndex = 21;
            this.lblBetaNotice.Text = "Peak Deconvolution is currently in a Beta state.";
            this.lblBetaNotice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbUseSlope);
            this.groupBox3.Controls.Add(this.tbNumCurves);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.cbSkew);
            this.groupBox3.Controls.Add(this.cbUseNegativeAmplitude);
            this.groupBox3.Location = new System.Drawing.Point(3, 28);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(308, 119);
            this.groupBox3.TabIndex = 16;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Options";
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // tbNumCurves
            // 
            this.tbNumCurves.Location = new System.Drawing.Point(151, 17);
            this.tbNumCurves.Name = "tbNumCurves";
            this.tbNumCurves.Size = new System.Drawing.Size(80, 21);
            this.tbNumCurves.TabIndex = 19;
            this.tbNumCurves.TextChanged += new System.EventHandler(this.tbNumCurves_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(139, 15);
            this.label1.TabIndex = 18;
            this.label1.Text = "Number of curves to find";
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // cbSkew
            // 
            this.cbSkew.AutoSize = true;
            this.cbSkew.Location = new System.Drawing.Point(9, 69);
            this.cbSkew.Name = "cbSkew";
            this.cbSkew.Size = new System.Drawing.Size(178, 19);
            this.cbSkew.TabIndex = 17;
            this.cbSkew.Text = "Use skewed gaussian curve";
            this.cbSkew.UseVisualStyleBackColor = true;
            this.cbSkew.CheckedChanged += new System.EventHandler(this.cbSkew_CheckedChanged);
            this.cbSkew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // cbUseNegativeAmplitude
            // 
            this.cbUseNegativeAmplitude.AutoSize = true;
            this.cbUseNegativeAmplitude.Location = new System.Drawing.Point(9, 44);
            this.cbUseNegativeAmplitude.Name = "cbUseNegativeAmplitude";
            this.cbUseNegativeAmplitude.Size = new System.Drawing.Size(155, 19);
            this.cbUseNegativeAmplitude.TabIndex = 14;
            this.cbUseNegativeAmplitude.Text = "Use negative amplitude";
            this.cbUseNegativeAmplitude.UseVisualStyleBackColor = true;
            this.cbUseNegativeAmplitude.CheckedChanged += new System.EventHandler(this.cbUseNegativeAmplitude_CheckedChanged);
            this.cbUseNegativeAmplitude.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // epNumPeaks
            // 
            this.epNumPeaks.ContainerControl = this;
            // 
            // cbUseSlope
            // 
            this.cbUseSlope.AutoSize = true;
            this.cbUseSlope.Location = new System.Drawing.Point(9, 94);
            this.cbUseSlope.Name = "cbUseSlope";
            this.cbUseSlope.Size = new System.Drawing.Size(141, 19);
            this.cbUseSlope.TabIndex = 20;
            this.cbUseSlope.Text = "Use Sloped Baseline";
            this.cbUseSlope.UseVisualStyleBackColor = true;
            this.cbUseSlope.CheckedChanged += new System.EventHandler(this.cbUseSlope_CheckedChanged);
            this.cbUseSlope.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // PeakDeconvolutionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.lblBetaNotice);
            this.Controls.Add(this.groupBox3);
            this.Name = "PeakDeconvolutionForm";
            this.Size = new System.Drawing.Size(316, 158);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.epNumPeaks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label lblBetaNotice;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox cbUseNegativeAmplitude;
        private System.Windows.Forms.CheckBox cbSkew;
        private System.Windows.Forms.ErrorProvider epNumPeaks;
        private System.Windows.Forms.TextBox tbNumCurves;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbUseSlope;
    }
}
