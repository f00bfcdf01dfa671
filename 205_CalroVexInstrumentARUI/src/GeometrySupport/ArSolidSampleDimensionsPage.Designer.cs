namespace CalroVex.InstrumentARUI.GeometrySupport
{
    
    partial class ArSolidSampleDimensionsPage
    {
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage solidSampleDimensions;
        private System.Windows.Forms.Panel panelBreakProtection;
        private System.Windows.Forms.CheckBox checkBoxBreakProtection;
        private System.Windows.Forms.Label unitsGapOffset;
        private System.Windows.Forms.TextBox textBoxGapOffset;
        private System.Windows.Forms.ComboBox comboBoxEnvironmentalSystem;
        private System.Windows.Forms.GroupBox groupBoxSpacer;
        private System.Windows.Forms.Label unitsSpacer;
        private System.Windows.Forms.TextBox textBoxSpacer;
        private System.Windows.Forms.Label labelSpacer;
        private System.Windows.Forms.Label unitsClampFace;
        private System.Windows.Forms.TextBox textBoxClampFace;
        private System.Windows.Forms.Label labelClampFace;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.FlowLayoutPanel panelSerialNumber;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.Label labelGapOffset;
        private System.Windows.Forms.Label labelEnvironmentalSystem;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArSolidSampleDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.textBoxGapOffset = new System.Windows.Forms.TextBox();
            this.solidSampleDimensions = new CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.panelBreakProtection = new System.Windows.Forms.Panel();
            this.checkBoxBreakProtection = new System.Windows.Forms.CheckBox();
            this.labelGapOffset = new System.Windows.Forms.Label();
            this.unitsGapOffset = new System.Windows.Forms.Label();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.groupBoxSpacer = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxSpacer = new System.Windows.Forms.TextBox();
            this.labelClampFace = new System.Windows.Forms.Label();
            this.labelSpacer = new System.Windows.Forms.Label();
            this.unitsSpacer = new System.Windows.Forms.Label();
            this.unitsClampFace = new System.Windows.Forms.Label();
            this.textBoxClampFace = new System.Windows.Forms.TextBox();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelBreakProtection.SuspendLayout();
            this.groupBoxSpacer.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.panelSerialNumber.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGapOffset, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelBreakProtection, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelGapOffset, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsGapOffset, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.groupBoxSpacer, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.solidSampleDimensions, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
            // 
            // textBoxGapOffset
            // 
            resources.ApplyResources(this.textBoxGapOffset, "textBoxGapOffset");
            this.textBoxGapOffset.Name = "textBoxGapOffset";
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.tableLayoutPanel1.SetColumnSpan(this.solidSampleDimensions, 3);
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // panelBreakProtection
            // 
            resources.ApplyResources(this.panelBreakProtection, "panelBreakProtection");
            this.tableLayoutPanel1.SetColumnSpan(this.panelBreakProtection, 3);
            this.panelBreakProtection.Controls.Add(this.checkBoxBreakProtection);
            this.panelBreakProtection.Name = "panelBreakProtection";
            // 
            // checkBoxBreakProtection
            // 
            resources.ApplyResources(this.checkBoxBreakProtection, "checkBoxBreakProtection");
            this.checkBoxBreakProtection.Name = "checkBoxBreakProtection";
            this.checkBoxBreakProtection.UseVisualStyleBackColor = true;
            this.checkBoxBreakProtection.CheckedChanged += new System.EventHandler(this.CheckBoxBreakProtectionCheckedChanged);
            // 
            // labelGapOffset
            // 
            resources.ApplyResources(this.labelGapOffset, "labelGapOffset");
            this.labelGapOffset.Name = "labelGapOffset";
            // 
            // unitsGapOffset
            // 
            resources.ApplyResources(this.unitsGapOffset, "unitsGapOffset");
            this.unitsGapOffset.Name = "unitsGapOffset";
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // groupBoxSpacer
            // 
            resources.ApplyResources(this.groupBoxSpacer, "groupBoxSpacer");
            this.tableLayoutPanel1.SetColumnSpan(this.groupBoxSpacer, 3);
            this.groupBoxSpacer.Controls.Add(this.tableLayoutPanel2);
            this.groupBoxSpacer.Name = "groupBoxSpacer";
            this.groupBoxSpacer.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.textBoxSpacer, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelClampFace, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelSpacer, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.unitsSpacer, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.unitsClampFace, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBoxClampFace, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // textBoxSpacer
            // 
            resources.ApplyResources(this.textBoxSpacer, "textBoxSpacer");
            this.textBoxSpacer.Name = "textBoxSpacer";
            // 
            // labelClampFace
            // 
            resources.ApplyResources(this.labelClampFace, "labelClampFace");
            this.labelClampFace.Name = "labelClampFace";
            // 
            // labelSpacer
            // 
            resources.ApplyResources(this.labelSpacer, "labelSpacer");
            this.labelSpacer.Name = "labelSpacer";
            // 
            // unitsSpacer
            // 
            resources.ApplyResources(this.unitsSpacer, "unitsSpacer");
            this.unitsSpacer.Name = "unitsSpacer";
            // 
            // unitsClampFace
            // 
            resources.ApplyResources(this.unitsClampFace, "unitsClampFace");
            this.unitsClampFace.Name = "unitsClampFace";
            // 
            // textBoxClampFace
            // 
            resources.ApplyResources(this.textBoxClampFace, "textBoxClampFace");
            this.textBoxClampFace.Name = "textBoxClampFace";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";
            // 
            // ArSolidSampleDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSerialNumber);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ArSolidSampleDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panelBreakProtection.ResumeLayout(false);
            this.panelBreakProtection.PerformLayout();
            this.groupBoxSpacer.ResumeLayout(false);
            this.groupBoxSpacer.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
