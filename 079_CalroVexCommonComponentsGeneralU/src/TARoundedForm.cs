/*
 * A borderless form with rounded corners, a drop shadow, a title strip and a content panel that
 * hosts one control. Assigning Content embeds the control and sizes the panel. Each panel size
 * change then shrink-wraps the form and rebuilds the rounded region, unless IgnoreSizeChanges is
 * set. With SizeWindowToTitle, setting Text or showing the form widens the content to fit the
 * title. When shown, the form is placed from PlacementFilename or centred on CenterOn, and every
 * move writes the position back to that file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.IO;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Implemented by an embedded control to receive Enter and Esc from TARoundedForm_KeyPress.
    /// This form always passes forceClose as false.
    /// </summary>
    public interface ITARoundedFormContent
    {
        void CancelPressed();
        void EnterPressed(bool forceClose = false);
    }

    /// <summary>
    /// Defines a dialog with rounded corners and a header at the top.
    /// Used to provide users with a consistent look, in some of the tools
    /// that use the minimal TA set of controls.
    /// Not to be confused with TADialogTemplate, which is in this namespace.
    /// This form only provides the TA look, and
    /// maintains a fixed relationship between titles, borders and the
    /// embedded content.
    /// </summary>
	public class TARoundedForm : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                const int CS_DROPSHADOW = 131072;
                CreateParams p = base.CreateParams;
                // The drop-shadow flag is ORed into the class style, so any styles the base form
                // sets are kept.
                p.ClassStyle = p.ClassStyle | CS_DROPSHADOW;
                return p;
            }
        }

        /// <summary>
        /// GDI region handle from CreateRoundRectRgn. The previous handle is deleted before each
        /// rebuild, and the last one is deleted in Dispose.
        /// </summary>
        private IntPtr _regionHandle = IntPtr.Zero;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelTitle;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Zero means unset. The first non-null Content assigned while SizeWindowToTitle is on
        /// fixes it to that control's width, so later titles never narrow the content below it.
        /// </summary>
        private int MinimumSizeForTitleSizing { get; set; } = 0;


        public TARoundedForm()
		{
			// Designer-generated.
			InitializeComponent();

            CreateRoundRegion();
        }

        public override string Text
        {
            get => base.Text;

            set
            {
                base.Text = value;
                // labelTitle is null until InitializeComponent has created it, so an earlier Text
                // set only reaches the base form.
                if (labelTitle != null)
                {
                    labelTitle.Text = value;
                    if (SizeWindowToTitle)
                    {
                        int minWidth = Math.Max(
                            labelTitle.Left + labelTitle.Width,
                            MinimumSizeForTitleSizing);

                        // Requires a control in the content panel. Example: a label at Left 10 and
                        // Width 200 with a minimum of 150 gives 210, so the control becomes 210
                        // wide and both panels become 213. The panel resize then shrink-wraps the
                        // form, and this can narrow as well as widen.
                        panelContent.Controls[0].Width = minWidth;
                        panelContent.Width = minWidth + 3;
                        panelTitle.Width = panelContent.Width;
                    }
                }
            }
        }

        /// <summary>
        /// The actual control that appears on the form (whose form content
        /// panel must exist, or it will be null)
        /// </summary>
        public System.Windows.Forms.Control Content
        {
            get
            {
                // Returns null unless the panel holds exactly one control.
                if (panelContent.Controls.Count != 1)
                    return null;

                return panelContent.Controls[0];
            }
            set
            {
                // ensure we resize the dialog appropriately
                IgnoreSizeChanges = false;
                // IgnoreSizeChanges is cleared first so the panel resize below carries through to
                // the form and the rounded region.
                if (SizeWindowToTitle && MinimumSizeForTitleSizing == 0 && value != null)
                {
                    MinimumSizeForTitleSizing = value.Width;
                }

                panelContent.Controls.Clear();
                if (value != null)
                {
                    // embed control
                    panelContent.Controls.Add(value);
                    value.Parent = panelContent;
                    // The control sits one pixel in, and the panel gets three extra pixels each
                    // way. For example, a 300x200 control gives a 303x203 panel, and the form then
                    // becomes 303 wide and panelContent.Top + 203 high.
                    value.Left = 1;

                    // and make everything else fit round it
                    panelContent.Width = value.Width + 3;
                    panelContent.Height = value.Height + 3;
                }
            }
        }


        public Control CenterOn { get; set; }

        public string PlacementFilename { get; set; }
        public bool SizeWindowToTitle { get; set; }
        public bool IgnoreSizeChanges { get; set; }


        #region Private things

        /// <summary>
        /// The flag below ends up meaning a position was found, either from the file or from
        /// CenterOn. With neither, the form keeps its current location.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Compute position
            bool loadFromFile = false;
            Point p = new Point();

            if (!String.IsNullOrEmpty(PlacementFilename) && File.Exists(PlacementFilename))
            {
                try
                {
                    using (StreamReader sr = new StreamReader(PlacementFilename))
                    {
                        // The file holds X then Y on separate lines, as written by OnMove. A
                        // missing line or bad number throws and is swallowed, which falls back to
                        // CenterOn.
                        int x = int.Parse(sr.ReadLine());
                        int y = int.Parse(sr.ReadLine());
                        p = new Point(x, y);

                        loadFromFile = true;
                    }
                }
                catch (Exception)
                {
                }

            }

            if (!loadFromFile && CenterOn != null)
            {
                p = new Point(
                    CenterOn.Width / 2,
                    CenterOn.Height / 2);
                p = CenterOn.PointToScreen(p);
                // Example: a CenterOn of 800x600 gives a client centre of (400, 300), which is
                // converted to screen coordinates. Half the form size is then subtracted so the
                // form's centre lands there.
                p.Offset(-Width / 2, -Height / 2);

                loadFromFile = true;
            }

            if (loadFromFile)
            {
                // Setting Location raises OnMove, which writes this position back to the placement
                // file.
                Location = p;
            }
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);

            // Runs on every move and rewrites the file each time. Write errors are ignored.
            if (!String.IsNullOrEmpty(PlacementFilename))
            {
                try
                {
                    using (StreamWriter sw = new StreamWriter(PlacementFilename))
                    {
                        sw.WriteLine(Left);
                        sw.WriteLine(Top);
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        private void CreateRoundRegion()
        {
            if (_regionHandle != IntPtr.Zero)
                DeleteObject(_regionHandle);
            // The region spans (1, 1) to the current Width and Height with 15-pixel corner
            // ellipses, so it must be rebuilt after every resize.
            _regionHandle = CreateRoundRectRgn(1, 1, Width, Height, 15, 15);
            Region = System.Drawing.Region.FromHrgn(_regionHandle);
        }

        private void panelTitle_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            SendMessage(Handle, 0xA1, 0x2, 0);
        }

        private void panelContent_Paint(object sender, PaintEventArgs e)
        {
            // Only the bottom corners are rounded, with radius 7. The outline stops two pixels
            // short of the panel's right and bottom edges.
            GraphicsPath gp = RoundedRectangle.CreateRoundedRectangle(
                0,
                0,
                panelContent.Width - 2,
                panelContent.Height - 2,
                7,
                RoundedRectangle.RectangleCorners.BottomLeft |
                RoundedRectangle.RectangleCorners.BottomRight);

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.DrawPath(Pens.LightBlue, gp);
        }

        private void panelContent_SizeChanged(object sender, EventArgs e)
        {
            if (!IgnoreSizeChanges)
            {
                Width = panelContent.Width;      // shrink wrap
                // Height adds the panel's Top so the title strip above it stays inside the form.
                // The region is then rebuilt for the new size.
                Height = panelContent.Top + panelContent.Height;

                CreateRoundRegion();
            }
        }

        private void TARoundedForm_VisibleChanged(object sender, EventArgs e)
        {
            // Unlike the Text setter, this only widens: the control and panels grow to the title
            // width but are never narrowed. It needs a control in the content panel.
            if (Visible && SizeWindowToTitle)
            {
                int minWidth = Math.Max(labelTitle.Left + labelTitle.Width, MinimumSizeForTitleSizing);
                if (panelContent.Controls[0].Width < minWidth)
                    panelContent.Controls[0].Width = minWidth;
                if (panelContent.Width < minWidth + 3)
                {
                    panelContent.Width = minWidth + 3;
                    panelTitle.Width = panelContent.Width;
                }
            }
        }


        [DllImport("Gdi32.dll", EntryPoint = "CreateRoundRectRgn")]
        public static extern IntPtr CreateRoundRectRgn
            (
                int nLeftRect,     // x-coordinate of upper-left corner
                int nTopRect,      // y-coordinate of upper-left corner
                int nRightRect,    // x-coordinate of lower-right corner
                int nBottomRect,   // y-coordinate of lower-right corner
                int nWidthEllipse, // width of ellipse
                int nHeightEllipse // height of ellipse
            );

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);


        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        #endregion

        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void TARoundedForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is on, so the form sees keys before the focused child. Content that does
            // not implement ITARoundedFormContent gets nothing forwarded.
            ITARoundedFormContent form = Content as ITARoundedFormContent;

            if (form != null)
            {
                // Propagate to the enclosed content
                if (e.KeyChar == 13)
                {
                    // Carriage return (13) is Enter and 27 is Escape. Other keys are left alone.
                    form.EnterPressed(forceClose: false);
                }
                else if (e.KeyChar == (char)27)
                {
                    form.CancelPressed();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            // The region handle is unmanaged, so it is deleted whether or not disposing is true.
            // It is then zeroed so a second Dispose does not delete it again.
            if (_regionHandle != IntPtr.Zero)
            {
                DeleteObject(_regionHandle);
                _regionHandle = IntPtr.Zero;
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// The form is borderless and has KeyPreview on, which TARoundedForm_KeyPress relies on.
        /// The title panel and title label share one mouse-down handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TARoundedForm));
            this.panelContent = new System.Windows.Forms.Panel();
            this.panelTitle = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.BackColor = System.Drawing.SystemColors.Window;
            this.panelContent.Name = "panelContent";
            this.panelContent.SizeChanged += new System.EventHandler(this.panelContent_SizeChanged);
            this.panelContent.Paint += new System.Windows.Forms.PaintEventHandler(this.panelContent_Paint);
            // 
            // panelTitle
            // 
            resources.ApplyResources(this.panelTitle, "panelTitle");
            this.panelTitle.BackgroundImage = global::CalroVex.CommonComponents.GeneralUI.Properties.Resources.Header;
            this.panelTitle.Controls.Add(this.pictureBox1);
            this.panelTitle.Controls.Add(this.labelTitle);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTitle_MouseDown);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::CalroVex.CommonComponents.GeneralUI.Properties.Resources.Cancel;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseClick);
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelTitle_MouseDown);
            // 
            // TARoundedForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "TARoundedForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VisibleChanged += new System.EventHandler(this.TARoundedForm_VisibleChanged);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TARoundedForm_KeyPress);
            this.panelTitle.ResumeLayout(false);
            this.panelTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
