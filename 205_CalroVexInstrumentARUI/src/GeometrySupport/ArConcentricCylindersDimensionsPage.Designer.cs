using System;
using System.Windows.Forms;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public partial class ArConcentricCylindersDimensionsPage : UserControl, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryPageAutoFill
    {
        private bool _initializing;
        private System.Windows.Forms.Label labelMaterial;
        private System.Windows.Forms.ComboBox comboBoxMaterial;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox textBoxLength;
        private System.Windows.Forms.Label unitsLength;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.TextBox textBoxCupDiameter;
        private System.Windows.Forms.Label labelCupDiameter;
        private System.Windows.Forms.Label unitsCupDiameter;
        private System.Windows.Forms.TextBox textBoxGap;
        private System.Windows.Forms.Label labelGap;
        private System.Windows.Forms.Label unitsGap;
        private System.Windows.Forms.TextBox textBoxBackoffDistance;
        private System.Windows.Forms.Label unitsBackoffDistance;
        private System.Windows.Forms.Label labelBackoffDistance;
        private System.Windows.Forms.Panel panelLength;
        private System.Windows.Forms.Panel panelMaterial;
        private System.Windows.Forms.Panel panelBackoffDistance;
        private System.Windows.Forms.Panel panelGap;
        private System.Windows.Forms.Panel panelCupDiameter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelEnvironmentalSystem;
        private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
        private System.Windows.Forms.Label labelEnvironmentalSystem;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.FlowLayoutPanel panelBobType;
        private System.Windows.Forms.RadioButton radioButtonDIN;
        private System.Windows.Forms.RadioButton radioButtonRecessed;
        private System.Windows.Forms.RadioButton radioButtonVane;
        private System.Windows.Forms.Panel panelDIameter;
        private System.Windows.Forms.Label labelBobDiameter;
        private System.Windows.Forms.TextBox textBoxBobDiameter;
        private System.Windows.Forms.Label unitsBobDiameter;
        private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
        private System.Windows.Forms.ComboBox comboBoxSurfaceFinish;
        private System.Windows.Forms.Panel panelSurfaceFinish;
        private System.Windows.Forms.Label labelSurfaceFinish;
        private System.Windows.Forms.CheckBox checkBoxDisposable;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArConcentricCylindersDimensionsPage));
            this.labelMaterial = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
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
            this.panelLength = new System.Windows.Forms.Panel();
            this.panelCupDiameter = new System.Windows.Forms.Panel();
            this.panelGap = new System.Windows.Forms.Panel();
            this.panelBackoffDistance = new System.Windows.Forms.Panel();
            this.panelMaterial = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.panelEnvironmentalSystem = new System.Windows.Forms.Panel();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panelDIameter = new System.Windows.Forms.Panel();
            this.labelBobDiameter = new System.Windows.Forms.Label();
            this.textBoxBobDiameter = new System.Windows.Forms.TextBox();
            this.panelBobType = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonDIN = new System.Windows.Forms.RadioButton();
            this.radioButtonRecessed = new System.Windows.Forms.RadioButton();
            this.radioButtonVane = new System.Windows.Forms.RadioButton();
            this.unitsBobDiameter = new System.Windows.Forms.Label();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            this.panelSurfaceFinish = new System.Windows.Forms.Panel();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelLength.SuspendLayout();
            this.panelCupDiameter.SuspendLayout();
            this.panelGap.SuspendLayout();
            this.panelBackoffDistance.SuspendLayout();
            this.panelMaterial.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelEnvironmentalSystem.SuspendLayout();
            this.panelDIameter.SuspendLayout();
            this.panelBobType.SuspendLayout();
            this.panelSurfaceFinish.SuspendLayout();
            this.panelSerialNumber.SuspendLayout();
            this.SuspendLayout();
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
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxLength
            // 
            resources.ApplyResources(this.textBoxLength, "textBoxLength");
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLengthValidating);
            this.textBoxLength.Validated += new System.EventHandler(this.TextBoxLengthValidated);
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
            this.textBoxCupDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxCupDiameterValidating);
            this.textBoxCupDiameter.Validated += new System.EventHandler(this.TextBoxCupDiameterValidated);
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
            // panelLength
            // 
            resources.ApplyResources(this.panelLength, "panelLength");
            this.panelLength.Controls.Add(this.labelLength);
            this.panelLength.Name = "panelLength";
            // 
            // panelCupDiameter
            // 
            resources.ApplyResources(this.panelCupDiameter, "panelCupDiameter");
            this.panelCupDiameter.Controls.Add(this.labelCupDiameter);
            this.panelCupDiameter.Name = "panelCupDiameter";
            // 
            // panelGap
            // 
            resources.ApplyResources(this.panelGap, "panelGap");
            this.panelGap.Controls.Add(this.labelGap);
            this.panelGap.Name = "panelGap";
            // 
            // panelBackoffDistance
            // 
            resources.ApplyResources(this.panelBackoffDistance, "panelBackoffDistance");
            this.panelBackoffDistance.Controls.Add(this.labelBackoffDistance);
            this.panelBackoffDistance.Name = "panelBackoffDistance";
            // 
            // panelMaterial
            // 
            resources.ApplyResources(this.panelMaterial, "panelMaterial");
            this.panelMaterial.Controls.Add(this.labelMaterial);
            this.panelMaterial.Name = "panelMaterial";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.panelEnvironmentalSystem, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.panelDIameter, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCupDiameter, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelMaterial, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.unitsCupDiameter, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.panelLength, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelBackoffDistance, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLength, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelCupDiameter, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsLength, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelGap, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBobDiameter, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelBobType, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.unitsBobDiameter, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 10);
            this.tableLayoutPanel1.Controls.Add(this.panelSurfaceFinish, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 6);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxEnvironmentalSystem
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
            // 
            // panelEnvironmentalSystem
            // 
            resources.ApplyResources(this.panelEnvironmentalSystem, "panelEnvironmentalSystem");
            this.panelEnvironmentalSystem.Controls.Add(this.labelEnvironmentalSystem);
            this.panelEnvironmentalSystem.Name = "panelEnvironmentalSystem";
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // panelDIameter
            // 
            resources.ApplyResources(this.panelDIameter, "panelDIameter");
            this.panelDIameter.Controls.Add(this.labelBobDiameter);
            this.panelDIameter.Name = "panelDIameter";
            // 
            // labelBobDiameter
            // 
            resources.ApplyResources(this.labelBobDiameter, "labelBobDiameter");
            this.labelBobDiameter.Name = "labelBobDiameter";
            // 
            // textBoxBobDiameter
            // 
            resources.ApplyResources(this.textBoxBobDiameter, "textBoxBobDiameter");
            this.textBoxBobDiameter.Name = "textBoxBobDiameter";
            this.textBoxBobDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBobDiameterValidating);
            this.textBoxBobDiameter.Validated += new System.EventHandler(this.TextBoxBobDiameterValidated);
            // 
            // panelBobType
            // 
            resources.ApplyResources(this.panelBobType, "panelBobType");
            this.tableLayoutPanel1.SetColumnSpan(this.panelBobType, 3);
            this.panelBobType.Controls.Add(this.radioButtonDIN);
            this.panelBobType.Controls.Add(this.radioButtonRecessed);
            this.panelBobType.Controls.Add(this.radioButtonVane);
            this.panelBobType.Name = "panelBobType";
            // 
            // radioButtonDIN
            // 
            resources.ApplyResources(this.radioButtonDIN, "radioButtonDIN");
            this.radioButtonDIN.Name = "radioButtonDIN";
            this.radioButtonDIN.TabStop = true;
            this.radioButtonDIN.UseVisualStyleBackColor = true;
            this.radioButtonDIN.CheckedChanged += new System.EventHandler(this.RadioButtonDinCheckedChanged);
            // 
            // radioButtonRecessed
            // 
            resources.ApplyResources(this.radioButtonRecessed, "radioButtonRecessed");
            this.radioButtonRecessed.Name = "radioButtonRecessed";
            this.radioButtonRecessed.TabStop = true;
            this.radioButtonRecessed.UseVisualStyleBackColor = true;
            this.radioButtonRecessed.CheckedChanged += new System.EventHandler(this.RadioButtonRecessedCheckedChanged);
            // 
            // radioButtonVane
            // 
            resources.ApplyResources(this.radioButtonVane, "radioButtonVane");
            this.radioButtonVane.Name = "radioButtonVane";
            this.radioButtonVane.TabStop = true;
            this.radioButtonVane.UseVisualStyleBackColor = true;
            this.radioButtonVane.CheckedChanged += new System.EventHandler(this.RadioButtonVaneCheckedChanged);
            // 
            // unitsBobDiameter
            // 
            resources.ApplyResources(this.unitsBobDiameter, "unitsBobDiameter");
            this.unitsBobDiameter.Name = "unitsBobDiameter";
            // 
            // comboBoxSurfaceFinish
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
            // 
            // panelSurfaceFinish
            // 
            this.panelSurfaceFinish.Controls.Add(this.labelSurfaceFinish);
            resources.ApplyResources(this.panelSurfaceFinish, "panelSurfaceFinish");
            this.panelSurfaceFinish.Name = "panelSurfaceFinish";
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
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
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";
            // 
            // checkBoxDisposable
            // 
            resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
            this.checkBoxDisposable.Name = "checkBoxDisposable";
            this.checkBoxDisposable.UseVisualStyleBackColor = true;
            this.checkBoxDisposable.CheckedChanged += new System.EventHandler(this.checkBoxDisposable_CheckedChanged);
            // 
            // ArConcentricCylindersDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSerialNumber);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ArConcentricCylindersDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelLength.ResumeLayout(false);
            this.panelLength.PerformLayout();
            this.panelCupDiameter.ResumeLayout(false);
            this.panelCupDiameter.PerformLayout();
            this.panelGap.ResumeLayout(false);
            this.panelGap.PerformLayout();
            this.panelBackoffDistance.ResumeLayout(false);
            this.panelBackoffDistance.PerformLayout();
            this.panelMaterial.ResumeLayout(false);
            this.panelMaterial.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelEnvironmentalSystem.ResumeLayout(false);
            this.panelEnvironmentalSystem.PerformLayout();
            this.panelDIameter.ResumeLayout(false);
            this.panelDIameter.PerformLayout();
            this.panelBobType.ResumeLayout(false);
            this.panelBobType.PerformLayout();
            this.panelSurfaceFinish.ResumeLayout(false);
            this.panelSurfaceFinish.PerformLayout();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
