/*
 * Settings panel for a gap temperature compensation procedure, with rows for start and end
 * temperature, ramp rate, number of points, equilibration time and backoff distance laid out in a
 * label, editor and unit grid. UpdateControls is the base class's refresh hook. It locks the
 * editors outside the idle or completed states and chooses which rows appear from the instrument's
 * BatchCreep capability. A button fills in preset temperatures and a preset ramp rate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AsphaltAdd;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt.ClonedComponents {
  public class GapTemperatureCompensationSettingsControl : CalroVex.InstrumentARUI.Panels.CalibrationControlBase {
    private IContainer components;
    private GroupBox groupBox1;
    private Label labelStartTemperature;
    private Label labelEndTemperature;
    private TextBox Link_ProcedureTemperature_E;
    private TextBox Link_ProcedureEndTemperature_E;
    private Label labelRampRate;
    private TextBox Link_ProcedureTemperatureRampRate_E;
    private Label labelNumberOfPoints;
    private TextBox Link_ProcedureNumberOfPoints_E;
    private Label labelEquilibrationTime;
    private TextBox Link_ProcedureEquilibrationTime_E;
    private Label labelBackoffDistance;
    private TextBox Link_BackoffDistance_E;
    private Panel panelMain;
    private TableLayoutPanelNoFlicker tableLayoutPanel1;
    private FlowLayoutPanel calibrationInformationPanel;
    private Label label7;
    private Label Link_ArCalibrationTime_E;
    private Label unitsTime;
    private GroupBox groupBox2;
    private TableLayoutPanelNoFlicker tableLayoutPanel2;
    private ErrorProvider errorProvider;
    private Label Link_ProcedureTemperature_U;
    private Label Link_ProcedureEndTemperature_U;
    private Label Link_ProcedureTemperatureRampRate_U;
    private Label Link_ProcedureEquilibrationTime_U;
    private Label Link_BackoffDistance_U;
    private Button defaultValuesButton;

    public GapTemperatureCompensationSettingsControl() {
      this.InitializeComponent();
      this.DoDisposeCalibrationHandler = false;
    }

    protected override Panel MainPanel {
      get { return this.panelMain; }
    }

    protected override ErrorProvider ErrorProvider {
      get { return this.errorProvider; }
    }

    /// <summary>
    /// Copies the parent's background so the control blends into its host; with no parent it keeps
    /// the Window colour set in InitializeComponent.
    /// </summary>
    private void GapTemperatureCompensationSettingsControlLoad(object sender, EventArgs e) {
      if (this.Parent != null) {
        this.BackColor = this.Parent.BackColor;
      }
    }

    protected override void UpdateControls() 
    {
      //Render depending on state
      bool isEnabled = CalibrationHandler.IsIdle || CalibrationHandler.IsCompleted;

      // Editors accept input only while the handler is idle or completed; in any other state all
      // six boxes are disabled, whatever their visibility below.
      Link_ProcedureTemperature_E.Enabled = isEnabled;
      Link_ProcedureEndTemperature_E.Enabled = isEnabled;
      Link_ProcedureTemperatureRampRate_E.Enabled = isEnabled;
      Link_ProcedureNumberOfPoints_E.Enabled = isEnabled;
      Link_ProcedureEquilibrationTime_E.Enabled = isEnabled;
      Link_BackoffDistance_E.Enabled = isEnabled;

      // With BatchCreep support the number-of-points, equilibration-time and backoff-distance rows
      // are hidden and the ramp-rate row is shown; without it the reverse. Start and end
      // temperature rows are never hidden, and number of points has no unit label to toggle.
      bool isInstrumentFifoEnabled = ArInstrument.Supports(InstrumentCapability.BatchCreep);
      Link_ProcedureNumberOfPoints_E.Visible = !isInstrumentFifoEnabled;
      labelNumberOfPoints.Visible = !isInstrumentFifoEnabled;
      Link_ProcedureEquilibrationTime_E.Visible = !isInstrumentFifoEnabled;
      Link_ProcedureEquilibrationTime_U.Visible = !isInstrumentFifoEnabled;
      labelEquilibrationTime.Visible = !isInstrumentFifoEnabled;
      Link_BackoffDistance_E.Visible = !isInstrumentFifoEnabled;
      Link_BackoffDistance_U.Visible = !isInstrumentFifoEnabled;
      labelBackoffDistance.Visible = !isInstrumentFifoEnabled;
      Link_ProcedureTemperatureRampRate_E.Visible = isInstrumentFifoEnabled;
      Link_ProcedureTemperatureRampRate_U.Visible = isInstrumentFifoEnabled;
      labelRampRate.Visible = isInstrumentFifoEnabled;
    }

    /// <summary>
    /// Writes 25, 82 and 3.0 into start temperature, end temperature and ramp rate; the other three
    /// boxes keep their current text.
    /// </summary>
    private void defaultValuesButton_Click(object sender, EventArgs e) 
    {
      Link_ProcedureTemperature_E.Text = "25";
      Link_ProcedureEndTemperature_E.Text = "82";
      Link_ProcedureTemperatureRampRate_E.Text = "3.0";
    }

    private void OnParameterEditKeyPress(object sender, KeyPressEventArgs e) 
    {
    }

    protected override void Dispose(bool disposing) {
      if (disposing && (this.components != null)) {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// tableLayoutPanel1 puts the parameter group at cell (0,0), this button at (1,0) and the
    /// calibration-time panel across both columns of row 1. Inside the group, tableLayoutPanel2
    /// holds labels in column 0, editors in column 1 and units in column 2 for rows 0 to 5.
    /// </summary>
    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GapTemperatureCompensationSettingsControl));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.labelStartTemperature = new System.Windows.Forms.Label();
      this.labelEndTemperature = new System.Windows.Forms.Label();
      this.Link_ProcedureTemperature_E = new System.Windows.Forms.TextBox();
      this.Link_ProcedureEndTemperature_E = new System.Windows.Forms.TextBox();
      this.labelRampRate = new System.Windows.Forms.Label();
      this.Link_ProcedureTemperatureRampRate_E = new System.Windows.Forms.TextBox();
      this.labelNumberOfPoints = new System.Windows.Forms.Label();
      this.Link_ProcedureNumberOfPoints_E = new System.Windows.Forms.TextBox();
      this.labelEquilibrationTime = new System.Windows.Forms.Label();
      this.Link_ProcedureEquilibrationTime_E = new System.Windows.Forms.TextBox();
      this.labelBackoffDistance = new System.Windows.Forms.Label();
      this.Link_BackoffDistance_E = new System.Windows.Forms.TextBox();
      this.panelMain = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
      this.calibrationInformationPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.label7 = new System.Windows.Forms.Label();
      this.Link_ArCalibrationTime_E = new System.Windows.Forms.Label();
      this.unitsTime = new System.Windows.Forms.Label();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.tableLayoutPanel2 = new AsphaltAdd.TableLayoutPanelNoFlicker();
      this.Link_ProcedureTemperature_U = new System.Windows.Forms.Label();
      this.Link_ProcedureEndTemperature_U = new System.Windows.Forms.Label();
      this.Link_ProcedureTemperatureRampRate_U = new System.Windows.Forms.Label();
      this.Link_ProcedureEquilibrationTime_U = new System.Windows.Forms.Label();
      this.Link_BackoffDistance_U = new System.Windows.Forms.Label();
      this.defaultValuesButton = new System.Windows.Forms.Button();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      this.panelMain.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.calibrationInformationPanel.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // labelStartTemperature
      // 
      resources.ApplyResources(this.labelStartTemperature, "labelStartTemperature");
      this.labelStartTemperature.Name = "labelStartTemperature";
      // 
      // labelEndTemperature
      // 
      resources.ApplyResources(this.labelEndTemperature, "labelEndTemperature");
      this.labelEndTemperature.Name = "labelEndTemperature";
      // 
      // Link_ProcedureTemperature_E
      // 
      resources.ApplyResources(this.Link_ProcedureTemperature_E, "Link_ProcedureTemperature_E");
      this.Link_ProcedureTemperature_E.Name = "Link_ProcedureTemperature_E";
      this.Link_ProcedureTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // Link_ProcedureEndTemperature_E
      // 
      resources.ApplyResources(this.Link_ProcedureEndTemperature_E, "Link_ProcedureEndTemperature_E");
      this.Link_ProcedureEndTemperature_E.Name = "Link_ProcedureEndTemperature_E";
      this.Link_ProcedureEndTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // labelRampRate
      // 
      resources.ApplyResources(this.labelRampRate, "labelRampRate");
      this.labelRampRate.Name = "labelRampRate";
      // 
      // Link_ProcedureTemperatureRampRate_E
      // 
      resources.ApplyResources(this.Link_ProcedureTemperatureRampRate_E, "Link_ProcedureTemperatureRampRate_E");
      this.Link_ProcedureTemperatureRampRate_E.Name = "Link_ProcedureTemperatureRampRate_E";
      this.Link_ProcedureTemperatureRampRate_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // labelNumberOfPoints
      // 
      resources.ApplyResources(this.labelNumberOfPoints, "labelNumberOfPoints");
      this.labelNumberOfPoints.Name = "labelNumberOfPoints";
      // 
      // Link_ProcedureNumberOfPoints_E
      // 
      resources.ApplyResources(this.Link_ProcedureNumberOfPoints_E, "Link_ProcedureNumberOfPoints_E");
      this.Link_ProcedureNumberOfPoints_E.Name = "Link_ProcedureNumberOfPoints_E";
      this.Link_ProcedureNumberOfPoints_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // labelEquilibrationTime
      // 
      resources.ApplyResources(this.labelEquilibrationTime, "labelEquilibrationTime");
      this.labelEquilibrationTime.Name = "labelEquilibrationTime";
      // 
      // Link_ProcedureEquilibrationTime_E
      // 
      resources.ApplyResources(this.Link_ProcedureEquilibrationTime_E, "Link_ProcedureEquilibrationTime_E");
      this.Link_ProcedureEquilibrationTime_E.Name = "Link_ProcedureEquilibrationTime_E";
      this.Link_ProcedureEquilibrationTime_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // labelBackoffDistance
      // 
      resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
      this.labelBackoffDistance.Name = "labelBackoffDistance";
      // 
      // Link_BackoffDistance_E
      // 
      resources.ApplyResources(this.Link_BackoffDistance_E, "Link_BackoffDistance_E");
      this.Link_BackoffDistance_E.Name = "Link_BackoffDistance_E";
      this.Link_BackoffDistance_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
      // 
      // panelMain
      // 
      resources.ApplyResources(this.panelMain, "panelMain");
      this.panelMain.Controls.Add(this.tableLayoutPanel1);
      this.panelMain.Name = "panelMain";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
      this.tableLayoutPanel1.Controls.Add(this.calibrationInformationPanel, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.groupBox2, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.defaultValuesButton, 1, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // calibrationInformationPanel
      // 
      resources.ApplyResources(this.calibrationInformationPanel, "calibrationInformationPanel");
      this.tableLayoutPanel1.SetColumnSpan(this.calibrationInformationPanel, 2);
      this.calibrationInformationPanel.Controls.Add(this.label7);
      this.calibrationInformationPanel.Controls.Add(this.Link_ArCalibrationTime_E);
      this.calibrationInformationPanel.Controls.Add(this.unitsTime);
      this.calibrationInformationPanel.Name = "calibrationInformationPanel";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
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
      // groupBox2
      // 
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Controls.Add(this.tableLayoutPanel2);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // tableLayoutPanel2
      // 
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add(this.labelStartTemperature, 0, 0);
      this.tableLayoutPanel2.Controls.Add(this.labelEndTemperature, 0, 1);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperature_E, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEndTemperature_E, 1, 1);
      this.tableLayoutPanel2.Controls.Add(this.labelRampRate, 0, 2);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperatureRampRate_E, 1, 2);
      this.tableLayoutPanel2.Controls.Add(this.labelNumberOfPoints, 0, 3);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureNumberOfPoints_E, 1, 3);
      this.tableLayoutPanel2.Controls.Add(this.labelEquilibrationTime, 0, 4);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEquilibrationTime_E, 1, 4);
      this.tableLayoutPanel2.Controls.Add(this.labelBackoffDistance, 0, 5);
      this.tableLayoutPanel2.Controls.Add(this.Link_BackoffDistance_E, 1, 5);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperature_U, 2, 0);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEndTemperature_U, 2, 1);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureTemperatureRampRate_U, 2, 2);
      this.tableLayoutPanel2.Controls.Add(this.Link_ProcedureEquilibrationTime_U, 2, 4);
      this.tableLayoutPanel2.Controls.Add(this.Link_BackoffDistance_U, 2, 5);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      // 
      // Link_ProcedureTemperature_U
      // 
      resources.ApplyResources(this.Link_ProcedureTemperature_U, "Link_ProcedureTemperature_U");
      this.Link_ProcedureTemperature_U.Name = "Link_ProcedureTemperature_U";
      // 
      // Link_ProcedureEndTemperature_U
      // 
      resources.ApplyResources(this.Link_ProcedureEndTemperature_U, "Link_ProcedureEndTemperature_U");
      this.Link_ProcedureEndTemperature_U.Name = "Link_ProcedureEndTemperature_U";
      // 
      // Link_ProcedureTemperatureRampRate_U
      // 
      resources.ApplyResources(this.Link_ProcedureTemperatureRampRate_U, "Link_ProcedureTemperatureRampRate_U");
      this.Link_ProcedureTemperatureRampRate_U.Name = "Link_ProcedureTemperatureRampRate_U";
      // 
      // Link_ProcedureEquilibrationTime_U
      // 
      resources.ApplyResources(this.Link_ProcedureEquilibrationTime_U, "Link_ProcedureEquilibrationTime_U");
      this.Link_ProcedureEquilibrationTime_U.Name = "Link_ProcedureEquilibrationTime_U";
      // 
      // Link_BackoffDistance_U
      // 
      resources.ApplyResources(this.Link_BackoffDistance_U, "Link_BackoffDistance_U");
      this.Link_BackoffDistance_U.Name = "Link_BackoffDistance_U";
      // 
      // defaultValuesButton
      // 
      resources.ApplyResources(this.defaultValuesButton, "defaultValuesButton");
      this.defaultValuesButton.BackColor = System.Drawing.Color.Black;
      this.defaultValuesButton.ForeColor = System.Drawing.Color.White;
      this.defaultValuesButton.Name = "defaultValuesButton";
      this.defaultValuesButton.UseVisualStyleBackColor = false;
      this.defaultValuesButton.Click += new System.EventHandler(this.defaultValuesButton_Click);
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // GapTemperatureCompensationSettingsControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.panelMain);
      this.Name = "GapTemperatureCompensationSettingsControl";
      this.Load += new System.EventHandler(this.GapTemperatureCompensationSettingsControlLoad);
      this.panelMain.ResumeLayout(false);
      this.panelMain.PerformLayout();
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.calibrationInformationPanel.ResumeLayout(false);
      this.calibrationInformationPanel.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
