namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    partial class UhpZeroHeatFlowSection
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UhpZeroHeatFlowSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
            this.labelBeforeCalibration2 = new System.Windows.Forms.Label();
            this.labelBeforeCalibration1 = new System.Windows.Forms.Label();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.acceptButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.warningPanel = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.promptPanel = new System.Windows.Forms.Panel();
            this.promptLabel = new System.Windows.Forms.Label();
            this.zeroGapGroupBox = new System.Windows.Forms.GroupBox();
            this.zeroGapControl1 = new CalroVex.InstrumentARUI.Panels.ZeroGapControl();
            this.calibratingPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_StatusPointNumber_P = new System.Windows.Forms.ProgressBar();
            this.statusPanel = new System.Windows.Forms.Panel();
            this.Link_StatusText1_E = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.graph = new CommonComponents.Graph.ElteVan();
            this.tableLayoutValues = new System.Windows.Forms.TableLayoutPanel();
            this.Link_UHPGradientCalibrationSpan_D = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_E = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationSpan_U = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_D = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_E = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationOffset_D = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationOffset_E = new System.Windows.Forms.Label();
            this.Link_UHPGradientCalibrationOffset_U = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageError_D = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageError_E = new System.Windows.Forms.Label();
            this.Link_ARUHPAverageError_U = new System.Windows.Forms.Label();
            this.Link_ARUHPPeakError_D = new System.Windows.Forms.Label();
            this.Link_ARUHPPeakError_E = new System.Windows.Forms.Label();
            this.Link_ARUHPPeakError_U = new System.Windows.Forms.Label();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.resetButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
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
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.panelCalibration.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.warningPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.promptPanel.SuspendLayout();
            this.zeroGapGroupBox.SuspendLayout();
            this.calibratingPanel.SuspendLayout();
            this.statusPanel.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.tableLayoutValues.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.tableLayoutPanel1);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.groupBoxBeforeCalibration, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.warningPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.promptPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.zeroGapGroupBox, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.calibratingPanel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.statusPanel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 6);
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
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.acceptButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // acceptButton
            // 
            resources.ApplyResources(this.acceptButton, "acceptButton");
            this.acceptButton.Name = "acceptButton";
            this.acceptButton.UseVisualStyleBackColor = true;
            this.acceptButton.Click += new System.EventHandler(this.AcceptButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // warningPanel
            // 
            resources.ApplyResources(this.warningPanel, "warningPanel");
            this.warningPanel.Controls.Add(this.label6);
            this.warningPanel.Controls.Add(this.pictureBox1);
            this.warningPanel.Name = "warningPanel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.warning32;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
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
            // calibratingPanel
            // 
            resources.ApplyResources(this.calibratingPanel, "calibratingPanel");
            this.calibratingPanel.Controls.Add(this.label3);
            this.calibratingPanel.Controls.Add(this.Link_StatusPointNumber_P);
            this.calibratingPanel.Name = "calibratingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_StatusPointNumber_P
            // 
            resources.ApplyResources(this.Link_StatusPointNumber_P, "Link_StatusPointNumber_P");
            this.Link_StatusPointNumber_P.Name = "Link_StatusPointNumber_P";
            this.Link_StatusPointNumber_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // statusPanel
            // 
            resources.ApplyResources(this.statusPanel, "statusPanel");
            this.statusPanel.Controls.Add(this.Link_StatusText1_E);
            this.statusPanel.Name = "statusPanel";
            // 
            // Link_StatusText1_E
            // 
            resources.ApplyResources(this.Link_StatusText1_E, "Link_StatusText1_E");
            this.Link_StatusText1_E.Name = "Link_StatusText1_E";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.graph, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutValues, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = false;
            this.graph.AxisToLabelSpacing = 200;
            this.graph.BackgroundArea = CommonComponents.Graph.BackgroundArea.GraphArea;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.UseFont3;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.UseFont3;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.Overlapped;
            // 
            // tableLayoutValues
            // 
            resources.ApplyResources(this.tableLayoutValues, "tableLayoutValues");
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationSpan_D, 0, 0);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationSpan_E, 1, 0);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationSpan_U, 2, 0);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_D, 0, 2);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_E, 1, 2);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationOffset_D, 0, 1);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationOffset_E, 1, 1);
            this.tableLayoutValues.Controls.Add(this.Link_UHPGradientCalibrationOffset_U, 2, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPAverageError_D, 0, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPAverageError_E, 1, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPAverageError_U, 2, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPPeakError_D, 0, 4);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPPeakError_E, 1, 4);
            this.tableLayoutValues.Controls.Add(this.Link_ARUHPPeakError_U, 2, 4);
            this.tableLayoutValues.Name = "tableLayoutValues";
            // 
            // Link_UHPGradientCalibrationSpan_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_D, "Link_UHPGradientCalibrationSpan_D");
            this.Link_UHPGradientCalibrationSpan_D.Name = "Link_UHPGradientCalibrationSpan_D";
            // 
            // Link_UHPGradientCalibrationSpan_E
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_E, "Link_UHPGradientCalibrationSpan_E");
            this.Link_UHPGradientCalibrationSpan_E.Name = "Link_UHPGradientCalibrationSpan_E";
            // 
            // Link_UHPGradientCalibrationSpan_U
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationSpan_U, "Link_UHPGradientCalibrationSpan_U");
            this.Link_UHPGradientCalibrationSpan_U.Name = "Link_UHPGradientCalibrationSpan_U";
            // 
            // Link_ARRegressionNewValue_D
            // 
            resources.ApplyResources(this.Link_ARRegressionNewValue_D, "Link_ARRegressionNewValue_D");
            this.Link_ARRegressionNewValue_D.Name = "Link_ARRegressionNewValue_D";
            // 
            // Link_ARRegressionNewValue_E
            // 
            resources.ApplyResources(this.Link_ARRegressionNewValue_E, "Link_ARRegressionNewValue_E");
            this.Link_ARRegressionNewValue_E.Name = "Link_ARRegressionNewValue_E";
            // 
            // Link_UHPGradientCalibrationOffset_D
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_D, "Link_UHPGradientCalibrationOffset_D");
            this.Link_UHPGradientCalibrationOffset_D.Name = "Link_UHPGradientCalibrationOffset_D";
            // 
            // Link_UHPGradientCalibrationOffset_E
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_E, "Link_UHPGradientCalibrationOffset_E");
            this.Link_UHPGradientCalibrationOffset_E.Name = "Link_UHPGradientCalibrationOffset_E";
            // 
            // Link_UHPGradientCalibrationOffset_U
            // 
            resources.ApplyResources(this.Link_UHPGradientCalibrationOffset_U, "Link_UHPGradientCalibrationOffset_U");
            this.Link_UHPGradientCalibrationOffset_U.Name = "Link_UHPGradientCalibrationOffset_U";
            // 
            // Link_ARUHPAverageError_D
            // 
            resources.ApplyResources(this.Link_ARUHPAverageError_D, "Link_ARUHPAverageError_D");
            this.Link_ARUHPAverageError_D.Name = "Link_ARUHPAverageError_D";
            // 
            // Link_ARUHPAverageError_E
            // 
            resources.ApplyResources(this.Link_ARUHPAverageError_E, "Link_ARUHPAverageError_E");
            this.Link_ARUHPAverageError_E.Name = "Link_ARUHPAverageError_E";
            // 
            // Link_ARUHPAverageError_U
            // 
            resources.ApplyResources(this.Link_ARUHPAverageError_U, "Link_ARUHPAverageError_U");
            this.Link_ARUHPAverageError_U.Name = "Link_ARUHPAverageError_U";
            // 
            // Link_ARUHPPeakError_D
            // 
            resources.ApplyResources(this.Link_ARUHPPeakError_D, "Link_ARUHPPeakError_D");
            this.Link_ARUHPPeakError_D.Name = "Link_ARUHPPeakError_D";
            // 
            // Link_ARUHPPeakError_E
            // 
            resources.ApplyResources(this.Link_ARUHPPeakError_E, "Link_ARUHPPeakError_E");
            this.Link_ARUHPPeakError_E.Name = "Link_ARUHPPeakError_E";
            // 
            // Link_ARUHPPeakError_U
            // 
            resources.ApplyResources(this.Link_ARUHPPeakError_U, "Link_ARUHPPeakError_U");
            this.Link_ARUHPPeakError_U.Name = "Link_ARUHPPeakError_U";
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
            this.settingsGroupBox.Controls.Add(this.tableLayoutPanel4);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.resetButton, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel2, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // resetButton
            // 
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.ResetButtonClick);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPGradientZeroTolerance_U, 2, 7);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPGradientScaleFactor_D, 0, 8);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPStartTemperature_D, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPEndTemperature_D, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPStartTemperature_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPEndTemperature_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPNumberOfPoints_D, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPNumberOfPoints_E, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_d, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_E, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_D, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_E, 1, 4);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPStartTemperature_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPEndTemperature_U, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPInitialEquilibrationTime_U, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAdjustEquilibrationTime_U, 2, 4);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageTime_D, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageStableTolerance_D, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPGradientZeroTolerance_D, 0, 7);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageTime_E, 1, 5);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageStableTolerance_E, 1, 6);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPGradientZeroTolerance_E, 1, 7);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPGradientScaleFactor_E, 1, 8);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageTime_U, 2, 5);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARUHPAverageStableTolerance_U, 2, 6);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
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
            // 
            // Link_ARUHPEndTemperature_E
            // 
            resources.ApplyResources(this.Link_ARUHPEndTemperature_E, "Link_ARUHPEndTemperature_E");
            this.Link_ARUHPEndTemperature_E.Name = "Link_ARUHPEndTemperature_E";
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
            // 
            // Link_ARUHPAverageStableTolerance_E
            // 
            resources.ApplyResources(this.Link_ARUHPAverageStableTolerance_E, "Link_ARUHPAverageStableTolerance_E");
            this.Link_ARUHPAverageStableTolerance_E.Name = "Link_ARUHPAverageStableTolerance_E";
            // 
            // Link_ARUHPGradientZeroTolerance_E
            // 
            resources.ApplyResources(this.Link_ARUHPGradientZeroTolerance_E, "Link_ARUHPGradientZeroTolerance_E");
            this.Link_ARUHPGradientZeroTolerance_E.Name = "Link_ARUHPGradientZeroTolerance_E";
            // 
            // Link_ARUHPGradientScaleFactor_E
            // 
            resources.ApplyResources(this.Link_ARUHPGradientScaleFactor_E, "Link_ARUHPGradientScaleFactor_E");
            this.Link_ARUHPGradientScaleFactor_E.Name = "Link_ARUHPGradientScaleFactor_E";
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
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // UhpZeroHeatFlowSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "UhpZeroHeatFlowSection";
            this.Load += new System.EventHandler(this.UhpZeroHeatFlowSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            this.warningPanel.ResumeLayout(false);
            this.warningPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.promptPanel.ResumeLayout(false);
            this.promptPanel.PerformLayout();
            this.zeroGapGroupBox.ResumeLayout(false);
            this.zeroGapGroupBox.PerformLayout();
            this.calibratingPanel.ResumeLayout(false);
            this.calibratingPanel.PerformLayout();
            this.statusPanel.ResumeLayout(false);
            this.statusPanel.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.FlowLayoutPanel calibratingPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ProgressBar Link_StatusPointNumber_P;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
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
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private System.Windows.Forms.Label Link_ARUHPGradientZeroTolerance_U;
        private System.Windows.Forms.Label Link_ARUHPGradientScaleFactor_D;
        private System.Windows.Forms.Label Link_ARUHPStartTemperature_D;
        private System.Windows.Forms.Label Link_ARUHPEndTemperature_D;
        private System.Windows.Forms.TextBox Link_ARUHPStartTemperature_E;
        private System.Windows.Forms.TextBox Link_ARUHPEndTemperature_E;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel statusPanel;
        private System.Windows.Forms.Label Link_StatusText1_E;
        private System.Windows.Forms.GroupBox groupBoxBeforeCalibration;
        private System.Windows.Forms.Label labelBeforeCalibration2;
        private System.Windows.Forms.Label labelBeforeCalibration1;
        private Panels.ZeroGapControl zeroGapControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private CommonComponents.Graph.ElteVan graph;
        private System.Windows.Forms.TableLayoutPanel tableLayoutValues;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationSpan_D;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationSpan_E;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationSpan_U;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_D;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_E;
        private System.Windows.Forms.Panel promptPanel;
        private System.Windows.Forms.Label promptLabel;
        private System.Windows.Forms.Panel warningPanel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationOffset_D;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationOffset_E;
        private System.Windows.Forms.Label Link_UHPGradientCalibrationOffset_U;
        private System.Windows.Forms.Label Link_ARUHPAverageError_D;
        private System.Windows.Forms.Label Link_ARUHPAverageError_E;
        private System.Windows.Forms.Label Link_ARUHPAverageError_U;
        private System.Windows.Forms.Label Link_ARUHPPeakError_D;
        private System.Windows.Forms.Label Link_ARUHPPeakError_E;
        private System.Windows.Forms.Label Link_ARUHPPeakError_U;
        private System.Windows.Forms.Button acceptButton;
        private System.Windows.Forms.GroupBox zeroGapGroupBox;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
    }
}
