namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    partial class DoubleConcentricCylindersDimensionsPage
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoubleConcentricCylindersDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxBobLength = new System.Windows.Forms.TextBox();
            this.unitsBobLength = new System.Windows.Forms.Label();
            this.labelBobLength = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.labelGap = new System.Windows.Forms.Label();
            this.unitsGap = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.textBoxOutsideBobDiameter = new System.Windows.Forms.TextBox();
            this.unitsOutsideBobDiameter = new System.Windows.Forms.Label();
            this.labelOutsideBobDiameter = new System.Windows.Forms.Label();
            this.textBoxInsideCupDiameter = new System.Windows.Forms.TextBox();
            this.unitsInsideCupDiameter = new System.Windows.Forms.Label();
            this.labelInsideCupDiameer = new System.Windows.Forms.Label();
            this.textBoxInsideBobDiameter = new System.Windows.Forms.TextBox();
            this.unitsInsideBobDiameter = new System.Windows.Forms.Label();
            this.labelInsideBobDiameter = new System.Windows.Forms.Label();
            this.textBoxOutsideCupDiameter = new System.Windows.Forms.TextBox();
            this.labelOutsideCupDiameter = new System.Windows.Forms.Label();
            this.unitsOutsideCupDiameter = new System.Windows.Forms.Label();
            this.textBoxInnerCylinderHeight = new System.Windows.Forms.TextBox();
            this.labelInnerCylinderHeight = new System.Windows.Forms.Label();
            this.unitsInnerCylinderHeight = new System.Windows.Forms.Label();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelSerialNumber.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxBobLength
            // 
            resources.ApplyResources(this.textBoxBobLength, "textBoxBobLength");
            this.textBoxBobLength.Name = "textBoxBobLength";
            this.textBoxBobLength.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLengthValidating);
            this.textBoxBobLength.Validated += new System.EventHandler(this.TextBoxLengthValidated);
            // 
            // unitsBobLength
            // 
            resources.ApplyResources(this.unitsBobLength, "unitsBobLength");
            this.unitsBobLength.Name = "unitsBobLength";
            // 
            // labelBobLength
            // 
            resources.ApplyResources(this.labelBobLength, "labelBobLength");
            this.labelBobLength.Name = "labelBobLength";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
            this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);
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
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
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
            // textBoxOutsideBobDiameter
            // 
            resources.ApplyResources(this.textBoxOutsideBobDiameter, "textBoxOutsideBobDiameter");
            this.textBoxOutsideBobDiameter.Name = "textBoxOutsideBobDiameter";
            this.textBoxOutsideBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxOutsideBobDiameterValidating);
            this.textBoxOutsideBobDiameter.Validated += new System.EventHandler(this.TextBoxOutsideBobDiameterValidated);
            // 
            // unitsOutsideBobDiameter
            // 
            resources.ApplyResources(this.unitsOutsideBobDiameter, "unitsOutsideBobDiameter");
            this.unitsOutsideBobDiameter.Name = "unitsOutsideBobDiameter";
            // 
            // labelOutsideBobDiameter
            // 
            resources.ApplyResources(this.labelOutsideBobDiameter, "labelOutsideBobDiameter");
            this.labelOutsideBobDiameter.Name = "labelOutsideBobDiameter";
            // 
            // textBoxInsideCupDiameter
            // 
            resources.ApplyResources(this.textBoxInsideCupDiameter, "textBoxInsideCupDiameter");
            this.textBoxInsideCupDiameter.Name = "textBoxInsideCupDiameter";
            this.textBoxInsideCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxInsideCupDiameterValidating);
            this.textBoxInsideCupDiameter.Validated += new System.EventHandler(this.TextBoxInsideCupDiameterValidated);
            // 
            // unitsInsideCupDiameter
            // 
            resources.ApplyResources(this.unitsInsideCupDiameter, "unitsInsideCupDiameter");
            this.unitsInsideCupDiameter.Name = "unitsInsideCupDiameter";
            // 
            // labelInsideCupDiameer
            // 
            resources.ApplyResources(this.labelInsideCupDiameer, "labelInsideCupDiameer");
            this.labelInsideCupDiameer.Name = "labelInsideCupDiameer";
            // 
            // textBoxInsideBobDiameter
            // 
            resources.ApplyResources(this.textBoxInsideBobDiameter, "textBoxInsideBobDiameter");
            this.textBoxInsideBobDiameter.Name = "textBoxInsideBobDiameter";
            this.textBoxInsideBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxInsideBobDiameterValidating);
            this.textBoxInsideBobDiameter.Validated += new System.EventHandler(this.TextBoxInsideBobDiameterValidated);
            // 
            // unitsInsideBobDiameter
            // 
            resources.ApplyResources(this.unitsInsideBobDiameter, "unitsInsideBobDiameter");
            this.unitsInsideBobDiameter.Name = "unitsInsideBobDiameter";
            // 
            // labelInsideBobDiameter
            // 
            resources.ApplyResources(this.labelInsideBobDiameter, "labelInsideBobDiameter");
            this.labelInsideBobDiameter.Name = "labelInsideBobDiameter";
            // 
            // textBoxOutsideCupDiameter
            // 
            resources.ApplyResources(this.textBoxOutsideCupDiameter, "textBoxOutsideCupDiameter");
            this.textBoxOutsideCupDiameter.Name = "textBoxOutsideCupDiameter";
            this.textBoxOutsideCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxOutsideCupDiameterValidating);
            this.textBoxOutsideCupDiameter.Validated += new System.EventHandler(this.TextBoxOutsideCupDiameterValidated);
            // 
            // labelOutsideCupDiameter
            // 
            resources.ApplyResources(this.labelOutsideCupDiameter, "labelOutsideCupDiameter");
            this.labelOutsideCupDiameter.Name = "labelOutsideCupDiameter";
            // 
            // unitsOutsideCupDiameter
            // 
            resources.ApplyResources(this.unitsOutsideCupDiameter, "unitsOutsideCupDiameter");
            this.unitsOutsideCupDiameter.Name = "unitsOutsideCupDiameter";
            // 
            // textBoxInnerCylinderHeight
            // 
            resources.ApplyResources(this.textBoxInnerCylinderHeight, "textBoxInnerCylinderHeight");
            this.textBoxInnerCylinderHeight.Name = "textBoxInnerCylinderHeight";
            this.textBoxInnerCylinderHeight.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxInnerCylinderHeightValidating);
            this.textBoxInnerCylinderHeight.Validated += new System.EventHandler(this.TextBoxInnerCylinderHeightValidated);
            // 
            // labelInnerCylinderHeight
            // 
            resources.ApplyResources(this.labelInnerCylinderHeight, "labelInnerCylinderHeight");
            this.labelInnerCylinderHeight.Name = "labelInnerCylinderHeight";
            // 
            // unitsInnerCylinderHeight
            // 
            resources.ApplyResources(this.unitsInnerCylinderHeight, "unitsInnerCylinderHeight");
            this.unitsInnerCylinderHeight.Name = "unitsInnerCylinderHeight";
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.tableLayoutPanel2.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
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
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.unitsBackoffDistance, 2, 7);
            this.tableLayoutPanel2.Controls.Add(this.textBoxBackoffDistance, 1, 7);
            this.tableLayoutPanel2.Controls.Add(this.unitsGap, 2, 6);
            this.tableLayoutPanel2.Controls.Add(this.labelBackoffDistance, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.textBoxGap, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.unitsBobLength, 2, 5);
            this.tableLayoutPanel2.Controls.Add(this.textBoxBobLength, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.labelGap, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.unitsInnerCylinderHeight, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.labelBobLength, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.textBoxInnerCylinderHeight, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.unitsOutsideCupDiameter, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelInnerCylinderHeight, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.textBoxOutsideCupDiameter, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.unitsOutsideBobDiameter, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelOutsideCupDiameter, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.textBoxOutsideBobDiameter, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.unitsInsideBobDiameter, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelOutsideBobDiameter, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.textBoxInsideBobDiameter, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.unitsInsideCupDiameter, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelInsideBobDiameter, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelInsideCupDiameer, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBoxInsideCupDiameter, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelSurfaceFinish, 0, 10);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxSurfaceFinish, 1, 10);
            this.tableLayoutPanel2.Controls.Add(this.labelEnvironmentalSystem, 0, 8);
            this.tableLayoutPanel2.Controls.Add(this.labelMaterial, 0, 9);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 8);
            this.tableLayoutPanel2.Controls.Add(this.comboBoxMaterial, 1, 9);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
            // 
            // comboBoxSurfaceFinish
            // 
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.tableLayoutPanel2.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // comboBoxMaterial
            // 
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.tableLayoutPanel2.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // DoubleConcentricCylindersDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.panelSerialNumber);
            this.Name = "DoubleConcentricCylindersDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBoxBobLength;
        private System.Windows.Forms.Label unitsBobLength;
        private System.Windows.Forms.Label labelBobLength;
        private System.Windows.Forms.TextBox textBoxGap;
        private System.Windows.Forms.Label labelGap;
        private System.Windows.Forms.Label unitsGap;
        private System.Windows.Forms.TextBox textBoxBackoffDistance;
        private System.Windows.Forms.Label unitsBackoffDistance;
        private System.Windows.Forms.Label labelBackoffDistance;
        private System.Windows.Forms.TextBox textBoxOutsideBobDiameter;
        private System.Windows.Forms.Label unitsOutsideBobDiameter;
        private System.Windows.Forms.Label labelOutsideBobDiameter;
        private System.Windows.Forms.TextBox textBoxInsideBobDiameter;
        private System.Windows.Forms.Label unitsInsideBobDiameter;
        private System.Windows.Forms.Label labelInsideBobDiameter;
        private System.Windows.Forms.TextBox textBoxInsideCupDiameter;
        private System.Windows.Forms.Label unitsInsideCupDiameter;
        private System.Windows.Forms.Label labelInsideCupDiameer;
        private System.Windows.Forms.TextBox textBoxOutsideCupDiameter;
        private System.Windows.Forms.Label labelOutsideCupDiameter;
        private System.Windows.Forms.Label unitsOutsideCupDiameter;
        private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
        private System.Windows.Forms.Label labelEnvironmentalSystem;
        private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.TextBox textBoxInnerCylinderHeight;
        private System.Windows.Forms.Label labelInnerCylinderHeight;
        private System.Windows.Forms.Label unitsInnerCylinderHeight;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
        private System.Windows.Forms.Label labelSurfaceFinish;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
    }
}
