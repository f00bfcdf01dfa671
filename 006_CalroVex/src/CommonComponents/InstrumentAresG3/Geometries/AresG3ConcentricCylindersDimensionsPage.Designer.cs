namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    partial class AresG3ConcentricCylindersDimensionsPage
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresG3ConcentricCylindersDimensionsPage));
            this.labelBobDiameter = new System.Windows.Forms.Label();
            this.unitsBobDiameter = new System.Windows.Forms.Label();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxBobDiameter = new System.Windows.Forms.TextBox();
            this.textBoxLength = new System.Windows.Forms.TextBox();
            this.unitsLength = new System.Windows.Forms.Label();
            this.labelLength = new System.Windows.Forms.Label();
            this.textBoxCupDiameter = new System.Windows.Forms.TextBox();
            this.labelCupDiameter = new System.Windows.Forms.Label();
            this.unitsCupDiameter = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.labelGap = new System.Windows.Forms.Label();
            this.unitsGap = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonDIN = new System.Windows.Forms.RadioButton();
            this.radioButtonRecessed = new System.Windows.Forms.RadioButton();
            this.radioButtonVane = new System.Windows.Forms.RadioButton();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelSerialNumber.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelBobDiameter
            // 
            resources.ApplyResources(this.labelBobDiameter, "labelBobDiameter");
            this.labelBobDiameter.Name = "labelBobDiameter";
            // 
            // unitsBobDiameter
            // 
            resources.ApplyResources(this.unitsBobDiameter, "unitsBobDiameter");
            this.unitsBobDiameter.Name = "unitsBobDiameter";
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // comboBoxMaterial
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaterial_SelectedIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxBobDiameter
            // 
            resources.ApplyResources(this.textBoxBobDiameter, "textBoxBobDiameter");
            this.textBoxBobDiameter.Name = "textBoxBobDiameter";
            this.textBoxBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxBobDiameter_Validating);
            this.textBoxBobDiameter.Validated += new System.EventHandler(this.textBoxBobDiameter_Validated);
            // 
            // textBoxLength
            // 
            resources.ApplyResources(this.textBoxLength, "textBoxLength");
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLength_Validating);
            this.textBoxLength.Validated += new System.EventHandler(this.textBoxLength_Validated);
            // 
            // unitsLength
            // 
            resources.ApplyResources(this.unitsLength, "unitsLength");
            this.unitsLength.Name = "unitsLength";
            // 
            // labelLength
            // 
            resources.ApplyResources(this.labelLength, "labelLength");
            this.labelLength.Name = "labelLength";
            // 
            // textBoxCupDiameter
            // 
            resources.ApplyResources(this.textBoxCupDiameter, "textBoxCupDiameter");
            this.textBoxCupDiameter.Name = "textBoxCupDiameter";
            this.textBoxCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxCupDiameter_Validating);
            this.textBoxCupDiameter.Validated += new System.EventHandler(this.textBoxCupDiameter_Validated);
            // 
            // labelCupDiameter
            // 
            resources.ApplyResources(this.labelCupDiameter, "labelCupDiameter");
            this.labelCupDiameter.Name = "labelCupDiameter";
            // 
            // unitsCupDiameter
            // 
            resources.ApplyResources(this.unitsCupDiameter, "unitsCupDiameter");
            this.unitsCupDiameter.Name = "unitsCupDiameter";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGap_Validating);
            this.textBoxGap.Validated += new System.EventHandler(this.textBoxGap_Validated);
            // 
            // labelGap
            // 
            resources.ApplyResources(this.labelGap, "labelGap");
            this.labelGap.Name = "labelGap";
            // 
            // unitsGap
            // 
            resources.ApplyResources(this.unitsGap, "unitsGap");
            this.unitsGap.Name = "unitsGap";
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxBackoffDistance_Validating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.textBoxBackoffDistance_Validated);
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelBobDiameter, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelLength, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelCupDiameter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.unitsCupDiameter, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCupDiameter, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLength, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsLength, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBobDiameter, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsBobDiameter, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxEnvironmentalSystem
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.comboBoxEnvironmentalSystem_SelectedIndexChanged);
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.tableLayoutPanel1.SetColumnSpan(this.flowLayoutPanel1, 3);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonDIN);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonRecessed);
            this.flowLayoutPanel1.Controls.Add(this.radioButtonVane);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioButtonDIN
            // 
            resources.ApplyResources(this.radioButtonDIN, "radioButtonDIN");
            this.radioButtonDIN.Name = "radioButtonDIN";
            this.radioButtonDIN.TabStop = true;
            this.radioButtonDIN.UseVisualStyleBackColor = true;
            this.radioButtonDIN.CheckedChanged += new System.EventHandler(this.radioButtonDIN_CheckedChanged);
            // 
            // radioButtonRecessed
            // 
            resources.ApplyResources(this.radioButtonRecessed, "radioButtonRecessed");
            this.radioButtonRecessed.Name = "radioButtonRecessed";
            this.radioButtonRecessed.TabStop = true;
            this.radioButtonRecessed.UseVisualStyleBackColor = true;
            this.radioButtonRecessed.CheckedChanged += new System.EventHandler(this.radioButtonRecessed_CheckedChanged);
            // 
            // radioButtonVane
            // 
            resources.ApplyResources(this.radioButtonVane, "radioButtonVane");
            this.radioButtonVane.Name = "radioButtonVane";
            this.radioButtonVane.TabStop = true;
            this.radioButtonVane.UseVisualStyleBackColor = true;
            this.radioButtonVane.CheckedChanged += new System.EventHandler(this.radioButtonVane_CheckedChanged);
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // AresG3ConcentricCylindersDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSerialNumber);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "AresG2ConcentricCylindersDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelBobDiameter;
        private System.Windows.Forms.Label unitsBobDiameter;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBoxLength;
        private System.Windows.Forms.Label unitsLength;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.TextBox textBoxBobDiameter;
        private System.Windows.Forms.TextBox textBoxCupDiameter;
        private System.Windows.Forms.Label labelCupDiameter;
        private System.Windows.Forms.Label unitsCupDiameter;
        private System.Windows.Forms.TextBox textBoxGap;
        private System.Windows.Forms.Label labelGap;
        private System.Windows.Forms.Label unitsGap;
        private System.Windows.Forms.TextBox textBoxBackoffDistance;
        private System.Windows.Forms.Label unitsBackoffDistance;
        private System.Windows.Forms.Label labelBackoffDistance;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
        private System.Windows.Forms.Label labelEnvironmentalSystem;
        private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton radioButtonDIN;
        private System.Windows.Forms.RadioButton radioButtonRecessed;
        private System.Windows.Forms.RadioButton radioButtonVane;
    }
}
