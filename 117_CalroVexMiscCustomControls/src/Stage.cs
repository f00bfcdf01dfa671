/*
 * Draws a vertical linear indicator as a Windows Forms control. CreateBackgroundImage clones a raw
 * background and paints a tick scale between two fixed pixel points. DrawGauge clamps the value to
 * the range and clones that scale. It then draws the needle image shifted down in proportion to
 * the value and repaints. The range and tick setters rebuild the scale and redraw at the current
 * value. Setting Value redraws only when the value actually changes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

namespace CalroVex.Misc.CustomControls
{
	public class Stage : GaugeBaseElement
	{
		#region Variables
		/// <summary>
		/// The scale-painted copy of the raw background, cloned again for each frame.
		/// </summary>
		Image backgroundImage = null;
		Image foregroundImage = null;

		Font digitalReadout;
		Font guageReadout;

		Bitmap backgroundRaw = null;
		Bitmap indicatorRaw = null;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Properties

		int startValue = 0;
		public int StartValue
        {
			get { return startValue; }
			set
            {
				startValue = value;
				CreateBackgroundImage();
				// Redraws at the current value so the needle lands on the rebuilt scale.
				DrawGauge(valueGap);
			}
		}

		int endValue = 100;
        public int EndValue
        {
			get { return endValue; }
			set
            {
				endValue = value;
				CreateBackgroundImage();
				DrawGauge(valueGap);
			}
		}

		int minorTick = 1;
        public int MinorTick
        {
			get { return minorTick; }
			set
            {
				minorTick = value;
				CreateBackgroundImage();
				DrawGauge(valueGap);
			}
		}

		int majorTick = 10;
        public int MajorTick
        {
			get { return majorTick; }
			set
            {
				majorTick = value;
				CreateBackgroundImage();
				DrawGauge(valueGap);
			}
		}

		float valueGap = 0.0f;
        public override float Value
        {
			get { return valueGap; }
			set
			{
				// An unchanged value skips the redraw.
				if (valueGap != value)
				{
					valueGap = value;
					DrawGauge(valueGap);
				}
			}
		}

        bool displayValue = false;
        public bool DisplayValue
		{
			get { return displayValue; }
			set { displayValue = value; }
		}

		#endregion

		#region Constructor

		public Stage()
		{
            InitializeComponent();

			FontFamily fontFamily = new FontFamily("Arial");
			digitalReadout = new Font(fontFamily, 10);
			FontFamily fontFamily2 = new FontFamily("Arial");
			guageReadout = new Font(fontFamily2, 10);

			// No frame is drawn here; the base Paint handler draws one the first time it finds no
			// buffer.
			CreateBackgroundImage();
		}
		#endregion

		/// <summary>
		/// LoadImagesFromResourcesByColor
		/// </summary>
		/// <param name="ass"></param>
		protected override void LoadImagesFromResourcesByColor(Assembly ass)
		{
			if (null != ass)
			{
				// Resource names join the ControlColor enum name with a fixed file name; a missing
				// resource keeps the previous bitmap.
				Stream imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Stage." + ControlColor + ".Background.png");
				if( imageStream != null )
				{
					if (backgroundRaw != null)
						backgroundRaw.Dispose();
					backgroundRaw = new Bitmap(imageStream);
				}

				imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Stage." + ControlColor + ".Needle.png");
				if( imageStream != null )
				{
					if (indicatorRaw != null)
						indicatorRaw.Dispose();
					indicatorRaw = new Bitmap(imageStream);
				}
			}
		}

		protected override void CreateBackgroundImage()
		{
			lock( key )
			{
				if (backgroundImage != null)
					backgroundImage.Dispose();

				// Cloning keeps the raw bitmap unmarked for later rebuilds.
				backgroundImage = (Image)backgroundRaw.Clone();
				Graphics gr = Graphics.FromImage(backgroundImage);

				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
	
				DrawBackgroundScale(gr);
				gr.Dispose();
			}
		}

		protected override void DrawBackgroundScale(Graphics gr)
		{
			// Moving the origin to the top of the scale lets every tick be drawn at local
			// coordinates.
			gr.TranslateTransform(startPoint.X, startPoint.Y);

			// Pixels per minor tick: with defaults (190 − 45) / (100 / 1) = 1.45.
			float scaleGap = (endPoint.Y - startPoint.Y)/((float)(endValue-startValue)/(float)minorTick);
			for (int i = startValue; i <= endValue; i += minorTick)
			{
				// Major ticks fall on multiples of MajorTick counted from zero; they are 5 pixels
				// long and carry a label centred vertically 10 pixels to the right, while minor
				// ticks are 2 pixels long.
				if(i % majorTick == 0)
				{
					gr.DrawLine(scalePen, new Point(0, 0), new Point(5, 0));
				    SizeF size = gr.MeasureString(i.ToString(), guageReadout);
					gr.DrawString(i.ToString(), guageReadout, scaleTextBrush, new PointF(10, -size.Height/2));
				}
				else
				{
					gr.DrawLine(scalePen, new Point(0, 0), new Point(2, 0));
				}
				// Translations accumulate, so each tick lands one gap below the one before it.
				gr.TranslateTransform(0, scaleGap);
			}

		}


		/// <summary>
		/// Top and bottom of the scale in background pixels, a 145-pixel span that the ticks and
		/// needle share.
		/// </summary>
		Point startPoint = new Point(140, 45);
		Point endPoint = new Point(140, 190);

		protected override void CreateForegroundImage()
		{
			if (foregroundImage != null)
				foregroundImage.Dispose();
			// The needle is a plain copy of its raw bitmap with nothing drawn on it.
			foregroundImage = (Image)indicatorRaw.Clone();
		}
		protected override void DrawGauge(float value)
		{
			lock( key )
			{
				Graphics gr = null;
				if (doubleBufferedImage != null)
					doubleBufferedImage.Dispose();
				doubleBufferedImage = (Image)backgroundImage.Clone();
				gr = Graphics.FromImage(doubleBufferedImage);
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

				// The needle copy is made on first draw and reused after that.
				if( foregroundImage == null )
					CreateForegroundImage();

				// Clamping keeps the needle within the painted scale.
				if( value > endValue )
					value = endValue;
				if( value < startValue )
					value = startValue;
				// The pixels per unit of value times the value's distance from startValue. Value 50 with
				// defaults moves 1.45 × 50 = 72.5 pixels.
				float scaleGap = (endPoint.Y - startPoint.Y)/(float)(endValue-startValue)*(value - startValue);
				// The needle image is drawn at its own origin and shifted down, so at StartValue
				// it sits unshifted.
				gr.TranslateTransform(0, scaleGap);

				gr.DrawImage(foregroundImage, new Point(0, 0));
				gr.Dispose();
			}
			// Refresh runs after the lock is released, and painting then copies the new frame to
			// the screen.
			Refresh();
		}

		#region Disposing Resources

		// Clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// Releases the fonts and bitmaps this class owns before the base class frees the
			// shared resources.
			if( disposing )
			{
				if (digitalReadout != null) digitalReadout.Dispose();
				if (guageReadout != null) guageReadout.Dispose();
				if (backgroundRaw != null) backgroundRaw.Dispose();
				if (indicatorRaw != null) indicatorRaw.Dispose();
				if (backgroundImage != null) backgroundImage.Dispose();
				if (foregroundImage != null) foregroundImage.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code  

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Stage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "Stage";
			this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.Size = new System.Drawing.Size(200, 200);
			this.ResumeLayout(false);

		}		
		#endregion
	
	}
}
