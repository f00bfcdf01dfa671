/*
 * Supplies the shared frame of the gauge controls: a colour scheme, a scale pen and brush, a lock,
 * and a frame buffer filled by derived classes. Setting Value calls the virtual DrawGauge, which
 * renders into doubleBufferedImage. The Paint handler stretches that buffer onto the control,
 * drawing it first if none exists. Changing ControlColor, or right-clicking, reloads images and
 * brushes for the new scheme and then rebuilds every layer through RedrawGauge. A timer-driven
 * simulation can feed values for testing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;

namespace CalroVex.Misc.CustomControls
{
	public class GaugeBaseElement : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Timer testTimer;
		protected Brush scaleTextBrush = null;
		protected Pen scalePen = null;

		/// <summary>
		/// Undefined serves as an upper bound: the setter and the right-click handler map it, or
		/// anything past it, to Black.
		/// </summary>
		public enum ControlColors { Black, White, Undefined }
		private ControlColors controlColor = ControlColors.Black;
		public ControlColors ControlColor
		{
			get { return controlColor; }
			set 
			{
				if( value != controlColor )
				{
					ControlColors coloValueUse = value;
					if( value >= ControlColors.Undefined)
						coloValueUse = ControlColors.Black;

					controlColor = coloValueUse;

					// Images and brushes for the new scheme must be loaded before RedrawGauge
					// repaints with them.
					LoadImagesFromResourcesByColor(Assembly.GetExecutingAssembly());
					LoadBrushesFromResourcesByColor();
					RedrawGauge();
				}
			}
		}

		protected virtual void LoadImagesFromResourcesByColor(Assembly ass)
		{}

		protected virtual void LoadBrushesFromResourcesByColor()
		{
			if( scalePen != null )
				scalePen.Dispose();
			if( scaleTextBrush != null )
				scaleTextBrush.Dispose();
			// The white scheme gets black text and the others white, so the scale contrasts with
			// the background.
			if( ControlColor == ControlColors.White )
				scaleTextBrush = new SolidBrush(Color.Black);
			else
				scaleTextBrush = new SolidBrush(Color.White);

			// The pen is made from the text brush, so ticks and numbers share one colour.
			scalePen = new Pen(scaleTextBrush, 1);
		}

		/// <summary>
		/// The composed frame; derived DrawGauge methods replace it and OnPaint copies it to the
		/// screen.
		/// </summary>
		protected Image doubleBufferedImage = null;
		/// <summary>
		/// Shared lock that keeps a frame from being replaced while it is drawn or painted.
		/// </summary>
		protected object key = new object();

		/// <summary>
		/// DrawGauge: Draws the gauge displays via double buffering. 
		/// Every time this method is called, the display is updated.
		/// </summary>
		protected virtual void DrawGauge( float Value )
		{
		}

		protected virtual void DrawBackgroundScale(Graphics gr)
		{
				
		}

		protected virtual void CreateBackgroundImage()
		{
		}

		protected virtual void CreateForegroundImage()
		{
		}


		float valueGauge = 0.0f;

		protected void RedrawGauge()
		{
			// Rebuilds both layers and then composes a frame at the current value.
			CreateForegroundImage();
			CreateBackgroundImage();
			DrawGauge(Value);
			Refresh();
		}

		public virtual float Value
		{
			get { return valueGauge; }
			set
			{
				// Draws on every set, even with an unchanged value; Stage overrides this to skip
				// that case.
				valueGauge = value;
				DrawGauge(valueGauge);
			}
		}

		private void OnPaint(object sender, PaintEventArgs e)
		{
			lock(key)
			{
				// A control painted before any value was set draws its first frame here.
				if( doubleBufferedImage == null )
					DrawGauge(Value);

				if (doubleBufferedImage != null)
					e.Graphics.DrawImage(doubleBufferedImage, 0, 0, Size.Width, Size.Height );
			}
		}


		private float testValue = 0.0f;
		private int testIncValue = 1;
		private Random rand = new Random((int)DateTime.Now.Ticks);

		public float TestValue
		{
			get { return testValue; }
			set { testValue = value; }
		}

		private void testTimer_Tick(object sender, EventArgs e)
		{
			// Shows the current test value, then steps it by ±1; the direction flips with 80
			// percent chance, so the value jitters around its start, for example 0, 1, 0, −1, 0.
			testTimer.Stop();
			Value = testValue;
			testValue += testIncValue;
			if( rand.NextDouble() < 0.8 )
				testIncValue *= -1;
			testTimer.Start();
		}

		bool simulateRun = false;
		public bool SimulateRun
		{
			get { return simulateRun; }
			set
			{
				if (value)
				{
					// Turning the simulation on restarts it from 0 with a fresh timer firing every
					// 100 ms; turning it off releases the timer.
					testValue = 0.0f;
					if( testTimer != null )
					{
						testTimer.Stop();
						testTimer.Dispose();
					}
					testTimer = new Timer();
					testTimer.Tick += new EventHandler(testTimer_Tick);
					testTimer.Interval = 100;
					testTimer.Start();
				}
				else
				{
					if( testTimer != null )
					{
						testTimer.Stop();
						testTimer.Dispose();
					}
					testTimer = null;
				}
				simulateRun=value;
			}
		}


		#region Disposing Resources

		// Clean up any resources being used
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			// The simulation timer is stopped before disposal so no tick reaches a disposed
			// control.
			if( disposing && (testTimer != null) )
			{
				testTimer.Stop();
				testTimer.Dispose();
				testTimer = null;
			}
			if( disposing )
			{
				if( scalePen != null )
					scalePen.Dispose();
				if( scaleTextBrush != null )
					scaleTextBrush.Dispose();
				if( doubleBufferedImage != null )
					doubleBufferedImage.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components = null;


		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GaugeBaseElement));
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GaugeBaseElement";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
			this.ResumeLayout(false);

		}
		#endregion

		#region Constructor

		public GaugeBaseElement()
		{
			InitializeComponent();
			// These virtual calls run the derived overrides after the derived field initializers
			// but before the derived constructor bodies.
			LoadImagesFromResourcesByColor(Assembly.GetExecutingAssembly());
			LoadBrushesFromResourcesByColor();
			MouseClick += new MouseEventHandler(GaugeBaseElement_MouseClick);
		}

		private void GaugeBaseElement_MouseClick(object sender, MouseEventArgs e)
		{
			if( e.Button == MouseButtons.Right )
			{
				// A right click steps to the next scheme, cycling Black, White, Black.
				ControlColors colorNew = controlColor + 1;
				if( colorNew >= ControlColors.Undefined )
					colorNew = ControlColors.Black;
				ControlColor = colorNew;
			}
		}
		#endregion
	}
}
