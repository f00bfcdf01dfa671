using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class SuperCombo : CSuperCombo, IScalarTextBox
    {
        #region properties required for IScalarTextBox
        /// <summary>
        /// While swapped out the editable element lives in visibleSelection, not in the selected
        /// item, so both places are checked.
        /// </summary>
        public bool HasError
        {
            get
            {
                //check the current selection
                ContentControl cc = SelectedItem as System.Windows.Controls.ComboBoxItem;
                IScalarTextBox iSTB = cc?.Content as IScalarTextBox;
                //if the current selection looks like a IScalar, then that's what we check, if not check the current visibleSelection, if there is one
                if (iSTB != null)
                {
                    //this causes the parent of SuperCombo to 'think' that a visibile text box has an error...so for SuperCombos
                    //must force it to check non-visibility
                    return IsVisible && iSTB.HasErrorIgnoreVisibility;
                }
                else if (visibleSelection != null && visibleSelection.Children.Count > 0 && visibleSelection.Children[0] as IScalarTextBox  != null)
                {
                    return (visibleSelection.Children[0] as IScalarTextBox).HasErrorIgnoreVisibility;
                }

                //no current selection to check
                return false;
            }
        }

        private IScalarTextBox SelectedScalarTextBox
        {
            get
            {
                //check the current selection
                ContentControl cc = SelectedItem as System.Windows.Controls.ComboBoxItem;
                IScalarTextBox iSTB = cc?.Content as IScalarTextBox;
                //if the current selection looks like a IScalar, then that's what we check, if not check the current visibleSelection, if there is one
                if (iSTB != null)
                {
                    return iSTB;
                }
                else if (visibleSelection != null && visibleSelection.Children.Count > 0 && visibleSelection.Children[0] as IScalarTextBox != null)
                {
                    return visibleSelection.Children[0] as IScalarTextBox;
                }

                //no current selection to check
                return null;
            }
        }

        public bool HasErrorIgnoreVisibility
        {
            get
            {
                return SelectedScalarTextBox != null ? SelectedScalarTextBox.HasErrorIgnoreVisibility : false;
            }
        }

        public new string Text
        {
            get
            {
                return SelectedScalarTextBox != null ? SelectedScalarTextBox.Text : "";
            }
            set
            {
                base.Text = value;
            }
        }
        #endregion

        /// <summary>
        /// Focuses the selected item before delegating so the hit element can take input.
        /// </summary>
        protected override UIElement HitTestSelection(Point pointToCheck)
        {
            UIElement retUI = null;

            //check to see if we even have a current visibleSelection
            if (SelectedValue == null || !(SelectedValue is ComboBoxItem) || (SelectedValue as ComboBoxItem).Content == null)
                return retUI;

            ISuperComboItem superComboItem = (SelectedValue as ComboBoxItem).Content as ISuperComboItem;

            if(superComboItem != null)
            {
                (SelectedValue as ComboBoxItem).Focus();
                retUI = superComboItem.HitTestSelection(pointToCheck);
            }

            return retUI;
        }

        /// <summary>
        /// Swaps the selected item's control out of the drop-down into a panel placed in the parent
        /// at the same slot; only for Grid or StackPanel parents and only once, guarded by
        /// visibleSelection being null.
        /// </summary>
        protected override void SwitchComboAndSelectedStackPanel()
        {
            ComboBoxItem cbi = SelectedValue as ComboBoxItem;
            if (cbi != null && (Parent is Grid || Parent is StackPanel) && !IsDropDownOpen && visibleSelection == null)
            {
                selectionNumber = SelectedIndex;
                object oldSelectedValue = SelectedValue;

                //Create a new StackPanel.
                StackPanel comboItem = new StackPanel();

                //replace our currently selected item with our StackPanel
                SelectedIndex = 0;
                // Selection is parked on item 0 so the selected item can be replaced without the
                // combo holding it.
                SelectedValue = Items[0];
                Items.Insert(selectionNumber, comboItem);
                SelectedValue = comboItem;
                Items.Remove(oldSelectedValue);
                SelectedIndex = selectionNumber;

                //Create a new stack panel with a IScalar in it.
                StackPanel selectionStackPanel = new StackPanel();

                // Both variables hold the same Content; one detaches it from any other host, the
                // other is added to the panel.
                Control selectionElement = cbi.Content as Control;
                Control newPanelElement = cbi.Content as Control;

                //cleanup the combo box so don't have the combo box element
                //there and stackpanel at the same time
                if (newPanelElement != null)
                {
                    ContentControl parent = newPanelElement.Parent as ContentControl;
                    if (parent != null && !parent.Equals(cbi))
                    {
                        parent.Content = null;
                    }
                }

                // A WPF element can have only one logical parent, so it is cleared from the item
                // before being added to the panel.
                cbi.Content = null;

                //add the item to the stackpanel
                selectionStackPanel.Children.Add(selectionElement);

                //add the new panel to the visibileSelection
                visibleSelection = selectionStackPanel;
                selectionMinHeightBefore = selectionElement.MinHeight;
                // Keeps the panel as tall as the combo so the layout does not jump when swapping.
                visibleSelection.MinHeight = RenderSize.Height;

                //make the visibleSelection visible
                visibleSelection.Visibility = Visibility.Visible;
                //make us invisible
                this.Visibility = Visibility.Collapsed;

                if (this.Parent is Grid)
                {
                    (this.Parent as Grid).Children.Add(visibleSelection);
                    Grid.SetRow(visibleSelection, Grid.GetRow(this));
                    Grid.SetColumn(visibleSelection, Grid.GetColumn(this));
                }
                else if (this.Parent is StackPanel)
                {
                    int index = (this.Parent as StackPanel).Children.IndexOf(this);
                    (this.Parent as StackPanel).Children.Insert(index, visibleSelection);
                }
            }
        }

        /// <summary>
        /// While the swapped element holds focus the swap back is deferred until it loses focus;
        /// otherwise the element returns into a new ComboBoxItem at selectionNumber.
        /// </summary>
        protected override void SwitchBackToSuperComboView()
        {
            if (visibleSelection != null)
            {
                UIElement focused = Keyboard.FocusedElement as UIElement;
                if (visibleSelection.Children.Contains(focused))
                {
                    focused.LostFocus += new RoutedEventHandler(SelectedEditLostFocus);
                    if (focused is TextBox)
                        (focused as TextBox).SelectAll();
                }
                else
                {
                    if(this.Parent is Panel)
                        (this.Parent as Panel).Children.Remove(visibleSelection);
                    this.Visibility = Visibility.Visible;

                    visibleSelection.MinHeight = selectionMinHeightBefore;
                    ComboBoxItem comboItem = new ComboBoxItem();
                    // Moves the element back; the Clear below must follow so it is not left with
                    // two parents.
                    comboItem.Content = visibleSelection.Children[0];

                    //remove the TextBox
                    visibleSelection.Children.Clear();
                    //replace our currently selected item with our ComboBox item
                    object oldSelectedValue = SelectedValue;
                    SelectedIndex = 0;
                    SelectedValue = Items[0];
                    Items.Insert(selectionNumber, comboItem);
                    SelectedValue = comboItem;
                    Items.Remove(oldSelectedValue);
                    visibleSelection = null;
                    SelectedIndex = selectionNumber;

                    // -1 marks that no swap is in progress.
                    selectionNumber = -1;
                }
            }
        }

        protected override bool ItemSelected()
        {
            ComboBoxItem cbi = SelectedValue as ComboBoxItem;

            return (cbi != null);
        }

        protected override bool ActivateToolTip(FrameworkElement elementOver)
        {
            if (elementOver == null || !(elementOver.ToolTip is string))
                return false;

            string toolTip = elementOver.ToolTip as string;
            // Assumes the combo's ToolTip is a ToolTip object with content set; otherwise this
            // throws.
            ToolTip superComboToolTip = this.ToolTip as ToolTip;

            //set the tool tip
            if (superComboToolTip.Content.ToString() != toolTip)
                superComboToolTip.Content = toolTip;

            //open the tool tip if its not already open
            if (superComboToolTip.IsOpen == false)
                superComboToolTip.IsOpen = true;

            return true;
        }

        /// <summary>
        /// Adds a trailing line break when an item with content is selected, empty text otherwise.
        /// </summary>
        public override string ToString()
        {
            if (SelectedItem is ComboBoxItem && (SelectedItem as ComboBoxItem).Content != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append((SelectedItem as ComboBoxItem).Content.ToString());
                sb.AppendLine();
                return sb.ToString();
            }
            else return string.Empty;
        }
    }
}
