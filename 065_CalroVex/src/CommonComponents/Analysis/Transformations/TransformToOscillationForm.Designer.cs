namespace CalroVex.CommonComponents.Analysis.Transformations
{
    partial class TransformToOscillationForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformToOscillationForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.modeComboBox = new System.Windows.Forms.ComboBox();
            this.startValueLabel = new System.Windows.Forms.Label();
            this.startValueTextBox = new System.Windows.Forms.TextBox();
            this.startValueUnitsLabel = new System.Windows.Forms.Label();
            this.endValueLabel = new System.Windows.Forms.Label();
            this.endValueTextBox = new System.Windows.Forms.TextBox();
            this.modeLabel = new System.Windows.Forms.Label();
            this.endValueUnitsLabel = new System.Windows.Forms.Label();
            this.numberOPointsLabel = new System.Windows.Forms.Label();
            this.numberOfPointsTextBox = new System.Windows.Forms.TextBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // modeComboBox
            // 
            this.modeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.modeComboBox.FormattingEnabled = true;
            this.modeComboBox.Items.AddRange(new object[] {
            resources.GetString("modeComboBox.Items"),
            resources.GetString("modeComboBox.Items1")});
            resources.ApplyResources(this.modeComboBox, "modeComboBox");
            this.modeComboBox.Name = "modeComboBox";
            // 
            // startValueLabel
            // 
            resources.ApplyResources(this.startValueLabel, "startValueLabel");
            this.startValueLabel.Name = "startValueLabel";
            // 
            // startValueTextBox
            // 
            resources.ApplyResources(this.startValueTextBox, "startValueTextBox");
            this.startValueTextBox.Name = "startValueTextBox";
            this.startValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.startValueTextBox_Validating);
            // 
            // startValueUnitsLabel
            // 
            resources.ApplyResources(this.startValueUnitsLabel, "startValueUnitsLabel");
            this.startValueUnitsLabel.Name = "startValueUnitsLabel";
            // 
            // endValueLabel
            // 
            resources.ApplyResources(this.endValueLabel, "endValueLabel");
            this.endValueLabel.Name = "endValueLabel";
            // 
            // endValueTextBox
            // 
            resources.ApplyResources(this.endValueTextBox, "endValueTextBox");
            this.endValueTextBox.Name = "endValueTextBox";
            this.endValueTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.endValueTextBox_Validating);
            // 
            // modeLabel
            // 
            resources.ApplyResources(this.modeLabel, "modeLabel");
            this.modeLabel.Name = "modeLabel";
            // 
            // endValueUnitsLabel
            // 
            resources.ApplyResources(this.endValueUnitsLabel, "endValueUnitsLabel");
            this.endValueUnitsLabel.Name = "endValueUnitsLabel";
            // 
            // numberOPointsLabel
            // 
            resources.ApplyResources(this.numberOPointsLabel, "numberOPointsLabel");
            this.numberOPointsLabel.Name = "numberOPointsLabel";
            // 
            // numberOfPointsTextBox
            // 
            resources.ApplyResources(this.numberOfPointsTextBox, "numberOfPointsTextBox");
            this.numberOfPointsTextBox.Name = "numberOfPointsTextBox";
            this.numberOfPointsTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.numberOfPointsTextBox_Validating);
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.endValueUnitsLabel, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.startValueUnitsLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.modeComboBox, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.startValueLabel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.startValueTextBox, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.endValueTextBox, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOfPointsTextBox, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.endValueLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.numberOPointsLabel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.modeLabel, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // TransformToOscillationForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformToOscillationForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label startValueLabel;
        private System.Windows.Forms.TextBox startValueTextBox;
        private System.Windows.Forms.Label startValueUnitsLabel;
        private System.Windows.Forms.Label endValueLabel;
        private System.Windows.Forms.TextBox endValueTextBox;
        private System.Windows.Forms.Label modeLabel;
        private System.Windows.Forms.Label endValueUnitsLabel;
        private System.Windows.Forms.Label numberOPointsLabel;
        private System.Windows.Forms.TextBox numberOfPointsTextBox;
        private System.Windows.Forms.ComboBox modeComboBox;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    }
}
