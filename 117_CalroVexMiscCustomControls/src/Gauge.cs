/*
 * Draws a round dial gauge as a Windows Forms control by stacking three layers into one frame. The
 * first layer is a background bitmap with tick marks and numbers painted on. The second is a
 * needle image with optional fading trails. The third is a rim image that can carry tattle-tail
 * marks at the lowest and highest values seen. CreateBackgroundImage builds the scale layer once
 * per setting change. DrawGauge runs on every value change: it clones that layer, rotates the
 * needle bitmaps onto it, rebuilds the rim when needed and asks the control to repaint. Every
 * image swap happens under the base class lock shared with painting.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;

namespace CalroVex.Misc.CustomControls
{
	public class Gauge : GaugeBaseElement
	{
		/// <summary>
		/// Start and end angles in degrees used when FullRange is off, so the partial scale sweeps
		/// 305 degrees.
		/// </summary>
		const float startAnglePartial = 30.0f;
		const float endAnglePartial = 335.0f;
		/// <summary>
		/// Ticks and tattle-tail marks are drawn as horizontal lines near x 20–28, y 100 and then
		/// rotated about the image centre by the scale angle minus this value, so an angle of 90
		/// draws them unrotated.
		/// </summary>
		float offset = 90.0f;

        /// <summary>
        /// Count of needle bitmaps and of remembered angles: slot 0 is the live needle and higher
        /// slots hold progressively older positions used as trails.
        /// </summary>
        const int MaxBlurDisplay = 5;

		float StartAngle
        {
			get
            {
                return fullRange ? 0.0f : startAnglePartial;
			}
		}

		float EndAngle
        {
			get
            {
                return fullRange ? 360.0f : endAnglePartial;
			}
		}

		#region Variables
		/// <summary>
		/// The raw background with the scale painted on; DrawGauge clones it for every frame and
		/// never draws on it directly.
		/// </summary>
		Image backgroundImage = null;
		/// <summary>
		/// Rim image with tattle-tail marks; null tells DrawGauge it must be rebuilt.
		/// </summary>
		Image foregroundImage = null;

		/// <summary>
		/// Highest and lowest values drawn since the last reset, shown as marks when TattleTail is
		/// on.
		/// </summary>
		float tattleTailMaxValue = 0.0f;
		float tattleTailMinValue = 0.0f;

		Font digitalReadout;
		Font guageReadout;

		Pen tattleTailIndex = null;
		Pen tattleTailOutside = null;

		Bitmap backgroundRaw = null;
		Bitmap backgroundFullRaw = null;
		Bitmap[] indicatorTrailsRaw;
		Bitmap rimRaw = null;
        /// <summary>
        /// Needle angles of recent frames; NaN marks a slot no frame has filled yet, and such slots
        /// are not drawn.
        /// </summary>
        float[] previousAngles;

		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Properties

		bool fullRange = true;
		public bool FullRange
        {
			get { return fullRange; }
			set
            {
				fullRange = value;
				// Switching range swaps the raw bitmap and the angle span, so the scale is rebuilt
				// and the needle redrawn at once, inside the lock painting uses.
				lock (key)
                {
					CreateBackgroundImage();
					DrawGauge(Value);
					Refresh();
				}
			}
		}

		bool blurOption = false;
		public bool Blur
        {
			get { return blurOption; }
			set { blurOption = value; }
		}

		bool tattleTail = true;
		public bool TattleTail
        {
			get { return tattleTail; }
			set 
            {
				tattleTail = value;
				lock (key)
                {
					// Dropping the rim makes the next DrawGauge rebuild it, with or without marks
					// according to the new setting.
					foregroundImage = null;
				}
			}
		}

		bool logScale = false;
		public bool LogScale
        {
			get { return logScale; }
			set
            {
				logScale = value;
				CreateBackgroundImage();
			}
		}

		int startValue = 0;
		public int StartValue
        {
			get { return startValue; }
			set
            {
				startValue = value;
				// Only the scale layer is rebuilt here; the needle and marks keep their old
				// positions until the next DrawGauge.
				CreateBackgroundImage();
			}
		}

		int endValue = 360;
        public int EndValue
        {
			get { return endValue; }
			set
            {
				endValue = value;
				CreateBackgroundImage();
			}
		}

		int minorTick = 15;
        public int MinorTick
        {
			get { return minorTick; }
			set
            {
				minorTick = value;
				CreateBackgroundImage();
			}
		}

		int majorTick = 90;
        public int MajorTick
        {
			get { return majorTick; }
			set
            {
				majorTick = value;
				CreateBackgroundImage();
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

        public Gauge()
		{
            // Every angle starts as NaN so no trail appears until enough frames have been drawn to
            // fill the history.
            if (previousAngles == null)
            {
                previousAngles = new float[MaxBlurDisplay];
                for (int i = 0; i < previousAngles.Length; ++i)
                    previousAngles[i] = float.NaN;
            }

            InitializeComponent();
			FontFamily fontFamily = new FontFamily("Arial");
			digitalReadout = new Font(fontFamily, 10);
			FontFamily fontFamily2 = new FontFamily("Arial");
			guageReadout = new Font(fontFamily2, 10);
			// The base constructor has already run the LoadImagesFromResourcesByColor override, so
			// the raw bitmaps needed here are loaded.
			CreateBackgroundImage();
			DrawGauge(Value);
		}		

		#endregion

		/// <summary>
		/// LoadImagesFromResourcesByColor
		/// </summary>
		/// <param name="ass"></param>
		protected override void LoadImagesFromResourcesByColor(Assembly ass)
        {
			// Resource names join the ControlColor enum name, such as Black, with a fixed file
			// name; a missing resource leaves the previously loaded bitmap in place.
			if (null != ass)
			{
				Stream imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Gauge." + ControlColor + ".Background.png");
				if( imageStream != null )
				{
					if (backgroundRaw != null) backgroundRaw.Dispose();
					backgroundRaw = new Bitmap(imageStream);
				}

				imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Gauge." + ControlColor + ".BackgroundFull.png");
				if (imageStream != null)
				{
					if (backgroundFullRaw != null) backgroundFullRaw.Dispose();
					backgroundFullRaw = new Bitmap(imageStream);
				}

				imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Gauge." + ControlColor + ".Rim.png");
				if( imageStream != null )
				{
					if (rimRaw != null) rimRaw.Dispose();
					rimRaw = new Bitmap(imageStream);
				}

				// Old trail bitmaps are released and the array recreated, so a missing NeedleN
				// resource leaves that slot null.
				if (indicatorTrailsRaw != null)
					foreach (Bitmap trail in indicatorTrailsRaw)
						if (trail != null) trail.Dispose();
				indicatorTrailsRaw = new Bitmap[MaxBlurDisplay];
				for (int i = 0; i < indicatorTrailsRaw.Length; ++i)
				{
					imageStream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Gauge." + ControlColor + ".Needle" + i + ".png");
					if (imageStream != null)
						indicatorTrailsRaw[i] = new Bitmap(imageStream);
				}
			}
		}


		public void ResetTattleTails()
		{
			// Putting the minimum at the top of the range and the maximum at the bottom lets the
			// next drawn value in range become both extremes.
			tattleTailMinValue = endValue;
			tattleTailMaxValue = StartValue;
		}

		float ValueToAngle(float value)
		{
			float angle = 0.0f;
			// The value's fraction of the range is mapped linearly onto the angle span. With
			// defaults in full range, value 90 gives 0.25 and 90 degrees; with the partial range
			// it gives 30 + 305 × 0.25 = 106.25 degrees.
			float percent = (value - startValue) / (endValue - startValue);
			angle = StartAngle + (EndAngle - StartAngle) * percent;
			return angle;
		}

		protected override void DrawBackgroundScale(Graphics gr)
		{
			const float pixelXNumberOffest = 32.0f; 
			const float pixelYOffset = 100.0f;
			const float pixelXStartTick = 20.0f;
			const float pixelXMinorTick = 24.0f;
			const float pixelXMajorTick = 28.0f;
			float angleOffset = offset;
			// Rotations accumulate on gr, so angleOffset holds the total already applied (plus
			// offset) and each pass rotates only by the difference to the next tick's angle.
			for (int i = startValue; i <= endValue; i += minorTick)
			{
				// In full range the end value falls on the same angle as the start (360 equals 0
				// degrees), so the loop stops before drawing it a second time.
				if( FullRange && i == endValue )
					return;
				gr.TranslateTransform(backgroundImage.Width / 2f, backgroundImage.Height / 2f);
				// With defaults the first pass gives 0 − 90 = −90 and sets angleOffset to 0; the
				// next gives 15 − 0 = 15, so angleOffset always equals the current tick's angle.
				float angleDelta = ValueToAngle(i) - angleOffset;
				gr.RotateTransform(angleDelta);
				angleOffset += angleDelta;
				gr.TranslateTransform(-backgroundImage.Width / 2f, -backgroundImage.Height / 2f);
	
				// The test uses i modulo majorTick, so labels fall on multiples of MajorTick
				// counted from zero, not from StartValue; the defaults label 0, 90, 180 and 270.
				if (i % majorTick == 0)
				{
					gr.DrawLine(scalePen, new PointF(pixelXStartTick, pixelYOffset), new PointF(pixelXMajorTick, pixelYOffset));
				    SizeF size = gr.MeasureString(i.ToString(), guageReadout);
					gr.TranslateTransform(pixelXNumberOffest, pixelYOffset);
					// Rotating by −(angleOffset − offset) cancels the accumulated scale rotation
					// so the label text stands upright.
					gr.RotateTransform(-angleOffset + offset);
					// Both factors run from −1 to 0 and shift the label by up to its full size
					// toward the dial centre; at angleOffset 0 the vertical factor is |180|/−180 =
					// −1, a full text height up, and at 180 it is 0.
					float verticalComp = Math.Abs(180-angleOffset%360)/-180;
					float horizontalComp = Math.Abs(180-(angleOffset+offset)%360)/-180;
                    gr.DrawString(i.ToString(), guageReadout, scaleTextBrush, new PointF(horizontalComp*size.Width, verticalComp*size.Height));
					// Undoing the label transforms in reverse order leaves only the tick rotation,
					// which the next delta builds on.
					gr.RotateTransform(-(-angleOffset + offset));
					gr.TranslateTransform(-pixelXNumberOffest, -pixelYOffset);
				}
				else
				{
					gr.DrawLine(scalePen, new PointF(pixelXStartTick, pixelYOffset), new PointF(pixelXMinorTick, pixelYOffset));
				}

				if (i == startValue)
				{
					angleDelta = (EndAngle - StartAngle)/((float)(endValue-startValue)/(float)minorTick);
				}

			}

		}

		protected override void CreateBackgroundImage()
		{
			lock( key )
			{
				if (backgroundImage != null)
					backgroundImage.Dispose();

				// Cloning keeps the raw bitmaps unmarked so the scale can be repainted from
				// scratch after any property change.
				if (FullRange)
					backgroundImage = (Image)backgroundFullRaw.Clone();
				else
					backgroundImage = (Image)backgroundRaw.Clone();
				Graphics gr = Graphics.FromImage(backgroundImage);
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

				DrawBackgroundScale(gr);
				gr.Dispose();
			}
		}

        protected override void CreateForegroundImage()
        {
            if (foregroundImage != null)
                foregroundImage.Dispose();
            // The rim is a fresh copy each time, so old marks vanish when the extremes move.
            foregroundImage = (Image)rimRaw.Clone();

            if (TattleTail)
            {
                Graphics gr = Graphics.FromImage(foregroundImage);
                gr.SmoothingMode = SmoothingMode.HighQuality;
                gr.CompositingQuality = CompositingQuality.HighQuality;
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // Pens are created on first use and reused by later rebuilds.
                if (tattleTailIndex == null)
                    tattleTailIndex = new Pen(Color.Red, 1.0f);
                if (tattleTailOutside == null)
                    tattleTailOutside = new Pen(Color.White, 5.0f);
                // The first mark is rotated about the centre to the maximum's angle, offset the
                // same way as the ticks.
                gr.TranslateTransform(foregroundImage.Width / 2f, foregroundImage.Height / 2f);
                gr.RotateTransform(ValueToAngle(tattleTailMaxValue) - offset);
                gr.TranslateTransform(-foregroundImage.Width / 2f, -foregroundImage.Height / 2f);

                // A wide white stroke is drawn first and a thin red one on top, giving a red index
                // with a white border.
                gr.DrawLine(tattleTailOutside, new Point(5, 100), new Point(22, 100));
                gr.DrawLine(tattleTailIndex, new Point(10, 100), new Point(22, 100));

                // Undoing the maximum's rotation and then applying the minimum's places the second
                // mark without resetting the transform.
                gr.TranslateTransform(foregroundImage.Width / 2f, foregroundImage.Height / 2f);
                gr.RotateTransform(-(ValueToAngle(tattleTailMaxValue) - offset));
                gr.RotateTransform(ValueToAngle(tattleTailMinValue) - offset);
                gr.TranslateTransform(-backgroundImage.Width / 2f, -backgroundImage.Height / 2f);

                gr.DrawLine(tattleTailOutside, new Point(5, 100), new Point(22, 100));
                gr.DrawLine(tattleTailIndex, new Point(10, 100), new Point(22, 100));
                gr.Dispose();
            }
        }
        protected override void DrawGauge(float value)
		{
			lock( key )
			{
				float angle = ValueToAngle(value);
				Graphics gr = null;
				if (doubleBufferedImage != null)
					doubleBufferedImage.Dispose();
				// Each frame starts from a clone of the scale layer, so the needle from the
				// previous frame is gone.
				doubleBufferedImage = (Image)backgroundImage.Clone();
				gr = Graphics.FromImage(doubleBufferedImage);
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

                // The pivot uses half the width on both axes; with the 200×200 designer size that
                // is the centre.
                float middleOfImageAxis = doubleBufferedImage.Width / 2f;
                
                // Walking from the last slot down, each slot copies its lower neighbour before
                // that neighbour is overwritten, shifting the history one step; slot 0 then takes
                // the current angle.
                for (int i = indicatorTrailsRaw.Length-1; i >= 0; --i)
                {
                    // Draw the trails; each trail takes the angle of the previous one
					float drawAngle = angle;
					if( 0 != i )
						drawAngle = previousAngles[i - 1];
					previousAngles[i] = drawAngle;
					// The history shifts even when Blur is off, so turning Blur on shows recent
					// trails at once; otherwise only the live needle is drawn.
					if( 0 == i || Blur )
					{
						if (!float.IsNaN(previousAngles[i]))
						{
							gr.TranslateTransform(middleOfImageAxis, middleOfImageAxis);
							// The needle bitmap is rotated by the raw scale angle, without
							// subtracting offset as the ticks do.
							gr.RotateTransform(previousAngles[i]);
							gr.TranslateTransform(-middleOfImageAxis, -middleOfImageAxis);
							gr.DrawImage(indicatorTrailsRaw[i], new Point(0, 0));
							gr.ResetTransform();
						}
					}
				}

				// Draw the tattle tail
				if ((foregroundImage == null || tattleTailMaxValue > value) || tattleTailMaxValue < value)
				{
					if (tattleTailMaxValue < value)
						tattleTailMaxValue = value;
					if (tattleTailMinValue > value)
						tattleTailMinValue = value;
					CreateForegroundImage();
				}

				// The rim goes on last so it covers the needle base and trails.
				gr.DrawImage(foregroundImage, new Point(0, 0));
				gr.Dispose();
			}
			// Refresh runs after the lock is released; painting takes the same lock and stretches
			// the buffer onto the control.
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
			// Releases the fonts, pens and bitmaps this class owns; the base class then frees the
			// shared pen, brush and frame buffer.
			if( disposing )
			{
				if (digitalReadout != null) digitalReadout.Dispose();
				if (guageReadout != null) guageReadout.Dispose();
				if (tattleTailIndex != null) tattleTailIndex.Dispose();
				if (tattleTailOutside != null) tattleTailOutside.Dispose();
				if (backgroundRaw != null) backgroundRaw.Dispose();
				if (backgroundFullRaw != null) backgroundFullRaw.Dispose();
				if (rimRaw != null) rimRaw.Dispose();
				if (backgroundImage != null) backgroundImage.Dispose();
				if (foregroundImage != null) foregroundImage.Dispose();
				if (indicatorTrailsRaw != null)
					foreach (Bitmap trail in indicatorTrailsRaw)
						if (trail != null) trail.Dispose();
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
			// Gauge
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.DoubleBuffered = true;
			this.Name = "Gauge";
			this.Size = new System.Drawing.Size(200, 200);
			this.ResumeLayout(false);

		}		
		#endregion
	}
}
