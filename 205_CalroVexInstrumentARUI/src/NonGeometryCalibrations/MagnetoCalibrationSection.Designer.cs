namespace CalroVex.InstrumentARUI.NonGeometryCalibrations
{
    partial class MagnetoCalibrationSection
    {
#pragma warning disable IDE1006 // Naming Styles
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
#pragma warning restore IDE1006 // Naming Styles

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NonGeometryCalibrations.MagnetoCalibrationSection));
            this.controlExpander = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelCalibration = new System.Windows.Forms.FlowLayoutPanel();
            this.panelLocalValues = new System.Windows.Forms.TableLayoutPanel();
            this.panelCalibrating = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoPointNumber_E = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoCurrentPercent_E = new System.Windows.Forms.Label();
            this.Link_ArMagnetoCurrentPercent_U = new System.Windows.Forms.Label();
            this.panelGraphAndValues = new System.Windows.Forms.TableLayoutPanel();
            this.panelResults = new System.Windows.Forms.Panel();
            this.tableLayoutValues = new System.Windows.Forms.TableLayoutPanel();
            this.label6 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoResultA0_E = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoResultA1_E = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoResultA2_E = new System.Windows.Forms.Label();
            this.Link_ArMagnetoResultA3_E = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
            this.panelCalibrationName = new System.Windows.Forms.FlowLayoutPanel();
            this.label14 = new System.Windows.Forms.Label();
            this.Link_ArMagnetoCalibrationName_E = new System.Windows.Forms.TextBox();
            this.beforeCalibrationGroupBox = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelPrompt = new System.Windows.Forms.TableLayoutPanel();
            this.label7 = new System.Windows.Forms.Label();
            this.Link_MagnetoRheologyFluxDensity_E = new System.Windows.Forms.TextBox();
            this.Link_MagnetoRheologyFluxDensity_U = new System.Windows.Forms.Label();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.calibrateButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelMain = new System.Windows.Forms.FlowLayoutPanel();
            this.controlExpanderStored = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panelStoredCalibrations = new System.Windows.Forms.FlowLayoutPanel();
            this.listBoxCalibrations = new System.Windows.Forms.ListBox();
            this.storedCalibrationsButtonsPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.sendButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.clearAllButton = new System.Windows.Forms.Button();
            this.panelCalibration.SuspendLayout();
            this.panelLocalValues.SuspendLayout();
            this.panelCalibrating.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.panelGraphAndValues.SuspendLayout();
            this.panelResults.SuspendLayout();
            this.tableLayoutValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
            this.panelCalibrationName.SuspendLayout();
            this.beforeCalibrationGroupBox.SuspendLayout();
            this.panelPrompt.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelStoredCalibrations.SuspendLayout();
            this.storedCalibrationsButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlExpander
            // 
            this.controlExpander.AttachedPanel = this.panelCalibration;
            this.controlExpander.BackColor = System.Drawing.Color.Transparent;
            this.controlExpander.ExclusiveOpen = true;
            this.controlExpander.ExpandedState = true;
            resources.ApplyResources(this.controlExpander, "controlExpander");
            this.controlExpander.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpander.ForwardFocus = false;
            this.controlExpander.Name = "controlExpander";
            this.controlExpander.SimpleExpander = true;
            // 
            // panelCalibration
            // 
            resources.ApplyResources(this.panelCalibration, "panelCalibration");
            this.panelCalibration.Controls.Add(this.panelLocalValues);
            this.panelCalibration.Controls.Add(this.buttonsPanel);
            this.panelCalibration.Name = "panelCalibration";
            // 
            // panelLocalValues
            // 
            resources.ApplyResources(this.panelLocalValues, "panelLocalValues");
            this.panelLocalValues.Controls.Add(this.panelCalibrating, 0, 2);
            this.panelLocalValues.Controls.Add(this.panelGraphAndValues, 0, 4);
            this.panelLocalValues.Controls.Add(this.panelCalibrationName, 0, 5);
            this.panelLocalValues.Controls.Add(this.beforeCalibrationGroupBox, 0, 0);
            this.panelLocalValues.Controls.Add(this.panelPrompt, 0, 3);
            this.panelLocalValues.Controls.Add(this.panelStatus, 0, 1);
            this.panelLocalValues.Name = "panelLocalValues";
            // 
            // panelCalibrating
            // 
            resources.ApplyResources(this.panelCalibrating, "panelCalibrating");
            this.panelCalibrating.Controls.Add(this.flowLayoutPanel4, 0, 1);
            this.panelCalibrating.Controls.Add(this.flowLayoutPanel3, 0, 0);
            this.panelCalibrating.Name = "panelCalibrating";
            // 
            // flowLayoutPanel4
            // 
            resources.ApplyResources(this.flowLayoutPanel4, "flowLayoutPanel4");
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            // 
            // flowLayoutPanel3
            // 
            resources.ApplyResources(this.flowLayoutPanel3, "flowLayoutPanel3");
            this.flowLayoutPanel3.Controls.Add(this.label2);
            this.flowLayoutPanel3.Controls.Add(this.Link_ArMagnetoPointNumber_E);
            this.flowLayoutPanel3.Controls.Add(this.label4);
            this.flowLayoutPanel3.Controls.Add(this.Link_ArMagnetoCurrentPercent_E);
            this.flowLayoutPanel3.Controls.Add(this.Link_ArMagnetoCurrentPercent_U);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_ArMagnetoPointNumber_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoPointNumber_E, "Link_ArMagnetoPointNumber_E");
            this.Link_ArMagnetoPointNumber_E.Name = "Link_ArMagnetoPointNumber_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_ArMagnetoCurrentPercent_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoCurrentPercent_E, "Link_ArMagnetoCurrentPercent_E");
            this.Link_ArMagnetoCurrentPercent_E.Name = "Link_ArMagnetoCurrentPercent_E";
            // 
            // Link_ArMagnetoCurrentPercent_U
            // 
            resources.ApplyResources(this.Link_ArMagnetoCurrentPercent_U, "Link_ArMagnetoCurrentPercent_U");
            this.Link_ArMagnetoCurrentPercent_U.Name = "Link_ArMagnetoCurrentPercent_U";
            // 
            // panelGraphAndValues
            // 
            resources.ApplyResources(this.panelGraphAndValues, "panelGraphAndValues");
            this.panelGraphAndValues.Controls.Add(this.panelResults, 1, 0);
            this.panelGraphAndValues.Controls.Add(this.graph, 0, 0);
            this.panelGraphAndValues.Name = "panelGraphAndValues";
            // 
            // panelResults
            // 
            resources.ApplyResources(this.panelResults, "panelResults");
            this.panelResults.Controls.Add(this.tableLayoutValues);
            this.panelResults.Controls.Add(this.label5);
            this.panelResults.Name = "panelResults";
            // 
            // tableLayoutValues
            // 
            resources.ApplyResources(this.tableLayoutValues, "tableLayoutValues");
            this.tableLayoutValues.Controls.Add(this.label6, 0, 3);
            this.tableLayoutValues.Controls.Add(this.Link_ArMagnetoResultA0_E, 1, 0);
            this.tableLayoutValues.Controls.Add(this.label9, 0, 1);
            this.tableLayoutValues.Controls.Add(this.Link_ArMagnetoResultA1_E, 1, 1);
            this.tableLayoutValues.Controls.Add(this.label8, 0, 2);
            this.tableLayoutValues.Controls.Add(this.Link_ArMagnetoResultA2_E, 1, 2);
            this.tableLayoutValues.Controls.Add(this.Link_ArMagnetoResultA3_E, 1, 3);
            this.tableLayoutValues.Controls.Add(this.label3, 0, 0);
            this.tableLayoutValues.Name = "tableLayoutValues";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Link_ArMagnetoResultA0_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoResultA0_E, "Link_ArMagnetoResultA0_E");
            this.Link_ArMagnetoResultA0_E.Name = "Link_ArMagnetoResultA0_E";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // Link_ArMagnetoResultA1_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoResultA1_E, "Link_ArMagnetoResultA1_E");
            this.Link_ArMagnetoResultA1_E.Name = "Link_ArMagnetoResultA1_E";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Link_ArMagnetoResultA2_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoResultA2_E, "Link_ArMagnetoResultA2_E");
            this.Link_ArMagnetoResultA2_E.Name = "Link_ArMagnetoResultA2_E";
            // 
            // Link_ArMagnetoResultA3_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoResultA3_E, "Link_ArMagnetoResultA3_E");
            this.Link_ArMagnetoResultA3_E.Name = "Link_ArMagnetoResultA3_E";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // graph
            // 
            this.graph.AutoSizeAxes = false;
            this.graph.AxisToLabelSpacing = 200;
            this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
            this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
            this.graph.DelayedUpdateEnabled = false;
            this.graph.GraphNotDefinedString = "The graph has not been defined yet";
            this.graph.IgnoreDataChangeIfWithinScaleRange = false;
            this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.WholeStringOnBottomLeft;
            this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.WholeStringOnBottomLeft;
            this.graph.IsPrinting = false;
            resources.ApplyResources(this.graph, "graph");
            this.graph.MouseClickPoint = new System.Drawing.Point(0, 0);
            this.graph.Name = "graph";
            this.graph.UseLocalBuffering = true;
            // 
            // panelCalibrationName
            // 
            resources.ApplyResources(this.panelCalibrationName, "panelCalibrationName");
            this.panelCalibrationName.Controls.Add(this.label14);
            this.panelCalibrationName.Controls.Add(this.Link_ArMagnetoCalibrationName_E);
            this.panelCalibrationName.Name = "panelCalibrationName";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // Link_ArMagnetoCalibrationName_E
            // 
            resources.ApplyResources(this.Link_ArMagnetoCalibrationName_E, "Link_ArMagnetoCalibrationName_E");
            this.Link_ArMagnetoCalibrationName_E.Name = "Link_ArMagnetoCalibrationName_E";
            this.Link_ArMagnetoCalibrationName_E.TextChanged += new System.EventHandler(this.Link_ArMagnetoCalibrationName_E_TextChanged);
            // 
            // beforeCalibrationGroupBox
            // 
            resources.ApplyResources(this.beforeCalibrationGroupBox, "beforeCalibrationGroupBox");
            this.beforeCalibrationGroupBox.Controls.Add(this.label13);
            this.beforeCalibrationGroupBox.Controls.Add(this.label12);
            this.beforeCalibrationGroupBox.Controls.Add(this.label11);
            this.beforeCalibrationGroupBox.Controls.Add(this.label10);
            this.beforeCalibrationGroupBox.Controls.Add(this.label1);
            this.beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
            this.beforeCalibrationGroupBox.TabStop = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelPrompt
            // 
            resources.ApplyResources(this.panelPrompt, "panelPrompt");
            this.panelPrompt.Controls.Add(this.label7, 0, 2);
            this.panelPrompt.Controls.Add(this.Link_MagnetoRheologyFluxDensity_E, 1, 2);
            this.panelPrompt.Controls.Add(this.Link_MagnetoRheologyFluxDensity_U, 2, 2);
            this.panelPrompt.Name = "panelPrompt";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // Link_MagnetoRheologyFluxDensity_E
            // 
            resources.ApplyResources(this.Link_MagnetoRheologyFluxDensity_E, "Link_MagnetoRheologyFluxDensity_E");
            this.Link_MagnetoRheologyFluxDensity_E.Name = "Link_MagnetoRheologyFluxDensity_E";
            // 
            // Link_MagnetoRheologyFluxDensity_U
            // 
            resources.ApplyResources(this.Link_MagnetoRheologyFluxDensity_U, "Link_MagnetoRheologyFluxDensity_U");
            this.Link_MagnetoRheologyFluxDensity_U.Name = "Link_MagnetoRheologyFluxDensity_U";
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Controls.Add(this.labelStatus);
            this.panelStatus.Name = "panelStatus";
            // 
            // labelStatus
            // 
            resources.ApplyResources(this.labelStatus, "labelStatus");
            this.labelStatus.Name = "labelStatus";
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Controls.Add(this.calibrateButton);
            this.buttonsPanel.Controls.Add(this.saveButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // calibrateButton
            // 
            resources.ApplyResources(this.calibrateButton, "calibrateButton");
            this.calibrateButton.Name = "calibrateButton";
            this.calibrateButton.UseVisualStyleBackColor = true;
            this.calibrateButton.Click += new System.EventHandler(this.CalibrateButtonClick);
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.controlExpanderStored);
            this.panelMain.Controls.Add(this.panelStoredCalibrations);
            this.panelMain.Controls.Add(this.controlExpander);
            this.panelMain.Controls.Add(this.panelCalibration);
            this.panelMain.Name = "panelMain";
            // 
            // controlExpanderStored
            // 
            this.controlExpanderStored.AttachedPanel = this.panelStoredCalibrations;
            this.controlExpanderStored.BackColor = System.Drawing.Color.Transparent;
            this.controlExpanderStored.ExclusiveOpen = true;
            this.controlExpanderStored.ExpandedState = true;
            resources.ApplyResources(this.controlExpanderStored, "controlExpanderStored");
            this.controlExpanderStored.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.controlExpanderStored.ForwardFocus = false;
            this.controlExpanderStored.Name = "controlExpanderStored";
            this.controlExpanderStored.SimpleExpander = true;
            // 
            // panelStoredCalibrations
            // 
            resources.ApplyResources(this.panelStoredCalibrations, "panelStoredCalibrations");
            this.panelStoredCalibrations.Controls.Add(this.listBoxCalibrations);
            this.panelStoredCalibrations.Controls.Add(this.storedCalibrationsButtonsPanel);
            this.panelStoredCalibrations.Name = "panelStoredCalibrations";
            // 
            // listBoxCalibrations
            // 
            this.listBoxCalibrations.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxCalibrations, "listBoxCalibrations");
            this.listBoxCalibrations.Name = "listBoxCalibrations";
            // 
            // storedCalibrationsButtonsPanel
            // 
            resources.ApplyResources(this.storedCalibrationsButtonsPanel, "storedCalibrationsButtonsPanel");
            this.storedCalibrationsButtonsPanel.Controls.Add(this.sendButton);
            this.storedCalibrationsButtonsPanel.Controls.Add(this.deleteButton);
            this.storedCalibrationsButtonsPanel.Controls.Add(this.clearAllButton);
            this.storedCalibrationsButtonsPanel.Name = "storedCalibrationsButtonsPanel";
            // 
            // sendButton
            // 
            resources.ApplyResources(this.sendButton, "sendButton");
            this.sendButton.Name = "sendButton";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // clearAllButton
            // 
            resources.ApplyResources(this.clearAllButton, "clearAllButton");
            this.clearAllButton.Name = "clearAllButton";
            this.clearAllButton.UseVisualStyleBackColor = true;
            this.clearAllButton.Click += new System.EventHandler(this.clearAllButton_Click);
            // 
            // MagnetoCalibrationSection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelMain);
            this.Name = "MagnetoCalibrationSection";
            this.Load += new System.EventHandler(this.MagnetoCalibrationSectionLoad);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.panelCalibration.ResumeLayout(false);
            this.panelCalibration.PerformLayout();
            this.panelLocalValues.ResumeLayout(false);
            this.panelLocalValues.PerformLayout();
            this.panelCalibrating.ResumeLayout(false);
            this.panelCalibrating.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.panelGraphAndValues.ResumeLayout(false);
            this.panelGraphAndValues.PerformLayout();
            this.panelResults.ResumeLayout(false);
            this.panelResults.PerformLayout();
            this.tableLayoutValues.ResumeLayout(false);
            this.tableLayoutValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
            this.panelCalibrationName.ResumeLayout(false);
            this.panelCalibrationName.PerformLayout();
            this.beforeCalibrationGroupBox.ResumeLayout(false);
            this.beforeCalibrationGroupBox.PerformLayout();
            this.panelPrompt.ResumeLayout(false);
            this.panelPrompt.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.panelStatus.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.buttonsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.panelStoredCalibrations.ResumeLayout(false);
            this.panelStoredCalibrations.PerformLayout();
            this.storedCalibrationsButtonsPanel.ResumeLayout(false);
            this.storedCalibrationsButtonsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private CalroVex.Misc.CustomControls.ControlExpander controlExpander;
        private System.Windows.Forms.FlowLayoutPanel buttonsPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button calibrateButton;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.FlowLayoutPanel panelMain;
        private System.Windows.Forms.FlowLayoutPanel panelCalibration;
        private System.Windows.Forms.TableLayoutPanel panelLocalValues;
        private System.Windows.Forms.GroupBox beforeCalibrationGroupBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel panelPrompt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label Link_ArMagnetoPointNumber_E;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label Link_ArMagnetoCurrentPercent_E;
        private System.Windows.Forms.Label Link_ArMagnetoCurrentPercent_U;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox Link_MagnetoRheologyFluxDensity_E;
        private System.Windows.Forms.Label Link_MagnetoRheologyFluxDensity_U;
        private System.Windows.Forms.TableLayoutPanel panelGraphAndValues;
        private CalroVex.CommonComponents.Graph.ElteVan graph;
        private System.Windows.Forms.TableLayoutPanel tableLayoutValues;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label Link_ArMagnetoResultA0_E;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label Link_ArMagnetoResultA1_E;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label Link_ArMagnetoResultA2_E;
        private System.Windows.Forms.Label Link_ArMagnetoResultA3_E;
        private System.Windows.Forms.Panel panelResults;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel3;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel panelCalibrating;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpanderStored;
        private System.Windows.Forms.FlowLayoutPanel panelStoredCalibrations;
        private System.Windows.Forms.ListBox listBoxCalibrations;
        private System.Windows.Forms.FlowLayoutPanel storedCalibrationsButtonsPanel;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button clearAllButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.FlowLayoutPanel panelCalibrationName;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox Link_ArMagnetoCalibrationName_E;
    }
}
