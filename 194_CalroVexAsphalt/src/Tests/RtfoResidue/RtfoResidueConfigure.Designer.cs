namespace CalroVex.Asphalt.Tests.RtfoResidue
{
    partial class RtfoResidueConfigure
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RtfoResidueConfigure));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.Link_AsphaltTrimGapOffsetUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTrimGapOffset_U = new System.Windows.Forms.Label();
            this.Link_AsphaltTrimGapOffset_E = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTimeUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltEquilibrationTime_U = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTime_E = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltTemperatureStep_U = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltResetTemperature_E = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_AsphaltPromptForAdditionalTemperatures_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTemperatureStep_E = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_AsphaltPromptNumberOfTests_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltNumberOfTests_E = new System.Windows.Forms.TextBox();
            this.numberOfTestsTypePanel = new System.Windows.Forms.Panel();
            this.Link_AsphaltNumberOfTestsType_1 = new System.Windows.Forms.RadioButton();
            this.Link_AsphaltNumberOfTestsType_0 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.temperatureRangeAndSampleConfigure = new AsphaltAdd.TemperatureRangeAndSampleConfigure();
            this.mainPanel.SuspendLayout();
            this.numberOfTestsTypePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.temperatureRangeAndSampleConfigure);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffsetUseCommon_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_E);
            this.mainPanel.Controls.Add(this.label10);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTimeUseCommon_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_E);
            this.mainPanel.Controls.Add(this.label8);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_E);
            this.mainPanel.Controls.Add(this.label4);
            this.mainPanel.Controls.Add(this.Link_AsphaltPromptForAdditionalTemperatures_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_E);
            this.mainPanel.Controls.Add(this.label3);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_E);
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.Link_AsphaltPromptNumberOfTests_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltNumberOfTests_E);
            this.mainPanel.Controls.Add(this.numberOfTestsTypePanel);
            this.mainPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // Link_AsphaltTrimGapOffsetUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffsetUseCommon_E, "Link_AsphaltTrimGapOffsetUseCommon_E");
            this.Link_AsphaltTrimGapOffsetUseCommon_E.Name = "Link_AsphaltTrimGapOffsetUseCommon_E";
            this.Link_AsphaltTrimGapOffsetUseCommon_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltTrimGapOffset_U
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_U, "Link_AsphaltTrimGapOffset_U");
            this.Link_AsphaltTrimGapOffset_U.Name = "Link_AsphaltTrimGapOffset_U";
            // 
            // Link_AsphaltTrimGapOffset_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_E, "Link_AsphaltTrimGapOffset_E");
            this.Link_AsphaltTrimGapOffset_E.Name = "Link_AsphaltTrimGapOffset_E";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Link_AsphaltEquilibrationTimeUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTimeUseCommon_E, "Link_AsphaltEquilibrationTimeUseCommon_E");
            this.Link_AsphaltEquilibrationTimeUseCommon_E.Name = "Link_AsphaltEquilibrationTimeUseCommon_E";
            this.Link_AsphaltEquilibrationTimeUseCommon_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltEquilibrationTime_U
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_U, "Link_AsphaltEquilibrationTime_U");
            this.Link_AsphaltEquilibrationTime_U.Name = "Link_AsphaltEquilibrationTime_U";
            // 
            // Link_AsphaltEquilibrationTime_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_E, "Link_AsphaltEquilibrationTime_E");
            this.Link_AsphaltEquilibrationTime_E.Name = "Link_AsphaltEquilibrationTime_E";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Link_AsphaltResetTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_U, "Link_AsphaltResetTemperature_U");
            this.Link_AsphaltResetTemperature_U.Name = "Link_AsphaltResetTemperature_U";
            // 
            // Link_AsphaltTemperatureStep_U
            // 
            resources.ApplyResources(this.Link_AsphaltTemperatureStep_U, "Link_AsphaltTemperatureStep_U");
            this.Link_AsphaltTemperatureStep_U.Name = "Link_AsphaltTemperatureStep_U";
            // 
            // Link_AsphaltInitialTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_U, "Link_AsphaltInitialTemperature_U");
            this.Link_AsphaltInitialTemperature_U.Name = "Link_AsphaltInitialTemperature_U";
            // 
            // Link_AsphaltResetTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperatureShow_E, "Link_AsphaltResetTemperatureShow_E");
            this.Link_AsphaltResetTemperatureShow_E.Name = "Link_AsphaltResetTemperatureShow_E";
            this.Link_AsphaltResetTemperatureShow_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltResetTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_E, "Link_AsphaltResetTemperature_E");
            this.Link_AsphaltResetTemperature_E.Name = "Link_AsphaltResetTemperature_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_AsphaltPromptForAdditionalTemperatures_E
            // 
            resources.ApplyResources(this.Link_AsphaltPromptForAdditionalTemperatures_E, "Link_AsphaltPromptForAdditionalTemperatures_E");
            this.Link_AsphaltPromptForAdditionalTemperatures_E.Name = "Link_AsphaltPromptForAdditionalTemperatures_E";
            this.Link_AsphaltPromptForAdditionalTemperatures_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltTemperatureStep_E
            // 
            resources.ApplyResources(this.Link_AsphaltTemperatureStep_E, "Link_AsphaltTemperatureStep_E");
            this.Link_AsphaltTemperatureStep_E.Name = "Link_AsphaltTemperatureStep_E";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_AsphaltInitialTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperatureShow_E, "Link_AsphaltInitialTemperatureShow_E");
            this.Link_AsphaltInitialTemperatureShow_E.Name = "Link_AsphaltInitialTemperatureShow_E";
            this.Link_AsphaltInitialTemperatureShow_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltInitialTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_E, "Link_AsphaltInitialTemperature_E");
            this.Link_AsphaltInitialTemperature_E.Name = "Link_AsphaltInitialTemperature_E";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_AsphaltPromptNumberOfTests_E
            // 
            resources.ApplyResources(this.Link_AsphaltPromptNumberOfTests_E, "Link_AsphaltPromptNumberOfTests_E");
            this.Link_AsphaltPromptNumberOfTests_E.Name = "Link_AsphaltPromptNumberOfTests_E";
            this.Link_AsphaltPromptNumberOfTests_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltNumberOfTests_E
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTests_E, "Link_AsphaltNumberOfTests_E");
            this.Link_AsphaltNumberOfTests_E.Name = "Link_AsphaltNumberOfTests_E";
            // 
            // numberOfTestsTypePanel
            // 
            this.numberOfTestsTypePanel.Controls.Add(this.Link_AsphaltNumberOfTestsType_1);
            this.numberOfTestsTypePanel.Controls.Add(this.Link_AsphaltNumberOfTestsType_0);
            resources.ApplyResources(this.numberOfTestsTypePanel, "numberOfTestsTypePanel");
            this.numberOfTestsTypePanel.Name = "numberOfTestsTypePanel";
            // 
            // Link_AsphaltNumberOfTestsType_1
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTestsType_1, "Link_AsphaltNumberOfTestsType_1");
            this.Link_AsphaltNumberOfTestsType_1.Name = "Link_AsphaltNumberOfTestsType_1";
            this.Link_AsphaltNumberOfTestsType_1.TabStop = true;
            this.Link_AsphaltNumberOfTestsType_1.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltNumberOfTestsType_0
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTestsType_0, "Link_AsphaltNumberOfTestsType_0");
            this.Link_AsphaltNumberOfTestsType_0.Name = "Link_AsphaltNumberOfTestsType_0";
            this.Link_AsphaltNumberOfTestsType_0.TabStop = true;
            this.Link_AsphaltNumberOfTestsType_0.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // temperatureRangeAndSampleConfigure
            // 
            resources.ApplyResources(this.temperatureRangeAndSampleConfigure, "temperatureRangeAndSampleConfigure");
            this.temperatureRangeAndSampleConfigure.Name = "temperatureRangeAndSampleConfigure";
            // 
            // RtfoResidueConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "RtfoResidueConfigure";
            this.Load += new System.EventHandler(this.RtfoResidueConfigure_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.numberOfTestsTypePanel.ResumeLayout(false);
            this.numberOfTestsTypePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.CheckBox Link_AsphaltTrimGapOffsetUseCommon_E;
        private System.Windows.Forms.Label Link_AsphaltTrimGapOffset_U;
        private System.Windows.Forms.TextBox Link_AsphaltTrimGapOffset_E;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox Link_AsphaltEquilibrationTimeUseCommon_E;
        private System.Windows.Forms.Label Link_AsphaltEquilibrationTime_U;
        private System.Windows.Forms.TextBox Link_AsphaltEquilibrationTime_E;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label Link_AsphaltResetTemperature_U;
        private System.Windows.Forms.Label Link_AsphaltTemperatureStep_U;
        private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
        private System.Windows.Forms.CheckBox Link_AsphaltResetTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltResetTemperature_E;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox Link_AsphaltPromptForAdditionalTemperatures_E;
        private System.Windows.Forms.TextBox Link_AsphaltTemperatureStep_E;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox Link_AsphaltInitialTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox Link_AsphaltPromptNumberOfTests_E;
        private System.Windows.Forms.TextBox Link_AsphaltNumberOfTests_E;
        private System.Windows.Forms.Panel numberOfTestsTypePanel;
        private System.Windows.Forms.RadioButton Link_AsphaltNumberOfTestsType_1;
        private System.Windows.Forms.RadioButton Link_AsphaltNumberOfTestsType_0;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private AsphaltAdd.TemperatureRangeAndSampleConfigure temperatureRangeAndSampleConfigure;
    }
}
