/*
 * Shows a balance reading as a digital weight readout and a linear gauge whose needle animates
 * toward the latest change in weight. Callers set Weight and BalanceState. The Weight setter
 * records the step from the old reading to the new one and speeds the timer up. timer1_Tick then
 * moves Stability a tenth of that step per tick over ten ticks and draws it on the needle, clamped
 * to the axis range of -5 to 5. BalanceState sets the gauge's tool tip and needle colour. The
 * timer runs at 100 ms while the control is visible and 1000 ms while it is hidden; the tick and
 * VisibleChanged handlers switch between the two.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{
	public class BalanceControl : UserControl
	{
		#region Enums
		/// <summary>
		/// Only Overrange, Underrange, Steady and Stabilizing get localized tool tip text, and only
		/// the first three get their own needle colour; every other value shows its enum name and
		/// the default blue.
		/// </summary>
		public enum BalanceStates
		{
			Overrange,
			Underrange,
			Stabilizing,
			Steady,
			CLOSED,
			OPENED,
			OVER,
			UNKNOWN,
			StartupInProcess,
			ShutDownInProcess,
			ShutDown,
			Running,
		};
		#endregion Enums

		#region Members

		/// <summary>
		/// The constructor takes both gauges from ultraGauge1.Gauges by index, so they rely on
		/// InitializeComponent adding the linear gauge first and the digital gauge second.
		/// </summary>
		private readonly Infragistics.UltraGauge.Resources.LinearGauge _linearGauge;
		private readonly Infragistics.UltraGauge.Resources.SegmentedDigitalGauge _segmentGauge;
		private const int TimerInterval100Ms = 100;
		private const int TimerInterval1000Ms = 1000;

		/// <summary>
		/// Counts animation ticks since the last weight or visibility change; _deltaStability is
		/// the total Stability must move over one run of TimerEndCount ticks, and _newWeight keeps
		/// the tick animating until that run ends.
		/// </summary>
		private int _timerCount;
		private double _deltaWt;
		private double _deltaStability;
		private bool _newWeight;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Infragistics.Win.UltraWinGauge.UltraGauge ultraGauge1;
        private double _weight;
        /// <summary>
        /// False until the first Weight assignment, which copies the value into _weight first so
        /// the first reading gives a zero step instead of a jump from 0.
        /// </summary>
        private bool _weightSeeded;

		#endregion

		#region Properties

		public double Weight
		{
            get { return _weight; }
			set
			{
                // A value equal to the stored one leaves _newWeight false, so the tick draws
                // nothing new for it.
                _newWeight = !value.Equals(_weight);
                if(!_weightSeeded)
                {
                    _weightSeeded = true;
                    _weight = value;
                }
                // Weight still returns the old value here because _weight is written last.
                // Example: stored 10.000, new 10.002 gives _deltaWt 0.002 and, with Stability at
                // 0, _deltaStability 0.002, so ten ticks add 0.0002 each.
                _deltaWt = value - Weight;
				_deltaStability = _deltaWt - Stability;
				_timerCount = 0;
				// This forces the fast rate even when the control is hidden; the next tick drops
				// back to 1000 ms if it is not visible.
				if (timer1.Interval == TimerInterval1000Ms)
				{
					timer1.Interval = TimerInterval100Ms;
				}
                _weight = value;
			}
		}

		public double Stability
		{
			get;
			set;
		}

		private BalanceStates _balanceState = BalanceStates.UNKNOWN;

		/// <summary>
		/// The balance state shown: its text as the gauge's tool tip and its colour on the needle.
		/// </summary>
		public BalanceStates BalanceState
		{
			get { return _balanceState; }
			set
			{
				_balanceState = value;
				toolTip1.SetToolTip(ultraGauge1, GetStatusText(value));
				SetLinearGaugeMarkerColor(value);
			}
		}

		public int TimerIntervalMs
		{
			get { return TimerInterval100Ms; }
		}

		/// <summary>
		/// 1000 / 100 = 10 ticks per animation run, about one second at the fast rate.
		/// </summary>
		public int TimerEndCount
		{
			get { return (TimerInterval1000Ms / TimerIntervalMs); }
		}

		#endregion Properties

		# region Constructor

		public BalanceControl()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			InitializeComponent();
            this.BringToFront();
			_linearGauge = ultraGauge1.Gauges[0] as Infragistics.UltraGauge.Resources.LinearGauge;
			_segmentGauge = ultraGauge1.Gauges[1] as Infragistics.UltraGauge.Resources.SegmentedDigitalGauge;
			Infragistics.UltraGauge.Resources.BoxAnnotation boxAnnotation = ultraGauge1.Annotations[0] as Infragistics.UltraGauge.Resources.BoxAnnotation;
			if(boxAnnotation != null)
			{
				// Replaces the designer text of the first annotation, the weight label, with the
				// resource string.
				boxAnnotation.Label.FormatString = ThermalResources.Properties.Resources.Weight;
			}
			timer1.Interval = TimerInterval100Ms;
			this.Visible = true;
			// Runs after InitializeComponent because it edits the annotation fonts created there.
			RemoveBold();
		}

		#endregion Constructor

		#region Methods

		private void RemoveBold()
		{
			// Only under the zh-CN and ja-JP UI cultures do the bold annotation labels become
			// regular; other cultures keep the designer's bold Arial.
			if (Thread.CurrentThread.CurrentUICulture.Name == "zh-CN" || Thread.CurrentThread.CurrentUICulture.Name == "ja-JP")
			{
				foreach (var annotation in ultraGauge1.Annotations)
				{
					var boxAnnotation = annotation as Infragistics.UltraGauge.Resources.BoxAnnotation;
					if (boxAnnotation != null)
					{
						boxAnnotation.Label.Font = new Font(boxAnnotation.Label.Font, FontStyle.Regular);  
					}
				}
			}
		}

		#endregion Methods

		# region Event Handlers

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (_newWeight)
			{
				// An infinite weight pins the needle at -5 and returns at once, leaving _newWeight
				// set and skipping the visibility check, so every tick repeats this until a finite
				// weight arrives.
				if (double.IsInfinity(Weight))
				{
					((Infragistics.UltraGauge.Resources.GaugeMarker)_linearGauge.Scales[0].Markers[0]).Value = (-5).ToString("F2");
					return;
				}
				else
				{
					_segmentGauge.Text = Weight.ToString("F4");

					double delta = _deltaStability / TimerEndCount;
					Stability += delta;

					// Example: Stability 0.002 gives 0.002 * 1000 / 10 = 0.2. The clamp keeps the
					// value inside the axis range of -5 to 5 that the designer sets.
					double stabilityToMilligramsOver5Min = (Stability * 1000) / TimerEndCount;
					if (stabilityToMilligramsOver5Min < -5)
					{
						stabilityToMilligramsOver5Min = -5;
					}
					else if (stabilityToMilligramsOver5Min > 5)
					{
						stabilityToMilligramsOver5Min = 5;
					}
					((Infragistics.UltraGauge.Resources.GaugeMarker)_linearGauge.Scales[0].Markers[0]).Value = stabilityToMilligramsOver5Min.ToString("F2");

					_timerCount++;
					// The counter must reach TimerEndCount, so the animation runs exactly the
					// count of ticks.
					if (_timerCount >= TimerEndCount)
					{
						_newWeight = false;
					}
				} 
			}

			// Visible should pair with 100 ms and hidden with 1000 ms. On a mismatch, such as
			// after the Weight setter sped up a hidden control, the rate is corrected and
			// _timerCount restarts.
			if (this.Visible != (timer1.Interval == TimerInterval100Ms))
			{
				_timerCount = 0;
				timer1.Interval = this.Visible ? TimerInterval100Ms : TimerInterval1000Ms;
			}
		}

		private void WeightCalForm_VisibleChanged(object sender, EventArgs e)
		{
			if(this.Visible)
			{
				// Shows three decimals on becoming visible, while ticks show four.
				_segmentGauge.Text = Weight.ToString("F3");
			}
			_timerCount = 0;
			timer1.Interval = this.Visible ? TimerInterval100Ms : TimerInterval1000Ms;
		}

		#endregion Event Handlers

		#region Methods

		private string GetStatusText(BalanceStates state)
		{
			switch (state)
			{
				case BalanceStates.Overrange:
					return ThermalResources.Properties.Resources.BalanceIsOverrange;

				case BalanceStates.Underrange:
					return ThermalResources.Properties.Resources.BalanceIsUnderRange;

				case BalanceStates.Steady:
					return ThermalResources.Properties.Resources.BalanceIsSteady;

				case BalanceStates.Stabilizing:
					return ThermalResources.Properties.Resources.BalanceIsStabilizing;
			}

			// Other states fall back to the enum name, for example "CLOSED".
			return state.ToString();
		}

		private void SetLinearGaugeMarkerColor(BalanceStates balanceState)
		{
			// Does nothing if the needle's brush is not a SimpleGradientBrushElement. The fallback
			// colours match the ones the designer gives the needle.
			var linearGaugeMarkerBrush = ((Infragistics.UltraGauge.Resources.GaugeMarker)_linearGauge.Scales[0].Markers[0]).BrushElement as Infragistics.UltraGauge.Resources.SimpleGradientBrushElement;
			if(linearGaugeMarkerBrush != null)
			{
				if(balanceState == BalanceStates.Steady)
				{
					linearGaugeMarkerBrush.StartColor = System.Drawing.Color.Green;
					linearGaugeMarkerBrush.EndColor = System.Drawing.Color.DarkGreen;
				}
				else if(balanceState == BalanceStates.Overrange || balanceState == BalanceStates.Underrange)
				{
					linearGaugeMarkerBrush.StartColor = System.Drawing.Color.Red;
					linearGaugeMarkerBrush.EndColor = System.Drawing.Color.DarkRed;
				}
				else
				{
					linearGaugeMarkerBrush.StartColor = System.Drawing.Color.FromArgb(0xb9, 0xd9, 0xe7);
					linearGaugeMarkerBrush.EndColor = System.Drawing.Color.FromArgb(0x87, 0xbd, 0xd6);
				}
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
            this.components = new System.ComponentModel.Container();
            Infragistics.UltraGauge.Resources.BoxAnnotation boxAnnotation1 = new Infragistics.UltraGauge.Resources.BoxAnnotation();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement1 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement2 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.BoxAnnotation boxAnnotation2 = new Infragistics.UltraGauge.Resources.BoxAnnotation();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement3 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement4 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement9 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement10 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.LinearGauge linearGauge1 = new Infragistics.UltraGauge.Resources.LinearGauge();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement1 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.LinearGaugeScale linearGaugeScale1 = new Infragistics.UltraGauge.Resources.LinearGaugeScale();
            Infragistics.UltraGauge.Resources.NumericAxis numericAxis1 = new Infragistics.UltraGauge.Resources.NumericAxis();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement11 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement12 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement13 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.LinearGaugeNeedle linearGaugeNeedle1 = new Infragistics.UltraGauge.Resources.LinearGaugeNeedle();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement2 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement14 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.StrokeElement strokeElement1 = new Infragistics.UltraGauge.Resources.StrokeElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement15 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.StrokeElement strokeElement2 = new Infragistics.UltraGauge.Resources.StrokeElement();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement3 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SegmentedDigitalGauge segmentedDigitalGauge1 = new Infragistics.UltraGauge.Resources.SegmentedDigitalGauge();
            Infragistics.UltraGauge.Resources.SimpleGradientBrushElement simpleGradientBrushElement4 = new Infragistics.UltraGauge.Resources.SimpleGradientBrushElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement16 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            Infragistics.UltraGauge.Resources.StrokeElement strokeElement3 = new Infragistics.UltraGauge.Resources.StrokeElement();
            Infragistics.UltraGauge.Resources.SolidFillBrushElement solidFillBrushElement17 = new Infragistics.UltraGauge.Resources.SolidFillBrushElement();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BalanceControl));
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ultraGauge1 = new Infragistics.Win.UltraWinGauge.UltraGauge();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // boxAnnotation1
            // 
            boxAnnotation1.Bounds = new System.Drawing.Rectangle(25, 22, 248, 24);
            solidFillBrushElement1.Color = System.Drawing.Color.Transparent;
            boxAnnotation1.BrushElements.Add(solidFillBrushElement1);
            solidFillBrushElement2.Color = System.Drawing.Color.Black;
            boxAnnotation1.Label.BrushElements.Add(solidFillBrushElement2);
            boxAnnotation1.Label.Font = new System.Drawing.Font("Arial", 32F, System.Drawing.FontStyle.Bold);
            boxAnnotation1.Label.FormatString = "Weight";
            boxAnnotation1.StrokeElement.Thickness = 0D;
            // 
            // boxAnnotation2
            // 
            boxAnnotation2.Bounds = new System.Drawing.Rectangle(630, 60, 0, 0);
            solidFillBrushElement3.Color = System.Drawing.Color.Transparent;
            boxAnnotation2.BrushElements.Add(solidFillBrushElement3);
            solidFillBrushElement4.Color = System.Drawing.Color.Black;
            boxAnnotation2.Label.BrushElements.Add(solidFillBrushElement4);
            boxAnnotation2.Label.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Bold);
            boxAnnotation2.Label.FormatString = "mg";
            boxAnnotation2.StrokeElement.Alignment = System.Drawing.Drawing2D.PenAlignment.Right;
            solidFillBrushElement9.Color = System.Drawing.Color.Transparent;
            solidFillBrushElement10.Color = System.Drawing.Color.Black;
            this.ultraGauge1.Annotations.Add(boxAnnotation1);
            this.ultraGauge1.Annotations.Add(boxAnnotation2);
            this.ultraGauge1.BackColor = System.Drawing.Color.Transparent;
            linearGauge1.Bounds = new System.Drawing.Rectangle(0, 0, 100, 100);
            linearGauge1.BoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            simpleGradientBrushElement1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
            simpleGradientBrushElement1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(243)))), ((int)(((byte)(246)))));
            linearGauge1.BrushElements.Add(simpleGradientBrushElement1);
            linearGauge1.CornerExtent = 6D;
            numericAxis1.EndValue = 5D;
            numericAxis1.StartValue = -5D;
            linearGaugeScale1.Axes.Add(numericAxis1);
            linearGaugeScale1.EndExtent = 95D;
            solidFillBrushElement11.Color = System.Drawing.Color.Black;
            linearGaugeScale1.Labels.BrushElements.Add(solidFillBrushElement11);
            linearGaugeScale1.Labels.Extent = 10D;
            linearGaugeScale1.Labels.Font = new System.Drawing.Font("Trebuchet MS", 9F);
            linearGaugeScale1.Labels.Shadow.BrushElements.Add(solidFillBrushElement12);
            linearGaugeScale1.Labels.Shadow.Depth = 2;
            linearGaugeScale1.Labels.ZPosition = Infragistics.UltraGauge.Resources.LinearTickmarkZPosition.Below;
            solidFillBrushElement13.Color = System.Drawing.Color.White;
            linearGaugeScale1.MajorTickmarks.BrushElements.Add(solidFillBrushElement13);
            linearGaugeScale1.MajorTickmarks.EndExtent = 35D;
            linearGaugeScale1.MajorTickmarks.EndWidth = 2;
            linearGaugeScale1.MajorTickmarks.StartExtent = 25D;
            linearGaugeScale1.MajorTickmarks.StartWidth = 2;
            linearGaugeScale1.MajorTickmarks.StrokeElement.Color = System.Drawing.Color.DimGray;
            simpleGradientBrushElement2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(189)))), ((int)(((byte)(214)))));
            simpleGradientBrushElement2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(217)))), ((int)(((byte)(231)))));
            linearGaugeNeedle1.BrushElements.Add(simpleGradientBrushElement2);
            linearGaugeNeedle1.EndExtent = 48D;
            linearGaugeNeedle1.EndWidth = 25D;
            linearGaugeNeedle1.MidExtent = 30D;
            linearGaugeNeedle1.MidWidth = 34D;
            linearGaugeNeedle1.Precision = 0D;
            solidFillBrushElement14.Color = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            linearGaugeNeedle1.Shadow.BrushElements.Add(solidFillBrushElement14);
            linearGaugeNeedle1.Shadow.Depth = 3;
            solidFillBrushElement15.Color = System.Drawing.Color.Transparent;
            strokeElement1.BrushElements.Add(solidFillBrushElement15);
            linearGaugeNeedle1.Shadow.StrokeElement = strokeElement1;
            linearGaugeNeedle1.StartExtent = 42D;
            linearGaugeNeedle1.StartWidth = 0D;
            linearGaugeNeedle1.StrokeElement.Color = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(154)))), ((int)(((byte)(172)))));
            linearGaugeNeedle1.Value = 0D;
            linearGaugeScale1.Markers.Add(linearGaugeNeedle1);
            linearGaugeScale1.MinorTickmarks.EndExtent = 30D;
            linearGaugeScale1.MinorTickmarks.Frequency = 0.2D;
            linearGaugeScale1.MinorTickmarks.StartExtent = 25D;
            linearGaugeScale1.MinorTickmarks.StrokeElement.Color = System.Drawing.Color.Black;
            linearGaugeScale1.StartExtent = 5D;
            linearGauge1.Scales.Add(linearGaugeScale1);
            simpleGradientBrushElement3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(147)))), ((int)(((byte)(194)))), ((int)(((byte)(217)))));
            simpleGradientBrushElement3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(182)))), ((int)(((byte)(215)))), ((int)(((byte)(230)))));
            strokeElement2.BrushElements.Add(simpleGradientBrushElement3);
            strokeElement2.Thickness = 5D;
            linearGauge1.StrokeElement = strokeElement2;
            segmentedDigitalGauge1.Bounds = new System.Drawing.Rectangle(40, 10, 55, 30);
            segmentedDigitalGauge1.BoundsMeasure = Infragistics.UltraGauge.Resources.Measure.Percent;
            simpleGradientBrushElement4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(242)))), ((int)(((byte)(245)))));
            simpleGradientBrushElement4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(147)))), ((int)(((byte)(194)))), ((int)(((byte)(217)))));
            segmentedDigitalGauge1.BrushElements.Add(simpleGradientBrushElement4);
            segmentedDigitalGauge1.CornerExtent = 4D;
            segmentedDigitalGauge1.Digits = 8;
            solidFillBrushElement16.Color = System.Drawing.Color.Black;
            segmentedDigitalGauge1.FontBrushElements.Add(solidFillBrushElement16);
            solidFillBrushElement17.Color = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(154)))), ((int)(((byte)(172)))));
            strokeElement3.BrushElements.Add(solidFillBrushElement17);
            segmentedDigitalGauge1.StrokeElement = strokeElement3;
            segmentedDigitalGauge1.Text = "154.0632";
            this.ultraGauge1.Gauges.Add(linearGauge1);
            this.ultraGauge1.Gauges.Add(segmentedDigitalGauge1);
            resources.ApplyResources(this.ultraGauge1, "ultraGauge1");
            this.ultraGauge1.Name = "ultraGauge1";
            this.ultraGauge1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // 
            // BalanceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ultraGauge1);
            this.Name = "WeightCalControl";
            this.VisibleChanged += new System.EventHandler(this.WeightCalForm_VisibleChanged);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
