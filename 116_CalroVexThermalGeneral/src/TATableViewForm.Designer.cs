#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using CalroVex.Utils;
using CalroVex.UIComponents;

using CalroVex;
using CalroVex.Common;
using CalroVex.PublicInterfaces;

using CalroVex.ThermalCommon;
using CalroVex.ThermalCommonUI;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using CalroVex.ThermalResources;
using CalroVex.Common.QuadaRio;

#endregion

namespace CalroVex.ThermalGeneral
{
    #region TATableViewForm

    public partial class TATableViewForm : Form, ITATableView
    {
        /// <summary>
        /// Bound through DataMember "TableView". New rows can't be added in the grid itself, so
        /// runs are added only through the append and insert commands.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        /// <summary>
        /// Holds the toolbar buttons. Its VisibleChanged event is wired to OnFormVisibleChanged, so
        /// showing or hiding the toolbar runs that handler.
        /// </summary>
        private CalroVex.Utils.ToolStripNoDrag toolStrip1;
        private ToolStripButton btnStart;
        private ToolStripSeparator toolStripSeparator1;
        private System.ComponentModel.IContainer components;
        private ToolStripButton btnClearAll;
        private ToolStripButton btnOpenSequenceFromFile;
        private ToolStripButton btnSaveSequenceToFile;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btnAppend;
        /// <summary>
        /// Row commands here have their own Click handlers, separate from the toolbar's
        /// OnClickButton path. A change to an action must be made on both paths. Every item click
        /// also raises OnContextMenuItemClicked.
        /// </summary>
        private ContextMenuStrip RowMenuStrip;
        private ToolStripMenuItem resetSequenceToolStripMenuItem;
        private ToolStripMenuItem openSequenceFileToolStripMenuItem;
        private ToolStripMenuItem saveToFileToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripMenuItem appendARunToolStripMenuItem;
        private ToolStripMenuItem insertARunToolStripMenuItem;
        private ToolStripMenuItem deleteARunToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripMenuItem copyRunsToolStripMenuItem;
        private ToolStripMenuItem pasteRunsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ContextMenuStrip ColumnMenuStrip;
        private ToolStripMenuItem clearColumnToolStripMenuItem;
        private ToolStripMenuItem hideTheColumnToolStripMenuItem;
        private ToolStripMenuItem customizeColumnsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator31;
        private ToolStripButton btnInsert;
        private ToolStripButton btnDelete;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btnMoveUp;
        private ToolStripButton btnMoveDown;
        private ToolTip tooltipProvider;
        /// <summary>
        /// Cell menu for method and signal editing, fill up or down, and apply to all rows.
        /// OnCellContextMenuOpening runs before it is shown.
        /// </summary>
        private ContextMenuStrip CellMenuStrip;
        private ToolStripMenuItem EditMethodToolStripMenuItem;
        private ToolStripMenuItem editStroredSignalsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem filldownSelectedDataToolStripMenuItem;
        private ToolStripMenuItem fillupSelectedDataToolStripMenuItem;
        private ToolStripMenuItem filldownIncrementPanNumberToolStripMenuItem;
        private ToolStripMenuItem fillupAndDecrementToolStripMenuItem;
        private ToolStripMenuItem applyToAllRowsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem propertiesToolStripMenuItem;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;

        /// <summary>
        /// Designer-generated layout for the grid, toolbar and four context menus. Every toolbar
        /// button sends its Click to the one handler OnClickButton, and each button's Tag holds its
        /// own name. A new or renamed button therefore needs a unique Tag that the handler
        /// recognises.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TATableViewForm));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.RowMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.resetSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSequenceFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.appendARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteARunToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.copyRunsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteRunsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tooltipProvider = new System.Windows.Forms.ToolTip(this.components);
            this.ColumnMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideTheColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
            this.customizeColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CellMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.EditMethodToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editStroredSignalsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.filldownSelectedDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fillupSelectedDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.filldownIncrementPanNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fillupAndDecrementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.applyToAllRowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new CalroVex.Utils.ToolStripNoDrag();
            this.btnStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnClearAll = new System.Windows.Forms.ToolStripButton();
            this.btnOpenSequenceFromFile = new System.Windows.Forms.ToolStripButton();
            this.btnSaveSequenceToFile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnAppend = new System.Windows.Forms.ToolStripButton();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMoveUp = new System.Windows.Forms.ToolStripButton();
            this.btnMoveDown = new System.Windows.Forms.ToolStripButton();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            this.RowMenuStrip.SuspendLayout();
            this.ColumnMenuStrip.SuspendLayout();
            this.CellMenuStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid1
            // 
            this.ultraGrid1.AllowDrop = true;
            resources.ApplyResources(this.ultraGrid1, "ultraGrid1");
            this.ultraGrid1.DataMember = "TableView";
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BackColor2 = System.Drawing.Color.FromArgb(216, 233, 255);
            appearance1.BackGradientStyle = Infragistics.Win.GradientStyle.ForwardDiagonal;
            this.ultraGrid1.DisplayLayout.Appearance = appearance1;
            appearance2.BackColor = System.Drawing.SystemColors.Window;
            this.ultraGrid1.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance = appearance2;
            this.ultraGrid1.DisplayLayout.GroupByBox.Hidden = true;
            this.ultraGrid1.DisplayLayout.InterBandSpacing = 10;
            this.ultraGrid1.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.ultraGrid1.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.WithinGroup;
            this.ultraGrid1.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid1.DisplayLayout.Override.CardAreaAppearance = appearance3;
            this.ultraGrid1.DisplayLayout.Override.ColumnSizingArea = Infragistics.Win.UltraWinGrid.ColumnSizingArea.HeadersOnly;
            this.ultraGrid1.DisplayLayout.Override.FixedRowIndicator = Infragistics.Win.UltraWinGrid.FixedRowIndicator.None;
            this.ultraGrid1.DisplayLayout.Override.FixedRowSortOrder = Infragistics.Win.UltraWinGrid.FixedRowSortOrder.Sorted;
            appearance4.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance4.FontData.Name = resources.GetString("resource.Name");
            appearance4.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid1.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.ultraGrid1.DisplayLayout.Override.RowAlternateAppearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.ultraGrid1.DisplayLayout.Override.RowAppearance = appearance6;
            this.ultraGrid1.DisplayLayout.Override.RowFilterAction = Infragistics.Win.UltraWinGrid.RowFilterAction.HideFilteredOutRows;
            appearance7.BackColor = System.Drawing.Color.FromArgb(61, 149, 255);
            appearance7.BackColor2 = System.Drawing.Color.FromArgb(1, 68, 208);
            appearance7.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance7.ImageHAlign = Infragistics.Win.HAlign.Right;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorAppearance = appearance7;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorHeaderStyle = Infragistics.Win.UltraWinGrid.RowSelectorHeaderStyle.SeparateElement;
            this.ultraGrid1.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.Override.RowSelectorWidth = 12;
            this.ultraGrid1.DisplayLayout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;
            this.ultraGrid1.DisplayLayout.Override.RowSpacingBefore = 2;
            appearance8.BackColor = System.Drawing.Color.FromArgb(129, 169, 226);
            appearance8.BackColor2 = System.Drawing.Color.FromArgb(221, 235, 254);
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance8.ForeColor = System.Drawing.Color.Black;
            this.ultraGrid1.DisplayLayout.Override.SelectedRowAppearance = appearance8;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Extended;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            this.ultraGrid1.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.SingleAutoDrag;
            this.ultraGrid1.DisplayLayout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            this.ultraGrid1.DisplayLayout.Override.TipStyleScroll = Infragistics.Win.UltraWinGrid.TipStyle.Show;
            this.ultraGrid1.DisplayLayout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid1.DisplayLayout.RowConnectorColor = System.Drawing.Color.FromArgb(1, 68, 208);
            this.ultraGrid1.DisplayLayout.RowConnectorStyle = Infragistics.Win.UltraWinGrid.RowConnectorStyle.Solid;
            this.ultraGrid1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ultraGrid1.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGrid1.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid1.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.ultraGrid1.Name = "ultraGrid1";
            this.tooltipProvider.SetToolTip(this.ultraGrid1, resources.GetString("ultraGrid1.ToolTip"));
            this.ultraGrid1.AfterCellActivate += new System.EventHandler(this.OnAfterCellActivate);
            this.ultraGrid1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.OnInitializeLayout);
            this.ultraGrid1.AfterRowActivate += new System.EventHandler(this.OnAfterRowActived);
            this.ultraGrid1.AfterRowResize += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.OnAfterRowResize);
            this.ultraGrid1.BeforeRowActivate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.OnBeforeRowActive);
            this.ultraGrid1.AfterCellListCloseUp += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.OnAfterCellListCloseUp);
            this.ultraGrid1.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.OnAfterSelectChange);
            this.ultraGrid1.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.OnBeforeCellActivate);
            this.ultraGrid1.BeforeCellListDropDown += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.OnBeforeCellListDropDown);
            this.ultraGrid1.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.ultraGrid1_BeforeExitEditMode);
            this.ultraGrid1.SelectionDrag += new System.ComponentModel.CancelEventHandler(this.OnSelectionDrag);
            this.ultraGrid1.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.ultraGrid1_BeforeCellUpdate);
            this.ultraGrid1.ClickCell += new Infragistics.Win.UltraWinGrid.ClickCellEventHandler(this.OnClickCell);
            this.ultraGrid1.DoubleClickHeader += new Infragistics.Win.UltraWinGrid.DoubleClickHeaderEventHandler(this.OnDoubleClickHeader);
            this.ultraGrid1.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.OnAfterColPosChanged);
            this.ultraGrid1.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.OnMouseEnterElement);
            this.ultraGrid1.VisibleChanged += new System.EventHandler(this.OnGridVisible);
            this.ultraGrid1.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.ultraGrid1.DragOver += new System.Windows.Forms.DragEventHandler(this.OnDragOver);
            this.ultraGrid1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnUltraGridKeyDown);
            this.ultraGrid1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ultraGrid1_MouseClick);
            this.ultraGrid1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
            this.ultraGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.ultraGrid1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.ultraGrid1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // RowMenuStrip
            // 
            this.RowMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetSequenceToolStripMenuItem,
            this.openSequenceFileToolStripMenuItem,
            this.saveToFileToolStripMenuItem,
            this.toolStripSeparator21,
            this.appendARunToolStripMenuItem,
            this.insertARunToolStripMenuItem,
            this.deleteARunToolStripMenuItem,
            this.toolStripSeparator22,
            this.copyRunsToolStripMenuItem,
            this.pasteRunsToolStripMenuItem,
            this.toolStripSeparator23,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem});
            this.RowMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this.RowMenuStrip, "RowMenuStrip");
            this.RowMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnContextMenuStripOpening);
            this.RowMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.OnContextMenuItemClicked);
            // 
            // resetSequenceToolStripMenuItem
            // 
            this.resetSequenceToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
            this.resetSequenceToolStripMenuItem.Name = "resetSequenceToolStripMenuItem";
            resources.ApplyResources(this.resetSequenceToolStripMenuItem, "resetSequenceToolStripMenuItem");
            this.resetSequenceToolStripMenuItem.Click += new System.EventHandler(this.OnResetASequence);
            // 
            // openSequenceFileToolStripMenuItem
            // 
            this.openSequenceFileToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.folder_out;
            this.openSequenceFileToolStripMenuItem.Name = "openSequenceFileToolStripMenuItem";
            resources.ApplyResources(this.openSequenceFileToolStripMenuItem, "openSequenceFileToolStripMenuItem");
            this.openSequenceFileToolStripMenuItem.Click += new System.EventHandler(this.OnLoadASequenceFromFile);
            // 
            // saveToFileToolStripMenuItem
            // 
            this.saveToFileToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.disk_yellow;
            this.saveToFileToolStripMenuItem.Name = "saveToFileToolStripMenuItem";
            resources.ApplyResources(this.saveToFileToolStripMenuItem, "saveToFileToolStripMenuItem");
            this.saveToFileToolStripMenuItem.Click += new System.EventHandler(this.OnSaveASequenceToFile);
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            resources.ApplyResources(this.toolStripSeparator21, "toolStripSeparator21");
            // 
            // appendARunToolStripMenuItem
            // 
            this.appendARunToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.row_app;
            this.appendARunToolStripMenuItem.Name = "appendARunToolStripMenuItem";
            resources.ApplyResources(this.appendARunToolStripMenuItem, "appendARunToolStripMenuItem");
            this.appendARunToolStripMenuItem.Click += new System.EventHandler(this.OnAppendAProcedure);
            // 
            // insertARunToolStripMenuItem
            // 
            this.insertARunToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.row_add;
            this.insertARunToolStripMenuItem.Name = "insertARunToolStripMenuItem";
            resources.ApplyResources(this.insertARunToolStripMenuItem, "insertARunToolStripMenuItem");
            this.insertARunToolStripMenuItem.Click += new System.EventHandler(this.OnInsertProcedure);
            // 
            // deleteARunToolStripMenuItem
            // 
            this.deleteARunToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.table_delete;
            this.deleteARunToolStripMenuItem.Name = "deleteARunToolStripMenuItem";
            resources.ApplyResources(this.deleteARunToolStripMenuItem, "deleteARunToolStripMenuItem");
            this.deleteARunToolStripMenuItem.Click += new System.EventHandler(this.OnDeleteProcedure);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            resources.ApplyResources(this.toolStripSeparator22, "toolStripSeparator22");
            // 
            // copyRunsToolStripMenuItem
            // 
            this.copyRunsToolStripMenuItem.Name = "copyRunsToolStripMenuItem";
            resources.ApplyResources(this.copyRunsToolStripMenuItem, "copyRunsToolStripMenuItem");
            this.copyRunsToolStripMenuItem.Click += new System.EventHandler(this.OnCopyRuns);
            // 
            // pasteRunsToolStripMenuItem
            // 
            this.pasteRunsToolStripMenuItem.Name = "pasteRunsToolStripMenuItem";
            resources.ApplyResources(this.pasteRunsToolStripMenuItem, "pasteRunsToolStripMenuItem");
            this.pasteRunsToolStripMenuItem.Click += new System.EventHandler(this.OnPasteRuns);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            resources.ApplyResources(this.toolStripSeparator23, "toolStripSeparator23");
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.arrow_up_green1;
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.OnMoveSelectionUp);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Image = CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.OnMoveSelectionDown);
            // 
            // tooltipProvider
            // 
            this.tooltipProvider.AutoPopDelay = 5000;
            this.tooltipProvider.InitialDelay = 1000;
            this.tooltipProvider.ReshowDelay = 1000;
            this.tooltipProvider.Popup += new System.Windows.Forms.PopupEventHandler(this.OnTooltipPopup);
            // 
            // ColumnMenuStrip
            // 
            this.ColumnMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearColumnToolStripMenuItem,
            this.hideTheColumnToolStripMenuItem,
            this.toolStripSeparator31,
            this.customizeColumnsToolStripMenuItem});
            this.ColumnMenuStrip.Name = "ColumnMenuStrip";
            resources.ApplyResources(this.ColumnMenuStrip, "ColumnMenuStrip");
            this.ColumnMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ColumnMenuStrip_Opening);
            // 
            // clearColumnToolStripMenuItem
            // 
            this.clearColumnToolStripMenuItem.Name = "clearColumnToolStripMenuItem";
            resources.ApplyResources(this.clearColumnToolStripMenuItem, "clearColumnToolStripMenuItem");
            this.clearColumnToolStripMenuItem.Click += new System.EventHandler(this.OnClearDataInColumn);
            // 
            // hideTheColumnToolStripMenuItem
            // 
            this.hideTheColumnToolStripMenuItem.Name = "hideTheColumnToolStripMenuItem";
            resources.ApplyResources(this.hideTheColumnToolStripMenuItem, "hideTheColumnToolStripMenuItem");
            this.hideTheColumnToolStripMenuItem.Click += new System.EventHandler(this.OnHideColumns);
            // 
            // toolStripSeparator31
            // 
            this.toolStripSeparator31.Name = "toolStripSeparator31";
            resources.ApplyResources(this.toolStripSeparator31, "toolStripSeparator31");
            // 
            // customizeColumnsToolStripMenuItem
            // 
            this.customizeColumnsToolStripMenuItem.Name = "customizeColumnsToolStripMenuItem";
            resources.ApplyResources(this.customizeColumnsToolStripMenuItem, "customizeColumnsToolStripMenuItem");
            this.customizeColumnsToolStripMenuItem.Click += new System.EventHandler(this.OnCustmizeColmuns);
            // 
            // CellMenuStrip
            // 
            this.CellMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EditMethodToolStripMenuItem,
            this.editStroredSignalsToolStripMenuItem,
            this.toolStripSeparator11,
            this.filldownSelectedDataToolStripMenuItem,
            this.fillupSelectedDataToolStripMenuItem,
            this.filldownIncrementPanNumberToolStripMenuItem,
            this.fillupAndDecrementToolStripMenuItem,
            this.applyToAllRowsToolStripMenuItem,
            this.toolStripSeparator7,
            this.propertiesToolStripMenuItem});
            this.CellMenuStrip.Name = "CellMenuStrip";
            resources.ApplyResources(this.CellMenuStrip, "CellMenuStrip");
            this.CellMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.OnCellContextMenuOpening);
            // 
            // EditMethodToolStripMenuItem
            // 
            this.EditMethodToolStripMenuItem.Name = "EditMethodToolStripMenuItem";
            resources.ApplyResources(this.EditMethodToolStripMenuItem, "EditMethodToolStripMenuItem");
            this.EditMethodToolStripMenuItem.Click += new System.EventHandler(this.OnEditMethod);
            // 
            // editStroredSignalsToolStripMenuItem
            // 
            this.editStroredSignalsToolStripMenuItem.Name = "editStroredSignalsToolStripMenuItem";
            resources.ApplyResources(this.editStroredSignalsToolStripMenuItem, "editStroredSignalsToolStripMenuItem");
            this.editStroredSignalsToolStripMenuItem.Click += new System.EventHandler(this.OnEditSignals);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // filldownSelectedDataToolStripMenuItem
            // 
            this.filldownSelectedDataToolStripMenuItem.Name = "filldownSelectedDataToolStripMenuItem";
            resources.ApplyResources(this.filldownSelectedDataToolStripMenuItem, "filldownSelectedDataToolStripMenuItem");
            this.filldownSelectedDataToolStripMenuItem.Click += new System.EventHandler(this.OnFillDown);
            // 
            // fillupSelectedDataToolStripMenuItem
            // 
            this.fillupSelectedDataToolStripMenuItem.Name = "fillupSelectedDataToolStripMenuItem";
            resources.ApplyResources(this.fillupSelectedDataToolStripMenuItem, "fillupSelectedDataToolStripMenuItem");
            this.fillupSelectedDataToolStripMenuItem.Click += new System.EventHandler(this.OnFillUp);
            // 
            // filldownIncrementPanNumberToolStripMenuItem
            // 
            this.filldownIncrementPanNumberToolStripMenuItem.Name = "filldownIncrementPanNumberToolStripMenuItem";
            resources.ApplyResources(this.filldownIncrementPanNumberToolStripMenuItem, "filldownIncrementPanNumberToolStripMenuItem");
            this.filldownIncrementPanNumberToolStripMenuItem.Click += new System.EventHandler(this.filldownIncrementPanNumberToolStripMenuItem_Click);
            // 
            // fillupAndDecrementToolStripMenuItem
            // 
            this.fillupAndDecrementToolStripMenuItem.Name = "fillupAndDecrementToolStripMenuItem";
            resources.ApplyResources(this.fillupAndDecrementToolStripMenuItem, "fillupAndDecrementToolStripMenuItem");
            this.fillupAndDecrementToolStripMenuItem.Click += new System.EventHandler(this.fillupAndDecrementToolStripMenuItem_Click);
            // 
            // applyToAllRowsToolStripMenuItem
            // 
            this.applyToAllRowsToolStripMenuItem.Name = "applyToAllRowsToolStripMenuItem";
            resources.ApplyResources(this.applyToAllRowsToolStripMenuItem, "applyToAllRowsToolStripMenuItem");
            this.applyToAllRowsToolStripMenuItem.Click += new System.EventHandler(this.OnApplyToAllRows);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            resources.ApplyResources(this.propertiesToolStripMenuItem, "propertiesToolStripMenuItem");
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.OnShowTableViewProperties);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStart,
            this.toolStripSeparator1,
            this.btnClearAll,
            this.btnOpenSequenceFromFile,
            this.btnSaveSequenceToFile,
            this.toolStripSeparator2,
            this.btnAppend,
            this.btnInsert,
            this.btnDelete,
            this.toolStripSeparator4,
            this.btnMoveUp,
            this.btnMoveDown});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.VisibleChanged += new System.EventHandler(this.OnFormVisibleChanged);
            // 
            // btnStart
            // 
            this.btnStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Image = CalroVex.ThermalResources.Properties.Resources.start1;
            this.btnStart.Name = "btnStart";
            this.btnStart.Tag = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // btnClearAll
            // 
            this.btnClearAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnClearAll.Image = CalroVex.ThermalResources.Properties.Resources.document_plain_new1;
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Tag = "btnClearAll";
            this.btnClearAll.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnOpenSequenceFromFile
            // 
            this.btnOpenSequenceFromFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnOpenSequenceFromFile.Image = CalroVex.ThermalResources.Properties.Resources.folder_out;
            resources.ApplyResources(this.btnOpenSequenceFromFile, "btnOpenSequenceFromFile");
            this.btnOpenSequenceFromFile.Name = "btnOpenSequenceFromFile";
            this.btnOpenSequenceFromFile.Tag = "btnOpenSequenceFromFile";
            this.btnOpenSequenceFromFile.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnSaveSequenceToFile
            // 
            this.btnSaveSequenceToFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSaveSequenceToFile, "btnSaveSequenceToFile");
            this.btnSaveSequenceToFile.Image = CalroVex.ThermalResources.Properties.Resources.disk_yellow;
            this.btnSaveSequenceToFile.Name = "btnSaveSequenceToFile";
            this.btnSaveSequenceToFile.Tag = "btnSaveSequenceToFile";
            this.btnSaveSequenceToFile.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // btnAppend
            // 
            this.btnAppend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnAppend.Image = CalroVex.ThermalResources.Properties.Resources.row_app;
            resources.ApplyResources(this.btnAppend, "btnAppend");
            this.btnAppend.Name = "btnAppend";
            this.btnAppend.Tag = "btnAppend";
            this.btnAppend.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnInsert.Image = CalroVex.ThermalResources.Properties.Resources.row_add;
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Tag = "btnInsert";
            this.btnInsert.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Image = CalroVex.ThermalResources.Properties.Resources.table_delete;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Tag = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.OnClickButton);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Image = CalroVex.ThermalResources.Properties.Resources.arrow_up_green1;
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Tag = "btnMoveUp";
            this.btnMoveUp.Click += new System.EventHandler(this.OnClickButton);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Image = CalroVex.ThermalResources.Properties.Resources.arrow_down_green1;
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Tag = "btnMoveDown";
            this.btnMoveDown.Click += new System.EventHandler(this.OnClickButton);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStrip1Opening);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            resources.ApplyResources(this.cutToolStripMenuItem, "cutToolStripMenuItem");
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem1_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // TATableViewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.ultraGrid1);
            this.Name = "TATableViewForm";
            this.Load += new System.EventHandler(this.OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            this.RowMenuStrip.ResumeLayout(false);
            this.ColumnMenuStrip.ResumeLayout(false);
            this.CellMenuStrip.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
    #endregion
}
