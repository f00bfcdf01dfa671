/*
 * A WinForms panel that paints itself as a rounded, gradient-filled box with a soft drop shadow
 * and border, over a snapshot of what was on screen beneath it. On its first background paint it
 * hides itself and copies the screen area under its bounds into an off-screen bitmap. It keeps
 * that bitmap, its Graphics and a texture brush in fields until disposal. Each paint draws that
 * snapshot first, then the shadow and the face, with the corner size and shadow offset clamped to
 * the current size. Hit-testing reports the client area as a caption, and AttacheToForm can move
 * the panel onto its top-level control without shifting it on screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.UIComponents
{
    public class TAPanel : Panel
    {
        /// <summary>
        /// Used as the width and height of each corner arc in GetRoundPath, so it acts as a
        /// diameter rather than a radius.
        /// </summary>
        private int cornerRadius = 5;
        private int shadowOffset = 1;

        public TAPanel()
        {
            //These styles make the control flicker free
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Only BorderWidth is given a start value here, so BorderColor and both gradient
            // colors begin as Color.Empty until they are set.
            this.BorderWidth = 1;
            InitializeComponent();

        }

        /// <summary>
        /// The form whose Opacity is forced to 1 while the background snapshot is taken, so the
        /// capture is not blended with the form's own transparency.
        /// </summary>
        [Browsable(true), EditorBrowsable, DefaultValue((string)null), Category("TA Control Settings"), Description("The Windows form that parenting but not necessary holding the panel")]
        public Form ParentForm
        {
            get { return parentForm; }
            set { parentForm = value; }
        }
        [Browsable(true), EditorBrowsable, DefaultValue(false), Category("TA Control Settings"), Description("Indicating if the Exit button should be visible")]
        public bool ExitButtonVisible
        {
            get; set;
        }
        [Browsable(true), EditorBrowsable, DefaultValue("Color.Gray"), Category("TA Control Settings"), Description("Color of the panel board")]
        public Color BorderColor
        {
            get; set;
        }
        [Browsable(true), EditorBrowsable, DefaultValue(1), Category("TA Control Settings"), Description("Width of the panel board")]
        public int BorderWidth
        {
            get;
            set;
        }
        [Browsable(true), EditorBrowsable, DefaultValue("Color.White"), Category("TA Control Settings"), Description("Draw gradient begining color")]
        public Color GradientBeginColor
        {
            get; set;
        }
        [Browsable(true), EditorBrowsable, DefaultValue("Color.DarkKhaki"), Category("TA Control Settings"), Description("Draw gradient ending color")]
        public Color GradientEndColor
        {
            get; set;
        }

        [Browsable(true), EditorBrowsable, DefaultValue(5), Category("TA Control Settings"), Description("The radius for panel cornors")]
        public int CornerRadius
        {
            get { return this.cornerRadius; }
            set { this.cornerRadius = value; }
        }
        
        [Browsable(true), EditorBrowsable, DefaultValue(1), Category("TA Control Settings"), Description("Offset of shadow from the panel")]
        public int ShadowOffset
        {
            get { return this.shadowOffset; }
            set { this.shadowOffset = value; }
        }

        /// <summary>
        /// Copies settings from src onto this panel. Adding each child to this.Controls takes it
        /// away from src, because a WinForms control can have only one parent. The array copy on
        /// the lines before the loop avoids changing src.Controls while it is being walked.
        /// </summary>
        public void Clone(TAPanel src)
        {

            this.BackColor = src.BackColor;
            this.BorderColor = src.BorderColor;
            this.BorderWidth = src.BorderWidth;
            Control[] ctrls = new Control[src.Controls.Count];
            src.Controls.CopyTo(ctrls, 0);
            foreach (Control ctrl in ctrls) this.Controls.Add(ctrl);
            this.CornerRadius = src.CornerRadius;
            this.ExitButtonVisible = src.ExitButtonVisible;
            this.GradientBeginColor = src.GradientBeginColor;
            this.GradientEndColor = src.GradientEndColor;
            this.Location = src.Location;
            this.Name = src.Name;
            this.ParentForm = src.ParentForm;
            this.ShadowOffset = src.shadowOffset;
            this.Size = src.Size;
            this.TabIndex = src.TabIndex;
            this.Visible = src.Visible;
        }

 //********************Implementaions*********************//
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            this.BringToFront();
            System.Diagnostics.Trace.WriteLine(string.Format("{0}", this.shadowOffset));
            int shadowOffset, cornerRadius;

            // The snapshot is taken only once. Later paints reuse the same bitmap until Dispose
            // clears it.
            if (offScreenBmp == null)
            {
                offScreenBmp = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
                // A zero-sized control has nothing to capture, so the opacity swap and the screen
                // copy are skipped.
                if ((this.Bounds.Width > 0) && (this.Bounds.Height > 0))
                {
                    double opacity = 1.0;
                    if (parentForm != null)
                    {
                        opacity = parentForm.Opacity;
                        parentForm.Opacity = 1;
                    }
                    // The finally block puts the form's opacity back even if the screen copy
                    // throws.
                    try
                    {
                        CaptureBackScreen(e);
                    }
                    finally
                    {
                        if (parentForm != null) parentForm.Opacity = opacity;
                    }
                }

            }
            if (offScreenDC == null) offScreenDC = Graphics.FromImage(offScreenBmp);
            e.Graphics.DrawImage(offScreenBmp, this.ClientRectangle);

            // Both values are clamped to Width-2 and Height-2. For example, with Width 100, Height
            // 3 and ShadowOffset 5, the result is min(5, 98, 1) = 1.
            shadowOffset = Math.Min(Math.Min(this.ShadowOffset, this.Width - 2), this.Height - 2);
            cornerRadius = Math.Min(Math.Min(this.CornerRadius, this.Width - 2), this.Height - 2);
            if (this.Width > 1 && this.Height > 1)
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    
                // The face rectangle sits at the origin and the shadow rectangle is the same size
                // shifted by the offset. With Width 100, Height 50 and offset 1, they are
                // (0,0,98,48) and (1,1,98,48).
                Rectangle rShadow = new Rectangle(0, 0, this.Width - shadowOffset - 1, this.Height - shadowOffset - 1);
                Rectangle rFill = new Rectangle(shadowOffset, shadowOffset,
                        this.Width - shadowOffset - 1, this.Height - shadowOffset - 1);

                GraphicsPath gpFill = TAPanel.GetRoundPath(rFill, cornerRadius);
                GraphicsPath gpShadow = TAPanel.GetRoundPath(rShadow, cornerRadius);

                // In a PathGradientBrush blend, position 0 is the path boundary and 1 is the
                // centre. The shifted shape therefore fades from transparent at its edge to
                // translucent gray within the outer tenth. Only the part sticking out past the
                // face, along the right and bottom, stays visible.
                if (cornerRadius > 0)
                {
                    using (PathGradientBrush sb = new PathGradientBrush(gpFill))
                    {
                        sb.WrapMode = WrapMode.Clamp;
                        Color[] colors = new Color[]
                            { 
							    Color.Transparent, 
							    Color.FromArgb(180, Color.DimGray),
                                Color.FromArgb(180, Color.DimGray)
						    };
                        ColorBlend cb = new ColorBlend(3); 
                        cb.Colors = colors; 
                        cb.Positions = new float[] { 0.0F, 0.1F, 1.0F };
                        sb.InterpolationColors = cb;
                        e.Graphics.FillPath(sb, gpFill);
                    }
                }

                // A background image is drawn at its own size from the top-left corner. It
                // replaces both the gradient face and the border.
                if (this.BackgroundImage != null)
                {
                    e.Graphics.DrawImageUnscaled(this.BackgroundImage, new Point(0, 0));
                }
                else
                {
                    using (LinearGradientBrush lgBrush = new LinearGradientBrush(rShadow, GradientBeginColor, GradientEndColor, LinearGradientMode.BackwardDiagonal))
                        e.Graphics.FillPath(lgBrush, gpShadow);

                    using (Pen borderPen = new Pen(Color.FromArgb(180, BorderColor), BorderWidth))
                        e.Graphics.DrawPath(borderPen, gpShadow);
                }
                gpFill.Dispose();
                gpShadow.Dispose();
            }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            // When the base handler reports a hit in the client area, the result becomes a caption
            // hit. Windows then treats a press-and-drag on the panel body as a window drag rather
            // than ordinary client mouse input.
            if (m.Msg == 0x84   /*NCHITTEST*/ && (int)m.Result == 0x01 /*HTClient*/)
            {
                m.Result = (IntPtr)0x2;    /*HTCaption*/
            }
        }

        /// <summary>
        /// Generated the Graphics Path with the specified rectangle and depth
        /// </summary>
        public static GraphicsPath GetRoundPath(Rectangle r, int depth)
        {
            GraphicsPath graphPath = new GraphicsPath();

            // The four arcs run clockwise from the top-left corner. GraphicsPath joins consecutive
            // arcs in one figure with straight lines, which form the top, right and bottom edges.
            // The final line closes the left side.
            graphPath.AddArc(r.X, r.Y, depth, depth, 180, 90);
            graphPath.AddArc(r.X + r.Width - depth, r.Y, depth, depth, 270, 90);
            graphPath.AddArc(r.X + r.Width - depth, r.Y + r.Height - depth, depth, depth, 0, 90);
            graphPath.AddArc(r.X, r.Y + r.Height - depth, depth, depth, 90, 90);
            graphPath.AddLine(r.X, r.Y + r.Height - depth, r.X, r.Y + depth / 2);

            return graphPath;
        }

        /// <summary>
        /// Called last in the constructor. It subscribes the panel to its own ParentChanged, Resize
        /// and Move events.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TAPanel
            // 
            this.ParentChanged += new EventHandler(OnParentChanged);
            this.Resize += new EventHandler(OnResize);
            this.Move += new EventHandler(OnMove);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be attached to a button's Click to hide the
        /// panel.
        /// </summary>
        public void OnPanelExit(Object sender, EventArgs e)
        {
            this.Visible = false;
        }

        private Image CaptureBackScreen(PaintEventArgs e)
        {
            //Dispose of the old image
            if (backImageBrush != null) backImageBrush.Dispose();
            // Without a parent there are no parent coordinates to map to the screen, so nothing is
            // captured and null is returned.
            if (this.Parent == null) return null;       //When the parent isn't yet set, control will try to capture its contents, not just whats in the parent

            if (offScreenBmp == null) offScreenBmp = new Bitmap(this.Bounds.Width, this.Bounds.Height);
            if (offScreenDC == null) offScreenDC = Graphics.FromImage(offScreenBmp);

            // Bounds is in the parent's coordinates, so the parent converts it to the screen
            // rectangle that CopyFromScreen needs.
            Rectangle screenRectangle = this.Parent.RectangleToScreen(this.Bounds);

            //Paint The Background TabPage
            this.Visible = false;
            // The panel is hidden and its background is painted before the screen is read. This
            // order keeps the panel's own drawing out of the captured pixels.
            this.InvokePaintBackground(this, new PaintEventArgs(e.Graphics, this.ClientRectangle));
            //Capture the screen
            offScreenDC.CopyFromScreen(screenRectangle.Left, screenRectangle.Top, 0, 0, screenRectangle.Size);
            this.Visible = true;

            //Switch the images and Fill in the texture brush with the background window image
            _backWindowImage = offScreenBmp;
            // _backWindowImage and the brush both refer to offScreenBmp, so Dispose frees that
            // bitmap just once. OnPaintBackground drops the return value and uses offScreenBmp
            // directly.
            backImageBrush = new TextureBrush(offScreenBmp);

            return _backWindowImage;
        }
        private void OnMove(object sender, EventArgs e)
        {
        }
        
        private void OnResize(object sender, EventArgs e)
        {
        }

        private void OnParentChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves the panel from a nested container onto its top-level control. Its location goes
        /// from parent coordinates to screen coordinates to top-level coordinates, so it keeps the
        /// same screen position. Nothing happens if the panel is already a direct child or there is
        /// no top-level control.
        /// </summary>
        public void AttacheToForm()
        {
            if (this.Parent != this.TopLevelControl)
            {
                Point pt = this.Parent.PointToScreen(this.Location);
                if (this.TopLevelControl != null)
                {
                    pt = this.TopLevelControl.PointToClient(pt);
                    this.Location = pt;
                    this.Parent = this.TopLevelControl;
                }
            }
        }
        
        /// <summary>
        /// The GDI objects behind the cached snapshot are released and the fields set to null.
        /// _backWindowImage only aliases offScreenBmp, so it is cleared without a second dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (backImageBrush != null) backImageBrush.Dispose();
                if (offScreenDC != null) offScreenDC.Dispose();
                if (offScreenBmp != null) offScreenBmp.Dispose();
                backImageBrush = null;
                offScreenDC = null;
                offScreenBmp = null;
                _backWindowImage = null;
            }
            base.Dispose(disposing);
        }

        private System.Drawing.TextureBrush backImageBrush;
        private Image _backWindowImage;

        private Bitmap offScreenBmp;
        private Graphics offScreenDC;
        private Form parentForm;
    }
}
