namespace CalroVex.CommonComponents.Analysis
{
    partial class AnalysisTrimForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnalysisTrimForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelUserVariablesHeader = new System.Windows.Forms.Label();
            this.labelXVariable = new System.Windows.Forms.Label();
            this.comboBoxXVariable = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.singleStepCheckBox = new System.Windows.Forms.CheckBox();
            this.labelTrimType = new System.Windows.Forms.Label();
            this.labelUpperLimitUnits = new System.Windows.Forms.Label();
            this.comboBoxTrimType = new System.Windows.Forms.ComboBox();
            this.labelLowerLimitUnits = new System.Windows.Forms.Label();
            this.checkBoxLowerLimit = new System.Windows.Forms.CheckBox();
            this.textBoxUpperLimit = new System.Windows.Forms.TextBox();
            this.checkBoxUpperLimit = new System.Windows.Forms.CheckBox();
            this.textBoxLowerLimit = new System.Windows.Forms.TextBox();
            this.listViewSteps = new System.Windows.Forms.ListView();
            this.columnStep = new System.Windows.Forms.ColumnHeader();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisLimits;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // labelUserVariablesHeader
            // 
            resources.ApplyResources(this.labelUserVariablesHeader, "labelUserVariablesHeader");
            this.labelUserVariablesHeader.BackColor = System.Drawing.Color.Transparent;
            this.labelUserVariablesHeader.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.labelUserVariablesHeader.Name = "labelUserVariablesHeader";
            // 
            // labelXVariable
            // 
            resources.ApplyResources(this.labelXVariable, "labelXVariable");
            this.labelXVariable.Name = "labelXVariable";
            // 
            // comboBoxXVariable
            // 
            resources.ApplyResources(this.comboBoxXVariable, "comboBoxXVariable");
            this.comboBoxXVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxXVariable.FormattingEnabled = true;
            this.comboBoxXVariable.Name = "comboBoxXVariable";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.BackgroundImage = global::CalroVex.CommonComponents.Analysis.Properties.Resources.AnalysisHeader;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.tableLayoutPanel1);
            this.panel2.Controls.Add(this.listViewSteps);
            this.panel2.Controls.Add(this.labelUserVariablesHeader);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.singleStepCheckBox, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelTrimType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelUpperLimitUnits, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxTrimType, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelLowerLimitUnits, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxLowerLimit, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxXVariable, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxUpperLimit, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxUpperLimit, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLowerLimit, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelXVariable, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // singleStepCheckBox
            // 
            resources.ApplyResources(this.singleStepCheckBox, "singleStepCheckBox");
            this.singleStepCheckBox.Name = "singleStepCheckBox";
            this.singleStepCheckBox.UseVisualStyleBackColor = true;
            this.singleStepCheckBox.CheckedChanged += new System.EventHandler(this.singleStepCheckBox_CheckedChanged);
            // 
            // labelTrimType
            // 
            resources.ApplyResources(this.labelTrimType, "labelTrimType");
            this.labelTrimType.Name = "labelTrimType";
            // 
            // labelUpperLimitUnits
            // 
            resources.ApplyResources(this.labelUpperLimitUnits, "labelUpperLimitUnits");
            this.labelUpperLimitUnits.Name = "labelUpperLimitUnits";
            // 
            // comboBoxTrimType
            // 
            resources.ApplyResources(this.comboBoxTrimType, "comboBoxTrimType");
            this.comboBoxTrimType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTrimType.FormattingEnabled = true;
            this.comboBoxTrimType.Items.AddRange(new object[] {
            resources.GetString("comboBoxTrimType.Items"),
            resources.GetString("comboBoxTrimType.Items1")});
            this.comboBoxTrimType.Name = "comboBoxTrimType";
            // 
            // labelLowerLimitUnits
            // 
            resources.ApplyResources(this.labelLowerLimitUnits, "labelLowerLimitUnits");
            this.labelLowerLimitUnits.Name = "labelLowerLimitUnits";
            // 
            // checkBoxLowerLimit
            // 
            resources.ApplyResources(this.checkBoxLowerLimit, "checkBoxLowerLimit");
            this.checkBoxLowerLimit.Name = "checkBoxLowerLimit";
            this.checkBoxLowerLimit.UseVisualStyleBackColor = true;
            this.checkBoxLowerLimit.CheckedChanged += new System.EventHandler(this.checkBoxLowerLimit_CheckedChanged);
            // 
            // textBoxUpperLimit
            // 
            resources.ApplyResources(this.textBoxUpperLimit, "textBoxUpperLimit");
            this.textBoxUpperLimit.Name = "textBoxUpperLimit";
            this.textBoxUpperLimit.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxUpperLimit_Validating);
            this.textBoxUpperLimit.Validated += new System.EventHandler(this.textBoxUpperLimit_Validated);
            // 
            // checkBoxUpperLimit
            // 
            resources.ApplyResources(this.checkBoxUpperLimit, "checkBoxUpperLimit");
            this.checkBoxUpperLimit.Name = "checkBoxUpperLimit";
            this.checkBoxUpperLimit.UseVisualStyleBackColor = true;
            this.checkBoxUpperLimit.CheckedChanged += new System.EventHandler(this.checkBoxUpperLimit_CheckedChanged);
            // 
            // textBoxLowerLimit
            // 
            resources.ApplyResources(this.textBoxLowerLimit, "textBoxLowerLimit");
            this.textBoxLowerLimit.Name = "textBoxLowerLimit";
            this.textBoxLowerLimit.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLowerLimit_Validating);
            this.textBoxLowerLimit.Validated += new System.EventHandler(this.textBoxLowerLimit_Validated);
            // 
            // listViewSteps
            // 
            resources.ApplyResources(this.listViewSteps, "listViewSteps");
            this.listViewSteps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnStep});
            this.listViewSteps.FullRowSelect = true;
            this.listViewSteps.HideSelection = false;
            this.listViewSteps.Name = "listViewSteps";
            this.listViewSteps.UseCompatibleStateImageBehavior = false;
            this.listViewSteps.View = System.Windows.Forms.View.Details;
            this.listViewSteps.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listViewSteps_ItemSelectionChanged);
            // 
            // columnStep
            // 
            resources.ApplyResources(this.columnStep, "columnStep");
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // AnalysisTrimForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnalysisTrimForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.AnalysisTrimForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelUserVariablesHeader;
        private System.Windows.Forms.Label labelXVariable;
        private System.Windows.Forms.ComboBox comboBoxXVariable;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TextBox textBoxLowerLimit;
        private System.Windows.Forms.CheckBox checkBoxLowerLimit;
        private System.Windows.Forms.TextBox textBoxUpperLimit;
        private System.Windows.Forms.CheckBox checkBoxUpperLimit;
        private System.Windows.Forms.Label labelUpperLimitUnits;
        private System.Windows.Forms.Label labelLowerLimitUnits;
        private System.Windows.Forms.ComboBox comboBoxTrimType;
        private System.Windows.Forms.Label labelTrimType;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.ListView listViewSteps;
        private System.Windows.Forms.ColumnHeader columnStep;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.CheckBox singleStepCheckBox;
    }
}
