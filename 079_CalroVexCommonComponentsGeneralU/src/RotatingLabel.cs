using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Draws rich text rotated by Angle over a rounded gradient button with a white highlight, and
    /// sizes itself to fit the text plus TextMargin on every side.
    /// </summary>
    public class RotatingLabel : UserControl
    {
        private Color gradientTop = Color.FromArgb(255, 173, 198, 241);
        private Color gradientBottom = Color.FromArgb(255, 173, 198, 241);
        private bool _useAlternateColor = false;
        private Color alternateGradientTop = Color.LightGreen;
        private Color alternateGradientBottom = Color.LightGreen;
        private Color paintGradientTop;
        private Color paintGradientBottom;
        private string _richTextPackage = "Default";
        private Rectangle buttonRect;
        private Rectangle highlightRect;
        private int rectCornerRadius;
        private float rectOutlineWidth;
        private int highlightRectOffset;
        private int highlightAlphaTop;
        private int highlightAlphaBottom;
        private const int TextMargin = 6;

        public bool UseAlternateColor
        {
            get { return _useAlternateColor; }
            // Paint colors are resolved before Invalidate so the repaint uses the new choice.
            set { _useAlternateColor = value; SetPaintColors(); Invalidate(); }
        }

        [Category("Appearance")]
        [Description("The angle to display at.")]
        public int Angle
        {
            get { return _angle; }
            // Resizes to fit the text at the new angle and rebuilds the paint rectangles, which
            // depend on the angle even when the size stays the same.
            set { _angle = value; CalculateSize(); SetControlSizes(); Invalidate(); }
        }

        [Category("Appearance")]
        [Description("The rich text to display")]
        public string RichTextPackage
        {
            get { return _richTextPackage; }
            set { _richTextPackage = value; CalculateSize(); Invalidate(); }
        }

        [Category("Appearance")]
        [Description("The color to use for the top portion of the gradient fill of the component.")]
        [DefaultValue(typeof(Color), "0x2C55B1")]
        public Color GradientTop
        {
            get { return gradientTop; }
            set { gradientTop = value; SetPaintColors(); Invalidate(); }
        }

        [Category("Appearance")]
        [Description("The color to use for the bottom portion of the gradient fill of the component.")]
        [DefaultValue(typeof(Color), "0x99C6F1")]
        public Color GradientBottom
        {
            get { return gradientBottom; }
            set { gradientBottom = value; SetPaintColors(); Invalidate(); }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; SetPaintColors(); Invalidate(); }
        }

        #region Events

        /// <summary>
        /// Setup up the size of the buttons and locations after the size has been calculated
        /// </summary>
        protected override void OnCreateControl()
        {
            this.SuspendLayout();
            SetControlSizes();
            SetPaintColors();
            base.OnCreateControl();
            this.ResumeLayout();
        }

        /// <summary>
        /// Setup up the size of the buttons and locations after the resize
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            // SetControlSizes assigns Size itself, so an outside resize is replaced by the
            // text-fitted size.
            SetControlSizes();
            Invalidate();
            base.OnResize(e);
        }

        private void SetControlSizes()
        {
            RichTextSizes textSizes;
            using (Graphics gfx = this.CreateGraphics())
            {
                // Empty text is measured as three spaces so the label keeps a minimum size.
                textSizes = RichTextHandler.Measure(gfx, string.IsNullOrEmpty(RichTextPackage) ? "   " : RichTextPackage, Angle, this.Bounds, RichTextProcessingStates.SmallStateButton, this.Font);
            }
            // Example: text bounds 40x12 give a 52x24 control.
            this.Size = new Size((int)textSizes.RotatedBounds.Width + TextMargin * 2, (int)textSizes.RotatedBounds.Height + TextMargin * 2);

            // Read after Size is assigned, so these use the fitted client area.
            int smallestDimension = Math.Min(ClientRectangle.Width, ClientRectangle.Height);

            buttonRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y,
                                        ClientRectangle.Width - 1, ClientRectangle.Height - 1);   // Minus 1 on entire rectangle so that border line is properly painted
            // Example: smallest side 24 gives radius 2, outline 1 (24/50 is 0, clamped to 1) and
            // highlight inset 1.
            rectCornerRadius = Math.Max(1, smallestDimension / 10);
            rectOutlineWidth = Math.Max(1, smallestDimension / 50);

            // The highlight covers half the button: top half fading down at 0, left half fading
            // right at 90, and otherwise the right half with the alphas swapped so the opaque end
            // sits at the right edge.
            if (Angle == 0)
            {
                // top to bottom
                highlightRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y,
                                                   ClientRectangle.Width - 1, (ClientRectangle.Height - 1) / 2);  // Minus 1 on entire rectangle and highlight rectangle so that border line is properly painted
                highlightAlphaTop = 255;
                highlightAlphaBottom = 0;
            }
            else if (Angle == 90)
            {
                // left to right
                highlightRect = new Rectangle(ClientRectangle.X, ClientRectangle.Y,
                                                   (ClientRectangle.Width - 1) / 2, ClientRectangle.Height - 1);  // Minus 1 on entire rectangle and highlight rectangle so that border line is properly painted
                highlightAlphaTop = 255;
                highlightAlphaBottom = 0;
            }
            else
            {
                // right to left
                highlightRect = new Rectangle(ClientRectangle.Width - (ClientRectangle.Width - 1) / 2, ClientRectangle.Y,
                                            (ClientRectangle.Width - 1) / 2, ClientRectangle.Height - 1);  // Minus 1 on entire rectangle and highlight rectangle so that border line is properly painted

                highlightAlphaTop = 0;
                highlightAlphaBottom = 255;
            }

            highlightRectOffset = Math.Max(1, smallestDimension / 35);
        }

        private void SetPaintColors()
        {
            paintGradientTop = _useAlternateColor ? alternateGradientTop : gradientTop;
            paintGradientBottom = _useAlternateColor ? alternateGradientBottom : gradientBottom;
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;

            // Removes ghost state-button from before it was moved
            ButtonRenderer.DrawParentBackground(g, ClientRectangle, this);

            // Anti-aliased, round corners
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            using (GraphicsPath path = RoundedRectangle(buttonRect, rectCornerRadius, 0))
            {
                // Only angle 0 uses a vertical gradient; every other angle runs left to right.
                using (LinearGradientBrush brushBackground = new LinearGradientBrush(buttonRect, paintGradientTop, paintGradientBottom, Angle == 0 ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
                {
                    g.FillPath(brushBackground, path);
                }

                using (Pen border = new Pen(paintGradientTop, rectOutlineWidth))
                {
                    border.Alignment = PenAlignment.Inset;
                    g.DrawPath(border, path);
                }
            }

            using (GraphicsPath pathHighlight = RoundedRectangle(highlightRect, rectCornerRadius, highlightRectOffset))
            {
                using (LinearGradientBrush brushHighlight = new LinearGradientBrush(highlightRect,
                    Color.FromArgb(highlightAlphaTop, Color.White),
                    Color.FromArgb(highlightAlphaBottom, Color.White), Angle == 0 ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
                {
                    g.FillPath(brushHighlight, pathHighlight);
                }
            }

            string displayString = RichTextHandler.MakeRichTextPackage(RichTextPackage, new FontSettings(Font), VariablesFontHelper.GetVariableFontTable(Font),
                RichTextHandler.MakeColorTableString(new Color[] { Color.Black, gradientBottom }, AddInitialBlackEntry.Yes));

            // At 270 the text origin is the right margin and at 90 the bottom margin, so rotated
            // text extends into the control.
            RichTextHandler.Draw(g, new Point((Angle == 270) ? this.Width - TextMargin : TextMargin, (Angle == 90) ? this.Height - TextMargin : TextMargin),
               displayString, Angle, ColorOverride.None, ColorOverride.None, this.Bounds, RichTextProcessingStates.None, this.Font);
        }
        #endregion

        #region Rounded rectangles

        /// <summary>
        /// Creates a rectangle with rounded corners.
        /// </summary>
        /// <param name="boundingRect">The outside bounding rectangle.</param>
        /// <param name="cornerRadius">The radius to use on the corners.</param>
        /// <param name="margin">The margin from the bounding rectangle to use.</param>
        /// <returns>The Graphics path defining the rounded rectangle.</returns>
        static GraphicsPath RoundedRectangle(Rectangle boundingRect, int cornerRadius, int margin)
        {
            GraphicsPath path = new GraphicsPath();

            path.AddArc(boundingRect.X + margin, boundingRect.Y + margin, cornerRadius * 2, cornerRadius * 2, 180, 90);
            path.AddArc(boundingRect.X + boundingRect.Width - margin - cornerRadius * 2, boundingRect.Y + margin, cornerRadius * 2, cornerRadius * 2, 270, 90);
            path.AddArc(boundingRect.X + boundingRect.Width - margin - cornerRadius * 2, boundingRect.Y + boundingRect.Height - margin - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 0, 90);
            path.AddArc(boundingRect.X + margin, boundingRect.Y + boundingRect.Height - margin - cornerRadius * 2, cornerRadius * 2, cornerRadius * 2, 90, 90);
            // Left edge back up to the first arc; CloseFigure joins the remaining gap.
            path.AddLine(boundingRect.X + margin, boundingRect.Y + boundingRect.Height - margin - cornerRadius * 2, boundingRect.X + margin, boundingRect.Y + margin + cornerRadius);

            path.CloseFigure();

            return path;
        }

        #endregion

        /// <summary>
        /// Calculate how much space we are currently taking up
        /// </summary>
        private void CalculateSize()
        {
            // Resizing only; the paint rectangles are rebuilt by OnResize when the new Size
            // differs.
            Graphics gfx = this.CreateGraphics();
            RichTextSizes textSizes = RichTextHandler.Measure(gfx, string.IsNullOrEmpty(RichTextPackage) ? "   " : RichTextPackage, Angle, this.Bounds, RichTextProcessingStates.SmallStateButton, this.Font);
            gfx.Dispose();
            this.Size = new Size((int)textSizes.RotatedBounds.Width + TextMargin * 2, (int)textSizes.RotatedBounds.Height + TextMargin * 2);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private int _angle = 0;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RotatingLabel
            // 
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RotatingLabel";
            this.Size = new System.Drawing.Size(31, 31);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
