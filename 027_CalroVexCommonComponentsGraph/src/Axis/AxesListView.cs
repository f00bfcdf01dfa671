/*
 * Shows a graph's axes as owner-drawn rows, one rich-text caption per axis, with an optional
 * second column holding a real CheckBox per row that toggles that axis's log scale. Fill rebuilds
 * the rows from the axis collections, wrapping each axis in an AxesListViewItem whose check box is
 * added to the base class's embedded-control list and positioned in PaintControl. A click on a
 * check box goes to the item's ItemChecked event, then into OnItemChecked here, and back to the
 * item so the box and the row's Checked state agree. Callers read and set each axis's variables
 * and log state by finding its row with FindAxisIndex.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using RichText = CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.Graph.Axis
{
    ///<summary>
    ///The axes list view control
    ///</summary>
    [ToolboxBitmapAttribute(typeof(AxesListView), "AxesListView")]
    [DefaultProperty("SelectedIndexChanged"), DefaultEvent("Items")]
    [Description("Displays a list of axes and log check boxes"), ToolboxItem(true)]
    public class AxesListView : EmbeddedControlsListView
    {
        /// <summary>
        /// Both columns are added here, but Fill replaces them according to ShowLogCheckBoxes;
        /// OwnerDraw must stay on, because ConnectItem embeds check boxes only when it is set and
        /// the rows are drawn by OnDrawItem.
        /// </summary>
        public AxesListView()
            : base()
        {
            InitializeComponent();

            //create the columns
            _columnHeaderAxes = new ColumnHeader();
            _columnHeaderLog = new ColumnHeader();

            _columnHeaderAxes.Text = Properties.Resources.ColumnHeaderAxis;
            _columnHeaderLog.Text = Properties.Resources.ColumnHeaderLog;
            Columns.AddRange(new ColumnHeader[] { _columnHeaderAxes, _columnHeaderLog });

            FullRowSelect = true;
            View = View.Details;
            OwnerDraw = true;
        }

        [Browsable(false)]
        public IAxis SelectedAxis
        {
            // Returns the axis of the first selected row, or null when nothing is selected or that
            // row is not an AxesListViewItem.
            get
            {
                IAxis axis = null;
                if (SelectedItems.Count > 0)
                {
                    AxesListViewItem item = SelectedItems[0] as AxesListViewItem;
                    if (item != null)
                    {
                        axis = item.Axis;
                    }
                }
                return axis;
            }
            // The current selection is cleared first, so an axis that is not in the list leaves no
            // row selected.
            set
            {
                SelectedItems.Clear();
                if (Items.Count > 0)
                {
                    int index = FindAxisIndex(value);
                    if (index >= 0)
                    {
                        AxesListViewItem item = Items[index] as AxesListViewItem;
                        if (item != null)
                        {
                            item.Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A change only recalculates the column widths; the column set and the embedded check
        /// boxes follow the new value on the next Fill.
        /// </summary>
        public bool ShowLogCheckBoxes
        {
            get
            {
                return _showLogCheckBoxes;
            }
            set
            {
                if (value != _showLogCheckBoxes)
                {
                    _showLogCheckBoxes = value;
                    FixColumnSizes();
                }
            }
        }

        //this is the way I choose to avoid the flickering caused by the listview's erase background message
        //otherwise it becomes fairly difficult to avoid single buffering because the listview has no method for drawing entire items,
        //subitems or rows
        protected override bool DoubleBuffered
        {
            // Always reports true whatever was last set; the setter still passes the value on to
            // the base.
            get
            {
                return true;
            }
            set
            {
                base.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Rebuilds every row: existing items are disconnected and disposed, the columns are
        /// re-added with or without the Log column, then rows are added in order. Only the first x
        /// axis is listed, so it becomes row 0 and the y axes follow from row 1 in collection
        /// order. BeginUpdate and EndUpdate hold back repainting during the rebuild.
        /// </summary>
        internal void Fill(IAxisCollection xAxes, IAxisCollection yAxes, IVariablePreferences preferences)
        {
            CheckParameter.ForNull(xAxes, "The x axes must be defined");
            CheckParameter.ForNull(yAxes, "The y axes must be defined");

            BeginUpdate();
            DisposeMain(true);
            Columns.Clear();
            Columns.AddRange(ShowLogCheckBoxes ? new ColumnHeader[] { _columnHeaderAxes, _columnHeaderLog } : new ColumnHeader[] { _columnHeaderAxes });


            //The whole point of this code is to ensure the x axes occur before the y axes
            Add(xAxes[0], preferences);

            foreach (var axis in yAxes)
            {
                Add(axis, preferences);
            }

            EndUpdate();
        }

        /// <summary>
        /// Must be called after the item is in Items, because index is the row whose column 1
        /// receives the check box. Reading item.CheckBox creates the item's check box if it does
        /// not exist yet.
        /// </summary>
        public void ConnectItem(int index, AxesListViewItem item)
        {
            item.ItemChecked += ListItemItemChecked;

            if (ShowLogCheckBoxes && OwnerDraw)
            {
                AddEmbeddedControl(item.CheckBox, 1, index, DockStyle.None);
            }
        }

        /// <summary>
        /// Uses the same condition as ConnectItem to decide whether the check box is taken out of
        /// the embedded-control list.
        /// </summary>
        public void DisconnectItem(AxesListViewItem item)
        {
            item.ItemChecked -= ListItemItemChecked;

            if (ShowLogCheckBoxes && OwnerDraw)
            {
                RemoveEmbeddedControl(item.CheckBox);
            }
        }

        /// <summary>
        /// Returns null for an index outside the list or a row that is not an AxesListViewItem,
        /// which lets FindAxisIndex call it for every row.
        /// </summary>
        public IAxis GetAxis(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                return item != null ? item.Axis : null;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the row's rich-text caption with the control's current Font and repaints the
        /// owner-drawn list; an index outside the list is ignored.
        /// </summary>
        public void UpdateText(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                if (item != null)
                {
                    item.UpdateText(Font);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Stores the given list itself on the item, not a copy, and rebuilds its caption; unlike
        /// UpdateText it does not invalidate, and an axis not in the list is ignored.
        /// </summary>
        internal void SetDisplayedVariables(IAxis axis, List<IVariableDisplay> variables)
        {
            int index = FindAxisIndex(axis);
            if (index >= 0)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                if (item != null)
                {
                    item.VariablesDisplayed = variables;
                    item.UpdateText(Font);
                }
            }
        }

        /// <summary>
        /// Returns the item's own list, so changes the caller makes to it appear the next time the
        /// caption is rebuilt; null when the axis is not listed.
        /// </summary>
        internal List<IVariableDisplay> GetDisplayedVariables(IAxis axis)
        {
            int index = FindAxisIndex(axis);
            if (index >= 0)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                return item != null ? item.VariablesDisplayed : null;
            }
            return null;
        }

        /// <summary>
        /// Sets the row's Checked state; an axis not in the list is ignored.
        /// </summary>
        internal void SetIsLogScale(IAxis axis, bool isLogScale)
        {
            int index = FindAxisIndex(axis);
            if (index >= 0)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                if (item != null)
                {
                    item.IsLogScale = isLogScale;
                }
            }
        }

        /// <summary>
        /// Combines the axis's own scale type with the row's log flag through
        /// AxesListViewItem.ScaleType; an axis not in the list yields Linear.
        /// </summary>
        internal AxisScaleTypes GetScaleType(IAxis axis)
        {
            int index = FindAxisIndex(axis);
            if (index >= 0)
            {
                AxesListViewItem item = Items[index] as AxesListViewItem;
                return item != null ? item.ScaleType : AxisScaleTypes.Linear;
            }

            return AxisScaleTypes.Linear;
        }

        /// <summary>
        /// Linear scan that compares references, since == on an interface type compares references;
        /// the first match wins and -1 means not found.
        /// </summary>
        public int FindAxisIndex(IAxis axisToFind)
        {//returns the index in the list otherwise an integer less than 0
            int returnIndex = -1;

            for (int i = 0; i < Items.Count; i++)
            {
                IAxis axis = GetAxis(i);
                if (axis == axisToFind)
                {
                    returnIndex = i;
                    break;
                }
            }

            return returnIndex;
        }

        //Implements a new abstract method of the base class.
        //It allows the base class to invoke a call to our paintControl function.
        protected override void PaintControl()
        {
            // Runs for every embedded check box on each paint and places it over its row's Log
            // cell. A cell whose top is above Font.Height is taken to lie under the column header,
            // so its box is hidden rather than drawn over the header.
            foreach (EmbeddedControlInformation information in EmbeddedControls)
            {
                Rectangle rectangle = GetSubItemBounds(information.Item, information.Column);
                if (HeaderStyle != ColumnHeaderStyle.None && rectangle.Top < Font.Height)
                {
                    //The control is not part of the visible list so make it hidden.
                    information.Control.Visible = false;
                }
                else
                {
                    //Ensure that the control is visible since it is part of the visible list.
                    information.Control.Visible = true;
                    //Adjust the control's position to fit correctly.
                    if (rectangle.Width > information.Control.Height)
                    {
                        // When the cell is wider than the control's height, the control is shifted
                        // right by half the difference and keeps its own width; e.g. a cell at
                        // left 150 that is 40 wide, with a control 20 high, gives left 160.
                        // Otherwise the control fills the whole cell.
                        rectangle = new Rectangle(rectangle.Left + (rectangle.Width - information.Control.Height) / 2,
                                                  rectangle.Top, information.Control.Width, rectangle.Height);
                    }
                    information.Control.Bounds = rectangle;
                }
            }
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (e.Item == null)
            {
                return;
            }

            // The Selected bit of e.State is corrected from the item before anything reads it, so
            // the highlight colours chosen below match the item's real selection.
            FixupState(e);

            e.DrawBackground();

            //now draw the contents of the item
            //The first column content has different colors if selected
            Point position = e.Bounds.Location; //where we start to draw
            RichText.ColorOverride textColor;
            RichText.ColorOverride backColor;
            //set the background and foreground properly
            if ((e.State & ListViewItemStates.Selected) != 0)
            {
                backColor = new RichText.ColorOverride(SystemColors.Highlight);
                textColor = new RichText.ColorOverride(SystemColors.HighlightText);
            }
            else
            {
                backColor = RichText.ColorOverride.None;
                textColor = RichText.ColorOverride.None;
            }

            AxesListViewItem item = e.Item as AxesListViewItem;
            if (item != null)
            {
                // The graphics state is saved so that the clip set below is undone in finally,
                // even if drawing throws; rows that are not AxesListViewItem get only the
                // background.
                GraphicsState state = e.Graphics.Save();
                try
                {
                    //set the clipping region for this item to be only the first column
                    Rectangle columnrect = new Rectangle(e.Bounds.X, e.Bounds.Y, _columnHeaderAxes.Width, e.Bounds.Height);
                    // Intersecting with the existing clip keeps the caption from spilling into the
                    // Log column.
                    e.Graphics.SetClip(columnrect, System.Drawing.Drawing2D.CombineMode.Intersect);
                    RichText.RichTextHandler.Draw(e.Graphics,
                                                  position,
                                                  MakeRichText(e.Item.Text, textColor.Color, backColor.Color),
                                                  0,
                                                  textColor,
                                                  backColor,
                                                  Rectangle.Empty,
                                                  RichText.RichTextProcessingStates.None,
                                                  Font);
                }
                finally
                {
                    e.Graphics.Restore(state);
                }
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are left to the default system drawing; only rows are custom drawn.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Column widths follow the control's width, so they are recalculated before the base
            // raises SizeChanged.
            FixColumnSizes();
            base.OnSizeChanged(e);
        }

        private void Add(IAxis axis, IVariablePreferences preferences)
        {
            CheckParameter.ForNull(axis, "The axis must not be null.");

            AxesListViewItem axisListItem = new AxesListViewItem(axis, preferences);
            Items.Add(axisListItem);
            // The new row is always last, so Items.Count - 1 is the row index used to embed its
            // check box.
            ConnectItem(Items.Count - 1, axisListItem);
            axisListItem.UpdateText(Font);
        }

        /// <summary>
        /// Wraps the caption in a rich-text package built from the control's Font, the variables
        /// font table, and a colour table that holds the text and back colours after an initial
        /// black entry.
        /// </summary>
        private string MakeRichText(string text, Color textColor, Color backgroundColor)
        {
            return RichText.RichTextHandler.MakeRichTextPackage(text,
                new FontSettings(Font),
                VariablesFontHelper.GetVariableFontTable(Font),
                RichText.RichTextHandler.MakeColorTableString(new Color[] { textColor, backgroundColor },
                    RichText.AddInitialBlackEntry.Yes));
        }

        /// <summary>
        /// Passes an item's own ItemChecked, raised when its embedded check box is clicked, into
        /// this control's OnItemChecked so that listeners of the list view are told as well.
        /// </summary>
        private void ListItemItemChecked(object sender, ItemCheckedEventArgs e)
        {
            OnItemChecked(e);
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            // Copies the row's Checked state back into its check box before the base raises
            // ItemChecked. When the change came from the box, the values are already equal, so the
            // box raises no second CheckedChanged and the round trip ends.
            AxesListViewItem item = e.Item as AxesListViewItem;
            if (item != null)
            {
                item.OnItemChecked();
            }

            base.OnItemChecked(e);
        }

        private void FixColumnSizes()
        {
            if (ShowLogCheckBoxes)
            {
                // A temporary CheckBox supplies the default check box height and is disposed at
                // once. The Log column gets the larger of that height plus 2 and the header text
                // width plus 14, and the Axes column gets the rest minus 4; e.g. a box 24 high and
                // text 25 wide in a control 200 wide give 39 and 157.
                using (CheckBox checkBox = new CheckBox())
                {
                    SizeF sizeF;
                    using (System.Drawing.Graphics graphics = CreateGraphics())
                    {
                        sizeF = graphics.MeasureString(_columnHeaderLog.Text, Font);
                    }
                    _columnHeaderLog.Width = Math.Max(checkBox.Height + 2, (int)sizeF.Width + 14);
                    _columnHeaderAxes.Width = Width - 4 - _columnHeaderLog.Width;
                }
            }
            else
            {
                // Without check boxes the Axes column takes the whole width minus 4, and the Log
                // column, if it exists, is set to zero width.
                _columnHeaderAxes.Width = Width - 4;
                _columnHeaderLog.Width = 0;
            }
        }

        //It is supplied in here to make sure items that are 'Selected' are drawn correctly on the screen
        private void FixupState(DrawListViewItemEventArgs e)
        {
            // The private field is looked up only once and cached; a failed lookup leaves it null,
            // and the state is then never patched.
            if (!_initialisedItem)
            {
                _itemStateField = e.GetType().GetField("state", BindingFlags.Instance | BindingFlags.NonPublic);
                _initialisedItem = true;
            }

            if (_itemStateField != null)
            {
                UpdateStateBit(e, _itemStateField, e.Item.Selected, e.State);
            }
        }

        private static void UpdateStateBit(object o, FieldInfo f, bool itemSelected, ListViewItemStates currentState)
        {
            // Writes only when the item's selection differs from the Selected bit, and sets or
            // clears that bit alone while keeping the other state flags.
            bool selected = (currentState & ListViewItemStates.Selected) != 0;
            if (itemSelected != selected)
            {
                ListViewItemStates newState = currentState;
                if (itemSelected)
                {
                    newState |= ListViewItemStates.Selected;
                }
                else
                {
                    newState &= ~ListViewItemStates.Selected;
                }

                // Reflection failures are swallowed, so drawing carries on with the unmodified
                // state.
                try
                {
                    f.SetValue(o, newState);
                }
                catch (FieldAccessException)
                {
                }
                catch(TargetException)
                {
                }
                catch (ArgumentException)
                {
                }
            }
        }

        protected void DisposeMain(bool disposing)
        {
            // Disconnects and disposes every AxesListViewItem, then empties Items; Fill calls it
            // before rebuilding and Dispose calls it on shutdown. Disconnecting first unhooks the
            // event and removes the check box from the embedded controls before the item disposes
            // that box.
            if (disposing)
            {
                // The AxesListViewItems are not residing within the component list,
                // they are independent objects, so are not being disposed nor
                // releasing their manually managed resources
                foreach (ListViewItem item in Items)
                {
                    AxesListViewItem itemAsTemplateItem = item as AxesListViewItem;
                    if (itemAsTemplateItem != null)
                    {
                        DisconnectItem(itemAsTemplateItem);
                        itemAsTemplateItem.Dispose();
                    }
                }

                Items.Clear();
            }
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The designer's component container goes first; the items and their check boxes
                // are handled by DisposeMain before the base control is disposed.
                if (components != null)
                {
                    components.Dispose();
                }
            }

            //do anything custom that we need to do for this class before disposing of the base class
            DisposeMain(disposing);

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private ColumnHeader _columnHeaderAxes;
        private ColumnHeader _columnHeaderLog;
        /// <summary>
        /// These two fields cache the reflection lookup done by FixupState.
        /// </summary>
        private bool _initialisedItem;
        private FieldInfo _itemStateField;
        /// <summary>
        /// Starts false, so Fill leaves out the Log column and the check boxes until this is set to
        /// true.
        /// </summary>
        private bool _showLogCheckBoxes;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion // Component Designer generated code
    }
}
