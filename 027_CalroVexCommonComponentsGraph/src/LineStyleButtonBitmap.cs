/*
 * Draws a button image showing a horizontal dark-blue line in a chosen style and width, sized like
 * the original bitmap. SetCurrentLineSettings stores the settings and redraws only when they
 * differ from the stored ones or when no image exists yet. CreateBitmap then builds the image
 * again from scratch.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.Graph.Curves;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Button bitmap that contains a line with a particular style to be selected
    /// </summary>
    class LineStyleButtonBitmap : ButtonBitmapBase
    {
        private LineSettings _currentLineSettings = LineSettings.ThinSolid;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="originalBitmap"></param>
        public LineStyleButtonBitmap( Bitmap originalBitmap ) : base ( originalBitmap )
        {
        }


        /// <summary>
        /// Current line Settings
        /// </summary>
        public LineSettings CurrentLineSettings
        {
            get { return _currentLineSettings; }
        }

        /// <summary>
        /// Set the line style
        /// </summary>
        /// <param name="settings">Style</param>
        /// <returns>Whether the style changed or not</returns>
        public bool SetCurrentLineSettings(LineSettings settings)
        {
            bool changed;
            // With no image yet, the first call always draws, even if the settings equal the
            // ThinSolid default.
            if ( Bitmap == null )
            {
                changed = true;
            }
            else
            {
                changed = _currentLineSettings != settings;
            }
            // Stored before drawing because CreateBitmap reads this field.
            _currentLineSettings = settings;
            if ( changed )
            {
                CreateBitmap();
            }
            return changed;
        }

        private void CreateBitmap()
        {
            CreateBitmapSameSizeAsOriginal();
            Size imageSize = OriginalBitmap.Size;

            using ( Graphics graphics = Graphics.FromImage( Bitmap ) )
            {
                graphics.SmoothingMode = SmoothingMode.AntiAlias;
                graphics.FillRectangle( Brushes.Transparent, 0, 0, imageSize.Width, imageSize.Height );
                using ( Pen pen = new Pen( Color.DarkBlue ) )
                {
                    // The dash pattern comes from the line style, and the pen width from the
                    // settings' Width, cast to float.
                    pen.DashStyle = GraphLineStyleConverter.ToDashStyle( _currentLineSettings.LineStyle );
                    pen.Width = (float)_currentLineSettings.Width;
                    // The line spans the full width at half the height. For example, a 16x16 image
                    // draws from (0,8) to (16,8).
                    graphics.DrawLine( pen, new Point( 0, imageSize.Height / 2 ), new Point( imageSize.Width, imageSize.Height / 2 ) );
                }
            }
        }
    }
}
