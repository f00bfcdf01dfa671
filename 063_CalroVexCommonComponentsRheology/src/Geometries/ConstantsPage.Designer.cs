namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    partial class ConstantsPage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConstantsPage));
            this.textBoxGapTracking = new System.Windows.Forms.TextBox();
            this.labelGapTrackingUnits = new System.Windows.Forms.Label();
            this.labelGapTracking = new System.Windows.Forms.Label();
            this.textBoxCompliance = new System.Windows.Forms.TextBox();
            this.labelComplianceUnits = new System.Windows.Forms.Label();
            this.labelCompliance = new System.Windows.Forms.Label();
            this.textBoxInertia = new System.Windows.Forms.TextBox();
            this.labelInertiaUnits = new System.Windows.Forms.Label();
            this.labelInertia = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxThermalCompensationMode = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxGapTracking
            // 
            resources.ApplyResources(this.textBoxGapTracking, "textBoxGapTracking");
            this.textBoxGapTracking.Name = "textBoxGapTracking";
            this.textBoxGapTracking.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGapTracking_Validating);
            this.textBoxGapTracking.Validated += new System.EventHandler(this.textBoxGapTracking_Validated);
            // 
            // labelGapTrackingUnits
            // 
            resources.ApplyResources(this.labelGapTrackingUnits, "labelGapTrackingUnits");
            this.labelGapTrackingUnits.Name = "labelGapTrackingUnits";
            // 
            // labelGapTracking
            // 
            resources.ApplyResources(this.labelGapTracking, "labelGapTracking");
            this.labelGapTracking.Name = "labelGapTracking";
            // 
            // textBoxCompliance
            // 
            resources.ApplyResources(this.textBoxCompliance, "textBoxCompliance");
            this.textBoxCompliance.Name = "textBoxCompliance";
            this.textBoxCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxCompliance_Validating);
            this.textBoxCompliance.Validated += new System.EventHandler(this.textBoxCompliance_Validated);
            // 
            // labelComplianceUnits
            // 
            resources.ApplyResources(this.labelComplianceUnits, "labelComplianceUnits");
            this.labelComplianceUnits.Name = "labelComplianceUnits";
            // 
            // labelCompliance
            // 
            resources.ApplyResources(this.labelCompliance, "labelCompliance");
            this.labelCompliance.Name = "labelCompliance";
            // 
            // textBoxInertia
            // 
            resources.ApplyResources(this.textBoxInertia, "textBoxInertia");
            this.textBoxInertia.Name = "textBoxInertia";
            this.textBoxInertia.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxInertia_Validating);
            this.textBoxInertia.Validated += new System.EventHandler(this.textBoxInertia_Validated);
            // 
            // labelInertiaUnits
            // 
            resources.ApplyResources(this.labelInertiaUnits, "labelInertiaUnits");
            this.labelInertiaUnits.Name = "labelInertiaUnits";
            // 
            // labelInertia
            // 
            resources.ApplyResources(this.labelInertia, "labelInertia");
            this.labelInertia.Name = "labelInertia";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // checkBoxThermalCompensationMode
            // 
            resources.ApplyResources(this.checkBoxThermalCompensationMode, "checkBoxThermalCompensationMode");
            this.tableLayoutPanel2.SetColumnSpan(this.checkBoxThermalCompensationMode, 3);
            this.checkBoxThermalCompensationMode.Name = "checkBoxThermalCompensationMode";
            this.checkBoxThermalCompensationMode.UseVisualStyleBackColor = true;
            this.checkBoxThermalCompensationMode.CheckedChanged += new System.EventHandler(this.checkBoxThermalCompensationMode_CheckedChanged);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.labelInertiaUnits, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelComplianceUnits, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.textBoxInertia, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelCompliance, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.textBoxCompliance, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelInertia, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.checkBoxThermalCompensationMode, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelGapTrackingUnits, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.textBoxGapTracking, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelGapTracking, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // ConstantsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ConstantsPage";
            this.Load += new System.EventHandler(this.ConstantsPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox textBoxGapTracking;
        private System.Windows.Forms.Label labelGapTrackingUnits;
        private System.Windows.Forms.Label labelGapTracking;
        private System.Windows.Forms.TextBox textBoxCompliance;
        private System.Windows.Forms.Label labelComplianceUnits;
        private System.Windows.Forms.Label labelCompliance;
        private System.Windows.Forms.TextBox textBoxInertia;
        private System.Windows.Forms.Label labelInertiaUnits;
        private System.Windows.Forms.Label labelInertia;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.CheckBox checkBoxThermalCompensationMode;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
