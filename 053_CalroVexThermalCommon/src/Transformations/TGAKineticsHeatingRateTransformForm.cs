/*
 * Shows a modal dialog where the user picks up to five conversion levels inside a given range,
 * then collects the chosen levels into a list. QueryForm stores the range, registers the five text
 * boxes with the base form's formatter and shows the dialog. On OK, each box passes through
 * AddConversionLevel, which drops disabled or unreadable entries, clamps values into the range and
 * skips repeats. Each checkbox enables or disables its paired text box, and that enabled state
 * decides whether the box contributes. The list is exposed through ConversionLevels and refilled
 * on each QueryForm call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.ThermalResources.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;

namespace CalroVex.ThermalCommon.Transformations
{
    public class TGAKineticsHeatingRateTransformForm : KineticsFormBase
    {
        #region Vars

        /// <summary>
        /// The reference never changes, so callers holding the list see it cleared and refilled by
        /// later QueryForm calls.
        /// </summary>
        private readonly List<double> mConversionLevels;
        private System.ComponentModel.IContainer components;
        private Button cancelButton;
        private Button okButton;
        private Panel panel2;
        private Panel isoConvModePanel;
        private Label labelUserVariablesHeader;
        private PictureBox pictureBox1;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox CheckBoxConv2;
        private TextBox TextBoxConv5;
        private TextBox TextBoxConv4;
        private TextBox TextBoxConv3;
        private TextBox TextBoxConv2;
        private CheckBox CheckBoxConv4;
        private CheckBox CheckBoxConv1;
        private CheckBox CheckBoxConv3;
        private CheckBox CheckBoxConv5;
        private TextBox TextBoxConv1;
        private Label ConvRangeLabel;

        #endregion

        #region Properties

        public List<double> ConversionLevels
        {
            get { return mConversionLevels; }
        }

        #endregion Properties

        #region Constructors

        public TGAKineticsHeatingRateTransformForm()
        {
            this.InitializeComponent();
            mConversionLevels = new List<double>();
        }

        /// <summary>
        /// Passes the transformation to the base form and otherwise matches the parameterless
        /// constructor.
        /// </summary>
        public TGAKineticsHeatingRateTransformForm(TGAKineticsHeatingRateTransformation transform)
            : base(transform)
        {
            this.InitializeComponent();
            mConversionLevels = new List<double>();
        }

        #endregion Constructors

        #region Public Methods

        public bool QueryForm(double minConversion, double maxConversion)
        {
            // Clearing first means a cancelled dialog leaves the list empty rather than holding
            // the previous run's levels.
            mConversionLevels.Clear();
            this.conversionMinValue = minConversion;
            this.conversionMaxValue = maxConversion;
            // Each box is registered under the reaction-conversion variable with its own value,
            // rising from 0.005 for the first box to 0.10 for the fifth.
            this.analysisFormatter.Add(this.TextBoxConv1, AnalysisThermalVariableConstants.ReactionConversion, 0.005);
            this.analysisFormatter.Add(this.TextBoxConv2, AnalysisThermalVariableConstants.ReactionConversion, 0.01);
            this.analysisFormatter.Add(this.TextBoxConv3, AnalysisThermalVariableConstants.ReactionConversion, 0.025);
            this.analysisFormatter.Add(this.TextBoxConv4, AnalysisThermalVariableConstants.ReactionConversion, 0.05);
            this.analysisFormatter.Add(this.TextBoxConv5, AnalysisThermalVariableConstants.ReactionConversion, 0.10);
            // Shows the caller's min and max so the user knows the bounds that entries will be
            // clamped to.
            this.ConvRangeLabel.Text = string.Format(Resources.TGAConversionRangeTemplate, this.conversionMinValue, this.conversionMaxValue);
            // Blocks until the dialog closes; the OK and Cancel buttons carry DialogResult values,
            // so either one ends it.
            DialogResult result = this.ShowDialog();
            if (result == DialogResult.OK)
            {
                this.AddConversionLevel(this.TextBoxConv1);
                this.AddConversionLevel(this.TextBoxConv2);
                this.AddConversionLevel(this.TextBoxConv3);
                this.AddConversionLevel(this.TextBoxConv4);
                this.AddConversionLevel(this.TextBoxConv5);
                return true;
            }
            // Any result other than OK, including closing the window, returns false with the list
            // empty.
            return false;
        }
        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Adds one box's value to the list, or nothing if the box is disabled or its value reads
        /// as NaN.
        /// </summary>
        private void AddConversionLevel(TextBox tb)
        {
            double convLevel = this.analysisFormatter.GetValue(tb);
            if (!double.IsNaN(convLevel) && tb.Enabled)
            {
                // Clamps into the range. For example, with min 0.02 and max 0.9, a value of 0.005
                // becomes 0.02.
                convLevel = Math.Max(convLevel, this.conversionMinValue);
                convLevel = Math.Min(convLevel, this.conversionMaxValue);
                // Uses exact double equality, so clamped values can merge. Continuing the example,
                // a second box holding 0.01 also clamps to 0.02 and is skipped.
                if (!this.mConversionLevels.Contains(convLevel))
                {
                    this.mConversionLevels.Add(convLevel);
                }
            }
        }
        #endregion Private Methods

        /// <summary>
        /// All five text boxes route their Validated and Validating events here, which pass them to
        /// the base form's handlers.
        /// </summary>
        private void onValidatedConversion(object sender, EventArgs e)
        {
            base.OnConvValidated(sender, e);
        }

        private void onValidatingConversion(object sender, CancelEventArgs e)
        {
            base.OnConvValidating(sender, e);
        }

        private void CheckBoxConv1_CheckedChanged(object sender, EventArgs e)
        {
            // Every checkbox starts checked, so all five boxes start enabled. Unchecking one
            // disables its box, and AddConversionLevel then ignores it.
            this.TextBoxConv1.Enabled = this.CheckBoxConv1.Checked;
        }

        private void CheckBoxConv2_CheckedChanged(object sender, EventArgs e)
        {
            this.TextBoxConv2.Enabled = this.CheckBoxConv2.Checked;
        }

        private void CheckBoxConv3_CheckedChanged(object sender, EventArgs e)
        {
            this.TextBoxConv3.Enabled = this.CheckBoxConv3.Checked;
        }

        private void CheckBoxConv4_CheckedChanged(object sender, EventArgs e)
        {
            this.TextBoxConv4.Enabled = this.CheckBoxConv4.Checked;
        }

        private void CheckBoxConv5_CheckedChanged(object sender, EventArgs e)
        {
            this.TextBoxConv5.Enabled = this.CheckBoxConv5.Checked;
        }

        #region Form Generated Methods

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
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.panel2 = new Panel();
            this.isoConvModePanel = new Panel();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.TextBoxConv5 = new TextBox();
            this.TextBoxConv4 = new TextBox();
            this.TextBoxConv3 = new TextBox();
            this.TextBoxConv2 = new TextBox();
            this.CheckBoxConv4 = new CheckBox();
            this.CheckBoxConv1 = new CheckBox();
            this.CheckBoxConv2 = new CheckBox();
            this.CheckBoxConv3 = new CheckBox();
            this.CheckBoxConv5 = new CheckBox();
            this.TextBoxConv1 = new TextBox();
            this.ConvRangeLabel = new Label();
            this.labelUserVariablesHeader = new Label();
            this.pictureBox1 = new PictureBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.panel2.SuspendLayout();
            this.isoConvModePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // cancelButton
            //
            this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.cancelButton.AutoSize = true;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.ImeMode = ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(84, 3);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 21;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            //
            // okButton
            //
            this.okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.okButton.AutoSize = true;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.ImeMode = ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(3, 3);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 20;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            //
            // panel2
            //
            this.panel2.AutoSize = true;
            this.panel2.BackColor = SystemColors.Window;
            this.panel2.BackgroundImage = global::CalroVex.ThermalCommon.Properties.Resources.AnalysisModelsHeader;
            this.panel2.BackgroundImageLayout = ImageLayout.None;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.isoConvModePanel);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Location = new System.Drawing.Point(8, 8);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(277, 249);
            this.panel2.TabIndex = 19;
            //
            // isoConvModePanel
            //
            this.isoConvModePanel.AutoSize = true;
            this.isoConvModePanel.Controls.Add(this.tableLayoutPanel1);
            this.isoConvModePanel.Controls.Add(this.ConvRangeLabel);
            this.isoConvModePanel.Location = new System.Drawing.Point(4, 78);
            this.isoConvModePanel.Name = "isoConvModePanel";
            this.isoConvModePanel.Size = new System.Drawing.Size(265, 166);
            this.isoConvModePanel.TabIndex = 19;
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.TextBoxConv5, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.TextBoxConv4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.TextBoxConv3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.TextBoxConv2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.CheckBoxConv4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.CheckBoxConv1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.CheckBoxConv2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.CheckBoxConv3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.CheckBoxConv5, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.TextBoxConv1, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(8, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(251, 131);
            this.tableLayoutPanel1.TabIndex = 23;
            //
            // TextBoxConv5
            //
            this.TextBoxConv5.Location = new System.Drawing.Point(122, 107);
            this.TextBoxConv5.Name = "TextBoxConv5";
            this.TextBoxConv5.Size = new System.Drawing.Size(100, 20);
            this.TextBoxConv5.TabIndex = 9;
            this.TextBoxConv5.Validating += new CancelEventHandler(this.onValidatingConversion);
            this.TextBoxConv5.Validated += new EventHandler(this.onValidatedConversion);
            //
            // TextBoxConv4
            //
            this.TextBoxConv4.Location = new System.Drawing.Point(122, 81);
            this.TextBoxConv4.Name = "TextBoxConv4";
            this.TextBoxConv4.Size = new System.Drawing.Size(100, 20);
            this.TextBoxConv4.TabIndex = 7;
            this.TextBoxConv4.Validating += new CancelEventHandler(this.onValidatingConversion);
            this.TextBoxConv4.Validated += new EventHandler(this.onValidatedConversion);
            //
            // TextBoxConv3
            //
            this.TextBoxConv3.Location = new System.Drawing.Point(122, 55);
            this.TextBoxConv3.Name = "TextBoxConv3";
            this.TextBoxConv3.Size = new System.Drawing.Size(100, 20);
            this.TextBoxConv3.TabIndex = 5;
            this.TextBoxConv3.Validating += new CancelEventHandler(this.onValidatingConversion);
            this.TextBoxConv3.Validated += new EventHandler(this.onValidatedConversion);
            //
            // TextBoxConv2
            //
            this.TextBoxConv2.Location = new System.Drawing.Point(122, 29);
            this.TextBoxConv2.Name = "TextBoxConv2";
            this.TextBoxConv2.Size = new System.Drawing.Size(100, 20);
            this.TextBoxConv2.TabIndex = 3;
            this.TextBoxConv2.Validating += new CancelEventHandler(this.onValidatingConversion);
            this.TextBoxConv2.Validated += new EventHandler(this.onValidatedConversion);
            //
            // CheckBoxConv4
            //
            this.CheckBoxConv4.AutoSize = true;
            this.CheckBoxConv4.Checked = true;
            this.CheckBoxConv4.CheckState = CheckState.Checked;
            this.CheckBoxConv4.Location = new System.Drawing.Point(3, 81);
            this.CheckBoxConv4.Name = "CheckBoxConv4";
            this.CheckBoxConv4.Size = new System.Drawing.Size(113, 17);
            this.CheckBoxConv4.TabIndex = 6;
            this.CheckBoxConv4.Text = "Conversion level 4";
            this.CheckBoxConv4.UseVisualStyleBackColor = true;
            this.CheckBoxConv4.CheckedChanged += new EventHandler(this.CheckBoxConv4_CheckedChanged);
            //
            // CheckBoxConv1
            //
            this.CheckBoxConv1.AutoSize = true;
            this.CheckBoxConv1.Checked = true;
            this.CheckBoxConv1.CheckState = CheckState.Checked;
            this.CheckBoxConv1.Location = new System.Drawing.Point(3, 3);
            this.CheckBoxConv1.Name = "CheckBoxConv1";
            this.CheckBoxConv1.Size = new System.Drawing.Size(113, 17);
            this.CheckBoxConv1.TabIndex = 0;
            this.CheckBoxConv1.Text = "Conversion level 1";
            this.CheckBoxConv1.UseVisualStyleBackColor = true;
            this.CheckBoxConv1.CheckedChanged += new EventHandler(this.CheckBoxConv1_CheckedChanged);
            //
            // CheckBoxConv2
            //
            this.CheckBoxConv2.AutoSize = true;
            this.CheckBoxConv2.Checked = true;
            this.CheckBoxConv2.CheckState = CheckState.Checked;
            this.CheckBoxConv2.Location = new System.Drawing.Point(3, 29);
            this.CheckBoxConv2.Name = "CheckBoxConv2";
            this.CheckBoxConv2.Size = new System.Drawing.Size(113, 17);
            this.CheckBoxConv2.TabIndex = 2;
            this.CheckBoxConv2.Text = "Conversion level 2";
            this.CheckBoxConv2.UseVisualStyleBackColor = true;
            this.CheckBoxConv2.CheckedChanged += new EventHandler(this.CheckBoxConv2_CheckedChanged);
            //
            // CheckBoxConv3
            //
            this.CheckBoxConv3.AutoSize = true;
            this.CheckBoxConv3.Checked = true;
            this.CheckBoxConv3.CheckState = CheckState.Checked;
            this.CheckBoxConv3.Location = new System.Drawing.Point(3, 55);
            this.CheckBoxConv3.Name = "CheckBoxConv3";
            this.CheckBoxConv3.Size = new System.Drawing.Size(113, 17);
            this.CheckBoxConv3.TabIndex = 4;
            this.CheckBoxConv3.Text = "Conversion level 3";
            this.CheckBoxConv3.UseVisualStyleBackColor = true;
            this.CheckBoxConv3.CheckedChanged += new EventHandler(this.CheckBoxConv3_CheckedChanged);
            //
            // CheckBoxConv5
            //
            this.CheckBoxConv5.AutoSize = true;
            this.CheckBoxConv5.Checked = true;
            this.CheckBoxConv5.CheckState = CheckState.Checked;
            this.CheckBoxConv5.Location = new System.Drawing.Point(3, 107);
            this.CheckBoxConv5.Name = "CheckBoxConv5";
            this.CheckBoxConv5.Size = new System.Drawing.Size(113, 17);
            this.CheckBoxConv5.TabIndex = 8;
            this.CheckBoxConv5.Text = "Conversion level 5";
            this.CheckBoxConv5.UseVisualStyleBackColor = true;
            this.CheckBoxConv5.CheckedChanged += new EventHandler(this.CheckBoxConv5_CheckedChanged);
            //
            // TextBoxConv1
            //
            this.TextBoxConv1.Location = new System.Drawing.Point(122, 3);
            this.TextBoxConv1.Name = "TextBoxConv1";
            this.TextBoxConv1.Size = new System.Drawing.Size(100, 20);
            this.TextBoxConv1.TabIndex = 1;
            this.TextBoxConv1.Validating += new CancelEventHandler(this.onValidatingConversion);
            this.TextBoxConv1.Validated += new EventHandler(this.onValidatedConversion);
            //
            // ConvRangeLabel
            //
            this.ConvRangeLabel.AutoSize = true;
            this.ConvRangeLabel.Location = new System.Drawing.Point(8, 137);
            this.ConvRangeLabel.Name = "ConvRangeLabel";
            this.ConvRangeLabel.Size = new System.Drawing.Size(35, 13);
            this.ConvRangeLabel.TabIndex = 24;
            this.ConvRangeLabel.Text = "label1";
            //
            // labelUserVariablesHeader
            //
            this.labelUserVariablesHeader.AutoSize = true;
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            this.labelUserVariablesHeader.ForeColor = SystemColors.HotTrack;
            this.labelUserVariablesHeader.ImeMode = ImeMode.NoControl;
            this.labelUserVariablesHeader.Location = new System.Drawing.Point(50, 21);
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            this.labelUserVariablesHeader.Size = new System.Drawing.Size(213, 40);
            this.labelUserVariablesHeader.TabIndex = 3;
            this.labelUserVariablesHeader.Text = "Generate TGA Heating Rate\n Analysis Set";
            //
            // pictureBox1
            //
            this.pictureBox1.Image = global::CalroVex.ThermalCommon.Properties.Resources.AnalysisLimits;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(8, 11);
            this.pictureBox1.Margin = new Padding(2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(29, 31);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(123, 262);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(162, 29);
            this.flowLayoutPanel1.TabIndex = 22;
            //
            // TGAKineticsHeatingRateTransformForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(290, 299);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TGAKineticsHeatingRateTransformForm";
            this.ShowIcon = false;
            this.Text = "CalroVex TRIOS";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.isoConvModePanel.ResumeLayout(false);
            this.isoConvModePanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code

        #endregion Form Generated Methods
    }
}
