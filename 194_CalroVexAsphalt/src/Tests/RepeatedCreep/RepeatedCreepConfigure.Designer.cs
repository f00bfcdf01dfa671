namespace CalroVex.Asphalt.Tests.RepeatedCreep
{
    partial class RepeatedCreepConfigure
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RepeatedCreepConfigure));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.temperatureRangeAndSampleConfigure = new AsphaltAdd.TemperatureRangeAndSampleConfigure();
            this.Link_AsphaltTrimGapOffsetUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTrimGapOffset_U = new System.Windows.Forms.Label();
            this.Link_AsphaltTrimGapOffset_E = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTimeUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltEquilibrationTime_U = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTime_E = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltResetTemperature_E = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Link_AsphaltMSCR100MPaCycles_0 = new System.Windows.Forms.RadioButton();
            this.Link_AsphaltMSCR100MPaCycles_1 = new System.Windows.Forms.RadioButton();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.groupBox1);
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
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_E);
            this.mainPanel.Controls.Add(this.label4);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_E);
            this.mainPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // temperatureRangeAndSampleConfigure
            // 
            resources.ApplyResources(this.temperatureRangeAndSampleConfigure, "temperatureRangeAndSampleConfigure");
            this.temperatureRangeAndSampleConfigure.Limits = null;
            this.temperatureRangeAndSampleConfigure.Name = "temperatureRangeAndSampleConfigure";
            this.temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = new System.Guid("00000000-0000-0000-0000-000000000000");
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
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Link_AsphaltMSCR100MPaCycles_1);
            this.groupBox1.Controls.Add(this.Link_AsphaltMSCR100MPaCycles_0);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // Link_AsphaltMSCR100MPaCycles_0
            // 
            resources.ApplyResources(this.Link_AsphaltMSCR100MPaCycles_0, "Link_AsphaltMSCR100MPaCycles_0");
            this.Link_AsphaltMSCR100MPaCycles_0.Name = "Link_AsphaltMSCR100MPaCycles_0";
            this.Link_AsphaltMSCR100MPaCycles_0.TabStop = true;
            this.Link_AsphaltMSCR100MPaCycles_0.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltMSCR100MPaCycles_1
            // 
            resources.ApplyResources(this.Link_AsphaltMSCR100MPaCycles_1, "Link_AsphaltMSCR100MPaCycles_1");
            this.Link_AsphaltMSCR100MPaCycles_1.Name = "Link_AsphaltMSCR100MPaCycles_1";
            this.Link_AsphaltMSCR100MPaCycles_1.TabStop = true;
            this.Link_AsphaltMSCR100MPaCycles_1.UseVisualStyleBackColor = true;
            // 
            // RepeatedCreepConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "RepeatedCreepConfigure";
            this.Load += new System.EventHandler(this.RepeatedCreepConfigure_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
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
        private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
        private System.Windows.Forms.CheckBox Link_AsphaltResetTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltResetTemperature_E;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox Link_AsphaltInitialTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private AsphaltAdd.TemperatureRangeAndSampleConfigure temperatureRangeAndSampleConfigure;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton Link_AsphaltMSCR100MPaCycles_1;
        private System.Windows.Forms.RadioButton Link_AsphaltMSCR100MPaCycles_0;
    }
}
