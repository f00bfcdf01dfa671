using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Class for the title portion of a dialog node.
    /// </summary>
    public partial class CNodeTitle : UserControl
    {
        #region Public Members
        /// <summary>
        /// Starts in the Label state with the disabled text hidden; the enabled-change handler
        /// later swaps between the live controls and the disabled text.
        /// </summary>
        public CNodeTitle()
        {
            this.InitializeComponent();
            // Going through the property rather than the field applies the Label visibility rules
            // to the freshly loaded controls.
            this.LabelState = StateType.Label;
            this.LabelDisabledText.Visibility = Visibility.Collapsed;
            // Enabling and disabling decides whether the combos or the single-line summary text
            // are shown.
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(CNodeTitleIsEnabledChanged);
        }
        #endregion

        #region Public Properties
        // Member variable for obtain label state
        private StateType labelState = StateType.Label;
        // Determines the contents
        //  Label = 0; Has text label
        //  SingleCombo = 1; Has a combo box holding extra text
        //  DualCombo = 2; Has two combo boxes with optional interdependance
        public enum StateType
        {
            /// <summary>
            /// Only Label makes the enabled handler leave the title alone; every other state can
            /// collapse to the disabled text.
            /// </summary>
            Label = 0,
            SingleCombo = 1,
            DualCombo = 2,
            LabelDualCombo = 3,
        }
        // Return the type state of the control
        public StateType LabelState {
            get
            {
                return labelState;
            }
            set
            {
                // The state is stored before any visibility changes, so the enabled handler can
                // reapply it later by assigning the field back through this property.
                labelState = value;
                // Everything is hidden first so each case only has to list what it shows; a value
                // outside the enum leaves all three hidden.
                this.LabelText.Visibility = Visibility.Collapsed;
                this.FirstCombo.Visibility = Visibility.Collapsed;
                this.SecondCombo.Visibility = Visibility.Collapsed;
                switch (value)
                {
                    case StateType.Label:
                        this.LabelText.Visibility = Visibility.Visible;
                        break;
                    case StateType.DualCombo:
                        this.FirstCombo.Visibility = Visibility.Visible;
                        this.SecondCombo.Visibility = Visibility.Visible;
                        break;
                    case StateType.LabelDualCombo:
                        this.FirstCombo.Visibility = Visibility.Visible;
                        this.SecondCombo.Visibility = Visibility.Visible;
                        this.LabelText.Visibility = Visibility.Visible;
                        break;
                    // SingleCombo shows the label with the second combo, not the first:
                    // SingleComboInitalization fills SecondCombo only.
                    case StateType.SingleCombo:
                        this.LabelText.Visibility = Visibility.Visible;
                        this.SecondCombo.Visibility = Visibility.Visible;
                        break;
                }

            }
        }
        // Property accessor to control text of node when has epanded
        // is enabled.  Resets control to label if not.
        public string Text
        {
            get
            {
                return this.LabelText.Text;
            }
            set
            {
                // Automatically move control back to text label
                if (LabelState != StateType.Label) LabelState = StateType.Label;
                // If the control is visible, just change it's text
                if (LabelText.Visibility == Visibility.Visible) LabelText.Text = value;
                // Else change the text of the disabled text
                else LabelText.Text = LabelDisabledText.Text = value;
            }
        }
        // Property accessor to set text of single combo.
        public string SingleComboText
        {
            set
            {
                // Only the state and label change here; the combo items come from
                // SingleComboInitalization.
                LabelState = StateType.SingleCombo;
                LabelText.Text = value;
            }
        }
        // Property accessor to set dual combo text
        public string DualComboText
        {
            get
            {
                return LabelText.Text;
            }
            set
            {
                // Automatically updates state if not already updated
                if (this.LabelState == StateType.DualCombo || this.LabelState == StateType.LabelDualCombo)
                {
                    this.LabelState = StateType.LabelDualCombo;
                    this.LabelText.Text = value;
                }
            }
        }
        public delegate void DualComboSelectionChanged(object node, int firstComboIndex, int secondComboIndex);
        public delegate string[] StringFromPrimarySelection(string selectedStringT);
        #endregion

        #region Private Members

        // Member that hinders the loop that occurs when combo boxes are updated
        private bool freezeNodeCallback = false;

        // When TRUE will block external callbacks from the node title (stopping loop)
        public bool FreezeNodeCallback
        {
            // Checked only by SecondComboSelectionChanged; FirstComboSelectionChanged runs whether
            // or not this is set.
            get { return freezeNodeCallback; }
            set
            {
                freezeNodeCallback = value;
            }
        }
        // Callback that sets the empause coloring of the control if it is disabled
        private void CNodeTitleIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Adjust state according to enabled only if has be set to proper state
            if (this.labelState != StateType.Label)
            {
                // Isolate Owning Node
                CDialogNode OwningNode = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;

                // Find expand state
                ExpandStates OwningNodeExpandState = OwningNode != null ? (ExpandStates)OwningNode.DialogNodeBar.ExpandState : ExpandStates.Contracted;

                // If the node is not expanded and the label state is not text, collapse to disabled text
                if (!this.IsEnabled || (OwningNode != null && OwningNodeExpandState != ExpandStates.Expanded))
                {
                    this.LabelText.Visibility = Visibility.Collapsed;
                    this.FirstCombo.Visibility = Visibility.Collapsed;
                    this.SecondCombo.Visibility = Visibility.Collapsed;
                    // The disabled text is rebuilt from the live controls before they are shown
                    // again, so it reflects the current selections.
                    UpdateDisabledLabelText();
                    this.LabelDisabledText.Visibility = Visibility.Visible;
                }
                    // Else either revert back the combos
                    // Or Restore the primary states
                else
                {
                    this.LabelDisabledText.Visibility = Visibility.Collapsed;
                    // Assigning the field back through the property reapplies the visibility rules
                    // for the stored state.
                    this.LabelState = this.labelState;
                }
            }

        }

        public void UpdateDisabledLabelText()
        {
            // The parts are joined with single spaces; an empty combo still adds its space, e.g.
            // "Step A " when SecondCombo is blank.
            this.LabelDisabledText.Text = LabelText.Text + " "
                + FirstCombo.Text + " "
                + SecondCombo.Text;

            // The thumbnail text is recoloured along with the disabled text, grey only when the
            // label equals the resource's disabled-step text.
            this.LabelDisabledText.Foreground = LabelThumbnailText.Foreground = (LabelText.Text == 
                Properties.Resources.ExperimentStepDisabledText) ? 
                SystemColors.GrayTextBrush : this.Foreground;
        }

        /// <summary>
        /// The summary text is refreshed at once so a collapsed or disabled title shows the new
        /// label.
        /// </summary>
        public void UpdateLabelText(string textUpdate)
        {
            this.LabelText.Text = textUpdate;
            UpdateDisabledLabelText();
        }

        /// <summary>
        /// Each call adds the handler again without removing the old one, so calling this twice
        /// means the handler runs twice per change.
        /// </summary>
        public void SingleComboInitalization(string descriptor,
            object[] singleBoxObjects,
            SelectionChangedEventHandler valueChangedHandler)
        {
            // Place static text of label in label
            LabelText.Text = descriptor;

            // Clear all items from label combo
            SecondCombo.Items.Clear();

            // Add each item to combo box if valid
            // this was, it is not necessary to clear
            // the box later when set to null
            if (singleBoxObjects != null)
            {
                // A null array leaves the combo empty; setting SelectedIndex to 0 on an empty
                // combo then selects nothing.
                foreach (object currentItem in singleBoxObjects) SecondCombo.Items.Add(currentItem);
            }
            // Default to first item in combolist
            SecondCombo.SelectedIndex = 0;

            // Set the label try of the control
            this.LabelState = StateType.SingleCombo;

            // Add event handler to handle when a value on the control is changed
            SecondCombo.SelectionChanged += valueChangedHandler;
        }

        /// <summary>
        /// The second combo's handler is added each time this runs, so initialising a title twice
        /// makes each second combo selection change fire twice.
        /// </summary>
        public void DualComboInitalization(IEnumerable<string> firstComboBoxItems,
            StringFromPrimarySelection functionToGetSubStrings,
            DualComboSelectionChanged functionCalledToRequestNewForm)
        {
            // Stall callback from node title from unendless loop
            this.FreezeNodeCallback = true;

            // Clear all items from primary (first) combo box
            FirstCombo.SelectionChanged -= FirstComboSelectionChanged;
            FirstCombo.Items.Clear();
            // Add each item on the primary (first) combo box
            foreach (string currentItem in firstComboBoxItems) FirstCombo.Items.Add(currentItem);
            // Add callback that will launch when the first combo box changes
            FirstCombo.Tag = functionToGetSubStrings;
            // Add event handler on first combo box for when the selected item is changed
            FirstCombo.SelectionChanged += new SelectionChangedEventHandler(FirstComboSelectionChanged);

            // Second combo box will use the tag to notify its owner when something on this combo box changed
            SecondCombo.Tag = functionCalledToRequestNewForm;
            // Add event handler on second combo box for when the selected item is changed
            SecondCombo.SelectionChanged += new SelectionChangedEventHandler(SecondComboSelectionChanged);

            // Set the first combo box to its base item making sure the second is in sink
            FirstCombo.SelectedIndex = 0;

            // Set the control to display the dual box form
            this.LabelState = StateType.DualCombo;

            // Unfreeze callback from node title
            this.FreezeNodeCallback = false;

        }

        // Used when constructing new dialog in set to quickly set the two comboboxes at once freezing
        // callbacks made to the owning node until proper values assigned
        public void DualComboSetValues(string firstComboSelection, string secondComboSelection, UIElement dialogNode)
        {
            // Freeze computation
            this.freezeNodeCallback = true;
            bool setTitlesInvalid = false;

            // Create first combo selection if there is no default text selected
            if (FirstCombo.Items.Contains(firstComboSelection) == false)
            {
                FirstCombo.Items.Add(firstComboSelection);
                setTitlesInvalid = true;
            }
            // Changing the first selection refills the second combo through its handler, so the
            // second value has to be looked up after this line, not before.
            FirstCombo.SelectedIndex = FirstCombo.Items.IndexOf(firstComboSelection);

            // Create second combo selection if there is no default text selected
            if (SecondCombo.Items.Contains(secondComboSelection) == false)
            {
                SecondCombo.Items.Add(secondComboSelection);
                setTitlesInvalid = true;
            }
            SecondCombo.SelectedIndex = SecondCombo.Items.IndexOf(secondComboSelection);

            // Connect the dialog node to the control
            CDialogNode CurrentNode = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode))
                as CDialogNode;
            if (CurrentNode != null)
            {
                CurrentNode.DialogNodeElement = dialogNode;
                // Expanding here makes the enabled handler show the live combos instead of the
                // disabled text.
                CurrentNode.DialogNodeBar.ExpandState = ExpandStates.Expanded;

                // Update the state of the node to be dirty
                if (setTitlesInvalid == true) CDialogTreeControl.SetInvalidNodeState(CurrentNode, false);
            }
            // Release the hold on calling the dialog node caller
            this.freezeNodeCallback = false;
        }

        /// <summary>
        /// The handlers are detached while the items are replaced, so clearing and refilling does
        /// not call the owner or refill the second combo.
        /// </summary>
        public void RefreshDualCombo(List<string> firstComboBoxItems, List<string> secondComboBoxItems)
        {
            // We will need to preserve the current selections
            FirstCombo.SelectionChanged -= FirstComboSelectionChanged;
            SecondCombo.SelectionChanged -= SecondComboSelectionChanged;

            // These casts assume the items are strings; a non-string item would throw here.
            string savedFirstComboText = (string)FirstCombo.SelectedItem;
            string savedSecondComboText = (string)SecondCombo.SelectedItem;

            // If the current selection isn't even an option in the list, then the caller should
            // call DualComboInitialization() instead.  In that case do not alter these combo boxes

            // If the current first combo selected item is an option in the first combo box, preserve it
            // and all adjacent items
            bool originalItemfoundInList = firstComboBoxItems.Contains(savedFirstComboText);
            // If the old first selection is not in the new list, the first combo is left exactly
            // as it was.
            if (originalItemfoundInList)
            {
                FirstCombo.Items.Clear();
                // Add each item on the primary (first) combo box (preserves uppercase/lower case)
                foreach (string currentItem in firstComboBoxItems) FirstCombo.Items.Add(currentItem);

                // Now that we have assured the original text is coming over and in its same list position
                // place it in the combobox on screen
                FirstCombo.SelectedIndex = firstComboBoxItems.IndexOf(savedFirstComboText);

            }

            // Lastly make sure when we finish that the second combo box index can still locate saved text
            SecondCombo.Items.Clear();
            // Preserve the new secondary combo box items
            // Since in case note there is only one sequence of position there is no possibility of invalid second combo values
            foreach (string currentItem in secondComboBoxItems) SecondCombo.Items.Add(currentItem);

            // A saved second value that is no longer offered is added at the end, so the current
            // selection survives the refresh.
            if (!secondComboBoxItems.Contains(savedSecondComboText))
            {
                // Add the saved item so that the current secondComboBox selection
                // is still available
                SecondCombo.Items.Add(savedSecondComboText);
            }

            // IndexOf is taken on the new list, which does not hold the added item, so this can be
            // -1. The SelectedItem assignment below is what restores the selection.
            SecondCombo.SelectedIndex = secondComboBoxItems.IndexOf(savedSecondComboText);

            // Do a redundant set of the item from the Saved text in case there was some "normalizing" done
            // when it saves to the list with the duplicated text! (this can occur!)
            SecondCombo.SelectedItem = savedSecondComboText;

            // Restore the selection changed callabcks
            FirstCombo.SelectionChanged += FirstComboSelectionChanged;
            SecondCombo.SelectionChanged += SecondComboSelectionChanged;
        }

        // Chooses which options to visibly have available for selection This determines which options are valid
        // and also what are not valid! Hence it is fairly expensive.  Call rarely!  Because data comes in as stringList
        // you can more easily use the Linq Library entensions in this method.  When Refresh Dual COmbo uses the data
        // its wraps as comboboxItems, the function is mave slightly friendler and opens the 
        // possibility that SecondCombo.Items can be directly called.  So note items.Text is what is expects for input.
        // Paramters: itemsText in input if they have been manifested and passed in externally.  This will speed up
        // the algorithm eariler.  The purpose of the entire routine is to essentially remove all invalid items in the 
        // second combo box while preserving the valid items.  Since items.Text == string we will need to determine
        // which items output are already available to Second Combo box.  Second Combo box items are in DisplayOrder
        // Items are added once since the sequences are derived from a string of unique text characters - but
        // - because we have cut down the number of functions that can still access this function which are absolutely only
        // where we would want to get access this version of the method takes two valild paramets slightly faster then the
        // other version of this overload.  The logic below uses a one paramter version find the second paramter and
        // then proceeds with the two paramter *clean update* of the second ComboBox options.

        public void AssureSecondComboIsCorrect(List<string> itemsText = null)
        {
            // Ascertain which items in current second combo box are unavailbles from ones
            // who should not be available given current state
            if (itemsText == null) itemsText = new List<string>(
                (FirstCombo.Tag as StringFromPrimarySelection)
                (FirstCombo.Items[FirstCombo.SelectedIndex].ToString()));

            // Get a List of the Items in the SecondCombo BOx (Text)
            List<string> currentItemsInSecondBox = SecondCombo.Items.Cast<Object>().Select(curObject => curObject.ToString()).ToList();

            // This routine is breaking the rule out of invalid states to bulk update the SecondCombo
            // Box every time a new Primary Combo box sequence is selected. - 7/10/2012 

            // Cleanly remove duplicate items, replacing them with items that are in itemsText only (since we are assuring it)
            // If there's a false invalid itemselected check and see if this works!
            IEnumerable<string> uncommonItemsToRemoveAndReplaceWith = itemsText.ToArray().Except(currentItemsInSecondBox.ToArray()).Union(currentItemsInSecondBox.ToArray().Except(itemsText.ToArray()));

            // Each item in the symmetric difference is added if the combo lacks it and removed if
            // it has it. The new items go at the end, so the combo's order can differ from
            // itemsText.
            foreach (string item in uncommonItemsToRemoveAndReplaceWith) if (!SecondCombo.Items.Contains(item)) SecondCombo.Items.Add(item); else SecondCombo.Items.Remove(item);
        }

        #endregion
        #region Private Methods
        private void FirstComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing sets SecondCombo.SelectedIndex to -1, which is why
            // SecondComboSelectionChanged checks the index range.
            SecondCombo.Items.Clear();

            // Recover the callback that established the combobox and call it with
            // the text value of the selected index
            string[] subComboCollection = (FirstCombo.Tag as StringFromPrimarySelection)
                (FirstCombo.Items[FirstCombo.SelectedIndex].ToString());
            foreach (string subItem in subComboCollection) SecondCombo.Items.Add(subItem);

            /// By not @# calling see here http://forums.microsoft.com/MSDN/ShowPost.aspx?PostID=4259778&SiteID=1 for more information

            // Calling this callback forces selection changed made to the second combo
            SecondCombo.SelectedIndex = 0;

            // Make the state button for the node to be focused (means logic relating to 
            // combination of both combo boxes is finished)
            CDialogNode owningNode = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
            if (owningNode != null && owningNode.DialogNodeBar is CDialogNodeBarNaked)
                (owningNode.DialogNodeBar as CDialogNodeBarNaked).NodeStateButton.Focus();

            UpdateDisabledLabelText();
        }

        private void SecondComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // If routine is called from SetValue(., .) block callback to the CDialogNode so what its done before it throws off computations
            if (!FreezeNodeCallback)
            {
                // Seek the owning CDialogNode and gather the parameters needed to update the control from
                // combo boxes
                CDialogNode owningNode = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
                if (owningNode != null)
                {
                    // Both indexes must be in range before the owner is notified; clearing and
                    // refilling can leave either one at -1.
                    if (SecondCombo.Items.Count > SecondCombo.SelectedIndex && SecondCombo.SelectedIndex > -1 &&
                        FirstCombo.Items.Count > FirstCombo.SelectedIndex && FirstCombo.SelectedIndex > -1)
                    {
                        (SecondCombo.Tag as DualComboSelectionChanged)
                            (owningNode, FirstCombo.SelectedIndex, SecondCombo.SelectedIndex);
                    }

                    // Make the state button for the node to be focused (means logic relating to 
                    // combination of both combo boxes is finished)
                    if (owningNode.DialogNodeBar is CDialogNodeBarNaked)
                        (owningNode.DialogNodeBar as CDialogNodeBarNaked).NodeStateButton.Focus();
                }
            }
            // Update the base guts of the title

            UpdateDisabledLabelText();
        }
        #endregion

        private void DropDownOpened(object sender, EventArgs e)
        {
            // Seek the owning CDialogNode and expand it
            CDialogNode owningNode = CDialogTreeControl.ControlFromObject(this, typeof(CDialogNode)) as CDialogNode;
            // Opening either drop-down expands the node, so the combos stay visible and are not
            // swapped for the disabled text.
            if (owningNode != null && owningNode.DialogNodeBar.ExpandState != ExpandStates.Expanded) owningNode.DialogNodeBar.ExpandState = ExpandStates.Expanded;
        }

        // To prevent any possiblity of adding the first combo event handler multiple times
        private EventHandler _firstComboDropDownOpenEventHandler;
        public void AddFirstComboDropDownOpenEventHandler(System.EventHandler handler)
        {
            // Only the first handler is kept; later calls are ignored until removal.
            if (_firstComboDropDownOpenEventHandler == null)
            {
                FirstCombo.DropDownOpened += handler;
                _firstComboDropDownOpenEventHandler = handler;
            }
        }

        public void RemoveFirstComboDropDownOpenEventHandler()
        {
            // The stored handler is cleared here, so after removal
            // AddFirstComboDropDownOpenEventHandler accepts a new handler.
            if (_firstComboDropDownOpenEventHandler != null)
            {
                FirstCombo.DropDownOpened -= _firstComboDropDownOpenEventHandler;
                _firstComboDropDownOpenEventHandler = null;
            }
        }


    }
}
