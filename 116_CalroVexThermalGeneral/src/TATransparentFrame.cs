/*
 * Shows a borderless form over a grid whose magenta background is its transparency key, with a
 * green handle at the lower right that the user drags to stretch a fill-down outline across grid
 * rows. The frame follows an attached panel: the panel's Move and SizeChanged events copy its
 * bounds onto the frame and repaint the grid beneath. Pressing the handle starts a drag; mouse
 * moves map the pointer to a grid row, scroll near the grid edges and resize the frame up or down;
 * releasing asks the parent table view form to fill from AnchorRow to DragOverRow. A 30 ms timer
 * hides the frame once pointer and focus leave.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.ThermalGeneral
{
    public class TATransparentFrame : System.Windows.Forms.Form
    {
        #region Member Variables
        private Infragistics.Win.UltraWinGrid.UltraGrid backgroundGrid;
        /// <summary>
        /// Panel whose position and size the frame mirrors; null until AttachedHiddenPanel is first
        /// assigned.
        /// </summary>
        private Panel attachedChost = null;
        internal PictureBox pictureBox1;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Pointer position inside the handle at the press; MouseMove measures the drag offset from
        /// it.
        /// </summary>
        private Point downPos = Point.Empty;
        /// <summary>
        /// Frame height at the press, used to decide when a drag reverses direction.
        /// </summary>
        private int downHeight;
        private bool mouseIsDown = false;
        private DragDirection dragDirection = DragDirection.dragingDown;
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Ticks since the last StartTimer call; OnTimer acts only once this passes 10.
        /// </summary>
        public int TimerCount { get; set; }
        public System.Drawing.Point MouseDraggingLocation { get; set; }
        /// <summary>
        /// Grid row index the fill starts from; when it equals DragOverRow there is nothing to fill
        /// and nothing is painted.
        /// </summary>
        public int AnchorRow { get; set; }
        public int DragOverRow { get; set; }
        public bool MouseIsDown { get { return mouseIsDown; } }

        public System.Windows.Forms.Panel AttachedHiddenPanel 
        { 
            get { return attachedChost;} 
            set
            {
                // The first panel assigned gets the Move and SizeChanged handlers, so the frame
                // tracks it from then on.
                if( attachedChost == null)
                {
                    attachedChost = value;
                    attachedChost.SizeChanged += OnAttachedChostSizeChanged;
                    attachedChost.Move += OnAttachedChostMove;

                }
                else if( attachedChost != value)
                {
                    // Assigning a different panel detaches the handlers from the previous one.
                    attachedChost.SizeChanged -=  OnAttachedChostSizeChanged;
                    attachedChost.Move -= OnAttachedChostMove;
                    attachedChost = value;
                }
            }
        }

        private void OnAttachedChostMove(object sender, EventArgs e)
        {
            Panel panel = sender as Panel;
            if( panel != null)
                Bounds = backgroundGrid.RectangleToScreen( panel.Bounds);
            InvalidateBackgroundControl();
        }

        private void OnAttachedChostSizeChanged(object sender, EventArgs e)
        {
            Panel panel = sender as Panel;
            if(panel != null)
                Bounds = backgroundGrid.RectangleToScreen( panel.Bounds);
            InvalidateBackgroundControl();

        }

        /// <summary>
        /// Grid used for all hit testing, scrolling and invalidation; OnVisibleChanged and the
        /// mouse handlers dereference it, so it must be set before the frame is shown.
        /// </summary>
        public UltraGrid BackgroundControl
        {
            get { return backgroundGrid; }
            set 
            {
                if( backgroundGrid == null || backgroundGrid != value)
                {
                    backgroundGrid = value;
                }
            }
        }


        public TATransparentFrame( Control parent)
        {
            // With a parent, the form becomes a child control instead of a top-level window; this
            // happens before InitializeComponent.
            if (parent != null)
            {
                SetTopLevel(false);
                parent.Controls.Add(this);
            }


            InitializeComponent();      
        }

        /// <summary>
        /// The outline is the client area inset by 1 px left, 2 px top and 4 px in width and
        /// height, e.g. a 200x60 client gives (1,2,196,56). The anchor rectangle has the attached
        /// panel's size and sits at the bottom when the drag goes up (end row at or above the start
        /// row) and at the top otherwise.
        /// </summary>
        private Rectangle GetDraggingRectangle(int startRowIndex, int EndRowIndex, out Rectangle anchorRect)
        {
            Rectangle rectangle = new Rectangle(1, 2, ClientRectangle.Width - 4, ClientRectangle.Height - 4);
            Rectangle anchor;
            
            if(EndRowIndex <= startRowIndex)
                anchor = new Rectangle(1, ClientRectangle.Bottom - attachedChost.Height + 1, attachedChost.Width - 3, attachedChost.Height - 4);
            else
                anchor = new Rectangle(1, 1, attachedChost.Width - 3, attachedChost.Height - 4);
            
            anchorRect = anchor;
            return rectangle;

        }


        #region Frame Level Events
        private void OnPaint(object sender, PaintEventArgs e)
        {
            // Paints only during a drag that spans more than one row.
            if( mouseIsDown && AnchorRow != DragOverRow)
            {
            
                Rectangle rect;
                Rectangle rectangle = GetDraggingRectangle( AnchorRow, DragOverRow, out rect);
                // Clearing to BackColor, the transparency key, leaves only the 3 px outline, drawn
                // in the handle's colour, visible.
                e.Graphics.Clear(BackColor);
                    using (Pen pen = new Pen( pictureBox1.BackColor, 3))
                        e.Graphics.DrawRectangle(pen, rectangle);
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Keeps the handle pinned to the bottom-right corner after every resize.
            pictureBox1.Bounds = new Rectangle( new Point(Width - pictureBox1.Width, Height - pictureBox1.Height), pictureBox1.Size);
            InvalidateBackgroundControl();
        }

        private void OnMove(object sender, EventArgs e)
        {
            InvalidateBackgroundControl();
        }
        #endregion

        #region pictureBox Events
        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                PictureBoxMouseDown(true, e);
            }
        }

        /// <summary>
        /// Records the drag start state and hides the handle. On the first press, if the grid is
        /// editing an unselected active cell, that cell is selected, the view form's fill-down
        /// frames are refreshed and the method runs once more with firstTime false, which stops
        /// further repetition.
        /// </summary>
        private void PictureBoxMouseDown(bool firstTime, MouseEventArgs e)
        {
            mouseIsDown = true;
            pictureBox1.Visible = false;
            dragDirection = DragDirection.dragingDown;
            downPos = e.Location;
            downHeight = Height;
            if (firstTime && backgroundGrid.ActiveCell != null && !backgroundGrid.ActiveCell.Selected && (backgroundGrid.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit)
            {
                backgroundGrid.ActiveCell.Selected = true;
                TATableViewForm viewForm = backgroundGrid.Parent as TATableViewForm;
                if (viewForm != null)
                {
                    viewForm.UpdateFilldownFrames();
                }
                Cursor = Cursors.SizeNS;
                PictureBoxMouseDown(false, e);
            }

        }

        /// <summary>
        /// Ends the drag: the handle comes back at the bottom-right corner, and if the drag covered
        /// other rows the view form fills the cells and DragOverRow is reset to AnchorRow. The
        /// selection is then cleared, the grid refocused and the frame hidden, which also stops the
        /// timer through OnVisibleChanged.
        /// </summary>
        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            mouseIsDown = false;
            pictureBox1.Visible = true;
            pictureBox1.Location = new Point(Width - pictureBox1.Width, Height - pictureBox1.Height);
            dragDirection = DragDirection.dragingDown;


            if (AnchorRow != DragOverRow)
            {
                TATableViewForm viewForm = backgroundGrid.Parent as TATableViewForm;
                if( viewForm != null)
                {
                    viewForm.FillSelectedCells( backgroundGrid, AnchorRow, DragOverRow, dragDirection);
                    viewForm.FilldownSelKeyDown = false;
                    viewForm.HideSelectionsFrame( true);

                }
                DragOverRow = AnchorRow;

            }
            backgroundGrid.Selected.Cells.Clear();
            backgroundGrid.Focus();

            Visible = false;
        }


        /// <summary>
        /// Returns -1 when the first row scroll region shows no rows; only that region is examined.
        /// </summary>
        private int GetLastVisibleRowIndex()
        {
            int retVal = -1;
            int count = backgroundGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
            if (count > 0)
                retVal = backgroundGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[count - 1].Row.Index;
            return retVal;
        }
        private int GetFirstVisibleRowIndex()
        {
            int retVal = -1;
            int count = backgroundGrid.DisplayLayout.RowScrollRegions[0].VisibleRows.Count;
            if (count > 0)
                retVal = backgroundGrid.DisplayLayout.RowScrollRegions[0].VisibleRows[0].Row.Index;
            return retVal;
        }
        /// <summary>
        /// Translates handle coordinates to grid coordinates, auto-scrolls near the grid edges,
        /// hit-tests the row under the pointer and resizes the frame to span from the anchor cell
        /// to that row.
        /// </summary>
        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                // With no rows there is nothing to fill, so the selection frame is hidden and the
                // move ignored.
                if (backgroundGrid.Rows.Count == 0)
                {
                    TATableViewForm viewForm = backgroundGrid.Parent as TATableViewForm;
                    if (viewForm != null)
                    {
                        viewForm.HideSelectionsFrame(true);
                    }
                    return;
                }
                if (mouseIsDown)
                {
                    PictureBox pictureBox = sender as PictureBox;
                    if (pictureBox != null)
                    {
                        Point p1 = pictureBox.PointToScreen(e.Location);
                        Point p2 = backgroundGrid.PointToClient(p1);
                        int headerHeight = 0;

                        if (backgroundGrid.Rows.Count > 0)
                            headerHeight = backgroundGrid.Rows[0].Cells[0].Column.Header.Height;
                        TATableViewForm viewForm = backgroundGrid.Parent as TATableViewForm;
                        if (viewForm != null)
                        {
                            // Scrolls up one line when the pointer is within 10 px below the
                            // header, e.g. header 20 px means y below 30, and takes the first
                            // visible row as the drag target.
                            if (p2.Y < 10 + headerHeight)
                            {
                                backgroundGrid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineUp);
                                if (GetFirstVisibleRowIndex() >= 0)
                                    DragOverRow = GetFirstVisibleRowIndex();
                                viewForm.RelocateSelectionsFrame();
                                return;
                            }
                            else if (p2.Y > backgroundGrid.Height - backgroundGrid.Rows[0].Height - (viewForm.HScrollBarPresent ? viewForm.HScrollBarHeight : 10))
                            {
                                // Lower scroll zone: grid height minus one row height minus the
                                // horizontal scrollbar height, or 10 px without one; a 400 px grid
                                // with 20 px rows and no scrollbar scrolls once y exceeds 370.
                                backgroundGrid.ActiveRowScrollRegion.Scroll(RowScrollAction.LineDown);
                                if (GetLastVisibleRowIndex() >= 0)
                                    DragOverRow = GetLastVisibleRowIndex();
                                viewForm.RelocateSelectionsFrame();
                                return;
                            }
                        }
                    }

                    int counter = 0;
                    UltraGridCell cell = null;
                    Point p3 = pictureBox1.PointToScreen( new Point(e.X, e.Y));
                    Point p4 = backgroundGrid.PointToClient(p3);

                    UIElement element = backgroundGrid.DisplayLayout.UIElement.ElementFromPoint( p4);


                    // If the point lands on row or region background instead of a cell, it moves
                    // down one pixel at a time and gives up after the seventh step.
                    while (element is RowColRegionIntersectionUIElement || element is RowCellAreaUIElement)
                    {
                        p4.Y++;
                        element = backgroundGrid.DisplayLayout.UIElement.ElementFromPoint(p4);
                        if (counter++ > 5)
                            return;
                    }
                    if (element != null)
                    {
                        cell = element.GetContext(typeof(UltraGridCell)) as UltraGridCell;
                        if (cell != null)
                        {
                            DragOverRow = cell.Row.Index;
                        }
                        else
                            return;
                    }
                    else if (dragDirection == DragDirection.dragingUp)
                        DragOverRow = 0;
                    else
                        return;


                    // Vertical offset from the press point; zero means there is nothing to resize.
                    Point p5 = new Point(e.X - downPos.X, e.Y - downPos.Y);
                    if (p5.Y == 0)
                        return;

                    // The anchor row must exist and contain the hovered cell's column before its
                    // cell can be located.
                    if (cell != null && backgroundGrid.Rows.Count > AnchorRow && cell.Column.Index < backgroundGrid.Rows[AnchorRow].Cells.Count)
                    {
                        if (backgroundGrid.Rows.Count > AnchorRow)
                        {

                            // The anchor cell in the hovered column; null while it is scrolled out
                            // of view, and then the frame keeps its size.
                            UIElement element1 = backgroundGrid.Rows[AnchorRow].Cells[cell.Column.Index].GetUIElement();
                            if (element1 != null)
                            {
                                Point point1 = backgroundGrid.PointToScreen(element1.Rect.Location);
                                Point point2 = backgroundGrid.PointToScreen(element.Rect.Location);

                                // Downward drag: the height spans from the anchor cell's top to
                                // the hovered cell's bottom plus 6, e.g. anchor top 100, hovered
                                // top 160 and height 20 give 86. Moving above the press point by
                                // more than the frame extends switches to upward.
                                if (dragDirection == DragDirection.dragingDown)
                                {
                                    if (Height > downHeight || p5.Y > 0)
                                    {
                                        Height = point2.Y - point1.Y + element.Rect.Height + 6;
                                    }
                                    else if (Math.Abs(p5.Y) > Height - (pictureBox1.Height - downPos.Y))
                                        dragDirection = DragDirection.dragingUp;
                                }
                                else if (dragDirection == DragDirection.dragingUp)
                                {
                                    // Upward drag: the height runs from the hovered cell's top to
                                    // the anchor cell's top plus one cell height and 6, e.g. 100 -
                                    // 40 + 20 + 6 = 86, with the bottom edge kept fixed. Moving
                                    // back below the frame's height switches to downward.
                                    if (Height > downHeight || p5.Y < 0)
                                    {
                                        int height = point1.Y - point2.Y + element.Rect.Height + 6;
                                        Rectangle rect = new Rectangle(Bounds.X, Bounds.Bottom - height, Width, height);
                                        Bounds = rect;
                                    }
                                    else if (p5.Y + downPos.Y >= Height )
                                        dragDirection = DragDirection.dragingDown;

                                    System.Diagnostics.Trace.WriteLine(p5.ToString() + "; " + Bounds.ToString() + "; " + pictureBox1.Bounds.ToString());
                                }
                                else
                                    Height = attachedChost.Height;
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported at error level through MainAppNotify instead of
                // propagating out of the event handler.
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ErrorCode.EXCEPTION, 
                    "pictureBox1_MouseMove: " + ex.Message, ex, false);
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
            // On show, the handle and drag state are reset, and the auto-hide timer starts only if
            // the cursor lies within the grid's bounds.
            if (Visible == true)
            {
                TopMost = true;
                pictureBox1.Visible = true;
                pictureBox1.Location = new Point(Width - pictureBox1.Width, Height - pictureBox1.Height);
                mouseIsDown = false;
                Point point = Cursor.Position;
                if(backgroundGrid.Bounds.Contains(backgroundGrid.PointToClient(point)))
                    StartTimer(true);
            }
            else
            {
                TopMost = false;
                StartTimer(false);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Repaints the grid area under the frame, converted from screen to grid client coordinates
        /// and including child controls, then the frame itself, so the overlay and the cells below
        /// stay in step.
        /// </summary>
        public void InvalidateBackgroundControl()
        {
            if (BackgroundControl == null)
                return;

            Rectangle rect = Bounds;
            rect = BackgroundControl.RectangleToClient(rect);
            BackgroundControl.Invalidate(rect, true);
            Invalidate();
        }

        /// <summary>
        /// Every call resets TimerCount, so the grace period before auto-hide restarts.
        /// </summary>
        public void StartTimer( bool start)
        {
            if (start && !timer1.Enabled)
                timer1.Enabled = true;
            else if( !start && timer1.Enabled)
                timer1.Enabled = false;
            TimerCount = 0;
        }
        

        /// <summary>
        /// From the twelfth tick (about 360 ms at the 30 ms interval) the frame stays only while
        /// the pointer is in the grid with grid or frame focused, over the active cell, or while
        /// the grid's context menu is visible; otherwise the timer stops and the frame hides.
        /// </summary>
        private void OnTimer(object sender, EventArgs e)
        {
            if (!IsDisposed && TimerCount++ > 10 && backgroundGrid != null && backgroundGrid != null && !backgroundGrid.IsDisposed)
            {
                Point point = Cursor.Position;
                if (backgroundGrid.Bounds.Contains(backgroundGrid.PointToClient(point)) && (backgroundGrid.Focused || Focused))
                    return;

                if (backgroundGrid.ActiveCell != null)
                {
                    UIElement element = backgroundGrid.ActiveCell.GetUIElement();
                    if (element != null &&  element.Rect.Contains(backgroundGrid.PointToClient(point)) || (element != null && backgroundGrid.ContextMenuStrip.Visible))
                        return;
                    
                }

                StartTimer(false);
                Visible = false;
            }
        }
        #endregion





        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the timer created with it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The magenta background equals TransparencyKey, so unpainted areas show the grid through;
        /// the timer ticks every 30 ms.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TATransparentFrame));
            pictureBox1 = new System.Windows.Forms.PictureBox();
            timer1 = new System.Windows.Forms.Timer(components);
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.BackColor = System.Drawing.Color.Green;
            pictureBox1.Cursor = System.Windows.Forms.Cursors.SizeNS;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseDown);
            pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseMove);
            pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseUp);
            // 
            // timer1
            // 
            timer1.Interval = 30;
            timer1.Tick += new System.EventHandler(OnTimer);
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.Magenta;
            ControlBox = false;
            Controls.Add(pictureBox1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "TATransparentFrame";
            ShowIcon = false;
            ShowInTaskbar = false;
            TopMost = true;
            TransparencyKey = Color.Magenta;
            SizeChanged += new System.EventHandler(OnSizeChanged);
            VisibleChanged += new System.EventHandler(OnVisibleChanged);
            Paint += new System.Windows.Forms.PaintEventHandler(OnPaint);
            Move += new System.EventHandler(OnMove);
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            ResumeLayout(false);

        }


        /// <summary>
        /// Direction the frame is stretched in; MouseMove switches between dragingUp and
        /// dragingDown as the pointer crosses the press point.
        /// </summary>
        public enum DragDirection
        {
            dragingNone,
            dragingUp,
            dragingDown
        }
    }
}
