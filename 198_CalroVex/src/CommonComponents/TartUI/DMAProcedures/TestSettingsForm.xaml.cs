/*
 * A Windows Forms dialog for editing oscillation test settings: the controlled parameter, the
 * sampling interval, the correlation mode with its cycle counts, and the auto-range force and
 * displacement limits. The constructor sets every Show flag and DoEnable to true, builds the
 * controls, and hands mainPanel and errorProvider to a TestSettingsHelper, which InitializeForm
 * and the OK button both go through. The Load handler reads the Show flags and DoEnable, so
 * callers must set them before the form loads. Which panels appear is decided by
 * TestSettingsEnableHelper queries that receive the form itself, and each radio handler reruns the
 * relevant query inside one SuspendLayout/ResumeLayout pair.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures {
   /// <summary>
   /// The form passes itself to TestSettingsEnableHelper as the source of the mode and Show values
   /// that its visibility rules read.
   /// </summary>
   public class TestSettingsForm : System.Windows.Forms.Form, ITestSettings, ITestSettingsMeasure, ITestSettingsInitialize, ITestSettingsValues {
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
      private CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms formHeader;
      private System.Windows.Forms.Button cancelButton;
      private System.Windows.Forms.Button okButton;
      private System.Windows.Forms.FlowLayoutPanel mainPanel;
      private System.Windows.Forms.Label label1;
      /// <summary>
      /// Buttons 0 and 1 follow ShowStrain and make ControllingAmplitude true; buttons 2 and 3
      /// follow ShowStress and are wired to a separate handler.
      /// </summary>
      private System.Windows.Forms.RadioButton Link_ProcedureOscCntrlParameter_0;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCntrlParameter_1;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCntrlParameter_2;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCntrlParameter_3;
      private System.Windows.Forms.CheckBox Link_ProcedureDMADisplMode_D;
      private System.Windows.Forms.FlowLayoutPanel dataSamplingModePanel;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.FlowLayoutPanel dataAcquisitionPanel;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCorrMode_0;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCorrMode_1;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCorrMode_2;
      private System.Windows.Forms.RadioButton Link_ProcedureOscCorrMode_3;
      private System.Windows.Forms.TableLayoutPanel userDefinedAcquisitionPanel;
      private System.Windows.Forms.Label label4;
      private System.Windows.Forms.TextBox Link_ProcedureCorrelationDelayCyclesFull_E;
      private System.Windows.Forms.Label Link_ProcedureCorrelationDelayCyclesFull_U;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.TextBox Link_ProcedureSamplingCyclesFull_E;
      private System.Windows.Forms.Label Link_ProcedureSamplingCyclesFull_U;
      private System.Windows.Forms.CheckBox Link_ProcedureMeasureAgainAfterEquil_D;
      private System.Windows.Forms.CheckBox Link_ProcedureSaveWaveform_D;
      private System.Windows.Forms.FlowLayoutPanel autoRangeModePanel;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.RadioButton Link_ProcedureAutoRangeMode_1;
      private System.Windows.Forms.RadioButton Link_ProcedureAutoRangeMode_2;
      private System.Windows.Forms.TableLayoutPanel enhancedPanel;
      private System.Windows.Forms.Label label9;
      private System.Windows.Forms.TextBox Link_ProcedureMinForce_E;
      private System.Windows.Forms.Label Link_ProcedureMinForce_U;
      private System.Windows.Forms.Label label11;
      private System.Windows.Forms.TextBox Link_ProcedureMaxForce_E;
      private System.Windows.Forms.Label Link_ProcedureMaxForce_U;
      private System.Windows.Forms.Label label13;
      private System.Windows.Forms.TextBox Link_ProcedureMinDisplacement_E;
      private System.Windows.Forms.Label Link_ProcedureMinDisplacement_U;
      private System.Windows.Forms.Label label15;
      private System.Windows.Forms.TextBox Link_ProcedureMaxDisplacement_E;
      private System.Windows.Forms.Label Link_ProcedureMaxDisplacement_U;
      private System.Windows.Forms.TableLayoutPanel standardAmplitudePanel;
      private System.Windows.Forms.Label label5;
      /// <summary>
      /// These double-underscore boxes are separate controls from the single-underscore ones above:
      /// they sit in standardAmplitudePanel and standardForcePanel, while the others sit in
      /// enhancedPanel.
      /// </summary>
      private System.Windows.Forms.TextBox Link_ProcedureMinForce__E;
      private System.Windows.Forms.Label Link_ProcedureMinForce__U;
      private System.Windows.Forms.Label label10;
      private System.Windows.Forms.TextBox Link_ProcedureMaxDisplacement__E;
      private System.Windows.Forms.Label Link_ProcedureMaxDisplacement__U;
      private System.Windows.Forms.ErrorProvider errorProvider;
      private System.Windows.Forms.TableLayoutPanel standardForcePanel;
      private System.Windows.Forms.Label label19;
      private System.Windows.Forms.TextBox Link_ProcedureMinDisplacement__E;
      private System.Windows.Forms.Label Link_ProcedureMinDisplacement__U;
      private System.Windows.Forms.Label label21;
      private System.Windows.Forms.TextBox Link_ProcedureMaxForce__E;
      private System.Windows.Forms.Label Link_ProcedureMaxForce__U;
      private System.Windows.Forms.TableLayoutPanel controlParameterPanel;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
      private System.Windows.Forms.TableLayoutPanel buttonsPanel;
      private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine dataSamplingModeSeparator;
      private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine dataAcquisitionSeparator;
      private CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine autoRangeModeSeparator;
      private System.Windows.Forms.TableLayoutPanel samplingIntervalPanel;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.TextBox Link_ProcedureSecondsPerSample_E;
      private System.Windows.Forms.Label Link_ProcedureSecondsPerSample_U;

      /// <summary>
      /// Owns errorProvider, which was created with this container, so disposing the container also
      /// disposes it.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Helper must be created after InitializeComponent, because mainPanel and errorProvider are
      /// still null before it runs. Setting formHeader.Label afterwards replaces the literal header
      /// text assigned during component setup.
      /// </summary>
      public TestSettingsForm() {
         ShowDataSamplingMode = true;
         ShowStrain = true;
         ShowStress = true;
         ShowAutoRangeMode = true;
         ShowEnableDirectStrain = true;
         ShowMeasure = true;
         DoEnable = true;
         InitializeComponent();
         formHeader.Label = Resources.TestSettings;
         Helper = new TestSettingsHelper(this, mainPanel, errorProvider);
      }

      public bool ShowDataSamplingMode { get; set; }
      public bool ShowStrain { get; set; }
      public bool ShowStress { get; set; }
      public bool ShowAutoRangeMode { get; set; }
      public bool ShowEnableDirectStrain { get; set; }
      public bool ShowMeasure { get; set; }

      /// <summary>
      /// Passes the scalar pool and instrument limits straight to the helper, which holds all value
      /// handling for the form.
      /// </summary>
      public void InitializeForm(CalroVex.CommonComponents.General.ScalarPool scalarPool,
          CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool instrumentLimits) {

         Helper.InitializeForm(scalarPool, instrumentLimits);
      }

      /// <summary>
      /// Read only at Load: false disables mainPanel, hides the cancel button and tells the helper
      /// to apply the disabled state.
      /// </summary>
      public bool DoEnable { get; set; }

      public bool IsRunningTest { get; set; }

      /// <summary>
      /// False when force or stress is chosen, and also when no control-parameter button is
      /// checked.
      /// </summary>
      public bool ControllingAmplitude {
         get {
            return Link_ProcedureOscCntrlParameter_0.Checked || Link_ProcedureOscCntrlParameter_1.Checked;
         }
      }
      private TestSettingsHelper Helper { get; set; }

      /// <summary>
      /// No radio button exists for mode 0, so 0 is returned whenever neither button is checked. If
      /// both were checked, the first test wins and the result is 1.
      /// </summary>
      public int AutoRangeMode {
         get {
            int autoRangeMode = 0; // Off
            if (Link_ProcedureAutoRangeMode_1.Checked) {
               autoRangeMode = 1; // Standard
            }
            else if (Link_ProcedureAutoRangeMode_2.Checked) {
               autoRangeMode = 2; // Enhanced
            }
            return autoRangeMode;
         }
      }

      /// <summary>
      /// Button _0 is never consulted; 0 results whenever buttons 1 to 3 are all unchecked.
      /// </summary>
      public int OscillationCorrelationMode {
         get {
            int oscillationCorrelationMode = 0; // Off
            if (Link_ProcedureOscCorrMode_1.Checked) {
               oscillationCorrelationMode = 1; // Phase
            }
            else if (Link_ProcedureOscCorrMode_2.Checked) {
               oscillationCorrelationMode = 2; // Power
            }
            else if (Link_ProcedureOscCorrMode_3.Checked) {
               oscillationCorrelationMode = 3; // Force
            }
            return oscillationCorrelationMode;
         }
      }

      /// <summary>
      /// Reads no control and returns 0 for every form state.
      /// </summary>
      public int SamplingRateType {
         get {
            int samplingRateType = 0; // Standard
            return samplingRateType;
         }
      }

      /// <summary>
      /// FixLabels runs first so the radio texts are set before visibility is decided.
      /// ShowControlledParameters also refreshes the direct-strain check box. Enabling is applied
      /// last, after all visibility is set.
      /// </summary>
      private void TestSettingsForm_Load(object sender, EventArgs e) {
         FixLabels();
         ShowAutoRangeModePanels();
         ShowControlledParameters();
         ShowDataSamplingModePanels();
         ShowDataAcquisitionPanels();
         ShowSamplingRateTypePanels();

         mainPanel.Enabled = DoEnable;
         cancelButton.Visible = DoEnable;

         if (!DoEnable) {
            Helper.UpdateFormEnable(DoEnable);
         }
      }

      /// <summary>
      /// Shared by all four correlation buttons. A radio change raises CheckedChanged on both the
      /// button losing the check and the one gaining it, so this can run twice per click; each run
      /// recomputes from the current state, so repeats give the same result.
      /// </summary>
      private void Link_ProcedureOscCorrMode_CheckedChanged(object sender, EventArgs e) {

         SuspendLayout();

         ShowDataAcquisitionPanels();

         ResumeLayout();

      }

      /// <summary>
      /// Shared by both auto-range buttons; the inner panel choice depends on which one is checked.
      /// </summary>
      private void Link_ProcedureAutoRangeMode_CheckedChanged(object sender, EventArgs e) {

         SuspendLayout();

         ShowAutoRangeModePanels();

         ResumeLayout();

      }

      /// <summary>
      /// Wired to the amplitude and strain buttons only; it can show the auto-range section again
      /// after the force/stress handler has hidden it.
      /// </summary>
      private void Link_ProcedureOscCntrlParameter_CheckedChanged(object sender, EventArgs e) {

         SuspendLayout();

         ShowAutoRangeModePanels();
         ShowEnableDirectStrainCheckBox();

         ResumeLayout();

      }
      /// <summary>
      /// Wired to the force and stress buttons. It only ever hides the auto-range section, and only
      /// for the button that became checked while the section is visible; it never shows the
      /// section.
      /// </summary>
      private void StressOrForceCheckedChanged(object sender, EventArgs e) {

         SuspendLayout();

         // Every button wired to this handler is a RadioButton, so the cast yields a control.
         bool hidePanels = autoRangeModePanel.Visible
             && (sender as System.Windows.Forms.RadioButton).Checked;
         if (hidePanels) {
            HideAutoRangeModePanels();
         }

         ShowEnableDirectStrainCheckBox();

         ResumeLayout();
      }

      /// <summary>
      /// When the section is hidden, the three inner panels keep their last visibility and are
      /// recomputed the next time the section is shown.
      /// </summary>
      private void ShowAutoRangeModePanels() {
         bool showPanels = TestSettingsEnableHelper.DoShowAutoRangeMode(this);
         autoRangeModePanel.Visible = showPanels;
         autoRangeModeSeparator.Visible = showPanels;
         if (showPanels) {
            standardAmplitudePanel.Visible = TestSettingsEnableHelper.DoShowAutoRangeAmplitude(this);
            standardForcePanel.Visible = TestSettingsEnableHelper.DoShowAutoRangeForce(this);
            enhancedPanel.Visible = TestSettingsEnableHelper.DoShowAutoRangeEnhanced(this);
         }
      }

      /// <summary>
      /// Leaves the inner standard and enhanced panels unchanged, so ShowAutoRangeModePanels is
      /// what later restores a consistent set.
      /// </summary>
      private void HideAutoRangeModePanels() {
         autoRangeModePanel.Visible = false;
         autoRangeModeSeparator.Visible = false;
      }

      private void ShowDataSamplingModePanels() {
         bool showPanels = TestSettingsEnableHelper.DoShowDataSamplingMode(this);
         dataSamplingModePanel.Visible = showPanels;
         dataSamplingModeSeparator.Visible = showPanels;
      }

      /// <summary>
      /// The re-measure check box follows ShowMeasure directly, without a helper query.
      /// </summary>
      private void ShowDataAcquisitionPanels() {
         userDefinedAcquisitionPanel.Visible = TestSettingsEnableHelper.DoShowUserDataAcquisition(this);
         Link_ProcedureMeasureAgainAfterEquil_D.Visible = ShowMeasure;
      }

      /// <summary>
      /// Strain and amplitude form one visibility pair and force and stress the other. The
      /// direct-strain box is refreshed because it depends on the same choices.
      /// </summary>
      private void ShowControlledParameters() {
         Link_ProcedureOscCntrlParameter_0.Visible = ShowStrain;
         Link_ProcedureOscCntrlParameter_1.Visible = ShowStrain;
         Link_ProcedureOscCntrlParameter_2.Visible = ShowStress;
         Link_ProcedureOscCntrlParameter_3.Visible = ShowStress;
         ShowEnableDirectStrainCheckBox();
      }

      private void ShowEnableDirectStrainCheckBox() {
         // The form is passed as both arguments.
         Link_ProcedureDMADisplMode_D.Visible = TestSettingsEnableHelper.DoShowEnableDirectStrain(this, this);
      }

      /// <summary>
      /// Pairs each control-parameter button with a resource text and a scalar id; buttons 0 to 2
      /// use TartScalarIds and button 3 uses RheologyScalarIds.
      /// </summary>
      private void FixLabels() {
         TestSettingsHelper.FixLabel(Link_ProcedureOscCntrlParameter_0,
             Resources.DMACntrlParameterAmplitude, TartScalarIds.ProcedureOscillatoryLinearDisp);
         TestSettingsHelper.FixLabel(Link_ProcedureOscCntrlParameter_1,
             Resources.DMACntrlParameterStrain, TartScalarIds.ProcedureOscStrain);
         TestSettingsHelper.FixLabel(Link_ProcedureOscCntrlParameter_2,
             Resources.DMACntrlParameterForce, TartScalarIds.ProcedureOscillatoryForce);
         TestSettingsHelper.FixLabel(Link_ProcedureOscCntrlParameter_3,
             Resources.DMACntrlParameterStress, RheologyScalarIds.ProcedureOscillatoryStress);
      }

      /// <summary>
      /// okButton carries DialogResult.OK, so a modal dialog closes after this handler returns.
      /// </summary>
      private void okButton_Click(object sender, EventArgs e) {
         Helper.OkButtonClick();
      }

      // Dispose Main objects
      private void DisposeMain() {
         // Helper is null only if the constructor did not reach its last line.
         if (Helper != null) {
            Helper.Dispose();
         }
      }

      private void Link_ProcedureSamplingRateType_CheckedChanged(object sender, EventArgs e) {
         SuspendLayout();
         ShowSamplingRateTypePanels();
         ResumeLayout();
      }

      private void ShowSamplingRateTypePanels() {
         samplingIntervalPanel.Visible = TestSettingsEnableHelper.DoShowSamplingInterval(this); ;
      }

      /// <summary>
      /// DisposeMain runs whether disposing is true or false, whereas components is released only
      /// when disposing.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing && (components != null)) {
            components.Dispose();
         }
         DisposeMain();
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the control tree; each ApplyResources call loads text, size and placement from the
      /// form's resources. The add order in mainPanel, a FlowLayoutPanel, is the on-screen order of
      /// the sections. Force and stress buttons are both wired to StressOrForceCheckedChanged,
      /// while amplitude and strain share the other handler. The auto-range table has no _0 button,
      /// and cancelButton returns DialogResult.Cancel without any handler.
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TestSettingsForm));
         this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
         this.formHeader = new CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms();
         this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
         this.label1 = new System.Windows.Forms.Label();
         this.controlParameterPanel = new System.Windows.Forms.TableLayoutPanel();
         this.Link_ProcedureOscCntrlParameter_3 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCntrlParameter_2 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCntrlParameter_1 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCntrlParameter_0 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureDMADisplMode_D = new System.Windows.Forms.CheckBox();
         this.dataSamplingModeSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
         this.dataSamplingModePanel = new System.Windows.Forms.FlowLayoutPanel();
         this.label2 = new System.Windows.Forms.Label();
         this.samplingIntervalPanel = new System.Windows.Forms.TableLayoutPanel();
         this.label7 = new System.Windows.Forms.Label();
         this.Link_ProcedureSecondsPerSample_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureSecondsPerSample_U = new System.Windows.Forms.Label();
         this.dataAcquisitionSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
         this.dataAcquisitionPanel = new System.Windows.Forms.FlowLayoutPanel();
         this.label3 = new System.Windows.Forms.Label();
         this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
         this.Link_ProcedureOscCorrMode_3 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCorrMode_2 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCorrMode_1 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureOscCorrMode_0 = new System.Windows.Forms.RadioButton();
         this.userDefinedAcquisitionPanel = new System.Windows.Forms.TableLayoutPanel();
         this.label4 = new System.Windows.Forms.Label();
         this.Link_ProcedureCorrelationDelayCyclesFull_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureCorrelationDelayCyclesFull_U = new System.Windows.Forms.Label();
         this.label6 = new System.Windows.Forms.Label();
         this.Link_ProcedureSamplingCyclesFull_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureSamplingCyclesFull_U = new System.Windows.Forms.Label();
         this.Link_ProcedureMeasureAgainAfterEquil_D = new System.Windows.Forms.CheckBox();
         this.Link_ProcedureSaveWaveform_D = new System.Windows.Forms.CheckBox();
         this.autoRangeModeSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
         this.autoRangeModePanel = new System.Windows.Forms.FlowLayoutPanel();
         this.label8 = new System.Windows.Forms.Label();
         this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
         this.Link_ProcedureAutoRangeMode_2 = new System.Windows.Forms.RadioButton();
         this.Link_ProcedureAutoRangeMode_1 = new System.Windows.Forms.RadioButton();
         this.enhancedPanel = new System.Windows.Forms.TableLayoutPanel();
         this.label9 = new System.Windows.Forms.Label();
         this.Link_ProcedureMinForce_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMinForce_U = new System.Windows.Forms.Label();
         this.label11 = new System.Windows.Forms.Label();
         this.Link_ProcedureMaxForce_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMaxForce_U = new System.Windows.Forms.Label();
         this.label13 = new System.Windows.Forms.Label();
         this.Link_ProcedureMinDisplacement_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMinDisplacement_U = new System.Windows.Forms.Label();
         this.label15 = new System.Windows.Forms.Label();
         this.Link_ProcedureMaxDisplacement_E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMaxDisplacement_U = new System.Windows.Forms.Label();
         this.standardAmplitudePanel = new System.Windows.Forms.TableLayoutPanel();
         this.label5 = new System.Windows.Forms.Label();
         this.Link_ProcedureMinForce__E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMinForce__U = new System.Windows.Forms.Label();
         this.label10 = new System.Windows.Forms.Label();
         this.Link_ProcedureMaxDisplacement__E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMaxDisplacement__U = new System.Windows.Forms.Label();
         this.standardForcePanel = new System.Windows.Forms.TableLayoutPanel();
         this.label19 = new System.Windows.Forms.Label();
         this.Link_ProcedureMinDisplacement__E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMinDisplacement__U = new System.Windows.Forms.Label();
         this.label21 = new System.Windows.Forms.Label();
         this.Link_ProcedureMaxForce__E = new System.Windows.Forms.TextBox();
         this.Link_ProcedureMaxForce__U = new System.Windows.Forms.Label();
         this.buttonsPanel = new System.Windows.Forms.TableLayoutPanel();
         this.cancelButton = new System.Windows.Forms.Button();
         this.okButton = new System.Windows.Forms.Button();
         this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
         this.tableLayoutPanel1.SuspendLayout();
         this.mainPanel.SuspendLayout();
         this.controlParameterPanel.SuspendLayout();
         this.dataSamplingModePanel.SuspendLayout();
         this.samplingIntervalPanel.SuspendLayout();
         this.dataAcquisitionPanel.SuspendLayout();
         this.tableLayoutPanel2.SuspendLayout();
         this.userDefinedAcquisitionPanel.SuspendLayout();
         this.autoRangeModePanel.SuspendLayout();
         this.tableLayoutPanel3.SuspendLayout();
         this.enhancedPanel.SuspendLayout();
         this.standardAmplitudePanel.SuspendLayout();
         this.standardForcePanel.SuspendLayout();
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
         this.mainPanel.Controls.Add(this.controlParameterPanel);
         this.mainPanel.Controls.Add(this.Link_ProcedureDMADisplMode_D);
         this.mainPanel.Controls.Add(this.dataSamplingModeSeparator);
         this.mainPanel.Controls.Add(this.dataSamplingModePanel);
         this.mainPanel.Controls.Add(this.dataAcquisitionSeparator);
         this.mainPanel.Controls.Add(this.dataAcquisitionPanel);
         this.mainPanel.Controls.Add(this.autoRangeModeSeparator);
         this.mainPanel.Controls.Add(this.autoRangeModePanel);
         this.mainPanel.Name = "mainPanel";
         // 
         // label1
         // 
         resources.ApplyResources(this.label1, "label1");
         this.label1.Name = "label1";
         // 
         // controlParameterPanel
         // 
         resources.ApplyResources(this.controlParameterPanel, "controlParameterPanel");
         this.controlParameterPanel.Controls.Add(this.Link_ProcedureOscCntrlParameter_3, 2, 0);
         this.controlParameterPanel.Controls.Add(this.Link_ProcedureOscCntrlParameter_2, 3, 0);
         this.controlParameterPanel.Controls.Add(this.Link_ProcedureOscCntrlParameter_1, 1, 0);
         this.controlParameterPanel.Controls.Add(this.Link_ProcedureOscCntrlParameter_0, 0, 0);
         this.controlParameterPanel.Name = "controlParameterPanel";
         // 
         // Link_ProcedureOscCntrlParameter_3
         // 
         resources.ApplyResources(this.Link_ProcedureOscCntrlParameter_3, "Link_ProcedureOscCntrlParameter_3");
         this.Link_ProcedureOscCntrlParameter_3.Name = "Link_ProcedureOscCntrlParameter_3";
         this.Link_ProcedureOscCntrlParameter_3.TabStop = true;
         this.Link_ProcedureOscCntrlParameter_3.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCntrlParameter_3.CheckedChanged += new System.EventHandler(this.StressOrForceCheckedChanged);
         // 
         // Link_ProcedureOscCntrlParameter_2
         // 
         resources.ApplyResources(this.Link_ProcedureOscCntrlParameter_2, "Link_ProcedureOscCntrlParameter_2");
         this.Link_ProcedureOscCntrlParameter_2.Name = "Link_ProcedureOscCntrlParameter_2";
         this.Link_ProcedureOscCntrlParameter_2.TabStop = true;
         this.Link_ProcedureOscCntrlParameter_2.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCntrlParameter_2.CheckedChanged += new System.EventHandler(this.StressOrForceCheckedChanged);
         // 
         // Link_ProcedureOscCntrlParameter_1
         // 
         resources.ApplyResources(this.Link_ProcedureOscCntrlParameter_1, "Link_ProcedureOscCntrlParameter_1");
         this.Link_ProcedureOscCntrlParameter_1.Name = "Link_ProcedureOscCntrlParameter_1";
         this.Link_ProcedureOscCntrlParameter_1.TabStop = true;
         this.Link_ProcedureOscCntrlParameter_1.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCntrlParameter_1.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCntrlParameter_CheckedChanged);
         // 
         // Link_ProcedureOscCntrlParameter_0
         // 
         resources.ApplyResources(this.Link_ProcedureOscCntrlParameter_0, "Link_ProcedureOscCntrlParameter_0");
         this.Link_ProcedureOscCntrlParameter_0.Name = "Link_ProcedureOscCntrlParameter_0";
         this.Link_ProcedureOscCntrlParameter_0.TabStop = true;
         this.Link_ProcedureOscCntrlParameter_0.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCntrlParameter_0.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCntrlParameter_CheckedChanged);
         // 
         // Link_ProcedureDMADisplMode_D
         // 
         resources.ApplyResources(this.Link_ProcedureDMADisplMode_D, "Link_ProcedureDMADisplMode_D");
         this.Link_ProcedureDMADisplMode_D.Name = "Link_ProcedureDMADisplMode_D";
         this.Link_ProcedureDMADisplMode_D.UseVisualStyleBackColor = true;
         // 
         // dataSamplingModeSeparator
         // 
         resources.ApplyResources(this.dataSamplingModeSeparator, "dataSamplingModeSeparator");
         this.dataSamplingModeSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
         this.dataSamplingModeSeparator.Name = "dataSamplingModeSeparator";
         this.dataSamplingModeSeparator.TabStop = false;
         // 
         // dataSamplingModePanel
         // 
         resources.ApplyResources(this.dataSamplingModePanel, "dataSamplingModePanel");
         this.dataSamplingModePanel.Controls.Add(this.label2);
         this.dataSamplingModePanel.Controls.Add(this.samplingIntervalPanel);
         this.dataSamplingModePanel.Name = "dataSamplingModePanel";
         // 
         // label2
         // 
         resources.ApplyResources(this.label2, "label2");
         this.label2.Name = "label2";
         // 
         // samplingIntervalPanel
         // 
         resources.ApplyResources(this.samplingIntervalPanel, "samplingIntervalPanel");
         this.samplingIntervalPanel.Controls.Add(this.label7, 0, 0);
         this.samplingIntervalPanel.Controls.Add(this.Link_ProcedureSecondsPerSample_E, 1, 0);
         this.samplingIntervalPanel.Controls.Add(this.Link_ProcedureSecondsPerSample_U, 2, 0);
         this.samplingIntervalPanel.Name = "samplingIntervalPanel";
         // 
         // label7
         // 
         resources.ApplyResources(this.label7, "label7");
         this.label7.Name = "label7";
         // 
         // Link_ProcedureSecondsPerSample_E
         // 
         resources.ApplyResources(this.Link_ProcedureSecondsPerSample_E, "Link_ProcedureSecondsPerSample_E");
         this.Link_ProcedureSecondsPerSample_E.Name = "Link_ProcedureSecondsPerSample_E";
         // 
         // Link_ProcedureSecondsPerSample_U
         // 
         resources.ApplyResources(this.Link_ProcedureSecondsPerSample_U, "Link_ProcedureSecondsPerSample_U");
         this.Link_ProcedureSecondsPerSample_U.Name = "Link_ProcedureSecondsPerSample_U";
         // 
         // dataAcquisitionSeparator
         // 
         resources.ApplyResources(this.dataAcquisitionSeparator, "dataAcquisitionSeparator");
         this.dataAcquisitionSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
         this.dataAcquisitionSeparator.Name = "dataAcquisitionSeparator";
         this.dataAcquisitionSeparator.TabStop = false;
         // 
         // dataAcquisitionPanel
         // 
         resources.ApplyResources(this.dataAcquisitionPanel, "dataAcquisitionPanel");
         this.dataAcquisitionPanel.Controls.Add(this.label3);
         this.dataAcquisitionPanel.Controls.Add(this.tableLayoutPanel2);
         this.dataAcquisitionPanel.Controls.Add(this.userDefinedAcquisitionPanel);
         this.dataAcquisitionPanel.Controls.Add(this.Link_ProcedureMeasureAgainAfterEquil_D);
         this.dataAcquisitionPanel.Controls.Add(this.Link_ProcedureSaveWaveform_D);
         this.dataAcquisitionPanel.Name = "dataAcquisitionPanel";
         // 
         // label3
         // 
         resources.ApplyResources(this.label3, "label3");
         this.label3.Name = "label3";
         // 
         // tableLayoutPanel2
         // 
         resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
         this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureOscCorrMode_3, 3, 0);
         this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureOscCorrMode_2, 2, 0);
         this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureOscCorrMode_1, 1, 0);
         this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureOscCorrMode_0, 0, 0);
         this.tableLayoutPanel2.Name = "tableLayoutPanel2";
         // 
         // Link_ProcedureOscCorrMode_3
         // 
         resources.ApplyResources(this.Link_ProcedureOscCorrMode_3, "Link_ProcedureOscCorrMode_3");
         this.Link_ProcedureOscCorrMode_3.Name = "Link_ProcedureOscCorrMode_3";
         this.Link_ProcedureOscCorrMode_3.TabStop = true;
         this.Link_ProcedureOscCorrMode_3.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCorrMode_3.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCorrMode_CheckedChanged);
         // 
         // Link_ProcedureOscCorrMode_2
         // 
         resources.ApplyResources(this.Link_ProcedureOscCorrMode_2, "Link_ProcedureOscCorrMode_2");
         this.Link_ProcedureOscCorrMode_2.Name = "Link_ProcedureOscCorrMode_2";
         this.Link_ProcedureOscCorrMode_2.TabStop = true;
         this.Link_ProcedureOscCorrMode_2.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCorrMode_2.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCorrMode_CheckedChanged);
         // 
         // Link_ProcedureOscCorrMode_1
         // 
         resources.ApplyResources(this.Link_ProcedureOscCorrMode_1, "Link_ProcedureOscCorrMode_1");
         this.Link_ProcedureOscCorrMode_1.Name = "Link_ProcedureOscCorrMode_1";
         this.Link_ProcedureOscCorrMode_1.TabStop = true;
         this.Link_ProcedureOscCorrMode_1.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCorrMode_1.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCorrMode_CheckedChanged);
         // 
         // Link_ProcedureOscCorrMode_0
         // 
         resources.ApplyResources(this.Link_ProcedureOscCorrMode_0, "Link_ProcedureOscCorrMode_0");
         this.Link_ProcedureOscCorrMode_0.Name = "Link_ProcedureOscCorrMode_0";
         this.Link_ProcedureOscCorrMode_0.TabStop = true;
         this.Link_ProcedureOscCorrMode_0.UseVisualStyleBackColor = true;
         this.Link_ProcedureOscCorrMode_0.CheckedChanged += new System.EventHandler(this.Link_ProcedureOscCorrMode_CheckedChanged);
         // 
         // userDefinedAcquisitionPanel
         // 
         resources.ApplyResources(this.userDefinedAcquisitionPanel, "userDefinedAcquisitionPanel");
         this.userDefinedAcquisitionPanel.Controls.Add(this.label4, 0, 0);
         this.userDefinedAcquisitionPanel.Controls.Add(this.Link_ProcedureCorrelationDelayCyclesFull_E, 1, 0);
         this.userDefinedAcquisitionPanel.Controls.Add(this.Link_ProcedureCorrelationDelayCyclesFull_U, 2, 0);
         this.userDefinedAcquisitionPanel.Controls.Add(this.label6, 0, 1);
         this.userDefinedAcquisitionPanel.Controls.Add(this.Link_ProcedureSamplingCyclesFull_E, 1, 1);
         this.userDefinedAcquisitionPanel.Controls.Add(this.Link_ProcedureSamplingCyclesFull_U, 2, 1);
         this.userDefinedAcquisitionPanel.Name = "userDefinedAcquisitionPanel";
         // 
         // label4
         // 
         resources.ApplyResources(this.label4, "label4");
         this.label4.Name = "label4";
         // 
         // Link_ProcedureCorrelationDelayCyclesFull_E
         // 
         resources.ApplyResources(this.Link_ProcedureCorrelationDelayCyclesFull_E, "Link_ProcedureCorrelationDelayCyclesFull_E");
         this.Link_ProcedureCorrelationDelayCyclesFull_E.Name = "Link_ProcedureCorrelationDelayCyclesFull_E";
         // 
         // Link_ProcedureCorrelationDelayCyclesFull_U
         // 
         resources.ApplyResources(this.Link_ProcedureCorrelationDelayCyclesFull_U, "Link_ProcedureCorrelationDelayCyclesFull_U");
         this.Link_ProcedureCorrelationDelayCyclesFull_U.Name = "Link_ProcedureCorrelationDelayCyclesFull_U";
         // 
         // label6
         // 
         resources.ApplyResources(this.label6, "label6");
         this.label6.Name = "label6";
         // 
         // Link_ProcedureSamplingCyclesFull_E
         // 
         resources.ApplyResources(this.Link_ProcedureSamplingCyclesFull_E, "Link_ProcedureSamplingCyclesFull_E");
         this.Link_ProcedureSamplingCyclesFull_E.Name = "Link_ProcedureSamplingCyclesFull_E";
         // 
         // Link_ProcedureSamplingCyclesFull_U
         // 
         resources.ApplyResources(this.Link_ProcedureSamplingCyclesFull_U, "Link_ProcedureSamplingCyclesFull_U");
         this.Link_ProcedureSamplingCyclesFull_U.Name = "Link_ProcedureSamplingCyclesFull_U";
         // 
         // Link_ProcedureMeasureAgainAfterEquil_D
         // 
         resources.ApplyResources(this.Link_ProcedureMeasureAgainAfterEquil_D, "Link_ProcedureMeasureAgainAfterEquil_D");
         this.Link_ProcedureMeasureAgainAfterEquil_D.Name = "Link_ProcedureMeasureAgainAfterEquil_D";
         this.Link_ProcedureMeasureAgainAfterEquil_D.UseVisualStyleBackColor = true;
         // 
         // Link_ProcedureSaveWaveform_D
         // 
         resources.ApplyResources(this.Link_ProcedureSaveWaveform_D, "Link_ProcedureSaveWaveform_D");
         this.Link_ProcedureSaveWaveform_D.Name = "Link_ProcedureSaveWaveform_D";
         this.Link_ProcedureSaveWaveform_D.UseVisualStyleBackColor = true;
         // 
         // autoRangeModeSeparator
         // 
         resources.ApplyResources(this.autoRangeModeSeparator, "autoRangeModeSeparator");
         this.autoRangeModeSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
         this.autoRangeModeSeparator.Name = "autoRangeModeSeparator";
         this.autoRangeModeSeparator.TabStop = false;
         // 
         // autoRangeModePanel
         // 
         resources.ApplyResources(this.autoRangeModePanel, "autoRangeModePanel");
         this.autoRangeModePanel.Controls.Add(this.label8);
         this.autoRangeModePanel.Controls.Add(this.tableLayoutPanel3);
         this.autoRangeModePanel.Controls.Add(this.enhancedPanel);
         this.autoRangeModePanel.Controls.Add(this.standardAmplitudePanel);
         this.autoRangeModePanel.Controls.Add(this.standardForcePanel);
         this.autoRangeModePanel.Name = "autoRangeModePanel";
         // 
         // label8
         // 
         resources.ApplyResources(this.label8, "label8");
         this.label8.Name = "label8";
         // 
         // tableLayoutPanel3
         // 
         resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
         this.tableLayoutPanel3.Controls.Add(this.Link_ProcedureAutoRangeMode_2, 2, 0);
         this.tableLayoutPanel3.Controls.Add(this.Link_ProcedureAutoRangeMode_1, 1, 0);
         this.tableLayoutPanel3.Name = "tableLayoutPanel3";
         // 
         // Link_ProcedureAutoRangeMode_2
         // 
         resources.ApplyResources(this.Link_ProcedureAutoRangeMode_2, "Link_ProcedureAutoRangeMode_2");
         this.Link_ProcedureAutoRangeMode_2.Name = "Link_ProcedureAutoRangeMode_2";
         this.Link_ProcedureAutoRangeMode_2.TabStop = true;
         this.Link_ProcedureAutoRangeMode_2.UseVisualStyleBackColor = true;
         this.Link_ProcedureAutoRangeMode_2.CheckedChanged += new System.EventHandler(this.Link_ProcedureAutoRangeMode_CheckedChanged);
         // 
         // Link_ProcedureAutoRangeMode_1
         // 
         resources.ApplyResources(this.Link_ProcedureAutoRangeMode_1, "Link_ProcedureAutoRangeMode_1");
         this.Link_ProcedureAutoRangeMode_1.Name = "Link_ProcedureAutoRangeMode_1";
         this.Link_ProcedureAutoRangeMode_1.TabStop = true;
         this.Link_ProcedureAutoRangeMode_1.UseVisualStyleBackColor = true;
         this.Link_ProcedureAutoRangeMode_1.CheckedChanged += new System.EventHandler(this.Link_ProcedureAutoRangeMode_CheckedChanged);
         // 
         // enhancedPanel
         // 
         resources.ApplyResources(this.enhancedPanel, "enhancedPanel");
         this.enhancedPanel.Controls.Add(this.label9, 0, 0);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMinForce_E, 1, 0);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMinForce_U, 2, 0);
         this.enhancedPanel.Controls.Add(this.label11, 0, 1);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMaxForce_E, 1, 1);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMaxForce_U, 2, 1);
         this.enhancedPanel.Controls.Add(this.label13, 0, 2);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMinDisplacement_E, 1, 2);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMinDisplacement_U, 2, 2);
         this.enhancedPanel.Controls.Add(this.label15, 0, 3);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMaxDisplacement_E, 1, 3);
         this.enhancedPanel.Controls.Add(this.Link_ProcedureMaxDisplacement_U, 2, 3);
         this.enhancedPanel.Name = "enhancedPanel";
         // 
         // label9
         // 
         resources.ApplyResources(this.label9, "label9");
         this.label9.Name = "label9";
         // 
         // Link_ProcedureMinForce_E
         // 
         resources.ApplyResources(this.Link_ProcedureMinForce_E, "Link_ProcedureMinForce_E");
         this.Link_ProcedureMinForce_E.Name = "Link_ProcedureMinForce_E";
         // 
         // Link_ProcedureMinForce_U
         // 
         resources.ApplyResources(this.Link_ProcedureMinForce_U, "Link_ProcedureMinForce_U");
         this.Link_ProcedureMinForce_U.Name = "Link_ProcedureMinForce_U";
         // 
         // label11
         // 
         resources.ApplyResources(this.label11, "label11");
         this.label11.Name = "label11";
         // 
         // Link_ProcedureMaxForce_E
         // 
         resources.ApplyResources(this.Link_ProcedureMaxForce_E, "Link_ProcedureMaxForce_E");
         this.Link_ProcedureMaxForce_E.Name = "Link_ProcedureMaxForce_E";
         // 
         // Link_ProcedureMaxForce_U
         // 
         resources.ApplyResources(this.Link_ProcedureMaxForce_U, "Link_ProcedureMaxForce_U");
         this.Link_ProcedureMaxForce_U.Name = "Link_ProcedureMaxForce_U";
         // 
         // label13
         // 
         resources.ApplyResources(this.label13, "label13");
         this.label13.Name = "label13";
         // 
         // Link_ProcedureMinDisplacement_E
         // 
         resources.ApplyResources(this.Link_ProcedureMinDisplacement_E, "Link_ProcedureMinDisplacement_E");
         this.Link_ProcedureMinDisplacement_E.Name = "Link_ProcedureMinDisplacement_E";
         // 
         // Link_ProcedureMinDisplacement_U
         // 
         resources.ApplyResources(this.Link_ProcedureMinDisplacement_U, "Link_ProcedureMinDisplacement_U");
         this.Link_ProcedureMinDisplacement_U.Name = "Link_ProcedureMinDisplacement_U";
         // 
         // label15
         // 
         resources.ApplyResources(this.label15, "label15");
         this.label15.Name = "label15";
         // 
         // Link_ProcedureMaxDisplacement_E
         // 
         resources.ApplyResources(this.Link_ProcedureMaxDisplacement_E, "Link_ProcedureMaxDisplacement_E");
         this.Link_ProcedureMaxDisplacement_E.Name = "Link_ProcedureMaxDisplacement_E";
         // 
         // Link_ProcedureMaxDisplacement_U
         // 
         resources.ApplyResources(this.Link_ProcedureMaxDisplacement_U, "Link_ProcedureMaxDisplacement_U");
         this.Link_ProcedureMaxDisplacement_U.Name = "Link_ProcedureMaxDisplacement_U";
         // 
         // standardAmplitudePanel
         // 
         resources.ApplyResources(this.standardAmplitudePanel, "standardAmplitudePanel");
         this.standardAmplitudePanel.Controls.Add(this.label5, 0, 0);
         this.standardAmplitudePanel.Controls.Add(this.Link_ProcedureMinForce__E, 1, 0);
         this.standardAmplitudePanel.Controls.Add(this.Link_ProcedureMinForce__U, 2, 0);
         this.standardAmplitudePanel.Controls.Add(this.label10, 0, 1);
         this.standardAmplitudePanel.Controls.Add(this.Link_ProcedureMaxDisplacement__E, 1, 1);
         this.standardAmplitudePanel.Controls.Add(this.Link_ProcedureMaxDisplacement__U, 2, 1);
         this.standardAmplitudePanel.Name = "standardAmplitudePanel";
         // 
         // label5
         // 
         resources.ApplyResources(this.label5, "label5");
         this.label5.Name = "label5";
         // 
         // Link_ProcedureMinForce__E
         // 
         resources.ApplyResources(this.Link_ProcedureMinForce__E, "Link_ProcedureMinForce__E");
         this.Link_ProcedureMinForce__E.Name = "Link_ProcedureMinForce__E";
         // 
         // Link_ProcedureMinForce__U
         // 
         resources.ApplyResources(this.Link_ProcedureMinForce__U, "Link_ProcedureMinForce__U");
         this.Link_ProcedureMinForce__U.Name = "Link_ProcedureMinForce__U";
         // 
         // label10
         // 
         resources.ApplyResources(this.label10, "label10");
         this.label10.Name = "label10";
         // 
         // Link_ProcedureMaxDisplacement__E
         // 
         resources.ApplyResources(this.Link_ProcedureMaxDisplacement__E, "Link_ProcedureMaxDisplacement__E");
         this.Link_ProcedureMaxDisplacement__E.Name = "Link_ProcedureMaxDisplacement__E";
         // 
         // Link_ProcedureMaxDisplacement__U
         // 
         resources.ApplyResources(this.Link_ProcedureMaxDisplacement__U, "Link_ProcedureMaxDisplacement__U");
         this.Link_ProcedureMaxDisplacement__U.Name = "Link_ProcedureMaxDisplacement__U";
         // 
         // standardForcePanel
         // 
         resources.ApplyResources(this.standardForcePanel, "standardForcePanel");
         this.standardForcePanel.Controls.Add(this.label19, 0, 0);
         this.standardForcePanel.Controls.Add(this.Link_ProcedureMinDisplacement__E, 1, 0);
         this.standardForcePanel.Controls.Add(this.Link_ProcedureMinDisplacement__U, 2, 0);
         this.standardForcePanel.Controls.Add(this.label21, 0, 1);
         this.standardForcePanel.Controls.Add(this.Link_ProcedureMaxForce__E, 1, 1);
         this.standardForcePanel.Controls.Add(this.Link_ProcedureMaxForce__U, 2, 1);
         this.standardForcePanel.Name = "standardForcePanel";
         // 
         // label19
         // 
         resources.ApplyResources(this.label19, "label19");
         this.label19.Name = "label19";
         // 
         // Link_ProcedureMinDisplacement__E
         // 
         resources.ApplyResources(this.Link_ProcedureMinDisplacement__E, "Link_ProcedureMinDisplacement__E");
         this.Link_ProcedureMinDisplacement__E.Name = "Link_ProcedureMinDisplacement__E";
         // 
         // Link_ProcedureMinDisplacement__U
         // 
         resources.ApplyResources(this.Link_ProcedureMinDisplacement__U, "Link_ProcedureMinDisplacement__U");
         this.Link_ProcedureMinDisplacement__U.Name = "Link_ProcedureMinDisplacement__U";
         // 
         // label21
         // 
         resources.ApplyResources(this.label21, "label21");
         this.label21.Name = "label21";
         // 
         // Link_ProcedureMaxForce__E
         // 
         resources.ApplyResources(this.Link_ProcedureMaxForce__E, "Link_ProcedureMaxForce__E");
         this.Link_ProcedureMaxForce__E.Name = "Link_ProcedureMaxForce__E";
         // 
         // Link_ProcedureMaxForce__U
         // 
         resources.ApplyResources(this.Link_ProcedureMaxForce__U, "Link_ProcedureMaxForce__U");
         this.Link_ProcedureMaxForce__U.Name = "Link_ProcedureMaxForce__U";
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
         // TestSettingsForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.SystemColors.Window;
         this.Controls.Add(this.tableLayoutPanel1);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "TestSettingsForm";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.Load += new System.EventHandler(this.TestSettingsForm_Load);
         this.tableLayoutPanel1.ResumeLayout(false);
         this.tableLayoutPanel1.PerformLayout();
         this.mainPanel.ResumeLayout(false);
         this.mainPanel.PerformLayout();
         this.controlParameterPanel.ResumeLayout(false);
         this.controlParameterPanel.PerformLayout();
         this.dataSamplingModePanel.ResumeLayout(false);
         this.dataSamplingModePanel.PerformLayout();
         this.samplingIntervalPanel.ResumeLayout(false);
         this.samplingIntervalPanel.PerformLayout();
         this.dataAcquisitionPanel.ResumeLayout(false);
         this.dataAcquisitionPanel.PerformLayout();
         this.tableLayoutPanel2.ResumeLayout(false);
         this.tableLayoutPanel2.PerformLayout();
         this.userDefinedAcquisitionPanel.ResumeLayout(false);
         this.userDefinedAcquisitionPanel.PerformLayout();
         this.autoRangeModePanel.ResumeLayout(false);
         this.autoRangeModePanel.PerformLayout();
         this.tableLayoutPanel3.ResumeLayout(false);
         this.tableLayoutPanel3.PerformLayout();
         this.enhancedPanel.ResumeLayout(false);
         this.enhancedPanel.PerformLayout();
         this.standardAmplitudePanel.ResumeLayout(false);
         this.standardAmplitudePanel.PerformLayout();
         this.standardForcePanel.ResumeLayout(false);
         this.standardForcePanel.PerformLayout();
         this.buttonsPanel.ResumeLayout(false);
         this.buttonsPanel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

   }
}
