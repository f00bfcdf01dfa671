namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    partial class OxidationTimeInputParametersForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OxidationTimeInputParametersForm));
            this.transitionTangentComboBox = new System.Windows.Forms.ComboBox();
            this.transitionTangentLabel = new System.Windows.Forms.Label();
            this.onsetTangentComboBox = new System.Windows.Forms.ComboBox();
            this.onsetTangentLabel = new System.Windows.Forms.Label();
            this.signalThresholdTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.gasStartTimeTextBox = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelThresholdUnits = new System.Windows.Forms.Label();
            this.labelGasStartTimeUnits = new System.Windows.Forms.Label();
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
            // signalThresholdTextBox
            // 
            resources.ApplyResources(this.signalThresholdTextBox, "signalThresholdTextBox");
            this.signalThresholdTextBox.Name = "signalThresholdTextBox";
            this.signalThresholdTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.signalThresholdTextBox_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // gasStartTimeTextBox
            // 
            resources.ApplyResources(this.gasStartTimeTextBox, "gasStartTimeTextBox");
            this.gasStartTimeTextBox.Name = "gasStartTimeTextBox";
            this.gasStartTimeTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.gasStartTimeTextBox_Validating);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gasStartTimeTextBox, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.signalThresholdTextBox, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.onsetTangentComboBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.transitionTangentComboBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelThresholdUnits, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelGasStartTimeUnits, 4, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelThresholdUnits
            // 
            resources.ApplyResources(this.labelThresholdUnits, "labelThresholdUnits");
            this.labelThresholdUnits.Name = "labelThresholdUnits";
            // 
            // labelGasStartTimeUnits
            // 
            resources.ApplyResources(this.labelGasStartTimeUnits, "labelGasStartTimeUnits");
            this.labelGasStartTimeUnits.Name = "labelGasStartTimeUnits";
            // 
            // OxidationTimeInputParametersForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "OxidationTimeInputParametersForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.Windows.Forms.ComboBox transitionTangentComboBox;
        private System.Windows.Forms.Label transitionTangentLabel;
        private System.Windows.Forms.ComboBox onsetTangentComboBox;
        private System.Windows.Forms.Label onsetTangentLabel;
        private System.Windows.Forms.TextBox signalThresholdTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox gasStartTimeTextBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelThresholdUnits;
        private System.Windows.Forms.Label labelGasStartTimeUnits;
        #endregion
    }
}
