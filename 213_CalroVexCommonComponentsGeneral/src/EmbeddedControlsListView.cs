using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General

{
    /// <summary>
    /// List view that keeps extra controls positioned over its cells. Each control is tied to one
    /// item and one column, and is only laid out and shown in Details view.
    /// </summary>
    public class EmbeddedControlsListView : ListView
    {
        #region Private Fields
        /// <summary>
        ///     The embedded controls
        /// </summary>
        private readonly ArrayList _embeddedControls = new ArrayList();
        #endregion

        #region Protected Properties (In Alphabetical Order)
        /// <summary>
        ///     Gets the embedded controls.
        /// </summary>
        protected ArrayList EmbeddedControls
        {
            get { return _embeddedControls; }
        }

        /// <summary>
        ///     a virutal font or null- If this override the changing font properity
        /// on the embeded controls wont work.
        /// </summary>
        /// <value>The font override.</value>
        protected virtual Font FontOverride
        {
            get { return null; }
        }



        /// <summary>
        ///     Gets or sets the font to use when embedding controls.  This vlaue must be set on
        /// override because some controls will not change fonts once they are made visible.
        ///  The value can be the fontOverride returned value or this font.
        /// </summary>
        /// <value>The font to use.</value>
        protected Font FontToUse { set; get; }
        #endregion

        #region Public Methods (In Alphabetical Order)

        /// <summary>
        ///     Gets the index of the columns on the list view.
        /// </summary>
        /// <returns></returns>
        protected int[] GetColumnOrder()
        {
            // The buffer holds one int per column and is freed on both paths below, so an early
            // return must keep the FreeHGlobal call.
            var ptrOrdering = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (int))*Columns.Count);
            // A zero result means the window did not fill the array. The caller then gets null
            // instead of an uninitialised order.
            if (((IntPtr) NativeMethods.SendMessage(Handle, //Handle of this window.
                NativeMethods.LVM_GETCOLUMNORDERARRAY, //Message to send.
                new IntPtr(Columns.Count), //The size of the array.
                ptrOrdering)).ToInt32() == 0) //The array pointer.
            {
                Marshal.FreeHGlobal(ptrOrdering);
                return null;
            }

            var columnOrder = new int[Columns.Count];
            Marshal.Copy(ptrOrdering, columnOrder, 0, Columns.Count);
            Marshal.FreeHGlobal(ptrOrdering);
            return columnOrder;
        }


        /// <summary>
        ///     Gets the bounding Rectangle for a specific SubItem of a ListViewItem.
        ///     This method ignores any translations caused by horizontal scrolling.
        /// </summary>
        /// <param name="item">
        ///     The item the subItem belongs to.
        /// </param>
        /// <param name="subItem">
        ///     The subItem to calculate the Rectangle for.
        /// </param>
        /// <returns>
        ///     A new Rectangle containing the bounds of the specified subItem.
        ///     Remarks: This method relies on the ListViewItem's Bounds property to obtain the height of the subitem and the column order of the list view for width.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="item" /> is null
        /// </exception>
        /// <exception cref="IndexOutOfRangeException">
        ///     <paramref name="subItem" /> is out of range (greator than the number of columns in the list view).
        /// </exception>
        /// <exception cref="System.Exception">
        ///     Unable to communicate with the window.
        /// </exception>
        protected Rectangle GetSubItemBounds(ListViewItem item, int subItem)
        {
            // Stays empty if the column order can't be read. PaintControl then places the control
            // at the origin with zero size.
            Rectangle subItemBounds = Rectangle.Empty;

            if (item == null) throw new ArgumentNullException("item");

            // Retrieve the subitem indices in their displayed order.
            int[] order = GetColumnOrder();

            // A null order means the native call failed, so the empty rectangle is returned
            // instead of throwing.
            if (order == null) return subItemBounds;

            if (subItem >= order.Length)
                throw new IndexOutOfRangeException(String.Format
                    (ExceptionResources.EmbeddedControlsListView_GetSubItemBounds_SubItem__0__out_of_range, subItem));

            // Retrieve the bounding rectangle of the entire item.
            Rectangle itemBounds = item.GetBounds(ItemBoundsPortion.Entire);
            // The widths of the columns shown before the target column are added to this. For
            // example, if columns 0 and 2 are shown before column 1 with widths 80 and 50, the
            // left edge is item left plus 130.
            int subItemX = itemBounds.Left;

            // Calculate the X position of the left of the subitem.
            int index = 0;

            // Columns are walked in display order, not index order, so a dragged column header
            // moves its controls with it.
            for (; index < order.Length; index++)
            {
                ColumnHeader col = Columns[order[index]];

                if (col.Index == subItem)
                {
                    break;
                }
                subItemX += col.Width;
            }
            // Index is never past the end here. The range check above ensures the loop breaks on a
            // matching column before order runs out, as long as subItem is not negative.
            subItemBounds = new Rectangle(subItemX, itemBounds.Top, Columns[order[index]].Width, itemBounds.Height);

            return subItemBounds;
        }


        /// <summary>
        ///     Adds the embedded control.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        public void AddEmbeddedControl(Control c, int col, int row)
        {
            AddEmbeddedControl(c, col, row, DockStyle.Fill);
        }

        /// <summary>
        ///     Adds the embedded control.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        /// <param name="dock">The dock.</param>
        public void AddEmbeddedControl(Control c, int col, int row, DockStyle dock)
        {
            // Validation and registration happen first, so a bad argument throws before any
            // handler is attached.
            AddEmbeddedControlNoMonitor(c, col, row, dock);

            // Clicking the control selects its row. The focus variant below does the same on focus
            // instead.
            c.Click += EmbeddedControlClick;
            c.KeyPress += EmbeddedControKeyPress;
        }

        /// <summary>
        /// Forwards the control's key presses to the list view so key handlers attached to the list
        /// view still fire.
        /// </summary>
        private void EmbeddedControKeyPress(object sender, KeyPressEventArgs e)
        {
            // if we dont catch the key press here the key presses inside the 
            // controls are handled by the control and not propigated to the form
            // so any keyhandlers become useless.
            OnKeyPress(e);
        }


        /// <summary>
        ///     Adds the embedded control monitor focus.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        public void AddEmbeddedControlMonitorFocus(Control c, int col, int row)
        {
            AddEmbeddedControlMonitorFocus(c, col, row, DockStyle.Fill);
        }

        /// <summary>
        ///     Adds the embedded control monitor focus.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        /// <param name="dock">The dock.</param>
        public void AddEmbeddedControlMonitorFocus(Control c, int col, int row, DockStyle dock)
        {
            AddEmbeddedControlNoMonitor(c, col, row, dock);

            // Uses GotFocus instead of Click, so tabbing into the control also selects its row.
            // RemoveEmbeddedControl detaches both kinds of handler either way.
            c.GotFocus += EmbeddedControlGotFocus;
            c.KeyPress += EmbeddedControKeyPress;
        }

        /// <summary>
        ///     Adds the embedded control no monitor.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        /// <param name="dock">The dock.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        public void AddEmbeddedControlNoMonitor(Control c, int col, int row, DockStyle dock)
        {
            // Only the upper bounds are checked. Negative col or row is not rejected here.
            if (c == null) throw new ArgumentNullException();
            if (col >= Columns.Count || row >= Items.Count) throw new ArgumentOutOfRangeException();

            EmbeddedControlInformation eci;
            eci.Control = c;
            eci.Column = col;
            eci.Row = row;
            eci.Dock = dock;
            // The item is captured now, so the control follows that ListViewItem even if rows are
            // later reordered. Row is only used for lookup by GetEmbeddedControl.
            eci.Item = Items[row];
            // The font is chosen once on the first add and then reused for every later control.
            // Changing Font afterwards does not affect controls added later.
            if (FontToUse == null)
            {
                FontToUse = FontOverride ?? Font;
            }
            c.Font = FontToUse;
            _embeddedControls.Add(eci);
            // Adding to Controls makes the list view the control's parent. Bounds are set later by
            // PaintControl, not here.
            Controls.Add(c);
        }

        /// <summary>
        ///     Removes the embedded control.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <exception cref="System.Exception"></exception>
        public void RemoveEmbeddedControl(Control c)
        {
            if (c == null) return;
            // Only the first entry with this control is removed. If the same control was added
            // twice, a second entry remains.
            for (int i = 0; i < _embeddedControls.Count; i++)
            {
                if (((EmbeddedControlInformation) _embeddedControls[i]).Control == c)
                {
                    c.Click -= EmbeddedControlClick;
                    c.GotFocus -= EmbeddedControlGotFocus;
                    c.KeyPress -= EmbeddedControKeyPress;
                    Controls.Remove(c);
                    _embeddedControls.RemoveAt(i);
                    return;
                }
            }

            // Passing a control that was never added throws. Passing null returns quietly instead.
            throw new Exception(ExceptionResources.EmbeddedControlsListView_RemoveEmbeddedControl_Control_not_found_);
        }

        /// <summary>
        ///     Gets the embedded control.
        /// </summary>
        /// <param name="col">The col.</param>
        /// <param name="row">The row.</param>
        /// <returns>The control or null if no control found.</returns>
        public Control GetEmbeddedControl(int col, int row)
        {
            // Returns the first match in the order the controls were added, if several share a
            // cell.
            foreach (EmbeddedControlInformation eci in _embeddedControls)
            {
                if (eci.Row == row && eci.Column == col)
                {
                    return eci.Control;
                }
            }
            return null;
        }

        /// <summary>
        ///     Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        [DefaultValue(View.LargeIcon)]
        public new View View
        {
            get { return base.View; }
            set
            {
                // Embedded controls only make sense in Details view, so they are hidden whenever
                // another view is chosen.
                foreach (EmbeddedControlInformation eci in _embeddedControls)
                    eci.Control.Visible = (value == View.Details);
                base.View = value;
            }
        }
        #endregion

        #region Protected Methods (In Alphabetical Order)

        /// <summary>
        ///     Windows messages for this window pass through here.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x000F: //WM_PAINT
                    // In other views the controls are hidden, so there is no layout to do.
                    // Placement runs before the base handler processes the message.
                    if (View != View.Details) break;
                    PaintControl();
                    break;

                case 0x0115: //WM_HSCROLL
                    if (View == View.Details)
                    {
                        // Repaint the subitem controls but let the 
                        // control paint itself first.
                        PaintControl();
                    }
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        ///     Paints the control.
        /// </summary>
        protected virtual void PaintControl()
        {
            foreach (EmbeddedControlInformation eci in _embeddedControls)
            {
                Rectangle r = GetSubItemBounds(eci.Item, eci.Column);

                // Rows whose top falls within one font height of the list top are treated as lying
                // under the column header, and their controls are hidden.
                if (HeaderStyle != ColumnHeaderStyle.None && r.Top < Font.Height)
                {
                    // Clip the control if the item will be offset under the
                    // column header control.
                    eci.Control.Visible = false;
                }
                else
                {
                    // The control is shown only while its row overlaps the visible height, but
                    // bounds are still set for rows that are scrolled away.
                    eci.Control.Visible = r.Bottom >= 0 && r.Top <= Height;

                    switch (eci.Dock)
                    {
                        case DockStyle.Fill:
                            break;

                        case DockStyle.Top:
                            r.Height = eci.Control.Height;
                            break;

                        case DockStyle.Left:
                            r.Width = eci.Control.Width;
                            break;

                        case DockStyle.Bottom:
                            // The rectangle is moved down by the spare height, so the control sits
                            // at the bottom of the cell at its own height.
                            r.Offset(0, r.Height - eci.Control.Height);
                            r.Height = eci.Control.Height;
                            break;

                        case DockStyle.Right:
                            r.Offset(r.Width - eci.Control.Width, 0);
                            r.Width = eci.Control.Width;
                            break;

                        case DockStyle.None:
                            //  Center horizontally and vertically.
                            // Vertically it sets the controls height to the rows height and the control
                            // is left aligned.
                            if (eci.Control.Size.Width < r.Size.Width)
                            {
                                // The control is centred only when it is narrower than the cell. A
                                // wider control starts at the cell's left edge and keeps its own
                                // width, so it spills past the cell.
                                r.Offset((int) (r.Size.Width - eci.Control.Size.Width)/2, 0);
                            }
                            r.Width = eci.Control.Width;
                            break;
                    }
                    eci.Control.Bounds = r;
                }
            }
        }

        /// <summary>
        ///     Embeddeds the control click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void EmbeddedControlClick(object sender, EventArgs e)
        {
            SelectItemForControl((Control) sender);
        }


        /// <summary>
        ///     Embeddeds the control got focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void EmbeddedControlGotFocus(object sender, EventArgs e)
        {
            SelectItemForControl((Control) sender);
        }


        /// <summary>
        ///     Selects the item for control.
        /// </summary>
        /// <param name="control">The control.</param>
        protected void SelectItemForControl(Control control)
        {
            foreach (EmbeddedControlInformation eci in _embeddedControls)
            {
                if (eci.Control == control)
                {
                    // Selection is cleared first so that only the control's row ends up selected,
                    // even in a multi-select list.
                    SelectedItems.Clear();
                    eci.Item.Selected = true;
                    eci.Item.EnsureVisible();
                    break;
                }
            }
        }
        #endregion

        #region Nested Types

        /// <summary>
        ///     EmbeddedControlInformation - stores the embedded controls with their column and row.
        ///     Could also store a dock property or a column span.
        /// </summary>
        protected struct EmbeddedControlInformation
        {
            /// <summary>
            ///     The control
            /// </summary>
            public Control Control;

            /// <summary>
            ///     The column
            /// </summary>
            public int Column;

            /// <summary>
            ///     The row
            /// </summary>
            public int Row;

            /// <summary>
            ///     The dock
            /// </summary>
            public DockStyle Dock;

            /// <summary>
            ///     The item
            /// </summary>
            public ListViewItem Item;
        }
        #endregion
    }
}
