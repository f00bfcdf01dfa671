namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    partial class OxidationTemperatureInputParametersForm
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OxidationTemperatureInputParametersForm));
            this.transitionTangentComboBox = new System.Windows.Forms.ComboBox();
            this.transitionTangentLabel = new System.Windows.Forms.Label();
            this.onsetTangentComboBox = new System.Windows.Forms.ComboBox();
            this.onsetTangentLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.signalThresholdTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // transitionTangentComboBox
            // 
            resources.ApplyResources(this.transitionTangentComboBox, "transitionTangentComboBox");
            this.transitionTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.transitionTangentComboBox.FormattingEnabled = true;
            this.transitionTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("transitionTangentComboBox.Items"),
            resources.GetString("transitionTangentComboBox.Items1"),
            resources.GetString("transitionTangentComboBox.Items2")});
            this.transitionTangentComboBox.Name = "transitionTangentComboBox";
            this.transitionTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.tansitionTangentComboBox_SelectedIndexChanged);
            // 
            // transitionTangentLabel
            // 
            resources.ApplyResources(this.transitionTangentLabel, "transitionTangentLabel");
            this.transitionTangentLabel.Name = "transitionTangentLabel";
            // 
            // onsetTangentComboBox
            // 
            resources.ApplyResources(this.onsetTangentComboBox, "onsetTangentComboBox");
            this.onsetTangentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.onsetTangentComboBox.FormattingEnabled = true;
            this.onsetTangentComboBox.Items.AddRange(new object[] {
            resources.GetString("onsetTangentComboBox.Items"),
            resources.GetString("onsetTangentComboBox.Items1")});
            this.onsetTangentComboBox.Name = "onsetTangentComboBox";
            this.onsetTangentComboBox.SelectedIndexChanged += new System.EventHandler(this.onsetTangentComboBox_SelectedIndexChanged);
            // 
            // onsetTangentLabel
            // 
            resources.ApplyResources(this.onsetTangentLabel, "onsetTangentLabel");
            this.onsetTangentLabel.Name = "onsetTangentLabel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // signalThresholdTextBox
            // 
            resources.ApplyResources(this.signalThresholdTextBox, "signalThresholdTextBox");
            this.signalThresholdTextBox.Name = "signalThresholdTextBox";
            this.signalThresholdTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.signalThresholdTextBox_Validating);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.signalThresholdTextBox, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentComboBox, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // OxidationTemperatureInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OxidationTemperatureInputParametersForm";
            this.Load += new System.EventHandler(this.OxidationTemperatureInputParametersForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox transitionTangentComboBox;
        private System.Windows.Forms.Label transitionTangentLabel;
        private System.Windows.Forms.ComboBox onsetTangentComboBox;
        private System.Windows.Forms.Label onsetTangentLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox signalThresholdTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
