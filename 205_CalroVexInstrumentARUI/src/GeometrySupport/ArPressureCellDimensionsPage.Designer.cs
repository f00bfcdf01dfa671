namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public partial class ArPressureCellDimensionsPage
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArPressureCellDimensionsPage));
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
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.labelFluidDensityFactor = new System.Windows.Forms.Label();
            this.labelStrainConstant = new System.Windows.Forms.Label();
            this.labelStressConstant = new System.Windows.Forms.Label();
            this.labelStarchCalibrationFactor = new System.Windows.Forms.Label();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.textBoxFluidDensityFactor = new System.Windows.Forms.TextBox();
            this.textBoxStrainConstant = new System.Windows.Forms.TextBox();
            this.textBoxStressConstant = new System.Windows.Forms.TextBox();
            this.textBoxStarchCalibrationFactor = new System.Windows.Forms.TextBox();
            this.unitsFluidDensityFactor = new System.Windows.Forms.Label();
            this.unitsStrainConstant = new System.Windows.Forms.Label();
            this.unitsStressConstant = new System.Windows.Forms.Label();
            this.unitsStarchCalibrationFactor = new System.Windows.Forms.Label();
            this.panelBobType = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonConical = new System.Windows.Forms.RadioButton();
            this.radioButtonVane = new System.Windows.Forms.RadioButton();
            this.radioButtonStarch = new System.Windows.Forms.RadioButton();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBobType.SuspendLayout();
            this.panelSerialNumber.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.labelBobDiameter, "labelBobDiameter");
            this.labelBobDiameter.Name = "labelBobDiameter";

            resources.ApplyResources(this.unitsBobDiameter, "unitsBobDiameter");
            this.unitsBobDiameter.Name = "unitsBobDiameter";

            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";

            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);

            this.errorProvider.ContainerControl = this;

            resources.ApplyResources(this.textBoxBobDiameter, "textBoxBobDiameter");
            this.textBoxBobDiameter.Name = "textBoxBobDiameter";
            this.textBoxBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBobDiameterValidating);
            this.textBoxBobDiameter.Validated += new System.EventHandler(this.TextBoxBobDiameterValidated);

            resources.ApplyResources(this.textBoxLength, "textBoxLength");
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLengthValidating);
            this.textBoxLength.Validated += new System.EventHandler(this.TextBoxLengthValidated);

            resources.ApplyResources(this.unitsLength, "unitsLength");
            this.unitsLength.Name = "unitsLength";

            resources.ApplyResources(this.labelLength, "labelLength");
            this.labelLength.Name = "labelLength";

            resources.ApplyResources(this.textBoxCupDiameter, "textBoxCupDiameter");
            this.textBoxCupDiameter.Name = "textBoxCupDiameter";
            this.textBoxCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxCupDiameterValidating);
            this.textBoxCupDiameter.Validated += new System.EventHandler(this.TextBoxCupDiameterValidated);

            resources.ApplyResources(this.labelCupDiameter, "labelCupDiameter");
            this.labelCupDiameter.Name = "labelCupDiameter";

            resources.ApplyResources(this.unitsCupDiameter, "unitsCupDiameter");
            this.unitsCupDiameter.Name = "unitsCupDiameter";

            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
            this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);

            resources.ApplyResources(this.labelGap, "labelGap");
            this.labelGap.Name = "labelGap";

            resources.ApplyResources(this.unitsGap, "unitsGap");
            this.unitsGap.Name = "unitsGap";

            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);

            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";

            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";

            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 13);
            this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 11);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.labelFluidDensityFactor, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.labelStrainConstant, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.labelStressConstant, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelStarchCalibrationFactor, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelCupDiameter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelLength, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelBobDiameter, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 11);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.textBoxFluidDensityFactor, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStrainConstant, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStressConstant, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.textBoxStarchCalibrationFactor, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCupDiameter, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLength, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBobDiameter, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.unitsFluidDensityFactor, 2, 9);
            this.tableLayoutPanel1.Controls.Add(this.unitsStrainConstant, 2, 8);
            this.tableLayoutPanel1.Controls.Add(this.unitsStressConstant, 2, 7);
            this.tableLayoutPanel1.Controls.Add(this.unitsStarchCalibrationFactor, 2, 6);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsCupDiameter, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelBobType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.unitsBobDiameter, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsLength, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";

            resources.ApplyResources(this.labelFluidDensityFactor, "labelFluidDensityFactor");
            this.labelFluidDensityFactor.Name = "labelFluidDensityFactor";

            resources.ApplyResources(this.labelStrainConstant, "labelStrainConstant");
            this.labelStrainConstant.Name = "labelStrainConstant";

            resources.ApplyResources(this.labelStressConstant, "labelStressConstant");
            this.labelStressConstant.Name = "labelStressConstant";

            resources.ApplyResources(this.labelStarchCalibrationFactor, "labelStarchCalibrationFactor");
            this.labelStarchCalibrationFactor.Name = "labelStarchCalibrationFactor";

            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);

            resources.ApplyResources(this.textBoxFluidDensityFactor, "textBoxFluidDensityFactor");
            this.textBoxFluidDensityFactor.Name = "textBoxFluidDensityFactor";
            this.textBoxFluidDensityFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxFluidDensityFactorValidating);
            this.textBoxFluidDensityFactor.Validated += new System.EventHandler(this.TextBoxFluidDensityFactorValidated);

            resources.ApplyResources(this.textBoxStrainConstant, "textBoxStrainConstant");
            this.textBoxStrainConstant.Name = "textBoxStrainConstant";
            this.textBoxStrainConstant.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxStrainConstantValidating);
            this.textBoxStrainConstant.Validated += new System.EventHandler(this.TextBoxStrainConstantValidated);

            resources.ApplyResources(this.textBoxStressConstant, "textBoxStressConstant");
            this.textBoxStressConstant.Name = "textBoxStressConstant";
            this.textBoxStressConstant.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxStressConstantValidating);
            this.textBoxStressConstant.Validated += new System.EventHandler(this.TextBoxStressConstantValidated);

            resources.ApplyResources(this.textBoxStarchCalibrationFactor, "textBoxStarchCalibrationFactor");
            this.textBoxStarchCalibrationFactor.Name = "textBoxStarchCalibrationFactor";
            this.textBoxStarchCalibrationFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxCalibrationFactorValidating);
            this.textBoxStarchCalibrationFactor.Validated += new System.EventHandler(this.TextBoxCalibrationFactorValidated);

            resources.ApplyResources(this.unitsFluidDensityFactor, "unitsFluidDensityFactor");
            this.unitsFluidDensityFactor.Name = "unitsFluidDensityFactor";

            resources.ApplyResources(this.unitsStrainConstant, "unitsStrainConstant");
            this.unitsStrainConstant.Name = "unitsStrainConstant";

            resources.ApplyResources(this.unitsStressConstant, "unitsStressConstant");
            this.unitsStressConstant.Name = "unitsStressConstant";

            resources.ApplyResources(this.unitsStarchCalibrationFactor, "unitsStarchCalibrationFactor");
            this.unitsStarchCalibrationFactor.Name = "unitsStarchCalibrationFactor";

            resources.ApplyResources(this.panelBobType, "panelBobType");
            this.tableLayoutPanel1.SetColumnSpan(this.panelBobType, 3);
            this.panelBobType.Controls.Add(this.radioButtonConical);
            this.panelBobType.Controls.Add(this.radioButtonVane);
            this.panelBobType.Controls.Add(this.radioButtonStarch);
            this.panelBobType.Name = "panelBobType";

            resources.ApplyResources(this.radioButtonConical, "radioButtonConical");
            this.radioButtonConical.Name = "radioButtonConical";
            this.radioButtonConical.TabStop = true;
            this.radioButtonConical.UseVisualStyleBackColor = true;
            this.radioButtonConical.CheckedChanged += new System.EventHandler(this.RadioButtonConicalCheckedChanged);

            resources.ApplyResources(this.radioButtonVane, "radioButtonVane");
            this.radioButtonVane.Name = "radioButtonVane";
            this.radioButtonVane.TabStop = true;
            this.radioButtonVane.UseVisualStyleBackColor = true;
            this.radioButtonVane.CheckedChanged += new System.EventHandler(this.RadioButtonVaneCheckedChanged);

            resources.ApplyResources(this.radioButtonStarch, "radioButtonStarch");
            this.radioButtonStarch.Name = "radioButtonStarch";
            this.radioButtonStarch.TabStop = true;
            this.radioButtonStarch.UseVisualStyleBackColor = true;
            this.radioButtonStarch.CheckedChanged += new System.EventHandler(this.RadioButtonStarchCheckedChanged);

            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";

            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";

            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSerialNumber);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ArPressureCellDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelBobType.ResumeLayout(false);
            this.panelBobType.PerformLayout();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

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
        private System.Windows.Forms.FlowLayoutPanel panelBobType;
        private System.Windows.Forms.RadioButton radioButtonConical;
        private System.Windows.Forms.RadioButton radioButtonVane;
        private System.Windows.Forms.RadioButton radioButtonStarch;
        private System.Windows.Forms.TextBox textBoxFluidDensityFactor;
        private System.Windows.Forms.Label labelFluidDensityFactor;
        private System.Windows.Forms.Label unitsFluidDensityFactor;
        private System.Windows.Forms.TextBox textBoxStrainConstant;
        private System.Windows.Forms.Label labelStrainConstant;
        private System.Windows.Forms.Label unitsStrainConstant;
        private System.Windows.Forms.TextBox textBoxStressConstant;
        private System.Windows.Forms.Label labelStressConstant;
        private System.Windows.Forms.Label unitsStressConstant;
        private System.Windows.Forms.TextBox textBoxStarchCalibrationFactor;
        private System.Windows.Forms.Label labelStarchCalibrationFactor;
        private System.Windows.Forms.Label unitsStarchCalibrationFactor;
        private System.Windows.Forms.Label labelSurfaceFinish;
        private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
    }
}
