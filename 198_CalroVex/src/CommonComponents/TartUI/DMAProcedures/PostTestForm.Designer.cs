using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.CommonComponents.GeneralUI;

namespace CalroVex.CommonComponents.TartUI.DMAProcedures
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;
    using CalroVex.AresLink.TartDBWrapper;
    using CalroVex.Common.PublicInterfaces.Utils.Enums;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.CommonComponents.InstrumentAresG2;
    using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
    using CalroVex.CommonComponents.ResultsHandler;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
    using CalroVex.VelroLio.Controls.BatchProcessing;
    using CalroVex.Utils;
    using TocDef = CalroVex.AresLink.Toc09Def.TocDef;

    /// <summary>
    ///     This is the dialog used to see and change post test values
    /// </summary>
    public partial class PostTestForm : Form, ITestSettingsInitializeWithMaster, ITestSettingsInitialize
    {
        private IProcedure _procedure;

        /// <summary>
        ///     helper which actually does all the work
        /// </summary>
        private TestSettingsHelper Helper { get; set; }

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        ///     Constructor
        /// </summary>
        public PostTestForm()
        {
            InitializeComponent();
            formHeader.Label             = Properties.Resources.PostTestConditions;
            Helper                       = new TestSettingsHelper(this, mainPanel, errorProvider);
            this.DoEnable = true;
        }

        /// <summary>
        ///     Gets or sets whether this form is started from a running step
        /// </summary>
        public Boolean IsTransient { get; set; }

        /// <summary>
        ///     initializes the form
        /// </summary>
        /// <param name="scalarPool"> the scalars of the procedure </param>
        /// <param name="instrumentLimits"> the pool for instrument limiting </param>
        public void InitializeForm(ScalarPool scalarPool, ILimitsPool instrumentLimits)
        {
            Helper.InitializeForm(scalarPool, instrumentLimits);

            // do we have a running test?
            if(IsRunningTest) initFromRunningTest();
        }

        /// <summary>
        /// When shown from a test, Enable panel that has been modified with settings
        /// so that they can be set into the running test.  Otherwise just for a view
        /// of scalar values and disable the setting panel.
        /// </summary>
        public Boolean DoEnable { get; set; }

        public Boolean IsRunningTest { get; set; } = false;

        private void PostTestForm_Load(object sender, EventArgs e)
        {
            ShowTemperatureControls();
            ShowActiveAccessoryPanels();
            ShowCoolingGas();
            ShowAutoEndOnModulusPanels();
            ToggleGcaAutofillFromMaintainButton();
            // enable / disable the entire panel
            mainPanel.Enabled = DoEnable;
            cancelButton.Visible = DoEnable;
            if (!DoEnable)
            {
                Helper.UpdateFormEnable(DoEnable);
            }
        }

        /// <summary>
        ///     Perform save and exit form
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Helper.OkButtonClick();
            if (IsRunningTest) updateRunningTest();

            if (elementHost1.Child is BatchApplyControl batchApplyControl
                && batchApplyControl.DataContext is ProcedureBatchingViewModel vmData)
            {
                this._procedure.HasBatching = vmData.ApplyAnalysisTemplate || vmData.ApplyReportTemplate || vmData.SendResultsToControlChart;
                this._procedure.ApplyAnalysisTemplate = vmData.ApplyAnalysisTemplate;
                this._procedure.ApplyReportTemplate = vmData.ApplyReportTemplate;
                this._procedure.SendResultsToControlChart = vmData.SendResultsToControlChart;
                this._procedure.AnalysisTemplatePath = vmData.AnalysisTemplatePath;
                this._procedure.ReportTemplatePath = vmData.ReportTemplatePath;
                this._procedure.ControlChartPath = vmData.ControlChartPath;
            }

        }

        private void DisposeMain()
        {
            if (Helper != null)
            {
                Helper.Dispose();
            }
        }

        private void Link_ProcedureEOTTempMode_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ShowTemperatureControls();
            this.ShowCoolingGas();
        }

        /// <summary>
        /// Show temperature controls per mode
        /// </summary>
        private void ShowTemperatureControls()
        {
            // only a specific temperature needs the set point
            this.setTemperaturePanel.Visible = Link_ProcedureEOTTempMode_2.Checked;
        }

        private CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory GetDMAChillerMode()
        {
            CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory retDMAChillerMode =
                CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryNone;

            if (MainApp.App is IHasInstrument appHasInstrument)
            {
                if (appHasInstrument.Instrument is AresG2Instrument ares && ares.DMAControl != null)
                {
                    retDMAChillerMode = ares.DMAControl.ChillerDevice;
                }
            }

            return retDMAChillerMode;
        }

        /// <summary>
        /// Shows the accessory, cooling gas and temperature control panels
        /// that apply to the installed chiller accessory.
        /// </summary>
        private void ShowActiveAccessoryPanels()
        {
            if (this.Helper != null && this.Helper.TestScalars != null)
            {
                CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory dmaChillerMode = this.GetDMAChillerMode();

                // liquid
                this.activeAccessoryGCAPanel.Visible = dmaChillerMode == CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryPeltierII;

                // gas
                this.coolingGasPanel.Visible = dmaChillerMode == CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryNone
                                               || dmaChillerMode == CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryTest
                                               || dmaChillerMode == CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryForcedAir;

                this.temperatureControlPanel.Visible = dmaChillerMode != CalroVex.CommonComponents.InstrumentAresG2.DMAChillerAccessory.AccessoryElectricInChamberColdRestrike;
            }
        }

        private void Link_ProcedureEOTGCAAutoFill_D_CheckedChanged(object sender, EventArgs e)
        {
            // quickly...
            this.SuspendLayout();
            this.ShowCoolingGas();
            this.ResumeLayout();
        }

        private void ShowCoolingGas()
        {
            this.autoFillPanel.Visible = this.Link_ProcedureEOTGCAAutoFill_D.Checked;
            this.Link_ProcedureEOTPurge__D.Visible = this.Link_ProcedureEOTTempMode_2.Checked;
            this.activeAccessoryGCAPanel.Enabled = !Link_ProcedureEOTTempMode_0.Checked;
        }

        private void ShowAutoEndOnModulusPanels()
        {
            Boolean show = false;
            this.autoEndModulusPanel.Visible = show;
            this.autoEndModulusSeparator.Visible = show;
            this.autoEndOnModulusRangePanel.Visible = this.Link_ProcedureEOTAutoEndModulus_D.Checked;
        }

        private void Link_ProcedureEOTAutoEndModulus_D_CheckedChanged(object sender, EventArgs e)
        {
            // quickly...
            this.SuspendLayout();
            this.ShowAutoEndOnModulusPanels();
            this.ResumeLayout();
        }

        private void OnMaintainCheckedToggleAutofill(object sender, EventArgs e)
        {
            ToggleGcaAutofillFromMaintainButton();
        }

        private void ToggleGcaAutofillFromMaintainButton()
        {
            RadioButton maintainButton = Link_ProcedureEOTTempMode_0;
            Boolean showAutofill = maintainButton != null && maintainButton.Checked && Link_ProcedureEOTGCAAutoFill_D.Visible
                                   && Link_ProcedureEOTGCAAutoFill_D.Checked;
            if (showAutofill) Link_ProcedureEOTGCAAutoFill_D.Checked = false;
            this.ShowTemperatureControls();
        }

        private void initFromRunningTest()
        {
            AresG2Instrument ares = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
            ISuperTartDB           tdb = ares.SuperTart;

            // get the clamp scalar
            Int32 clampValue = tdb.PullIntObject(TocDef.TOC_EOT_IsClamped_D);
            Int32 clampMode  = 0;
            if (clampValue == 128) clampMode = 1;
            else if (clampValue == 0) clampMode = 2;

            setScalar(TartScalarIds.ProcedureEOTClampMode, clampMode);

            Int32 startValue    = tdb.PullIntObject(TocDef.TOC_EnviroStart);
            Int32 maintainValue = tdb.PullIntObject(TocDef.TOC_EnviroMaintain);
            Single setPoint  = tdb.PullFloatObject(TocDef.TOC_TargetTemp);
            Boolean startAmbientOn = (startValue & 1) == 1;
            Boolean startMaintain = maintainValue == 1;

            int tempMode = 2;

            if (startAmbientOn) tempMode = 0;
            else if (startMaintain) tempMode = 1;
            else
            {
                DMAChillerMode start = (DMAChillerMode)maintainValue;

                Boolean purge = start == DMAChillerMode.DMA_CHILLER_PURGE;


                setScalar(TartScalarIds.ProcedureEOTPurge, purge);
                setScalar(TartScalarIds.ProcedureEOTTemperature, setPoint);
            }

            setScalar(TartScalarIds.ProcedureEOTTempMode, tempMode);
        }

        /// <summary>
        /// Push the scalars onto the running test
        /// </summary>
        private void updateRunningTest()
        {
            // get data base reference
            AresG2Instrument ares = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
            ISuperTartDB           tdb = ares.SuperTart;

            Int32 clampMode = this.getScalarInt(TartScalarIds.ProcedureEOTClampMode);
            Int32 clampValue = 2;
            if (clampMode == 2) clampValue = 0;
            else if (clampMode == 1) clampValue = 128;

            tdb.PushIntObject(TocDef.TOC_EOT_IsClamped_D, clampValue);

            Int32 startValue = 0;
            Int32 maintainValue = 0;
            Single setPoint = 0.0f;

            Int32 tempMode = this.getScalarInt(TartScalarIds.ProcedureEOTTempMode);

            if (tempMode == 0)
            {
                startValue |= 1;
            }
            else if (tempMode == 1)
            {
                maintainValue = 1;
            }
            else
            {
                setPoint = (float)this.getScalarDouble(TartScalarIds.ProcedureEOTTemperature);

                maintainValue = this.getScalarBool(TartScalarIds.ProcedureEOTPurge) ? (int)DMAChillerMode.DMA_CHILLER_PURGE : (int)DMAChillerMode.DMA_CHILLER_ON;
            }

            tdb.PushIntObject(TocDef.TOC_EnviroStart, startValue);
            tdb.PushIntObject(TocDef.TOC_EnviroMaintain, maintainValue);
            tdb.PushFloatObject(TocDef.TOC_TargetTemp, setPoint, true);

            RegValueHelper.SetIntReg(tdb, 3133, 2);

            // tell the user the setting is being applied
            ares.Notify(NotificationLevel.MoreInfo, TartInstrError.APPLYING_SETTING);
        }

        /// <summary>
        /// Copy a scalar into the test scalars for transfer
        /// when OK button is pressed
        /// </summary>
        /// <param name="id"> the id of the scalar</param>
        /// <param name="iVal">the integer to set the scalar to</param>
        private void setScalar(Guid id, int iVal)
        {
            Helper.TestScalars[id].SetValue(iVal);
        }

        /// <summary>
        /// Copy a scalar into the test scalars for transfer
        /// when OK button is pressed
        /// </summary>
        /// <param name="id"> the id of the scalar</param>
        /// <param name="dVal">the double to set the scalar to</param>
        private void setScalar(Guid id, double dVal)
        {
            Helper.TestScalars[id].SetValue(dVal);
        }

        /// <summary>
        /// Copy a scalar into the test scalars for transfer
        /// when OK button is pressed
        /// </summary>
        /// <param name="id"> the id of the scalar</param>
        /// <param name="bVal">the bool to set the scalar to</param>
        private  void setScalar(Guid id, bool bVal)
        {
            Helper.TestScalars[id].SetValue(bVal);

        }

        private int getScalarInt(Guid id)
        {
            return Helper.TestScalars[id].GetInt();
        }

        private double getScalarDouble(Guid id) { return Helper.TestScalars[id].GetDouble();     }

        private bool getScalarBool(Guid id) { return Helper.TestScalars[id].GetBool();      }

        /// <summary>
        /// Initializes the form for the given master procedure
        /// </summary>
        /// <param name="stepScalars"> the scalars of the procedure </param>
        /// <param name="limits"> the pool for instrument limiting </param>
        /// <param name="masterProcedure"> the master procedure to initialize with</param>
        public void InitializeForm(ScalarPool stepScalars, ILimitsPool limits, IProcedure masterProcedure)
        {
            InitializeForm(stepScalars, limits);
            var batchApplyControl = new BatchApplyControl();
            _procedure = masterProcedure;
            var vm = new ProcedureBatchingViewModel((IProcedure)masterProcedure.Clone(), MainApp.App.Guardian);
            batchApplyControl.DataContext = vm;
            this.elementHost1.Child = batchApplyControl;
        }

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

            DisposeMain();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PostTestForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.formHeader = new CalroVex.CommonComponents.GeneralUI.FormHeaderWinForms();
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.clampPanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ProcedureEOTClampMode_1 = new System.Windows.Forms.RadioButton();
            this.Link_ProcedureEOTClampMode_2 = new System.Windows.Forms.RadioButton();
            this.Link_ProcedureEOTClampMode_0 = new System.Windows.Forms.RadioButton();
            this.temperatureControlSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.temperatureControlPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label8 = new System.Windows.Forms.Label();
            this.temperaturePanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ProcedureEOTTempMode_2 = new System.Windows.Forms.RadioButton();
            this.Link_ProcedureEOTTempMode_1 = new System.Windows.Forms.RadioButton();
            this.Link_ProcedureEOTTempMode_0 = new System.Windows.Forms.RadioButton();
            this.setTemperaturePanel = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ProcedureEOTTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_ProcedureEOTTemperature_U = new System.Windows.Forms.Label();
            this.activeAccessoryGCAPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ProcedureEOTGCAAutoFill_D = new System.Windows.Forms.CheckBox();
            this.autoFillPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ProcedureGCALn2FillLevel_E = new System.Windows.Forms.TextBox();
            this.Link_ProcedureGCALn2FillLevel_U = new System.Windows.Forms.Label();
            this.coolingGasPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ProcedureEOTPurge__D = new System.Windows.Forms.CheckBox();
            this.autoEndModulusSeparator = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.autoEndModulusPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.Link_ProcedureEOTAutoEndModulus_D = new System.Windows.Forms.CheckBox();
            this.autoEndOnModulusRangePanel = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ProcedureEOTEndModulusBelow_D = new System.Windows.Forms.Label();
            this.Link_ProcedureEOTEndModulusBelow_E = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Link_ProcedureEOTEndModulusAbove_E = new System.Windows.Forms.TextBox();
            this.Link_ProcedureEOTEndModulusAbove_U = new System.Windows.Forms.Label();
            this.horzFormLine1 = new CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry.HorzFormLine();
            this.elementHost1 = new CalroVex.Utils.LifetimeProvidingElementHost();
            this.buttonsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.clampPanel.SuspendLayout();
            this.temperatureControlPanel.SuspendLayout();
            this.temperaturePanel.SuspendLayout();
            this.setTemperaturePanel.SuspendLayout();
            this.activeAccessoryGCAPanel.SuspendLayout();
            this.autoFillPanel.SuspendLayout();
            this.coolingGasPanel.SuspendLayout();
            this.autoEndModulusPanel.SuspendLayout();
            this.autoEndOnModulusRangePanel.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).BeginInit();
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
            this.formHeader.Image = ((System.Drawing.Image) (resources.GetObject("formHeader.Image")));
            this.formHeader.Label = "Post Test Conditions";
            this.formHeader.Name = "formHeader";
            this.formHeader.TabStop = false;
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.label1);
            this.mainPanel.Controls.Add(this.clampPanel);
            this.mainPanel.Controls.Add(this.temperatureControlSeparator);
            this.mainPanel.Controls.Add(this.temperatureControlPanel);
            this.mainPanel.Controls.Add(this.autoEndModulusSeparator);
            this.mainPanel.Controls.Add(this.autoEndModulusPanel);
            this.mainPanel.Controls.Add(this.horzFormLine1);
            this.mainPanel.Controls.Add(this.elementHost1);
            this.mainPanel.Name = "mainPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // clampPanel
            // 
            resources.ApplyResources(this.clampPanel, "clampPanel");
            this.clampPanel.Controls.Add(this.Link_ProcedureEOTClampMode_1, 2, 0);
            this.clampPanel.Controls.Add(this.Link_ProcedureEOTClampMode_2, 1, 0);
            this.clampPanel.Controls.Add(this.Link_ProcedureEOTClampMode_0, 0, 0);
            this.clampPanel.Name = "clampPanel";
            // 
            // Link_ProcedureEOTClampMode_1
            // 
            resources.ApplyResources(this.Link_ProcedureEOTClampMode_1, "Link_ProcedureEOTClampMode_1");
            this.Link_ProcedureEOTClampMode_1.Name = "Link_ProcedureEOTClampMode_1";
            this.Link_ProcedureEOTClampMode_1.TabStop = true;
            this.Link_ProcedureEOTClampMode_1.UseVisualStyleBackColor = true;
            // 
            // Link_ProcedureEOTClampMode_2
            // 
            resources.ApplyResources(this.Link_ProcedureEOTClampMode_2, "Link_ProcedureEOTClampMode_2");
            this.Link_ProcedureEOTClampMode_2.Name = "Link_ProcedureEOTClampMode_2";
            this.Link_ProcedureEOTClampMode_2.TabStop = true;
            this.Link_ProcedureEOTClampMode_2.UseVisualStyleBackColor = true;
            // 
            // Link_ProcedureEOTClampMode_0
            // 
            resources.ApplyResources(this.Link_ProcedureEOTClampMode_0, "Link_ProcedureEOTClampMode_0");
            this.Link_ProcedureEOTClampMode_0.Name = "Link_ProcedureEOTClampMode_0";
            this.Link_ProcedureEOTClampMode_0.TabStop = true;
            this.Link_ProcedureEOTClampMode_0.UseVisualStyleBackColor = true;
            // 
            // temperatureControlSeparator
            // 
            resources.ApplyResources(this.temperatureControlSeparator, "temperatureControlSeparator");
            this.temperatureControlSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
            this.temperatureControlSeparator.Name = "temperatureControlSeparator";
            // 
            // temperatureControlPanel
            // 
            resources.ApplyResources(this.temperatureControlPanel, "temperatureControlPanel");
            this.temperatureControlPanel.Controls.Add(this.label8);
            this.temperatureControlPanel.Controls.Add(this.temperaturePanel);
            this.temperatureControlPanel.Controls.Add(this.setTemperaturePanel);
            this.temperatureControlPanel.Controls.Add(this.activeAccessoryGCAPanel);
            this.temperatureControlPanel.Controls.Add(this.coolingGasPanel);
            this.temperatureControlPanel.Name = "temperatureControlPanel";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // temperaturePanel
            // 
            resources.ApplyResources(this.temperaturePanel, "temperaturePanel");
            this.temperaturePanel.Controls.Add(this.Link_ProcedureEOTTempMode_2, 2, 0);
            this.temperaturePanel.Controls.Add(this.Link_ProcedureEOTTempMode_1, 1, 0);
            this.temperaturePanel.Controls.Add(this.Link_ProcedureEOTTempMode_0, 0, 0);
            this.temperaturePanel.Name = "temperaturePanel";
            // 
            // Link_ProcedureEOTTempMode_2
            // 
            resources.ApplyResources(this.Link_ProcedureEOTTempMode_2, "Link_ProcedureEOTTempMode_2");
            this.Link_ProcedureEOTTempMode_2.Name = "Link_ProcedureEOTTempMode_2";
            this.Link_ProcedureEOTTempMode_2.TabStop = true;
            this.Link_ProcedureEOTTempMode_2.UseVisualStyleBackColor = true;
            this.Link_ProcedureEOTTempMode_2.CheckedChanged += new System.EventHandler(this.Link_ProcedureEOTTempMode_CheckedChanged);
            // 
            // Link_ProcedureEOTTempMode_1
            // 
            resources.ApplyResources(this.Link_ProcedureEOTTempMode_1, "Link_ProcedureEOTTempMode_1");
            this.Link_ProcedureEOTTempMode_1.Name = "Link_ProcedureEOTTempMode_1";
            this.Link_ProcedureEOTTempMode_1.TabStop = true;
            this.Link_ProcedureEOTTempMode_1.UseVisualStyleBackColor = true;
            this.Link_ProcedureEOTTempMode_1.CheckedChanged += new System.EventHandler(this.Link_ProcedureEOTTempMode_CheckedChanged);
            // 
            // Link_ProcedureEOTTempMode_0
            // 
            resources.ApplyResources(this.Link_ProcedureEOTTempMode_0, "Link_ProcedureEOTTempMode_0");
            this.Link_ProcedureEOTTempMode_0.Name = "Link_ProcedureEOTTempMode_0";
            this.Link_ProcedureEOTTempMode_0.TabStop = true;
            this.Link_ProcedureEOTTempMode_0.UseVisualStyleBackColor = true;
            this.Link_ProcedureEOTTempMode_0.CheckedChanged += new System.EventHandler(this.OnMaintainCheckedToggleAutofill);
            // 
            // setTemperaturePanel
            // 
            resources.ApplyResources(this.setTemperaturePanel, "setTemperaturePanel");
            this.setTemperaturePanel.Controls.Add(this.label2, 0, 0);
            this.setTemperaturePanel.Controls.Add(this.Link_ProcedureEOTTemperature_E, 1, 0);
            this.setTemperaturePanel.Controls.Add(this.Link_ProcedureEOTTemperature_U, 2, 0);
            this.setTemperaturePanel.Name = "setTemperaturePanel";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ProcedureEOTTemperature_E
            // 
            resources.ApplyResources(this.Link_ProcedureEOTTemperature_E, "Link_ProcedureEOTTemperature_E");
            this.Link_ProcedureEOTTemperature_E.Name = "Link_ProcedureEOTTemperature_E";
            // 
            // Link_ProcedureEOTTemperature_U
            // 
            resources.ApplyResources(this.Link_ProcedureEOTTemperature_U, "Link_ProcedureEOTTemperature_U");
            this.Link_ProcedureEOTTemperature_U.Name = "Link_ProcedureEOTTemperature_U";
            // 
            // activeAccessoryGCAPanel
            // 
            resources.ApplyResources(this.activeAccessoryGCAPanel, "activeAccessoryGCAPanel");
            this.activeAccessoryGCAPanel.Controls.Add(this.Link_ProcedureEOTGCAAutoFill_D);
            this.activeAccessoryGCAPanel.Controls.Add(this.autoFillPanel);
            this.activeAccessoryGCAPanel.Name = "activeAccessoryGCAPanel";
            // 
            // Link_ProcedureEOTGCAAutoFill_D
            // 
            resources.ApplyResources(this.Link_ProcedureEOTGCAAutoFill_D, "Link_ProcedureEOTGCAAutoFill_D");
            this.Link_ProcedureEOTGCAAutoFill_D.Name = "Link_ProcedureEOTGCAAutoFill_D";
            this.Link_ProcedureEOTGCAAutoFill_D.UseVisualStyleBackColor = true;
            this.Link_ProcedureEOTGCAAutoFill_D.CheckedChanged += new System.EventHandler(this.Link_ProcedureEOTGCAAutoFill_D_CheckedChanged);
            // 
            // autoFillPanel
            // 
            resources.ApplyResources(this.autoFillPanel, "autoFillPanel");
            this.autoFillPanel.Controls.Add(this.label3, 0, 0);
            this.autoFillPanel.Controls.Add(this.Link_ProcedureGCALn2FillLevel_E, 1, 0);
            this.autoFillPanel.Controls.Add(this.Link_ProcedureGCALn2FillLevel_U, 2, 0);
            this.autoFillPanel.Name = "autoFillPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ProcedureGCALn2FillLevel_E
            // 
            resources.ApplyResources(this.Link_ProcedureGCALn2FillLevel_E, "Link_ProcedureGCALn2FillLevel_E");
            this.Link_ProcedureGCALn2FillLevel_E.Name = "Link_ProcedureGCALn2FillLevel_E";
            // 
            // Link_ProcedureGCALn2FillLevel_U
            // 
            resources.ApplyResources(this.Link_ProcedureGCALn2FillLevel_U, "Link_ProcedureGCALn2FillLevel_U");
            this.Link_ProcedureGCALn2FillLevel_U.Name = "Link_ProcedureGCALn2FillLevel_U";
            // 
            // coolingGasPanel
            // 
            resources.ApplyResources(this.coolingGasPanel, "coolingGasPanel");
            this.coolingGasPanel.Controls.Add(this.Link_ProcedureEOTPurge__D);
            this.coolingGasPanel.Name = "coolingGasPanel";
            // 
            // Link_ProcedureEOTPurge__D
            // 
            resources.ApplyResources(this.Link_ProcedureEOTPurge__D, "Link_ProcedureEOTPurge__D");
            this.Link_ProcedureEOTPurge__D.Name = "Link_ProcedureEOTPurge__D";
            this.Link_ProcedureEOTPurge__D.UseVisualStyleBackColor = true;
            // 
            // autoEndModulusSeparator
            // 
            resources.ApplyResources(this.autoEndModulusSeparator, "autoEndModulusSeparator");
            this.autoEndModulusSeparator.LineColor = System.Drawing.Color.LightSteelBlue;
            this.autoEndModulusSeparator.Name = "autoEndModulusSeparator";
            // 
            // autoEndModulusPanel
            // 
            resources.ApplyResources(this.autoEndModulusPanel, "autoEndModulusPanel");
            this.autoEndModulusPanel.Controls.Add(this.Link_ProcedureEOTAutoEndModulus_D);
            this.autoEndModulusPanel.Controls.Add(this.autoEndOnModulusRangePanel);
            this.autoEndModulusPanel.Name = "autoEndModulusPanel";
            // 
            // Link_ProcedureEOTAutoEndModulus_D
            // 
            resources.ApplyResources(this.Link_ProcedureEOTAutoEndModulus_D, "Link_ProcedureEOTAutoEndModulus_D");
            this.Link_ProcedureEOTAutoEndModulus_D.Name = "Link_ProcedureEOTAutoEndModulus_D";
            this.Link_ProcedureEOTAutoEndModulus_D.UseVisualStyleBackColor = true;
            this.Link_ProcedureEOTAutoEndModulus_D.CheckedChanged += new System.EventHandler(this.Link_ProcedureEOTAutoEndModulus_D_CheckedChanged);
            // 
            // autoEndOnModulusRangePanel
            // 
            resources.ApplyResources(this.autoEndOnModulusRangePanel, "autoEndOnModulusRangePanel");
            this.autoEndOnModulusRangePanel.Controls.Add(this.Link_ProcedureEOTEndModulusBelow_D, 0, 0);
            this.autoEndOnModulusRangePanel.Controls.Add(this.Link_ProcedureEOTEndModulusBelow_E, 1, 0);
            this.autoEndOnModulusRangePanel.Controls.Add(this.label5, 2, 0);
            this.autoEndOnModulusRangePanel.Controls.Add(this.Link_ProcedureEOTEndModulusAbove_E, 3, 0);
            this.autoEndOnModulusRangePanel.Controls.Add(this.Link_ProcedureEOTEndModulusAbove_U, 4, 0);
            this.autoEndOnModulusRangePanel.Name = "autoEndOnModulusRangePanel";
            // 
            // Link_ProcedureEOTEndModulusBelow_D
            // 
            resources.ApplyResources(this.Link_ProcedureEOTEndModulusBelow_D, "Link_ProcedureEOTEndModulusBelow_D");
            this.Link_ProcedureEOTEndModulusBelow_D.Name = "Link_ProcedureEOTEndModulusBelow_D";
            // 
            // Link_ProcedureEOTEndModulusBelow_E
            // 
            resources.ApplyResources(this.Link_ProcedureEOTEndModulusBelow_E, "Link_ProcedureEOTEndModulusBelow_E");
            this.Link_ProcedureEOTEndModulusBelow_E.Name = "Link_ProcedureEOTEndModulusBelow_E";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // Link_ProcedureEOTEndModulusAbove_E
            // 
            resources.ApplyResources(this.Link_ProcedureEOTEndModulusAbove_E, "Link_ProcedureEOTEndModulusAbove_E");
            this.Link_ProcedureEOTEndModulusAbove_E.Name = "Link_ProcedureEOTEndModulusAbove_E";
            // 
            // Link_ProcedureEOTEndModulusAbove_U
            // 
            resources.ApplyResources(this.Link_ProcedureEOTEndModulusAbove_U, "Link_ProcedureEOTEndModulusAbove_U");
            this.Link_ProcedureEOTEndModulusAbove_U.Name = "Link_ProcedureEOTEndModulusAbove_U";
            // 
            // horzFormLine1
            // 
            resources.ApplyResources(this.horzFormLine1, "horzFormLine1");
            this.horzFormLine1.LineColor = System.Drawing.Color.LightSteelBlue;
            this.horzFormLine1.Name = "horzFormLine1";
            // 
            // elementHost1
            // 
            resources.ApplyResources(this.elementHost1, "elementHost1");
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Child = null;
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
            // PostTestForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PostTestForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.PostTestForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.clampPanel.ResumeLayout(false);
            this.clampPanel.PerformLayout();
            this.temperatureControlPanel.ResumeLayout(false);
            this.temperatureControlPanel.PerformLayout();
            this.temperaturePanel.ResumeLayout(false);
            this.temperaturePanel.PerformLayout();
            this.setTemperaturePanel.ResumeLayout(false);
            this.setTemperaturePanel.PerformLayout();
            this.activeAccessoryGCAPanel.ResumeLayout(false);
            this.activeAccessoryGCAPanel.PerformLayout();
            this.autoFillPanel.ResumeLayout(false);
            this.autoFillPanel.PerformLayout();
            this.coolingGasPanel.ResumeLayout(false);
            this.coolingGasPanel.PerformLayout();
            this.autoEndModulusPanel.ResumeLayout(false);
            this.autoEndModulusPanel.PerformLayout();
            this.autoEndOnModulusRangePanel.ResumeLayout(false);
            this.autoEndOnModulusRangePanel.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) (this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TableLayoutPanel tableLayoutPanel1;
        private FormHeaderWinForms formHeader;
        private Button cancelButton;
        private Button okButton;
        private FlowLayoutPanel mainPanel;
        private Label label1;
        private RadioButton Link_ProcedureEOTClampMode_0;
        private RadioButton Link_ProcedureEOTClampMode_2;
        private RadioButton Link_ProcedureEOTClampMode_1;
        private ErrorProvider errorProvider;
        private TableLayoutPanel clampPanel;
        private FlowLayoutPanel temperatureControlPanel;
        private Label label8;
        private TableLayoutPanel temperaturePanel;
        private RadioButton Link_ProcedureEOTTempMode_2;
        private RadioButton Link_ProcedureEOTTempMode_1;
        private RadioButton Link_ProcedureEOTTempMode_0;
        private TableLayoutPanel setTemperaturePanel;
        private Label label2;
        private TextBox Link_ProcedureEOTTemperature_E;
        private Label Link_ProcedureEOTTemperature_U;
        private HorzFormLine temperatureControlSeparator;
        private CheckBox Link_ProcedureEOTPurge__D;
        private FlowLayoutPanel coolingGasPanel;
        private FlowLayoutPanel activeAccessoryGCAPanel;
        private CheckBox Link_ProcedureEOTGCAAutoFill_D;
        private TableLayoutPanel autoFillPanel;
        private Label label3;
        private TextBox Link_ProcedureGCALn2FillLevel_E;
        private Label Link_ProcedureGCALn2FillLevel_U;
        private TableLayoutPanel buttonsPanel;
        private FlowLayoutPanel autoEndModulusPanel;
        private CheckBox Link_ProcedureEOTAutoEndModulus_D;
        private TableLayoutPanel autoEndOnModulusRangePanel;
        private Label Link_ProcedureEOTEndModulusBelow_D;
        private TextBox Link_ProcedureEOTEndModulusBelow_E;
        private Label label5;
        private TextBox Link_ProcedureEOTEndModulusAbove_E;
        private Label Link_ProcedureEOTEndModulusAbove_U;
        private HorzFormLine autoEndModulusSeparator;
        private LifetimeProvidingElementHost elementHost1;
        private HorzFormLine horzFormLine1;
    }
}
