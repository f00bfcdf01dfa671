#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using ActiproSoftware.UIStudio;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.NavigationBar;
using Aga.Controls.Tree;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using RequestCenter;
using CalroVex;
using TANotificationCenter;
using CalroVex.Utils;
using File = System.IO.File;
#endregion

using CalroVex.RibbonSupport;

namespace Trios.DocumentManagers {
	public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, IRequestHandler {
        /// <summary>
        /// Builds the panel's panes, trees, toolbars and context menu. Each top toolbar's Tag
        /// equals one navigation pane's Key, and menu and button Tags hold command names, so
        /// renames must match.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.UIStudio.NavigationBar.Office2007NavigationBarRenderer office2007NavigationBarRenderer1 = new ActiproSoftware.UIStudio.NavigationBar.Office2007NavigationBarRenderer(ActiproSoftware.Drawing.WindowsColorSchemeType.Black);
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultsManager));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.navigationBar = new ActiproSoftware.UIStudio.NavigationBar.NavigationBar();
            this.experimentsNavigationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.treeExperiments = new Aga.Controls.Tree.TreeViewAdv();
            this.stateIconNew = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.nameNew = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.HistoryNavigationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.DataNavigationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.treeData = new Aga.Controls.Tree.TreeViewAdv();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugReopenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoDSCAllFilesDebugOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsOtherFormatsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jsonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plainTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toFullTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toXmlToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allImagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.newOverlayDocumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newAnalysisDocumentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newReportDocumentToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.resultsFileListsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openLastActiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentTemplatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveDocumentTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadDocumentTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentTemplatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mRU2ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mRU3ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.mRU4ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.showResultsLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.generateNewReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.generateNewReportFromTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveReportAsTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem52 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.reduceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cleanDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.rearrangeFreqSweepsToTempRamps = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.GeneralFFTTransform = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem49 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem47 = new System.Windows.Forms.ToolStripMenuItem();
            this.mergePotentiostatDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiSampleFileSplitTransformationItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multiSampleZoneSplitTransformationItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToTempRampMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToFreqRampMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HPTGABuoyancyCorrection = new System.Windows.Forms.ToolStripMenuItem();
            this.SorptionIsothermSaTransformation = new System.Windows.Forms.ToolStripMenuItem();
            this.SorptionIsothermTmaRHTransformation = new System.Windows.Forms.ToolStripMenuItem();
            this.SorptionIsothermGas4Transformation = new System.Windows.Forms.ToolStripMenuItem();
            this.OWChToOscillation = new System.Windows.Forms.ToolStripMenuItem();
            this.SineStrainToOscillation = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tZeroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tZeroMultiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellConstantTempOffsetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cellConstantTempOffsetToolStripMenuItemDsc = new System.Windows.Forms.ToolStripMenuItem();
            this.cellConstantTempOffsetToolStripMenuItemMultiDsc = new System.Windows.Forms.ToolStripMenuItem();
            this.cellConstantTempOffsetToolStripMenuItemSdt = new System.Windows.Forms.ToolStripMenuItem();
            this.heatCapacityCalibrationToolStripMenuItemMultiDsc = new System.Windows.Forms.ToolStripMenuItem();
            this.heatCapacityCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripMenuItem();
            this.t1CalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.baselineVerificationManufacturingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.baselineVerificationManufacturingCoinCellMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isothermalKCellCalCoinCellMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.baselineVerificationUserMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stabilityVerificationManufacturingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dTABaselineCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tGAWeightCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tGAMagentCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem51 = new System.Windows.Forms.ToolStripMenuItem();
            this.tGADtaCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SdtMercuryHeatFlowCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CTECalibrationMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.HumidityVerSetTransformation = new System.Windows.Forms.ToolStripMenuItem();
            this.saveIcon2 = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.stateIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.name = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            this.geometriesNavigationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.calibrationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.diagnosticPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.scriptsPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.listBoxScripts = new System.Windows.Forms.ListBox();
            this.BqrMethodNavigationPane = new ActiproSoftware.UIStudio.NavigationBar.NavigationPane();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListSmall = new System.Windows.Forms.ImageList(this.components);
            this.toolStripBqrMethod = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripData = new CalroVex.Utils.ToolStripNoDrag();
            this.fileOpenButton = new System.Windows.Forms.ToolStripButton();
            this.fileCloseButton = new System.Windows.Forms.ToolStripButton();
            this.fileViewButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.fileToGraphButton = new System.Windows.Forms.ToolStripButton();
            this.fileToNewGraphButton = new System.Windows.Forms.ToolStripButton();
            this.fileOffGraphButton = new System.Windows.Forms.ToolStripButton();
            this.fileBatchAnalysis = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.fileToNewSpreadsheetButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToNewExperimentButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripHistory = new System.Windows.Forms.ToolStrip();
            this.toolStripGeometries = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripScript = new CalroVex.Utils.ToolStripNoDrag();
            this.scriptFileOpen = new System.Windows.Forms.ToolStripButton();
            this.scriptFileSaveAs = new System.Windows.Forms.ToolStripButton();
            this.scriptFileClose = new System.Windows.Forms.ToolStripButton();
            this.ScriptRunButton = new System.Windows.Forms.ToolStripButton();
            this.scriptFileExportPyFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripExperiments = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.fileOpenButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonCopyNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDefaultNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStart = new System.Windows.Forms.ToolStripButton();
            this.saveIconNew = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.saveIcon = new Aga.Controls.Tree.NodeControls.NodeStateIcon();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).BeginInit();
            this.navigationBar.SuspendLayout();
            this.experimentsNavigationPane.SuspendLayout();
            this.DataNavigationPane.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.scriptsPane.SuspendLayout();
            this.toolStripData.SuspendLayout();
            this.toolStripScript.SuspendLayout();
            this.toolStripExperiments.SuspendLayout();
            this.SuspendLayout();
            // toolStripContainer1
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // toolStripContainer1.ContentPanel
            this.toolStripContainer1.ContentPanel.Controls.Add(this.navigationBar);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // toolStripContainer1.TopToolStripPanel
            this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.Window;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripData);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripScript);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripHistory);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripGeometries);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripExperiments);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripBqrMethod);
            // navigationBar
            this.navigationBar.Controls.Add(this.experimentsNavigationPane);
            this.navigationBar.Controls.Add(this.HistoryNavigationPane);
            this.navigationBar.Controls.Add(this.DataNavigationPane);
            this.navigationBar.Controls.Add(this.geometriesNavigationPane);
            this.navigationBar.Controls.Add(this.calibrationPane);
            this.navigationBar.Controls.Add(this.diagnosticPane);
            this.navigationBar.Controls.Add(this.scriptsPane);
            this.navigationBar.Controls.Add(this.BqrMethodNavigationPane);
            resources.ApplyResources(this.navigationBar, "navigationBar");
            this.navigationBar.LargeImageList = this.imageListLarge;
            this.navigationBar.MaximumBarButtonCount = 9;
            this.navigationBar.Name = "navigationBar";
            multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(221)))), ((int)(((byte)(255)))));
            multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255))))), 0.5F)};
            multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(221)))), ((int)(((byte)(255)))));
            office2007NavigationBarRenderer1.NavigationBarSubHeaderBackgroundFill = multiColorLinearGradient1;
            multiColorLinearGradient2.Angle = 90F;
            multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(196)))), ((int)(((byte)(221)))), ((int)(((byte)(255))))), 0.38F),
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))), 0.39F)};
            multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(239)))), ((int)(((byte)(255)))));
            office2007NavigationBarRenderer1.NavigationPaneDefaultButtonBackgroundFill = multiColorLinearGradient2;
            multiColorLinearGradient3.Angle = 90F;
            multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(230)))), ((int)(((byte)(158)))));
            multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(232)))), ((int)(((byte)(167))))), 0.38F),
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(215)))), ((int)(((byte)(103))))), 0.39F)};
            multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(254)))), ((int)(((byte)(228)))));
            office2007NavigationBarRenderer1.NavigationPaneDefaultButtonHotBackgroundFill = multiColorLinearGradient3;
            multiColorLinearGradient4.Angle = 90F;
            multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(211)))), ((int)(((byte)(100)))));
            multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(172)))), ((int)(((byte)(66))))), 0.38F),
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(140)))), ((int)(((byte)(60))))), 0.39F)};
            multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(189)))), ((int)(((byte)(105)))));
            office2007NavigationBarRenderer1.NavigationPaneDefaultButtonHotPressedBackgroundFill = multiColorLinearGradient4;
            multiColorLinearGradient5.Angle = 90F;
            multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(225)))), ((int)(((byte)(122)))));
            multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(187)))), ((int)(((byte)(110))))), 0.38F),
        new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(171)))), ((int)(((byte)(63))))), 0.39F)};
            multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(217)))), ((int)(((byte)(170)))));
            office2007NavigationBarRenderer1.NavigationPaneDefaultButtonPressedBackgroundFill = multiColorLinearGradient5;
            this.navigationBar.Renderer = office2007NavigationBarRenderer1;
            this.navigationBar.SmallImageList = this.imageListSmall;
            this.navigationBar.SelectionChanged += new System.EventHandler(this.OnNavbarSelectionChange);
            // experimentsNavigationPane
            resources.ApplyResources(this.experimentsNavigationPane, "experimentsNavigationPane");
            this.experimentsNavigationPane.Controls.Add(this.treeExperiments);
            this.experimentsNavigationPane.ImageIndex = 0;
            this.experimentsNavigationPane.Key = "Experiments";
            this.experimentsNavigationPane.Name = "experimentsNavigationPane";
            this.experimentsNavigationPane.Tag = "Experiment";
            // treeExperiments
            this.treeExperiments.AllowDrop = true;
            this.treeExperiments.BackColor = System.Drawing.SystemColors.Window;
            this.treeExperiments.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeExperiments.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeExperiments.DefaultToolTipProvider = null;
            resources.ApplyResources(this.treeExperiments, "treeExperiments");
            this.treeExperiments.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeExperiments.FullRowSelect = true;
            this.treeExperiments.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeExperiments.Model = null;
            this.treeExperiments.Name = "treeExperiments";
            this.treeExperiments.NodeControls.Add(this.stateIconNew);
            this.treeExperiments.NodeControls.Add(this.nameNew);
            this.treeExperiments.Search.BackColor = System.Drawing.Color.Pink;
            this.treeExperiments.Search.FontColor = System.Drawing.Color.Black;
            this.treeExperiments.SelectedNode = null;
            this.treeExperiments.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeExperiments.SelectionChanged += new System.EventHandler(this.treeNew_SelectionChanged);
            // stateIconNew
            this.stateIconNew.DataPropertyName = "StateIcon";
            this.stateIconNew.IncrementalSearchEnabled = false;
            this.stateIconNew.ParentColumn = null;
            // nameNew
            this.nameNew.DataPropertyName = "Name";
            this.nameNew.ParentColumn = null;
            // HistoryNavigationPane
            resources.ApplyResources(this.HistoryNavigationPane, "HistoryNavigationPane");
            this.HistoryNavigationPane.ImageIndex = 4;
            this.HistoryNavigationPane.Key = "History";
            this.HistoryNavigationPane.Name = "HistoryNavigationPane";
            this.HistoryNavigationPane.Tag = "History";
            // DataNavigationPane
            resources.ApplyResources(this.DataNavigationPane, "DataNavigationPane");
            this.DataNavigationPane.Controls.Add(this.treeData);
            this.DataNavigationPane.DefaultSortOrder = 1;
            this.DataNavigationPane.ImageIndex = 1;
            this.DataNavigationPane.Key = Key;
            this.DataNavigationPane.Name = "DataNavigationPane";
            this.DataNavigationPane.Tag = Key;
            // treeData
            this.treeData.AllowDrop = true;
            this.treeData.AutoRowHeight = true;
            this.treeData.BackColor = System.Drawing.SystemColors.Window;
            this.treeData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeData.ContextMenuStrip = this.contextMenuStrip1;
            this.treeData.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeData.DefaultToolTipProvider = null;
            resources.ApplyResources(this.treeData, "treeData");
            this.treeData.DragDropMarkColor = System.Drawing.Color.Black;
            this.treeData.FullRowSelect = true;
            this.treeData.LineColor = System.Drawing.SystemColors.ControlDark;
            this.treeData.Model = null;
            this.treeData.Name = "treeData";
            this.treeData.NodeControls.Add(this.saveIcon2);
            this.treeData.NodeControls.Add(this.stateIcon);
            this.treeData.NodeControls.Add(this.name);
            this.treeData.Search.BackColor = System.Drawing.Color.Pink;
            this.treeData.Search.FontColor = System.Drawing.Color.Black;
            this.treeData.SelectedNode = null;
            this.treeData.SelectionMode = Aga.Controls.Tree.TreeSelectionMode.Multi;
            this.treeData.SelectionChanged += new System.EventHandler(this.treeExisting_SelectionChanged);
            this.treeData.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tree_ItemDrag);
            this.treeData.DragDrop += new System.Windows.Forms.DragEventHandler(this.tree_DragDrop);
            this.treeData.DragEnter += new System.Windows.Forms.DragEventHandler(this.tree_DragEnter);
            this.treeData.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
            // contextMenuStrip1
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.openFileLocationToolStripMenuItem,
            this.debugReopenToolStripMenuItem,
            this.autoDSCAllFilesDebugOnly,
            this.toolStripSeparator2,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.saveAsOtherFormatsToolStripMenuItem,
            this.toolStripMenuItem7,
            this.exportToolStripMenuItem,
            this.toolStripSeparator3,
            this.newOverlayDocumentToolStripMenuItem,
            this.newAnalysisDocumentToolStripMenuItem,
            this.newReportDocumentToolStripMenuItem1,
            this.resultsFileListsToolStripMenuItem,
            this.documentTemplatesToolStripMenuItem,
            this.toolStripMenuItem8,
            this.toolStripMenuItem16,
            this.showResultsLogToolStripMenuItem,
            this.toolStripMenuItem35,
            this.toolStripSeparator4,
            this.toolStripMenuItem9,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripSeparator5,
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripMenuItem14,
            this.toolStripSeparator6,
            this.generateNewReportToolStripMenuItem,
            this.newReportToolStripMenuItem,
            this.generateNewReportFromTemplateToolStripMenuItem,
            this.saveReportAsTemplateToolStripMenuItem,
            this.toolStripMenuItem52,
            this.toolStripSeparator10,
            this.toolStripMenuItem17,
            this.toolStripSeparator7,
            this.toolStripMenuItem21,
            this.calibrationsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // toolStripMenuItem1
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            this.toolStripMenuItem1.Tag = "EditSelectAll";
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // toolStripMenuItem2
            this.toolStripMenuItem2.Image = global::Trios.Properties.Resources.folder_open16;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            this.toolStripMenuItem2.Tag = "FileOpen";
            // toolStripMenuItem3
            this.toolStripMenuItem3.Image = global::Trios.Properties.Resources.folder_closed;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            this.toolStripMenuItem3.Tag = "FileClose";
            // toolStripMenuItem4
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            this.toolStripMenuItem4.Tag = "FileCloseAll";
            // openFileLocationToolStripMenuItem
            this.openFileLocationToolStripMenuItem.Name = "openFileLocationToolStripMenuItem";
            resources.ApplyResources(this.openFileLocationToolStripMenuItem, "openFileLocationToolStripMenuItem");
            this.openFileLocationToolStripMenuItem.Tag = "FileOpenLocation";
            // debugReopenToolStripMenuItem
            this.debugReopenToolStripMenuItem.Name = "debugReopenToolStripMenuItem";
            resources.ApplyResources(this.debugReopenToolStripMenuItem, "debugReopenToolStripMenuItem");
            this.debugReopenToolStripMenuItem.Tag = "FileDebugOnlyReopen";
            // autoDSCAllFilesDebugOnly
            this.autoDSCAllFilesDebugOnly.Name = "autoDSCAllFilesDebugOnly";
            resources.ApplyResources(this.autoDSCAllFilesDebugOnly, "autoDSCAllFilesDebugOnly");
            this.autoDSCAllFilesDebugOnly.Tag = "FileAutoDSCAllDebugOnly";
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // toolStripMenuItem5
            this.toolStripMenuItem5.Image = global::Trios.Properties.Resources.floppy_disk16;
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            this.toolStripMenuItem5.Tag = "FileSave";
            // toolStripMenuItem6
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            this.toolStripMenuItem6.Tag = "FileSaveAs";
            // saveAsOtherFormatsToolStripMenuItem
            this.saveAsOtherFormatsToolStripMenuItem.Name = "saveAsOtherFormatsToolStripMenuItem";
            resources.ApplyResources(this.saveAsOtherFormatsToolStripMenuItem, "saveAsOtherFormatsToolStripMenuItem");
            this.saveAsOtherFormatsToolStripMenuItem.Tag = "FileSaveAsOther";
            // toolStripMenuItem7
            this.toolStripMenuItem7.Image = global::Trios.Properties.Resources.floppy_disks16;
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            resources.ApplyResources(this.toolStripMenuItem7, "toolStripMenuItem7");
            this.toolStripMenuItem7.Tag = "FileSaveAll";
            // exportToolStripMenuItem
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jsonToolStripMenuItem,
            this.plainTextToolStripMenuItem,
            this.toFullTextToolStripMenuItem,
            this.toExcelToolStripMenuItem,
            this.toXmlToolStripMenuItem,
            this.allImagesToolStripMenuItem,
            this.parametersToolStripMenuItem});
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            resources.ApplyResources(this.exportToolStripMenuItem, "exportToolStripMenuItem");
            this.exportToolStripMenuItem.Tag = FileExportKey;
            // jsonToolStripMenuItem
            this.jsonToolStripMenuItem.Name = "jsonToolStripMenuItem";
            resources.ApplyResources(this.jsonToolStripMenuItem, "jsonToolStripMenuItem");
            this.jsonToolStripMenuItem.Tag = "FileExportJson";
            // plainTextToolStripMenuItem
            this.plainTextToolStripMenuItem.Name = "plainTextToolStripMenuItem";
            resources.ApplyResources(this.plainTextToolStripMenuItem, "plainTextToolStripMenuItem");
            this.plainTextToolStripMenuItem.Tag = "FileExportText";
            // toFullTextToolStripMenuItem
            this.toFullTextToolStripMenuItem.Name = "toFullTextToolStripMenuItem";
            resources.ApplyResources(this.toFullTextToolStripMenuItem, "toFullTextToolStripMenuItem");
            this.toFullTextToolStripMenuItem.Tag = "FileExportFullText";
            // toExcelToolStripMenuItem
            this.toExcelToolStripMenuItem.Name = "toExcelToolStripMenuItem";
            resources.ApplyResources(this.toExcelToolStripMenuItem, "toExcelToolStripMenuItem");
            this.toExcelToolStripMenuItem.Tag = "FileExportExcel";
            // toXmlToolStripMenuItem
            this.toXmlToolStripMenuItem.Name = "toXmlToolStripMenuItem";
            resources.ApplyResources(this.toXmlToolStripMenuItem, "toXmlToolStripMenuItem");
            this.toXmlToolStripMenuItem.Tag = "FileExportXml";
            // allImagesToolStripMenuItem
            this.allImagesToolStripMenuItem.Name = "allImagesToolStripMenuItem";
            resources.ApplyResources(this.allImagesToolStripMenuItem, "allImagesToolStripMenuItem");
            this.allImagesToolStripMenuItem.Tag = "ExportAllImages";
            // parametersToolStripMenuItem
            this.parametersToolStripMenuItem.Name = "parametersToolStripMenuItem";
            resources.ApplyResources(this.parametersToolStripMenuItem, "parametersToolStripMenuItem");
            this.parametersToolStripMenuItem.Tag = "ParameterExportText";
            // toolStripSeparator3
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // newOverlayDocumentToolStripMenuItem
            this.newOverlayDocumentToolStripMenuItem.Name = "newOverlayDocumentToolStripMenuItem";
            resources.ApplyResources(this.newOverlayDocumentToolStripMenuItem, "newOverlayDocumentToolStripMenuItem");
            this.newOverlayDocumentToolStripMenuItem.Tag = "FileNewOverlay";
            // newAnalysisDocumentToolStripMenuItem
            this.newAnalysisDocumentToolStripMenuItem.Name = "newAnalysisDocumentToolStripMenuItem";
            resources.ApplyResources(this.newAnalysisDocumentToolStripMenuItem, "newAnalysisDocumentToolStripMenuItem");
            this.newAnalysisDocumentToolStripMenuItem.Tag = "FileNewAnalysis";
            // newReportDocumentToolStripMenuItem1
            this.newReportDocumentToolStripMenuItem1.Name = "newReportDocumentToolStripMenuItem1";
            resources.ApplyResources(this.newReportDocumentToolStripMenuItem1, "newReportDocumentToolStripMenuItem1");
            this.newReportDocumentToolStripMenuItem1.Tag = "FileNewReport";
            // resultsFileListsToolStripMenuItem
            this.resultsFileListsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.openLastActiveToolStripMenuItem,
            this.saveToolStripMenuItem});
            this.resultsFileListsToolStripMenuItem.Name = "resultsFileListsToolStripMenuItem";
            resources.ApplyResources(this.resultsFileListsToolStripMenuItem, "resultsFileListsToolStripMenuItem");
            // openToolStripMenuItem
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Tag = "FileListOpen";
            // openLastActiveToolStripMenuItem
            this.openLastActiveToolStripMenuItem.Name = "openLastActiveToolStripMenuItem";
            resources.ApplyResources(this.openLastActiveToolStripMenuItem, "openLastActiveToolStripMenuItem");
            this.openLastActiveToolStripMenuItem.Tag = "FileListOpenLast";
            // saveToolStripMenuItem
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Tag = "FileListSave";
            // documentTemplatesToolStripMenuItem
            this.documentTemplatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveDocumentTemplateToolStripMenuItem,
            this.loadDocumentTemplateToolStripMenuItem,
            this.recentTemplatesToolStripMenuItem});
            this.documentTemplatesToolStripMenuItem.Name = "documentTemplatesToolStripMenuItem";
            resources.ApplyResources(this.documentTemplatesToolStripMenuItem, "documentTemplatesToolStripMenuItem");
            this.documentTemplatesToolStripMenuItem.Tag = "FileDocumentTemplatesRoot";
            // saveDocumentTemplateToolStripMenuItem
            this.saveDocumentTemplateToolStripMenuItem.Name = "saveDocumentTemplateToolStripMenuItem";
            resources.ApplyResources(this.saveDocumentTemplateToolStripMenuItem, "saveDocumentTemplateToolStripMenuItem");
            this.saveDocumentTemplateToolStripMenuItem.Tag = "SaveDocumentTemplate";
            // loadDocumentTemplateToolStripMenuItem
            this.loadDocumentTemplateToolStripMenuItem.Name = "loadDocumentTemplateToolStripMenuItem";
            resources.ApplyResources(this.loadDocumentTemplateToolStripMenuItem, "loadDocumentTemplateToolStripMenuItem");
            this.loadDocumentTemplateToolStripMenuItem.Tag = "LoadDocumentTemplate";
            // recentTemplatesToolStripMenuItem
            this.recentTemplatesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.temToolStripMenuItem,
            this.mRU2ToolStripMenuItem1,
            this.mRU3ToolStripMenuItem1,
            this.mRU4ToolStripMenuItem1});
            this.recentTemplatesToolStripMenuItem.Name = "recentTemplatesToolStripMenuItem";
            resources.ApplyResources(this.recentTemplatesToolStripMenuItem, "recentTemplatesToolStripMenuItem");
            // temToolStripMenuItem
            this.temToolStripMenuItem.Name = "temToolStripMenuItem";
            resources.ApplyResources(this.temToolStripMenuItem, "temToolStripMenuItem");
            this.temToolStripMenuItem.Tag = "DocumentTemplateMRU1";
            // mRU2ToolStripMenuItem1
            this.mRU2ToolStripMenuItem1.Name = "mRU2ToolStripMenuItem1";
            resources.ApplyResources(this.mRU2ToolStripMenuItem1, "mRU2ToolStripMenuItem1");
            this.mRU2ToolStripMenuItem1.Tag = "DocumentTemplateMRU2";
            // mRU3ToolStripMenuItem1
            this.mRU3ToolStripMenuItem1.Name = "mRU3ToolStripMenuItem1";
            resources.ApplyResources(this.mRU3ToolStripMenuItem1, "mRU3ToolStripMenuItem1");
            this.mRU3ToolStripMenuItem1.Tag = "DocumentTemplateMRU3";
            // mRU4ToolStripMenuItem1
            this.mRU4ToolStripMenuItem1.Name = "mRU4ToolStripMenuItem1";
            resources.ApplyResources(this.mRU4ToolStripMenuItem1, "mRU4ToolStripMenuItem1");
            this.mRU4ToolStripMenuItem1.Tag = "DocumentTemplateMRU4";
            // toolStripMenuItem8
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
            this.toolStripMenuItem8.Tag = "FileView";
            // toolStripMenuItem16
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            resources.ApplyResources(this.toolStripMenuItem16, "toolStripMenuItem16");
            this.toolStripMenuItem16.Tag = "FileShowOptions";
            // showResultsLogToolStripMenuItem
            this.showResultsLogToolStripMenuItem.Name = "showResultsLogToolStripMenuItem";
            resources.ApplyResources(this.showResultsLogToolStripMenuItem, "showResultsLogToolStripMenuItem");
            this.showResultsLogToolStripMenuItem.Tag = "FileShowResultsLog";
            // toolStripMenuItem35
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            resources.ApplyResources(this.toolStripMenuItem35, "toolStripMenuItem35");
            this.toolStripMenuItem35.Tag = "FileDeleteStep";
            // toolStripSeparator4
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // toolStripMenuItem9
            this.toolStripMenuItem9.Image = global::Trios.Properties.Resources.ToSpreadsheet;
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
            this.toolStripMenuItem9.Tag = "FileToSpreadsheet";
            // toolStripMenuItem10
            this.toolStripMenuItem10.Image = global::Trios.Properties.Resources.ToNewSpreadsheet;
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
            this.toolStripMenuItem10.Tag = "FileToNewSpreadsheet";
            // toolStripMenuItem11
            this.toolStripMenuItem11.Image = global::Trios.Properties.Resources.OffSpreadsheet;
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
            this.toolStripMenuItem11.Tag = "FileOffSpreadsheet";
            // toolStripSeparator5
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // toolStripMenuItem12
            this.toolStripMenuItem12.Image = global::Trios.Properties.Resources.tograph2;
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
            this.toolStripMenuItem12.Tag = "FileToGraph";
            // toolStripMenuItem13
            this.toolStripMenuItem13.Image = global::Trios.Properties.Resources.tonewgraph;
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
            this.toolStripMenuItem13.Tag = "FileToNewGraph";
            // toolStripMenuItem14
            this.toolStripMenuItem14.Image = global::Trios.Properties.Resources.offgraph;
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            resources.ApplyResources(this.toolStripMenuItem14, "toolStripMenuItem14");
            this.toolStripMenuItem14.Tag = "FileOffGraph";
            // toolStripSeparator6
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // generateNewReportToolStripMenuItem
            this.generateNewReportToolStripMenuItem.Name = "generateNewReportToolStripMenuItem";
            resources.ApplyResources(this.generateNewReportToolStripMenuItem, "generateNewReportToolStripMenuItem");
            this.generateNewReportToolStripMenuItem.Tag = "GenerateNewReport";
            // newReportToolStripMenuItem
            this.newReportToolStripMenuItem.Name = "newReportToolStripMenuItem";
            resources.ApplyResources(this.newReportToolStripMenuItem, "newReportToolStripMenuItem");
            this.newReportToolStripMenuItem.Tag = "NewReportTabFromCurrentView";
            // generateNewReportFromTemplateToolStripMenuItem
            this.generateNewReportFromTemplateToolStripMenuItem.Name = "generateNewReportFromTemplateToolStripMenuItem";
            resources.ApplyResources(this.generateNewReportFromTemplateToolStripMenuItem, "generateNewReportFromTemplateToolStripMenuItem");
            this.generateNewReportFromTemplateToolStripMenuItem.Tag = "GenerateNewReportFromTemplate";
            // saveReportAsTemplateToolStripMenuItem
            this.saveReportAsTemplateToolStripMenuItem.Name = "saveReportAsTemplateToolStripMenuItem";
            resources.ApplyResources(this.saveReportAsTemplateToolStripMenuItem, "saveReportAsTemplateToolStripMenuItem");
            this.saveReportAsTemplateToolStripMenuItem.Tag = "SaveReportTemplate";
            // toolStripMenuItem52
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            resources.ApplyResources(this.toolStripMenuItem52, "toolStripMenuItem52");
            this.toolStripMenuItem52.Tag = "SaveAnalysisTemplateActive";
            // toolStripSeparator10
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // toolStripMenuItem17
            this.toolStripMenuItem17.Image = global::Trios.Properties.Resources.procedure_copy16;
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            resources.ApplyResources(this.toolStripMenuItem17, "toolStripMenuItem17");
            this.toolStripMenuItem17.Tag = "FileCopyExperiment";
            // toolStripSeparator7
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // toolStripMenuItem21
            this.toolStripMenuItem21.Checked = true;
            this.toolStripMenuItem21.CheckState = System.Windows.Forms.CheckState.Checked;
            this.toolStripMenuItem21.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reduceToolStripMenuItem,
            this.cleanDataToolStripMenuItem,
            this.splitToolStripMenuItem,
            this.toolStripMenuItem28,
            this.toolStripMenuItem20,
            this.toolStripMenuItem22,
            this.rearrangeFreqSweepsToTempRamps,
            this.toolStripMenuItem25,
            this.toolStripMenuItem33,
            this.toolStripMenuItem30,
            this.toolStripMenuItem18,
            this.toolStripMenuItem41,
            this.toolStripMenuItem42,
            this.toolStripMenuItem19,
            this.toolStripMenuItem23,
            this.toolStripMenuItem29,
            this.toolStripMenuItem27,
            this.toolStripMenuItem24,
            this.toolStripMenuItem26,
            this.toolStripMenuItem32,
            this.toolStripMenuItem31,
            this.toolStripMenuItem43,
            this.toolStripMenuItem34,
            this.GeneralFFTTransform,
            this.toolStripMenuItem49,
            this.toolStripMenuItem38,
            this.toolStripMenuItem39,
            this.toolStripMenuItem47,
            this.mergePotentiostatDataToolStripMenuItem,
            this.multiSampleFileSplitTransformationItem,
            this.multiSampleZoneSplitTransformationItem,
            this.convertToTempRampMenuItem,
            this.convertToFreqRampMenuItem,
            this.HPTGABuoyancyCorrection,
            this.SorptionIsothermSaTransformation,
            this.SorptionIsothermTmaRHTransformation,
            this.SorptionIsothermGas4Transformation,
            this.OWChToOscillation,
            this.SineStrainToOscillation});
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            resources.ApplyResources(this.toolStripMenuItem21, "toolStripMenuItem21");
            this.toolStripMenuItem21.Tag = "FileTransformationRoot";
            // reduceToolStripMenuItem
            this.reduceToolStripMenuItem.Name = "reduceToolStripMenuItem";
            resources.ApplyResources(this.reduceToolStripMenuItem, "reduceToolStripMenuItem");
            this.reduceToolStripMenuItem.Tag = "FileReduceData";
            // cleanDataToolStripMenuItem
            this.cleanDataToolStripMenuItem.Name = "cleanDataToolStripMenuItem";
            this.cleanDataToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
            this.cleanDataToolStripMenuItem.Text = "Clean Data File...";
            this.cleanDataToolStripMenuItem.Tag = "FileCleanData";
            // splitToolStripMenuItem
            this.splitToolStripMenuItem.Name = "splitToolStripMenuItem";
            resources.ApplyResources(this.splitToolStripMenuItem, "splitToolStripMenuItem");
            this.splitToolStripMenuItem.Tag = "ResultsManagerSplitTransformation";
            // toolStripMenuItem28
            resources.ApplyResources(this.toolStripMenuItem28, "toolStripMenuItem28");
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Tag = "ResultsManagerMergeStepsTransformation";
            // toolStripMenuItem20
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            resources.ApplyResources(this.toolStripMenuItem20, "toolStripMenuItem20");
            this.toolStripMenuItem20.Tag = "FileTransformationSplitFrequencyCycles";
            // toolStripMenuItem22
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            resources.ApplyResources(this.toolStripMenuItem22, "toolStripMenuItem22");
            this.toolStripMenuItem22.Tag = "FileTransformationSplitTemperatureCycles";
            // rearrangeFreqSweepsToTempRamps
            this.rearrangeFreqSweepsToTempRamps.Name = "rearrangeFreqSweepsToTempRamps";
            resources.ApplyResources(this.rearrangeFreqSweepsToTempRamps, "rearrangeFreqSweepsToTempRamps");
            this.rearrangeFreqSweepsToTempRamps.Tag = "ResultsManagerRearrangeFreqSweepsToTempRampsTransformation";
            // toolStripMenuItem25
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            resources.ApplyResources(this.toolStripMenuItem25, "toolStripMenuItem25");
            this.toolStripMenuItem25.Tag = "ResultsManagerCoxMerzTransformation";
            // toolStripMenuItem33
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            resources.ApplyResources(this.toolStripMenuItem33, "toolStripMenuItem33");
            this.toolStripMenuItem33.Tag = "ResultsManagerFluidInertiaTransformation";
            // toolStripMenuItem30
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            resources.ApplyResources(this.toolStripMenuItem30, "toolStripMenuItem30");
            this.toolStripMenuItem30.Tag = "ResultsManagerParallelPlateCorrectionTransformation";
            // toolStripMenuItem18
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            resources.ApplyResources(this.toolStripMenuItem18, "toolStripMenuItem18");
            this.toolStripMenuItem18.Tag = "ResultsManagerToOscillationTransformation";
            // toolStripMenuItem41
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            resources.ApplyResources(this.toolStripMenuItem41, "toolStripMenuItem41");
            this.toolStripMenuItem41.Tag = "ResultsManagerToOscillationDFTTransformation";
            // toolStripMenuItem42
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            resources.ApplyResources(this.toolStripMenuItem42, "toolStripMenuItem42");
            this.toolStripMenuItem42.Tag = "ResultsManagerToDFTTransformation";
            // toolStripMenuItem19
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            resources.ApplyResources(this.toolStripMenuItem19, "toolStripMenuItem19");
            this.toolStripMenuItem19.Tag = "ResultsManagerToCreepTransformation";
            // toolStripMenuItem23
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            resources.ApplyResources(this.toolStripMenuItem23, "toolStripMenuItem23");
            this.toolStripMenuItem23.Tag = "ResultsManagerToStressRelaxationTransformation";
            // toolStripMenuItem29
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            resources.ApplyResources(this.toolStripMenuItem29, "toolStripMenuItem29");
            this.toolStripMenuItem29.Tag = "ResultsManagerToStressGrowthTransformation";
            // toolStripMenuItem27
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            resources.ApplyResources(this.toolStripMenuItem27, "toolStripMenuItem27");
            this.toolStripMenuItem27.Tag = "ResultsManagerToMemoryFunctionTransformation";
            // toolStripMenuItem24
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            resources.ApplyResources(this.toolStripMenuItem24, "toolStripMenuItem24");
            this.toolStripMenuItem24.Tag = "ResultsManagerToRelaxationSpectrumTransformation";
            // toolStripMenuItem26
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            resources.ApplyResources(this.toolStripMenuItem26, "toolStripMenuItem26");
            this.toolStripMenuItem26.Tag = "ResultsManagerToRetardationSpectrumTransformation";
            // toolStripMenuItem32
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            resources.ApplyResources(this.toolStripMenuItem32, "toolStripMenuItem32");
            this.toolStripMenuItem32.Tag = "ResultsManagerFTToPowerSpectrumTransformation";
            // toolStripMenuItem31
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            resources.ApplyResources(this.toolStripMenuItem31, "toolStripMenuItem31");
            this.toolStripMenuItem31.Tag = "ResultsManagerFTToOscillationTransformation";
            // toolStripMenuItem43
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            resources.ApplyResources(this.toolStripMenuItem43, "toolStripMenuItem43");
            this.toolStripMenuItem43.Tag = "ResultsManagerFTRecastHarmonicsTransformation";
            // toolStripMenuItem34
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            resources.ApplyResources(this.toolStripMenuItem34, "toolStripMenuItem34");
            this.toolStripMenuItem34.Tag = "ResultsManagerFTToTransientTransformation";
            // GeneralFFTTransform
            this.GeneralFFTTransform.Name = "GeneralFFTTransform";
            resources.ApplyResources(this.GeneralFFTTransform, "GeneralFFTTransform");
            this.GeneralFFTTransform.Tag = "ResultsManagerGeneralFFTTransformation";
            // toolStripMenuItem49
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            resources.ApplyResources(this.toolStripMenuItem49, "toolStripMenuItem49");
            this.toolStripMenuItem49.Tag = "ResultsManagerHeatCapacityThreeRunsTransformation";
            // toolStripMenuItem38
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            resources.ApplyResources(this.toolStripMenuItem38, "toolStripMenuItem38");
            this.toolStripMenuItem38.Tag = "ResultsManagerTempLagTransformation";
            // toolStripMenuItem39
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            resources.ApplyResources(this.toolStripMenuItem39, "toolStripMenuItem39");
            this.toolStripMenuItem39.Tag = "ResultsManagerModelFreeKineticsTransformation";
            // toolStripMenuItem47
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            resources.ApplyResources(this.toolStripMenuItem47, "toolStripMenuItem47");
            this.toolStripMenuItem47.Tag = "ResultsManagerAddTGATemperatureTransformation";
            // mergePotentiostatDataToolStripMenuItem
            this.mergePotentiostatDataToolStripMenuItem.Name = "mergePotentiostatDataToolStripMenuItem";
            resources.ApplyResources(this.mergePotentiostatDataToolStripMenuItem, "mergePotentiostatDataToolStripMenuItem");
            this.mergePotentiostatDataToolStripMenuItem.Tag = "ResultsManagerMergePotentiostatDataTransformationDsc";
            // multiSampleFileSplitTransformationItem
            this.multiSampleFileSplitTransformationItem.Name = "multiSampleFileSplitTransformationItem";
            resources.ApplyResources(this.multiSampleFileSplitTransformationItem, "multiSampleFileSplitTransformationItem");
            this.multiSampleFileSplitTransformationItem.Tag = "ResultsManagerDscMultiSampleFileSplitterTransformation";
            // multiSampleZoneSplitTransformationItem
            this.multiSampleZoneSplitTransformationItem.Name = "multiSampleZoneSplitTransformationItem";
            resources.ApplyResources(this.multiSampleZoneSplitTransformationItem, "multiSampleZoneSplitTransformationItem");
            this.multiSampleZoneSplitTransformationItem.Tag = "ResultsManagerDscMultiSampleZoneSplitterTransformation";
            // convertToTempRampMenuItem
            this.convertToTempRampMenuItem.Name = "convertToTempRampMenuItem";
            resources.ApplyResources(this.convertToTempRampMenuItem, "convertToTempRampMenuItem");
            this.convertToTempRampMenuItem.Tag = "ResultsManagerToTemperatureRampTransformation";
            // convertToFreqRampMenuItem
            this.convertToFreqRampMenuItem.Name = "convertToFreqRampMenuItem";
            resources.ApplyResources(this.convertToFreqRampMenuItem, "convertToFreqRampMenuItem");
            this.convertToFreqRampMenuItem.Tag = "ResultsManagerToFrequencyRampTransformation";
            // HPTGABuoyancyCorrection
            this.HPTGABuoyancyCorrection.Name = "HPTGABuoyancyCorrection";
            resources.ApplyResources(this.HPTGABuoyancyCorrection, "HPTGABuoyancyCorrection");
            this.HPTGABuoyancyCorrection.Tag = "ResultsManagerRuboWeightSubtractionTransformation";
            // SorptionIsothermSaTransformation
            this.SorptionIsothermSaTransformation.Name = "SorptionIsothermSaTransformation";
            resources.ApplyResources(this.SorptionIsothermSaTransformation, "SorptionIsothermSaTransformation");
            this.SorptionIsothermSaTransformation.Tag = "ResultsManagerSorptionIsothermSaTransformation";
            // SorptionIsothermTmaRHTransformation
            this.SorptionIsothermTmaRHTransformation.Name = "SorptionIsothermTmaRHTransformation";
            resources.ApplyResources(this.SorptionIsothermTmaRHTransformation, "SorptionIsothermTmaRHTransformation");
            this.SorptionIsothermTmaRHTransformation.Tag = "ResultsManagerSorptionIsothermTmaRHTransformation";
            // SorptionIsothermGas4Transformation
            this.SorptionIsothermGas4Transformation.Name = "SorptionIsothermGas4Transformation";
            resources.ApplyResources(this.SorptionIsothermGas4Transformation, "SorptionIsothermGas4Transformation");
            this.SorptionIsothermGas4Transformation.Tag = "ResultsManagerSorptionIsothermGas4Transformation";
            // OWChToOscillation
            this.OWChToOscillation.Name = "OWChToOscillation";
            resources.ApplyResources(this.OWChToOscillation, "OWChToOscillation");
            this.OWChToOscillation.Tag = "ResultsManagerOWCh_OscDFTTransFreqCorrTransformation";
            // SineStrainToOscillation
            this.SineStrainToOscillation.Name = "SineStrainToOscillation";
            resources.ApplyResources(this.SineStrainToOscillation, "SineStrainToOscillation");
            this.SineStrainToOscillation.Tag = "ResultsManagerSineStrain_OscDFTTransformation";
            // calibrationsToolStripMenuItem
            this.calibrationsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tZeroToolStripMenuItem,
            this.tZeroMultiToolStripMenuItem,
            this.cellConstantTempOffsetToolStripMenuItem,
            this.cellConstantTempOffsetToolStripMenuItemDsc,
            this.cellConstantTempOffsetToolStripMenuItemMultiDsc,
            this.cellConstantTempOffsetToolStripMenuItemSdt,
            this.heatCapacityCalibrationToolStripMenuItemMultiDsc,
            this.heatCapacityCalibrationToolStripMenuItem,
            this.toolStripMenuItem15,
            this.toolStripMenuItem37,
            this.toolStripMenuItem40,
            this.t1CalibrationToolStripMenuItem,
            this.baselineVerificationManufacturingMenuItem,
            this.baselineVerificationManufacturingCoinCellMenuItem,
            this.isothermalKCellCalCoinCellMenuItem,
            this.baselineVerificationUserMenuItem,
            this.stabilityVerificationManufacturingMenuItem,
            this.dTABaselineCalibrationToolStripMenuItem,
            this.tGAWeightCalibrationToolStripMenuItem,
            this.tGAMagentCalibrationToolStripMenuItem,
            this.toolStripMenuItem51,
            this.tGADtaCalibrationToolStripMenuItem,
            this.SdtMercuryHeatFlowCalibrationToolStripMenuItem,
            this.CTECalibrationMenuItem1,
            this.HumidityVerSetTransformation});
            this.calibrationsToolStripMenuItem.Name = "calibrationsToolStripMenuItem";
            resources.ApplyResources(this.calibrationsToolStripMenuItem, "calibrationsToolStripMenuItem");
            this.calibrationsToolStripMenuItem.Tag = "FileManagerCalibrations";
            // tZeroToolStripMenuItem
            this.tZeroToolStripMenuItem.Name = "tZeroToolStripMenuItem";
            resources.ApplyResources(this.tZeroToolStripMenuItem, "tZeroToolStripMenuItem");
            this.tZeroToolStripMenuItem.Tag = "ResultsManagerTZeroCalibrationTransformation";
            // tZeroMultiToolStripMenuItem
            this.tZeroMultiToolStripMenuItem.Name = "tZeroMultiToolStripMenuItem";
            resources.ApplyResources(this.tZeroMultiToolStripMenuItem, "tZeroMultiToolStripMenuItem");
            this.tZeroMultiToolStripMenuItem.Tag = "ResultsManagerTZeroMultiSampleCalibrationTransformation";
            // cellConstantTempOffsetToolStripMenuItem
            this.cellConstantTempOffsetToolStripMenuItem.Name = "cellConstantTempOffsetToolStripMenuItem";
            resources.ApplyResources(this.cellConstantTempOffsetToolStripMenuItem, "cellConstantTempOffsetToolStripMenuItem");
            this.cellConstantTempOffsetToolStripMenuItem.Tag = "ResultsManagerTempCalSetTransformation";
            // cellConstantTempOffsetToolStripMenuItemDsc
            this.cellConstantTempOffsetToolStripMenuItemDsc.Name = "cellConstantTempOffsetToolStripMenuItemDsc";
            resources.ApplyResources(this.cellConstantTempOffsetToolStripMenuItemDsc, "cellConstantTempOffsetToolStripMenuItemDsc");
            this.cellConstantTempOffsetToolStripMenuItemDsc.Tag = "ResultsManagerMercuryTempCalSetTransformationDsc";
            // cellConstantTempOffsetToolStripMenuItemMultiDsc
            this.cellConstantTempOffsetToolStripMenuItemMultiDsc.Name = "cellConstantTempOffsetToolStripMenuItemMultiDsc";
            resources.ApplyResources(this.cellConstantTempOffsetToolStripMenuItemMultiDsc, "cellConstantTempOffsetToolStripMenuItemMultiDsc");
            this.cellConstantTempOffsetToolStripMenuItemMultiDsc.Tag = "ResultsManagerTemperatureMultiSampleCalibrationTransformationDsc";
            // cellConstantTempOffsetToolStripMenuItemSdt
            this.cellConstantTempOffsetToolStripMenuItemSdt.Name = "cellConstantTempOffsetToolStripMenuItemSdt";
            resources.ApplyResources(this.cellConstantTempOffsetToolStripMenuItemSdt, "cellConstantTempOffsetToolStripMenuItemSdt");
            this.cellConstantTempOffsetToolStripMenuItemSdt.Tag = "ResultsManagerMercuryTempCalSetTransformationSdt";
            // heatCapacityCalibrationToolStripMenuItemMultiDsc
            this.heatCapacityCalibrationToolStripMenuItemMultiDsc.Name = "heatCapacityCalibrationToolStripMenuItemMultiDsc";
            resources.ApplyResources(this.heatCapacityCalibrationToolStripMenuItemMultiDsc, "heatCapacityCalibrationToolStripMenuItemMultiDsc");
            this.heatCapacityCalibrationToolStripMenuItemMultiDsc.Tag = "ResultsManagerHeatCapMultiSampleCalTransformation";
            // heatCapacityCalibrationToolStripMenuItem
            this.heatCapacityCalibrationToolStripMenuItem.Name = "heatCapacityCalibrationToolStripMenuItem";
            resources.ApplyResources(this.heatCapacityCalibrationToolStripMenuItem, "heatCapacityCalibrationToolStripMenuItem");
            this.heatCapacityCalibrationToolStripMenuItem.Tag = "ResultsManagerHeatCapCalTransformation";
            // toolStripMenuItem15
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            resources.ApplyResources(this.toolStripMenuItem15, "toolStripMenuItem15");
            this.toolStripMenuItem15.Tag = "ResultsManagerMercuryTempCalSetTransformationTMA";
            // toolStripMenuItem37
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            resources.ApplyResources(this.toolStripMenuItem37, "toolStripMenuItem37");
            this.toolStripMenuItem37.Tag = "ResultsManagerTGATempCalSetTransformation";
            // toolStripMenuItem40
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            resources.ApplyResources(this.toolStripMenuItem40, "toolStripMenuItem40");
            this.toolStripMenuItem40.Tag = "ResultsManagerSDTWeightCalTransformation";
            // t1CalibrationToolStripMenuItem
            this.t1CalibrationToolStripMenuItem.Name = "t1CalibrationToolStripMenuItem";
            resources.ApplyResources(this.t1CalibrationToolStripMenuItem, "t1CalibrationToolStripMenuItem");
            this.t1CalibrationToolStripMenuItem.Tag = "ResultsManagerT1CalibrationTransformation";
            // baselineVerificationManufacturingMenuItem
            this.baselineVerificationManufacturingMenuItem.Name = "baselineVerificationManufacturingMenuItem";
            resources.ApplyResources(this.baselineVerificationManufacturingMenuItem, "baselineVerificationManufacturingMenuItem");
            this.baselineVerificationManufacturingMenuItem.Tag = "ResultsManagerBaselineVerificationManufacturingTransformation";
            // baselineVerificationManufacturingCoinCellMenuItem
            this.baselineVerificationManufacturingCoinCellMenuItem.Name = "baselineVerificationManufacturingCoinCellMenuItem";
            resources.ApplyResources(this.baselineVerificationManufacturingCoinCellMenuItem, "baselineVerificationManufacturingCoinCellMenuItem");
            this.baselineVerificationManufacturingCoinCellMenuItem.Tag = "ResultsManagerBaselineVerificationManufacturingTransformationCoinCell";
            // isothermalKCellCalCoinCellMenuItem
            this.isothermalKCellCalCoinCellMenuItem.Name = "isothermalKCellCalCoinCellMenuItem";
            resources.ApplyResources(this.isothermalKCellCalCoinCellMenuItem, "isothermalKCellCalCoinCellMenuItem");
            this.isothermalKCellCalCoinCellMenuItem.Tag = "ResultsManagerIsothermalKCellCalTransformationCoinCell";
            // baselineVerificationUserMenuItem
            this.baselineVerificationUserMenuItem.Name = "baselineVerificationUserMenuItem";
            resources.ApplyResources(this.baselineVerificationUserMenuItem, "baselineVerificationUserMenuItem");
            this.baselineVerificationUserMenuItem.Tag = "ResultsManagerBaselineVerificationUserTransformation";
            // stabilityVerificationManufacturingMenuItem
            this.stabilityVerificationManufacturingMenuItem.Name = "stabilityVerificationManufacturingMenuItem";
            resources.ApplyResources(this.stabilityVerificationManufacturingMenuItem, "stabilityVerificationManufacturingMenuItem");
            this.stabilityVerificationManufacturingMenuItem.Tag = "ResultsManagerStabilityVerificationManufacturingTransformation";
            // dTABaselineCalibrationToolStripMenuItem
            this.dTABaselineCalibrationToolStripMenuItem.Name = "dTABaselineCalibrationToolStripMenuItem";
            resources.ApplyResources(this.dTABaselineCalibrationToolStripMenuItem, "dTABaselineCalibrationToolStripMenuItem");
            this.dTABaselineCalibrationToolStripMenuItem.Tag = "ResultsManagerSdtMercuryBaselineCalTransformation";
            // tGAWeightCalibrationToolStripMenuItem
            this.tGAWeightCalibrationToolStripMenuItem.Name = "tGAWeightCalibrationToolStripMenuItem";
            resources.ApplyResources(this.tGAWeightCalibrationToolStripMenuItem, "tGAWeightCalibrationToolStripMenuItem");
            this.tGAWeightCalibrationToolStripMenuItem.Tag = "ResultsManagerSdtMercuryWeightCalTransformation";
            // tGAMagentCalibrationToolStripMenuItem
            this.tGAMagentCalibrationToolStripMenuItem.Name = "tGAMagentCalibrationToolStripMenuItem";
            resources.ApplyResources(this.tGAMagentCalibrationToolStripMenuItem, "tGAMagentCalibrationToolStripMenuItem");
            this.tGAMagentCalibrationToolStripMenuItem.Tag = "ResultsManagerTGAMagnetCalSetTransformation";
            // toolStripMenuItem51
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            resources.ApplyResources(this.toolStripMenuItem51, "toolStripMenuItem51");
            this.toolStripMenuItem51.Tag = "ResultsManagerRuboTempCalSetTransformationTga";
            // tGADtaCalibrationToolStripMenuItem
            this.tGADtaCalibrationToolStripMenuItem.Name = "tGADtaCalibrationToolStripMenuItem";
            resources.ApplyResources(this.tGADtaCalibrationToolStripMenuItem, "tGADtaCalibrationToolStripMenuItem");
            this.tGADtaCalibrationToolStripMenuItem.Tag = "ResultsManagerTgaDtaCalTransformation";
            // SdtMercuryHeatFlowCalibrationToolStripMenuItem
            this.SdtMercuryHeatFlowCalibrationToolStripMenuItem.Name = "SdtMercuryHeatFlowCalibrationToolStripMenuItem";
            resources.ApplyResources(this.SdtMercuryHeatFlowCalibrationToolStripMenuItem, "SdtMercuryHeatFlowCalibrationToolStripMenuItem");
            this.SdtMercuryHeatFlowCalibrationToolStripMenuItem.Tag = "ResultsManagerSdtMercuryHeatFlowCalTransformation";
            // CTECalibrationMenuItem1
            this.CTECalibrationMenuItem1.Name = "CTECalibrationMenuItem1";
            resources.ApplyResources(this.CTECalibrationMenuItem1, "CTECalibrationMenuItem1");
            this.CTECalibrationMenuItem1.Tag = "ResultsManagerCTECalSetTransformation";
            // HumidityVerSetTransformation
            this.HumidityVerSetTransformation.Name = "HumidityVerSetTransformation";
            resources.ApplyResources(this.HumidityVerSetTransformation, "HumidityVerSetTransformation");
            this.HumidityVerSetTransformation.Tag = "ResultsManagerHumidityVerSetTransformation";
            // saveIcon2
            this.saveIcon2.DataPropertyName = "SaveIcon";
            this.saveIcon2.IncrementalSearchEnabled = false;
            this.saveIcon2.ParentColumn = null;
            // stateIcon
            this.stateIcon.DataPropertyName = "StateIcon";
            this.stateIcon.IncrementalSearchEnabled = false;
            this.stateIcon.ParentColumn = null;
            // name
            this.name.DataPropertyName = "Name";
            this.name.ParentColumn = null;
            // geometriesNavigationPane
            resources.ApplyResources(this.geometriesNavigationPane, "geometriesNavigationPane");
            this.geometriesNavigationPane.DefaultSortOrder = 2;
            this.geometriesNavigationPane.ImageIndex = 2;
            this.geometriesNavigationPane.Key = "Geometry";
            this.geometriesNavigationPane.Name = "geometriesNavigationPane";
            this.geometriesNavigationPane.Tag = "Geometry";
            // calibrationPane
            resources.ApplyResources(this.calibrationPane, "calibrationPane");
            this.calibrationPane.DefaultSortOrder = 3;
            this.calibrationPane.ImageIndex = 3;
            this.calibrationPane.Key = "Calibration";
            this.calibrationPane.Name = "calibrationPane";
            this.calibrationPane.Tag = "Instrument";
            // diagnosticPane
            resources.ApplyResources(this.diagnosticPane, "diagnosticPane");
            this.diagnosticPane.DefaultSortOrder = 3;
            this.diagnosticPane.ImageIndex = 5;
            this.diagnosticPane.Key = "Diagnostics";
            this.diagnosticPane.Name = "diagnosticPane";
            this.diagnosticPane.Tag = "Diagnostics";
            // scriptsPane
            resources.ApplyResources(this.scriptsPane, "scriptsPane");
            this.scriptsPane.Controls.Add(this.listBoxScripts);
            this.scriptsPane.ImageIndex = 6;
            this.scriptsPane.Key = "Script";
            this.scriptsPane.Name = "scriptsPane";
            this.scriptsPane.Tag = "Script";
            // listBoxScripts
            resources.ApplyResources(this.listBoxScripts, "listBoxScripts");
            this.listBoxScripts.FormattingEnabled = true;
            this.listBoxScripts.Name = "listBoxScripts";
            this.listBoxScripts.SelectedIndexChanged += new System.EventHandler(this.OnScriptsSelectionChanged);
            // BqrMethodNavigationPane
            resources.ApplyResources(this.BqrMethodNavigationPane, "BqrMethodNavigationPane");
            this.BqrMethodNavigationPane.ImageIndex = 7;
            this.BqrMethodNavigationPane.Key = "BqrMethod";
            this.BqrMethodNavigationPane.Name = "BqrMethodNavigationPane";
            this.BqrMethodNavigationPane.Tag = "BqrMethod";
            // imageListLarge
            this.imageListLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListLarge.ImageStream")));
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListLarge.Images.SetKeyName(0, "notRunDocument24.png");
            this.imageListLarge.Images.SetKeyName(1, "Results24.png");
            this.imageListLarge.Images.SetKeyName(2, "ParallelPlate24.png");
            this.imageListLarge.Images.SetKeyName(3, "caliper24.png");
            this.imageListLarge.Images.SetKeyName(4, "history.png");
            this.imageListLarge.Images.SetKeyName(5, "magnifying_glass.png");
            this.imageListLarge.Images.SetKeyName(6, "autopilot 24x24.png");
            this.imageListLarge.Images.SetKeyName(7, "bqrMehtod.png");
            // imageListSmall
            this.imageListSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSmall.ImageStream")));
            this.imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListSmall.Images.SetKeyName(0, "notRunDocument16.png");
            this.imageListSmall.Images.SetKeyName(1, "Results16.png");
            this.imageListSmall.Images.SetKeyName(2, "parallelplate216.png");
            this.imageListSmall.Images.SetKeyName(3, "caliper16.png");
            this.imageListSmall.Images.SetKeyName(4, "history.png");
            this.imageListSmall.Images.SetKeyName(5, "magnifying_glass.png");
            this.imageListSmall.Images.SetKeyName(6, "autopilot 16x16.png");
            this.imageListSmall.Images.SetKeyName(7, "method.png");
            // toolStripBqrMethod
            resources.ApplyResources(this.toolStripBqrMethod, "toolStripBqrMethod");
            this.toolStripBqrMethod.Name = "toolStripBqrMethod";
            this.toolStripBqrMethod.Tag = "BqrMethod";
            // toolStripData
            resources.ApplyResources(this.toolStripData, "toolStripData");
            this.toolStripData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileOpenButton,
            this.fileCloseButton,
            this.fileViewButton,
            this.toolStripSeparator9,
            this.fileToGraphButton,
            this.fileToNewGraphButton,
            this.fileOffGraphButton,
            this.fileBatchAnalysis,
            this.toolStripSeparator8,
            this.fileToNewSpreadsheetButton,
            this.toolStripSeparator13,
            this.copyToNewExperimentButton,
            this.toolStripButton1,
            this.toolStripButton2});
            this.toolStripData.Name = "toolStripData";
            this.toolStripData.Tag = Key;
            // fileOpenButton
            this.fileOpenButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileOpenButton.Image = global::Trios.Properties.Resources.folder_open16;
            resources.ApplyResources(this.fileOpenButton, "fileOpenButton");
            this.fileOpenButton.Name = "fileOpenButton";
            this.fileOpenButton.Tag = "FileOpen";
            this.fileOpenButton.Click += new System.EventHandler(this.button_Click);
            // fileCloseButton
            this.fileCloseButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileCloseButton.Image = global::Trios.Properties.Resources.folder_closed;
            resources.ApplyResources(this.fileCloseButton, "fileCloseButton");
            this.fileCloseButton.Name = "fileCloseButton";
            this.fileCloseButton.Tag = "FileClose";
            this.fileCloseButton.Click += new System.EventHandler(this.button_Click);
            // fileViewButton
            this.fileViewButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileViewButton.Image = global::Trios.Properties.Resources.viewDocument16;
            resources.ApplyResources(this.fileViewButton, "fileViewButton");
            this.fileViewButton.Name = "fileViewButton";
            this.fileViewButton.Tag = "FileView";
            this.fileViewButton.Click += new System.EventHandler(this.button_Click);
            // toolStripSeparator9
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // fileToGraphButton
            this.fileToGraphButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileToGraphButton.Image = global::Trios.Properties.Resources.tograph2;
            resources.ApplyResources(this.fileToGraphButton, "fileToGraphButton");
            this.fileToGraphButton.Name = "fileToGraphButton";
            this.fileToGraphButton.Tag = "FileToGraph";
            this.fileToGraphButton.Click += new System.EventHandler(this.button_Click);
            // fileToNewGraphButton
            this.fileToNewGraphButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileToNewGraphButton.Image = global::Trios.Properties.Resources.tonewgraph;
            resources.ApplyResources(this.fileToNewGraphButton, "fileToNewGraphButton");
            this.fileToNewGraphButton.Name = "fileToNewGraphButton";
            this.fileToNewGraphButton.Tag = "FileToNewGraph";
            this.fileToNewGraphButton.Click += new System.EventHandler(this.button_Click);
            // fileOffGraphButton
            this.fileOffGraphButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileOffGraphButton.Image = global::Trios.Properties.Resources.offgraph;
            resources.ApplyResources(this.fileOffGraphButton, "fileOffGraphButton");
            this.fileOffGraphButton.Name = "fileOffGraphButton";
            this.fileOffGraphButton.Tag = "FileOffGraph";
            this.fileOffGraphButton.Click += new System.EventHandler(this.button_Click);
            // fileBatchAnalysis
            this.fileBatchAnalysis.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileBatchAnalysis.Image = global::Trios.Properties.Resources.batch16;
            resources.ApplyResources(this.fileBatchAnalysis, "fileBatchAnalysis");
            this.fileBatchAnalysis.Name = "fileBatchAnalysis";
            this.fileBatchAnalysis.Tag = "FileBatchAnalysis";
            this.fileBatchAnalysis.Click += new System.EventHandler(this.button_Click);
            // toolStripSeparator8
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // fileToNewSpreadsheetButton
            this.fileToNewSpreadsheetButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileToNewSpreadsheetButton.Image = global::Trios.Properties.Resources.ToNewSpreadsheet;
            resources.ApplyResources(this.fileToNewSpreadsheetButton, "fileToNewSpreadsheetButton");
            this.fileToNewSpreadsheetButton.Name = "fileToNewSpreadsheetButton";
            this.fileToNewSpreadsheetButton.Tag = "FileToNewSpreadsheet";
            this.fileToNewSpreadsheetButton.Click += new System.EventHandler(this.button_Click);
            // toolStripSeparator13
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // copyToNewExperimentButton
            this.copyToNewExperimentButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.copyToNewExperimentButton.Image = global::Trios.Properties.Resources.procedure_copy16;
            resources.ApplyResources(this.copyToNewExperimentButton, "copyToNewExperimentButton");
            this.copyToNewExperimentButton.Name = "copyToNewExperimentButton";
            this.copyToNewExperimentButton.Tag = "FileCopyExperiment";
            this.copyToNewExperimentButton.Click += new System.EventHandler(this.button_Click);
            // toolStripButton1
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = global::Trios.Properties.Resources.ResultsManagerExpandAll16;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Tag = "FileManagerExpandAll";
            this.toolStripButton1.Click += new System.EventHandler(this.button_Click);
            // toolStripButton2
            this.toolStripButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.Image = global::Trios.Properties.Resources.ResultsManagerCollapseAll16;
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Tag = "FileManagerCollapseAll";
            this.toolStripButton2.Click += new System.EventHandler(this.button_Click);
            // toolStripHistory
            resources.ApplyResources(this.toolStripHistory, "toolStripHistory");
            this.toolStripHistory.Name = "toolStripHistory";
            this.toolStripHistory.Tag = "History";
            // toolStripGeometries
            resources.ApplyResources(this.toolStripGeometries, "toolStripGeometries");
            this.toolStripGeometries.Name = "toolStripGeometries";
            this.toolStripGeometries.Tag = "Geometry";
            // toolStripScript
            resources.ApplyResources(this.toolStripScript, "toolStripScript");
            this.toolStripScript.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.scriptFileOpen,
            this.scriptFileSaveAs,
            this.scriptFileClose,
            this.ScriptRunButton,
            this.scriptFileExportPyFile});
            this.toolStripScript.Name = "toolStripScript";
            this.toolStripScript.Tag = "Script";
            // scriptFileOpen
            this.scriptFileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scriptFileOpen.Image = global::Trios.Properties.Resources.folder_open16;
            resources.ApplyResources(this.scriptFileOpen, "scriptFileOpen");
            this.scriptFileOpen.Name = "scriptFileOpen";
            this.scriptFileOpen.Tag = "ScriptFileOpen";
            this.scriptFileOpen.Click += new System.EventHandler(this.button_Click);
            // scriptFileSaveAs
            this.scriptFileSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scriptFileSaveAs.Image = global::Trios.Properties.Resources.active16;
            resources.ApplyResources(this.scriptFileSaveAs, "scriptFileSaveAs");
            this.scriptFileSaveAs.Name = "scriptFileSaveAs";
            this.scriptFileSaveAs.Tag = "ScriptFileSaveAsBlockly";
            this.scriptFileSaveAs.Click += new System.EventHandler(this.button_Click);
            // scriptFileClose
            this.scriptFileClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scriptFileClose.Image = global::Trios.Properties.Resources.folder_closed;
            resources.ApplyResources(this.scriptFileClose, "scriptFileClose");
            this.scriptFileClose.Name = "scriptFileClose";
            this.scriptFileClose.Tag = "ScriptFileClose";
            this.scriptFileClose.Click += new System.EventHandler(this.button_Click);
            // ScriptRunButton
            this.ScriptRunButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ScriptRunButton.Image = global::Trios.Properties.Resources.start;
            resources.ApplyResources(this.ScriptRunButton, "ScriptRunButton");
            this.ScriptRunButton.Name = "ScriptRunButton";
            this.ScriptRunButton.Tag = "ScriptRun";
            this.ScriptRunButton.Click += new System.EventHandler(this.button_Click);
            // scriptFileExportPyFile
            this.scriptFileExportPyFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.scriptFileExportPyFile.Image = global::Trios.Properties.Resources.FileExportCopySettings16;
            resources.ApplyResources(this.scriptFileExportPyFile, "scriptFileExportPyFile");
            this.scriptFileExportPyFile.Name = "scriptFileExportPyFile";
            this.scriptFileExportPyFile.Tag = "ScriptExportPyFile";
            this.scriptFileExportPyFile.Click += new System.EventHandler(this.button_Click);
            // toolStripExperiments
            resources.ApplyResources(this.toolStripExperiments, "toolStripExperiments");
            this.toolStripExperiments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator15,
            this.fileOpenButton2,
            this.toolStripButtonCopyNew,
            this.toolStripButtonDefaultNew,
            this.toolStripSeparator14,
            this.toolStripButtonStart});
            this.toolStripExperiments.Name = "toolStripExperiments";
            this.toolStripExperiments.Tag = "Experiments";
            // toolStripSeparator15
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            resources.ApplyResources(this.toolStripSeparator15, "toolStripSeparator15");
            // fileOpenButton2
            this.fileOpenButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.fileOpenButton2.Image = global::Trios.Properties.Resources.folder_open16;
            this.fileOpenButton2.Name = "fileOpenButton2";
            resources.ApplyResources(this.fileOpenButton2, "fileOpenButton2");
            this.fileOpenButton2.Tag = "FileOpen";
            this.fileOpenButton2.Click += new System.EventHandler(this.button_Click);
            // toolStripButtonCopyNew
            this.toolStripButtonCopyNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonCopyNew.Image = global::Trios.Properties.Resources.document_add1;
            resources.ApplyResources(this.toolStripButtonCopyNew, "toolStripButtonCopyNew");
            this.toolStripButtonCopyNew.Name = "toolStripButtonCopyNew";
            this.toolStripButtonCopyNew.Tag = "FileCloneLast";
            this.toolStripButtonCopyNew.Click += new System.EventHandler(this.button_Click);
            // toolStripButtonDefaultNew
            this.toolStripButtonDefaultNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDefaultNew.Image = global::Trios.Properties.Resources.Experiment_defaultA16;
            resources.ApplyResources(this.toolStripButtonDefaultNew, "toolStripButtonDefaultNew");
            this.toolStripButtonDefaultNew.Name = "toolStripButtonDefaultNew";
            this.toolStripButtonDefaultNew.Tag = "FileNewExperiment";
            this.toolStripButtonDefaultNew.Click += new System.EventHandler(this.button_Click);
            // toolStripSeparator14
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // toolStripButtonStart
            this.toolStripButtonStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonStart, "toolStripButtonStart");
            this.toolStripButtonStart.Image = global::Trios.Properties.Resources.start;
            this.toolStripButtonStart.Name = "toolStripButtonStart";
            this.toolStripButtonStart.Tag = "ControlStart";
            this.toolStripButtonStart.Click += new System.EventHandler(this.button_Click);
            // saveIconNew
            this.saveIconNew.DataPropertyName = "SaveIcon";
            this.saveIconNew.IncrementalSearchEnabled = false;
            this.saveIconNew.ParentColumn = null;
            // saveIcon
            this.saveIcon.DataPropertyName = "SaveIcon";
            this.saveIcon.IncrementalSearchEnabled = false;
            this.saveIcon.ParentColumn = null;
            // $this
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = ResultsManagerMenuMarker;
            this.Title = Properties.Resources.ResultsManagerSettings_DisplayName;
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navigationBar)).EndInit();
            this.navigationBar.ResumeLayout(false);
            this.experimentsNavigationPane.ResumeLayout(false);
            this.DataNavigationPane.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.scriptsPane.ResumeLayout(false);
            this.toolStripData.ResumeLayout(false);
            this.toolStripData.PerformLayout();
            this.toolStripScript.ResumeLayout(false);
            this.toolStripScript.PerformLayout();
            this.toolStripExperiments.ResumeLayout(false);
            this.toolStripExperiments.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
