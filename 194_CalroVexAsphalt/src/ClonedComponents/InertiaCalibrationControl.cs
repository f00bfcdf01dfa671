/*
 * Progress view for an inertia calibration whose panels follow the state of the base class's
 * CalibrationHandler. UpdateControls sets every panel from that state, and OnIdleTick advances the
 * progress bar from the handler's start time. StartTimer runs a countdown on the main form's
 * instrument status panel, and when it expires UpdateControls runs again. That countdown is
 * aborted when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AsphaltAdd;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.Asphalt.ClonedComponents {
  public class InertiaCalibrationControl : CalibrationControlBase {

    private ITimerDisplayController _timerController;

    protected override ErrorProvider ErrorProvider {
      get { return errorProvider; }
    }

    protected override Panel MainPanel {
      get { return panelMain; }
    }

    /// <summary>
    /// Takes the timer controller from the running application's main form, so AsphaltApp.Instance
    /// and its MainAsphaltForm must exist before this control is constructed.
    /// </summary>
    public InertiaCalibrationControl() {
      InitializeComponent();

      _timerController = AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel;
    }

    private void InertiaCalibrationControlLoad(object sender, EventArgs e) {
      if(DesignMode == false) {
        if(CalibrationHandler != null) {
          InitializeProgressBar(progressBar1);
        }
      }
    }

    /// <summary>
    /// The progress bar is reset even when the handler is cleared to null; the information text
    /// needs a handler, so it is set only when one exists.
    /// </summary>
    protected override void OnCalibrationHandlerChanged() {
      InitializeProgressBar(progressBar1);
      if(CalibrationHandler != null) {
        SetBeforeCalibrationText();
      }
      base.OnCalibrationHandlerChanged();
    }

    /// <summary>
    /// A non-empty BeforeCalibrationText on the control overrides the handler's; null or an empty
    /// string falls back to CalibrationHandler.BeforeCalibrationText. Callers must ensure the
    /// handler is non-null.
    /// </summary>
    private void SetBeforeCalibrationText() {
      labelInformationText.Text = string.IsNullOrEmpty(BeforeCalibrationText) ?
          CalibrationHandler.BeforeCalibrationText : BeforeCalibrationText;
    }

    protected override void UpdateControls() {
      if(CalibrationHandler != null) {
        SetBeforeCalibrationText();
        beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle && !DoHideBeforeInformation;
        calibrationInformationPanel.Visible = (CalibrationHandler.IsWaitingForAccept == false && CalibrationHandler.IsCompletingCalibration == false);
        ShowOrHideCalibratingPanel(calibratingPanel, progressBar1);
        // While waiting for acceptance and not completing, this panel and newValuePanel are both
        // visible (given ShowCurrentValue), so previous and new values show together.
        currentValuePanel.Visible = ShowCurrentValue && !CalibrationHandler.IsCompletingCalibration;
        newValuePanel.Visible = CalibrationHandler.IsWaitingForAccept;
        UpdateCompletedLabel(labelCompleted);
      }
    }

    /// <summary>
    /// Requires a non-null handler; the countdown length is its CalibrationTime, and on expiry
    /// MyTimeExpired refreshes the panels.
    /// </summary>
    public void StartTimer() {
      _timerController.StartManualTimer(CalibrationHandler.CalibrationTime, MyTimeExpired);
    }

    private void MyTimeExpired() {
      UpdateControls();
    }

    protected override void OnIdleTick() {
      if(CalibrationHandler != null) {
        UpdateProgressBarTime(progressBar1, CalibrationHandler.TimeStarted);
      }
    }

    /// <summary>
    /// Public route to the protected UpdateControls for callers outside the class.
    /// </summary>
    public void ForceUpdateControls() {
      UpdateControls();
    }

    /// <summary>
    /// Aborts the countdown on the shared status panel before base disposal, so the expiry callback
    /// from StartTimer no longer targets this control.
    /// </summary>
    protected override void DisposeMain(bool disposing) {
      _timerController.AbortTimer();
      base.DisposeMain(disposing);
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Stacks the panels in tableLayoutPanel1 rows 0 to 5 in this order: before-calibration box,
    /// calibration time, progress, completed label, previous value, new value.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InertiaCalibrationControl));
            this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.labelInformationText = new System.Windows.Forms.Label();
            this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArCalibrationTime_E = new System.Windows.Forms.Label();
            this.unitsTime = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.newValuePanel = new System.Windows.Forms.Panel();
            this.Link_ArInertiaNewValue_E = new System.Windows.Forms.Label();
            this.newValueLabel = new System.Windows.Forms.Label();
            this.Link_ArInertiaNewValue_U = new System.Windows.Forms.Label();
            this.currentValuePanel = new System.Windows.Forms.Panel();
            this.Link_ArInertiaPreviousValue_E = new System.Windows.Forms.Label();
            this.previousValueLabel = new System.Windows.Forms.Label();
            this.Link_ArInertiaPreviousValue_U = new System.Windows.Forms.Label();
            this.calibratingPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelCompleted = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.beforeCalibrationGroupBox.SuspendLayout();
            this.calibrationInformationPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.newValuePanel.SuspendLayout();
            this.currentValuePanel.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // beforeCalibrationGroupBox
            // 
            resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            this.beforeCalibrationGroupBox.Controls.Add(this.labelInformationText);
            this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            this.beforeCalibrationGroupBox.TabStop = false;
            // 
            // labelInformationText
            // 
            resources.ApplyResources(this.labelInformationText, "labelInformationText");
            this.labelInformationText.Name = "labelInformationText";
            // 
            // calibrationInformationPanel
            // 
            resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
            this.calibrationInformationPanel.Controls.Add(this.label2);
            this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_E);
            this.calibrationInformationPanel.Controls.Add(this.unitsTime);
            this.calibrationInformationPanel.Name = "calibrationInformationPanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArCalibrationTime_E
            // 
            resources.ApplyResources(this.Link_ArCalibrationTime_E, "Link_ArCalibrationTime_E");
            this.Link_ArCalibrationTime_E.Name = "Link_ArCalibrationTime_E";
            // 
            // unitsTime
            // 
            resources.ApplyResources(this.unitsTime, "unitsTime");
            this.unitsTime.Name = "unitsTime";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.newValuePanel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.currentValuePanel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.calibrationInformationPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelCompleted, 0, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // newValuePanel
            // 
            this.newValuePanel.Controls.Add(this.Link_ArInertiaNewValue_E);
            this.newValuePanel.Controls.Add(this.newValueLabel);
            this.newValuePanel.Controls.Add(this.Link_ArInertiaNewValue_U);
            resources.ApplyResources(this.newValuePanel, "newValuePanel");
            this.newValuePanel.Name = "newValuePanel";
            // 
            // Link_ArInertiaNewValue_E
            // 
            resources.ApplyResources(this.Link_ArInertiaNewValue_E, "Link_ArInertiaNewValue_E");
            this.Link_ArInertiaNewValue_E.Name = "Link_ArInertiaNewValue_E";
            // 
            // newValueLabel
            // 
            resources.ApplyResources(this.newValueLabel, "newValueLabel");
            this.newValueLabel.Name = "newValueLabel";
            // 
            // Link_ArInertiaNewValue_U
            // 
            resources.ApplyResources(this.Link_ArInertiaNewValue_U, "Link_ArInertiaNewValue_U");
            this.Link_ArInertiaNewValue_U.Name = "Link_ArInertiaNewValue_U";
            // 
            // currentValuePanel
            // 
            this.currentValuePanel.Controls.Add(this.Link_ArInertiaPreviousValue_E);
            this.currentValuePanel.Controls.Add(this.previousValueLabel);
            this.currentValuePanel.Controls.Add(this.Link_ArInertiaPreviousValue_U);
            resources.ApplyResources(this.currentValuePanel, "currentValuePanel");
            this.currentValuePanel.Name = "currentValuePanel";
            // 
            // Link_ArInertiaPreviousValue_E
            // 
            resources.ApplyResources(this.Link_ArInertiaPreviousValue_E, "Link_ArInertiaPreviousValue_E");
            this.Link_ArInertiaPreviousValue_E.Name = "Link_ArInertiaPreviousValue_E";
            // 
            // previousValueLabel
            // 
            resources.ApplyResources(this.previousValueLabel, "previousValueLabel");
            this.previousValueLabel.Name = "previousValueLabel";
            // 
            // Link_ArInertiaPreviousValue_U
            // 
            resources.ApplyResources(this.Link_ArInertiaPreviousValue_U, "Link_ArInertiaPreviousValue_U");
            this.Link_ArInertiaPreviousValue_U.Name = "Link_ArInertiaPreviousValue_U";
            // 
            // calibratingPanel
            // 
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.progressBar1);
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // labelCompleted
            // 
            resources.ApplyResources(this.labelCompleted, "labelCompleted");
            this.labelCompleted.Name = "labelCompleted";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.tableLayoutPanel1);
            this.panelMain.Name = "panelMain";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // InertiaCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "InertiaCalibrationControl";
            this.Load += new System.EventHandler(this.InertiaCalibrationControlLoad);
            this.beforeCalibrationGroupBox.ResumeLayout(false);
            this.calibrationInformationPanel.ResumeLayout(false);
            this.calibrationInformationPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.newValuePanel.ResumeLayout(false);
            this.newValuePanel.PerformLayout();
            this.currentValuePanel.ResumeLayout(false);
            this.currentValuePanel.PerformLayout();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
    private System.Windows.Forms.Label labelInformationText;
    private System.Windows.Forms.FlowLayoutPanel calibrationInformationPanel;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label Link_ArCalibrationTime_E;
    private System.Windows.Forms.Label unitsTime;
    private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
    private System.Windows.Forms.Panel newValuePanel;
    private System.Windows.Forms.Label Link_ArInertiaNewValue_E;
    private System.Windows.Forms.Label newValueLabel;
    private System.Windows.Forms.Label Link_ArInertiaNewValue_U;
    private System.Windows.Forms.Panel currentValuePanel;
    private System.Windows.Forms.Label Link_ArInertiaPreviousValue_E;
    private System.Windows.Forms.Label previousValueLabel;
    private System.Windows.Forms.Label Link_ArInertiaPreviousValue_U;
    private System.Windows.Forms.Panel calibratingPanel;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.Panel panelMain;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.Label labelCompleted;

    #endregion
  }
}
