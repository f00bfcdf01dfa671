namespace CalroVex.CommonComponents.RheologyGeneral.Analysis
{
    partial class ToTemperatureRampTransformationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToTemperatureRampTransformationForm));
            this.panelHeader = new System.Windows.Forms.Panel();
            this.pictureHeader = new System.Windows.Forms.PictureBox();
            this.labelHeader = new System.Windows.Forms.Label();
            this.comboBoxFrequencyVariable = new System.Windows.Forms.ComboBox();
            this.comboBoxModel = new System.Windows.Forms.ComboBox();
            this.textBoxC2 = new System.Windows.Forms.TextBox();
            this.textBoxEa = new System.Windows.Forms.TextBox();
            this.textBoxC1 = new System.Windows.Forms.TextBox();
            this.textBoxFrequency = new System.Windows.Forms.TextBox();
            this.labelC2 = new System.Windows.Forms.Label();
            this.labelC1 = new System.Windows.Forms.Label();
            this.labelEa = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelC2Units = new System.Windows.Forms.Label();
            this.labelEaUnits = new System.Windows.Forms.Label();
            this.labelFrequencyUnits = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = System.Drawing.SystemColors.Window;
            this.panelHeader.BackgroundImage = global::CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.Header;
            this.panelHeader.Controls.Add(this.tableLayoutPanel1);
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = System.Drawing.Color.Transparent;
            this.pictureHeader.Image = global::CalroVex.CommonComponents.RheologyGeneral.Properties.Resources.Transform48;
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
            // comboBoxFrequencyVariable
            // 
            resources.ApplyResources(this.comboBoxFrequencyVariable, "comboBoxFrequencyVariable");
            this.comboBoxFrequencyVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxFrequencyVariable.FormattingEnabled = true;
            this.comboBoxFrequencyVariable.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrequencyVariable.Items"),
            resources.GetString("comboBoxFrequencyVariable.Items1")});
            this.comboBoxFrequencyVariable.Name = "comboBoxFrequencyVariable";
            this.comboBoxFrequencyVariable.SelectedIndexChanged += new System.EventHandler(this.comboBoxFrequencyVariable_SelectedIndexChanged);
            // 
            // comboBoxModel
            // 
            resources.ApplyResources(this.comboBoxModel, "comboBoxModel");
            this.comboBoxModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxModel.FormattingEnabled = true;
            this.comboBoxModel.Items.AddRange(new object[] {
            resources.GetString("comboBoxModel.Items"),
            resources.GetString("comboBoxModel.Items1")});
            this.comboBoxModel.Name = "comboBoxModel";
            this.comboBoxModel.SelectedIndexChanged += new System.EventHandler(this.comboBoxModel_SelectedIndexChanged);
            // 
            // textBoxC2
            // 
            resources.ApplyResources(this.textBoxC2, "textBoxC2");
            this.textBoxC2.Name = "textBoxC2";
            // 
            // textBoxEa
            // 
            resources.ApplyResources(this.textBoxEa, "textBoxEa");
            this.textBoxEa.Name = "textBoxEa";
            // 
            // textBoxC1
            // 
            resources.ApplyResources(this.textBoxC1, "textBoxC1");
            this.textBoxC1.Name = "textBoxC1";
            // 
            // textBoxFrequency
            // 
            resources.ApplyResources(this.textBoxFrequency, "textBoxFrequency");
            this.textBoxFrequency.Name = "textBoxFrequency";
            // 
            // labelC2
            // 
            resources.ApplyResources(this.labelC2, "labelC2");
            this.labelC2.Name = "labelC2";
            // 
            // labelC1
            // 
            resources.ApplyResources(this.labelC1, "labelC1");
            this.labelC1.Name = "labelC1";
            // 
            // labelEa
            // 
            resources.ApplyResources(this.labelEa, "labelEa");
            this.labelEa.Name = "labelEa";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // labelC2Units
            // 
            resources.ApplyResources(this.labelC2Units, "labelC2Units");
            this.labelC2Units.Name = "labelC2Units";
            // 
            // labelEaUnits
            // 
            resources.ApplyResources(this.labelEaUnits, "labelEaUnits");
            this.labelEaUnits.Name = "labelEaUnits";
            // 
            // labelFrequencyUnits
            // 
            resources.ApplyResources(this.labelFrequencyUnits, "labelFrequencyUnits");
            this.labelFrequencyUnits.Name = "labelFrequencyUnits";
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.buttonOk);
            this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.labelC2Units, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxC2, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelEaUnits, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxModel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelC2, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFrequencyVariable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFrequency, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelFrequencyUnits, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel2, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.labelC1);
            this.panel1.Controls.Add(this.labelEa);
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBoxEa);
            this.panel2.Controls.Add(this.textBoxC1);
            this.panel2.Name = "panel2";
            // 
            // ToTemperatureRampTransformationForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ToTemperatureRampTransformationForm";
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureHeader)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelHeader;
        private System.Windows.Forms.PictureBox pictureHeader;
        private System.Windows.Forms.Label labelHeader;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.ComboBox comboBoxModel;
        private System.Windows.Forms.TextBox textBoxC2;
        private System.Windows.Forms.TextBox textBoxC1;
        private System.Windows.Forms.TextBox textBoxFrequency;
        private System.Windows.Forms.Label labelC2;
        private System.Windows.Forms.Label labelC1;
        private System.Windows.Forms.Label labelEa;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxEa;
        private System.Windows.Forms.Label labelC2Units;
        private System.Windows.Forms.Label labelEaUnits;
        private System.Windows.Forms.Label labelFrequencyUnits;
        private System.Windows.Forms.ComboBox comboBoxFrequencyVariable;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
