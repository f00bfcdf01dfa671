/*
 * A user control with two VariablesListViews in a split container: selected variables in the top
 * panel and available variables in the bottom one. Fill stores the standard, extended and user
 * wrapper lists, puts the selected variables on top and the rest below, one group per content flag
 * with separators between groups. Checking an available row moves it to the top list. Unchecking a
 * selected row puts it back into its own group, in CompareTo order, found through the current
 * separator positions. The Initializing and Moving flags make the two ItemChecked handlers ignore
 * the check events that these moves raise. SizeSelected moves the splitter so the top list shows
 * up to four rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.Variables
{
    public partial class VariablesListViewWithSelect : UserControl
    {
        #region Public Constructors

        public VariablesListViewWithSelect()
        {
            // Set before InitializeComponent so that it matches the DefaultValue(true) attribute.
            // The first Fill overload reads it when building display lists.
            IncludeUnits = true;
            InitializeComponent();
        }

        #endregion

        #region Public Events

        [Description("The selection has changed.")]
        public event EventHandler SelectionChanged;

        #endregion

        #region Public Properties

        [DefaultValue(true)]
        public bool IncludeUnits { get; set; }

        /// <summary>
        /// When true, checking an available row swaps it with the single row already selected
        /// instead of adding to the selection.
        /// </summary>
        public bool SelectSingleVariable { get; set; }

        #endregion

        #region Public Methods

        public bool CheckBoxes
        {
            // The getter reads only the top list; the setter keeps both lists alike. The
            // one-argument MoveToAvailableVariables moves rows back only while this is true.
            get { return selectedListView.CheckBoxes; }
            set
            {
                selectedListView.CheckBoxes = value;
                availableListView.CheckBoxes = value;
            }
        }

        /// <summary>
        /// Turns the three collections into wrapper lists, sorted or in source order, and keeps
        /// them in the private properties. MoveToAvailableVariables later searches these same lists
        /// to find which group a returning row belongs to.
        /// </summary>
        public void Fill(VariablesListViewLists variables, VariablesListContent whatToShow, VariablesListSort doSort,
           IEnumerable<IVariableDisplay> selectedVariables, IVariablePreferences preferences, VariableOverride variableOverride,
           string nameFormatWithSymbol, string nameFormatWithoutSymbol, bool allowListVariables)
        {
            CheckParameter.ForNull(variables, null);
            CheckParameter.ForNull(selectedVariables, null);

            // Kept so the Insert methods know which groups are on screen when a row goes back.
            WhatToShowInList = whatToShow;

            if (doSort == VariablesListSort.Yes)
            {
                StandardVariables = VariablesListView.GetSortedList(variables.StandardVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
                ExtendedVariables = VariablesListView.GetSortedList(variables.ExtendedVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
                UserVariables = VariablesListView.GetSortedList(variables.UserVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            }
            else
            {
                StandardVariables = VariablesListView.MakeList(variables.StandardVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
                ExtendedVariables = VariablesListView.MakeList(variables.ExtendedVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
                UserVariables = VariablesListView.MakeList(variables.UserVariables, preferences, variableOverride, IncludeUnits, nameFormatWithSymbol, nameFormatWithoutSymbol);
            }

            // The stored lists themselves are passed on, so the rows shown and the lists searched
            // on return are built from the same wrappers.
            Fill(StandardVariables, ExtendedVariables, UserVariables, selectedVariables, whatToShow, allowListVariables);
        }

        /// <summary>
        /// Rebuilds both lists from scratch. Initializing stays true for the whole rebuild, so
        /// check events raised while rows are added do not reach the move logic.
        /// </summary>
        public void Fill(List<VariableWrapper> standardVariablesToUse, List<VariableWrapper> extendedVariablesToUse,
            List<VariableWrapper> userVariablesToUse, IEnumerable<IVariableDisplay> selectedVariables, VariablesListContent whatToShow,
            bool allowListVariables)
        {
            CheckParameter.ForNull(standardVariablesToUse, null);
            CheckParameter.ForNull(extendedVariablesToUse, null);
            CheckParameter.ForNull(userVariablesToUse, null);

            Initializing = true;
            selectedListView.BeginUpdate();
            availableListView.BeginUpdate();
            // The old items are disconnected first, so their embedded checkboxes and check
            // handlers do not stay behind.
            foreach (var listView in new[] { selectedListView, availableListView })
            {
                foreach (ListViewItem item in listView.Items)
                {
                    if (item is VariablesListViewItem listItem)
                    {
                        listView.DisconnectItem(listItem);
                    }
                }
                // Clearing runs after every old row has been disconnected, so no old row is left
                // hooked to a list.
                listView.Items.Clear();
            }

            // Selected rows go in first, and the top pane is sized to their count.
            AddSelectedVariables(standardVariablesToUse, extendedVariablesToUse, userVariablesToUse, selectedVariables);

            // Each shown group is followed by a separator. With Standard and Extended shown, the
            // list becomes standard rows, separator, extended rows, separator; the last separator
            // is then removed at the trailing-separator step.
            if ((whatToShow & VariablesListContent.Standard) != 0)
            {
                AddVariablesIfNotSelected(standardVariablesToUse, selectedVariables, allowListVariables);
                availableListView.AddSeparator();
            }

            if ((whatToShow & VariablesListContent.Extended) != 0)
            {
                AddVariablesIfNotSelected(extendedVariablesToUse, selectedVariables, allowListVariables);
                availableListView.AddSeparator();
            }

            if ((whatToShow & VariablesListContent.UserVariables) != 0)
            {
                AddVariablesIfNotSelected(userVariablesToUse, selectedVariables, allowListVariables);
            }

            // After this, any separator sits between two groups, which is what the Insert methods'
            // separator counts rely on.
            availableListView.RemoveTrailingSeparators();

            selectedListView.EndUpdate();
            availableListView.EndUpdate();
            Initializing = false;
        }

        /// <summary>
        /// Gets the selected variables.
        /// </summary>
        /// <returns>The collection of variables</returns>
        public VariableDisplayCollection GetSelectedVariables()
        {
            return selectedListView.GetSelectedVariables();
        }

        /// <summary>
        /// Clears the selected variables.
        /// </summary>
        public void ClearSelectedVariables()
        {
            // With an empty top list nothing changes and the splitter is not resized.
            if (selectedListView.Items.Count > 0)
            {
                availableListView.BeginUpdate();
                selectedListView.BeginUpdate();
                Initializing = true;

                // Separator positions are read again before each item is moved back.
                var separatorPositions = availableListView.FindSeparators();

                // Always takes the first row, so the loop ends once every row has been moved back.
                while (selectedListView.Items.Count > 0)
                {
                    var listItem = selectedListView.Items[0] as VariablesListViewItem;
                    selectedListView.Items.RemoveAt(0);

                    if (listItem != null)
                    {
                        // Each insertion shifts the index of every later separator, so positions
                        // read before it would point at the wrong rows.
                        separatorPositions = availableListView.FindSeparators();
                        MoveToAvailableVariables(listItem, separatorPositions);
                        // The uncheck happens while Initializing is true, so
                        // SelectedListViewItemChecked ignores it.
                        listItem.Checked = false;
                    }
                }

                selectedListView.EndUpdate();
                availableListView.EndUpdate();
                Initializing = false;
                // The count is zero here, so the top panel shrinks to its minimum size.
                SizeSelected(selectedListView.Items.Count);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each selected Id is looked up in the standard, extended and user lists in that order,
        /// and the first match is used. An Id found in none of them adds no row. Rows keep the
        /// order of selectedVariables.
        /// </summary>
        private void AddSelectedVariables(List<VariableWrapper> standardVariablesToUse,
         List<VariableWrapper> extendedVariablesToUse, List<VariableWrapper> userVariablesToUse,
         IEnumerable<IVariableDisplay> selectedVariables)
        {
            CheckParameter.ForNull(standardVariablesToUse, null);
            CheckParameter.ForNull(extendedVariablesToUse, null);
            CheckParameter.ForNull(userVariablesToUse, null);

            foreach (var variable in selectedVariables)
            {
                var foundVariable = FindVariable(variable.Id, standardVariablesToUse);

                if (foundVariable == null)
                {
                    foundVariable = FindVariable(variable.Id, extendedVariablesToUse);

                    if (foundVariable == null)
                    {
                        foundVariable = FindVariable(variable.Id, userVariablesToUse);
                    }
                }

                if (foundVariable != null)
                {
                    selectedListView.Add(foundVariable, true);
                }
            }

            SizeSelected(selectedListView.Items.Count);
        }

        /// <summary>
        /// Ids are matched against the selection before a row is made, so no variable appears in
        /// both lists after Fill.
        /// </summary>
        private void AddVariablesIfNotSelected(IEnumerable<VariableWrapper> variables, IEnumerable<IVariableDisplay> selectedVariables, bool allowListVariables)
        {
            foreach (var variable in variables)
            {
                // Don't add if the variable has already been selected, and
                // if allowListVariables is false we do not add any list variables.
                if (FindVariable(variable.Variable.Id, selectedVariables) == null && (variable.Variable.IsVariableList == false || allowListVariables))
                {
                    availableListView.Add(variable, false);
                }
            }
        }

        /// <summary>
        /// Linear search by Id; returns the first match, or null when none matches.
        /// </summary>
        private static VariableWrapper FindVariable(Guid variableId, List<VariableWrapper> variables)
        {
            VariableWrapper foundVariable = null;

            foreach (var variable in variables)
            {
                if (variable.Variable.Id == variableId)
                {
                    foundVariable = variable;
                    break;
                }
            }

            return foundVariable;
        }

        /// <summary>
        /// Returns the index of the first match or -1; callers only test whether it is at least
        /// zero.
        /// </summary>
        private static int FindVariableIndex(Guid variableId, List<VariableWrapper> variables)
        {
            var foundVariable = -1;

            for (var i = 0; i < variables.Count; i++)
            {
                var variable = variables[i];

                if (variable.Variable.Id == variableId)
                {
                    foundVariable = i;
                    break;
                }
            }

            return foundVariable;
        }

        /// <summary>
        /// Same search over the display interface, used to test whether a wrapper is already
        /// selected.
        /// </summary>
        private static IVariableDisplay FindVariable(Guid variableId, IEnumerable<IVariableDisplay> variables)
        {
            IVariableDisplay foundVariable = null;

            foreach (var variable in variables)
            {
                if (variable.Id == variableId)
                {
                    foundVariable = variable;
                    break;
                }
            }

            return foundVariable;
        }

        /// <summary>
        /// Only an uncheck acts here, and only outside a fill or a move. The Contains test skips a
        /// row that has already left the top list, but SelectionChanged is raised either way.
        /// </summary>
        private void SelectedListViewItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked == false)
            {
                if (Initializing == false && Moving == false)
                {
                    var listItem = e.Item as VariablesListViewItem;

                    if (listItem != null)
                    {
                        if (selectedListView.Items.Contains(listItem))
                        {
                            // Sized for one row fewer before the removal, so the splitter already
                            // fits the final count.
                            SizeSelected(selectedListView.Items.Count - 1);

                            // Moving keeps check events raised by Remove and the reinsertion from
                            // re-entering either handler.
                            Moving = true;
                            selectedListView.Remove(listItem);
                            MoveToAvailableVariables(listItem);
                            Moving = false;
                        }

                        OnSelectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Only a new check outside a fill or a move acts. In multi-select the row moves up and the
        /// pane is sized for one more row first. In single-select an existing different row is
        /// swapped out; a row with the same Id moves nothing.
        /// </summary>
        private void AvailableListViewItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                if (Initializing == false && Moving == false)
                {
                    var listItem = e.Item as VariablesListViewItem;

                    if (listItem != null)
                    {
                        Moving = true;

                        if (SelectSingleVariable)
                        {
                            VariablesListViewItem selectedItem = null;

                            if (selectedListView.Items.Count > 0)
                            {
                                selectedItem = selectedListView.Items[0] as VariablesListViewItem;
                            }

                            if (selectedItem != null)
                            {
                                if (selectedItem.Variable.Variable.Id != listItem.Variable.Variable.Id)
                                {
                                    // Swap: the new row goes up, and the old one is unchecked
                                    // while Moving is true, so its event is ignored. It is then
                                    // returned to its group below.
                                    availableListView.Remove(listItem);
                                    selectedItem.Checked = false;
                                    selectedListView.Remove(selectedItem);
                                    selectedListView.Add(listItem);
                                    MoveToAvailableVariables(selectedItem);
                                }
                            }
                            else
                            {
                                // No row was selected yet, so the row simply moves up and the pane
                                // is sized for it.
                                availableListView.Remove(listItem);
                                selectedListView.Add(listItem);
                                SizeSelected(selectedListView.Items.Count);
                            }
                        }
                        else
                        {
                            if (availableListView.Items.Contains(listItem))
                            {
                                SizeSelected(selectedListView.Items.Count + 1);
                                availableListView.Remove(listItem);
                                selectedListView.Add(listItem);
                            }
                        }

                        Moving = false;
                        OnSelectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the placement in Initializing so check events from inserting are ignored. When
        /// CheckBoxes is false or a fill is running, the row is not put back at all.
        /// </summary>
        private void MoveToAvailableVariables(VariablesListViewItem listItem)
        {
            if (CheckBoxes && Initializing == false)
            {
                availableListView.BeginUpdate();
                Initializing = true;

                var separatorPositions = availableListView.FindSeparators();

                MoveToAvailableVariables(listItem, separatorPositions);

                availableListView.EndUpdate();
                Initializing = false;
            }
        }

        /// <summary>
        /// The group is the first stored list holding the row's Id: standard, then extended, then
        /// user. A row found in none of them is not reinserted.
        /// </summary>
        private void MoveToAvailableVariables(VariablesListViewItem listItem, List<int> separatorPositions)
        {
            var foundIndex = FindVariableIndex(listItem.Variable.Variable.Id, StandardVariables);

            if (foundIndex >= 0)
            {
                InsertInStandardList(listItem, separatorPositions);
            }
            else
            {
                foundIndex = FindVariableIndex(listItem.Variable.Variable.Id, ExtendedVariables);

                if (foundIndex >= 0)
                {
                    InsertExtendedVariable(listItem, separatorPositions);
                }
                else
                {
                    foundIndex = FindVariableIndex(listItem.Variable.Variable.Id, UserVariables);

                    if (foundIndex >= 0)
                    {
                        InsertUserVariable(listItem, separatorPositions);
                    }
                }
            }
        }

        /// <summary>
        /// A user row whose group is hidden goes into the standard range instead. With no
        /// separators, a separator and the row are added at the end. With one separator and
        /// Extended hidden, that separator opens the user group, so the row is placed from it to
        /// the last index. With one separator and Extended shown, the user group is missing, so a
        /// new separator and the row are added. With two or more, the user group starts at the
        /// second separator.
        /// </summary>
        private void InsertUserVariable(VariablesListViewItem listItem, List<int> separatorPositions)
        {
            if ((WhatToShowInList & VariablesListContent.UserVariables) != 0)
            {
                if (separatorPositions.Count == 0)
                {
                    availableListView.AddSeparator();
                    availableListView.Add(listItem);
                }
                else if (separatorPositions.Count == 1)
                {
                    if ((WhatToShowInList & VariablesListContent.Extended) == 0)
                    {
                        InsertItemInAvailableList(listItem, separatorPositions[0], availableListView.Items.Count - 1);
                    }
                    else
                    {
                        availableListView.AddSeparator();
                        availableListView.Add(listItem);
                    }
                }
                else
                {
                    InsertItemInAvailableList(listItem, separatorPositions[1], availableListView.Items.Count - 1);
                }
            }
            else
            {
                InsertInStandardList(listItem, separatorPositions);
            }
        }

        /// <summary>
        /// An extended row whose group is hidden goes into the standard range. If the stored
        /// extended list has more than one entry, the row is placed from the first separator to the
        /// list end, or to just before the second separator when one exists. Otherwise a new
        /// separator is inserted at the second separator's index and the row right after it.
        /// </summary>
        private void InsertExtendedVariable(VariablesListViewItem listItem, List<int> separatorPositions)
        {
            if ((WhatToShowInList & VariablesListContent.Extended) != 0)
            {
                if (separatorPositions.Count == 0)
                {
                    availableListView.AddSeparator();
                    availableListView.Add(listItem);
                }
                else
                {
                    if (ExtendedVariables.Count > 1)
                    {
                        int end;

                        if (separatorPositions.Count == 1)
                        {
                            end = availableListView.Items.Count - 1;
                        }
                        else
                        {
                            end = separatorPositions[1] - 1;
                        }

                        InsertItemInAvailableList(listItem, separatorPositions[0], end);
                    }
                    else
                    {
                        availableListView.InsertSeparator(separatorPositions[1]);
                        availableListView.Insert(separatorPositions[1] + 1, listItem);
                    }
                }
            }
            else
            {
                InsertInStandardList(listItem, separatorPositions);
            }
        }

        /// <summary>
        /// The standard range runs from index 0 to just before the first separator, or over the
        /// whole list when there is none. Example: separators at [3] gives range 0 to 2.
        /// </summary>
        private void InsertInStandardList(VariablesListViewItem listItem, List<int> separatorPositions)
        {
            int end;

            if (separatorPositions.Count == 0)
            {
                end = availableListView.Items.Count - 1;
            }
            else
            {
                end = separatorPositions[0] - 1;
            }

            InsertItemInAvailableList(listItem, 0, end);
        }

        /// <summary>
        /// Scans the range and inserts before the first row that the new item sorts at or before
        /// under VariableWrapper.CompareTo. Entries that are not VariablesListViewItem are skipped.
        /// If no row qualifies, the item goes right after endPosition. Example: range 4 to 6, where
        /// the item sorts after row 4 but not after row 5, puts it at 5.
        /// </summary>
        private void InsertItemInAvailableList(VariablesListViewItem itemToInsert, int startPosition, int endPosition)
        {
            var variableWrapper = itemToInsert.Variable;
            var found = -1;

            for (var i = startPosition; i <= endPosition; ++i)
            {
                var item = availableListView.Items[i] as VariablesListViewItem;

                if (item != null)
                {
                    if (variableWrapper.CompareTo(item.Variable) <= 0)
                    {
                        found = i;
                        break;
                    }
                }
            }

            if (found == -1)
            {
                availableListView.Insert(endPosition + 1, itemToInsert);
            }
            else
            {
                availableListView.Insert(found, itemToInsert);
            }
        }

        /// <summary>
        /// Sizes the selected list view.
        /// </summary>
        /// <param name="itemCount">The item count.</param>
        private void SizeSelected(int itemCount)
        {
            // Works out the splitter distance for the top pane. The row height is measured from
            // the first row of the top list, or taken as Panel1MinSize when that list is empty.
            // Example: 6 rows of height 17 are capped to 4, giving 4 * 18 + 2 = 74.
            var count = itemCount;

            // only show up to 4
            if (count > 4)
            {
                count = 4;
            }

            // No rows shrinks the top pane to its minimum size.
            if (count == 0)
            {
                splitContainer1.SplitterDistance = splitContainer1.Panel1MinSize;
            }
            else
            {
                var heightOfItem = splitContainer1.Panel1MinSize;

                if (selectedListView.Items.Count > 0)
                {
                    heightOfItem = selectedListView.GetItemRect(0).Height;
                }

                splitContainer1.SplitterDistance = (count * (heightOfItem + 1)) + 2; // 1 is the space between the items, the + 2 is the space between the 2 list views
            }
        }

        private void OnSelectionChanged()
        {
            // The handler is copied to a local, so a listener removed between the null test and
            // the call cannot cause a null call.
            var handler = SelectionChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// True during Fill, ClearSelectedVariables and each move back; both check handlers ignore
        /// events while it is set.
        /// </summary>
        private bool Initializing { get; set; }

        private VariablesListContent WhatToShowInList { get; set; }

        /// <summary>
        /// Set only by the first Fill overload. It is the reference list that decides a returning
        /// row's group, not what is on screen.
        /// </summary>
        private List<VariableWrapper> StandardVariables { get; set; }

        private List<VariableWrapper> ExtendedVariables { get; set; }

        private List<VariableWrapper> UserVariables { get; set; }

        /// <summary>
        /// True while a check handler is moving rows between the lists, so the events those moves
        /// raise are ignored.
        /// </summary>
        private bool Moving { get; set; }

        #endregion
    }
}
