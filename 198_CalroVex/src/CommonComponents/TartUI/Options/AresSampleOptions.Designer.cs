namespace CalroVex.CommonComponents.TartUI.Options
{
    partial class AresSampleOptions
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresSampleOptions));
            this.aresOptionsPanel1 = new AresOptionsPanel();
            this.optionsBorderBox3 = new CalroVex.Utils.OptionsBorderBox();
            this.materialPropPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.resetMaterialPropertiesButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_SamplePoissonsRatio_E = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Link_ThermalExpansionCoefficient_U = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.Link_SampleFluidDensity_U = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_ThermalExpansionCoefficient_E = new System.Windows.Forms.TextBox();
            this.Link_SampleFluidDensity_E = new System.Windows.Forms.TextBox();
            this.aresOptionsPanel1.SuspendLayout();
            this.materialPropPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // aresOptionsPanel1
            // 
            resources.ApplyResources(this.aresOptionsPanel1, "aresOptionsPanel1");
            this.aresOptionsPanel1.Controls.Add(this.optionsBorderBox3);
            this.aresOptionsPanel1.Controls.Add(this.materialPropPanel);
            this.aresOptionsPanel1.Name = "aresOptionsPanel1";
            this.aresOptionsPanel1.PanelName = null;
            this.aresOptionsPanel1.ParentPanel = null;
            // 
            // optionsBorderBox3
            // 
            resources.ApplyResources(this.optionsBorderBox3, "optionsBorderBox3");
            this.optionsBorderBox3.BackColor = System.Drawing.SystemColors.Window;
            this.optionsBorderBox3.Name = "optionsBorderBox3";
            this.optionsBorderBox3.TabStop = false;
            // 
            // materialPropPanel
            // 
            resources.ApplyResources(this.materialPropPanel, "materialPropPanel");
            this.materialPropPanel.Controls.Add(this.tableLayoutPanel2);
            this.materialPropPanel.Name = "materialPropPanel";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.resetMaterialPropertiesButton, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // resetMaterialPropertiesButton
            // 
            resources.ApplyResources(this.resetMaterialPropertiesButton, "resetMaterialPropertiesButton");
            this.resetMaterialPropertiesButton.Name = "resetMaterialPropertiesButton";
            this.resetMaterialPropertiesButton.UseVisualStyleBackColor = true;
            this.resetMaterialPropertiesButton.Click += new System.EventHandler(this.resetMaterialPropertiesButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_SamplePoissonsRatio_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_ThermalExpansionCoefficient_U, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label16, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_SampleFluidDensity_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_ThermalExpansionCoefficient_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_SampleFluidDensity_E, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_SamplePoissonsRatio_E
            // 
            resources.ApplyResources(this.Link_SamplePoissonsRatio_E, "Link_SamplePoissonsRatio_E");
            this.Link_SamplePoissonsRatio_E.Name = "Link_SamplePoissonsRatio_E";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // Link_ThermalExpansionCoefficient_U
            // 
            resources.ApplyResources(this.Link_ThermalExpansionCoefficient_U, "Link_ThermalExpansionCoefficient_U");
            this.Link_ThermalExpansionCoefficient_U.Name = "Link_ThermalExpansionCoefficient_U";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // Link_SampleFluidDensity_U
            // 
            resources.ApplyResources(this.Link_SampleFluidDensity_U, "Link_SampleFluidDensity_U");
            this.Link_SampleFluidDensity_U.Name = "Link_SampleFluidDensity_U";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_ThermalExpansionCoefficient_E
            // 
            resources.ApplyResources(this.Link_ThermalExpansionCoefficient_E, "Link_ThermalExpansionCoefficient_E");
            this.Link_ThermalExpansionCoefficient_E.Name = "Link_ThermalExpansionCoefficient_E";
            // 
            // Link_SampleFluidDensity_E
            // 
            resources.ApplyResources(this.Link_SampleFluidDensity_E, "Link_SampleFluidDensity_E");
            this.Link_SampleFluidDensity_E.Name = "Link_SampleFluidDensity_E";
            // 
            // AresSampleOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.aresOptionsPanel1);
            this.Name = "AresSampleOptions";
            this.aresOptionsPanel1.ResumeLayout(false);
            this.aresOptionsPanel1.PerformLayout();
            this.materialPropPanel.ResumeLayout(false);
            this.materialPropPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private AresOptionsPanel aresOptionsPanel1;
        private System.Windows.Forms.Panel materialPropPanel;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label16;
        private CalroVex.Utils.OptionsBorderBox optionsBorderBox3;
        private System.Windows.Forms.TextBox Link_SampleFluidDensity_E;
        private System.Windows.Forms.TextBox Link_SamplePoissonsRatio_E;
        private System.Windows.Forms.Label Link_SampleFluidDensity_U;
        private System.Windows.Forms.Button resetMaterialPropertiesButton;
        private System.Windows.Forms.Label Link_ThermalExpansionCoefficient_U;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox Link_ThermalExpansionCoefficient_E;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    }
}
