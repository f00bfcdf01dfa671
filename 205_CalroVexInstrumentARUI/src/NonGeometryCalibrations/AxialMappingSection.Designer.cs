using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.InstrumentARUI.Panels;
using CalroVex.Misc.CustomControls;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
  /// <summary>
  /// Class for the Axial Mapping Section panel
  /// </summary>
  public partial class AxialMappingSection
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">Whether to dispose</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "components", Justification = "Not worth fixing right now. See and work item 30119 for info on how to fix")]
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AxialMappingSection));
      this.controlExpanderStoreAlignment = new CalroVex.Misc.CustomControls.ControlExpander();
      this.panelCalibrationStoreAlignment = new System.Windows.Forms.FlowLayoutPanel();
      this.promptStoreAlignment = new System.Windows.Forms.Label();
      this.checkBoxTareGap = new System.Windows.Forms.CheckBox();
      this.buttonsPanelStoreAlignment = new System.Windows.Forms.FlowLayoutPanel();
      this.calibrateButtonStoreAlignment = new System.Windows.Forms.Button();
      this.cancelButtonStoreAlignment = new System.Windows.Forms.Button();
      this.panelLocalValues = new System.Windows.Forms.FlowLayoutPanel();
      this.panelCalibrationDate = new System.Windows.Forms.FlowLayoutPanel();
      this.label1 = new System.Windows.Forms.Label();
      this.Link_ArLastCalibrationDate_E = new System.Windows.Forms.Label();
      this.panelGeometry = new System.Windows.Forms.FlowLayoutPanel();
      this.panelAlignmentDate = new System.Windows.Forms.FlowLayoutPanel();
      this.label2 = new System.Windows.Forms.Label();
      this.labelHeadAlignmentDate = new System.Windows.Forms.Label();
      this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
      this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
      this.controlExpanderExistingAlignment = new CalroVex.Misc.CustomControls.ControlExpander();
      this.panelCalibrationExistingAlignment = new System.Windows.Forms.FlowLayoutPanel();
      this.promptExistingAlignment = new System.Windows.Forms.Label();
      this.axialMappingControlExistingAlignment = new CalroVex.InstrumentARUI.Panels.AxialMappingControl();
      this.buttonsPanelExistingAlignment = new System.Windows.Forms.FlowLayoutPanel();
      this.calibrateButtonExistingAlignment = new System.Windows.Forms.Button();
      this.cancelButtonExistingAlignment = new System.Windows.Forms.Button();
      this.panelCalibrationStoreAlignment.SuspendLayout();
      this.buttonsPanelStoreAlignment.SuspendLayout();
      this.panelLocalValues.SuspendLayout();
      this.panelCalibrationDate.SuspendLayout();
      this.panelAlignmentDate.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
      this.panelMain.SuspendLayout();
      this.panelCalibrationExistingAlignment.SuspendLayout();
      this.buttonsPanelExistingAlignment.SuspendLayout();
      this.SuspendLayout();
      // 
      // controlExpanderStoreAlignment
      // 
      this.controlExpanderStoreAlignment.AttachedPanel = this.panelCalibrationStoreAlignment;
      resources.ApplyResources(this.controlExpanderStoreAlignment, "controlExpanderStoreAlignment");
      this.controlExpanderStoreAlignment.BackColor = System.Drawing.Color.Transparent;
      this.controlExpanderStoreAlignment.ExclusiveOpen = true;
      this.controlExpanderStoreAlignment.ExpandedState = true;
      this.controlExpanderStoreAlignment.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
      this.controlExpanderStoreAlignment.ForwardFocus = false;
      this.controlExpanderStoreAlignment.Name = "controlExpanderStoreAlignment";
      this.controlExpanderStoreAlignment.SimpleExpander = true;
      // 
      // panelCalibrationStoreAlignment
      //       
      resources.ApplyResources(this.panelCalibrationStoreAlignment, "panelCalibrationStoreAlignment");
      this.panelCalibrationStoreAlignment.Controls.Add(this.promptStoreAlignment);
      this.panelCalibrationStoreAlignment.Controls.Add(this.checkBoxTareGap);
      this.panelCalibrationStoreAlignment.Controls.Add(this.buttonsPanelStoreAlignment);
      this.panelCalibrationStoreAlignment.Name = "panelCalibrationStoreAlignment";
      this.panelCalibrationStoreAlignment.VisibleChanged += new System.EventHandler(this.panelCalibrationStoreAlignment_VisibleChanged);
      // 
      // promptStoreAlignment
      // 
      resources.ApplyResources(this.promptStoreAlignment, "promptStoreAlignment");
      this.promptStoreAlignment.Name = "promptStoreAlignment";
      // 
      // checkBoxTareGap
      // 
      resources.ApplyResources(this.checkBoxTareGap, "checkBoxTareGap");
      this.checkBoxTareGap.Checked = true;
      this.checkBoxTareGap.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxTareGap.Name = "checkBoxTareGap";
      this.checkBoxTareGap.UseVisualStyleBackColor = true;
      // 
      // buttonsPanelStoreAlignment
      // 
      resources.ApplyResources(this.buttonsPanelStoreAlignment, "buttonsPanelStoreAlignment");
      this.buttonsPanelStoreAlignment.Controls.Add(this.calibrateButtonStoreAlignment);
      this.buttonsPanelStoreAlignment.Controls.Add(this.cancelButtonStoreAlignment);
      this.buttonsPanelStoreAlignment.Name = "buttonsPanelStoreAlignment";
                  // 
      // calibrateButtonStoreAlignment
      //
      resources.ApplyResources(this.calibrateButtonStoreAlignment, "calibrateButtonStoreAlignment");
      this.calibrateButtonStoreAlignment.Name = "calibrateButtonStoreAlignment";
      this.calibrateButtonStoreAlignment.UseVisualStyleBackColor = true;
      this.calibrateButtonStoreAlignment.Click += new System.EventHandler(this.CalibrateButtonStoreAlignmentClick);
      // 
      // cancelButtonStoreAlignment
      // 
      resources.ApplyResources(this.cancelButtonStoreAlignment, "cancelButtonStoreAlignment");
      this.cancelButtonStoreAlignment.Name = "cancelButtonStoreAlignment";
      this.cancelButtonStoreAlignment.UseVisualStyleBackColor = true;
      this.cancelButtonStoreAlignment.Click += new System.EventHandler(this.CancelButtonClick);
      // 
      // panelLocalValues
      // 
      resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
      this.panelLocalValues.Controls.Add(this.panelCalibrationDate);
      this.panelLocalValues.Controls.Add(this.panelGeometry);
      this.panelLocalValues.Controls.Add(this.panelAlignmentDate);
      this.panelLocalValues.Name = "panelLocalValues";
      // 
      // panelCalibrationDate
      // 
      resources.ApplyResources(this.panelCalibrationDate, "panelCalibrationDate");
      this.panelCalibrationDate.Controls.Add(this.label1);
      this.panelCalibrationDate.Controls.Add(this.Link_ArLastCalibrationDate_E);
      this.panelCalibrationDate.Name = "panelCalibrationDate";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // Link_ArLastCalibrationDate_E
      // 
      resources.ApplyResources(this.Link_ArLastCalibrationDate_E, "Link_ArLastCalibrationDate_E");
      this.Link_ArLastCalibrationDate_E.Name = "Link_ArLastCalibrationDate_E";
      // 
      // panelGeometry
      // 
      resources.ApplyResources(this.panelGeometry, "panelGeometry");
      this.panelGeometry.Name = "panelGeometry";
      // 
      // panelAlignmentDate
      // 
      resources.ApplyResources(this.panelAlignmentDate, "panelAlignmentDate");
      this.panelAlignmentDate.Controls.Add(this.label2);
      this.panelAlignmentDate.Controls.Add(this.labelHeadAlignmentDate);
      this.panelAlignmentDate.Name = "panelAlignmentDate";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // labelHeadAlignmentDate
      // 
      resources.ApplyResources(this.labelHeadAlignmentDate, "labelHeadAlignmentDate");
      this.labelHeadAlignmentDate.Name = "labelHeadAlignmentDate";
      // 
      // errorProvider1
      // 
      this.errorProvider1.ContainerControl = this;
      // 
      // panelMain
      // 
      resources.ApplyResources(this.panelMain, "panelMain");
      this.panelMain.Controls.Add(this.panelLocalValues);
      this.panelMain.Controls.Add(this.controlExpanderStoreAlignment);
      this.panelMain.Controls.Add(this.panelCalibrationStoreAlignment);
      this.panelMain.Controls.Add(this.controlExpanderExistingAlignment);
      this.panelMain.Controls.Add(this.panelCalibrationExistingAlignment);
      this.panelMain.Name = "panelMain";
      // 
      // controlExpanderExistingAlignment
      // 
      this.controlExpanderExistingAlignment.AttachedPanel = this.panelCalibrationExistingAlignment;
      resources.ApplyResources(this.controlExpanderExistingAlignment, "controlExpanderExistingAlignment");
      this.controlExpanderExistingAlignment.BackColor = System.Drawing.Color.Transparent;
      this.controlExpanderExistingAlignment.ExclusiveOpen = true;
      this.controlExpanderExistingAlignment.ExpandedState = true;
      this.controlExpanderExistingAlignment.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
      this.controlExpanderExistingAlignment.ForwardFocus = false;
      this.controlExpanderExistingAlignment.Name = "controlExpanderExistingAlignment";
      this.controlExpanderExistingAlignment.SimpleExpander = true;
      this.controlExpanderExistingAlignment.ExpandedStateChanged += new System.EventHandler(this.ExpanderExistingAlignmentExpandedStateChanged);
      // 
      // panelCalibrationExistingAlignment
      // 
      resources.ApplyResources(this.panelCalibrationExistingAlignment, "panelCalibrationExistingAlignment");
      this.panelCalibrationExistingAlignment.Controls.Add(this.promptExistingAlignment);
      this.panelCalibrationExistingAlignment.Controls.Add(this.axialMappingControlExistingAlignment);
      this.panelCalibrationExistingAlignment.Controls.Add(this.buttonsPanelExistingAlignment);
      this.panelCalibrationExistingAlignment.Name = "panelCalibrationExistingAlignment";
      this.panelCalibrationExistingAlignment.VisibleChanged += new System.EventHandler(this.panelCalibrationExistingAlignment_VisibleChanged);
      // 
      // promptExistingAlignment
      // 
      resources.ApplyResources(this.promptExistingAlignment, "promptExistingAlignment");
      this.promptExistingAlignment.Name = "promptExistingAlignment";
      // 
      // axialMappingControlExistingAlignment
      // 
      resources.ApplyResources(this.axialMappingControlExistingAlignment, "axialMappingControlExistingAlignment");
      this.axialMappingControlExistingAlignment.CalibrationHandler = null;
      this.axialMappingControlExistingAlignment.Name = "axialMappingControlExistingAlignment";
      // 
      // buttonsPanelExistingAlignment
      // 
      resources.ApplyResources(this.buttonsPanelExistingAlignment, "buttonsPanelExistingAlignment");
      this.buttonsPanelExistingAlignment.Controls.Add(this.calibrateButtonExistingAlignment);
      this.buttonsPanelExistingAlignment.Controls.Add(this.cancelButtonExistingAlignment);
      this.buttonsPanelExistingAlignment.Name = "buttonsPanelExistingAlignment";
      // 
      // calibrateButtonExistingAlignment
      //
      resources.ApplyResources(this.calibrateButtonExistingAlignment, "calibrateButtonExistingAlignment");
      this.calibrateButtonExistingAlignment.Name = "calibrateButtonExistingAlignment";
      this.calibrateButtonExistingAlignment.UseVisualStyleBackColor = true;
      this.calibrateButtonExistingAlignment.Click += new System.EventHandler(this.CalibrateButtonExistingAlignmentClick);
      // 
      // cancelButtonExistingAlignment
      // 
      resources.ApplyResources(this.cancelButtonExistingAlignment, "cancelButtonExistingAlignment");
      this.cancelButtonExistingAlignment.Name = "cancelButtonExistingAlignment";
      this.cancelButtonExistingAlignment.UseVisualStyleBackColor = true;
      this.cancelButtonExistingAlignment.Click += new System.EventHandler(this.CancelButtonClick);
      // 
      // AxialMappingSection
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.panelMain);
      this.Name = "AxialMappingSection";
      this.Load += new System.EventHandler(this.AxialMappingSectionLoad);
      this.Controls.SetChildIndex(this.panelMain, 0);
      this.panelCalibrationStoreAlignment.ResumeLayout(false);
      this.panelCalibrationStoreAlignment.PerformLayout();
      this.buttonsPanelStoreAlignment.ResumeLayout(false);
      this.buttonsPanelStoreAlignment.PerformLayout();
      this.panelLocalValues.ResumeLayout(false);
      this.panelLocalValues.PerformLayout();
      this.panelCalibrationDate.ResumeLayout(false);
      this.panelCalibrationDate.PerformLayout();
      this.panelAlignmentDate.ResumeLayout(false);
      this.panelAlignmentDate.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
      this.panelMain.ResumeLayout(false);
      this.panelMain.PerformLayout();
      this.panelCalibrationExistingAlignment.ResumeLayout(false);
      this.panelCalibrationExistingAlignment.PerformLayout();
      this.buttonsPanelExistingAlignment.ResumeLayout(false);
      this.buttonsPanelExistingAlignment.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

      }

    #endregion

    private ControlExpander controlExpanderStoreAlignment;
    private FlowLayoutPanel buttonsPanelStoreAlignment;
    private Button cancelButtonStoreAlignment;
    private Button calibrateButtonStoreAlignment;
    private ErrorProvider errorProvider1;
    private FlowLayoutPanel panelLocalValues;
    private FlowLayoutPanel panelCalibrationDate;
    private Label label1;
    private Label Link_ArLastCalibrationDate_E;
    private FlowLayoutPanel panelCalibrationStoreAlignment;
    private FlowLayoutPanel panelMain;
    private FlowLayoutPanel panelGeometry;
    private ControlExpander controlExpanderExistingAlignment;
    private FlowLayoutPanel panelCalibrationExistingAlignment;
    private AxialMappingControl axialMappingControlExistingAlignment;
    private FlowLayoutPanel buttonsPanelExistingAlignment;
    private Button cancelButtonExistingAlignment;
    private Button calibrateButtonExistingAlignment;
    private Label promptStoreAlignment;
    private Label promptExistingAlignment;
    private FlowLayoutPanel panelAlignmentDate;
    private Label label2;
    private Label labelHeadAlignmentDate;
    private CheckBox checkBoxTareGap;
  }
}
