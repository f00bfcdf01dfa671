namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
  partial class TransientTestSettingsForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      this.DisposeMain ();

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransientTestSettingsForm));
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.formHeader = new CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms();
      this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.controlForcePanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ProcedureStrainRampCntrlParameter__1 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureStrainRampCntrlParameter__0 = new System.Windows.Forms.RadioButton();
      this.controlHenckyStrainPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ProcedureStrainRampCntrlParameter_1 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureStrainRampCntrlParameter_0 = new System.Windows.Forms.RadioButton();
      this.controlStrainPanel = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ProcedureStrainRampCntrlParameter___1 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureStrainRampCntrlParameter___0 = new System.Windows.Forms.RadioButton();
      this.zeroTimingSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
      this.zeroTimingPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label8 = new System.Windows.Forms.Label();
      this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ProcedureDMAAcqZeroMode_0 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureDMAAcqZeroMode_1 = new System.Windows.Forms.RadioButton();
      this.dataSamplingModeSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
      this.dataSamplingModePanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label2 = new System.Windows.Forms.Label();
      this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
      this.Link_ProcedureSamplingRateType_1 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureSamplingRateType_2 = new System.Windows.Forms.RadioButton();
      this.Link_ProcedureSamplingRateType_0 = new System.Windows.Forms.RadioButton();
      this.dataAcquisitionSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
      this.dataAcquisitionPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label3 = new System.Windows.Forms.Label();
      this.Link_ProcedureMeasureAgainAfterEquil_D = new System.Windows.Forms.CheckBox();
      this.buttonsPanel = new System.Windows.Forms.TableLayoutPanel();
      this.cancelButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.tableLayoutPanel1.SuspendLayout();
      this.mainPanel.SuspendLayout();
      this.controlForcePanel.SuspendLayout();
      this.controlHenckyStrainPanel.SuspendLayout();
      this.controlStrainPanel.SuspendLayout();
      this.zeroTimingPanel.SuspendLayout();
      this.tableLayoutPanel3.SuspendLayout();
      this.dataSamplingModePanel.SuspendLayout();
      this.tableLayoutPanel4.SuspendLayout();
      this.dataAcquisitionPanel.SuspendLayout();
      this.buttonsPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.formHeader, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.mainPanel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // formHeader
      // 
      resources.ApplyResources(this.formHeader, "formHeader");
      this.formHeader.Image = ((System.Drawing.Image)(resources.GetObject("formHeader.Image")));
      this.formHeader.Label = "Test Settings";
      this.formHeader.Name = "formHeader";
      this.formHeader.TabStop = false;
      // 
      // mainPanel
      // 
      resources.ApplyResources(this.mainPanel, "mainPanel");
      this.mainPanel.Controls.Add(this.label1);
      this.mainPanel.Controls.Add(this.controlForcePanel);
      this.mainPanel.Controls.Add(this.controlHenckyStrainPanel);
      this.mainPanel.Controls.Add(this.controlStrainPanel);
      this.mainPanel.Controls.Add(this.zeroTimingSeparator);
      this.mainPanel.Controls.Add(this.zeroTimingPanel);
      this.mainPanel.Controls.Add(this.dataSamplingModeSeparator);
      this.mainPanel.Controls.Add(this.dataSamplingModePanel);
      this.mainPanel.Controls.Add(this.dataAcquisitionSeparator);
      this.mainPanel.Controls.Add(this.dataAcquisitionPanel);
      this.mainPanel.Name = "mainPanel";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // controlForcePanel
      // 
      resources.ApplyResources(this.controlForcePanel, "controlForcePanel");
      this.controlForcePanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter__1, 1, 0);
      this.controlForcePanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter__0, 0, 0);
      this.controlForcePanel.Name = "controlForcePanel";
      // 
      // Link_ProcedureStrainRampCntrlParameter__1
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter__1, "Link_ProcedureStrainRampCntrlParameter__1");
      this.Link_ProcedureStrainRampCntrlParameter__1.Name = "Link_ProcedureStrainRampCntrlParameter__1";
      this.Link_ProcedureStrainRampCntrlParameter__1.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter__1.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureStrainRampCntrlParameter__0
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter__0, "Link_ProcedureStrainRampCntrlParameter__0");
      this.Link_ProcedureStrainRampCntrlParameter__0.Name = "Link_ProcedureStrainRampCntrlParameter__0";
      this.Link_ProcedureStrainRampCntrlParameter__0.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter__0.UseVisualStyleBackColor = true;
      // 
      // controlHenckyStrainPanel
      // 
      resources.ApplyResources(this.controlHenckyStrainPanel, "controlHenckyStrainPanel");
      this.controlHenckyStrainPanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter_1, 1, 0);
      this.controlHenckyStrainPanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter_0, 0, 0);
      this.controlHenckyStrainPanel.Name = "controlHenckyStrainPanel";
      // 
      // Link_ProcedureStrainRampCntrlParameter_1
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter_1, "Link_ProcedureStrainRampCntrlParameter_1");
      this.Link_ProcedureStrainRampCntrlParameter_1.Name = "Link_ProcedureStrainRampCntrlParameter_1";
      this.Link_ProcedureStrainRampCntrlParameter_1.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter_1.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureStrainRampCntrlParameter_0
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter_0, "Link_ProcedureStrainRampCntrlParameter_0");
      this.Link_ProcedureStrainRampCntrlParameter_0.Name = "Link_ProcedureStrainRampCntrlParameter_0";
      this.Link_ProcedureStrainRampCntrlParameter_0.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter_0.UseVisualStyleBackColor = true;
      // 
      // controlStrainPanel
      // 
      resources.ApplyResources(this.controlStrainPanel, "controlStrainPanel");
      this.controlStrainPanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter___1, 1, 0);
      this.controlStrainPanel.Controls.Add(this.Link_ProcedureStrainRampCntrlParameter___0, 0, 0);
      this.controlStrainPanel.Name = "controlStrainPanel";
      // 
      // Link_ProcedureStrainRampCntrlParameter___1
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter___1, "Link_ProcedureStrainRampCntrlParameter___1");
      this.Link_ProcedureStrainRampCntrlParameter___1.Name = "Link_ProcedureStrainRampCntrlParameter___1";
      this.Link_ProcedureStrainRampCntrlParameter___1.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter___1.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureStrainRampCntrlParameter___0
      // 
      resources.ApplyResources(this.Link_ProcedureStrainRampCntrlParameter___0, "Link_ProcedureStrainRampCntrlParameter___0");
      this.Link_ProcedureStrainRampCntrlParameter___0.Name = "Link_ProcedureStrainRampCntrlParameter___0";
      this.Link_ProcedureStrainRampCntrlParameter___0.TabStop = true;
      this.Link_ProcedureStrainRampCntrlParameter___0.UseVisualStyleBackColor = true;
      // 
      // zeroTimingSeparator
      // 
      resources.ApplyResources(this.zeroTimingSeparator, "zeroTimingSeparator");
      this.zeroTimingSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
      this.zeroTimingSeparator.Name = "zeroTimingSeparator";
      // 
      // zeroTimingPanel
      // 
      resources.ApplyResources(this.zeroTimingPanel, "zeroTimingPanel");
      this.zeroTimingPanel.Controls.Add(this.label8);
      this.zeroTimingPanel.Controls.Add(this.tableLayoutPanel3);
      this.zeroTimingPanel.Name = "zeroTimingPanel";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // tableLayoutPanel3
      // 
      resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
      this.tableLayoutPanel3.Controls.Add(this.Link_ProcedureDMAAcqZeroMode_0, 2, 0);
      this.tableLayoutPanel3.Controls.Add(this.Link_ProcedureDMAAcqZeroMode_1, 0, 0);
      this.tableLayoutPanel3.Name = "tableLayoutPanel3";
      // 
      // Link_ProcedureDMAAcqZeroMode_0
      // 
      resources.ApplyResources(this.Link_ProcedureDMAAcqZeroMode_0, "Link_ProcedureDMAAcqZeroMode_0");
      this.Link_ProcedureDMAAcqZeroMode_0.Name = "Link_ProcedureDMAAcqZeroMode_0";
      this.Link_ProcedureDMAAcqZeroMode_0.TabStop = true;
      this.Link_ProcedureDMAAcqZeroMode_0.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureDMAAcqZeroMode_1
      // 
      resources.ApplyResources(this.Link_ProcedureDMAAcqZeroMode_1, "Link_ProcedureDMAAcqZeroMode_1");
      this.Link_ProcedureDMAAcqZeroMode_1.Name = "Link_ProcedureDMAAcqZeroMode_1";
      this.Link_ProcedureDMAAcqZeroMode_1.TabStop = true;
      this.Link_ProcedureDMAAcqZeroMode_1.UseVisualStyleBackColor = true;
      // 
      // dataSamplingModeSeparator
      // 
      resources.ApplyResources(this.dataSamplingModeSeparator, "dataSamplingModeSeparator");
      this.dataSamplingModeSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
      this.dataSamplingModeSeparator.Name = "dataSamplingModeSeparator";
      // 
      // dataSamplingModePanel
      // 
      resources.ApplyResources(this.dataSamplingModePanel, "dataSamplingModePanel");
      this.dataSamplingModePanel.Controls.Add(this.label2);
      this.dataSamplingModePanel.Controls.Add(this.tableLayoutPanel4);
      this.dataSamplingModePanel.Name = "dataSamplingModePanel";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tableLayoutPanel4
      // 
      resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
      this.tableLayoutPanel4.Controls.Add(this.Link_ProcedureSamplingRateType_1, 0, 0);
      this.tableLayoutPanel4.Controls.Add(this.Link_ProcedureSamplingRateType_2, 1, 0);
      this.tableLayoutPanel4.Controls.Add(this.Link_ProcedureSamplingRateType_0, 0, 0);
      this.tableLayoutPanel4.Name = "tableLayoutPanel4";
      // 
      // Link_ProcedureSamplingRateType_1
      // 
      resources.ApplyResources(this.Link_ProcedureSamplingRateType_1, "Link_ProcedureSamplingRateType_1");
      this.Link_ProcedureSamplingRateType_1.Name = "Link_ProcedureSamplingRateType_1";
      this.Link_ProcedureSamplingRateType_1.TabStop = true;
      this.Link_ProcedureSamplingRateType_1.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureSamplingRateType_2
      // 
      resources.ApplyResources(this.Link_ProcedureSamplingRateType_2, "Link_ProcedureSamplingRateType_2");
      this.Link_ProcedureSamplingRateType_2.Name = "Link_ProcedureSamplingRateType_2";
      this.Link_ProcedureSamplingRateType_2.TabStop = true;
      this.Link_ProcedureSamplingRateType_2.UseVisualStyleBackColor = true;
      // 
      // Link_ProcedureSamplingRateType_0
      // 
      resources.ApplyResources(this.Link_ProcedureSamplingRateType_0, "Link_ProcedureSamplingRateType_0");
      this.Link_ProcedureSamplingRateType_0.Name = "Link_ProcedureSamplingRateType_0";
      this.Link_ProcedureSamplingRateType_0.TabStop = true;
      this.Link_ProcedureSamplingRateType_0.UseVisualStyleBackColor = true;
      // 
      // dataAcquisitionSeparator
      // 
      resources.ApplyResources(this.dataAcquisitionSeparator, "dataAcquisitionSeparator");
      this.dataAcquisitionSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
      this.dataAcquisitionSeparator.Name = "dataAcquisitionSeparator";
      // 
      // dataAcquisitionPanel
      // 
      resources.ApplyResources(this.dataAcquisitionPanel, "dataAcquisitionPanel");
      this.dataAcquisitionPanel.Controls.Add(this.label3);
      this.dataAcquisitionPanel.Controls.Add(this.Link_ProcedureMeasureAgainAfterEquil_D);
      this.dataAcquisitionPanel.Name = "dataAcquisitionPanel";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // Link_ProcedureMeasureAgainAfterEquil_D
      // 
      resources.ApplyResources(this.Link_ProcedureMeasureAgainAfterEquil_D, "Link_ProcedureMeasureAgainAfterEquil_D");
      this.Link_ProcedureMeasureAgainAfterEquil_D.Name = "Link_ProcedureMeasureAgainAfterEquil_D";
      this.Link_ProcedureMeasureAgainAfterEquil_D.UseVisualStyleBackColor = true;
      // 
      // buttonsPanel
      // 
      resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
      this.buttonsPanel.Controls.Add(this.cancelButton, 1, 0);
      this.buttonsPanel.Controls.Add(this.okButton, 0, 0);
      this.buttonsPanel.Name = "buttonsPanel";
      // 
      // cancelButton
      // 
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // TransientTestSettingsForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.tableLayoutPanel1);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TransientTestSettingsForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Load += new System.EventHandler(this.TestSettingsForm_Load);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.mainPanel.ResumeLayout(false);
      this.mainPanel.PerformLayout();
      this.controlForcePanel.ResumeLayout(false);
      this.controlForcePanel.PerformLayout();
      this.controlHenckyStrainPanel.ResumeLayout(false);
      this.controlHenckyStrainPanel.PerformLayout();
      this.controlStrainPanel.ResumeLayout(false);
      this.controlStrainPanel.PerformLayout();
      this.zeroTimingPanel.ResumeLayout(false);
      this.zeroTimingPanel.PerformLayout();
      this.tableLayoutPanel3.ResumeLayout(false);
      this.tableLayoutPanel3.PerformLayout();
      this.dataSamplingModePanel.ResumeLayout(false);
      this.dataSamplingModePanel.PerformLayout();
      this.tableLayoutPanel4.ResumeLayout(false);
      this.tableLayoutPanel4.PerformLayout();
      this.dataAcquisitionPanel.ResumeLayout(false);
      this.dataAcquisitionPanel.PerformLayout();
      this.buttonsPanel.ResumeLayout(false);
      this.buttonsPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms formHeader;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.FlowLayoutPanel mainPanel;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter_0;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter_1;
    private System.Windows.Forms.FlowLayoutPanel dataSamplingModePanel;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.RadioButton Link_ProcedureSamplingRateType_0;
    private System.Windows.Forms.RadioButton Link_ProcedureSamplingRateType_2;
    private System.Windows.Forms.FlowLayoutPanel dataAcquisitionPanel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox Link_ProcedureMeasureAgainAfterEquil_D;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.TableLayoutPanel controlHenckyStrainPanel;
    private System.Windows.Forms.TableLayoutPanel controlForcePanel;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter__1;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter__0;
    private System.Windows.Forms.TableLayoutPanel controlStrainPanel;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter___1;
    private System.Windows.Forms.RadioButton Link_ProcedureStrainRampCntrlParameter___0;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    private System.Windows.Forms.RadioButton Link_ProcedureSamplingRateType_1;
    private System.Windows.Forms.FlowLayoutPanel zeroTimingPanel;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
    private System.Windows.Forms.RadioButton Link_ProcedureDMAAcqZeroMode_0;
    private System.Windows.Forms.RadioButton Link_ProcedureDMAAcqZeroMode_1;
    private System.Windows.Forms.TableLayoutPanel buttonsPanel;
    private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine zeroTimingSeparator;
    private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine dataSamplingModeSeparator;
    private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine dataAcquisitionSeparator;
  }
}
