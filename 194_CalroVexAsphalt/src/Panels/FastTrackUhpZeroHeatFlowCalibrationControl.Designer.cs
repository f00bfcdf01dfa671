namespace CalroVex.Asphalt.Panels
{
    partial class FastTrackUhpZeroHeatFlowCalibrationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastTrackUhpZeroHeatFlowCalibrationControl));
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
            this.labelBeforeCalibration2 = new System.Windows.Forms.Label();
            this.labelBeforeCalibration1 = new System.Windows.Forms.Label();
            this.promptPanel = new System.Windows.Forms.Panel();
            this.promptLabel = new System.Windows.Forms.Label();
            this.zeroGapGroupBox = new System.Windows.Forms.GroupBox();
            this.zeroGapControl1 = new CalroVex.InstrumentARUI.Panels.ZeroGapControl();
            this.tableLayoutPanelResults = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.tableLayoutValuesOuter = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.tableLayoutValues = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.Link_UHPGradientCalibrationSpan_D = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_V = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_D = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_V = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationOffset_D = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationOffset_V = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageError_D = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageError_V = new System.Windows.Forms.Label();
            this.Link_ARUHPPeakError_D = new System.Windows.Forms.Label();
            this.Link_ARUHPPeakError_V = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.resetButton = new System.Windows.Forms.Button();
            this.tableLayoutPanelSettings = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.Link_ARUHPGradientZeroTolerance_U = new System.Windows.Forms.Label();
            this.Link_ARUHPGradientScaleFactor_D = new System.Windows.Forms.Label();
            this.Link_ARUHPStartTemperature_D = new System.Windows.Forms.Label();
            this.Link_ARUHPEndTemperature_D = new System.Windows.Forms.Label();
            this.Link_ARUHPStartTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPEndTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPNumberOfPoints_D = new System.Windows.Forms.Label();
            this.Link_ARUHPNumberOfPoints_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPInitialEquilibrationTime_d = new System.Windows.Forms.Label();
            this.Link_ARUHPInitialEquilibrationTime_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPAdjustEquilibrationTime_D = new System.Windows.Forms.Label();
            this.Link_ARUHPAdjustEquilibrationTime_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPStartTemperature_U = new System.Windows.Forms.Label();
            this.Link_ARUHPEndTemperature_U = new System.Windows.Forms.Label();
            this.Link_ARUHPInitialEquilibrationTime_U = new System.Windows.Forms.Label();
            this.Link_ARUHPAdjustEquilibrationTime_U = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageTime_D = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageStableTolerance_D = new System.Windows.Forms.Label();
            this.Link_ARUHPGradientZeroTolerance_D = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageTime_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPAverageStableTolerance_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPGradientZeroTolerance_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPGradientScaleFactor_E = new System.Windows.Forms.TextBox();
            this.Link_ARUHPAverageTime_U = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageStableTolerance_U = new System.Windows.Forms.Label();
            this.panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.promptPanel.SuspendLayout();
            this.zeroGapGroupBox.SuspendLayout();
            this.tableLayoutPanelResults.SuspendLayout();
            this.tableLayoutValuesOuter.SuspendLayout();
            this.tableLayoutValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.settingsPanel.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            this.tableLayoutPanelSettings.SuspendLayout();
            this.SuspendLayout();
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
            this.tableLayoutPanel1.Controls.Add(this.groupBoxBeforeCalibration, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.promptPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.zeroGapGroupBox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanelResults, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.settingsPanel, 0, 7);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxBeforeCalibration
            // 
            resources.ApplyResources(this.groupBoxBeforeCalibration, "groupBoxBeforeCalibration");
            this.groupBoxBeforeCalibration.Controls.Add(this.labelBeforeCalibration2);
            this.groupBoxBeforeCalibration.Controls.Add(this.labelBeforeCalibration1);
            this.groupBoxBeforeCalibration.Name = "groupBoxBeforeCalibration";
            this.groupBoxBeforeCalibration.TabStop = false;
            // 
            // labelBeforeCalibration2
            // 
            resources.ApplyResources(this.labelBeforeCalibration2, "labelBeforeCalibration2");
            this.labelBeforeCalibration2.Name = "labelBeforeCalibration2";
            // 
            // labelBeforeCalibration1
            // 
            resources.ApplyResources(this.labelBeforeCalibration1, "labelBeforeCalibration1");
            this.labelBeforeCalibration1.Name = "labelBeforeCalibration1";
            // 
            // promptPanel
            // 
            resources.ApplyResources(this.promptPanel, "promptPanel");
            this.promptPanel.Controls.Add(this.promptLabel);
            this.promptPanel.Name = "promptPanel";
            // 
            // promptLabel
            // 
            resources.ApplyResources(this.promptLabel, "promptLabel");
            this.promptLabel.Name = "promptLabel";
            // 
            // zeroGapGroupBox
            // 
            resources.ApplyResources(this.zeroGapGroupBox, "zeroGapGroupBox");
            this.zeroGapGroupBox.Controls.Add(this.zeroGapControl1);
            this.zeroGapGroupBox.Name = "zeroGapGroupBox";
            this.zeroGapGroupBox.TabStop = false;
            // 
            // zeroGapControl1
            // 
            resources.ApplyResources(this.zeroGapControl1, "zeroGapControl1");
            this.zeroGapControl1.AutoStart = false;
            this.zeroGapControl1.Handler = null;
            this.zeroGapControl1.Name = "zeroGapControl1";
            this.zeroGapControl1.ShowHeadControlButtons = false;
            // 
            // tableLayoutPanelResults
            // 
            resources.ApplyResources(this.tableLayoutPanelResults, "tableLayoutPanelResults");
            this.tableLayoutPanelResults.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanelResults.Controls.Add(this.tableLayoutValuesOuter, 1, 0);
            this.tableLayoutPanelResults.Controls.Add(this.graph, 0, 0);
            this.tableLayoutPanelResults.Name = "tableLayoutPanelResults";
            // 
            // tableLayoutValuesOuter
            // 
            resources.ApplyResources(this.tableLayoutValuesOuter, "tableLayoutValuesOuter");
            this.tableLayoutValuesOuter.Controls.Add(this.tableLayoutValues, 0, 0);
            this.tableLayoutValuesOuter.Name = "tableLayoutValuesOuter";
            // 
            // tableLayoutValues
            // 
            resources.ApplyResources(this.tableLayoutValues, "tableLayoutValues");
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationSpan_D, 0, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_D, 0, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_V, 1, 3);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationOffset_D, 0, 2);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationOffset_V, 1, 2);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPAverageError_D, 0, 4);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPAverageError_V, 1, 4);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPPeakError_D, 0, 5);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPPeakError_V, 1, 5);
            this.tableLayoutValues.Controls.Add(this.label1, 0, 0);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationSpan_V, 1, 1);
            this.tableLayoutValues.Name = "tableLayoutValues";
            // 
            // Link_UHPGradientCalibrationSpan_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_D, "Link_UHPGradientCalibrationSpan_D");
            this.Link_UHPGradientCalibrationSpan_D.Name = "Link_UHPGradientCalibrationSpan_D";
            // 
            // Link_UHPGradientCalibrationSpan_V
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_V, "Link_UHPGradientCalibrationSpan_V");
            this.Link_UHPGradientCalibrationSpan_V.Name = "Link_UHPGradientCalibrationSpan_V";
            // 
            // Link_ARRegressionNewValue_D
            // 
            resources.ApplyResources(this.Link_ARRegressionNewValue_D, "Link_ARRegressionNewValue_D");
            this.Link_ARRegressionNewValue_D.Name = "Link_ARRegressionNewValue_D";
            // 
            // Link_ARRegressionNewValue_V
            // 
            resources.ApplyResources(this.Link_ARRegressionNewValue_V, "Link_ARRegressionNewValue_V");
            this.Link_ARRegressionNewValue_V.Name = "Link_ARRegressionNewValue_V";
            // 
            // Link_UHPGradientCalibrationOffset_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_D, "Link_UHPGradientCalibrationOffset_D");
            this.Link_UHPGradientCalibrationOffset_D.Name = "Link_UHPGradientCalibrationOffset_D";
            // 
            // Link_UHPGradientCalibrationOffset_V
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_V, "Link_UHPGradientCalibrationOffset_V");
            this.Link_UHPGradientCalibrationOffset_V.Name = "Link_UHPGradientCalibrationOffset_V";
            // 
            // Link_ARUHPAverageError_D
            // 
            resources.ApplyResources(this.Link_ARUHPAverageError_D, "Link_ARUHPAverageError_D");
            this.Link_ARUHPAverageError_D.Name = "Link_ARUHPAverageError_D";
            // 
            // Link_ARUHPAverageError_V
            // 
            resources.ApplyResources(this.Link_ARUHPAverageError_V, "Link_ARUHPAverageError_V");
            this.Link_ARUHPAverageError_V.Name = "Link_ARUHPAverageError_V";
            // 
            // Link_ARUHPPeakError_D
            // 
            resources.ApplyResources(this.Link_ARUHPPeakError_D, "Link_ARUHPPeakError_D");
            this.Link_ARUHPPeakError_D.Name = "Link_ARUHPPeakError_D";
            // 
            // Link_ARUHPPeakError_V
            // 
            resources.ApplyResources(this.Link_ARUHPPeakError_V, "Link_ARUHPPeakError_V");
            this.Link_ARUHPPeakError_V.Name = "Link_ARUHPPeakError_V";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = false;
            this.graph.AxisToLabelSpacing = 200;
            this.graph.BackColor = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.None;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.None;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            // 
            // settingsPanel
            // 
            resources.ApplyResources(this.settingsPanel, "settingsPanel");
            this.settingsPanel.Controls.Add(this.settingsGroupBox);
            this.settingsPanel.Name = "settingsPanel";
            // 
            // settingsGroupBox
            // 
            resources.ApplyResources(this.settingsGroupBox, "settingsGroupBox");
            this.settingsGroupBox.Controls.Add(this.resetButton);
            this.settingsGroupBox.Controls.Add(this.tableLayoutPanelSettings);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.TabStop = false;
            // 
            // resetButton
            // 
            this.resetButton.BackColor = System.Drawing.SystemColors.MenuText;
            this.resetButton.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.UseVisualStyleBackColor = false;
            this.resetButton.Click += new System.EventHandler(this.OnSettingsReset);
            // 
            // tableLayoutPanelSettings
            // 
            resources.ApplyResources(this.tableLayoutPanelSettings, "tableLayoutPanelSettings");
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPGradientZeroTolerance_U, 2, 7);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPGradientScaleFactor_D, 0, 8);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPStartTemperature_D, 0, 0);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPEndTemperature_D, 0, 1);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPStartTemperature_E, 1, 0);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPEndTemperature_E, 1, 1);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPNumberOfPoints_D, 0, 2);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPNumberOfPoints_E, 1, 2);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_d, 0, 3);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_E, 1, 3);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_D, 0, 4);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_E, 1, 4);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPStartTemperature_U, 2, 0);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPEndTemperature_U, 2, 1);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_U, 2, 3);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_U, 2, 4);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageTime_D, 0, 5);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageStableTolerance_D, 0, 6);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPGradientZeroTolerance_D, 0, 7);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageTime_E, 1, 5);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageStableTolerance_E, 1, 6);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPGradientZeroTolerance_E, 1, 7);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPGradientScaleFactor_E, 1, 8);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageTime_U, 2, 5);
            this.tableLayoutPanelSettings.Controls.Add(this.Link_ARUHPAverageStableTolerance_U, 2, 6);
            this.tableLayoutPanelSettings.Name = "tableLayoutPanelSettings";
            // 
            // Link_ARUHPGradientZeroTolerance_U
            // 
            resources.ApplyResources(this.Link_ARUHPGradientZeroTolerance_U, "Link_ARUHPGradientZeroTolerance_U");
            this.Link_ARUHPGradientZeroTolerance_U.Name = "Link_ARUHPGradientZeroTolerance_U";
            // 
            // Link_ARUHPGradientScaleFactor_D
            // 
            resources.ApplyResources(this.Link_ARUHPGradientScaleFactor_D, "Link_ARUHPGradientScaleFactor_D");
            this.Link_ARUHPGradientScaleFactor_D.Name = "Link_ARUHPGradientScaleFactor_D";
            // 
            // Link_ARUHPStartTemperature_D
            // 
            resources.ApplyResources(this.Link_ARUHPStartTemperature_D, "Link_ARUHPStartTemperature_D");
            this.Link_ARUHPStartTemperature_D.Name = "Link_ARUHPStartTemperature_D";
            // 
            // Link_ARUHPEndTemperature_D
            // 
            resources.ApplyResources(this.Link_ARUHPEndTemperature_D, "Link_ARUHPEndTemperature_D");
            this.Link_ARUHPEndTemperature_D.Name = "Link_ARUHPEndTemperature_D";
            // 
            // Link_ARUHPStartTemperature_E
            // 
            resources.ApplyResources(this.Link_ARUHPStartTemperature_E, "Link_ARUHPStartTemperature_E");
            this.Link_ARUHPStartTemperature_E.Name = "Link_ARUHPStartTemperature_E";
            this.Link_ARUHPStartTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
            // 
            // Link_ARUHPEndTemperature_E
            // 
            resources.ApplyResources(this.Link_ARUHPEndTemperature_E, "Link_ARUHPEndTemperature_E");
            this.Link_ARUHPEndTemperature_E.Name = "Link_ARUHPEndTemperature_E";
            this.Link_ARUHPEndTemperature_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
            // 
            // Link_ARUHPNumberOfPoints_D
            // 
            resources.ApplyResources(this.Link_ARUHPNumberOfPoints_D, "Link_ARUHPNumberOfPoints_D");
            this.Link_ARUHPNumberOfPoints_D.Name = "Link_ARUHPNumberOfPoints_D";
            // 
            // Link_ARUHPNumberOfPoints_E
            // 
            resources.ApplyResources(this.Link_ARUHPNumberOfPoints_E, "Link_ARUHPNumberOfPoints_E");
            this.Link_ARUHPNumberOfPoints_E.Name = "Link_ARUHPNumberOfPoints_E";
            this.Link_ARUHPNumberOfPoints_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPressIntOnly);
            // 
            // Link_ARUHPInitialEquilibrationTime_d
            // 
            resources.ApplyResources(this.Link_ARUHPInitialEquilibrationTime_d, "Link_ARUHPInitialEquilibrationTime_d");
            this.Link_ARUHPInitialEquilibrationTime_d.Name = "Link_ARUHPInitialEquilibrationTime_d";
            // 
            // Link_ARUHPInitialEquilibrationTime_E
            // 
            resources.ApplyResources(this.Link_ARUHPInitialEquilibrationTime_E, "Link_ARUHPInitialEquilibrationTime_E");
            this.Link_ARUHPInitialEquilibrationTime_E.Name = "Link_ARUHPInitialEquilibrationTime_E";
            this.Link_ARUHPInitialEquilibrationTime_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPressIntOnly);
            // 
            // Link_ARUHPAdjustEquilibrationTime_D
            // 
            resources.ApplyResources(this.Link_ARUHPAdjustEquilibrationTime_D, "Link_ARUHPAdjustEquilibrationTime_D");
            this.Link_ARUHPAdjustEquilibrationTime_D.Name = "Link_ARUHPAdjustEquilibrationTime_D";
            // 
            // Link_ARUHPAdjustEquilibrationTime_E
            // 
            resources.ApplyResources(this.Link_ARUHPAdjustEquilibrationTime_E, "Link_ARUHPAdjustEquilibrationTime_E");
            this.Link_ARUHPAdjustEquilibrationTime_E.Name = "Link_ARUHPAdjustEquilibrationTime_E";
            this.Link_ARUHPAdjustEquilibrationTime_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPressIntOnly);
            // 
            // Link_ARUHPStartTemperature_U
            // 
            resources.ApplyResources(this.Link_ARUHPStartTemperature_U, "Link_ARUHPStartTemperature_U");
            this.Link_ARUHPStartTemperature_U.Name = "Link_ARUHPStartTemperature_U";
            // 
            // Link_ARUHPEndTemperature_U
            // 
            resources.ApplyResources(this.Link_ARUHPEndTemperature_U, "Link_ARUHPEndTemperature_U");
            this.Link_ARUHPEndTemperature_U.Name = "Link_ARUHPEndTemperature_U";
            // 
            // Link_ARUHPInitialEquilibrationTime_U
            // 
            resources.ApplyResources(this.Link_ARUHPInitialEquilibrationTime_U, "Link_ARUHPInitialEquilibrationTime_U");
            this.Link_ARUHPInitialEquilibrationTime_U.Name = "Link_ARUHPInitialEquilibrationTime_U";
            // 
            // Link_ARUHPAdjustEquilibrationTime_U
            // 
            resources.ApplyResources(this.Link_ARUHPAdjustEquilibrationTime_U, "Link_ARUHPAdjustEquilibrationTime_U");
            this.Link_ARUHPAdjustEquilibrationTime_U.Name = "Link_ARUHPAdjustEquilibrationTime_U";
            // 
            // Link_ARUHPAverageTime_D
            // 
            resources.ApplyResources(this.Link_ARUHPAverageTime_D, "Link_ARUHPAverageTime_D");
            this.Link_ARUHPAverageTime_D.Name = "Link_ARUHPAverageTime_D";
            // 
            // Link_ARUHPAverageStableTolerance_D
            // 
            resources.ApplyResources(this.Link_ARUHPAverageStableTolerance_D, "Link_ARUHPAverageStableTolerance_D");
            this.Link_ARUHPAverageStableTolerance_D.Name = "Link_ARUHPAverageStableTolerance_D";
            // 
            // Link_ARUHPGradientZeroTolerance_D
            // 
            resources.ApplyResources(this.Link_ARUHPGradientZeroTolerance_D, "Link_ARUHPGradientZeroTolerance_D");
            this.Link_ARUHPGradientZeroTolerance_D.Name = "Link_ARUHPGradientZeroTolerance_D";
            // 
            // Link_ARUHPAverageTime_E
            // 
            resources.ApplyResources(this.Link_ARUHPAverageTime_E, "Link_ARUHPAverageTime_E");
            this.Link_ARUHPAverageTime_E.Name = "Link_ARUHPAverageTime_E";
            this.Link_ARUHPAverageTime_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPressIntOnly);
            // 
            // Link_ARUHPAverageStableTolerance_E
            // 
            resources.ApplyResources(this.Link_ARUHPAverageStableTolerance_E, "Link_ARUHPAverageStableTolerance_E");
            this.Link_ARUHPAverageStableTolerance_E.Name = "Link_ARUHPAverageStableTolerance_E";
            this.Link_ARUHPAverageStableTolerance_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
            // 
            // Link_ARUHPGradientZeroTolerance_E
            // 
            resources.ApplyResources(this.Link_ARUHPGradientZeroTolerance_E, "Link_ARUHPGradientZeroTolerance_E");
            this.Link_ARUHPGradientZeroTolerance_E.Name = "Link_ARUHPGradientZeroTolerance_E";
            this.Link_ARUHPGradientZeroTolerance_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
            // 
            // Link_ARUHPGradientScaleFactor_E
            // 
            resources.ApplyResources(this.Link_ARUHPGradientScaleFactor_E, "Link_ARUHPGradientScaleFactor_E");
            this.Link_ARUHPGradientScaleFactor_E.Name = "Link_ARUHPGradientScaleFactor_E";
            this.Link_ARUHPGradientScaleFactor_E.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnParameterEditKeyPress);
            // 
            // Link_ARUHPAverageTime_U
            // 
            resources.ApplyResources(this.Link_ARUHPAverageTime_U, "Link_ARUHPAverageTime_U");
            this.Link_ARUHPAverageTime_U.Name = "Link_ARUHPAverageTime_U";
            // 
            // Link_ARUHPAverageStableTolerance_U
            // 
            resources.ApplyResources(this.Link_ARUHPAverageStableTolerance_U, "Link_ARUHPAverageStableTolerance_U");
            this.Link_ARUHPAverageStableTolerance_U.Name = "Link_ARUHPAverageStableTolerance_U";
            // 
            // FastTrackUhpZeroHeatFlowCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "FastTrackUhpZeroHeatFlowCalibrationControl";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.promptPanel.ResumeLayout(false);
            this.promptPanel.PerformLayout();
            this.zeroGapGroupBox.ResumeLayout(false);
            this.zeroGapGroupBox.PerformLayout();
            this.tableLayoutPanelResults.ResumeLayout(false);
            this.tableLayoutPanelResults.PerformLayout();
            this.tableLayoutValuesOuter.ResumeLayout(false);
            this.tableLayoutValuesOuter.PerformLayout();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.settingsPanel.ResumeLayout(false);
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.tableLayoutPanelSettings.ResumeLayout(false);
            this.tableLayoutPanelSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxBeforeCalibration;
        private System.Windows.Forms.Label labelBeforeCalibration2;
        private System.Windows.Forms.Label labelBeforeCalibration1;
        private System.Windows.Forms.Panel promptPanel;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.GroupBox zeroGapGroupBox;
        private InstrumentARUI.Panels.ZeroGapControl zeroGapControl1;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanelResults;
        private CommonComponents.Graph.ElteVan graph;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutValues;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationSpan_D;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationSpan_V;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_D;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_V;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationOffset_D;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationOffset_V;
        private System.Windows.Forms.Label Link_ARUHPAverageError_D;
        private System.Windows.Forms.Label Link_ARUHPAverageError_V;
        private System.Windows.Forms.Label Link_ARUHPPeakError_D;
        private System.Windows.Forms.Label Link_ARUHPPeakError_V;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.Button resetButton;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanelSettings;
        private System.Windows.Forms.Label Link_ARUHPGradientZeroTolerance_U;
        private System.Windows.Forms.Label Link_ARUHPGradientScaleFactor_D;
        private System.Windows.Forms.Label Link_ARUHPStartTemperature_D;
        private System.Windows.Forms.Label Link_ARUHPEndTemperature_D;
        private System.Windows.Forms.TextBox Link_ARUHPStartTemperature_E;
        private System.Windows.Forms.TextBox Link_ARUHPEndTemperature_E;
        private System.Windows.Forms.Label Link_ARUHPNumberOfPoints_D;
        private System.Windows.Forms.TextBox Link_ARUHPNumberOfPoints_E;
        private System.Windows.Forms.Label Link_ARUHPInitialEquilibrationTime_d;
        private System.Windows.Forms.TextBox Link_ARUHPInitialEquilibrationTime_E;
        private System.Windows.Forms.Label Link_ARUHPAdjustEquilibrationTime_D;
        private System.Windows.Forms.TextBox Link_ARUHPAdjustEquilibrationTime_E;
        private System.Windows.Forms.Label Link_ARUHPStartTemperature_U;
        private System.Windows.Forms.Label Link_ARUHPEndTemperature_U;
        private System.Windows.Forms.Label Link_ARUHPInitialEquilibrationTime_U;
        private System.Windows.Forms.Label Link_ARUHPAdjustEquilibrationTime_U;
        private System.Windows.Forms.Label Link_ARUHPAverageTime_D;
        private System.Windows.Forms.Label Link_ARUHPAverageStableTolerance_D;
        private System.Windows.Forms.Label Link_ARUHPGradientZeroTolerance_D;
        private System.Windows.Forms.TextBox Link_ARUHPAverageTime_E;
        private System.Windows.Forms.TextBox Link_ARUHPAverageStableTolerance_E;
        private System.Windows.Forms.TextBox Link_ARUHPGradientZeroTolerance_E;
        private System.Windows.Forms.TextBox Link_ARUHPGradientScaleFactor_E;
        private System.Windows.Forms.Label Link_ARUHPAverageTime_U;
        private System.Windows.Forms.Label Link_ARUHPAverageStableTolerance_U;
        private System.Windows.Forms.Label label1;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutValuesOuter;
    }
}
