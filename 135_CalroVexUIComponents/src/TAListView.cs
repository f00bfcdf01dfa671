using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.ComponentModel;
using CalroVex.UIComponents.Properties;

namespace CalroVex.UIComponents
{
    public class TAListView : ListView
    {
        // Broadcasting delegate used to notify all windows about scroll action
        public delegate void ListScrolledEventHandler(object sender, TAListScrolledEventArgs e);
        public bool Editing { get; set; }
        private const int WM_VSCROLL = 0x115;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private Color sortIndicatorColor = Color.Blue;
        private SolidBrush brshSortIndicator = new SolidBrush(Color.Blue);
        private int lastTopIndex = -1;
        private bool alternatingRowColor = true;
        private int lastSelectedIndex = -1;
        private int selectedInstIndex = -1;
        private int column0ExtraPoints = 11;

        // Bug fix for detail view subitem refreshing 
        private VisualStyleRenderer renderer;

        private bool dragNoSortIndicator = false;
        private System.ComponentModel.IContainer components;

        // Direction of automatic scroll:
        // 0 - up, 1 - down
        private int autoScrollDirection;

        private Form parentForm;

        // When the highlight row mouse hover is enabled, it has to be hard-coded to show complete row
        // when the mouse pointer hover over the item. Only hightlight the SubItems for Listview column 0 
        // is not acceptable.
        private bool useRowCursor;
        private StringFormat[] itemFormats;
        private Color alterColor;
        private ListViewColumnSorter lvColumnSorter;

        // Drag and drop support
        private bool isDragging;
        private System.Windows.Forms.Timer tmScroll;
        private PictureBox pbDropGuidLine;
        private Color selectedRowColor;
        private ImageList imageList1;
        private Color selectedTextColor;

        #region New props 20170610
        public PictureBox PbDropGuidLine
        {
            get { return pbDropGuidLine; }
            set { pbDropGuidLine = value; }
        }

        // Kept for highlight feture
        public int LastSelectedIndex
        {
            get { return lastSelectedIndex; }
            set { lastSelectedIndex = value; }
        }

        public int SelectedInstIndex
        {
            get { return selectedInstIndex; }
            set { selectedInstIndex = value; }
        }

        public int LastTopIndex
        {
            get { return lastTopIndex; }
            set { lastTopIndex = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Sort indicator color")]
        [Category("TA Control Settings")]
        public Color SortIndicatorColor
        {
            // Bug fix 20190619: some control is shared by multiple forms instances. Without this implementation,
            // last instance set the color for all instances. This change enable each instance to have its
            // own color
            get { return sortIndicatorColor; }
            set { sortIndicatorColor = value; }
        }

        public SolidBrush BrshSortIndicator
        {
            get 
            {
                // The brush is rebuilt only when the colour has changed. That lets each instance
                // keep its own SortIndicatorColor while still reusing one brush between paints.
                if (brshSortIndicator.Color != SortIndicatorColor)
                    brshSortIndicator = new SolidBrush(SortIndicatorColor);
              
                return brshSortIndicator; 
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background image for column header")]
        [Category("TA Control Settings")]
        public Image HeaderBackImage { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Background color for the selected row")]
        [Category("TA Control Settings")]
        public Color SelectedRowColor
        {
            get { return selectedRowColor; }
            set { selectedRowColor = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Text color for the selected row")]
        [Category("TA Control Settings")]
        public Color SelectedTextColor
        {
            get { return selectedTextColor; }
            set { selectedTextColor = value; }
        }

        public bool IsDragging
        {
            get { return isDragging; }
            set { isDragging = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Remember design-time sort order")]
        [Category("TA Control Settings")]
        public SortOrder InitialSortOrder 
        {
            get { return initialSortOrder; }
            set { initialSortOrder = value; }
        }
        #endregion New props 20170610

        #region Old props
        public ListViewColumnSorter LvColumnSorter
        {
            get 
            { 
                // Lazy initialization
                if (lvColumnSorter == null)
                {
                    lvColumnSorter = new ListViewColumnSorter();
                    // The handler is attached only when the sorter is first created. Clicking a
                    // header therefore does nothing until LvColumnSorter has been read or
                    // assigned.
                    this.ColumnClick += new ColumnClickEventHandler(this.OnListViewColumnClick);
                }
                
                return lvColumnSorter; 
            }

            set 
            {
                // This compares through the getter, which creates a default sorter and attaches
                // the ColumnClick handler before it compares. So the column-click sorting is
                // always wired up before a sorter is assigned.
                if (this.LvColumnSorter != value)
                    lvColumnSorter = value; 
            }
        }

        public StringFormat[] ItemFormats
        {
            get
            {
                
                // The formats are built once, from the columns that exist at the first read.
                // Columns added later have no entry unless the array is reset. Right and Center
                // column alignment map to Far and Center, and any other alignment maps to Near.
                if (itemFormats == null )
                {
                    itemFormats = new StringFormat[this.Columns.Count];
                    for (int i = 0; i < itemFormats.Length; ++i)
                    {
                        itemFormats[i] = new StringFormat()
                        {
                            Alignment = this.Columns[i].TextAlign == HorizontalAlignment.Right ? StringAlignment.Far :
                            this.Columns[i].TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near
                        }; 
                    }
                }
                
                return itemFormats; 
            }

            set {  itemFormats = value;  }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Header background color or begin gradient color")]
        [Category("TA Control Settings")]
        public Color HeaderBackgroundColor
        {
            get;
            set;
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Header end gradient color")]
        [Category("TA Control Settings")]
        public Color HeaderEndGradientColor { get; set; }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Color for alternated rows")]
        [Category("TA Control Settings")]
        public Color AlterColor
        {
            get { return alterColor; }
            set { alterColor = value; }
        }

        
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        [Description("Alternating row color")]
        [Category("TA Control Settings")]
        public bool AlternatingRowColor
        {
            get { return alternatingRowColor; }
            set
            {
                alternatingRowColor = value;
            }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(false)]
        [Description("Highlight entire row when mouse hover over the item")]
        [Category("TA Control Settings")]
        public bool UseRowCursor
        {
            get { return useRowCursor; }
            set { useRowCursor = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("Parent form who holds the list view")]
        [Category("TA Control Settings")]
        public Form ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(0)]
        [Description("Extra space before the first character of the first column in Detail view")]
        [Category("TA Control Settings")]
        public int Column0ExtraPoints
        {
            get { return column0ExtraPoints; }
            set { column0ExtraPoints = value; }
        }

        #endregion Old props

        #region Event 

        public event ListScrolledEventHandler ListScrolled;

        private SortOrder initialSortOrder = SortOrder.None;
        #endregion

        public TAListView()
        {
            // First to handle double buffer and flickering
            DoubleBuffered = true;
            // To enable double buffer
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Enables OnNotifyMessage filtering
            SetStyle(ControlStyles.EnableNotifyMessage, true);

            InitializeComponent();
        }

        //Override the DoubleBuffered property so code can 
        // set its value to true.
        protected override sealed bool DoubleBuffered
        {
            get { return base.DoubleBuffered; }
            set { base.DoubleBuffered = value; }
        }

        protected override void OnNotifyMessage(Message m)
        {
            // Filter out the WM_ERASEBKGND message
            if (m.Msg != 0x14)
            {
                base.OnNotifyMessage(m);
            }
        }

       #region Events
        protected override void OnDragOver(System.Windows.Forms.DragEventArgs drgevent)
        {
            // An effect of None means an earlier handler refused the drop. Returning here keeps
            // the guide line and the auto-scroll timer as they were.
            if (drgevent.Effect == DragDropEffects.None)
            {
                base.OnDragOver(drgevent);
                return;
            }

            string[] asStr = drgevent.Data.GetFormats();

            // Only list view items are accepted as drop data; any list view is allowed as the source
            if (!(drgevent.Data.GetData(asStr[0]) is ListView.SelectedListViewItemCollection))
            {
                drgevent.Effect = DragDropEffects.None;
                return;
            }

            ListView.SelectedListViewItemCollection selectedListViewItems =
            (ListView.SelectedListViewItemCollection)drgevent.Data.GetData(asStr[0]);

            base.OnDragOver(drgevent);

            // The base handler raises DragOver to subscribers, and they may refuse the drop.
            // Checking again after it keeps the copy/move logic from overriding their refusal.
            if (drgevent.Effect == DragDropEffects.None)
                return;

            // KeyState 9 is the left button (1) plus CTRL (8). Only exact values match, so left
            // plus SHIFT leaves the effect the base handler chose. Items dragged from a list named
            // "lvSegmentSource" are always copied, whatever keys are held.
            if ((drgevent.KeyState == 9) || ("lvSegmentSource" == selectedListViewItems[0].ListView.Name))  // Left mouse button + CTRL
            {
                drgevent.Effect = DragDropEffects.Copy;
            }
            else if (drgevent.KeyState == 1) // Left mouse button only
            {
                drgevent.Effect = DragDropEffects.Move;
            }

            // Auto scroll.
            if (this.Items.Count > 0)
            {                
                doAutoScroll(drgevent);
            }

            // Get the drawing guideline in the place
            if (pbDropGuidLine == null)
                return;

            Point point = new Point(drgevent.X, drgevent.Y);
            point = this.PointToClient(point);
            ListViewHitTestInfo info = this.HitTest(point);

            pbDropGuidLine.Width = this.ClientRectangle.Width;
            // This is an estimate of the header height, not a measured value. With a Font height
            // of 14 it is 20 - 7 = 13 pixels. Guide-line positions above this line are ignored, so
            // the line is never drawn over the header.
            int iListviewHeaderHeight = 20 - this.Font.Height / 2;

            // The guide line is hidden while the pointer is over one of the rows being dragged,
            // because dropping a selection onto itself has no insertion point.
            if (info.Item == null || !this.SelectedIndices.Contains(info.Item.Index))
            {
                if (isDragging)
                {
                    if (info.Item != null)
                    {
                        if (point.Y >= iListviewHeaderHeight)
                            pbDropGuidLine.Location = new Point(0, info.Item.Position.Y - 5);
                    }
                    else if (this.Items.Count > 0)
                    {
                        // Drop below the last item of the list view
                        Rectangle lastItemRect = this.GetItemRect(Items.Count - 1);

                        pbDropGuidLine.Location = new Point(lastItemRect.X, lastItemRect.Y + lastItemRect.Height - 5);
                    }

                    pbDropGuidLine.Visible = true;
                }
            }             
            else
            {
                pbDropGuidLine.Visible = false;
            }            
        }

        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);

            if (pbDropGuidLine != null)
                pbDropGuidLine.Visible = true;
        }

        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave(e);

            if (pbDropGuidLine != null)
                pbDropGuidLine.Visible = false;         

            tmScroll.Enabled = false;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);

            tmScroll.Enabled = false;

            if (pbDropGuidLine != null)
                pbDropGuidLine.Visible = false;
            // This hides the sort indicator after a drop, because the dropped rows may no longer
            // follow the sort order. The next column click clears the flag.
            dragNoSortIndicator = true;  
        }

        /// <summary>
        /// To be override by child TA ListView classes
        /// </summary>
        /// <param name="startIndex"></param>
        public virtual void RedrawListViewItems(int startIndex)
        {
        }

        protected virtual void OnVScrolled(TAListScrolledEventArgs e)
        {
            if (ListScrolled != null)
            {
                ListScrolled(this, e);
            }
        }

        public virtual void updateControl(ListViewItem lvItem)
        {
        }

        public virtual void DoDrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {

            ListView lv = sender as ListView;
            // First, handle the default system list view control styles

            if (lv != null && lv.View != View.Details)
            {
                e.DrawDefault = true;
                e.DrawBackground();
                e.DrawText();
                return;
            }

            e.DrawBackground();

            if (lv != null)
            {
                // Default system list view, show the sorting indicator

                if (initialSortOrder != SortOrder.None && lvColumnSorter.Order != SortOrder.None && lv.Items.Count > 0 && lv.Items[0] != null)
                {
                    // The arrow is centred horizontally in the header cell. Its rectangle starts
                    // at y = -7, so only the lower half of the 14-pixel glyph box shows at the top
                    // edge.
                    int xOffset = e.Bounds.X + e.Bounds.Width / 2;

                    DrawSortIndicator(e.Graphics, e.ColumnIndex, xOffset);
                }

                Rectangle rect = new Rectangle(e.Bounds.X, e.Bounds.Y + 4, e.Bounds.Width, e.Font.Height);

                using (SolidBrush headerBrush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(e.Header.Text, lv.Font, headerBrush, rect, ItemFormats[e.Header.Index]);
            }

        }

        public virtual void DoDrawItem(object sender, DrawListViewItemEventArgs e)
        {
            ListView lv = sender as ListView;

            if (lv != null && lv.View != View.Details)
            {          
                    e.DrawDefault = true;
                    base.OnDrawItem(e);
            }
        }

        public virtual void DoDrawSubitem(object sender, DrawListViewSubItemEventArgs e, bool drawItemText, Image image)
        {
            // When ListView.View property is not initially set to View.Details 
            // and later set to View.Details die to the user selection of either small icons or large icons,
            // the event OnDrawSubItem will throw exceptions for below implementation. This code change is
            // to correct that.
            if (this.View != View.Details)
            {
                e.DrawDefault = true;
                e.DrawBackground();
                e.DrawText();
                return;
            }

                ListView lv = sender as ListView;
                Color color;

                // Bug fix 20170628 - starts 
                // The condition where ListView.View is not set to be View.Details initially 
                // (common property) in the designer will cause below catched bug, which will 
                // be runtime exception if the property is set later to View.Details by user
                if (lv != null)
                {
                    color = lv.BackColor;

                    // Refined to have tri-tone effect for list view:
                    // 1). If no active, use alternating color
                    if (!this.Focused && this.HideSelection)
                        color = alterColor;
                    else
                    {
                        // 2). Active ListView, highlight the selected row
                        if ((useRowCursor || (!useRowCursor && MultiSelect)) && e.Item.Selected)
                            color = selectedRowColor;
                        else if (SelectedIndices.Contains(e.Item.Index))
                            color = selectedRowColor;
                        // 3). Active listview but not the selected row, use alternating color
                        else if (alternatingRowColor && e.Item.Index % 2 != 0)
                            color = alterColor;
                    }

                    // The text colour switches whenever the chosen background equals
                    // selectedRowColor. If alterColor or BackColor is set to that same colour,
                    // those rows take selectedTextColor too.
                    Color foreColor = (color == selectedRowColor) ? selectedTextColor : e.Item.ForeColor;
                    using (Brush backBrush = new SolidBrush(color))
                    {
                        // The fill is inset by one pixel on the left and bottom, so the grid lines
                        // between cells stay visible.
                        e.Graphics.FillRectangle(backBrush, e.Bounds.X + 1, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
                    }

                    // offset is the x position where column-0 content starts. It grows by 15 for
                    // the check box, then by the state image width, then by the small image width.
                    // For example, 2 + 15 + 16 + 16 = 49 with 16-pixel image lists.
                    int offset = 2;

                    // The first column (index = 0) is the state image column, handle it other wise no 
                    // visual styles will pick up the busy image
                    if (e.ColumnIndex == 0 && lv.CheckBoxes)
                    {
                        // Above double buffering and custom paint still doesn't prevent flickering
                        // because the listview control background doesn't change. To prevent the 
                        // flickering we have to come up with our own visual style design to supply
                        // a background for the check box and state image column
                        // Hard-coded as 15 is because both busy and ready state images are drawn in
                        // 15 * 15 resolution

                        if (e.Item.Checked)
                            ControlPaint.DrawCheckBox(e.Graphics, e.Bounds.X + 2, e.Bounds.Top + 1, 15, 15, ButtonState.Checked);
                        else
                            ControlPaint.DrawCheckBox(e.Graphics, e.Bounds.X + 2, e.Bounds.Top + 1, 15, 15, ButtonState.Normal);

                        offset += 15;
                    }

                    // First try to paint the StateImageIndex
                    if (e.ColumnIndex == 0 && lv.StateImageList != null && e.Item.StateImageIndex >= 0 && e.Item.StateImageIndex < lv.StateImageList.Images.Count)
                    {
                        e.Graphics.DrawImage(lv.StateImageList.Images[e.Item.StateImageIndex], e.Bounds.X + offset, e.Bounds.Top + 1, lv.StateImageList.ImageSize.Width, lv.StateImageList.ImageSize.Height);
                    }
                    // Space for the state image is reserved even when this item has no valid state
                    // image, so text stays aligned across rows.
                    offset += e.ColumnIndex == 0 && lv.StateImageList != null ? lv.StateImageList.ImageSize.Width : 0;

                    // No image provided (is null) and no smallimagelist has been setup: don't handle the images drawing
                    // Second, try to paint image with item ImageIndex
                    if (image == null && e.ColumnIndex == 0 && lv.SmallImageList != null)
                    {
                        // Use the key
                        if (!String.IsNullOrEmpty(e.Item.ImageKey) && e.Item.ImageList.Images.ContainsKey(e.Item.ImageKey))
                            image = e.Item.ImageList.Images[e.Item.ImageKey];
                        else if (e.Item.ImageIndex >= 0)
                            image = lv.SmallImageList.Images[e.Item.ImageIndex];
                    }

                    if (image != null)
                    {
                        // The image is scaled to SmallImageList's size. Column 0 always meets this
                        // because the branch above requires a SmallImageList. For other columns, a
                        // caller-supplied image also needs one.
                        e.Graphics.DrawImage(image, e.Bounds.X + offset, e.Bounds.Top, lv.SmallImageList.ImageSize.Width, lv.SmallImageList.ImageSize.Height);
                    }

                    offset += e.ColumnIndex == 0 && lv.SmallImageList != null ? lv.SmallImageList.ImageSize.Width : 0;

                    if (drawItemText)
                    {
                        Rectangle rect = new Rectangle(e.Bounds.X + offset, e.Bounds.Y + 2, e.Bounds.Width - 3, e.Bounds.Height);

                        // Change 20170608: to match the draw format of the header, especially for Right alignment
                        StringFormat format = ItemFormats[e.ColumnIndex];
                        // This sets NoWrap on the shared StringFormat instance. It stays set for
                        // every later header and row drawn with the same column's format.
                        format.FormatFlags |= StringFormatFlags.NoWrap;                      
                
                        using (SolidBrush textBrush = new SolidBrush(foreColor))
                            e.Graphics.DrawString(e.SubItem.Text, lv.Font, textBrush, rect, format);
                    }
                }
                // Bug fix 20170628 - ends
            }

        public virtual void InitialDropGuideLine()
        {
            // Insertion indicator
            if (pbDropGuidLine != null)
                return;

            // The guide line is created only once. Later calls keep the existing line, including
            // one assigned through PbDropGuidLine.
            pbDropGuidLine = new PictureBox();
            ((ISupportInitialize)(pbDropGuidLine)).BeginInit();

            // The starting location and width are placeholders. OnDragOver sets the width to the
            // client width and moves the line to the hover row before showing it.
            pbDropGuidLine.Location = new System.Drawing.Point(15, 352);
            pbDropGuidLine.Visible = false;
            pbDropGuidLine.Name = "pbDropGuidLine";
            pbDropGuidLine.Size = new System.Drawing.Size(200, 8);
            pbDropGuidLine.TabStop = false;
            pbDropGuidLine.BackColor = System.Drawing.Color.Transparent;
            pbDropGuidLine.BackgroundImage = global::CalroVex.UIComponents.Properties.Resources.InsertionGuidline;
            pbDropGuidLine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;

            // The line is a child of the list, so its location is in list client coordinates, the
            // same coordinates that GetItemRect uses.
            this.Controls.Add(pbDropGuidLine);
            ((System.ComponentModel.ISupportInitialize)(pbDropGuidLine)).EndInit();
        }
        #endregion Events
 
        /// <summary>
        /// The indicator uses the WebDings glyphs "5" and "6". A column that is not the sort column
        /// gets two spaces, which draw nothing visible.
        /// </summary>
        private void DrawSortIndicator(Graphics g, int ColumnIndex, int x)
        {
            Font f = new Font("WebDings", 9.0f);
            Rectangle indicatorRect = new Rectangle(x, -7, 14, 14);

            // Bug fix 20190610: Suppress sort indicator when drag happens
            if (lvColumnSorter.SortColumn == ColumnIndex && !dragNoSortIndicator)
            {
                // The string of 5/6 draws left and right arrowhead
                if (lvColumnSorter.Order == SortOrder.Ascending)
                    g.DrawString("5", f, BrshSortIndicator, indicatorRect);
                else if (lvColumnSorter.Order == SortOrder.Descending)
                    g.DrawString("6", f, BrshSortIndicator, indicatorRect);
            }  
            else
                g.DrawString("  ", f, brshSortIndicator, indicatorRect);

            f.Dispose();
        }

        // Handle Column draw
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            if (this.OwnerDraw)
                DoDrawColumnHeader(this, e);
            else
                base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            if (this.OwnerDraw)
                DoDrawItem(this, e);
            else
                base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            if (this.OwnerDraw)
                DoDrawSubitem(this, e, true, null);
            else
                base.OnDrawSubItem(e);
        }

        /// <summary>
        /// Click the column header to sort all channel list view items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnListViewColumnClick(object sender, ColumnClickEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            // Clicking the current sort column flips the order. Clicking a new column starts it
            // ascending.
            if (e.Column == LvColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                lvColumnSorter.Order = (lvColumnSorter.Order == System.Windows.Forms.SortOrder.Ascending) ?
                    System.Windows.Forms.SortOrder.Descending : System.Windows.Forms.SortOrder.Ascending;
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvColumnSorter.SortColumn = e.Column;
                lvColumnSorter.Order = System.Windows.Forms.SortOrder.Ascending;
            }

            // BeginUpdate and EndUpdate surround the sort, so the list repaints once instead of
            // once per moved item.
            BeginUpdate();

            dragNoSortIndicator = false; 
            Sort();
            // Keep the index of the first selected item after sorting
            SelectedInstIndex = SelectedItems.Count > 0 ? SelectedItems[0].Index : -1;
            EndUpdate();

            // Save the settings for next restoring time
            Settings.Default.ListViewSortColumn = e.Column;
            Settings.Default.ListViewSortOrder = (int)lvColumnSorter.Order;

            this.Cursor = Cursors.Default;
        }

        protected void doAutoScroll(DragEventArgs drgevent)
        {

            Point pt = this.PointToClient(new Point(drgevent.X, drgevent.Y));

            // Top 5 pixels, up one line
            if (pt.Y <= this.GetItemRect(0).Height - 6)
            {
                autoScrollDirection = SB_LINEUP;
                tmScroll.Enabled = true;
            }
            // Bottom 5 pixels, down one line
            else if (pt.Y >= this.ClientSize.Height - this.Font.Height / 2)
            {
                autoScrollDirection = SB_LINEDOWN;
                tmScroll.Enabled = true;
            }
            // in the middle
            else
            {
                tmScroll.Enabled = false;
            }          

        }

        private void OnAutoScrollTimer(object sender, EventArgs e)
        {
            // Keep scrolling until DragDropEvent happens
            InterOp.SendMessage(this.Handle, WM_VSCROLL, (IntPtr)autoScrollDirection, (IntPtr)0);
        }

        /// <summary>
        /// Highlights the item under the mouse pointer when the row cursor is used
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Do not support in the multi select mode
            if (this.MultiSelect)
                return;

            ListView lstView = sender as ListView;

            if (lstView != null)
            {          
                ListViewItem lstItem = lstView.GetItemAt(e.X, e.Y);

                if (lstItem != null)
                {
                    // The selection follows the pointer only with UseRowCursor on, and only when
                    // the pointer moves to a different row, so subclasses see one updateControl
                    // call per row change.
                    if (lastSelectedIndex != lstItem.Index && useRowCursor)
                    {
                        RemoveUnslelectedItems();
                        this.SelectedIndices.Add(lstItem.Index);
                        // Keep the index
                        lastSelectedIndex = lstItem.Index;
                        updateControl(lstItem);
                    }
                }
                else
                {
                    this.RemoveUnslelectedItems();
                    lastSelectedIndex = -1;
                }
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            if (parentForm == null)
                return;

            // A drag keeps its selection when the pointer leaves the list, so the dragged rows
            // stay selected.
            if (!isDragging)
                RemoveUnslelectedItems();
        }

        private void OnMouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ListViewHitTestInfo info = this.HitTest(e.X, e.Y);

            // Bug fix 20170703: listview scroll in slow motion when e.Location is empty space
            if (info.Item == null)
                return;
          

            // Bug fix 20180109: Mouse click create the selection but listview remains content as if nothing
            // are selected -- when listview is first time loaded. This condition is identified as intializing
            if (selectedInstIndex == -1)
            {
                selectedInstIndex = info.Item.Index;
                OnSelectedIndexChanged(EventArgs.Empty);
            }
            else
                selectedInstIndex = info.Item.Index;

            // Invalidate is required to eliminate visual disturbance
            this.Invalidate();
        }

        private void OncolumnWidthChanged(object sender, System.Windows.Forms.ColumnWidthChangedEventArgs e)
        {
            ListView lstView = sender as ListView;

            if (lstView != null)
            {
                lstView.Invalidate();
            }
        }

        /// <summary>
        /// Uncheck other selection when the new selection is formed.
        /// </summary>
        public virtual void RemoveUnslelectedItems() 
        {
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TAListView));
            this.tmScroll = new System.Windows.Forms.Timer(this.components);
            this.tmScroll.Tick += new System.EventHandler(this.OnAutoScrollTimer);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "sortNone.png");
            this.imageList1.Images.SetKeyName(1, "sortUp.png");
            this.imageList1.Images.SetKeyName(2, "sortDown.png");

            this.ResumeLayout(false);
        }

        private bool SetRenderer(VisualStyleElement element)
        {
            // This throws when the current theme does not define the element. So it returns true
            // only on success, and never returns false.
            if (!VisualStyleRenderer.IsElementDefined(element))
            {
                throw new ArgumentException(Resources.VisualStyleElementNotDefined, "element");
            }

            // One renderer is kept and re-targeted instead of creating a new one for each element.
            if (renderer == null)
                renderer = new VisualStyleRenderer(element);
            else
                renderer.SetParameters(element);

            return true;
        }

        private void OnColumnClick(object sender, ColumnClickEventArgs e)
        {

        }
    }

    // Resubclass TALabel, to achieve circle background. It uses windows double buffering
    // and capture the background as the image to draw. In order to eliminate flickering,
    // TALabel::CaptureBackWindow() is not being called in TALabel::OnPaint (). The caveat here
    // is the label will not be transparent in this case, that's to say, if the underline
    // window changes behind this label control, we will have to call OnLocationChnaged
    // (drag & drop action) and capture the background image again. In this sense, the label
    // is still notconsidered as a transparent control.

    public sealed class TALabel : Label
    {

        private System.Drawing.TextureBrush backImageBrush;

        // TALabel does not support transparent in current implementation, transparent support
        // will capture image twice and cause flicking
        public TALabel()
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            UseCompatibleTextRendering = true;

            this.BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            
            // The four black copies offset by 2 pixels around the foreground copy at (1,1) form a
            // one-pixel outline on every side. The foreground copy must be drawn last so it sits
            // on top.
            using (SolidBrush outlineBrush = new SolidBrush(System.Drawing.Color.Black))
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
            {
                e.Graphics.DrawString (this.Text, this.Font, outlineBrush,
                    0, 0, System.Drawing.StringFormat.GenericDefault);
                e.Graphics.DrawString(this.Text, this.Font, outlineBrush,
                    2, 2, System.Drawing.StringFormat.GenericDefault);
                e.Graphics.DrawString(this.Text, this.Font, outlineBrush,
                     0, 2, System.Drawing.StringFormat.GenericDefault);
                e.Graphics.DrawString(this.Text, this.Font, outlineBrush,
                    2, 0, System.Drawing.StringFormat.GenericDefault);

                e.Graphics.DrawString (this.Text, this.Font, textBrush,
                    1, 1, System.Drawing.StringFormat.GenericDefault);
            }
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            // The background can only be captured while the label has a non-zero size. Capturing
            // at zero size would make an empty bitmap.
            // A hidden label is not captured, so it stays hidden.
            if (this.Visible && this.Bounds.Width > 0 && this.Bounds.Height > 0)
                CaptureBackScreen();
        }

        private Image _backWindowImage;
        private Bitmap offScreenBmp;
        private Graphics offScreenDC;

        public Image CaptureBackScreen()
        {
            if (backImageBrush != null)
                backImageBrush.Dispose();

            if (this.Parent == null)
                return null;

            if (this.Bounds.Width <= 0 || this.Bounds.Height <= 0)
                return null;

            // The bitmap is sized from the first capture and reused after that. Captures after a
            // resize still copy only the first size.
            if (offScreenBmp == null)
                offScreenBmp = new Bitmap(this.Bounds.Width, this.Bounds.Height);
            if (offScreenDC == null && offScreenBmp != null)
                offScreenDC = Graphics.FromImage(offScreenBmp);

            Rectangle rectf = this.Bounds;
            // The screen capture needs screen coordinates. This converts the label's location
            // from the parent's client coordinates to screen coordinates.
            rectf.Location = this.Parent.PointToScreen(rectf.Location);

           
            // The label is hidden and the parent is repainted synchronously, so the screen shows
            // what lies behind the label at the moment of CopyFromScreen.
            this.Visible = false;
            this.Parent.Invalidate(this.Bounds);
            this.Parent.Update();

            if (offScreenDC != null)
               offScreenDC.CopyFromScreen(rectf.Left, rectf.Top, 0, 0, rectf.Size);

            // The label is made visible again after the copy, so a capture always leaves the label
            // shown.
            this.Visible = true;

            if (offScreenBmp != null)
            {
                _backWindowImage = offScreenBmp;
                backImageBrush = new TextureBrush(offScreenBmp);    
            }

            return _backWindowImage;
        }
    }

    public class TAListViewBase : ListView 
    {
        /// <summary>
        /// Broadcasting delegate used to notify all windows about scroll 
        /// action
        /// </summary>
        public delegate void ListScrolledEventHandler(object sender, TAListScrolledEventArgs e);

        // Attaching our event to Base class Listview event handlers
        public event ListScrolledEventHandler ListScrolled;

        protected virtual void OnVScrolled(TAListScrolledEventArgs e)
        {
            if (ListScrolled != null)
            {
                ListScrolled(this, e);
            }
        }

        private int lastTopIndex = -1;

        public TAListViewBase(): base() 
        {
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }
 
        protected override void WndProc(ref Message m)
        {
            // The base call runs first, so TopItem already reflects the scroll this message
            // caused.
            base.WndProc(ref m);

            // Only three messages can move the top item here: non-client left button down (0xA1,
            // e.g. a scroll bar click), WM_VSCROLL and mouse wheel. The check against lastTopIndex
            // raises one event per real change of the top row, not one per message.
            if (m.Msg == 0xA1 || m.Msg == 0x115 || m.Msg == 0x20A)
            {
                if (TopItem != null && lastTopIndex != TopItem.Index)
                {
                    lastTopIndex = TopItem.Index;
                    OnVScrolled(new TAListScrolledEventArgs(TopItem.Index, m.Msg));
                }
            }

            System.Diagnostics.Trace.WriteLine("Message ID = " + m.Msg.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class TATransparentPanel : Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20;     // For transparency 
                return cp;
            }
        }

        /// <summary>
        /// In order to fix flicking, do not paint background for the transparent control
        /// and invoke base class Paint in corresponding events.
        /// </summary>
        public void InvalidateParentRect()
        {
            if (this.Parent == null)
                return;

            Rectangle rc = this.Bounds;
            // The parent area is shrunk by 2 pixels on each side before invalidating, so
            // neighbouring controls at the panel's edge are not repainted.
            rc.Inflate(-2, -2);    
            this.Parent.Invalidate(rc, true);
        }

        /// <summary>
        /// The background is left unpainted, so the parent's drawing shows through. Filling it
        /// would hide the transparency that CreateParams sets up.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

         protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // After a size change or a move, the parent redraws under the panel first, and then
            // the panel paints over it.
            InvalidateParentRect();
            this.Invalidate();
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);

            InvalidateParentRect();
            this.Invalidate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TATransparentPanel
            // 
            this.ResumeLayout(false);
        }
        #endregion

    }
}
