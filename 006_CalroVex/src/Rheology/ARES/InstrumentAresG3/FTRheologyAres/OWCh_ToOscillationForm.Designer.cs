using System.Windows.Forms;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    public partial class OWCh_ToOscillationForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.stepsGroup = new System.Windows.Forms.GroupBox();
            this.stepListBox = new System.Windows.Forms.ListBox();
            this.frequencyGroup = new System.Windows.Forms.GroupBox();
            this.combineFftHighFreqBinsCheckBox = new System.Windows.Forms.CheckBox();
            this.frequencyValueRowPanel = new System.Windows.Forms.Panel();
            this.incrementBox = new System.Windows.Forms.TextBox();
            this.incrementLbl = new System.Windows.Forms.Label();
            this.pointBox = new System.Windows.Forms.TextBox();
            this.ppdBox = new System.Windows.Forms.TextBox();
            this.pointLbl = new System.Windows.Forms.Label();
            this.ppdLbl = new System.Windows.Forms.Label();
            this.linearSpacingPanel = new System.Windows.Forms.Panel();
            this.linearByIncrementRadio = new System.Windows.Forms.RadioButton();
            this.linearByPointsRadio = new System.Windows.Forms.RadioButton();
            this.applyBtn = new System.Windows.Forms.Button();
            this.linearBtn = new System.Windows.Forms.RadioButton();
            this.logBtn = new System.Windows.Forms.RadioButton();
            this.fftBtn = new System.Windows.Forms.RadioButton();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel1.SuspendLayout();
            this.headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.stepsGroup.SuspendLayout();
            this.frequencyGroup.SuspendLayout();
            this.frequencyValueRowPanel.SuspendLayout();
            this.linearSpacingPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel1.Controls.Add(this.headerPanel);
            this.flowLayoutPanel1.Controls.Add(this.stepsGroup);
            this.flowLayoutPanel1.Controls.Add(this.frequencyGroup);
            this.flowLayoutPanel1.Controls.Add(this.buttonPanel);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(5, 5);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(3);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(392, 392);
            this.flowLayoutPanel1.TabIndex = 0;
            //
            // headerPanel
            //
            this.headerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.headerPanel.AutoSize = true;
            this.headerPanel.BackColor = System.Drawing.SystemColors.Window;
            this.headerPanel.Controls.Add(this.pictureBox1);
            this.headerPanel.Controls.Add(this.labelUserVariablesHeader);
            this.headerPanel.Location = new System.Drawing.Point(6, 6);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new System.Drawing.Size(378, 51);
            this.headerPanel.TabIndex = 1;
            //
            // pictureBox1
            //
            this.pictureBox1.Image = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.Transform48;
            this.pictureBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(9, 7);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(45, 42);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            //
            // labelUserVariablesHeader
            //
            this.labelUserVariablesHeader.AutoSize = true;
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelUserVariablesHeader.Location = new System.Drawing.Point(61, 14);
            this.labelUserVariablesHeader.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            this.labelUserVariablesHeader.Size = new System.Drawing.Size(263, 25);
            this.labelUserVariablesHeader.TabIndex = 4;
            this.labelUserVariablesHeader.Text = "OWCh Oscillation Transform";
            //
            // stepsGroup
            //
            this.stepsGroup.Controls.Add(this.stepListBox);
            this.stepsGroup.Location = new System.Drawing.Point(6, 63);
            this.stepsGroup.Name = "stepsGroup";
            this.stepsGroup.Size = new System.Drawing.Size(378, 100);
            this.stepsGroup.TabIndex = 2;
            this.stepsGroup.TabStop = false;
            this.stepsGroup.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_Steps;
            //
            // stepListBox
            //
            this.stepListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stepListBox.FormattingEnabled = true;
            this.stepListBox.ItemHeight = 16;
            this.stepListBox.Location = new System.Drawing.Point(3, 18);
            this.stepListBox.Name = "stepListBox";
            this.stepListBox.Size = new System.Drawing.Size(372, 79);
            this.stepListBox.TabIndex = 0;
            this.stepListBox.SelectedIndexChanged += new System.EventHandler(this.StepListBox_SelectedIndexChanged);
            //
            // frequencyGroup
            //
            this.frequencyGroup.Controls.Add(this.linearBtn);
            this.frequencyGroup.Controls.Add(this.logBtn);
            this.frequencyGroup.Controls.Add(this.fftBtn);
            this.frequencyGroup.Controls.Add(this.applyBtn);
            this.frequencyGroup.Controls.Add(this.combineFftHighFreqBinsCheckBox);
            this.frequencyGroup.Controls.Add(this.linearSpacingPanel);
            this.frequencyGroup.Controls.Add(this.frequencyValueRowPanel);
            this.frequencyGroup.Location = new System.Drawing.Point(6, 169);
            this.frequencyGroup.Name = "frequencyGroup";
            this.frequencyGroup.Size = new System.Drawing.Size(378, 152);
            this.frequencyGroup.TabIndex = 3;
            this.frequencyGroup.TabStop = false;
            this.frequencyGroup.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_FrequencyGeneration;
            //
            // frequencyValueRowPanel
            //
            this.frequencyValueRowPanel.Controls.Add(this.incrementBox);
            this.frequencyValueRowPanel.Controls.Add(this.incrementLbl);
            this.frequencyValueRowPanel.Controls.Add(this.pointBox);
            this.frequencyValueRowPanel.Controls.Add(this.pointLbl);
            this.frequencyValueRowPanel.Controls.Add(this.ppdBox);
            this.frequencyValueRowPanel.Controls.Add(this.ppdLbl);
            this.frequencyValueRowPanel.Location = new System.Drawing.Point(3, 78);
            this.frequencyValueRowPanel.Name = "frequencyValueRowPanel";
            this.frequencyValueRowPanel.Size = new System.Drawing.Size(372, 30);
            this.frequencyValueRowPanel.TabIndex = 6;
            //
            // incrementBox
            //
            this.incrementBox.Location = new System.Drawing.Point(200, 4);
            this.incrementBox.Name = "incrementBox";
            this.incrementBox.Size = new System.Drawing.Size(60, 22);
            this.incrementBox.TabIndex = 5;
            this.incrementBox.Visible = false;
            this.incrementBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIncrementDecimalKeyPress);
            this.incrementBox.Validated += new System.EventHandler(this.OnIncrementValidated);
            //
            // incrementLbl
            //
            this.incrementLbl.AutoSize = true;
            this.incrementLbl.Location = new System.Drawing.Point(6, 7);
            this.incrementLbl.Name = "incrementLbl";
            this.incrementLbl.Size = new System.Drawing.Size(120, 16);
            this.incrementLbl.TabIndex = 4;
            this.incrementLbl.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_IncrementRadPerSec;
            this.incrementLbl.Visible = false;
            //
            // pointBox
            //
            this.pointBox.Location = new System.Drawing.Point(200, 4);
            this.pointBox.Name = "pointBox";
            this.pointBox.Size = new System.Drawing.Size(60, 22);
            this.pointBox.TabIndex = 3;
            this.pointBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIntegerNumericKeyPress);
            this.pointBox.Validated += new System.EventHandler(this.OnPointsValidated);
            //
            // ppdBox
            //
            this.ppdBox.Location = new System.Drawing.Point(200, 4);
            this.ppdBox.Name = "ppdBox";
            this.ppdBox.Size = new System.Drawing.Size(60, 22);
            this.ppdBox.TabIndex = 1;
            this.ppdBox.Visible = false;
            this.ppdBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnIntegerNumericKeyPress);
            this.ppdBox.Validated += new System.EventHandler(this.OnPpdValidated);
            //
            // pointLbl
            //
            this.pointLbl.AutoSize = true;
            this.pointLbl.Location = new System.Drawing.Point(6, 7);
            this.pointLbl.Name = "pointLbl";
            this.pointLbl.Size = new System.Drawing.Size(109, 16);
            this.pointLbl.TabIndex = 2;
            this.pointLbl.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_NumberOfPoints;
            //
            // ppdLbl
            //
            this.ppdLbl.AutoSize = true;
            this.ppdLbl.Location = new System.Drawing.Point(6, 7);
            this.ppdLbl.Name = "ppdLbl";
            this.ppdLbl.Size = new System.Drawing.Size(119, 16);
            this.ppdLbl.TabIndex = 0;
            this.ppdLbl.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_PointsPerDecade;
            this.ppdLbl.Visible = false;
            //
            // linearSpacingPanel
            //
            this.linearSpacingPanel.Controls.Add(this.linearByIncrementRadio);
            this.linearSpacingPanel.Controls.Add(this.linearByPointsRadio);
            this.linearSpacingPanel.Location = new System.Drawing.Point(3, 45);
            this.linearSpacingPanel.Name = "linearSpacingPanel";
            this.linearSpacingPanel.Size = new System.Drawing.Size(372, 28);
            this.linearSpacingPanel.TabIndex = 5;
            //
            // linearByIncrementRadio
            //
            this.linearByIncrementRadio.AutoSize = true;
            this.linearByIncrementRadio.Location = new System.Drawing.Point(200, 4);
            this.linearByIncrementRadio.Name = "linearByIncrementRadio";
            this.linearByIncrementRadio.Size = new System.Drawing.Size(79, 20);
            this.linearByIncrementRadio.TabIndex = 1;
            this.linearByIncrementRadio.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_LinearByIncrement;
            this.linearByIncrementRadio.UseVisualStyleBackColor = true;
            this.linearByIncrementRadio.CheckedChanged += new System.EventHandler(this.LinearSpacingSubMode_CheckedChanged);
            //
            // linearByPointsRadio
            //
            this.linearByPointsRadio.AutoSize = true;
            this.linearByPointsRadio.Checked = true;
            this.linearByPointsRadio.Location = new System.Drawing.Point(6, 4);
            this.linearByPointsRadio.Name = "linearByPointsRadio";
            this.linearByPointsRadio.Size = new System.Drawing.Size(114, 20);
            this.linearByPointsRadio.TabIndex = 0;
            this.linearByPointsRadio.TabStop = true;
            this.linearByPointsRadio.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_LinearByNumberOfPoints;
            this.linearByPointsRadio.UseVisualStyleBackColor = true;
            this.linearByPointsRadio.CheckedChanged += new System.EventHandler(this.LinearSpacingSubMode_CheckedChanged);
            //
            // applyBtn
            //
            this.applyBtn.Location = new System.Drawing.Point(274, 18);
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Size = new System.Drawing.Size(100, 32);
            this.applyBtn.TabIndex = 2;
            this.applyBtn.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_ApplyToAll;
            this.applyBtn.UseVisualStyleBackColor = true;
            this.applyBtn.Click += new System.EventHandler(this.OnApplyAll);
            //
            // linearBtn
            //
            this.linearBtn.AutoSize = true;
            this.linearBtn.Location = new System.Drawing.Point(6, 21);
            this.linearBtn.Name = "linearBtn";
            this.linearBtn.Size = new System.Drawing.Size(65, 20);
            this.linearBtn.TabIndex = 0;
            this.linearBtn.TabStop = true;
            this.linearBtn.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_Linear;
            this.linearBtn.UseVisualStyleBackColor = true;
            this.linearBtn.CheckedChanged += new System.EventHandler(this.LinearBtn_CheckedChanged);
            //
            // logBtn
            //
            this.logBtn.AutoSize = true;
            this.logBtn.Location = new System.Drawing.Point(82, 21);
            this.logBtn.Name = "logBtn";
            this.logBtn.Size = new System.Drawing.Size(100, 20);
            this.logBtn.TabIndex = 1;
            this.logBtn.TabStop = true;
            this.logBtn.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_Logarithmic;
            this.logBtn.UseVisualStyleBackColor = true;
            this.logBtn.CheckedChanged += new System.EventHandler(this.LogBtn_CheckedChanged);
            //
            // fftBtn
            //
            this.fftBtn.AutoSize = false;
            this.fftBtn.Location = new System.Drawing.Point(192, 19);
            this.fftBtn.Name = "fftBtn";
            this.fftBtn.Size = new System.Drawing.Size(72, 24);
            this.fftBtn.TabIndex = 7;
            this.fftBtn.TabStop = true;
            this.fftBtn.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_FFT;
            this.fftBtn.UseVisualStyleBackColor = true;
            this.fftBtn.CheckedChanged += new System.EventHandler(this.FftBtn_CheckedChanged);
            //
            // combineFftHighFreqBinsCheckBox
            //
            this.combineFftHighFreqBinsCheckBox.AutoSize = true;
            this.combineFftHighFreqBinsCheckBox.Location = new System.Drawing.Point(6, 78);
            this.combineFftHighFreqBinsCheckBox.Name = "combineFftHighFreqBinsCheckBox";
            this.combineFftHighFreqBinsCheckBox.Size = new System.Drawing.Size(350, 20);
            this.combineFftHighFreqBinsCheckBox.TabIndex = 8;
            this.combineFftHighFreqBinsCheckBox.Text = global::CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.OWChTransform_CombineFftBinsHighFreq;
            this.combineFftHighFreqBinsCheckBox.UseVisualStyleBackColor = true;
            this.combineFftHighFreqBinsCheckBox.Visible = false;
            this.combineFftHighFreqBinsCheckBox.CheckedChanged += new System.EventHandler(this.CombineFftHighFreqBinsCheckBox_CheckedChanged);
            //
            // buttonPanel
            //
            this.buttonPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Location = new System.Drawing.Point(6, 327);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(378, 44);
            this.buttonPanel.TabIndex = 4;
            //
            // okButton
            //
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(166, 4);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(100, 32);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            //
            // cancelButton
            //
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.AutoSize = true;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(274, 4);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 32);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // OWCh_ToOscillationForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(409, 365);
            this.Controls.Add(this.flowLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OWCh_ToOscillationForm";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Sample Labs TRIOS";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClose);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.headerPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.stepsGroup.ResumeLayout(false);
            this.frequencyGroup.ResumeLayout(false);
            this.frequencyGroup.PerformLayout();
            this.frequencyValueRowPanel.ResumeLayout(false);
            this.frequencyValueRowPanel.PerformLayout();
            this.linearSpacingPanel.ResumeLayout(false);
            this.linearSpacingPanel.PerformLayout();
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Panel headerPanel;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ListBox stepListBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox frequencyGroup;
        private Panel frequencyValueRowPanel;
        private System.Windows.Forms.RadioButton linearBtn;
        private System.Windows.Forms.RadioButton logBtn;
        private System.Windows.Forms.RadioButton fftBtn;
        private System.Windows.Forms.CheckBox combineFftHighFreqBinsCheckBox;
        private System.Windows.Forms.Label pointLbl;
        private System.Windows.Forms.Label ppdLbl;
        private System.Windows.Forms.TextBox ppdBox;
        private System.Windows.Forms.TextBox pointBox;
        private System.Windows.Forms.GroupBox stepsGroup;
        private System.Windows.Forms.Button applyBtn;
        private System.Windows.Forms.Panel linearSpacingPanel;
        private System.Windows.Forms.RadioButton linearByPointsRadio;
        private System.Windows.Forms.RadioButton linearByIncrementRadio;
        private System.Windows.Forms.Label incrementLbl;
        private System.Windows.Forms.TextBox incrementBox;
        private int _lastStepIndex = -1;
    }
}
