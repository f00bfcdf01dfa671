/*
 * Shows a centred, evenly spaced row of dot images, one PictureBox per GUID string. Each box is
 * named by its GUID, and its TabIndex is its position. UpdateDotPanel rebuilds the row, and
 * SelectDotByGuid swaps the selected image onto one dot. Hover, enter, leave, click and
 * context-menu actions on a dot are re-raised as panel events, and entering a dot enlarges it. Two
 * optional controls named picAdd and picLoad survive rebuilds and are shown only while the list is
 * empty. Resizing the panel rebuilds the row so the dots stay centred.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CalroVex.UIComponents.Properties;

namespace CalroVex.UIComponents
{
    /// <summary>
    /// A panel that can display dots according to the string list
    /// </summary>
    [Docking(DockingBehavior.Never)]
    public class TADotPanel : System.Windows.Forms.Panel
    {
        /// <summary>
        /// The GUIDs in display order. The index in this array matches each dot's TabIndex.
        /// </summary>
        private string[] dotGuids = new string[0];
        /// <summary>
        /// Can hold any value that UpdateDotPanel was given, including -1 or an out-of-range index.
        /// </summary>
        private int lastSelectedDotIndex = -1;
        private Image dotSelectedImage;
        private Image dotImage;
        /// <summary>
        /// Pixel gap between neighbouring dots.
        /// </summary>
        private int dotDistance = 5;

        private Size dotMaxSize = new Size(16, 16);
        private Size dotMiniSize = new Size(12, 12);
        /// <summary>
        /// Set to the first index selected by GUID, and then to each clicked dot's TabIndex.
        /// </summary>
        private int clickedDotIndex = -1;

        private IContainer components = null;
        public ToolTip ToolTip1;
        private ToolStripMenuItem removeCalibrationToolStripMenuItem;

        public delegate void DotClickedHandler(object sender, EventArgs e);

        /// <summary>
        /// Indicate whether the selection changed due to the time event.
        /// </summary>
        public bool DotActivatedByTimer { get; set; }

        [Browsable(true)]
        [EditorBrowsableAttribute]
        [Description("The dot has been clicked")]
        [Category(UICategory.TACategory)]
        public event TADotPanel.DotClickedHandler DotClicked;

        /// <summary>
        /// Returns the stored index without range checking, so it can be -1 or stale.
        /// </summary>
        public int SelectedDotIndex
        {
            get
            {
                return lastSelectedDotIndex;
            }
        }

        /// <summary>
        /// Returns null when the index is outside the current GUID array, or when no control
        /// carries that GUID as its name.
        /// </summary>
        public PictureBox SelectedDot
        {
            get
            {
                if (lastSelectedDotIndex >= 0 && lastSelectedDotIndex < dotGuids.Length)
                    return GetDotByGuid(dotGuids[lastSelectedDotIndex]);
                else return null;
            }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("The dot image for current selected one to display")]
        [Category(UICategory.TACategory)]
        public Image DotSelectedImage
        {
            get { return dotSelectedImage; }
            set { dotSelectedImage = value; }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("The dot image to display")]
        [Category(UICategory.TACategory)]
        public Image DotImage
        {
            get { return dotImage; }
            set { dotImage = value; }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(5)]
        [Description("The distance between dots")]
        [Category(UICategory.TACategory)]
        public int DotDistance
        {
            get { return dotDistance; }
            set { dotDistance = value; }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("The minimum size of dot will display when mouse is enter the region")]
        [Category(UICategory.TACategory)]
        public Size DotMiniSize
        {
            get { return dotMiniSize; }
            set { dotMiniSize = value; }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("The maximum size of dot will display when mouse is enter the region")]
        [Category(UICategory.TACategory)]
        public Size DotMaxSize
        {
            get { return dotMaxSize; }
            set { dotMaxSize = value; }
        }

        public delegate void DotMouseHoverHandler(object sender, EventArgs e);

        [Browsable(true)]
        [EditorBrowsableAttribute]
        [Description("The mouse hovers over the dot")]
        [Category(UICategory.TACategory)]
        public event TADotPanel.DotMouseHoverHandler DotMouseHover;

        public delegate void DotMouseEnterHandler(object sender, EventArgs e);

        [Browsable(true)]
        [EditorBrowsableAttribute]
        [Description("The mouse enters the dot")]
        [Category(UICategory.TACategory)]
        public event TADotPanel.DotMouseEnterHandler DotMouseEnter;

        public delegate void DotMouseLeaveHandler(object sender, EventArgs e);
        public delegate void DotContextMenuClickHandler(object sender, EventArgs e);

        [Browsable(true)]
        [EditorBrowsableAttribute]
        [Description("The mouse leaves the dot")]
        [Category(UICategory.TACategory)]
        public event TADotPanel.DotMouseLeaveHandler DotMouseLeave;

        [Browsable(true)]
        [EditorBrowsableAttribute]
        [Description("Click on Context Item")]
        [Category(UICategory.TACategory)]
        public event TADotPanel.DotContextMenuClickHandler DotContextClick;

        /// <summary>
        /// The styles give the dot area double-buffered user painting that repaints on resize and
        /// allows a transparent back colour.
        /// </summary>
        public TADotPanel()
        {
            InitializeComponent();
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// InitializeComponent already creates the tooltip, so this only fills it in when it has
        /// been cleared.
        /// </summary>
        private void initialToolTips()
        {
            if (ToolTip1 != null)
                return;
            this.ToolTip1 = new ToolTip(this.components);
        }

        /// <summary>
        /// Select a dot by its GUID.
        /// </summary>
        /// <param name="dotGuid">Dot GUID</param>
        /// <returns>The selected dot index, -1 if nothing is selected.</returns>
        public int SelectDotByGuid(string dotGuid)
        {
            // With no dots, it returns -1 and leaves the current selection unchanged.
            if (dotGuids == null || dotGuids.Length == 0) return -1;
            int foundIndex = -1;
            for (int index = 0; index < dotGuids.Length; index++)
            {
                PictureBox pBox = GetDotByGuid(dotGuids[index]);
                // GUIDs without a matching control are skipped and keep their current image.
                if (pBox == null) { continue; }
                // Every other dot is reset to the normal image. If a GUID appears more than once,
                // the last matching index becomes the selection.
                if (dotGuid == dotGuids[index])
                {
                    lastSelectedDotIndex = index;
                    foundIndex = index;
                    pBox.BackgroundImage = dotSelectedImage;
                    if (clickedDotIndex == -1) clickedDotIndex = index;
                }
                else
                    pBox.BackgroundImage = dotImage;
            }

            // When nothing matched, the images are still reset, but the previous selection index
            // is kept.
            if (foundIndex < 0) return -1;
            return lastSelectedDotIndex;
        }

        public void UpdateDotPanel(List<string> guids, int lastSelectedGuidIndex)
        {
            // Copies the list into an array and delegates to the array overload.
            string[] dotGuidsNew = new string[guids.Count]; guids.CopyTo(dotGuidsNew); UpdateDotPanel(dotGuidsNew, lastSelectedGuidIndex);
        }

        /// <summary>
        /// Replaces every dot with new ones built from the given GUIDs. Any earlier hover,
        /// enlargement or selection image is lost, and the selection index is taken as given.
        /// </summary>
        public void UpdateDotPanel(string[] dotGuidsNew, int lastSelectedGuidIndex)
        {
            initialToolTips();
            PictureBox picAdd = this.Controls["picAdd"] as PictureBox;
            // Shown only when there are no dots. The high TabIndex values keep them after any dot
            // index.
            if (picAdd != null) { picAdd.Visible = dotGuidsNew.Length == 0; picAdd.TabIndex = 1000; }
            picAdd = this.Controls["picLoad"] as PictureBox;
            if (picAdd != null) { picAdd.Visible = dotGuidsNew.Length == 0; picAdd.TabIndex = 1001; }


            dotGuids = dotGuidsNew;
            lastSelectedDotIndex = lastSelectedGuidIndex;
            this.SuspendLayout();

            // Loops backward because removing from Controls shifts later indices. Each dot's
            // context menu is disposed along with the dot.
            for (int index = this.Controls.Count - 1; index >= 0; index--)
            {
                PictureBox pb = this.Controls[index] as PictureBox;
                if (pb != null && pb.Name != "picAdd" && pb.Name != "picLoad")
                {
                    this.Controls.Remove(pb);
                    if (pb.ContextMenuStrip != null) pb.ContextMenuStrip.Dispose();
                    pb.Dispose();
                }
            }

            for (int index = 0; index < dotGuidsNew.Length; index++)
                CreateDot(index, dotGuidsNew);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Builds one dot at its slot, with the selected image if its index matches the stored
        /// selection. Its name is the GUID, which GetDotByGuid relies on. The box gets a one-item
        /// context menu whose item Tag holds the GUID, so the context handler can tell which dot it
        /// came from.
        /// </summary>
        private PictureBox CreateDot(int index, string[] dotGuidsNew)
        {
            PictureBox retPicBox = new PictureBox();

            ((System.ComponentModel.ISupportInitialize)(retPicBox)).BeginInit();
            this.SuspendLayout();

            retPicBox.BackgroundImage = lastSelectedDotIndex == index ? dotSelectedImage : dotImage;

            retPicBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            retPicBox.MaximumSize = dotMaxSize;
            retPicBox.MinimumSize = dotMiniSize;
            retPicBox.Name = dotGuidsNew[index];
            retPicBox.Size = dotMiniSize;
            // TabIndex doubles as the position index for layout on mouse leave and for the clicked
            // index.
            retPicBox.TabIndex = index; retPicBox.TabStop = true;
            retPicBox.Location = GetDotLocation(index, retPicBox, dotGuidsNew.Length);
            retPicBox.MouseLeave += new System.EventHandler(OnMouseLeaveDot);//Mouse leaves dot
            retPicBox.MouseEnter += new System.EventHandler(OnMouseEnterDot); // Mouse enters dot
            retPicBox.MouseHover += new System.EventHandler(OnMouseHoverDot); // Mouse hovers over dot
            retPicBox.Click += new System.EventHandler(OnDotClicked); // dot clicked
            retPicBox.ContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem menuItem = new ToolStripMenuItem(Resources.RemoveCalibration); menuItem.Tag = dotGuidsNew[index];
            retPicBox.ContextMenuStrip.Items.Add(menuItem);
            retPicBox.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.removeCalibrationToolStripMenuItem_Click);

            this.Controls.Add(retPicBox);
            ((System.ComponentModel.ISupportInitialize)(retPicBox)).EndInit();
            this.ResumeLayout(false);
            return retPicBox;
        }

        /// <summary>
        /// Centres the row horizontally and the minimum-height dot vertically. For example, with
        /// 16-pixel dots, a gap of 5, 3 dots and a 100-pixel-wide panel, the row is 58 wide and
        /// starts at 21. Index 2 then sits at 21 + 2 × 21 = 63.
        /// </summary>
        private Point GetDotLocation(int index, PictureBox pic, int NumbOfDots)
        {

            int controlWidth = pic.MaximumSize.Width * NumbOfDots + (NumbOfDots - 1) * dotDistance;

            int left = (this.Bounds.Width - controlWidth) / 2;
            // A 30-pixel-high panel with 12-pixel dots gives a top of 9.
            int top = (this.Bounds.Height - (pic.MinimumSize.Height)) / 2;
            int newLeft = left + index * (dotMaxSize.Width + dotDistance);
            return new Point(newLeft, top);
        }

        /// <summary>
        /// Returns the first child whose name equals the GUID. That child is cast to PictureBox,
        /// giving null when it is some other control type.
        /// </summary>
        public PictureBox GetDotByGuid(string dotGuid)
        {
            foreach (Control c in this.Controls)
            {
                if (c.Name == dotGuid) return c as PictureBox;
            }
            return null;
        }

        /// <summary>
        /// The point must be in screen coordinates, because each child's bounds are converted to
        /// screen coordinates before the test.
        /// </summary>
        public PictureBox GetDotByPoint(Point pt)
        {
            foreach (Control c in this.Controls)
            {
                if (RectangleToScreen(c.Bounds).Contains(pt)) return c as PictureBox;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the row at the new width, keeping the same GUIDs and selection.
        /// </summary>
        private void OnPanelResize(object sender, EventArgs e)
        {
            if (dotGuids == null || dotGuids.Length == 0) return;
            this.UpdateDotPanel(dotGuids, lastSelectedDotIndex);
        }

        // Dot controller logic

        private void OnMouseHoverDot(object sender, EventArgs e)
        {
            PictureBox pBox = sender as PictureBox;
            if (pBox != null)
            {
                if (DotMouseHover != null) DotMouseHover(sender, e);
            }
        }

        /// <summary>
        /// Records the clicked dot's position before raising DotClicked.
        /// </summary>
        private void OnDotClicked(object sender, EventArgs e)
        {
            PictureBox pBox = sender as PictureBox;
            if (pBox != null)
            {
                clickedDotIndex = pBox.TabIndex;
                if (DotClicked != null) DotClicked(sender, e);
            }
        }

        /// <summary>
        /// The sender is the dot's ContextMenuStrip, since the handler is attached to ItemClicked.
        /// The clicked item, whose Tag holds the GUID, arrives in the event args passed on to
        /// DotContextClick.
        /// </summary>
        private void removeCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sender != null)
            {
                (sender as ContextMenuStrip).Close();
                if (DotContextClick != null) DotContextClick(sender, e);
            }
        }

        /// <summary>
        /// Moves the dot up and left by half the size difference, so it grows around its centre.
        /// With 16 and 12 pixel sizes, that is 2 pixels each way.
        /// </summary>
        private void OnMouseEnterDot(object sender, EventArgs e)
        {
            PictureBox pic = sender as PictureBox;
            if (pic != null)
            {
                pic.Location = new Point(pic.Left - ((dotMaxSize.Width - dotMiniSize.Width) / 2), pic.Top - ((dotMaxSize.Height - dotMiniSize.Height) / 2));
                pic.Size = pic.MaximumSize;
                if (DotMouseEnter != null) DotMouseEnter(sender, e);
            }
        }

        /// <summary>
        /// Puts the dot back at its computed slot and minimum size, undoing the enlargement.
        /// </summary>
        void OnMouseLeaveDot(object sender, EventArgs e)
        {
            PictureBox pic = sender as PictureBox;
            if (pic != null)
            {
                pic.Location = GetDotLocation(pic.TabIndex, pic, dotGuids.Length);
                pic.Size = pic.MinimumSize;
                if (DotMouseLeave != null) DotMouseLeave(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires Resize to OnPanelResize so the dots stay centred.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TADotPanel));
            this.ToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.removeCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.Transparent;
            this.Name = "DotPanel";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.OnPanelResize);
            this.ResumeLayout(false);
        }
    }
}
