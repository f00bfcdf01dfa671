namespace Trios.ToolWindows
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinGrid;
	using CalroVex.CommonComponents;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.Variables;
    using CalroVex.Utils;
	using CalroVex.CommonComponents.Graph;
	using CalroVex.CommonComponents.Graph.Text;
	using CalroVex.InstrumentGeneralUI;

	/// <summary>
	/// This is an instrument-generic control that is responsible for displaying 
	/// point determined values as a graph or table.
	/// </summary>
	public sealed class PointGraphPanel : UserControl, ICmdConsumer, Trios.Spreadsheet.ISpreadsheet
	{
		#region Private Members

		private ResultsMatrix _resultsMatrix;
		private IVariablesHandler _variablesHandler;
		private IVariablePreferences _variablePreferences;
		private PointDataDefinition _definition;
		private PointGraphTitleType _pointGraphTitleType;
		private Trios.Spreadsheet.TASpreadsheetTextData _gridData;
		private int _tableIndex;
		private PointGraphDisplayType _currentDisplayType = PointGraphDisplayType.Graph;
		private readonly Int32[] _variableIndices = new Int32[3];
		private bool _alreadyDisposed;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem8;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem9;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem10;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem11;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem12;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem13;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem18;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem19;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		private CalroVex.CommonComponents.Graph.ElteVan graph;
		private System.Windows.Forms.Label informationText;
		private System.Windows.Forms.Label header;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid;
		private System.Windows.Forms.TableLayoutPanel displayPanel;
		private System.Windows.Forms.Panel tableOrGraphPanel;
		private System.Windows.Forms.ToolStripMenuItem graphToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tableToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;

		#endregion Private Members

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PointGraphPanel"/> class.
		/// </summary>
		public PointGraphPanel()
		{
			InitializeControl();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PointGraphPanel"/> class.
		/// </summary>
		public PointGraphPanel(bool doShowToolTip)
		{
			// Initialize the control
			InitializeControl();

			// A tooltip host gets a transparent panel and a plain window-colored plot so it blends
			// with the tooltip.
			if (doShowToolTip)
			{
				this.BackColor = Color.Transparent;

				// show no background
				graph.SetPlotBackgroundStyle(BackgroundStyle.ColorSimple);
				graph.SetPlotBackgroundColor1(SystemColors.Window);
			}
		}

		#endregion Constructors

		#region Private Methods

		/// <summary>
		/// Initializes the control.
		/// </summary>
		private void InitializeControl()
		{
			// Initialize the control components.
			InitializeComponent();

			// Initialize the graph helper.
			this.GraphHelper = new PointGraphHelper(this.graph);

			// Initialize context menus.
			InitializeContextMenus();

			// Set the application's preferences into the graph.
			graph.UserPreferences = EuphylliaAppWrap.Instance.Prefs;
		}

		/// <summary>
		/// Gets or sets the <see cref="PointGraphHelper"/> object that assists in handling the display of the current graph.
		/// </summary>
		private PointGraphHelper GraphHelper { get; set; }

		#endregion Private Methods
		#region Public Events

		/// <summary>
		/// Raises the <see cref="PointGraphPanel.ViewChanged"/> event.
		/// </summary>
		public event EventHandler ViewChanged;

		#endregion Public Events

		#region Public Properties

		/// <summary>
		/// Gets or sets the <see cref="PointGraphTitleType"/> of this <see cref="PointGraphPanel"/>.
		/// </summary>
		public PointGraphTitleType TitleType
		{
			get
            {
                return _pointGraphTitleType;
            }
			set
			{
				// Only None, Date and Time are accepted. Only None hides the graph title;
				// switching to Date or Time does not make it visible again.
				if (value != PointGraphTitleType.None && value != PointGraphTitleType.Date && value != PointGraphTitleType.Time)
				{
					throw new ArgumentOutOfRangeException("value", value, "Invalid point graph title type.");
				}

				if (_pointGraphTitleType != value)
				{
					// Dialogs like Live Data control the title type.
					// Live Data updates are "auto" sent as requested by internal clock, and event driven also.
					// Dialogs then will control whether there is a title or not by setting the title type property.

					_pointGraphTitleType = value;

					if (_pointGraphTitleType == PointGraphTitleType.None)
					{
						graph.Title.Visible = false;
                    }
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IVariablesHandler"/> the <see cref="Graph"/> uses to update this <see cref="PointGraphPanel"/> on variable changed events.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IVariablesHandler VariablesHandler
		{
			get
			{
				return _variablesHandler;
			}
			set
			{
				_variablesHandler = value;

				// Hook up the graph to a variables handler object.
				graph.VariablesHandler = _variablesHandler;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IVariablePreferences"/> the <see cref="Graph"/> uses to update this <see cref="PointGraphPanel"/> on variable changed events.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IVariablePreferences VariablesPreferences
		{
			get
			{
				return _variablePreferences;
			}
			set
			{
				_variablePreferences = value;

				// Hook up the graph to a variable preferences object.
				graph.Preferences = _variablePreferences;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ContextMenuStrip"/> associated with this <see cref="PointGraphPanel"/>.
		/// </summary>
		public override ContextMenuStrip ContextMenuStrip
		{
			get
			{
				return graph.ContextMenuStrip;
			}
			// The getter reads the graph's menu, so setting it here keeps graph and grid sharing
			// one menu.
			set
			{
				// Set the context menu on the graph and grid.
				graph.ContextMenuStrip = value;
				grid.ContextMenuStrip = value;
			}
		}
        
		/// <summary>
		/// Gets the <see cref="ResultsMatrix"/> this <see cref="PointGraphPanel"/> is displaying.
		/// </summary>
		public ResultsMatrix ResultsMatrix
		{
			get
			{
				return _resultsMatrix;
			}
		}

		/// <summary>
		/// Get or sets the color of the Y1 curve.
		/// </summary>
		public System.Drawing.Color Y1Color
		{
			get { return PointGraphHelper.GetCurveColor(0, this.graph); }
			set { PointGraphHelper.SetCurveColor(0, value, this.graph); }
		}

		/// <summary>
		/// Get or sets the color of the Y2 curve.
		/// </summary>
		public System.Drawing.Color Y2Color
		{
			get { return PointGraphHelper.GetCurveColor(1, this.graph); }
			set { PointGraphHelper.SetCurveColor(1, value, this.graph); }
		}

		/// <summary>
		/// Get or sets the line thickness of the Y1 curve.
		/// </summary>
		public int Y1LineThickness
		{
			get { return PointGraphHelper.GetCurveThickness(0, this.graph); }
			set { PointGraphHelper.SetCurveThickness(0, value, this.graph); }
		}

		/// <summary>
		/// Get or sets the line thickness of the Y2 curve.
		/// </summary>
		public int Y2LineThickness
		{
			get { return PointGraphHelper.GetCurveThickness(1, this.graph); }
			set { PointGraphHelper.SetCurveThickness(1, value, this.graph); }
		}

		/// <summary>
		/// Gets the <see cref="ElteVan"/> this <see cref="PointGraphPanel"/> is using to display the graph.
		/// </summary>
		public ElteVan Graph
		{
			get
			{
				return graph;
			}
		}

        /// <summary>
        /// Gets or sets whether or not the apparatus is to update its view.
        /// </summary>
        public bool UpdateView { get; set; }
        #endregion Public Properties
        #region Public Methods

        /// <summary>
        /// Sets the variables to be displayed.
        /// </summary>
        /// <param name="definition">The point data definition.</param>
        public void SetVariables(PointDataDefinition definition)
		{
			// Copy the passed in variables to the graph.
			GraphHelper.CopyVariablesToGraph(definition);

			// Clear the results matrix so that it is the table only displayed once the correct 
			// set of results have been updated.
			_resultsMatrix = null;

			// Set the definition so that we know what tables/graphs to display.
			_definition = definition;
		}

		/// <summary>
		/// Clears the chart and any results values it may have been displaying.
		/// </summary>
		public void ClearData()
		{
			// Clear the results matrix so that the information text is displayed.
			_resultsMatrix = null;
			ShowInformationText(Properties.Resources.PointGraph_NoData);
		}

		/// <summary>
		/// Displays the given results in this <see cref="PointGraphPanel"/>.
		/// </summary>
		/// <param name="resultsMatrix">The <see cref="ResultsMatrix"/>containing the data to display.</param>
		/// <param name="attachmentId">The attachment GUID of the point data results.</param>
		/// <param name="instrument">The <see cref="IInstrumentPointData"/> that has the point data definition.</param>
		/// <param name="isLiveData">Whether the point data is live data, such as encountered in a Live Data dialog.</param>
		public void SetData(ResultsMatrix resultsMatrix, Guid attachmentId, IInstrumentPointData instrument, bool isLiveData)
		{
			// A null matrix is rejected here rather than treated as "no data"; callers wanting the
			// no-data message use ClearData instead.
			CheckParameter.ForNull(resultsMatrix, @"resultsMatrix::The results matrix must not be null.");

			// Once DisposeMain has run, incoming results are dropped silently rather than touching
			// disposed graph and grid controls, which matters when live data keeps arriving during
			// shutdown.
			if (_alreadyDisposed)
			{
				return;
			}

			// Redraw stays suspended for every path below and is resumed in finally, so an
			// exception from the definition lookup or grid setup cannot leave the graph frozen.
			try
			{
				// Suspend graph redraw while showing point data.
				graph.SuspendRedraw();

				// Set GUID into this reference.
				SetPointGraphTypeId(attachmentId, resultsMatrix, instrument);

				// Ensure/check if we were able to set a definition on this control.
				if (_definition != null)
				{
					// Update point data results so that we can re-set table results if necessary, e.g. if we are in live data,
					// we can still use the same definition object.

					if (!_definition.AllowShowTable)
					{
						// Set the current display type to graph if necessary.
						_currentDisplayType = PointGraphDisplayType.Graph;
					}

					// Set delayed update on graph if this is live data.
					graph.DelayedUpdateEnabled = isLiveData;

					// Set the new values into results matrix.
					_resultsMatrix = resultsMatrix;

					// Now update point graph with new curve data.
					GraphHelper.SetCurveOnGraph(resultsMatrix, _definition);

					// Initialize the point graph table
					InitializeGrid();

					// Set the results to the spreadsheet.
					_gridData.Results = resultsMatrix;

					// Show this point table as a graph or table based upon which is currently being shown.
					ShowData();
				}
			}
			finally
			{
				graph.ResumeRedraw();
			}
		}

		/// <summary>
		/// Sets the point number display for the point graph panel.
		/// </summary>
		/// <param name="pointNumber">The point number to show.</param>
		public void ShowPointNumber(int pointNumber)
		{
			// Create the title format and show.
			ShowTitle(string.Format(Properties.Resources.PointGraphPointNumber, pointNumber + 1));
		}

		/// <summary>
		/// Shows the last modified time on the display.
		/// </summary>
		/// <param name="titleFormat">The title format for the last updated time. The former parameter in the format will be interposed with the time.</param>
		public void ShowTimeStamp(string titleFormat)
		{
			CheckParameter.ForNullOrEmpty(titleFormat, @"titleFormat");

			// Show the time the graph was last updated.
			DateTime now = DateTime.Now;
			// "T" is the long time pattern of the current culture, so the stamp follows regional
			// settings. The format must contain a {0} placeholder for the time.
			ShowTitle(string.Format(titleFormat, now.ToString("T")));
		}

		/// <summary>
		/// Sets the text of the title to display.
		/// </summary>
		/// <param name="title">The title to show.</param>
		public void ShowTitle(string title)
		{
			header.Text = title;
		}

		/// <summary>
		/// Hides the graph title.
		/// </summary>
		public void HideTitle()
		{
			// Hide title
			graph.Title.Visible = false;
		}

		/// <summary>
		/// Initializes the context menus on this <see cref="PointGraphPanel"/>.
		/// </summary>
		public void InitializeContextMenus()
		{
			// Attach the context menu to the host.
			EuphylliaAppWrap.Instance.AttachContextMenu(contextMenuStrip);

			// Attach the context menu to the correct controls.
			SetGraphContextMenu(contextMenuStrip);
			SetTableContextMenu(contextMenuStrip);
		}

		/// <summary>
		/// Sets the graph context menu.
		/// </summary>
		/// <param name="contextMenu">The context menu.</param>
		public void SetGraphContextMenu(ContextMenuStrip contextMenu)
		{
			// Set the context menu on the graph, this control and the information text.
			graph.ContextMenuStrip = contextMenu;
			// This goes through the overridden property, so the grid receives the menu here as
			// well as in SetTableContextMenu.
			ContextMenuStrip = contextMenu;
			informationText.ContextMenuStrip = contextMenu;
		}

		/// <summary>
		/// Sets the table context menu.
		/// </summary>
		/// <param name="contextMenu">The context menu.</param>
		public void SetTableContextMenu(ContextMenuStrip contextMenu)
		{
			// Initialize the grid control's context menu strip.
			grid.ContextMenuStrip = contextMenu;
		}

		/// <summary>
		/// Copies the graph or table to the system clipboard.
		/// </summary>
		public void Copy()
		{
			// Dispatch to either the graph or the grid.
			if (_currentDisplayType == PointGraphDisplayType.Graph)
			{
				graph.Copy(-1, -1);
			}
			else if (_currentDisplayType == PointGraphDisplayType.Table)
			{
				CopyTable();
			}
		}

		/// <summary>
		/// Adds annotations to the graph
		/// </summary>
		/// <param name="text">The annotation text.</param>
		/// <param name="color">The annotation color.</param>
		/// <param name="logicalPosition">The logical position of the annotation.</param>
		/// <returns>The added annotation, or null if the graph has no annotations.</returns>
		public IAnnotation AddAnnotation(string text, Color color, PointF logicalPosition)
		{
			// Returns null when the graph has no annotation collection rather than throwing.
			return this.graph.Annotations?.AddAnnotation(text, color, logicalPosition, true, false);
		}

		/// <summary>
		/// Removes all annotations from this graph.
		/// </summary>
		public void RemoveAllAnnotations()
		{
			this.graph.Annotations?.RemoveAll();
		}

		private void PointGraphPanel_Load(object sender, EventArgs e)
		{
			// On first load without results, the no-data message is shown instead of an empty
			// graph.
			if (_resultsMatrix == null)
			{
				ShowInformationText(Properties.Resources.PointGraph_NoData);
			}
		}

		private void PointGraphPanel_SizeChanged(object sender, EventArgs e)
		{
			// On resize the graph takes the full client area but its height is capped at its
			// width; for example, 400 by 600 becomes 400 by 400. ShowData later reapplies the
			// golden ratio height through PositionGraph.
			Size clientArea = this.ClientSize;

			// keep the graph no taller than it is wide
			if (clientArea.Height > clientArea.Width)
				clientArea.Height = clientArea.Width;

			graph.Size = clientArea;
			graph.Location = new Point(0,0);
		}

		/// <summary>
		/// Sets the point graph instrument type identifier.
		/// </summary>
		/// <param name="pointGraphTypeId">The point graph type identifier.</param>
		/// <param name="results">The PointData result values to look into for the instrument to get the PointDataDefinition.</param>
		/// <param name="instrument">The instrument.</param>
		private void SetPointGraphTypeId(Guid pointGraphTypeId, ResultsMatrix results, IInstrumentPointData instrument)
		{
			PointDataDefinition definition = null;

			if (instrument != null)
			{
				// Ask instrument for the definition.
				definition = instrument.GetPointDataDefinition(pointGraphTypeId, results);
			}

			// Check to see if there is a need to update.
			if (_definition == null || _definition != definition)
			{
				// A definition is rejected when the instrument returns none, when it has too few
				// graphs for the currently selected graph index, or when the selected graph has no
				// X variable while the current definition still has variables defined. For
				// example, GraphIndex 2 with a definition of two graphs is rejected.
				Boolean invalidAttachmentId = definition == null;

				if (definition != null)
				{
					// Prevent this definition from screwing up the graph.
					if ( ( definition.GraphDefinitionCount <= GraphHelper.GraphIndex ) || 
						 ( ( definition.GetGraphDefinition( GraphHelper.GraphIndex ).XVariable == Guid.Empty ) &&
							 ( GraphHelper.AnyVariablesDefinedForGraph( _definition ) == true ) ) )
					{
						invalidAttachmentId = true;
					}
				}

				// ClearData shows the no-data text first; the unknown-data text below then
				// replaces it, so the user sees the unknown-data message.
				if (invalidAttachmentId)
				{
					// Clear the definition.
					_definition = null;
					ClearData();

					// The attachment id is not of a recognized type in the instrument's definitions.
					ShowInformationText(Properties.Resources.UnknownPointDataText);
				}
				else
				{
					// SetVariables nulls the results matrix and stores the definition before the
					// graph is initialized from it, so the graph and table only show the new
					// results once SetData assigns them.
					SetVariables(definition);
					GraphHelper.InitializeGraph(definition);
				}
			}
		}

		/// <summary>
		/// Shows the data as a graph or table based upon what is currently being displayed.
		/// </summary>
		private void ShowData()
		{
			if (_currentDisplayType == PointGraphDisplayType.Graph)
			{
				PositionGraph();
				ShowGraph();
			}
			else if (_currentDisplayType == PointGraphDisplayType.Table)
			{
				ShowTable();
			}
		}

		/// <summary>
		/// Shows the table of results.
		/// </summary>
		private void ShowTable()
		{
			// The display type is stored here as well, so calling ShowTable directly keeps Copy
			// and ShowData consistent.
			_currentDisplayType = PointGraphDisplayType.Table;

			// Make the display panel visible.
			displayPanel.Visible = true;

			// Show the grid.
			graph.Visible = false;
			informationText.Visible = false;
			grid.Visible = true;
			grid.Dock = DockStyle.Fill;
			OnViewChanged();
		}

		/// <summary>
		/// Positions the graph into the control with the full width and a height in the golden ratio to it.
		/// </summary>
		private void PositionGraph()
		{
			// Height is the width divided by the golden ratio; for example, a client width of 800
			// gives a graph height of 494 after truncation.
			graph.Size = new Size(this.ClientSize.Width, (int)(this.ClientSize.Width / 1.618));
			graph.Location = new Point(0, 0);
		}

		/// <summary>
		/// Shows the point graph.
		/// </summary>
		private void ShowGraph()
		{
			// Mark that we are showing a graph.
			_currentDisplayType = PointGraphDisplayType.Graph;

			// Make the display panel visible.
			displayPanel.Visible = true;

			// Hide the grid and show the graph.
			grid.Visible = false;
			informationText.Visible = false;
			graph.Visible = true;
			OnViewChanged();
		}

		/// <summary>
		/// Shows the information text rather than the display label or graph.
		/// </summary>
		/// <param name="text">The text to show, e.g. "Unsupported point graph".</param>
		private void ShowInformationText(string text)
		{
			// Don't show graph or header
			displayPanel.Visible = false;

			// Set the text of the information text
			informationText.Text = text;

			// Make it visible
			informationText.Visible = true;
			informationText.Dock = DockStyle.Fill;
			OnViewChanged();
		}
		
		/// <summary>
		/// Raises the <see cref="ViewChanged"/> event.
		/// </summary>
		private void OnViewChanged()
		{
			// The handler is copied to a local first so an unsubscribe between the null check and
			// the call cannot cause a null invocation.
			EventHandler handler = this.ViewChanged;

			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Copies the variables to the table.
		/// </summary>
		private void CopyVariablesToTable()
		{
			this._gridData.SetColumns(this.GetColumnSettings(this.grid));
		}

		private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// Home and End are remapped to move within the current row instead of the grid's
			// defaults; only the first mapping returned is changed.
			KeyActionMappingBase[] mappings = grid.KeyActionMappings.GetActionMappings(Keys.Home, 1, 0);
			if (mappings != null)
				mappings[0].ActionCode = UltraGridAction.SelectFirstCellInRow;

			mappings = grid.KeyActionMappings.GetActionMappings(Keys.End, 1, 0);
			if (mappings != null)
				mappings[0].ActionCode = UltraGridAction.SelectLastCellInRow;

			grid.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
			grid.DisplayLayout.Override.TipStyleHeader = TipStyle.Hide;
			// The table is read-only; edits are refused at the layout level.
			grid.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
		}

		/// <summary>
		/// Initializes the grid.
		/// </summary>
		private void InitializeGrid()
		{
			grid.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;
			grid.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.Select;
			grid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = false;
			grid.DisplayLayout.EmptyRowSettings.Style = EmptyRowStyle.AlignWithDataRows;
			grid.DisplayLayout.EmptyRowSettings.EmptyAreaAppearance.AlphaLevel = 255;
			grid.DisplayLayout.Override.WrapHeaderText = DefaultableBoolean.True;
			grid.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
			grid.DisplayLayout.Override.RowSelectorStyle = HeaderStyle.WindowsXPCommand;
			grid.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.VisibleIndex;
			grid.DisplayLayout.Override.RowSelectorWidth = 60;
			grid.DisplayLayout.Override.RowAlternateAppearance.BackColor = Trios.Spreadsheet.Properties.SpreadsheetGridWrap.DefaultAlternateColor;
            grid.DisplayLayout.Appearance = new Infragistics.Win.Appearance { BackColor = SystemColors.Window, BorderColor = SystemColors.InactiveBorder };
			grid.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid; 
			grid.DisplayLayout.Override.BorderStyleCell = UIElementBorderStyle.Solid;

			// Initialize the grid's results object with a spreadsheet text data
			if (_gridData == null)
			{
				// create an auxiliary data object to maintain column width and positions that is shared by the grid
				_gridData = new Spreadsheet.TASpreadsheetTextData(this, null, grid, VariablesHandler, null);

				// update values on a timer (so that the UI isn't continuously being redrawn)
				_gridData.DelayedUpdateEnabled = _definition.UseDelayedUpdate;
			}

			// The data source is reassigned on every call; the results are set again here and once
			// more by SetData after this returns.
			grid.DataSource = _gridData;
			_gridData.Results = _resultsMatrix;

			grid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.SeparateElement;
			grid.DisplayLayout.CaptionVisible = DefaultableBoolean.False;

            // A new creation filter replaces the previous one on each call.
            grid.CreationFilter = new Trios.Spreadsheet.SpreadsheetCreationFilter(grid);
        }

		/// <summary>
		/// Copies the table contents.
		/// </summary>
		private void CopyTable()
		{
			// With no results, copying the table does nothing.
			if (_resultsMatrix != null)
			{
				// Copy the table to the clipboard.
				Trios.Spreadsheet.UltraGridHelper.Copy(GetSelectedCells(), grid, _gridData, true);
			}
		}

		/// <summary>
		/// Gets the the selected cell bounds.
		/// </summary>
		/// <returns>A <see cref="Spreadsheet.SelectedCells"/> with the bounds of the selected cells in the table.</returns>
		private Trios.Spreadsheet.SelectedCells GetSelectedCells()
		{
			// Start at the top of the table.
			Trios.Spreadsheet.SelectedCells selectedCells = new Trios.Spreadsheet.SelectedCells()
			{
				StartRow = 0,
				EndRow = grid.Rows.Count - 1
			};

			// Copy all columns out of the table.
			for (Int32 i = 0; i < grid.DisplayLayout.Bands[0].Columns.Count; i++)
			{
				selectedCells.AddColumn(i);
			}

			return selectedCells;
		}

		/// <summary>
		/// Tweaks the menu item for display purposes.
		/// </summary> 
		/// <param name="mi">the popup menu item</param>
		/// <returns>true for success, false otherwise.</returns>
		public Boolean TweakMenuItem(MenuItemWrapper mi)
		{
			// Check parameter
			CheckParameter.ForNull(mi, "The menuItem cannot be null.");

			Boolean success = true;

			// Returning false for unknown commands lets the host offer the item to other
			// consumers.
			switch (mi.MenuCmd)
			{
				case "PointDataCopy":	// work is done in the handler
					mi.Enabled = true;
					break;

				case "FilePrint":
					// work is done in the main form and associated controls
					break;

				case "PointGraphAsGraph":	// work is done in the handler
					mi.Enabled = _resultsMatrix != null;
					// The checked states follow control visibility, not the stored display type.
					mi.Checked = graph.Visible;
					break;

				case "PointGraphAsTable":	// work is done in the handler
					// The table item is hidden, not just disabled, unless results are present and
					// the definition allows a table.
					Boolean tableVisible = false;

					if (_resultsMatrix != null)
					{
						// Check if the current result allows the table to be shown.
						if (_definition != null)
						{
							tableVisible = _definition.AllowShowTable;
						}
					}

					// Set the enabled and checked states.
					mi.Enabled = tableVisible;
					mi.Checked = grid.Visible;

					// Set visibility.
					mi.Visible = tableVisible;
					break;

				case "PointDataVariablesSelection1":
					TweakVariablesSelectionMenuItem(mi, 0);
					break;

				case "PointDataVariablesSelection2":
					TweakVariablesSelectionMenuItem(mi, 1);
					break;

				case "PointDataVariablesSelection3":
					TweakVariablesSelectionMenuItem(mi, 2);
					break;

				case "PointDataVariablesSelection4":
					TweakVariablesSelectionMenuItem(mi, 3);
					break;

				case "PointDataVariablesSelection5":
					TweakVariablesSelectionMenuItem(mi, 4);
					break;

				case "PointDataVariablesSelection6":
					TweakVariablesSelectionMenuItem(mi, 5);
					break;

				default:
					success = false;
					break;
			}

			return success;
		}

		/// <summary>
		/// Tweaks the variables selection menu item for the graph and handler.
		/// </summary>
		/// <param name="mi">The popup menu item.</param>
		/// <param name="newIndex">The new index to check for.</param>
		private void TweakVariablesSelectionMenuItem(MenuItemWrapper mi, Int32 newIndex)
		{
			Boolean enabled = false;
			Boolean visible = false;
			Boolean isOn = false;
			Boolean showSeparator = false;

			if (_resultsMatrix != null)
			{
				if (_definition != null)
				{
					// Show the separator if the definition has more than one graph.
					if (_definition.GraphDefinitionCount > 1)
					{
						// If the new index is valid...
						if (newIndex < _definition.GraphDefinitionCount)
						{
							// Set name of the menu item.
							mi.Text = _definition.GetGraphDefinition(newIndex).Name;
							// The selected graph index marks which selection item is checked.
							isOn = GraphHelper.GraphIndex == newIndex;
							enabled = true;
							visible = true;
						}

						// The separator is shared by all six selection items, so the last item
						// tweaked decides its visibility. With a single graph, every selection
						// item and the separator are hidden.
						showSeparator = true;
					}
				}
			}

			// Set the boolean values into the menu item and separator.
			mi.Enabled = enabled;
			mi.Checked = isOn;
			mi.Visible = visible;
			toolStripSeparator5.Visible = showSeparator;
		}

		/// <summary>
		/// Handles a command given by name.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="options">The command options.</param>
		/// <returns>Always false.</returns>
		public bool HandleCmd(string command, string options)
		{
			// String commands are never handled here; only menu item commands are.
			return false;
		}

		/// <summary>
		/// Handles the menu item.
		/// </summary>
		/// <param name="mi">the popup menu item</param>
		/// <returns>true for success, false otherwise.</returns>
		public Boolean HandleCmd(MenuItemWrapper mi)
		{
			Boolean success = true;

			// Dispatch to individual menu item requests.
			switch ( mi.MenuCmd)
			{
				case "PointDataCopy":
					Copy();
					break;

				case "PointGraphAsGraph":	// work is done in the handler
					_currentDisplayType = PointGraphDisplayType.Graph;
					ShowData();
					break;

				case "PointGraphAsTable":	// work is done in the handler
					_currentDisplayType = PointGraphDisplayType.Table;
					ShowData();
					break;

				case "PointDataVariablesSelection1":
					ChangeVariablesSelection(0);
					break;

				case "PointDataVariablesSelection2":
					ChangeVariablesSelection(1);
					break;

				case "PointDataVariablesSelection3":
					ChangeVariablesSelection(2);
					break;

				case "PointDataVariablesSelection4":
					ChangeVariablesSelection(3);
					break;

				case "PointDataVariablesSelection5":
					ChangeVariablesSelection(4);
					break;

				case "PointDataVariablesSelection6":
					ChangeVariablesSelection(5);
					break;

				default:
					success = false;
					break;
			}

			return success;
		}

		/// <summary>
		/// Changes the variables selection.
		/// </summary>
		/// <param name="index">New index to show.</param>
		private void ChangeVariablesSelection(Int32 index)
		{
			// Index is both the new table and graph index.
			_tableIndex = index;
			GraphHelper.GraphIndex = index;

			// Re-initialize the graph.
			GraphHelper.InitializeGraph(_definition);

			CopyVariablesToTable();
			GraphHelper.CopyVariablesToGraph(_definition);
		}
		#endregion Public Methods

		#region IDispose Methods

		/// <summary>
		/// Disposes the main or implementation object.
		/// </summary>
		/// <param name="disposing">Whether or not to disposing the object.</param>
		private void DisposeMain(bool disposing)
		{
			// The flag is set before anything else so that SetData ignores results arriving during
			// or after disposal.
			_alreadyDisposed = true;

			if (disposing)
			{
				// Delayed updates are disconnected so timer-driven redraws stop before the
				// controls are released.
				GraphHelper.DisconnectDelayedUpdate();
				if(grid != null)
				{
					grid.InitializeLayout -= new InitializeLayoutEventHandler(ultraGrid1_InitializeLayout);
				}
			}
		}

		#endregion IDispose Methods

		#region IUltraGridMethods
		/// <summary>
		/// Implements the spreadsheet interface; nothing is done here.
		/// </summary>
		/// <param name="gridToUse">The grid.</param>
		public void OnVariableChanged(UltraGrid gridToUse)
		{
		}
		/// <summary>
		/// adding this in order to implement our IUltraGridMethods interface.
		/// </summary>
		/// <returns>FontSettings</returns>
		public FontSettings GetHeaderFontSettings()
		{
			return Spreadsheet.UltraGridHelper.GetHeaderFontSettings(this.grid);
		}
		/// <summary>
		/// From IUltraGridMethods implementation
		/// </summary>
		/// <param name="e">The event arguments.</param>
		/// <param name="gridToUse">The grid.</param>
		public void OnAvailableObjectsChanged(EventArgs e, UltraGrid gridToUse)
		{
		}
		/// <summary>
		/// from IUltragrid implementation
		/// </summary>
		/// <param name="errorCode">The error code.</param>
		/// <param name="message">The message.</param>
		public void AddNotificationError(UInt16 errorCode, String message)
		{
		}

		/// <summary>
		/// from IUltragrid implementation
		/// </summary>
		public void ClearSelection()
		{
		}
		/// <summary>
		/// from the IUltraGridMethods implementation
		/// </summary>
		public Spreadsheet.ColumnUndoInformation BeforeDeleteColumn(Infragistics.Win.UltraWinGrid.ColumnHeader[] columns)
		{
			return null;
		}
		/// <summary>
		/// from iultragridmethods implementation
		/// </summary>
		/// <param name="e">The event arguments.</param>
		/// <param name="gridtoUse">The grid.</param>
		public void OnPropertiesChanged(EventArgs e, UltraGrid gridtoUse)
		{
		}
		/// <summary>
		/// from ultragridmethods implementation
		/// </summary>
		public void OnSettingsChanged()
		{
		}

      	/// <summary>
        /// from ultragridmethods implementation
        /// </summary>
        /// <param name="gridToUse">The grid.</param>
        public void SetRowSelectorWidth(UltraGrid gridToUse)
        {
            // This matches the 60 pixel row selector width set in InitializeGrid.
            gridToUse.DisplayLayout.Override.RowSelectorWidth = 60;
        }

        /// <summary>
        /// from ultragridmethods implementation
        /// </summary>
        /// <param name="gridToUse">The grid.</param>
        /// <returns>The column settings of the table.</returns>
        public Spreadsheet.SpreadsheetDataProcedureSettings GetColumnSettings(UltraGrid gridToUse)
		{
			Spreadsheet.SpreadsheetDataProcedureSettings settings = new Spreadsheet.SpreadsheetDataProcedureSettings
			{
				ColumnSettings = CreateDataProcedureSettings(GetTableVariables()),
				ProcedureType = ProcedureType.User
			};

			return settings;
		}

		/// <summary>
		/// Creates a generic data procedure list of data column settings.
		/// </summary>
		/// <returns>The settings to be persisted to a file.</returns>
		internal static List<Spreadsheet.ColumnDataPersist> CreateDataProcedureSettings(List<Guid> variables)
		{
			// Check parameter
			CheckParameter.ForNull(variables, @"variables");

			// Walk over the variables and add them to the column data persist.
			List<Spreadsheet.ColumnDataPersist> settings = new List<Spreadsheet.ColumnDataPersist>();

			// The first entry is always a hidden row index column, so variable i maps to column
			// and visible position i + 1. For example, two variables give three entries, with the
			// variables at columns 1 and 2.
			Spreadsheet.ColumnDataPersist cdp = new Spreadsheet.ColumnDataPersist
			{
				Hidden = true
			};

			// We always add the row index.
			settings.Add(cdp);

			// All other columns.
			for (Int32 i = 0; i < variables.Count; i++)
			{
				// A width of -1 is passed through for each variable column, and column letters
				// come from the zero-based variable index.
				cdp = new Spreadsheet.ColumnDataPersist
				{
					ColumnCharacters = Spreadsheet.TASpreadsheetTextData.GetColumnCharacters(i),
					Size = new Size(-1, 0),
					Variable = variables[i],
					ColumnIndex = i + 1,
					VisiblePosition = i + 1
				};

				settings.Add(cdp);
			}

			return settings;
		}

		/// <summary>
		/// Gets the table variables to show.
		/// </summary>
		/// <returns>The list of variables.</returns>
		private List<Guid> GetTableVariables()
		{
			// Get the table definition and its variables.
			PointDataTableDefinition def = _definition.GetTableDefinition(_tableIndex);
			List<Guid> newVariables = new List<Guid>();

			// With display variables, entries 0 and 1 are always read, so such a table definition
			// needs at least two variables; a third is used only when present. Empty ids are
			// dropped, so the result holds zero to three variables.
			if (def.HasDisplayVariables)
			{
				// Take up to three display variables, skipping empty ones.
				Int32 count = def.Variables.Count;

				Guid[] ids =
				{
					def.Variables [ 0 ],
					def.Variables [ 1 ],
					Guid.Empty
				};

				if ( count > 2 )
				{
					ids [ 2 ] = def.Variables [ 2 ];
				}

				newVariables.AddRange( Enumerable.Where( ids, id => id != Guid.Empty ) );
			}
			else
			{
				// Iterate over variables in the result matrix as this is the incoming variables...
				List<Guid> hidden = def.VariablesToHide;

				for (Int32 i = 0; i < _resultsMatrix.VariableCount; i++)
				{
					Guid variable = _resultsMatrix.GetVariable(i);

					// If the variable is not empty and not hidden, add it.
					if (variable != Guid.Empty && hidden.Contains( variable ) == false)
					{
						newVariables.Add(variable);
					}
				}
			}

			return newVariables;
		}
		#endregion IUltraGridMethods

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting managed and unmanaged resources.
		/// </summary>
		/// <param name="disposing">Whether managed resources are being disposed.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// do our cleanup (unhook from events, etc)
			DisposeMain(disposing);
            
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PointGraphPanel));
			this.grid = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.graph = new CalroVex.CommonComponents.Graph.ElteVan();
			this.informationText = new System.Windows.Forms.Label();
			this.header = new System.Windows.Forms.Label();
			this.displayPanel = new System.Windows.Forms.TableLayoutPanel();
			this.tableOrGraphPanel = new System.Windows.Forms.Panel();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
			this.graphToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.graph)).BeginInit();
			this.displayPanel.SuspendLayout();
			this.tableOrGraphPanel.SuspendLayout();
			this.contextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			resources.ApplyResources(this.grid, "grid");
			this.grid.Name = "grid";
			this.grid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid1_InitializeLayout);
			// 
			// graph
			// 
			this.graph.AutoSizeAxes = true;
			this.graph.AxisToLabelSpacing = 800;
			this.graph.BackgroundArea = CalroVex.CommonComponents.Graph.BackgroundArea.SimpleCanvas;
			this.graph.BackgroundColor1 = System.Drawing.SystemColors.Window;
			this.graph.BackgroundColor2 = System.Drawing.SystemColors.Window;
			this.graph.DelayedUpdateEnabled = false;
			this.graph.GraphNotDefinedString = "The graph has not been defined yet";
			this.graph.IgnoreDataChangeIfWithinScaleRange = false;
			this.graph.InformationOnPrinterDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Legend;
			this.graph.InformationOnScreenDefault = CalroVex.CommonComponents.ResultsHandler.GraphInformationDisplay.Legend;
			resources.ApplyResources(this.graph, "graph");
			this.graph.Name = "graph";
			this.graph.UseLocalBuffering = true;
			this.graph.YAxesLayout = CalroVex.CommonComponents.Graph.YAxesLayout.Normal;
			// 
			// informationText
			// 
			resources.ApplyResources(this.informationText, "informationText");
			this.informationText.Name = "informationText";
			// 
			// header
			// 
			resources.ApplyResources(this.header, "header");
			this.header.Name = "header";
			// 
			// displayPanel
			// 
			resources.ApplyResources(this.displayPanel, "displayPanel");
			this.displayPanel.Controls.Add(this.header, 0, 0);
			this.displayPanel.Controls.Add(this.tableOrGraphPanel, 1, 0);
			this.displayPanel.Name = "displayPanel";
			// 
			// tableOrGraphPanel
			// 
			this.tableOrGraphPanel.Controls.Add(this.graph);
			this.tableOrGraphPanel.Controls.Add(this.grid);
			resources.ApplyResources(this.tableOrGraphPanel, "tableOrGraphPanel");
			this.tableOrGraphPanel.Name = "tableOrGraphPanel";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem18,
            this.toolStripMenuItem19,
            this.toolStripSeparator1,
            this.graphToolStripMenuItem,
            this.tableToolStripMenuItem,
            this.toolStripSeparator8,
            this.toolStripMenuItem4,
            this.toolStripSeparator5,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem12,
            this.toolStripMenuItem13});
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// toolStripMenuItem18
			// 
			this.toolStripMenuItem18.Name = "toolStripMenuItem18";
			resources.ApplyResources(this.toolStripMenuItem18, "toolStripMenuItem18");
			this.toolStripMenuItem18.Tag = "PointDataLiveWaveform";
			// 
			// toolStripMenuItem19
			// 
			this.toolStripMenuItem19.Name = "toolStripMenuItem19";
			resources.ApplyResources(this.toolStripMenuItem19, "toolStripMenuItem19");
			this.toolStripMenuItem19.Tag = "PointDataStoredWaveform";
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Image = global::Trios.Properties.Resources.copy;
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
			this.toolStripMenuItem4.Tag = "PointDataCopy";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// toolStripMenuItem8
			// 
			this.toolStripMenuItem8.Name = "toolStripMenuItem8";
			resources.ApplyResources(this.toolStripMenuItem8, "toolStripMenuItem8");
			this.toolStripMenuItem8.Tag = "PointDataVariablesSelection1";
			// 
			// toolStripMenuItem9
			// 
			this.toolStripMenuItem9.Name = "toolStripMenuItem9";
			resources.ApplyResources(this.toolStripMenuItem9, "toolStripMenuItem9");
			this.toolStripMenuItem9.Tag = "PointDataVariablesSelection2";
			// 
			// toolStripMenuItem10
			// 
			this.toolStripMenuItem10.Name = "toolStripMenuItem10";
			resources.ApplyResources(this.toolStripMenuItem10, "toolStripMenuItem10");
			this.toolStripMenuItem10.Tag = "PointDataVariablesSelection3";
			// 
			// toolStripMenuItem11
			// 
			this.toolStripMenuItem11.Name = "toolStripMenuItem11";
			resources.ApplyResources(this.toolStripMenuItem11, "toolStripMenuItem11");
			this.toolStripMenuItem11.Tag = "PointDataVariablesSelection4";
			// 
			// toolStripMenuItem12
			// 
			this.toolStripMenuItem12.Name = "toolStripMenuItem12";
			resources.ApplyResources(this.toolStripMenuItem12, "toolStripMenuItem12");
			this.toolStripMenuItem12.Tag = "PointDataVariablesSelection5";
			// 
			// toolStripMenuItem13
			// 
			this.toolStripMenuItem13.Name = "toolStripMenuItem13";
			resources.ApplyResources(this.toolStripMenuItem13, "toolStripMenuItem13");
			this.toolStripMenuItem13.Tag = "PointDataVariablesSelection6";
			// 
			// graphToolStripMenuItem
			// 
			this.graphToolStripMenuItem.Name = "graphToolStripMenuItem";
			resources.ApplyResources(this.graphToolStripMenuItem, "graphToolStripMenuItem");
			this.graphToolStripMenuItem.Tag = "PointGraphAsGraph";
			// 
			// tableToolStripMenuItem
			// 
			this.tableToolStripMenuItem.Name = "tableToolStripMenuItem";
			resources.ApplyResources(this.tableToolStripMenuItem, "tableToolStripMenuItem");
			this.tableToolStripMenuItem.Tag = "PointGraphAsTable";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// PointGraphPanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.informationText);
			this.Controls.Add(this.displayPanel);
			this.Name = "PointGraphPanel";
			this.Load += new System.EventHandler(this.PointGraphPanel_Load);
			this.SizeChanged += new System.EventHandler(this.PointGraphPanel_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.graph)).EndInit();
			this.displayPanel.ResumeLayout(false);
			this.tableOrGraphPanel.ResumeLayout(false);
			this.contextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Windows Form Designer generated code
	}
}
