/*
 * Draws a vertical thermometer gauge with a draggable setpoint marker, on top of GaugeBaseElement.
 * Color-specific PNG layers are loaded from embedded resources, and the scale ticks and labels are
 * painted once into a cached background image. Each DrawGauge call clones that cache and stacks
 * the fluid column, glass, setpoint marker and bracket on it. Mouse handlers turn pixel rows into
 * temperatures to move the setpoint, which raises TemperatureSetPointChanged on release or double
 * click. Drawing runs under the base class's key lock.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
	public class Temp : GaugeBaseElement
	{
		/// <summary>
		/// The two Arial 10pt fonts are created in the constructor and disposed in Dispose; only
		/// guageReadout is used for scale labels.
		/// </summary>
		private Font digitalReadout;
		private Font guageReadout;

		/// <summary>
		/// Raised when the user changes the temperature setpoint
		/// </summary>
		public event FloatValueChangeHander TemperatureSetPointChanged;

		/// <summary>
		/// image data
		/// </summary>
		private Image backgroundImage = null;
		/// <summary>
		/// Raw layers replaced by LoadImagesFromResourcesByColor; each one is drawn over the
		/// previous layer in DrawGauge.
		/// </summary>
		private Bitmap backgroundRaw = null;
		private Bitmap bracketRaw = null;
		private Bitmap rangerRedRaw = null;
		private Bitmap rangerBlueRaw = null;
		private Bitmap rangerGreenRaw = null;
		private Bitmap glassRaw = null;

		/// <summary>
		/// Seven one-pixel-wide red shades, drawn side by side to give the fluid column a rounded
		/// look.
		/// </summary>
		private Pen[] indicatorPens = null;

		/// <summary>
		/// The scale runs from row 155 (bottom of range) up to row 15 (top of range), so the scale
		/// is 140 pixels tall.
		/// </summary>
		private const int pixelBottom = 155;
		private const int pixelTop = 15;
		private const int pixelLeftAdjust = 35;
		private const int pixelMajorTickLength = 25;
		private const int pixelMinorTickLength = 10;
		private const int pixelLabelCenter = pixelLeftAdjust;

		/// <summary>
		/// The fluid is drawn down to row 165, below the scale bottom, and starts at column 29.
		/// </summary>
		private const int pixelfluidBottom = pixelBottom + 10;
		private const int pixelfluidLeft = pixelLeftAdjust - 6;

		/// <summary>
		/// The defaults give a 0 to 50 range with a tick every 2 units and a label every 10.
		/// </summary>
		private float bottomRangeValue = 0f;
		private float topRangeValue = 50f;
		private int minorTick = 2;
		private int majorTick = 10;

		private float currentTemperature = 0f;

		private float temperatureSetPoint = 10.0f;
		private const int pixelIndicatorAdjustToEnd = 10;

		private const int pixelIndicatorLeft = pixelLeftAdjust - 5;
		private const int pixelIndicatorWidth = 10;
		private const int pixelIndicatorHeight = 10;
		private const int pixelIndicatorBuffer = 10;

		private Point startPoint = new Point(pixelLeftAdjust, pixelTop);
		private Point endPoint = new Point(pixelLeftAdjust, pixelBottom);

		/// <summary>
		/// Set by a left press on the setpoint marker; cleared on mouse up or when the pointer
		/// leaves the control.
		/// </summary>
		private bool draggingIndicator = false;
		private System.ComponentModel.IContainer components = null;

		public Temp() : base()
		{
			InitializeComponent();

			// The pens fill columns 29 to 35 of the fluid, so the array length sets the column
			// width.
			indicatorPens = new Pen[7];
			int i = 0;
			indicatorPens[i++] = new Pen(Color.FromArgb(100, 12, 12));
			indicatorPens[i++] = new Pen(Color.FromArgb(141, 17, 17));
			indicatorPens[i++] = new Pen(Color.FromArgb(163, 20, 20));
			indicatorPens[i++] = new Pen(Color.FromArgb(164, 20, 20));
			indicatorPens[i++] = new Pen(Color.FromArgb(164, 20, 20));
			indicatorPens[i++] = new Pen(Color.FromArgb(147, 18, 18));
			indicatorPens[i++] = new Pen(Color.FromArgb(108, 13, 13));

			FontFamily fontFamilyDigital = new FontFamily("Arial");
			digitalReadout = new Font(fontFamilyDigital, 10, FontStyle.Regular);
			FontFamily fontFamilyGauge = new FontFamily("Arial");
			guageReadout = new Font(fontFamilyGauge, 10, FontStyle.Regular);

			// Clones backgroundRaw, so that bitmap must already be loaded when the constructor
			// reaches this point.
			CreateBackgroundImage();
		}

		/// <summary>
		/// Loads the new bitmap before disposing the old one, so a failed load leaves the previous
		/// image in place.
		/// </summary>
		private static Bitmap ReplaceBitmap(Bitmap old, System.IO.Stream stream)
		{
			Bitmap bitmap = new Bitmap(stream);
			if (old != null)
				old.Dispose();
			return bitmap;
		}

		/// <summary>
		/// Each of the six layers is replaced only if its resource stream exists; a layer with no
		/// resource keeps its current bitmap.
		/// </summary>
		protected override void LoadImagesFromResourcesByColor(System.Reflection.Assembly ass)
		{
			if (ass != null)
			{
				System.IO.Stream stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".Background.png");
				if (stream != null)
					backgroundRaw = ReplaceBitmap(backgroundRaw, stream);
				stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".Bracket.png");
				if (stream != null)
					bracketRaw = ReplaceBitmap(bracketRaw, stream);
				stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".RangerRed.png");
				if (stream != null)
					rangerRedRaw = ReplaceBitmap(rangerRedRaw, stream);
				stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".RangerBlue.png");
				if (stream != null)
					rangerBlueRaw = ReplaceBitmap(rangerBlueRaw, stream);
				stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".RangerGreen.png");
				if (stream != null)
					rangerGreenRaw = ReplaceBitmap(rangerGreenRaw, stream);
				stream = ass.GetManifestResourceStream("CalroVex.Common.VisualDisplayElements.Resources.Temp." + ControlColor.ToString() + ".Glass.png");
				if (stream != null)
					glassRaw = ReplaceBitmap(glassRaw, stream);
			}
		}

		/// <summary>
		/// Each range and tick setter stores the value and calls RedrawGauge; there is no check
		/// that top stays above bottom.
		/// </summary>
		public float BottomRangeValue
		{
			get { return bottomRangeValue; }
			set
			{
				bottomRangeValue = value;
				RedrawGauge();
			}
		}

		public float TopRangeValue
		{
			get { return topRangeValue; }
			set
			{
				topRangeValue = value;
				RedrawGauge();
			}
		}

		public int MinorTick
		{
			get { return minorTick; }
			set
			{
				minorTick = value;
				RedrawGauge();
			}
		}

		public int MajorTick
		{
			get { return majorTick; }
			set
			{
				majorTick = value;
				RedrawGauge();
			}
		}

		/// <summary>
		/// actual Temperature
		/// </summary>
		public override float Value
		{
			// The stored reading is not clamped; clamping happens only inside DrawGauge when
			// drawing.
			get { return currentTemperature; }
			set
			{
				currentTemperature = value;
				RedrawGauge();
			}
		}

		/// <summary>
		/// The Temperature Setpoint
		/// </summary>
		public float TemperatureSetPoint
		{
			get { return temperatureSetPoint; }
			set
			{
				temperatureSetPoint = value;
				RedrawGauge();
			}
		}

		/// <summary>
		/// Draws the scale by moving the origin up one tick step after each tick, starting from the
		/// bottom-left of the scale.
		/// </summary>
		protected override void DrawBackgroundScale(Graphics gr)
		{
			gr.TranslateTransform(startPoint.X, endPoint.Y);
			// Pixels per minor tick. With the defaults, 140 / (50 / 2) = 5.6 pixels.
			float interval = (float)(endPoint.Y - startPoint.Y) / ((float)(topRangeValue - bottomRangeValue) / (float)minorTick);

			// The loop advances by minorTick, so it needs a positive MinorTick. With the defaults
			// it draws 26 ticks at 0, 2, ..., 50.
			for (float i = bottomRangeValue; i <= topRangeValue; i += minorTick)
			{
				// Labels appear only where the tick value is an exact multiple of majorTick. With
				// a bottom of 1 and a minor tick of 2, the ticks fall on odd values and none of
				// them is labelled.
				if (i % majorTick == 0)
				{
					gr.DrawLine(scalePen, new Point(0, 0), new Point(pixelMajorTickLength, 0));
					SizeF size = gr.MeasureString(i.ToString(), guageReadout);
					gr.DrawString(i.ToString(), guageReadout, scaleTextBrush, new PointF((float)(pixelLabelCenter - size.Width / 2), -size.Height / 2));
				}
				else
				{
					gr.DrawLine(scalePen, new Point(0, 0), new Point(pixelMinorTickLength, 0));
				}
				gr.TranslateTransform(0, -interval);
			}
		}

		/// <summary>
		/// Rebuilds the cached background from backgroundRaw plus the scale. DrawGauge clones this
		/// cache, so it has to be rebuilt whenever the scale is meant to change.
		/// </summary>
		protected override void CreateBackgroundImage()
		{
			lock (key)
			{
				if (backgroundImage != null)
					backgroundImage.Dispose();

				backgroundImage = (Image)backgroundRaw.Clone();

				Graphics gr = Graphics.FromImage(backgroundImage);
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

				DrawBackgroundScale(gr);

				gr.Dispose();
			}
		}

		/// <summary>
		/// Builds the frame in doubleBufferedImage from the cached background, then refreshes the
		/// control outside the lock.
		/// </summary>
		protected override void DrawGauge(float value)
		{
			lock (key)
			{
				Graphics gr = null;

				if (doubleBufferedImage != null)
					doubleBufferedImage.Dispose();
				doubleBufferedImage = (Image)backgroundImage.Clone();

				gr = Graphics.FromImage(doubleBufferedImage);
				gr.SmoothingMode = SmoothingMode.HighQuality;
				gr.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
				gr.InterpolationMode = InterpolationMode.HighQualityBicubic;

				//check to make sure within range, set to max if out of range				
				if (value > topRangeValue) value = topRangeValue;
				// This clamp changes only the local copy, so a reading outside the range draws a
				// full or empty column.
				if (value < bottomRangeValue) value = bottomRangeValue;

				// With the defaults, 140 / 50 = 2.8 pixels per degree; a reading of 25 puts the
				// fluid top at 155 - 70 = 85.
				float pixelsPerUnit = (float)(endPoint.Y - startPoint.Y) / (float)(topRangeValue - bottomRangeValue);
				float unitRelativeToRangeBottom = value - bottomRangeValue;
				float usePixel = endPoint.Y - (pixelsPerUnit * unitRelativeToRangeBottom);

				// Each pen draws a vertical line from the fluid top down to row 165, one column
				// further right than the last.
				for (int i = 0; i < indicatorPens.Length; ++i)
					gr.DrawLine(indicatorPens[i], new PointF((float)pixelfluidLeft + i, usePixel), new PointF((float)pixelfluidLeft + i, pixelfluidBottom));
				// The glass layer is drawn after the fluid so it covers it.
				gr.DrawImage(glassRaw, new Point(0, 0));

				// The marker is drawn only when the setpoint lies within the range.
				if (TemperatureSetPoint >= bottomRangeValue && TemperatureSetPoint <= topRangeValue)
				{
					pixelsPerUnit = (float)(endPoint.Y - startPoint.Y) / (float)(topRangeValue - bottomRangeValue);
					unitRelativeToRangeBottom = TemperatureSetPoint - bottomRangeValue;
					// For a setpoint of 10 with the defaults, the marker image is drawn at y = 10
					// - 28 = -18.
					usePixel = 10 - (pixelsPerUnit * unitRelativeToRangeBottom);

					// The marker is red when the clamped reading is below the setpoint, blue when
					// above and green when equal.
					if (value < TemperatureSetPoint)
						gr.DrawImage(rangerRedRaw, new PointF(0, usePixel));
					else if (value > TemperatureSetPoint)
						gr.DrawImage(rangerBlueRaw, new PointF(0, usePixel));
					else
						gr.DrawImage(rangerGreenRaw, new PointF(0, usePixel));
				}
				// The bracket is drawn last, so it sits over every other layer.
				gr.DrawImage(bracketRaw, new Point(0, 0));
				gr.Dispose();
			}
			this.Refresh();
		}

		#region Local methods
		/// <summary>
		/// Returns the value that represents 1 pixel of screen for the given range
		/// </summary>
		/// <returns></returns>
		private float RatioPixels
		{
			get
			{
				// Degrees per pixel from the fluid bottom. With the defaults, 50 / 140 ≈ 0.357.
				float difference = topRangeValue - bottomRangeValue;
				int distanceMax = endPoint.Y - startPoint.Y;

				return difference / distanceMax;
			}
		}

		/// <summary>
		/// Measures from row 165, the fluid bottom, not the scale bottom. With the defaults, 10
		/// degrees maps to 165 - 28 = 137.
		/// </summary>
		private int UnitsToPixel(float unitValue)
		{
			return (int)(pixelfluidBottom - ((unitValue - bottomRangeValue) / RatioPixels));
		}

		/// <summary>
		/// The inverse of UnitsToPixel: row 137 gives 28 × 0.357 = 10 degrees.
		/// </summary>
		private float PixelToUnits(int pixelValue)
		{
			return bottomRangeValue + (pixelfluidBottom - pixelValue) * RatioPixels;
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Starts a drag only for a left press inside the marker's hit box. With a setpoint of 10,
		/// that box is rows 122 to 131 and columns 21 to 49.
		/// </summary>
		private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int top = UnitsToPixel(TemperatureSetPoint) - (pixelIndicatorAdjustToEnd / 2) - pixelIndicatorBuffer;
			int bottom = top + pixelIndicatorHeight;

			if (e.Button == MouseButtons.Left)
				if (e.X > (pixelIndicatorLeft - pixelIndicatorBuffer) && e.X < (pixelIndicatorLeft + pixelIndicatorWidth + pixelIndicatorBuffer) && e.Y >= top && e.Y < bottom)
					draggingIndicator = true;
		}

		private void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (draggingIndicator)
			{
				// Adds 10 pixels before converting, so a pointer at row 127 gives a setpoint of
				// 10. The result is clamped to the range before it is stored.
				float value = PixelToUnits(e.Y + pixelIndicatorAdjustToEnd);
				if (value < bottomRangeValue)
					value = bottomRangeValue;
				else if (value > topRangeValue)
					value = topRangeValue;

				TemperatureSetPoint = value;
			}
		}
		/// <summary>
		/// The change event fires only when a drag ends, not on every move.
		/// </summary>
		private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (draggingIndicator)
			{
				draggingIndicator = false;
				if (TemperatureSetPointChanged != null)
				{
					TemperatureSetPointChanged(TemperatureSetPoint);
				}
			}
		}

		/// <summary>
		/// Leaving the control ends the drag without raising TemperatureSetPointChanged.
		/// </summary>
		private void OnMouseLeave(object sender, EventArgs e)
		{
			if (draggingIndicator)
				draggingIndicator = false;
		}

		/// <summary>
		/// Unlike a drag, a double click checks only the column, not the marker's rows, and it
		/// raises the event straight away.
		/// </summary>
		private void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// A left double click near the indicator moves the setpoint there
				if (e.X > (pixelIndicatorLeft - pixelIndicatorBuffer) && e.X < (pixelIndicatorLeft + pixelIndicatorWidth + pixelIndicatorBuffer))
				{
					// Clamped like dragging, so the setpoint stays within the range.
					float value = PixelToUnits(e.Y + pixelIndicatorAdjustToEnd);
					if (value < bottomRangeValue)
						value = bottomRangeValue;
					else if (value > topRangeValue)
						value = topRangeValue;
					TemperatureSetPoint = value;
					if (TemperatureSetPointChanged != null)
					{
						TemperatureSetPointChanged(TemperatureSetPoint);
					}
				}
			}
		}
		#endregion

		#region Boiler plate code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Releases the pens, fonts and bitmaps this control owns, only when disposing is true.
			// The base class is disposed last.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (disposing)
			{
				if (indicatorPens != null)
					foreach (Pen pen in indicatorPens)
						pen.Dispose();
				if (digitalReadout != null) digitalReadout.Dispose();
				if (guageReadout != null) guageReadout.Dispose();
				if (backgroundImage != null) backgroundImage.Dispose();
				if (backgroundRaw != null) backgroundRaw.Dispose();
				if (bracketRaw != null) bracketRaw.Dispose();
				if (rangerRedRaw != null) rangerRedRaw.Dispose();
				if (rangerBlueRaw != null) rangerBlueRaw.Dispose();
				if (rangerGreenRaw != null) rangerGreenRaw.Dispose();
				if (glassRaw != null) glassRaw.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Temp
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "Temp";
			this.Size = new System.Drawing.Size(150, 200);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
			this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseDoubleClick);
			this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.ResumeLayout(false);

		}
		#endregion

	#endregion Boiler plate

		#region Supporting classes and structures
		/// <summary>
		/// The handler receives the new setpoint in degrees.
		/// </summary>
		public delegate void FloatValueChangeHander(float value);
		#endregion
	}
}
