using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Extended Button Bitmap that has a certain band on the bottom that shares the same color as the passed color.
    /// </summary>
    class ColorButtonBitmap : ButtonBitmapBase
    {
        /// <summary>
        /// Starts as Empty so the first real colour draws. Passing Color.Empty first creates no
        /// bitmap.
        /// </summary>
        private Color _currentColor = Color.Empty;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originalBitmap">Original bitmap</param>
        /// <param name="doFillColor">Make the bitmap all the same color or part of the bitmap</param>
        public ColorButtonBitmap(Bitmap originalBitmap, bool doFillColor = false)
            : base(originalBitmap)
        {
            // Defaults to a plain 3-row band; a BarHeight of 8 selects the layered bar instead.
            BarHeight = 3;
            DoFillColor = doFillColor;
        }


        /// <summary>
        /// Current color for button
        /// </summary>
        public Color CurrentColor
        {
            get { return _currentColor; }
        }

        /// <summary>
        /// Height of band of desired color
        /// </summary>
        public int BarHeight { get; set; }

        /// <summary>
        /// Top of bar
        /// </summary>
        public int BarTop { get; set; }

        /// <summary>
        /// X offset of bar to preserve the border of the bitmap shape
        /// </summary>
        public int XOffset { get; set; }


        /// <summary>
        /// Should the image contain the desired color all the time or a band of color in their original image
        /// </summary>
        private bool DoFillColor { get; set; }


        /// <summary>
        /// Set the current color.
        /// </summary>
        /// <param name="color">Color for the button</param>
        /// <returns>Whether it has changed or not</returns>
        public bool SetCurrentColor(Color color)
        {
            // Color's != also compares name and state, so Color.Red and Color.FromArgb(255, 0, 0)
            // count as different and cause a redraw.
            if (_currentColor != color)
            {
                _currentColor = color;
                if (DoFillColor)
                {
                    CreateBitmapColorBlock();
                }
                else
                {
                    CreateBitmapWithBar();
                }
                return true;
            }
            return false;
        }

        #region Private Methods
        private void CreateBitmapWithBar()
        {
            CreateBitmapBasedOnOriginal();
            Size imageSize = OriginalBitmap.Size;

            using (Graphics graphics = Graphics.FromImage(Bitmap))
            {
                // Height 8 draws a layered bar placed by BarTop; any other height draws a plain
                // band of BarHeight rows at the bottom.
                if (BarHeight == 8)
                {
                    // BarTop counts up from the bottom edge. E.g. a 16-high image with BarTop 10
                    // gives barTop 6: gradient rows 6–7 and 11–12, a 3-pixel line at y 9 and a
                    // 1-pixel line at y 13.
                    int barTop = imageSize.Height - BarTop;
                    // GetBrightness is 0 to 1 and scales the amounts given to LightenColor, so for
                    // black every amount is 0.
                    float brightness = _currentColor.GetBrightness();
                    using (Brush linearBrush = new LinearGradientBrush(new Point(XOffset, barTop + 2), new Point(imageSize.Width - XOffset, barTop + 2),
                        TAColor.LightenColor(_currentColor, 0.4f * brightness, 255), TAColor.LightenColor(_currentColor, 0.15f * brightness, 255)))
                    {
                        // XOffset is taken off both sides to keep the bitmap's border.
                        graphics.FillRectangle(linearBrush, new Rectangle(XOffset, barTop, imageSize.Width - XOffset * 2, 2));
                        graphics.FillRectangle(linearBrush, new Rectangle(XOffset, barTop + 5, imageSize.Width - XOffset * 2, 2));
                    }
                    using (Pen pen = new Pen(_currentColor, 3))
                    {
                        pen.Alignment = PenAlignment.Left;
                        graphics.DrawLine(pen, new Point(XOffset, barTop + 3), new Point(imageSize.Width - XOffset, barTop + 3));
                    }

                    using (Pen pen = new Pen(TAColor.LightenColor(_currentColor, 0.5f * brightness, 255), 1))
                    {
                        pen.Alignment = PenAlignment.Left;
                        graphics.DrawLine(pen, new Point(XOffset, barTop + 7), new Point(imageSize.Width - XOffset - 1, barTop + 7));
                    }
                    
                }
                else
                {
                    using (Brush brush = new SolidBrush(_currentColor))
                    {
                        // E.g. a 16-high image with BarHeight 3 fills rows 13 to 15 across the
                        // full width.
                        graphics.FillRectangle(brush, 0, imageSize.Height - BarHeight, imageSize.Width, BarHeight);
                    }
                }
            }
        }

        private void CreateBitmapColorBlock()
        {
            //Button with Configurable Color inside
            CreateBitmapSameSizeAsOriginal();
            Size imageSize = OriginalBitmap.Size;

            using (Graphics graphics = Graphics.FromImage(Bitmap))
            {
                using (Brush brush = new SolidBrush(_currentColor))
                {
                    // Covers the whole area with the colour.
                    graphics.FillRectangle(brush, 0, 0, imageSize.Width, imageSize.Height);
                }
            }
        }
        #endregion
    }
}
