/*
 * Turns a ComboBox whose items are StackPanels into an inline editor. Clicking a focusable child
 * of the selected panel, or pressing Tab, moves that panel's children into a separate StackPanel
 * shown in the combo's place while the combo is hidden. During editing the selected item is an
 * empty placeholder. When focus leaves the edited children, the filled panel goes back into Items
 * at its old index and is reselected. The visibleSelection field marks edit mode, and each entry
 * path requires it to be null; mouse movement drives a cursor and a manually opened tool tip whose
 * text comes from a helper held in the parent's Tag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    public class CSuperCombo : ComboBox
    {
        /// <summary>
        /// Index of the selected item while editing; it is -1 outside edit mode and is reset there
        /// by SwitchBackToSuperComboView.
        /// </summary>
        protected int selectionNumber = -1;
        /// <summary>
        /// Non-null exactly while editing: it holds the selected panel's children, sits in the
        /// parent in place of the hidden combo, and becomes the item again on switch back.
        /// </summary>
        protected StackPanel visibleSelection = null;
        /// <summary>
        /// MinHeight of the original selected panel, given to visibleSelection when it returns to
        /// Items, because during editing its MinHeight is forced to the combo's height.
        /// </summary>
        protected double selectionMinHeightBefore = 0;

        public CSuperCombo()
        {
            // The tool tip set below must stay a ToolTip object, because ActivateToolTip,
            // CloseToolTip and OnMouseLeave cast it and ActivateToolTip reads its Content.
            IsEnabledChanged += CSuperCombo_IsEnabledChanged;
            // Create a "blank" tool tip which we'll use elsewhere - un-enable and sets tooltip dynamically
            ToolTip = new ToolTip { Content = string.Empty };
        }
        
        /// <summary>
        /// Both branches defer their work by one DispatcherTimer tick instead of acting inside the
        /// property change. While editing, the combo itself is Hidden, so IsVisible is false and
        /// disabling it falls through to the second branch, which restores the normal combo view
        /// one tick later.
        /// </summary>
        private void CSuperCombo_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Must give CSuperCombo time to loose previous styling if visibility is still true
            // ->> Launches a timer to let the visibility be resolved
            if (!IsEnabled && IsVisible)
            {
                DispatcherTimer timerHideRename = new DispatcherTimer()
                {
                    Interval = TimeSpan.FromMilliseconds(1)
                };
                timerHideRename.Tick += TimerAfterDisabled;
                timerHideRename.Start();
                return;
            }

            if (visibleSelection != null)
            {
                DispatcherTimer timerHideRename = new DispatcherTimer()
                {
                    Interval = TimeSpan.FromMilliseconds(1)
                };
                timerHideRename.Tick += TimerAfterEnabled;
                timerHideRename.Start();
            }
        }

        /// <summary>
        /// Stops the timer so the tick runs only once, then leaves edit mode.
        /// </summary>
        private void TimerAfterEnabled(object sender, EventArgs e)
        {
            if (sender is DispatcherTimer timer)
            {
                timer.Stop();
            }

            SwitchBackToSuperComboView();
        }

        private void TimerAfterDisabled(object sender, EventArgs e)
        {
            if (sender is DispatcherTimer timer)
            {
                timer.Stop();
            }
        }

        /// <summary>
        /// Trims whitespace and, when the text contains a dot, strips trailing zeros and then
        /// trailing dots, commas or spaces, always keeping the first character. Example: "12.500"
        /// becomes "1" + "2.5" = "12.5", and "0.0" becomes "0" + "" = "0" rather than an empty
        /// string. Text without a dot, such as "100" or "1,50", is only trimmed.
        /// </summary>
        public static string TrimZerosFromString(string input)
        {
            string ret = input.Trim();
            if (ret.Length > 1 && ret.Contains("."))
            {
                char[] charsToTrimZeros = { '0' };
                char[] charsToTrim = { '.', ',', ' ' };
                ret = ret.Substring(0, 1) + ret.Substring(1, ret.Length - 1).TrimEnd(charsToTrimZeros).TrimEnd(charsToTrim);
            }

            return ret;
        }

        /// <summary>
        /// Each TextBlock adds its text plus a space, each TextBox its zero-trimmed text with no
        /// separator, and each Label its content, preceded by a space when it starts with a digit.
        /// Other child types are ignored. Example: TextBlock "Width", TextBox "2.50", Label "mm"
        /// give "Width 2.5mm". Returns an empty string when the selected value is not a StackPanel.
        /// </summary>
        public override string ToString()
        {
            string ret = "";
            if (SelectedValue is StackPanel panel)
            {
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    UIElement child = panel.Children[i];
                    if (child is TextBlock)
                        ret += (child as TextBlock).Text + " ";
                    else if (child is TextBox)
                    {
                        ret += TrimZerosFromString((child as TextBox).Text);
                    }
                    else if (child is Label label)
                    {
                        string content = label.Content.ToString();
                        bool applySpaceBefore = !string.IsNullOrEmpty(content) && Char.IsDigit(content.ToCharArray()[0]);
                        if (applySpaceBefore)
                            ret += " ";
                        ret += content;
                    }
                }
            }

            return ret.TrimEnd();
        }

        /// <summary>
        /// A single child supplies its own text through IThumbnail, and a single child without it
        /// gives an empty string. With several children the text comes from
        /// GetThumbnailFromChildren, which skips the first child.
        /// </summary>
        public string ThumbnailString
        {
            get
            {
                string ret = "";
                if (SelectedValue is StackPanel panel)
                {
                    if (panel.Children.Count == 1)
                    {
                        if (panel.Children[0] is IThumbnail UIAsThumbnail)
                        {
                            ret = UIAsThumbnail.ThumbnailString;
                        }
                    }
                    else
                    {
                        ret = GetThumbnailFromChildren(panel.Children);
                    }
                }

                return ret.TrimEnd();
            }
        }

        /// <summary>
        /// Same rules as ToString, except that the child at index 0 is skipped and a TextBlock
        /// whose text starts with a digit also gets a leading space. Example: children [any
        /// element, TextBlock "3", Label "x"] give " 3 x"; ThumbnailString trims only the end, so
        /// the leading space stays.
        /// </summary>
        public static string GetThumbnailFromChildren(UIElementCollection children)
        {
            string returnString = String.Empty;
            for (int i = 1; i < children.Count; i++)
            {
                UIElement child= children[i];
                if (child is TextBlock)
                {
                    string currText = (child as TextBlock).Text + " ";
                    bool applySpaceBefore = !string.IsNullOrEmpty(currText) && Char.IsDigit(currText.ToCharArray()[0]);
                    if (applySpaceBefore)
                        returnString += " ";
                    returnString += currText;
                }
                else if (child is TextBox)
                {
                    returnString += TrimZerosFromString((child as TextBox).Text);
                }
                else if (child is Label)
                {
                    string content = (child as Label).Content.ToString();
                    bool applySpaceBefore = !string.IsNullOrEmpty(content) && Char.IsDigit(content.ToCharArray()[0]);
                    if (applySpaceBefore)
                        returnString += " ";
                    returnString += content;
                }

            }

            return returnString;
        }

        /// <summary>
        /// Returns the first focusable child of the unwrapped selected panel whose padded bounds
        /// contain the point, or null when nothing is selected or no focusable child is hit. The
        /// point is expected in combo coordinates, as both callers pass e.GetPosition(this).
        /// </summary>
        protected virtual UIElement HitTestSelection(Point pointToCheck)
        {
            UIElement hitObject = null;

            StackPanel controlToChange2Edit = UnwrapNestedStackPanel(SelectedValue as StackPanel);

            if (controlToChange2Edit != null)
            {
                foreach (UIElement childItem in controlToChange2Edit.Children)
                {
                    if (childItem.Focusable)
                    {
                        // Get the size and relative position to the grid
                        Size sz = childItem.RenderSize;
                        Point point1 = childItem.TranslatePoint(new Point(0, 0), controlToChange2Edit);
                        // Both corners are moved by the combo's Padding, because the point comes
                        // from combo coordinates while child positions are measured relative to the panel.
                        point1.X = point1.X + Padding.Left;
                        point1.Y = point1.Y + Padding.Top;
                        Point pointright = childItem.TranslatePoint(new Point(sz.Width, sz.Height), controlToChange2Edit);
                        pointright.X = pointright.X + Padding.Left;
                        pointright.Y = pointright.Y + Padding.Top;

                        Rect r = new Rect(point1, pointright);

                        if (r.Contains(pointToCheck))
                        {
                            hitObject = childItem;
                            break;
                        }
                    }
                }
            }

            return hitObject;
        }

        protected virtual void SwitchComboAndSelectedStackPanel()
        {
            StackPanel selectedPanel = SelectedValue as StackPanel;
            if (
                (selectedPanel != null) &&
                ((Parent is Grid) || (Parent is StackPanel)) &&
                (IsDropDownOpen == false) &&
                (visibleSelection == null)
            )
            {
                // The selected panel is swapped for an empty placeholder at the same index and
                // reselected, so the combo keeps its selection index while the real children live
                // elsewhere.
                selectionNumber = SelectedIndex;

                Items.Remove(selectedPanel);
                Items.Insert(selectionNumber, new StackPanel());
                SelectedIndex = selectionNumber;

                visibleSelection = new StackPanel();
                visibleSelection.Orientation = selectedPanel.Orientation;
                // Children are moved back to front, each removed before being inserted at index 0.
                // This keeps their order and frees each from its old parent, since a WPF element
                // can have only one.
                for (int i = selectedPanel.Children.Count - 1; i >= 0; i--)
                {
                    UIElement child = selectedPanel.Children[i];

                    selectedPanel.Children.RemoveAt(i);
                    visibleSelection.Children.Insert(0, child);
                }

                // Save the old size requirement of the control. Was done on creation
                // of XAML object ControlEditMODIFY
                selectionMinHeightBefore = selectedPanel.MinHeight;
                selectedPanel = null;
                visibleSelection.MinHeight = RenderSize.Height;
                visibleSelection.Visibility = Visibility.Visible;
                // Hidden rather than Collapsed keeps the combo's layout slot, and it makes
                // IsVisible false, which CSuperCombo_IsEnabledChanged then sees. In a Grid the new
                // panel takes the combo's row and column; in a StackPanel it is inserted just
                // before the combo.
                Visibility = Visibility.Hidden;

                if (Parent is Grid)
                {
                    (Parent as Grid).Children.Add(visibleSelection);
                    Grid.SetRow(visibleSelection, Grid.GetRow(this));
                    Grid.SetColumn(visibleSelection, Grid.GetColumn(this));
                }
                else if (Parent is StackPanel)
                {
                    int superComboIndex = (Parent as StackPanel).Children.IndexOf(this);
                    (Parent as StackPanel).Children.Insert(superComboIndex, visibleSelection);
                }
            }
        }

        /// <summary>
        /// A click on a focusable child enters edit mode and focuses that child, but only when
        /// something is selected, the parent is a Grid or StackPanel, the drop-down is closed and
        /// editing is not already active. The LostFocus hook is what later restores the combo.
        /// Clicks that hit nothing are left unhandled.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            if (
                ItemSelected() &&
                ((Parent is Grid) || (Parent is StackPanel)) &&
                (IsDropDownOpen == false) &&
                (visibleSelection == null)

            )
            {
                UIElement hitObject = HitTestSelection(e.GetPosition(this));
                if (hitObject != null)
                {
                    SwitchComboAndSelectedStackPanel();
                    hitObject.Focus();
                    if (hitObject is TextBox) (hitObject as TextBox).SelectAll();
                    hitObject.LostFocus += SelectedEditLostFocus;
                    e.Handled = true; // Prevents the CSuperCombo sending events over to the dropdownlist
                }
            }
        }

        /// <summary>
        /// Overridable test used by OnPreviewMouseDown; by default it is true whenever the selected
        /// value is a StackPanel.
        /// </summary>
        protected virtual bool ItemSelected()
        {
            StackPanel selectedPanel = SelectedValue as StackPanel;
            return (selectedPanel != null);
        }

        /// <summary>
        /// Unhooks itself before switching back, because each entry into editing adds a new
        /// subscription and SwitchBackToSuperComboView may add one to another element.
        /// </summary>
        protected void SelectedEditLostFocus(object sender, RoutedEventArgs e)
        {
            UIElement currElement = sender as UIElement;
            if (currElement != null) currElement.LostFocus -= SelectedEditLostFocus;
            SwitchBackToSuperComboView();
        }

        /// <summary>
        /// If keyboard focus has moved to another direct child of visibleSelection, that child is
        /// hooked and editing continues. Otherwise the overlay is removed from the parent, the
        /// combo is shown again, and the placeholder, which is the current SelectedValue, is
        /// replaced by visibleSelection at the saved index and reselected, so the edited children
        /// become the selected item. visibleSelection must be inserted before it is cleared, and
        /// SelectedIndex must be set before selectionNumber is reset.
        /// </summary>
        protected virtual void SwitchBackToSuperComboView()
        {
            if (visibleSelection != null)
            {
                UIElement deselectedFocussedElement = Keyboard.FocusedElement as UIElement;
                if (visibleSelection.Children.Contains(deselectedFocussedElement))
                {
                    // This can happen, when clicking in the visibleSelection, but not on an editable/focusable item
                    deselectedFocussedElement.LostFocus += SelectedEditLostFocus;
                    if (deselectedFocussedElement is TextBox) (deselectedFocussedElement as TextBox).SelectAll();
                    return;
                }

                if (Parent is Panel panel) panel.Children.Remove(visibleSelection);
                Visibility = Visibility.Visible;
                visibleSelection.MinHeight = selectionMinHeightBefore;

                // Easy way to update the content (as simple as possible)
                Items.Remove(SelectedValue);
                Items.Insert(selectionNumber, visibleSelection);
                visibleSelection = null;
                SelectedIndex = selectionNumber;
                selectionNumber = -1;
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            // While editing, mouse-ups reaching the combo are marked handled so the ComboBox's own
            // mouse-up handling does not run.
            if (visibleSelection != null) e.Handled = true;
        }

        /// <summary>
        /// Tab on a selected panel enters edit mode at its first focusable child, and Shift+Tab at
        /// its last. Example: with three children, Shift gives loopStart 2, loopEnd -1 and
        /// increment -1, visiting 2, 1, 0. If no child is focusable, the key is left unhandled.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                StackPanel controlToChange2Edit = UnwrapNestedStackPanel(SelectedValue as StackPanel);
                if (
                    (controlToChange2Edit != null) &&
                    ((Parent is Grid) || (Parent is StackPanel)) &&
                    (IsDropDownOpen == false) &&
                    (visibleSelection == null)
                )
                {
                    bool shiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);

                    int loopStart = shiftDown ? controlToChange2Edit.Children.Count - 1 : 0;
                    int loopEnd = shiftDown ? -1 : controlToChange2Edit.Children.Count;
                    int increment = shiftDown ? -1 : 1;

                    for (int i = loopStart; i != loopEnd; i += increment)
                    {
                        UIElement childItem = controlToChange2Edit.Children[i];
                        if (childItem.Focusable)
                        {
                            SwitchComboAndSelectedStackPanel();
                            childItem.Focus();
                            if (childItem is TextBox) (childItem as TextBox).SelectAll();
                            childItem.LostFocus += SelectedEditLostFocus;
                            e.Handled = true;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates cursor and tool tip on each move using the same hit test as clicking, so only
        /// focusable children of the selected panel get the I-beam or a tool tip.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            UIElement hitObject = HitTestSelection(e.GetPosition(this));
            SetCursor(hitObject != null);
            bool hasToolTip = ActivateToolTip(hitObject as FrameworkElement);
            if (!hasToolTip)
            {
                CloseToolTip();
            }
        }

        /// <summary>
        /// The Arrow check avoids reassigning the cursor on each move; the I-beam is shown over any
        /// focusable child, not only text boxes.
        /// </summary>
        private void SetCursor(bool isOverTextBox)
        {
            if (isOverTextBox)
            {
                Cursor = Cursors.IBeam;
            }
            else if (Cursor != Cursors.Arrow)
            {
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Shows a tool tip only for a hovered child that has its own ToolTip set, and only when
        /// the parent's Tag holds an IScalarFormControlHelper. The text comes from the helper, not
        /// from the child's ToolTip. Content is replaced only when the text differs. Returning
        /// false makes OnMouseMove close the tip.
        /// </summary>
        protected virtual bool ActivateToolTip(FrameworkElement elementOver)
        {
            if (elementOver == null || elementOver.ToolTip == null)
            {
                return false;
            }

            bool hasToolTipHelperAttached = Parent != null && Parent is FrameworkElement &&
                                            (Parent as FrameworkElement).Tag != null &&
                                            (Parent as FrameworkElement).Tag is IScalarFormControlHelper;

            if (!hasToolTipHelperAttached)
            {
                return false;
            }

            IScalarFormControlHelper helper = (Parent as FrameworkElement).Tag as IScalarFormControlHelper;
            string toolTipText = helper.GetToolTip(elementOver);
            ToolTip ownTooltip = ToolTip as ToolTip;
            if (ownTooltip.Content.ToString() != toolTipText)
            {
                ownTooltip.Content = toolTipText;
            }
            if (!ownTooltip.IsOpen)
            {
                ownTooltip.IsOpen = true;
            }

            return true;
        }

        private void CloseToolTip() => (ToolTip as ToolTip).IsOpen = false;

        /// <summary>
        /// When the first child is itself a StackPanel, returns the first visible StackPanel child,
        /// so hit testing and Tab look inside the inner panel currently shown. Otherwise, or when
        /// no inner panel is visible, returns the panel it was given, null included.
        /// </summary>
        private StackPanel UnwrapNestedStackPanel(StackPanel selectedPanel)
        {
            if(selectedPanel != null && selectedPanel.Children.Count > 0 && selectedPanel.Children[0] is StackPanel)
            {
                foreach (var item in selectedPanel.Children)
                {
                    if (item is StackPanel panel && panel.Visibility == Visibility.Visible)
                    {
                        return panel;
                    }
                }
            }
            return selectedPanel;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            ToolTip ownTooltip = ToolTip as ToolTip;
            if(ownTooltip?.IsOpen ?? false)
            {
                ownTooltip.IsOpen = false;
            }
        }

        /// <summary>
        /// Marking both events handled stops WPF's automatic tool tip handling from opening or
        /// closing this tip, leaving ActivateToolTip, CloseToolTip and OnMouseLeave in control of
        /// it.
        /// </summary>
        protected override void OnToolTipOpening(ToolTipEventArgs e) => e.Handled = true;

        protected override void OnToolTipClosing(ToolTipEventArgs e) => e.Handled = true;

    }
}
