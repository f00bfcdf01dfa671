/*
 * Paints the bar into a reusable bitmap and then copies it to the screen at 150x50. Each paint
 * fills the buffer, draws the full ProgressComplete image, and then covers everything right of the
 * current value with the matching part of NoProgress. A green marker line is drawn at that
 * boundary. Background painting is suppressed because the buffer covers the drawn area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.Misc.CustomControls.Properties;
using System.Drawing.Configuration;

namespace CalroVex.Misc.CustomControls
{
    public class FancyProgressBar : ProgressBar
    {
        #region Members
        Bitmap bmpNoProgress = Resources.NoProgress, bmpComplete = Resources.ProgressComplete;
        /// <summary>
        /// A clone of the NoProgress image, sized like it, that every paint draws into.
        /// </summary>
        Bitmap bmpDoubleBuffer = (Bitmap)Resources.NoProgress.Clone();
        Pen progressPen = null;
        #endregion
        
        public FancyProgressBar()
            : base()
        {

            //Self-rolled double buffering
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Skipping the base background avoids painting under the bitmap that OnPaint draws.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            //Don't allow the background to paint
            return;
        }

		protected override void OnPaint( PaintEventArgs e )
		{
			//On first paint, let's set up some things...
			if( progressPen == null )
				progressPen = new Pen( new SolidBrush( Color.LightGreen ), 2 );

			Graphics g = Graphics.FromImage( bmpDoubleBuffer );
			g.FillRectangle( SystemBrushes.Window, new Rectangle( 0, 0, bmpDoubleBuffer.Width, bmpDoubleBuffer.Height ) );
			g.DrawImage( bmpComplete, new Rectangle( 0, 0, 150, 50 ) );

			if( Value != Maximum )
			{
				// Minimum 0, Maximum 100, Value 40 gives 40 * 150 / 100 = 60, so progress shows up
				// to x 60. ProgressBar keeps Value within Minimum..Maximum, so equal bounds never
				// reach this division.
				Int32 nGradOffset = ( Value - Minimum ) * 150 / ( Maximum - Minimum );

				g.DrawImage( bmpNoProgress, new Rectangle( nGradOffset, 0, 150, 50 ),
								new Rectangle( nGradOffset, 0, 150, 50 ), GraphicsUnit.Pixel );
				// The marker is skipped within 10 px of either edge of the buffer.
				if( nGradOffset > 10 && nGradOffset < bmpDoubleBuffer.Width - 10 )
					g.DrawLine( progressPen, new Point( nGradOffset, 17 ), new Point( nGradOffset, 32 ) );
			}
			g.Dispose();
			e.Graphics.DrawImage( bmpDoubleBuffer, new Rectangle( 0, 0, 150, 50 ) );
		}
	}
}
