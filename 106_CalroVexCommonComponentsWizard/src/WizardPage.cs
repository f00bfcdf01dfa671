/*
 * Serves as the base control for one wizard step: it paints its own chrome and exposes hooks that
 * WizardControl reads. A Welcome page paints a watermark column on the left, with a wrapped title
 * and text beside it. An Inner page paints a 64-pixel header band holding a title, a description
 * and a small glyph at the top right. Any other type paints only the base background. Fonts and
 * images come from the owning WizardControl through the back-reference it sets, and fall back to
 * the page's own Font when the page is unattached. Content goes below the header through
 * SetContents, and button-state changes are signalled through OnButtonStateNeedsChanging.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Wizard
{
    /// <summary>
    /// Selects the painting routine in OnPaint. Other1 matches no case and gets no custom painting.
    /// </summary>
    public enum WizardPageType
    {
        Welcome,
        Inner,
        Other1,
    }

    public class WizardPage : UserControl
    {
        /// <summary>
        /// Height of the Inner header band, and also the vertical offset SetContents applies to
        /// content.
        /// </summary>
        private const int HeaderAreaHeight = 64;
        /// <summary>
        /// Side length of the square glyph box at the right edge of the header.
        /// </summary>
        private const int HeaderGlyphSize = 48;
        /// <summary>
        /// Gap in pixels between the glyph box and the top and right edges.
        /// </summary>
        private const int HeaderTextPadding = 8;
        /// <summary>
        /// Width of the Welcome watermark column. The welcome title starts 8 pixels to its right,
        /// at x = 172.
        /// </summary>
        private const int WelcomeGlyphWidth = 164;
        private string title;
        private string description;
        private string welcomeTitle;
        private string welcomeText;
        private const bool DefaultNextButtonEnabled = true;
        private const bool DefaultBackButtonEnabled = true;
        /// <summary>
        /// Fixed at construction. The protected constructor leaves it at the enum's default value,
        /// Welcome.
        /// </summary>
        private readonly WizardPageType pageType;
        /// <summary>
        /// Null until AddPage or InsertPage attaches the page, and the font and image getters check
        /// for this.
        /// </summary>
        private WizardControl wizardControl;
        private System.ComponentModel.IContainer components = null;

        protected WizardPage()
        {
            // Double-buffered user painting with redraw on resize, because the header layout
            // depends on the current width.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.InitializeComponent();
        }

        /// <summary>
        /// this wizard page is a page of type <b>pageType</b>. If you want to use this wizard page as an welcome page, use <b>WizardPageType.Welcome</b>
        /// </summary>
        /// <param name="pageType">the type of this wizard page</param>
        public WizardPage(WizardPageType pageType)
        {
            // Applies the same styles as the protected constructor, but after InitializeComponent
            // rather than before it.
            this.InitializeComponent();
            this.pageType = pageType;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                // An empty string is rejected as well as null.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "The title cannot be null or empty.");
                }

                this.title = value;
            }
        }

        public string Description
        {
            get { return this.description; }
            set
            {
                CheckParameter.ForNull(value, null);
                this.description = value;
            }
        }

        public string WelcomeTitle
        {
            get { return this.welcomeTitle; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value", "The title cannot be null or empty.");
                }

                this.welcomeTitle = value;
            }
        }

        public string WelcomeText
        {
            get { return this.welcomeText; }
            set
            {
                CheckParameter.ForNull(value, null);
                this.welcomeText = value;
            }
        }

        public Image SmallImage
        {
            // Null while unattached, in which case PaintInnerPage draws a focus rectangle in the
            // glyph box.
            get { return this.wizardControl != null ? this.wizardControl.SmallImage : null; }
        }

        public Font HeaderFont
        {
            // Falls back to the page's own Font while unattached, and the other three font getters
            // do the same.
            get { return this.wizardControl != null ? this.wizardControl.HeaderFont : this.Font; }
        }

        public Font HeaderTitleFont
        {
            get { return this.wizardControl != null ? this.wizardControl.HeaderTitleFont : this.Font; }
        }

        public Font WelcomeFont
        {
            get { return this.wizardControl != null ? this.wizardControl.WelcomeFont : this.Font; }
        }

        public Font WelcomeTitleFont
        {
            get { return this.wizardControl != null ? this.wizardControl.WelcomeTitleFont : this.Font; }
        }

        public virtual bool NextButtonEnabled
        {
            // Virtual so a subclass can gate Next. WizardControl re-reads it each time
            // EnableButtons runs, for example after OnButtonStateNeedsChanging.
            get { return DefaultNextButtonEnabled; }
        }

        public virtual bool BackButtonEnabled
        {
            // Even when this is true, WizardControl keeps Back disabled on the first page.
            get { return DefaultBackButtonEnabled; }
        }

        public WizardControl WizardControl
        {
            // Set by WizardControl.AddPage and InsertPage.
            get { return this.wizardControl; }
            set { this.wizardControl = value; }
        }

        /// <summary>
        /// Use this function to insert your controls into the WizardPage
        /// </summary>
        public void SetContents(Control control)
        {
            // Places the control below the header with a 7-pixel margin on each side, and anchors
            // all four edges so it resizes with the page. Example: on a 400 by 300 page it lands
            // at (7, 71) with a size of 386 by 222.
            this.SuspendLayout();
            control.SuspendLayout();
            control.Parent = this;

            int innerPageHeaderHeight;
            // GetInnerPageHeaderHeight takes a Graphics but returns the constant header height,
            // and the using block disposes the Graphics afterwards.
            using (Graphics graphics = this.CreateGraphics())
            {
                innerPageHeaderHeight = this.GetInnerPageHeaderHeight(graphics);
            }

            control.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            control.Location = new Point(7, innerPageHeaderHeight + 7);
            control.Size = new Size(this.Width - 14, this.Height - 14 - innerPageHeaderHeight);

            control.ResumeLayout();
            control.PerformLayout();
            this.ResumeLayout();
            this.PerformLayout();
        }

        /// <summary>
        /// Overridable hook with an empty default body.
        /// </summary>
        public virtual void OnCancel()
        {
        }

        public event EventHandler ButtonStateNeedsChanging;

        protected void OnButtonStateNeedsChanging()
        {
            // Copying the delegate before the null check means the check and the call see the same
            // subscriber list. While this page is displayed, WizardControl is subscribed and
            // responds by re-reading NextButtonEnabled and BackButtonEnabled.
            EventHandler handler = this.ButtonStateNeedsChanging;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Both routines run after the base painting, so they draw over the background.
            switch (this.pageType)
            {
                case WizardPageType.Welcome:
                    this.PaintOuterPage(e);
                    break;
                case WizardPageType.Inner:
                    this.PaintInnerPage(e);
                    break;
            }
        }

        protected void PaintInnerPage(PaintEventArgs e)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Rectangle header = Rectangle.Empty;
            Rectangle title = Rectangle.Empty;
            Rectangle text = Rectangle.Empty;
            StringFormat textFormat = StringFormat.GenericDefault;

            textFormat.LineAlignment = StringAlignment.Near;
            textFormat.Alignment = StringAlignment.Near;
            textFormat.Trimming = StringTrimming.EllipsisCharacter;

            // Painting is limited to the header band: an etched line along its bottom, then a fill
            // above that line so the line stays visible.
            clientRectangle.Height = HeaderAreaHeight;
            ControlPaint.DrawBorder3D(e.Graphics, clientRectangle, Border3DStyle.Etched, Border3DSide.Bottom);
            clientRectangle.Height = clientRectangle.Height - SystemInformation.Border3DSize.Height;
            e.Graphics.FillRectangle(SystemBrushes.Window, clientRectangle);

            int padding = (int)Math.Floor((double)HeaderTextPadding);
            // The glyph box sits 8 pixels in from the top and right. Example: at width 500 it
            // starts at (444, 8).
            header.Location = new Point(this.Width - HeaderGlyphSize - padding, padding);
            header.Size = new Size(HeaderGlyphSize, HeaderGlyphSize);

            Image image = this.SmallImage;
            Font pageHeaderFont = this.HeaderFont;
            Font pageHeaderTitleFont = this.HeaderTitleFont;

            if (image == null)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, header);
            }
            else
            {
                e.Graphics.DrawImage(image, header);
            }

            // Only the measured height is used; the title box then spans from x = 8 up to the left
            // edge of the glyph box.
            int titleHeight = (int)Math.Ceiling((double)e.Graphics.MeasureString(this.title, pageHeaderTitleFont, 0, textFormat).Height);
            title.Location = new Point(8, 8);
            title.Size = new Size(header.Left - 8, titleHeight);

            // The description starts 8 pixels further right and 4 below the title, and ends at the
            // bottom of the band. Example: width 500 and titleHeight 14 give a title box 436 wide
            // and a description box at (16, 26) sized 428 by 38.
            text.Location = new Point(title.Location.X + 8, title.Y + titleHeight + 4);
            text.Size = new Size(title.Width - 8, HeaderAreaHeight - text.Y);

            e.Graphics.DrawString(this.title, pageHeaderTitleFont, SystemBrushes.WindowText, title, textFormat);
            e.Graphics.DrawString(this.description, pageHeaderFont, SystemBrushes.WindowText, text, textFormat);
            textFormat.Dispose();
        }

        protected int GetInnerPageHeaderHeight(Graphics graphics)
        {
            // Ignores the Graphics argument, so the content offset and the painted band always
            // agree.
            return HeaderAreaHeight;
        }

        protected void PaintOuterPage(PaintEventArgs e)
        {
            Rectangle clientRectangle = this.ClientRectangle;
            Rectangle watermark = Rectangle.Empty;
            Rectangle header = Rectangle.Empty;
            Rectangle text = Rectangle.Empty;
            StringFormat textFormat = StringFormat.GenericDefault;

            textFormat.LineAlignment = StringAlignment.Near;
            textFormat.Alignment = StringAlignment.Near;
            textFormat.Trimming = StringTrimming.EllipsisCharacter;
            // The whole client area is filled, not just a header band.
            e.Graphics.FillRectangle(SystemBrushes.Window, clientRectangle);

            watermark.Location = Point.Empty;
            // The watermark column always spans the full page height.
            watermark.Size = new Size(WelcomeGlyphWidth, this.Height);

            Image image = null;
            Font welcomeFont = this.Font;
            Font welcomeTitleFont = this.Font;

            if (this.wizardControl != null)
            {
                image = this.wizardControl.WatermarkImage;
                welcomeFont = this.wizardControl.WelcomeFont;
                welcomeTitleFont = this.wizardControl.WelcomeTitleFont;
            }

            if (image == null)
            {
                ControlPaint.DrawFocusRectangle(e.Graphics, watermark);
            }
            else
            {
                e.Graphics.DrawImage(image, watermark);
            }

            header.Location = new Point(172, 8);
            header.Width = this.Width - header.Left - 8;

            // Measured against the title box width, so a long title wraps and pushes the text
            // down.
            int headerHeight = (int)Math.Ceiling((double)e.Graphics.MeasureString(this.welcomeTitle, welcomeTitleFont, header.Width, textFormat).Height);
            header.Height = headerHeight;

            text.Location = header.Location;
            // The text starts below the title plus 8 pixels plus one line of the title font.
            // Example: a title height of 20 and a font height of 19 put the text at y = 8 + 20 + 8
            // + 19 = 55.
            text.Y += (headerHeight + 8 + welcomeTitleFont.Height);
            text.Size = new Size(this.Width - text.Left - 8, this.Height - text.Y);

            e.Graphics.DrawString(this.welcomeTitle, welcomeTitleFont, SystemBrushes.WindowText, header, textFormat);
            e.Graphics.DrawString(this.welcomeText, welcomeFont, SystemBrushes.WindowText, text, textFormat);
            textFormat.Dispose();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, before the base
            // control is disposed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPage));
            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WizardPage";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
