/*
 * Runs the dialog where the user picks which result variables become spreadsheet columns and in
 * what order, using an available-variables list and a displayed-columns list. On load the
 * displayed list is filled first from the procedure settings, then the available list, which looks
 * through the displayed items so every shown column can also be found among the available
 * variables. Adding, removing and moving items renumber the column letters through
 * AssignColumnLetters and then refresh the buttons through EnableButtons. Displayed items share
 * their ColumnDataPersist objects with the list read back from Columns, so letters and positions
 * written while editing end up in that result. Tab, SpreadsheetData and DataProcedureSettings have
 * to be set before the form loads, since loading reads all three.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections.ObjectModel;

using Trios.DocTabs;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ApplicationSupport;

namespace Trios.Spreadsheet
{
	/// <summary>
	/// Screen for specifying which results are to be printed in a spreadsheet and in what order.
	/// </summary>
	public partial class DefineColumnsForm : Form
	{
        /// <summary>
        /// Preference key looked up once for the whole type; GetNameFormats reads the naming style
        /// stored under it.
        /// </summary>
        [Localizable(false)]
        static readonly int StyleKey = VariablePreferences.GetKey("style");

        /// <summary>
        /// List item for one displayed column that keeps a reference to its ColumnDataPersist, so
        /// anything written through the item, such as new column letters, goes into the same object
        /// later returned by Columns.
        /// </summary>
        private class DisplayedColumnListViewItem : VariablesListViewItem
        {
			readonly ColumnDataPersist _columnData;

			public DisplayedColumnListViewItem(ColumnDataPersist columnData, VariableWrapper variable)
                : base(variable)
            {
				_columnData = columnData;
				MakeText();
			}

			public ColumnDataPersist ColumnData
			{
				get { return _columnData; }
			}

			/// <summary>
			/// Writes the letters into the shared column data before rebuilding the text, so the
			/// label and the saved settings stay in step.
			/// </summary>
			public void UpdateColumnCharacters(string columnCharacters)
			{
				_columnData.ColumnCharacters = columnCharacters;
				MakeText();
			}

			/// <summary>
			/// Text is the font size string when the wrapper has a Font, then the column letters in
			/// brackets, then the variable text, giving the form "(letters) name".
			/// </summary>
			private void MakeText()
			{
				StringBuilder sb = new StringBuilder();
				if (this.Variable.Font != null)
				{
					sb.Append(CalroVex.CommonComponents.General.RichText.RichTextHandler.GetFontSizeString(this.Variable.Font.SizeInPoints));
					sb.Append(" ");
				}
				sb.Append("(");
				sb.Append(_columnData.ColumnCharacters);
				sb.Append(") ");
				if (this.Variable != null)
				{
					sb.Append(this.ToString());
				}
				else
				{
					sb.Append("(");
					sb.Append(Trios.Properties.Resources.SpreadsheetUndefinedColumn);
					sb.Append(")");
				}
				this.Text = sb.ToString();
			}
		}

        private SpreadTab _tab;
		SpreadsheetDataProcedureSettings _dataProcedureSettings;
		/// <summary>
		/// Bit flags for the parts of the available list to show; starts as Standard only and is
		/// changed through ShowExtendedList and ShowUserVariables.
		/// </summary>
		VariablesListContent _whatToShowInList = VariablesListContent.Standard;
        /// <summary>
        /// True while Load sets the checkboxes, whose CheckedChanged handlers would otherwise
        /// refill the available list before the displayed list exists.
        /// </summary>
        private bool _initializing;

        /// <summary>
    	/// Construct this form.
    	/// </summary>
        public DefineColumnsForm()
        {
            InitializeComponent();
        }

		/// <summary>
		/// The data.
		/// </summary>
		public SpreadTab Tab
		{
			get { return _tab; }
            set { _tab = value; }
		}

		/// <summary>
		/// The <see cref="TASpreadsheetTextData"/>.
		/// </summary>
		public TASpreadsheetTextData SpreadsheetData { get; set; }

		internal SpreadsheetDataProcedureSettings DataProcedureSettings
		{
			get { return _dataProcedureSettings; }
			set { _dataProcedureSettings = value; }
		}

		/// <summary>
		/// Whether to show the extended list of variables.
		/// </summary>
		protected bool ShowExtendedList
		{
			// Getter and setter touch only the Extended bit, so any other bits in
			// _whatToShowInList are kept.
			get { return (_whatToShowInList & VariablesListContent.Extended) != 0; }
			set
			{
				if (value)
				{
					_whatToShowInList |= VariablesListContent.Extended;
				}
				else
				{
					// Clears just the Extended bit, e.g. Standard|Extended becomes Standard.
					_whatToShowInList &= ~VariablesListContent.Extended;
				}
			}
		}

        /// <summary>
        /// Whether to show the user-defined variables.
        /// </summary>
        protected bool ShowUserVariables
        {
            // Same bit handling as ShowExtendedList, but for the UserDefined bit.
            get { return (_whatToShowInList & VariablesListContent.UserDefined) != 0; }
            set
            {
                if (value)
                {
                    _whatToShowInList |= VariablesListContent.UserDefined;
                }
                else
                {
                    _whatToShowInList &= ~VariablesListContent.UserDefined;
                }
            }
        }

        #region Form handling

        /// <summary>
        /// The columns to add
        /// </summary>
		public List<ColumnDataPersist> Columns {
			get {
				// The first stored column setting always leads the result without coming from the
				// list, so ColumnSettings must hold at least one entry.
				List<ColumnDataPersist> columns = new List<ColumnDataPersist> { _dataProcedureSettings.ColumnSettings[0] };
				for (int i = 0; i < displayedColumnsListView.Items.Count; i++)
				{
					DisplayedColumnListViewItem item = displayedColumnsListView.Items[i] as DisplayedColumnListViewItem;
					CheckParameter.ForAsFailure(item, "item as DisplayedColumnListViewItem");
					if (item != null)
					{
						columns.Add(item.ColumnData);
						// Reading this property also renumbers VisiblePosition on the shared
						// column data, starting at 1 because index 0 of the result is the leading
						// stored entry.
						item.ColumnData.VisiblePosition = i + 1;
					}
				}
				return columns;
			}
		}

		/// <summary>
        /// Initialize the form.
        /// </summary>
        private void DefineColumnsFormLoad(object sender, EventArgs e)
        {
			_initializing = true;
			showExtendedCheckBox.Checked = ShowExtendedList;
			showUserVariablesCheckBox.Checked = ShowUserVariables;
			// The displayed list is filled first because FillAvailableVariablesList looks through
			// its items.
			FillDisplayedColumnsList(_dataProcedureSettings);
			FillAvailableVariablesList();
			EnableButtons();
            // Calls the resize handler once so the single column fits the list width before any
            // real resize happens.
            this.DisplayedColumnsListViewSizeChanged(this, EventArgs.Empty);
			_initializing = false;
		}

		private void FillAvailableVariablesList()
		{
		    if (SpreadsheetData != null)
		    {
                IEnumerable<Guid> standard = GetStandardVisibleVariables();
                IEnumerable<Guid> extended = GetExtendedVisibleVariables();
                VariableDisplayCollection standardVariables = MakeVariableCollection(standard);
                VariableDisplayCollection extendedVariables = MakeVariableCollection(extended);
                VariableDisplayCollection userVariables = new VariableDisplayCollection();
                // User-defined variables are pulled out of both lists into their own list, so each
                // one is offered only under the user part.
                MoveUserVariables(standardVariables, userVariables);
                MoveUserVariables(extendedVariables, userVariables);
                // Any displayed column whose variable wouldn't be visible under the current flags
                // is added to the standard list, e.g. an extended variable shown as a column while
                // Extended is off, so it can still be found among available variables.
                for (int i = 0; i < displayedColumnsListView.Items.Count; i++)
                {
                    DisplayedColumnListViewItem item = displayedColumnsListView.Items[i] as DisplayedColumnListViewItem;
                    CheckParameter.ForAsFailure(item, "item as DisplayedColumnListViewItem");
                    if (item != null)
                    {
                        if (!standardVariables.Contains((item).Variable.Variable))
                        {
                            bool found = ShowExtendedList && extendedVariables.Contains((item).Variable.Variable) || ShowUserVariables && userVariables.Contains((item).Variable.Variable);
                            if (!found)
                            {
                                standardVariables.Add((item).Variable.Variable);
                            }
                        }
                    }
                }
                string nameFormatWithSymbol;
                string nameFormatWithoutSymbol;
                GetNameFormats(out nameFormatWithSymbol, out nameFormatWithoutSymbol);
                // Runs after that merge, so for a non-expert user engineering-only variables are
                // dropped even when they are displayed columns.
                RemoveUnsupportedVariables(ref standardVariables);
                RemoveUnsupportedVariables(ref extendedVariables);
                RemoveUnsupportedVariables(ref userVariables);
                VariablesListViewLists lists = new VariablesListViewLists(standardVariables, extendedVariables, userVariables);
                availableVariablesListView.Fill(lists, _whatToShowInList, VariablesListSort.Name, new List<IVariableDisplay>(), SpreadsheetData.VariablesHandler.VariablePreferences, null, nameFormatWithSymbol, nameFormatWithoutSymbol);
                // Leaves nothing selected after a refill.
                availableVariablesListView.SelectedItems.Clear();
            }
		}

	    /// <summary>
	    /// Ids the variables handler returns null for are skipped, so unknown ids give no entry.
	    /// </summary>
	    private VariableDisplayCollection MakeVariableCollection(IEnumerable<Guid> variableIds)
	    {
            VariableDisplayCollection collection = new VariableDisplayCollection();
            foreach (Guid id in variableIds)
            {
                IVariableDisplay variable = SpreadsheetData.VariablesHandler.GetVariable(id);
                if (variable != null)
                {
                    collection.Add(variable);
                }
            }
            return collection;
	    }

        /// <summary>
        /// Walks backwards so RemoveAt doesn't shift items not yet visited; each user-defined
        /// variable is added to userVariables only when no entry with the same Id is there, since
        /// this is called for two source lists.
        /// </summary>
        private static void MoveUserVariables(VariableDisplayCollection variables, VariableDisplayCollection userVariables)
        {
            for (int i = variables.Count - 1; i >= 0; i--)
            {
                IVariable variable = variables[i] as IVariable;
                if (variable.Type == VariableType.UserDefined)
                {
                    variables.RemoveAt(i);
                    bool found = false;
                    foreach (IVariableDisplay userVariable in userVariables)
                    {
                        if (userVariable.Id == variable.Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        userVariables.Add(variable as IVariableDisplay);
                    }
                }
            }
        }

	    /// <summary>
		/// Removes variables containing unsupported variables from the collection.
		/// </summary>
		/// <param name="variables"></param>
		public void RemoveUnsupportedVariables(ref VariableDisplayCollection variables)
        {
 	        CheckParameter.ForNull(variables, null);

            // Only non-expert users lose variables flagged EngineeringModeOnly; for Expert the
            // collection is left as it is. The backward loop keeps RemoveAt from skipping items.
            if (EuphylliaAppWrap.Instance.UserLevel != CalroVex.Utils.UserLevels.Expert)
            {
                for (int i = variables.Count - 1; i >= 0; i--)
                {
                    IVariable variable = variables[i] as IVariable;
					CheckParameter.ForAsFailure(variables, "as IVariable");
					if (variable != null)
                    {
                        if (variable.EngineeringModeOnly)
                        {
                            variables.RemoveAt(i);
                        }
                    }
                }
            }
        }

		/// <summary>
		/// Picks the formats passed to each VariableWrapper from the stored style: "symbol" gives
		/// placeholder {1} alone after \f0, "textandsymbol" gives {0} and {1} joined by a colon
		/// after \f0, and any other value, null included, gives {0}. The without-symbol format is
		/// always {0}.
		/// </summary>
		private void GetNameFormats(out string nameFormatWithSymbol, out string nameFormatWithoutSymbol)
		{
			string symbolDisplay = SpreadsheetData.VariablesHandler.VariablePreferences.Find(StyleKey);
			if (symbolDisplay == "symbol")
			{
				nameFormatWithSymbol = @"\f0 {1}";
			}
			else
			{
				nameFormatWithSymbol = (symbolDisplay == "textandsymbol") ? @"\f0 {0} : {1}" : "{0}";
			}
			nameFormatWithoutSymbol = "{0}";
		}

		private IEnumerable<Guid> GetStandardVisibleVariables()
        {
            return SpreadsheetData.Results.GetVariables(107, false);
		}

        private IEnumerable<Guid> GetExtendedVisibleVariables()
        {
            return SpreadsheetData.Results.GetVariables(109, false);
        }

        private void DisplayedColumnsListViewSizeChanged(object sender, EventArgs e)
        {
            if (displayedColumnsListView.Columns.Count > 0)
            {
                // Sizes the only column to the list width less a vertical scroll bar and 4 more
                // pixels, e.g. 300 - 17 - 4 = 279 with a 17 pixel scroll bar.
                displayedColumnsListView.Columns[0].Width = displayedColumnsListView.Width - SystemInformation.VerticalScrollBarWidth - 4;
            }
        }

        private void FillDisplayedColumnsList(SpreadsheetDataProcedureSettings settings)
        {
			CheckParameter.ForNull(settings, null);
			FillDisplayedColumnsList(settings.ColumnSettings);
        }

		private void FillDisplayedColumnsList(List<ColumnDataPersist> columnSettings)
        {
			CheckParameter.ForNull(columnSettings, null);
			
			// A stored column whose variable is set but not among these ids is removed from the
			// passed list itself, so the caller's settings lose it too; columns with an empty id
			// are kept.
			List<Guid> resultIds = SpreadsheetData.Results.GetVariables(111, false);
			for (int i = columnSettings.Count - 1; i >= 0; i--)
			{
				Guid variableId = columnSettings[i].Variable;
				if (variableId != Guid.Empty && !resultIds.Contains(variableId))
				{
					columnSettings.RemoveAt(i);
				}
			}

			string nameFormatWithSymbol;
			string nameFormatWithoutSymbol;
			GetNameFormats(out nameFormatWithSymbol, out nameFormatWithoutSymbol);
            displayedColumnsListView.Items.Clear();
            bool first = true;
            foreach (ColumnDataPersist columnData in columnSettings)
            {
				// Only the very first setting may be skipped, and only when its variable is empty;
				// later empty entries are still listed and show the undefined-column text.
				if (columnData.Variable != Guid.Empty || !first)
				{
					AddDisplayedColumn(columnData, displayedColumnsListView.Items.Count, nameFormatWithSymbol, nameFormatWithoutSymbol);
				}
				first = false;
			}
            this.AssignColumnLetters();
		}

        /// <summary>
        /// Gives each item the column characters for its current index and repaints; letters follow
        /// position, not the variable, so this has to run after every insert, removal or move.
        /// </summary>
        private void AssignColumnLetters()
        {
            for (int i = 0; i < displayedColumnsListView.Items.Count; i++)
            {
				DisplayedColumnListViewItem item = displayedColumnsListView.Items[i] as DisplayedColumnListViewItem;
				CheckParameter.ForAsFailure(item, "item as DisplayedColumnListViewItem");
                if (item != null)
                {
                    item.UpdateColumnCharacters(TASpreadsheetTextData.GetColumnCharacters(i));
                }
            }
            this.displayedColumnsListView.Invalidate();
        }

		private void AddDisplayedColumn(ColumnDataPersist columnData, int insertAt, string nameFormatWithSymbol, string nameFormatWithoutSymbol)
		{
            // Does nothing when SpreadsheetData is null.
            if (SpreadsheetData != null)
            {
                displayedColumnsListView.BeginUpdate();
                IVariableDisplay variable = SpreadsheetData.VariablesHandler.GetVariable(columnData.Variable);
                // A column whose variable the handler can't find is shown with a new Standard
                // variable whose only text is the undefined-column resource.
                if (variable == null)
                {
                    Variable var = new Variable(VariableType.Standard);
                    var.AddVariableText(new VariableText(Trios.Properties.Resources.SpreadsheetUndefinedColumn));
                    variable = var;
                }
                VariableWrapper wrapper = new VariableWrapper(variable, SpreadsheetData.VariablesHandler.VariablePreferences, null)
                {
                    NameFormatWithSymbol = nameFormatWithSymbol,
                    NameFormatWithoutSymbol = nameFormatWithoutSymbol,
                    Font = displayedColumnsListView.Font
                };
                DisplayedColumnListViewItem item = new DisplayedColumnListViewItem(columnData, wrapper);
                this.displayedColumnsListView.Insert(insertAt, item);
                this.AssignColumnLetters();
                displayedColumnsListView.EndUpdate();
            }
		}

		private void AddButtonClick(object sender, EventArgs e)
		{
			AddDisplayedColumns(availableVariablesListView.GetSelectedVariables());
		}

		private void AvailableVariablesListViewMouseDoubleClick(object sender, MouseEventArgs e)
		{
            if (availableVariablesListView.SelectedItems.Count > 0)
            {
                AddDisplayedColumns(availableVariablesListView.GetSelectedVariables());
            }
		}

        private void AddDisplayedColumns(IEnumerable<IVariableDisplay> variables)
        {
            string nameFormatWithSymbol;
			string nameFormatWithoutSymbol;
			GetNameFormats(out nameFormatWithSymbol, out nameFormatWithoutSymbol);
            displayedColumnsListView.BeginUpdate();
            // Selection is read once before inserting, so every new column goes in at that index;
            // with nothing selected (-1) they are appended.
            int selectedIndex = GetSelectedDisplayedColumn();
			int end = displayedColumnsListView.Items.Count;
			// Ids already displayed are gathered first so variables already in the list aren't
			// added again.
			List<Guid> displayedIds = new List<Guid>();
			for (int i = 0; i < end; i++)
			{
				DisplayedColumnListViewItem item = displayedColumnsListView.Items[i] as DisplayedColumnListViewItem;
				displayedIds.Add(item.Variable.Variable.Id);
			}
            foreach (IVariableDisplay variable in variables)
            {
				if (!displayedIds.Contains(variable.Id))
				{
					// end starts at the old item count and grows with each added column; with 3
					// items the first new column gets ColumnIndex 4 and VisiblePosition 4, the
					// next 5 and 5.
					ColumnDataPersist columnData = new ColumnDataPersist
					{
						Size = new Size(-1, 0),
						Variable = variable.Id,
                        ColumnIndex = end + 1,
						VisiblePosition = ++end,
					};
					// ColumnCharacters set in either branch are provisional, since
					// AssignColumnLetters rewrites them from list positions.
					if (selectedIndex < 0)
					{ // add to end
						columnData.ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(displayedColumnsListView.Items.Count);
						AddDisplayedColumn(columnData, displayedColumnsListView.Items.Count, nameFormatWithSymbol, nameFormatWithoutSymbol);
					}
					else
					{
						columnData.ColumnCharacters = TASpreadsheetTextData.GetColumnCharacters(selectedIndex);
						AddDisplayedColumn(columnData, selectedIndex, nameFormatWithSymbol, nameFormatWithoutSymbol);
					}
				}
			}
            this.AssignColumnLetters();
            displayedColumnsListView.EndUpdate();
            EnableButtons();
        }

		private void AddAllButtonClick(object sender, EventArgs e)
		{
			AddDisplayedColumns(availableVariablesListView.GetVariables());
		}

		private void RemoveButtonClick(object sender, EventArgs e)
		{
			RemoveDisplayedColumns();
		}

		private void DisplayedColumnsListViewMouseDoubleClick(object sender, MouseEventArgs e)
		{
			RemoveDisplayedColumns();
		}

		private void RemoveDisplayedColumns()
		{
			if (displayedColumnsListView.SelectedIndices.Count > 0)
			{
				// Remembers the first selected index, removes selected items from the highest
				// index down so lower indices stay valid, then selects what now sits there;
				// removing items 1 and 3 of 5 leaves 3 and selects the one that was at 2.
				int selectedIndex = displayedColumnsListView.SelectedIndices[0];
				displayedColumnsListView.BeginUpdate();
				for (int i = displayedColumnsListView.SelectedIndices.Count - 1; i >= 0; i--)
				{
					displayedColumnsListView.Items.RemoveAt(displayedColumnsListView.SelectedIndices[i]);
				}
                this.AssignColumnLetters();
				if (selectedIndex < displayedColumnsListView.Items.Count)
				{
					displayedColumnsListView.Items[selectedIndex].Selected = true;
				}
				displayedColumnsListView.EndUpdate();
                EnableButtons();
			}
		}

		/// <summary>
		/// Clears without renumbering, since no item is left to label.
		/// </summary>
		private void RemoveAllButtonClick(object sender, EventArgs e)
		{
			displayedColumnsListView.BeginUpdate();
			displayedColumnsListView.Items.Clear();
			displayedColumnsListView.EndUpdate();
			EnableButtons();
		}

		private void MoveUpButtonClick(object sender, EventArgs e)
		{
			// Moves only the first selected item; index 0 or no selection (-1) does nothing.
			int index = GetSelectedDisplayedColumn();
			if (index > 0)
			{
				this.MoveDisplayedColumn(index, index - 1);
			}
		}

		private void MoveDownButtonClick(object sender, EventArgs e)
		{
			// The last item or no selection does nothing.
			int index = GetSelectedDisplayedColumn();
			if (index >= 0 && index < displayedColumnsListView.Items.Count - 1)
			{
				this.MoveDisplayedColumn(index, index + 1);
			}
		}

		/// <summary>
		/// Removing then inserting shifts the items between the two indices by one, which suits the
		/// adjacent moves the buttons make; letters are renumbered for the new order.
		/// </summary>
		private void MoveDisplayedColumn(int index, int newIndex)
		{
			displayedColumnsListView.BeginUpdate();
			DisplayedColumnListViewItem item = displayedColumnsListView.Items[index] as DisplayedColumnListViewItem;
			CheckParameter.ForAsFailure(item, "item as DisplayedColumnListViewItem");
			if (item != null)
			{
				displayedColumnsListView.Items.RemoveAt(index);
				displayedColumnsListView.Items.Insert(newIndex, item);
                this.AssignColumnLetters();
			}
			displayedColumnsListView.EndUpdate();
		}

		private void AvailableVariablesListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}

		private void DisplayedColumnsListViewSelectedIndexChanged(object sender, EventArgs e)
		{
			EnableButtons();
		}

		/// <summary>
		/// Also reads Tab, so Tab has to be set before Load calls this.
		/// </summary>
		private void EnableButtons() {
			addButton.Enabled = availableVariablesListView.SelectedItems.Count > 0;
			addAllButton.Enabled = availableVariablesListView.Items.Count > 0;
			int selected = GetSelectedDisplayedColumn();
			removeButton.Enabled = selected >= 0;
			removeAllButton.Enabled = displayedColumnsListView.Items.Count > 0;
			moveUpButton.Enabled = selected > 0;
			moveDownButton.Enabled = selected >= 0 && selected < displayedColumnsListView.Items.Count - 1;
            var canStore = Tab.CanStoreColumnSetup();
            // The three default buttons are shown only when the tab can store a column setup;
            // ResizeButtons then works on whatever is still visible.
            resetToFactoryDefaultsButton.Visible = canStore;
            resetToUserDefaultsButton.Visible = canStore;
            saveAsUserDefaultsButton.Visible = canStore;
            ResizeButtons();
		}

        private void ResizeButtons()
        {
            // Takes the visible button in panelOkCancel with the most text characters, ties going
            // to the earliest in Controls order since OrderByDescending is stable, and anchors it
            // top-left; Cast<Button> throws if a non-button control is added to that panel.
            var widestVisibleButton = panelOkCancel.Controls
                .Cast<Button>()
                .Where(btn => btn.Visible)
                .OrderByDescending(btn => btn.Text.Count())
                .FirstOrDefault();
            if (widestVisibleButton != null)
                widestVisibleButton.Anchor = AnchorStyles.Top | AnchorStyles.Left;
        }

        /// <summary>
        /// Returns the first selected index, or -1 when nothing is selected; callers read -1 as
        /// "append" or "do nothing".
        /// </summary>
        private int GetSelectedDisplayedColumn()
        {
            if (displayedColumnsListView.SelectedIndices.Count > 0)
                return displayedColumnsListView.SelectedIndices[0];
            return -1;
        }

		private void ShowExtendedCheckBoxCheckedChanged(object sender, EventArgs e)
		{
            // Ignored while Load sets the checkbox; otherwise updates the flag and rebuilds the
            // available list.
            if (!_initializing)
            {
                ShowExtendedList = showExtendedCheckBox.Checked;
                FillAvailableVariablesList();
            }
		}

        /// <summary>
        /// Shows the form modally as a tool window with no caption text at the given location; a
        /// null ribbon shows nothing and returns Cancel.
        /// </summary>
        public DialogResult ShowAsWindowPopupOnRibbon(System.Windows.Forms.Control ribbon, Point location)
        {
            DialogResult result = DialogResult.Cancel;
            if (ribbon != null)
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow;
                Text = "";
                StartPosition = FormStartPosition.Manual;
                Location = location;
                result = ShowDialog(ribbon);
            }
            return result;
        }

		private void ResetToUserDefaultsButtonClick(object sender, EventArgs e)
		{
            ResetToDefaults(false);
		}

        private void ResetToFactoryDefaultsButtonClick(object sender, EventArgs e)
        {
            ResetToDefaults(true);
        }

        /// <summary>
        /// Fills a fresh settings object from the tab's factory or user defaults and lists its
        /// columns; _dataProcedureSettings itself is unchanged, so Columns still starts with its
        /// first stored entry.
        /// </summary>
        private void ResetToDefaults(bool useFactoryDefaults)
        {
            SpreadsheetDataProcedureSettings settings = new SpreadsheetDataProcedureSettings();
            Tab.LoadDataProcedureSettings(settings, useFactoryDefaults);
            displayedColumnsListView.BeginUpdate();
            FillDisplayedColumnsList(settings);
            displayedColumnsListView.EndUpdate();
            EnableButtons();
        }

        private void SaveAsUserDefaultsButtonClick(object sender, EventArgs e)
        {
            // The current columns are put on a clone rather than on _dataProcedureSettings;
            // reading Columns also updates VisiblePosition on the listed items.
            SpreadsheetDataProcedureSettings saveSettings = _dataProcedureSettings.Clone();
            saveSettings.ColumnSettings = this.Columns;
            Tab.SaveDataProcedureSettings(saveSettings);
		}

        private void ShowUserVariablescheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Same guard and refill as the extended checkbox, for the user-defined flag.
            if (!_initializing)
            {
                ShowUserVariables = showUserVariablesCheckBox.Checked;
                FillAvailableVariablesList();
            }
        }

        private void MatchGraphButtonClick(object sender, EventArgs e)
        {
            // Builds a column list from the graph's variables and shows it in place of the current
            // columns; FillDisplayedColumnsList still drops variables missing from the results and
            // a leading column with no variable.
            Collection<Guid> graphVariables = Tab.GetGraphVariables(true);
            List<ColumnDataPersist> columns = new List<ColumnDataPersist>();
            SpreadTab.AddVariablesToColumns(graphVariables, columns);
            displayedColumnsListView.BeginUpdate();
            FillDisplayedColumnsList(columns);
            displayedColumnsListView.EndUpdate();
            EnableButtons();
        }
        #endregion
	}
}
