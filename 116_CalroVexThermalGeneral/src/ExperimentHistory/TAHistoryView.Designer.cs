namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    partial class TAHistoryView
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAHistoryView));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool1 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("ControlContainerTool1");
            Infragistics.Win.UltraWinToolbars.ControlContainerTool controlContainerTool2 = new Infragistics.Win.UltraWinToolbars.ControlContainerTool("ControlContainerTool1");
            this.copyFile = new System.Windows.Forms.ToolStripMenuItem();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openInResultsPane = new System.Windows.Forms.ToolStripMenuItem();
            this.calibrationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tZeroToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temperatureCellConstantToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.heatCapacityToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TGATemperatureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.sendToRunningQueueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withSampleInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withoutSampleInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToDesignViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withSampleInformatonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withoutSampleInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToMyFavoritesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.withSampleInformationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.withoutSampleInformationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemShowProcedureToolWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.customizeColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.toolStripSplitButtonNoFilter = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripMenuItemFilterInRow = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItemfilterInHeader = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.refinedSearchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonViews = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripTextBoxSearch = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripHistorySources = new System.Windows.Forms.ToolStripButton();
            this.toolStripThisHistorySource = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripOpenUnarchivedFiles = new System.Windows.Forms.ToolStripButton();
            this.comboOfflineFileTypeSelector = new System.Windows.Forms.ToolStripComboBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.ultraNavigationBar1 = new Infragistics.Win.Misc.UltraNavigationBar();
            this.TAHistoryView_Fill_Panel = new System.Windows.Forms.Panel();
            this.lblNumFound = new System.Windows.Forms.Label();
            this._TAHistoryView_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._TAHistoryView_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TAHistoryView_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TAHistoryView_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tooltipProvider = new System.Windows.Forms.ToolTip(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.HistorySyncronizeThread = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.contextMenu1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNavigationBar1)).BeginInit();
            this.TAHistoryView_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // copyFile
            // 
            this.copyFile.Name = "copyFile";
            resources.ApplyResources(this.copyFile, "copyFile");
            this.copyFile.Click += new System.EventHandler(this.CopyFileClick);
            // 
            // ultraGrid1
            // 
            resources.ApplyResources(this.ultraGrid1, "ultraGrid1");
            this.ultraGrid1.ContextMenuStrip = this.contextMenu1;
            appearance1.BackColor = System.Drawing.Color.White;
            this.ultraGrid1.DisplayLayout.Appearance = appearance1;
            appearance2.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.ActiveCellAppearance = appearance2;
            appearance3.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.ActiveRowAppearance = appearance3;
            this.ultraGrid1.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinBand;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.False;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            appearance4.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance4;
            this.ultraGrid1.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.ultraGrid1.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.EntireColumn;
            this.ultraGrid1.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.HeaderIcons;
            appearance5.BackColor = System.Drawing.Color.FromArgb(175, 192, 130);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(99, 122, 68);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance5.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance5.FontData.Name = resources.GetString("resource.Name");
            appearance5.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance5.ForeColor = System.Drawing.Color.White;
            appearance5.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance5;
            this.ultraGrid1.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.ultraGrid1.DisplayLayout.Override.MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Always;
            appearance6.BackColor = System.Drawing.Color.FromArgb(175, 192, 130);
            appearance6.BackColor2 = System.Drawing.Color.FromArgb(99, 122, 68);
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = appearance6;
            this.ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.Sychronized;
            this.ultraGrid1.DisplayLayout.Override.RowSizingArea = Infragistics.Win.UltraWinGrid.RowSizingArea.EntireRow;
            appearance7.BackColor = System.Drawing.Color.FromArgb(251, 230, 148);
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(238, 149, 21);
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance7;
            this.ultraGrid1.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.None;
            this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid1.Name = "ultraGrid1";
            this.ultraGrid1.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.UltraGrid1AfterRowRegionScroll);
            this.ultraGrid1.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.UltraGrid1DoubleClickRow);
            this.ultraGrid1.AfterRowFilterChanged += new Infragistics.Win.UltraWinGrid.AfterRowFilterChangedEventHandler(this.UltraGrid1AfterRowFilterChanged);
            this.ultraGrid1.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.UltraGrid1MouseEnterElement);
            this.ultraGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UltraGrid1MouseDown);
            this.ultraGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.UltraGrid1MouseUp);
            // 
            // contextMenu1
            // 
            this.contextMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openInResultsPane,
            this.calibrationToolStripMenuItem1,
            this.toolStripSeparator3,
            this.copyFile,
            this.toolStripSeparator5,
            this.sendToRunningQueueToolStripMenuItem,
            this.sendToDesignViewToolStripMenuItem,
            this.saveToMyFavoritesToolStripMenuItem,
            this.toolStripSeparator6,
            this.toolStripMenuItemShowProcedureToolWindow,
            this.toolStripSeparator7,
            this.customizeColumnsToolStripMenuItem,
            this.propertiesToolStripMenuItem});
            this.contextMenu1.Name = "listViewMenu";
            this.contextMenu1.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenu1, "contextMenu1");
            this.contextMenu1.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuOpening);
            // 
            // openInResultsPane
            // 
            this.openInResultsPane.Name = "openInResultsPane";
            resources.ApplyResources(this.openInResultsPane, "openInResultsPane");
            this.openInResultsPane.Click += new System.EventHandler(this.OpenInResultsPaneClick);
            // 
            // calibrationToolStripMenuItem1
            // 
            this.calibrationToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tZeroToolStripMenuItem,
            this.temperatureCellConstantToolStripMenuItem,
            this.heatCapacityToolStripMenuItem,
            this.TGATemperatureToolStripMenuItem});
            this.calibrationToolStripMenuItem1.Name = "calibrationToolStripMenuItem1";
            resources.ApplyResources(this.calibrationToolStripMenuItem1, "calibrationToolStripMenuItem1");
            this.calibrationToolStripMenuItem1.DropDownOpening += new System.EventHandler(this.CalibrationToolStripMenuItem1DropDownOpening);
            // 
            // tZeroToolStripMenuItem
            // 
            this.tZeroToolStripMenuItem.Name = "tZeroToolStripMenuItem";
            resources.ApplyResources(this.tZeroToolStripMenuItem, "tZeroToolStripMenuItem");
            this.tZeroToolStripMenuItem.Tag = "TZeroCalibrationTransformation";
            this.tZeroToolStripMenuItem.Click += new System.EventHandler(this.OnCalibrationMenuItemClick);
            // 
            // temperatureCellConstantToolStripMenuItem
            // 
            this.temperatureCellConstantToolStripMenuItem.Name = "temperatureCellConstantToolStripMenuItem";
            resources.ApplyResources(this.temperatureCellConstantToolStripMenuItem, "temperatureCellConstantToolStripMenuItem");
            this.temperatureCellConstantToolStripMenuItem.Tag = "TempCalSetTransformation";
            this.temperatureCellConstantToolStripMenuItem.Click += new System.EventHandler(this.OnCalibrationMenuItemClick);
            // 
            // heatCapacityToolStripMenuItem
            // 
            this.heatCapacityToolStripMenuItem.Name = "heatCapacityToolStripMenuItem";
            resources.ApplyResources(this.heatCapacityToolStripMenuItem, "heatCapacityToolStripMenuItem");
            this.heatCapacityToolStripMenuItem.Tag = "HeatCapCalTransformation";
            this.heatCapacityToolStripMenuItem.Click += new System.EventHandler(this.OnCalibrationMenuItemClick);
            // 
            // TGATemperatureToolStripMenuItem
            // 
            this.TGATemperatureToolStripMenuItem.Name = "TGATemperatureToolStripMenuItem";
            resources.ApplyResources(this.TGATemperatureToolStripMenuItem, "TGATemperatureToolStripMenuItem");
            this.TGATemperatureToolStripMenuItem.Tag = "TGATempCalSetTransformation";
            this.TGATemperatureToolStripMenuItem.Click += new System.EventHandler(this.OnCalibrationMenuItemClick);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // sendToRunningQueueToolStripMenuItem
            // 
            this.sendToRunningQueueToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withSampleInformationToolStripMenuItem,
            this.withoutSampleInfoToolStripMenuItem});
            this.sendToRunningQueueToolStripMenuItem.Name = "sendToRunningQueueToolStripMenuItem";
            resources.ApplyResources(this.sendToRunningQueueToolStripMenuItem, "sendToRunningQueueToolStripMenuItem");
            // 
            // withSampleInformationToolStripMenuItem
            // 
            this.withSampleInformationToolStripMenuItem.Name = "withSampleInformationToolStripMenuItem";
            resources.ApplyResources(this.withSampleInformationToolStripMenuItem, "withSampleInformationToolStripMenuItem");
            this.withSampleInformationToolStripMenuItem.Click += new System.EventHandler(this.SendToRunningQueueToolStripMenuItemClick);
            // 
            // withoutSampleInfoToolStripMenuItem
            // 
            this.withoutSampleInfoToolStripMenuItem.Name = "withoutSampleInfoToolStripMenuItem";
            resources.ApplyResources(this.withoutSampleInfoToolStripMenuItem, "withoutSampleInfoToolStripMenuItem");
            this.withoutSampleInfoToolStripMenuItem.Click += new System.EventHandler(this.SendToRunningQueueToolStripMenuItemClick);
            // 
            // sendToDesignViewToolStripMenuItem
            // 
            this.sendToDesignViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withSampleInformatonToolStripMenuItem,
            this.withoutSampleInformationToolStripMenuItem});
            this.sendToDesignViewToolStripMenuItem.Name = "sendToDesignViewToolStripMenuItem";
            resources.ApplyResources(this.sendToDesignViewToolStripMenuItem, "sendToDesignViewToolStripMenuItem");
            // 
            // withSampleInformatonToolStripMenuItem
            // 
            this.withSampleInformatonToolStripMenuItem.Name = "withSampleInformatonToolStripMenuItem";
            resources.ApplyResources(this.withSampleInformatonToolStripMenuItem, "withSampleInformatonToolStripMenuItem");
            this.withSampleInformatonToolStripMenuItem.Click += new System.EventHandler(this.SendToDesignViewToolStripMenuItemClick);
            // 
            // withoutSampleInformationToolStripMenuItem
            // 
            this.withoutSampleInformationToolStripMenuItem.Name = "withoutSampleInformationToolStripMenuItem";
            resources.ApplyResources(this.withoutSampleInformationToolStripMenuItem, "withoutSampleInformationToolStripMenuItem");
            this.withoutSampleInformationToolStripMenuItem.Click += new System.EventHandler(this.SendToDesignViewToolStripMenuItemClick);
            // 
            // saveToMyFavoritesToolStripMenuItem
            // 
            this.saveToMyFavoritesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.withSampleInformationToolStripMenuItem1,
            this.withoutSampleInformationToolStripMenuItem1});
            this.saveToMyFavoritesToolStripMenuItem.Name = "saveToMyFavoritesToolStripMenuItem";
            resources.ApplyResources(this.saveToMyFavoritesToolStripMenuItem, "saveToMyFavoritesToolStripMenuItem");
            // 
            // withSampleInformationToolStripMenuItem1
            // 
            this.withSampleInformationToolStripMenuItem1.Name = "withSampleInformationToolStripMenuItem1";
            resources.ApplyResources(this.withSampleInformationToolStripMenuItem1, "withSampleInformationToolStripMenuItem1");
            this.withSampleInformationToolStripMenuItem1.Click += new System.EventHandler(this.SaveToMyFavoritesToolStripMenuItemClick);
            // 
            // withoutSampleInformationToolStripMenuItem1
            // 
            this.withoutSampleInformationToolStripMenuItem1.Name = "withoutSampleInformationToolStripMenuItem1";
            resources.ApplyResources(this.withoutSampleInformationToolStripMenuItem1, "withoutSampleInformationToolStripMenuItem1");
            this.withoutSampleInformationToolStripMenuItem1.Click += new System.EventHandler(this.SaveToMyFavoritesToolStripMenuItemClick);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripMenuItemShowProcedureToolWindow
            // 
            this.toolStripMenuItemShowProcedureToolWindow.Name = "toolStripMenuItemShowProcedureToolWindow";
            resources.ApplyResources(this.toolStripMenuItemShowProcedureToolWindow, "toolStripMenuItemShowProcedureToolWindow");
            this.toolStripMenuItemShowProcedureToolWindow.Click += new System.EventHandler(this.ToolStripMenuItemShowProcedureToolWindowClick);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // customizeColumnsToolStripMenuItem
            // 
            this.customizeColumnsToolStripMenuItem.Name = "customizeColumnsToolStripMenuItem";
            resources.ApplyResources(this.customizeColumnsToolStripMenuItem, "customizeColumnsToolStripMenuItem");
            this.customizeColumnsToolStripMenuItem.Click += new System.EventHandler(this.CustomizeColumnsToolStripMenuItemClick);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.OnShowTableViewProperties);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSplitButtonNoFilter,
            this.toolStripButtonRefresh,
            this.toolStripButtonViews,
            this.toolStripSeparator1,
            this.toolStripButton1,
            this.toolStripTextBoxSearch,
            this.toolStripLabel1,
            this.toolStripHistorySources,
            this.toolStripThisHistorySource,
            this.toolStripSeparator4,
            this.toolStripOpenUnarchivedFiles,
            this.comboOfflineFileTypeSelector});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripSplitButtonNoFilter
            // 
            this.toolStripSplitButtonNoFilter.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripSplitButtonNoFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemFilterInRow,
            this.ToolStripMenuItemfilterInHeader,
            this.toolStripSeparator2,
            this.refinedSearchToolStripMenuItem});
            this.toolStripSplitButtonNoFilter.Image = CalroVex.ThermalResources.Properties.Resources.funnel_delete;
            resources.ApplyResources(this.toolStripSplitButtonNoFilter, "toolStripSplitButtonNoFilter");
            this.toolStripSplitButtonNoFilter.Name = "toolStripSplitButtonNoFilter";
            this.toolStripSplitButtonNoFilter.TextDirection = System.Windows.Forms.ToolStripTextDirection.Horizontal;
            this.toolStripSplitButtonNoFilter.ButtonClick += new System.EventHandler(this.OnClickFilterReset);
            // 
            // toolStripMenuItemFilterInRow
            // 
            this.toolStripMenuItemFilterInRow.CheckOnClick = true;
            this.toolStripMenuItemFilterInRow.Image = CalroVex.ThermalResources.Properties.Resources.funnel_edit;
            this.toolStripMenuItemFilterInRow.Name = "toolStripMenuItemFilterInRow";
            resources.ApplyResources(this.toolStripMenuItemFilterInRow, "toolStripMenuItemFilterInRow");
            this.toolStripMenuItemFilterInRow.Click += new System.EventHandler(this.OnClickFilterInRowButton);
            // 
            // ToolStripMenuItemfilterInHeader
            // 
            this.ToolStripMenuItemfilterInHeader.Checked = true;
            this.ToolStripMenuItemfilterInHeader.CheckOnClick = true;
            this.ToolStripMenuItemfilterInHeader.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ToolStripMenuItemfilterInHeader.Image = CalroVex.ThermalResources.Properties.Resources.funnel;
            this.ToolStripMenuItemfilterInHeader.Name = "ToolStripMenuItemfilterInHeader";
            resources.ApplyResources(this.ToolStripMenuItemfilterInHeader, "ToolStripMenuItemfilterInHeader");
            this.ToolStripMenuItemfilterInHeader.Click += new System.EventHandler(this.OnClickFilterInHeaderButton);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // refinedSearchToolStripMenuItem
            // 
            this.refinedSearchToolStripMenuItem.CheckOnClick = true;
            this.refinedSearchToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.sort_descending;
            this.refinedSearchToolStripMenuItem.Name = "refinedSearchToolStripMenuItem";
            resources.ApplyResources(this.refinedSearchToolStripMenuItem, "refinedSearchToolStripMenuItem");
            this.refinedSearchToolStripMenuItem.Click += new System.EventHandler(this.OnClickRefinedSearch);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Image = CalroVex.ThermalResources.Properties.Resources.refresh;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.OnClickRefresh);
            // 
            // toolStripButtonViews
            // 
            this.toolStripButtonViews.CheckOnClick = true;
            this.toolStripButtonViews.Image = CalroVex.ThermalResources.Properties.Resources.text_rich_colored;
            resources.ApplyResources(this.toolStripButtonViews, "toolStripButtonViews");
            this.toolStripButtonViews.Name = "toolStripButtonViews";
            this.toolStripButtonViews.Click += new System.EventHandler(this.OnToggleView);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton1.Image = CalroVex.ThermalResources.Properties.Resources.funnel_delete;
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.OnClickFilterReset);
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            resources.ApplyResources(this.toolStripTextBoxSearch, "toolStripTextBoxSearch");
            this.toolStripTextBoxSearch.TextChanged += new System.EventHandler(this.OnSearchTextChanged);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripHistorySources
            // 
            this.toolStripHistorySources.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripHistorySources.Image = CalroVex.ThermalResources.Properties.Resources.data_copy;
            resources.ApplyResources(this.toolStripHistorySources, "toolStripHistorySources");
            this.toolStripHistorySources.Name = "toolStripHistorySources";
            this.toolStripHistorySources.Click += new System.EventHandler(this.ToolStripHistorySourceClick);
            // 
            // toolStripThisHistorySource
            // 
            this.toolStripThisHistorySource.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripThisHistorySource.Image = CalroVex.ThermalResources.Properties.Resources.data_connection;
            resources.ApplyResources(this.toolStripThisHistorySource, "toolStripThisHistorySource");
            this.toolStripThisHistorySource.Name = "toolStripThisHistorySource";
            this.toolStripThisHistorySource.Click += new System.EventHandler(this.ToolStripThisHistorySourceClick);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripOpenUnarchivedFiles
            // 
            this.toolStripOpenUnarchivedFiles.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripOpenUnarchivedFiles.Image = CalroVex.ThermalResources.Properties.Resources.folder;
            resources.ApplyResources(this.toolStripOpenUnarchivedFiles, "toolStripOpenUnarchivedFiles");
            this.toolStripOpenUnarchivedFiles.Name = "toolStripOpenUnarchivedFiles";
            this.toolStripOpenUnarchivedFiles.Click += new System.EventHandler(this.OnOpenUnarchivedFiles);
            // 
            // comboOfflineFileTypeSelector
            // 
            this.comboOfflineFileTypeSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOfflineFileTypeSelector.Items.AddRange(new object[] {
            resources.GetString("comboOfflineFileTypeSelector.Items")});
            this.comboOfflineFileTypeSelector.Name = "comboOfflineFileTypeSelector";
            resources.ApplyResources(this.comboOfflineFileTypeSelector, "comboOfflineFileTypeSelector");
            this.comboOfflineFileTypeSelector.SelectedIndexChanged += new System.EventHandler(this.OnOfflineFilterChanged);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.OnTimer);
            // 
            // ultraNavigationBar1
            // 
            resources.ApplyResources(this.ultraNavigationBar1, "ultraNavigationBar1");
            this.ultraNavigationBar1.Name = "ultraNavigationBar1";
            this.ultraNavigationBar1.NonAutoSizeHeight = 24;
            this.ultraNavigationBar1.InitializeLocations += new Infragistics.Win.Misc.UltraWinNavigationBar.InitializeLocationsHandler(this.UltraNavigationBar1InitializeLocations);
            this.ultraNavigationBar1.SelectedLocationChanged += new Infragistics.Win.Misc.UltraWinNavigationBar.SelectedLocationChangedHandler(this.UltraNavigationBar1SelectedLocationChanged);
            // 
            // TAHistoryView_Fill_Panel
            // 
            this.TAHistoryView_Fill_Panel.Controls.Add(this.ultraNavigationBar1);
            this.TAHistoryView_Fill_Panel.Controls.Add(this.ultraGrid1);
            this.TAHistoryView_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.TAHistoryView_Fill_Panel, "TAHistoryView_Fill_Panel");
            this.TAHistoryView_Fill_Panel.Name = "TAHistoryView_Fill_Panel";
            // 
            // lblNumFound
            // 
            resources.ApplyResources(this.lblNumFound, "lblNumFound");
            this.lblNumFound.BackColor = System.Drawing.Color.Transparent;
            this.lblNumFound.Name = "lblNumFound";
            // 
            // _TAHistoryView_Toolbars_Dock_Area_Left
            // 
            this._TAHistoryView_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TAHistoryView_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._TAHistoryView_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._TAHistoryView_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._TAHistoryView_Toolbars_Dock_Area_Left, "_TAHistoryView_Toolbars_Dock_Area_Left");
            this._TAHistoryView_Toolbars_Dock_Area_Left.Name = "_TAHistoryView_Toolbars_Dock_Area_Left";
            this._TAHistoryView_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.DockWithinContainerBaseType = typeof(System.Windows.Forms.Form);
            controlContainerTool1.ControlName = "ultraNavigationBar1";
            controlContainerTool1.InstanceProps.Width = 805;
            this.ultraToolbarsManager1.NavigationToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            controlContainerTool1});
            this.ultraToolbarsManager1.NavigationToolbar.Visible = true;
            this.ultraToolbarsManager1.SettingsKey = "";
            this.ultraToolbarsManager1.ToolbarSettings.FillEntireRow = Infragistics.Win.DefaultableBoolean.True;
            controlContainerTool2.ControlName = "ultraNavigationBar1";
            controlContainerTool2.SharedPropsInternal.Caption = resources.GetString("resource.Caption");
            controlContainerTool2.SharedPropsInternal.Spring = true;
            controlContainerTool2.SharedPropsInternal.Width = 805;
            this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            controlContainerTool2});
            this.ultraToolbarsManager1.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.ultraToolbarsManager1.Visible = false;
            this.ultraToolbarsManager1.AfterNavigation += new Infragistics.Win.UltraWinToolbars.AfterNavigationEventHandler(this.UltraToolbarsManager1AfterNavigation);
            // 
            // _TAHistoryView_Toolbars_Dock_Area_Right
            // 
            this._TAHistoryView_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TAHistoryView_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._TAHistoryView_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._TAHistoryView_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._TAHistoryView_Toolbars_Dock_Area_Right, "_TAHistoryView_Toolbars_Dock_Area_Right");
            this._TAHistoryView_Toolbars_Dock_Area_Right.Name = "_TAHistoryView_Toolbars_Dock_Area_Right";
            this._TAHistoryView_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _TAHistoryView_Toolbars_Dock_Area_Top
            // 
            this._TAHistoryView_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TAHistoryView_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._TAHistoryView_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._TAHistoryView_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._TAHistoryView_Toolbars_Dock_Area_Top, "_TAHistoryView_Toolbars_Dock_Area_Top");
            this._TAHistoryView_Toolbars_Dock_Area_Top.Name = "_TAHistoryView_Toolbars_Dock_Area_Top";
            this._TAHistoryView_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _TAHistoryView_Toolbars_Dock_Area_Bottom
            // 
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this._TAHistoryView_Toolbars_Dock_Area_Bottom, "_TAHistoryView_Toolbars_Dock_Area_Bottom");
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.Name = "_TAHistoryView_Toolbars_Dock_Area_Bottom";
            this._TAHistoryView_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // tooltipProvider
            // 
            this.tooltipProvider.AutoPopDelay = 5000;
            this.tooltipProvider.InitialDelay = 1000;
            this.tooltipProvider.ReshowDelay = 1000;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Date Time");
            this.imageList1.Images.SetKeyName(1, "Project");
            this.imageList1.Images.SetKeyName(2, "Operator");
            this.imageList1.Images.SetKeyName(3, "Sample Name");
            this.imageList1.Images.SetKeyName(4, "Procedure Name");
            this.imageList1.Images.SetKeyName(5, "Pan Type");
            this.imageList1.Images.SetKeyName(6, "Mode");
            this.imageList1.Images.SetKeyName(7, "Test Type");
            this.imageList1.Images.SetKeyName(8, "File Path");
            // 
            // HistorySyncronizeThread
            // 
            this.HistorySyncronizeThread.WorkerReportsProgress = true;
            this.HistorySyncronizeThread.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SysnchronizationThreadDoWork);
            this.HistorySyncronizeThread.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.SysnchronizationThreadProgressChanged);
            // 
            // TAHistoryView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TAHistoryView_Fill_Panel);
            this.Controls.Add(this.lblNumFound);
            this.Controls.Add(this._TAHistoryView_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._TAHistoryView_Toolbars_Dock_Area_Right);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this._TAHistoryView_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._TAHistoryView_Toolbars_Dock_Area_Top);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "TAHistoryView";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.VisibleChanged += new System.EventHandler(this.TAHistoryViewVisibleChanged);
            this.Click += new System.EventHandler(this.OnClickFilterInHeaderButton);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.contextMenu1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNavigationBar1)).EndInit();
            this.TAHistoryView_Fill_Panel.ResumeLayout(false);
            this.TAHistoryView_Fill_Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private CalroVex.Utils.ToolStripNoDrag toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefresh;
        private System.Windows.Forms.ToolStripButton toolStripButtonViews;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBoxSearch;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButtonNoFilter;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemFilterInRow;
        private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemfilterInHeader;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Panel TAHistoryView_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TAHistoryView_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TAHistoryView_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TAHistoryView_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TAHistoryView_Toolbars_Dock_Area_Bottom;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem refinedSearchToolStripMenuItem;
        private System.Windows.Forms.Label lblNumFound;
        private System.Windows.Forms.ContextMenuStrip contextMenu1;
        private System.Windows.Forms.ToolStripMenuItem openInResultsPane;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripMenuItem sendToRunningQueueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendToDesignViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem customizeColumnsToolStripMenuItem;
        private System.Windows.Forms.ToolTip tooltipProvider;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowProcedureToolWindow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripMenuItem saveToMyFavoritesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyFile;
        private System.Windows.Forms.ToolStripButton toolStripHistorySources;
        private System.Windows.Forms.ToolStripButton toolStripThisHistorySource;
        private System.Windows.Forms.ToolStripMenuItem withSampleInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withoutSampleInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withSampleInformatonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withoutSampleInformationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem withSampleInformationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem withoutSampleInformationToolStripMenuItem1;
        internal System.ComponentModel.BackgroundWorker HistorySyncronizeThread;
        private System.Windows.Forms.ToolStripMenuItem calibrationToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem tZeroToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem temperatureCellConstantToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem heatCapacityToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem TGATemperatureToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripOpenUnarchivedFiles;
        private System.Windows.Forms.ToolStripComboBox comboOfflineFileTypeSelector;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        internal Infragistics.Win.UltraWinToolbars.UltraToolbarsManager ultraToolbarsManager1;
        internal Infragistics.Win.Misc.UltraNavigationBar ultraNavigationBar1;
    }
}
