namespace AsphaltAdd
{
    partial class FastTrackAutoAsphaltCalibrationControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FastTrackAutoAsphaltCalibrationControl));
            this.panelMain = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxBeforeCalibration = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.tableLayoutValuesOuter = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutValues = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARTemperatureSpan_D = new System.Windows.Forms.Label();
            this.Link_ARTemperatureSpan_V = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_D = new System.Windows.Forms.Label();
            this.Link_ARRegressionNewValue_V = new System.Windows.Forms.Label();
            this.Link_ARTemperatureOffset_D = new System.Windows.Forms.Label();
            this.Link_ARTemperatureOffset_V = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.settingsPanel = new System.Windows.Forms.Panel();
            this.settingsGroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.Link_ARAutoAsphaltStartTemperature_D = new System.Windows.Forms.Label();
            this.Link_ARAutoAsphaltTemperatureStep_D = new System.Windows.Forms.Label();
            this.Link_ARAutoAsphaltStartTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_ARAutoAsphaltTemperatureStep_E = new System.Windows.Forms.TextBox();
            this.Link_ARAutoAsphaltNumberOfPoints_D = new System.Windows.Forms.Label();
            this.Link_ARAutoAsphaltNumberOfPoints_E = new System.Windows.Forms.TextBox();
            this.Link_ARAutoAsphaltStartTemperature_U = new System.Windows.Forms.Label();
            this.Link_ARAutoAsphaltTemperatureStep_U = new System.Windows.Forms.Label();
            this.preRampGroupBox = new System.Windows.Forms.GroupBox();
            this.Link_ArAutoAsphaltPreRampText2_E = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.Link_StatusText2_E = new System.Windows.Forms.GroupBox();
            this.Link_StatusText3_E = new System.Windows.Forms.Label();
            this.zeroGapControl1 = new AsphaltAdd.FastTrackZeroGapControl();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.groupBoxBeforeCalibration.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.tableLayoutValuesOuter.SuspendLayout();
            this.tableLayoutValues.SuspendLayout();
            this.settingsPanel.SuspendLayout();
            this.settingsGroupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.preRampGroupBox.SuspendLayout();
            this.Link_StatusText2_E.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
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
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.settingsPanel, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.preRampGroupBox, 0, 7);
            this.tableLayoutPanel1.Controls.Add(this.Link_StatusText2_E, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.zeroGapControl1, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // groupBoxBeforeCalibration
            // 
            resources.ApplyResources(this.groupBoxBeforeCalibration, "groupBoxBeforeCalibration");
            this.groupBoxBeforeCalibration.Controls.Add(this.label1);
            this.groupBoxBeforeCalibration.Name = "groupBoxBeforeCalibration";
            this.groupBoxBeforeCalibration.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel3.Controls.Add(this.graph, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutValuesOuter, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = false;
            this.graph.AxisToLabelSpacing = 800;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.CurveInformationOnly;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.CurveInformationOnly;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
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
            this.tableLayoutValues.Controls.Add(this.Link_ARTemperatureSpan_D, 0, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ARTemperatureSpan_V, 1, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_D, 0, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARRegressionNewValue_V, 1, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ARTemperatureOffset_D, 0, 2);
            this.tableLayoutValues.Controls.Add(this.Link_ARTemperatureOffset_V, 1, 2);
            this.tableLayoutValues.Controls.Add(this.label2, 0, 0);
            this.tableLayoutValues.Name = "tableLayoutValues";
            // 
            // Link_ARTemperatureSpan_D
            // 
            resources.ApplyResources(this.Link_ARTemperatureSpan_D, "Link_ARTemperatureSpan_D");
            this.Link_ARTemperatureSpan_D.Name = "Link_ARTemperatureSpan_D";
            // 
            // Link_ARTemperatureSpan_V
            // 
            resources.ApplyResources(this.Link_ARTemperatureSpan_V, "Link_ARTemperatureSpan_V");
            this.Link_ARTemperatureSpan_V.Name = "Link_ARTemperatureSpan_V";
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
            // Link_ARTemperatureOffset_D
            // 
            resources.ApplyResources(this.Link_ARTemperatureOffset_D, "Link_ARTemperatureOffset_D");
            this.Link_ARTemperatureOffset_D.Name = "Link_ARTemperatureOffset_D";
            // 
            // Link_ARTemperatureOffset_V
            // 
            resources.ApplyResources(this.Link_ARTemperatureOffset_V, "Link_ARTemperatureOffset_V");
            this.Link_ARTemperatureOffset_V.Name = "Link_ARTemperatureOffset_V";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.tableLayoutValues.SetColumnSpan(this.label2, 2);
            this.label2.Name = "label2";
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
            this.settingsGroupBox.Controls.Add(this.tableLayoutPanel2);
            this.settingsGroupBox.Name = "settingsGroupBox";
            this.settingsGroupBox.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltStartTemperature_D, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltTemperatureStep_D, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltStartTemperature_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltTemperatureStep_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltNumberOfPoints_D, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltNumberOfPoints_E, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltStartTemperature_U, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.Link_ARAutoAsphaltTemperatureStep_U, 2, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // Link_ARAutoAsphaltStartTemperature_D
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltStartTemperature_D, "Link_ARAutoAsphaltStartTemperature_D");
            this.Link_ARAutoAsphaltStartTemperature_D.Name = "Link_ARAutoAsphaltStartTemperature_D";
            // 
            // Link_ARAutoAsphaltTemperatureStep_D
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltTemperatureStep_D, "Link_ARAutoAsphaltTemperatureStep_D");
            this.Link_ARAutoAsphaltTemperatureStep_D.Name = "Link_ARAutoAsphaltTemperatureStep_D";
            // 
            // Link_ARAutoAsphaltStartTemperature_E
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltStartTemperature_E, "Link_ARAutoAsphaltStartTemperature_E");
            this.Link_ARAutoAsphaltStartTemperature_E.Name = "Link_ARAutoAsphaltStartTemperature_E";
            // 
            // Link_ARAutoAsphaltTemperatureStep_E
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltTemperatureStep_E, "Link_ARAutoAsphaltTemperatureStep_E");
            this.Link_ARAutoAsphaltTemperatureStep_E.Name = "Link_ARAutoAsphaltTemperatureStep_E";
            // 
            // Link_ARAutoAsphaltNumberOfPoints_D
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltNumberOfPoints_D, "Link_ARAutoAsphaltNumberOfPoints_D");
            this.Link_ARAutoAsphaltNumberOfPoints_D.Name = "Link_ARAutoAsphaltNumberOfPoints_D";
            // 
            // Link_ARAutoAsphaltNumberOfPoints_E
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltNumberOfPoints_E, "Link_ARAutoAsphaltNumberOfPoints_E");
            this.Link_ARAutoAsphaltNumberOfPoints_E.Name = "Link_ARAutoAsphaltNumberOfPoints_E";
            // 
            // Link_ARAutoAsphaltStartTemperature_U
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltStartTemperature_U, "Link_ARAutoAsphaltStartTemperature_U");
            this.Link_ARAutoAsphaltStartTemperature_U.Name = "Link_ARAutoAsphaltStartTemperature_U";
            // 
            // Link_ARAutoAsphaltTemperatureStep_U
            // 
            resources.ApplyResources(this.Link_ARAutoAsphaltTemperatureStep_U, "Link_ARAutoAsphaltTemperatureStep_U");
            this.Link_ARAutoAsphaltTemperatureStep_U.Name = "Link_ARAutoAsphaltTemperatureStep_U";
            // 
            // preRampGroupBox
            // 
            this.preRampGroupBox.Controls.Add(this.Link_ArAutoAsphaltPreRampText2_E);
            this.preRampGroupBox.Controls.Add(this.label14);
            resources.ApplyResources(this.preRampGroupBox, "preRampGroupBox");
            this.preRampGroupBox.Name = "preRampGroupBox";
            this.preRampGroupBox.TabStop = false;
            // 
            // Link_ArAutoAsphaltPreRampText2_E
            // 
            resources.ApplyResources(this.Link_ArAutoAsphaltPreRampText2_E, "Link_ArAutoAsphaltPreRampText2_E");
            this.Link_ArAutoAsphaltPreRampText2_E.Name = "Link_ArAutoAsphaltPreRampText2_E";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Link_StatusText2_E
            // 
            this.Link_StatusText2_E.Controls.Add(this.Link_StatusText3_E);
            resources.ApplyResources(this.Link_StatusText2_E, "Link_StatusText2_E");
            this.Link_StatusText2_E.Name = "Link_StatusText2_E";
            this.Link_StatusText2_E.TabStop = false;
            // 
            // Link_StatusText3_E
            // 
            resources.ApplyResources(this.Link_StatusText3_E, "Link_StatusText3_E");
            this.Link_StatusText3_E.Name = "Link_StatusText3_E";
            // 
            // zeroGapControl1
            // 
            resources.ApplyResources(this.zeroGapControl1, "zeroGapControl1");
            this.zeroGapControl1.AutoStart = true;
            this.zeroGapControl1.Handler = null;
            this.zeroGapControl1.Name = "zeroGapControl1";
            this.zeroGapControl1.ShowHeadControlButtons = false;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // FastTrackAutoAsphaltCalibrationControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMain);
            this.Name = "FastTrackAutoAsphaltCalibrationControl";
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.groupBoxBeforeCalibration.ResumeLayout(false);
            this.groupBoxBeforeCalibration.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.tableLayoutValuesOuter.ResumeLayout(false);
            this.tableLayoutValuesOuter.PerformLayout();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            this.settingsPanel.ResumeLayout(false);
            this.settingsPanel.PerformLayout();
            this.settingsGroupBox.ResumeLayout(false);
            this.settingsGroupBox.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.preRampGroupBox.ResumeLayout(false);
            this.Link_StatusText2_E.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion



        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBoxBeforeCalibration;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutValues;
        private System.Windows.Forms.Label Link_ARTemperatureSpan_D;
        private System.Windows.Forms.Label Link_ARTemperatureSpan_V;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_D;
        private System.Windows.Forms.Label Link_ARRegressionNewValue_V;
        private System.Windows.Forms.Label Link_ARTemperatureOffset_D;
        private System.Windows.Forms.Label Link_ARTemperatureOffset_V;
        private System.Windows.Forms.Panel settingsPanel;
        private System.Windows.Forms.GroupBox settingsGroupBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label Link_ARAutoAsphaltStartTemperature_D;
        private System.Windows.Forms.Label Link_ARAutoAsphaltTemperatureStep_D;
        private System.Windows.Forms.TextBox Link_ARAutoAsphaltStartTemperature_E;
        private System.Windows.Forms.TextBox Link_ARAutoAsphaltTemperatureStep_E;
        private System.Windows.Forms.Label Link_ARAutoAsphaltNumberOfPoints_D;
        private System.Windows.Forms.TextBox Link_ARAutoAsphaltNumberOfPoints_E;
        private System.Windows.Forms.Label Link_ARAutoAsphaltStartTemperature_U;
        private System.Windows.Forms.Label Link_ARAutoAsphaltTemperatureStep_U;
        private System.Windows.Forms.GroupBox preRampGroupBox;
        private System.Windows.Forms.Label Link_ArAutoAsphaltPreRampText2_E;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox Link_StatusText2_E;
        private System.Windows.Forms.Label Link_StatusText3_E;
        private CalroVex.CommonComponents.Graph.ElteVan graph;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutValuesOuter;
        private FastTrackZeroGapControl zeroGapControl1;
        private System.Windows.Forms.Label label2;
    }
}
