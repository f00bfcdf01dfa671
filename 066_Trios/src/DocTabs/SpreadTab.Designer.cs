namespace Trios.DocTabs
{
    #region "Imports"

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win;
    using Infragistics.Win.UltraWinGrid;
    using System.ComponentModel;
    using CalroVex.CommonComponents.FormHelper.ScalarView;

    #endregion

    public partial class SpreadTab : ResultsTabBase, CalroVex.Utils.ISelectableView, CalroVex.Utils.IViewPreferences, CalroVex.Utils.IPropertiesView, Infragistics.Win.ISelectionStrategyFilter, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasPointData, CalroVex.Utils.ITextExportSupport, Trios.Spreadsheet.ISpreadsheet, Trios.Spreadsheet.ISpreadsheetStatistics, CalroVex.CommonComponents.ResultsHandler.IHasResultsLog, Trios.Spreadsheet.ISpreadsheetResultsLog, CalroVex.CommonComponents.ResultsHandler.IZoneVariableList, CalroVex.RibbonSupport.ICmdConsumerExtended, CalroVex.Utils.ICmdConsumer, IViewInitialized, CalroVex.Common.RenmeDor.PyThunk.ISpreadsheetHelper
    {
    #region "Events"

    #region "Delegates"
    private delegate void UpdateZoneComboBoxEnabledDelegate(bool enabled);
    private delegate void VariablesChangedDelegate(CalroVex.CommonComponents.General.MultipleEventArgs e);
    private delegate void ViewSettingsChangedDelegate(CalroVex.CommonComponents.General.MultipleEventArgs e);
    private delegate void ZoneChangedCallback();
    private delegate void ZoneChangedDelegate(CalroVex.CommonComponents.General.MultipleEventArgs e);

    #endregion

    #endregion

    #region "Local Private Structures"
    private struct ColumnPosition
    {
        private readonly int _visiblePosition;
        private readonly int _columnIndex;

        public ColumnPosition(int columnIndex, int visiblePosition)
        {
            this._visiblePosition = visiblePosition;
            this._columnIndex = columnIndex;
        }

        public int VisiblePosition
        {
            get { return this._visiblePosition; }
        }

        public int ColumnIndex
        {
            get { return this._columnIndex; }
        }

        public override string ToString()
        {
            return string.Format("ColumnIndex = {0}, VisiblePosition = {1}", ColumnIndex, VisiblePosition);
        }
    }

    /// <summary>
    /// Used to sort the ColumnPositions
    /// </summary>
    private class ColumnPositionComparer : IComparer<ColumnPosition>
    {
        public int Compare(ColumnPosition left, ColumnPosition right)
        {
            if (left.VisiblePosition < right.VisiblePosition)
            {
                return (-1);
            }
            else if (left.VisiblePosition == right.VisiblePosition)
            {
                return 0;
            }

            return 1;
        }
    }

    /// <summary>
    /// Used to sort the Column Headers
    /// </summary>
    private class ColumnHeaderPositionComparer : IComparer<Infragistics.Win.UltraWinGrid.ColumnHeader>
    {
        public int Compare(Infragistics.Win.UltraWinGrid.ColumnHeader left, Infragistics.Win.UltraWinGrid.ColumnHeader right)
        {
            if (left.VisiblePosition < right.VisiblePosition)
            {
                return (-1);
            }
            else if (left.VisiblePosition == right.VisiblePosition)
            {
                return 0;
            }

            return 1;
        }
    }

    #endregion

    #region "Private/Protected Members"

    #region "Fields"
    private static readonly SpreadTabMenus ContextMenus = new SpreadTabMenus();
    private static readonly CalroVex.Utils.MRUListNameOnly TemplatesMruList = new CalroVex.Utils.MRUListNameOnly("SpreadsheetVariableTemplates", "MRU", 4);
    private static readonly CalroVex.Utils.MRUListNameOnly PresentationTemplatesMruList = new CalroVex.Utils.MRUListNameOnly("SpreadsheetPresentationTemplates", "MRU", 4);

    #endregion

    #region "Nested Types"

    /// <summary>
    /// Custom Selection Strategy to prevent multiple range selects in a grid
    /// </summary>
    internal class CustomSelStrategy : SelectionStrategyExtended
    {
        internal CustomSelStrategy(ISelectionManager mgr)
            : base(mgr)
        {
        }

        public override bool IsDiscontiguousAllowed
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Defines the values to use for the SettingsType parameter of various LoadX methods.
    /// </summary>
    /// <remarks>
    /// These values can be combined via the OR operation; e.g, LoadVariablesAndPresentation.
    /// </remarks>
    public enum SettingsType
    {
        Variables = 0x0001,
        Presentation = 0x0002,
        Content = 0x0004
    }

    #endregion

    #region "Implementation"

    /// <summary>
    /// Resizes the columns of the results grid
    /// </summary>
    private void ResizeColumns()
    {
        if (this._resultsGridData != null  &&
            this.ResultsGridWithThreadCheck != null  &&
            ! (base.Disposing))
        {
            using (Graphics graphics = this.ResultsGridWithThreadCheck.CreateGraphics ())
            {
                if (this.ResultsGridWithThreadCheck.DisplayLayout  !=  null  &&
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands  !=  null &&
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands.Count > 0  &&
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns  !=  null &&
                    this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns.Count > 0 )
                {
                    foreach (UltraGridColumn column in this.ResultsGridWithThreadCheck.DisplayLayout.Bands[0].Columns)
                    {
                        if (column.IsVisibleInLayout)
                        {
                            int autoWidth = column.CalculateAutoResizeWidth(PerformAutoSizeType.None, AutoResizeColumnWidthOptions.IncludeHeader);
                            column.Width = (autoWidth == 2) ? column.Width : autoWidth;

                            // For multiline headers and really long column names, check to make sure we handled the case where we have only one item to be able to shrink 
                            Infragistics.Win.UltraWinGrid.ColumnHeader columnHeader = column.Header;
                            string headerCaption = columnHeader.Caption;
                            Size headerHeight = columnHeader.SizeResolved;
                            SizeF headerCaptionSize = CalroVex.CommonComponents.General.RichText.RichTextHandler.Measure(graphics, headerCaption, 0, Rectangle.Empty, CalroVex.CommonComponents.General.RichText.RichTextProcessingStates.None, this.ResultsGridWithThreadCheck.Font).RotatedSize;

                            if ((headerHeight.Width * 0.75) < headerCaptionSize.Width)
                            {
                                column.Width = (int)((headerCaptionSize.Width) + headerHeight.Width * 0.25);
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    #endregion

    #region "Public Interface"

    #region "Properties"

    /// <summary>
    /// Determines if the View has been initalized or not. 
    /// </summary>
    public Boolean IsViewInitialized
    {
        get
        {
            return (this.ResultsGridWithThreadCheck  !=  null) ;
        }
    }
    #endregion

    #region "Events"

    /// <summary>
    /// Delegate for the event, which notifies listeners when the SpreadTab has been created and is able
    /// to process events
    /// </summary>
    public event EventHandler ViewInitialized;
    #endregion

    #region "Methods"

    /// <summary>
    /// Fire the delegate
    /// </summary>
    protected void OnViewInitialized()
    {
        EventHandler v = ViewInitialized;
        if (v != null)
        {
            v(this, EventArgs.Empty);
        }
    }
    /// <summary>
    /// Used by ITTemplateLinkMemberCollectionMgr to ensure that the settings are loaded. 
    /// 
    /// The SpreadsheetTab has no need for a minimized/delayed initialization, so the 
    /// function is a NOP.
    /// </summary>
    public void EnsureSettingsLoaded()
    {
    }

    #endregion

    #region "Properties"

    /// <summary>
    /// Returns true since it is a spreadsheet View
    /// </summary>
    public bool IsSpreadsheetView
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region "Methods"

    /// <summary>
    /// Load the variables from the specified filename
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public bool LoadSpreadsheetVariables(string fileName)
    {
        this.LoadVariables(fileName);
        return true;
    }

    /// <summary>
    /// Returns the list of displayed variables
    /// </summary>
    /// <returns></returns>
    public List<String> GetDisplayedVariables()
    {
        List<String> displayedVariables = new List<string>();
        return displayedVariables;
    }

    #endregion

    #endregion

    #region Dispose override

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        DisposeMain( disposing );
        base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpreadTab));
            this.resultsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.tipError = new System.Windows.Forms.ToolTip(this.components);
            this.zoneSelectLabel = new System.Windows.Forms.Label();
            this.eventsLabel = new System.Windows.Forms.Label();
            this.scalarLabel = new System.Windows.Forms.Label();
            this.scalarList = new CalroVex.CommonComponents.FormHelper.ScalarView.ResultsScalarListView();
            this.zoneComboBox = new System.Windows.Forms.ComboBox();
            this.zoneSelectionPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.eventsLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.eventsGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.scalarLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).BeginInit();
            this.zoneSelectionPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.eventsLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventsGrid)).BeginInit();
            this.scalarLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // resultsGrid
            // 
            this.resultsGrid.AllowDrop = true;
            resources.ApplyResources(this.resultsGrid, "resultsGrid");
            this.resultsGrid.Name = "resultsgrid";
            this.resultsGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.resultsGrid_InitializeLayout);
            this.resultsGrid.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.resultsGrid_AfterRowRegionScroll);
            this.resultsGrid.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.resultsGrid_AfterSelectChange);
            this.resultsGrid.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.resultsGrid_BeforeExitEditMode);
            this.resultsGrid.InitializePrint += new Infragistics.Win.UltraWinGrid.InitializePrintEventHandler(this.resultsGrid_InitializePrint);
            this.resultsGrid.AfterPerformAction += new Infragistics.Win.UltraWinGrid.AfterUltraGridPerformActionEventHandler(this.grid_AfterPerformAction);
            this.resultsGrid.BeforeColPosChanged += new Infragistics.Win.UltraWinGrid.BeforeColPosChangedEventHandler(this.resultsGrid_BeforeColPosChanged);
            this.resultsGrid.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.resultsGrid_AfterColPosChanged);
            this.resultsGrid.MouseLeaveElement += new Infragistics.Win.UIElementEventHandler(this.resultsGrid_MouseLeaveElement);
            this.resultsGrid.Click += new System.EventHandler(this.resultsGrid_Click);
            this.resultsGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.resultsGrid_DragDrop);
            this.resultsGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.resultsGrid_DragEnter);
            this.resultsGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.resultsGrid_KeyDown);
            this.resultsGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.resultsGrid_KeyPress);
            this.resultsGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.resultsGrid_KeyUp);
            this.resultsGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.resultsGrid_MouseMove);
            // 
            // zoneSelectLabel
            // 
            resources.ApplyResources(this.zoneSelectLabel, "zoneSelectLabel");
            this.zoneSelectLabel.Name = "zoneSelectLabel";
            // 
            // eventsLabel
            // 
            resources.ApplyResources(this.eventsLabel, "eventsLabel");
            this.eventsLabel.Name = "eventsLabel";
            // 
            // scalarLabel
            // 
            resources.ApplyResources(this.scalarLabel, "scalarLabel");
            this.scalarLabel.Name = "scalarLabel";
            // 
            // scalarList
            // 
            this.scalarList.AllowEditingValueColumn = true;
            this.scalarList.AllowEditingAllColumns = false;
            this.scalarList.AllowUserScalars = false;
            this.scalarList.AlternateDataColor = false;
            resources.ApplyResources(this.scalarList, "scalarList");
            this.scalarList.CellSelected = new System.Drawing.Point(-1, -1);
            this.scalarList.ColumnSorted = 0;
            this.scalarList.ColumnsRearrangable = true;
            this.scalarList.ColumnsSizable = true;
            this.scalarList.ColumnsSortable = false;
            this.scalarList.ColumnWidths = null;
            this.scalarList.CustomDrawFilter = null;
            this.scalarList.DisableMouseSelection = false;
            this.scalarList.DisableSort = true;
            this.scalarList.DisplayCategories = true;
            this.scalarList.DisplayVariableGuidAndName = false;
            this.scalarList.FrozenView = null;
            this.scalarList.HasHyperLinkColumn = false;
            this.scalarList.HexOverride = false;
            this.scalarList.HideSelection = false;
            this.scalarList.HotTracking = false;
            this.scalarList.HyperLinkColumnID = 0;
            this.scalarList.ICE_enabled = false;
            this.scalarList.LightData = ((System.Collections.ArrayList)(resources.GetObject("scalarList.LightData")));
            this.scalarList.LightHeaders = ((System.Collections.ArrayList)(resources.GetObject("scalarList.LightHeaders")));
            this.scalarList.Limits = null;
            this.scalarList.LockPaintingToImage = false;
            this.scalarList.MasterTitle = false;
            this.scalarList.Name = "scalarList";
            this.scalarList.Preferences = null;
            this.scalarList.RefillWhenVisibilityChanges = true;
            this.scalarList.Scalars = null;
            this.scalarList.SetScalarFullEdit = false;
            this.scalarList.ShowHeadersEvenIfEmpty = true;
            this.scalarList.ShowIcons = false;
            this.scalarList.StretchLast = false;
            this.scalarList.SupportUndoAndLog = false;
            this.scalarList.Title = null;
            this.scalarList.UseTreeExpanders = true;
            this.scalarList.VariablesHandler = null;
            // 
            // zoneComboBox
            // 
            this.zoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoneComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.zoneComboBox, "zoneComboBox");
            this.zoneComboBox.Name = "zoneComboBox";
            this.zoneComboBox.DropDown += new System.EventHandler(this.zoneComboBox_DropDown);
            this.zoneComboBox.SelectedIndexChanged += new System.EventHandler(this.zoneComboBox_SelectedIndexChanged);
            // 
            // zoneSelectionPanel
            // 
            resources.ApplyResources(this.zoneSelectionPanel, "zoneSelectionPanel");
            this.zoneSelectionPanel.Controls.Add(this.flowLayoutPanel1);
            this.zoneSelectionPanel.Name = "zoneSelectionPanel";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.zoneSelectLabel);
            this.flowLayoutPanel1.Controls.Add(this.zoneComboBox);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.resultsGrid);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer_SplitterMoved);
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.eventsLayoutPanel1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.scalarLayoutPanel1);
            this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
            // 
            // eventsLayoutPanel1
            // 
            resources.ApplyResources(this.eventsLayoutPanel1, "eventsLayoutPanel1");
            this.eventsLayoutPanel1.Controls.Add(this.eventsLabel, 0, 0);
            this.eventsLayoutPanel1.Controls.Add(this.eventsGrid, 1, 0);
            this.eventsLayoutPanel1.Name = "eventsLayoutPanel1";
            // 
            // eventsGrid
            // 
            resources.ApplyResources(this.eventsGrid, "eventsGrid");
            this.eventsGrid.Name = "eventsgrid";
            this.eventsGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.eventsGrid_InitializeLayout);
            this.eventsGrid.AfterRowRegionScroll += new Infragistics.Win.UltraWinGrid.RowScrollRegionEventHandler(this.eventsGrid_AfterRowRegionScroll);
            this.eventsGrid.AfterPerformAction += new Infragistics.Win.UltraWinGrid.AfterUltraGridPerformActionEventHandler(this.grid_AfterPerformAction);
            this.eventsGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.eventsGrid_KeyDown);
            this.eventsGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.eventsGrid_KeyUp);
            this.eventsGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.eventsGrid_MouseDoubleClick);
            // 
            // scalarLayoutPanel1
            // 
            this.scalarLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.scalarLayoutPanel1, "scalarLayoutPanel1");
            this.scalarLayoutPanel1.Controls.Add(this.scalarLabel, 0, 0);
            this.scalarLayoutPanel1.Controls.Add(this.scalarList, 1, 0);
            this.scalarLayoutPanel1.Name = "scalarLayoutPanel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.BackColor = System.Drawing.SystemColors.Window;
            this.tableLayoutPanel1.Controls.Add(this.splitContainer, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.zoneSelectionPanel, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // SpreadTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "SpreadTab";
            this.SizeChanged += new System.EventHandler(this.SpreadTab_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.resultsGrid)).EndInit();
            this.zoneSelectionPanel.ResumeLayout(false);
            this.zoneSelectionPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.eventsLayoutPanel1.ResumeLayout(false);
            this.eventsLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventsGrid)).EndInit();
            this.scalarLayoutPanel1.ResumeLayout(false);
            this.scalarLayoutPanel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion

    #endregion
    }
}
