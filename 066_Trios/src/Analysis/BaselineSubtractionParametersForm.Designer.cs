namespace Trios.Analysis
{
    partial class BaselineSubtractionParametersForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaselineSubtractionParametersForm));
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxLimitToRange = new System.Windows.Forms.CheckBox();
            this.groupBoxVariables = new System.Windows.Forms.GroupBox();
            this.variablesListView1 = new CalroVex.CommonComponents.Variables.VariablesListView();
            this.groupBoxFile = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxFile = new System.Windows.Forms.ComboBox();
            this.labelFile = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxBaseVariable = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonTime = new System.Windows.Forms.RadioButton();
            this.radioButtonTemperature = new System.Windows.Forms.RadioButton();
            this.groupBoxOperation = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonAdd = new System.Windows.Forms.RadioButton();
            this.radioButtonSubtract = new System.Windows.Forms.RadioButton();
            this.groupBoxMatch = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonNameAndUnits = new System.Windows.Forms.RadioButton();
            this.radioButtonUnits = new System.Windows.Forms.RadioButton();
            this.okButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.dialogHeaderPanel = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.panel2.SuspendLayout();
            this.groupBoxVariables.SuspendLayout();
            this.groupBoxFile.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBaseVariable.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.groupBoxOperation.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            this.groupBoxMatch.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.dialogHeaderPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.checkBoxLimitToRange);
            this.panel2.Controls.Add(this.groupBoxVariables);
            this.panel2.Controls.Add(this.groupBoxFile);
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Name = "panel2";
            // 
            // checkBoxLimitToRange
            // 
            resources.ApplyResources(this.checkBoxLimitToRange, "checkBoxLimitToRange");
            this.checkBoxLimitToRange.Name = "checkBoxLimitToRange";
            this.checkBoxLimitToRange.UseVisualStyleBackColor = true;
            this.checkBoxLimitToRange.CheckedChanged += new System.EventHandler(this.checkBoxLimitToRange_CheckedChanged);
            // 
            // groupBoxVariables
            // 
            resources.ApplyResources(this.groupBoxVariables, "groupBoxVariables");
            this.groupBoxVariables.Controls.Add(this.variablesListView1);
            this.groupBoxVariables.Name = "groupBoxVariables";
            this.groupBoxVariables.TabStop = false;
            // 
            // variablesListView1
            // 
            this.variablesListView1.CheckBoxes = true;
            this.variablesListView1.FullRowSelect = true;
            this.variablesListView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.variablesListView1.IncludeUnits = true;
            resources.ApplyResources(this.variablesListView1, "variablesListView1");
            this.variablesListView1.Name = "variablesListView1";
            this.variablesListView1.OwnerDraw = true;
            this.variablesListView1.SelectSingleVariable = false;
            this.variablesListView1.UseCompatibleStateImageBehavior = false;
            this.variablesListView1.View = System.Windows.Forms.View.Details;
            this.variablesListView1.SelectedIndexChanged += new System.EventHandler(this.variablesListView1_SelectedIndexChanged);
            // 
            // groupBoxFile
            // 
            resources.ApplyResources(this.groupBoxFile, "groupBoxFile");
            this.groupBoxFile.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxFile.Name = "groupBoxFile";
            this.groupBoxFile.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.comboBoxFile, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelFile, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // comboBoxFile
            // 
            this.comboBoxFile.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxFile, "comboBoxFile");
            this.comboBoxFile.Name = "comboBoxFile";
            this.comboBoxFile.SelectedIndexChanged += new System.EventHandler(this.comboBoxFile_SelectedIndexChanged);
            // 
            // labelFile
            // 
            resources.ApplyResources(this.labelFile, "labelFile");
            this.labelFile.Name = "labelFile";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxBaseVariable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxOperation, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxMatch, 2, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxBaseVariable
            // 
            resources.ApplyResources(this.groupBoxBaseVariable, "groupBoxBaseVariable");
            this.groupBoxBaseVariable.Controls.Add(this.flowLayoutPanel4);
            this.groupBoxBaseVariable.Name = "groupBoxBaseVariable";
            this.groupBoxBaseVariable.TabStop = false;
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Controls.Add(this.radioButtonTime);
            this.flowLayoutPanel4.Controls.Add(this.radioButtonTemperature);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // radioButtonTime
            // 
            resources.ApplyResources(this.radioButtonTime, "radioButtonTime");
            this.radioButtonTime.Name = "radioButtonTime";
            this.radioButtonTime.TabStop = true;
            this.radioButtonTime.UseVisualStyleBackColor = true;
            this.radioButtonTime.CheckedChanged += new System.EventHandler(this.radioButtonAffectsVariables_CheckedChanged);
            // 
            // radioButtonTemperature
            // 
            resources.ApplyResources(this.radioButtonTemperature, "radioButtonTemperature");
            this.radioButtonTemperature.Name = "radioButtonTemperature";
            this.radioButtonTemperature.TabStop = true;
            this.radioButtonTemperature.UseVisualStyleBackColor = true;
            this.radioButtonTemperature.CheckedChanged += new System.EventHandler(this.radioButtonAffectsVariables_CheckedChanged);
            // 
            // groupBoxOperation
            // 
            resources.ApplyResources(this.groupBoxOperation, "groupBoxOperation");
            this.groupBoxOperation.Controls.Add(this.flowLayoutPanel5);
            this.groupBoxOperation.Name = "groupBoxOperation";
            this.groupBoxOperation.TabStop = false;
            // 
            // flowLayoutPanel5
            // 
            resources.ApplyResources(this.flowLayoutPanel5, "flowLayoutPanel5");
            this.flowLayoutPanel5.Controls.Add(this.radioButtonAdd);
            this.flowLayoutPanel5.Controls.Add(this.radioButtonSubtract);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            // 
            // radioButtonAdd
            // 
            resources.ApplyResources(this.radioButtonAdd, "radioButtonAdd");
            this.radioButtonAdd.Name = "radioButtonAdd";
            this.radioButtonAdd.TabStop = true;
            this.radioButtonAdd.UseVisualStyleBackColor = true;
            this.radioButtonAdd.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonSubtract
            // 
            resources.ApplyResources(this.radioButtonSubtract, "radioButtonSubtract");
            this.radioButtonSubtract.Name = "radioButtonSubtract";
            this.radioButtonSubtract.TabStop = true;
            this.radioButtonSubtract.UseVisualStyleBackColor = true;
            this.radioButtonSubtract.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBoxMatch
            // 
            resources.ApplyResources(this.groupBoxMatch, "groupBoxMatch");
            this.groupBoxMatch.Controls.Add(this.flowLayoutPanel6);
            this.groupBoxMatch.Name = "groupBoxMatch";
            this.groupBoxMatch.TabStop = false;
            // 
            // flowLayoutPanel6
            // 
            resources.ApplyResources(this.flowLayoutPanel6, "flowLayoutPanel6");
            this.flowLayoutPanel6.Controls.Add(this.radioButtonNameAndUnits);
            this.flowLayoutPanel6.Controls.Add(this.radioButtonUnits);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            // 
            // radioButtonNameAndUnits
            // 
            resources.ApplyResources(this.radioButtonNameAndUnits, "radioButtonNameAndUnits");
            this.radioButtonNameAndUnits.Name = "radioButtonNameAndUnits";
            this.radioButtonNameAndUnits.TabStop = true;
            this.radioButtonNameAndUnits.UseVisualStyleBackColor = true;
            this.radioButtonNameAndUnits.CheckedChanged += new System.EventHandler(this.radioButtonAffectsVariables_CheckedChanged);
            // 
            // radioButtonUnits
            // 
            resources.ApplyResources(this.radioButtonUnits, "radioButtonUnits");
            this.radioButtonUnits.Name = "radioButtonUnits";
            this.radioButtonUnits.TabStop = true;
            this.radioButtonUnits.UseVisualStyleBackColor = true;
            this.radioButtonUnits.CheckedChanged += new System.EventHandler(this.radioButtonAffectsVariables_CheckedChanged);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // dialogHeaderPanel
            // 
            resources.ApplyResources(this.dialogHeaderPanel, "dialogHeaderPanel");
            this.dialogHeaderPanel.BackColor = System.Drawing.SystemColors.Window;
            this.dialogHeaderPanel.BackgroundImage = global::Trios.Properties.Resources.Header;
            this.dialogHeaderPanel.Controls.Add(this.pictureHeader);
            this.dialogHeaderPanel.Controls.Add(this.labelHeader);
            this.dialogHeaderPanel.Name = "dialogHeaderPanel";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::Trios.Properties.Resources.baselinesub;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // BaselineSubtractionParametersForm
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.dialogHeaderPanel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaselineSubtractionParametersForm";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBoxVariables.ResumeLayout(false);
            this.groupBoxFile.ResumeLayout(false);
            this.groupBoxFile.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBaseVariable.ResumeLayout(false);
            this.groupBoxBaseVariable.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.groupBoxOperation.ResumeLayout(false);
            this.groupBoxOperation.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            this.groupBoxMatch.ResumeLayout(false);
            this.groupBoxMatch.PerformLayout();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.dialogHeaderPanel.ResumeLayout(false);
            this.dialogHeaderPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox checkBoxLimitToRange;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxBaseVariable;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.RadioButton radioButtonTime;
        private System.Windows.Forms.RadioButton radioButtonTemperature;
        private System.Windows.Forms.GroupBox groupBoxOperation;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.RadioButton radioButtonAdd;
        private System.Windows.Forms.RadioButton radioButtonSubtract;
        private System.Windows.Forms.GroupBox groupBoxMatch;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel6;
        private System.Windows.Forms.RadioButton radioButtonNameAndUnits;
        private System.Windows.Forms.RadioButton radioButtonUnits;
        private System.Windows.Forms.GroupBox groupBoxVariables;
        private System.Windows.Forms.GroupBox groupBoxFile;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.ComboBox comboBoxFile;
        private CalroVex.CommonComponents.Variables.VariablesListView variablesListView1;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel dialogHeaderPanel;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
