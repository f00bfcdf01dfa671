/*
 * Draws a scroll-bar-like strip whose thumb has a resize handle on each side, and turns mouse
 * input into scroll offsets and relative range changes that it reports through events. All layout
 * lies along one axis. InitInitialValues works out the rest centre and length of the thumb and
 * fits exponential curve coefficients to that length. It then resets the relative range to
 * -0.5..0.5 and lays out every part. It runs on resize, on property changes, at mouse-down and at
 * mouse-up, so the thumb springs back to rest after each drag. While the left button is held,
 * mouse moves rebuild the layout from the pointer and raise Scroll for thumb drags or
 * RelativeRangeChange for handle drags, and a timer repeats steps for held arrows and shaft areas.
 * Painting uses the visual-style scroll bar renderer when it is available, and otherwise
 * ControlPaint and GDI pattern fills.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using TAIU = CalroVex.CommonComponents.Graph.SciTech.UI;
using TAIW = CalroVex.CommonComponents.Graph.SciTech.WinInterop;

namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
	/// <summary>
	/// ScaleScroller allows user to scroll or scale the scale.
	/// </summary>
	public class ScaleScroller : Control
	{
		/// <summary>
		/// With Both, the end arrows, the thumb and both handles are usable. Low or High leaves
		/// only that side's handle draggable (see RetrievePressedPart) and moves the thumb's rest
		/// position against the opposite edge of the control.
		/// </summary>
		private ScaleEnd _activeEnd = ScaleEnd.Both;
		private TAIU.ScrollDirection _scrollDirection = TAIU.ScrollDirection.Horizontal;

		/// <summary>
		/// Each index picks one curve T(x) = c0 * exp(c1 * x) + c2, which CalculateT evaluates. For
		/// that index, _coefficients0, _coefficients1 and _coefficients2 hold c0, c1 and c2, and x
		/// is a pixel offset from _xMiddle.
		/// </summary>
		const int LowCoeffsIndex     = 0;
		const int HighCoeffsIndex    = 1;
		const int ResizeCoeffsIndex  = 2;
		const int ResizeBothCoeffsIndex  = 3;
		const int NumCoeffTypes      = 4;
		/// <summary>
		/// Filled only by CalcCoefficients, which must run again whenever _xInitialRange or
		/// _rangeMultiplier changes; InitInitialValues keeps that order.
		/// </summary>
		private readonly Double[] _coefficients0 = new Double[NumCoeffTypes];
		private readonly Double[] _coefficients1 = new Double[NumCoeffTypes];
		private readonly Double[] _coefficients2 = new Double[NumCoeffTypes];

		/// <summary>
		/// Created lazily by StartTimer and disposed and cleared by StopTimer, so it is null
		/// whenever no press is in progress.
		/// </summary>
		System.Windows.Forms.Timer _timer;
		const int ScrollTimerFrequency = 50; // in milliseconds

		const int PatCopy = 0x00F00021;
		const int DstInvert = 0x00550009;

		/// <summary>
		/// Scales the slope of both resize curves. It is 1 when both ends are active and is
		/// computed from the control size in InitXMiddleNInitialRange otherwise.
		/// </summary>
		double _rangeMultiplier;

		/// <summary>
		/// Members follow the order in which the parts lie along the axis from the low end, the
		/// same order RetrievePressedPart tests them in.
		/// </summary>
		enum ScrollerPart { None, LowArrow, LowResizeArrow, LowShaft, ScrollBox, HighShaft, HighResizeArrow, HighArrow}
		/// <summary>
		/// Pixel coordinates along the scroll axis (X when horizontal, Y when vertical) in client
		/// space. The thumb lies between LowResizeArrowEnd and HighResizeArrowStart. A pair whose
		/// Start equals End marks an arrow or handle that is not drawn by the classic painter and
		/// cannot be hit.
		/// </summary>
		class ScrollerPositions
		{
			internal int LowArrowStart;
			internal int LowArrowEnd;
			internal int LowResizeArrowStart;
			internal int LowResizeArrowEnd;
			internal int HighResizeArrowStart;
			internal int HighResizeArrowEnd;
			internal int HighArrowStart;
			internal int HighArrowEnd;
		};
		/// <summary>
		/// Part grabbed by the left button at mouse-down. It is None between presses, and also when
		/// the grabbed part is not active for the current ActiveEnd.
		/// </summary>
		private ScrollerPart _pressedPart = ScrollerPart.None;
		readonly ScrollerPositions _scrollerPositions = new ScrollerPositions();

		enum ArrowDirection {Left, Right, Up, Down}

		/// <summary>
		/// Distance from the press point to the grabbed part's reference position: the thumb's rest
		/// centre, or the handle's inner edge. Mouse moves subtract it so the part follows its grab
		/// point, and mouse-up adds it back to place the cursor.
		/// </summary>
		private int _mouseScrollOffset;
        /// <summary>
        /// Rest centre of the thumb in client pixels along the axis; every x fed to the curves is
        /// measured from here.
        /// </summary>
        private double _xMiddle;
        /// <summary>
        /// Rest length of the thumb, written R below; the high and low curves are fitted so that R
        /// pixels span exactly TRange in T.
        /// </summary>
        private double _xInitialRange;

		/// <summary>
		/// T value of the thumb centre during a thumb drag. ScrollTo receives it as the absolute
		/// offset since the drag began.
		/// </summary>
		double _tMiddle = 0;

		/// <summary>
		/// TRange is the T span the dragged thumb always covers. Base and ResizeBase set how
		/// steeply the curves grow: over one rest length R the exponential factor grows by that
		/// ratio, since c1 * R = ln(3.5).
		/// </summary>
		const double TRange = 1;
		const double Base = 3.5;
		const double ResizeBase = 3.5;

		/// <summary>
		/// Offset last passed to ScrollTo; InitInitialValues resets it to 0, so each press starts
		/// counting from zero.
		/// </summary>
		double _lastScrollPosition = 0;
		/// <summary>
		/// End of the scale the current press changes, reported in ManualScaling and
		/// ManualScaleEnd; mouse-down sets it and handle drags update it.
		/// </summary>
		ScaleEnd _scaledScrollEnd;
		/// <summary>
		/// Relative range edited by handle drags. It is -0.5..0.5 at rest, and CalcScrollPositions
		/// moves one or both ends while a handle is dragged.
		/// </summary>
		Range _relativeRange;

		/// <summary>
		/// Carries the change in scroll offset since the previous report, with its sign flipped for
		/// vertical scrollers (see ScrollTo).
		/// </summary>
		[Category("Action")]
		public event ScaleScrollEventHandler Scroll;

		/// <summary>
		/// Raised on every mouse move while a part is held, before the range or scroll for that
		/// move is reported.
		/// </summary>
		[Category("Action")]
		public event ManualScaleEventHandler ManualScaling;

		/// <summary>
		/// Raised on every mouse-up, whichever button and whether or not a part was grabbed.
		/// </summary>
		[Category("Action")]
		public event ManualScaleEventHandler ManualScaleEnd;

		/// <summary>
		/// Raised at the start of each handle drag, before any RelativeRangeChange for that drag.
		/// </summary>
		[Category("Action")]
		public event EventHandler ResetRelativeRange;

		/// <summary>
		/// Raised at mouse-down on any part that is active for the current ActiveEnd.
		/// </summary>
		[Category("Action")]
		public event EventHandler ManualScaleBegin;

		/// <summary>
		/// Raised on each mouse move during a handle drag, with the current _relativeRange.
		/// </summary>
		[Category("Action")]
		public event RangeChangeEventHandler RelativeRangeChange;


		/// <summary>
		/// Constructor
		/// </summary>
		public ScaleScroller() : base()
		{
            // Opaque skips the background erase because OnPaint covers the client area;
            // ResizeRedraw repaints on every size change.
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Creates the timer on first use with a 20 ms interval and hooks timer_timer once; later
		/// calls only restart it.
		/// </summary>
		private void StartTimer()
		{
			if (_timer == null)
			{
				_timer = new System.Windows.Forms.Timer();
				_timer.Interval = 20;
				_timer.Enabled = false;
				_timer.Tick += new EventHandler(timer_timer);
			}
			_timer.Start();
		}

		/// <summary>
		/// Reads the field into a local, stops and disposes the timer, then clears the field so the
		/// next StartTimer builds a new one.
		/// </summary>
		private void StopTimer()
		{
			System.Windows.Forms.Timer timer = _timer;
			if (timer != null)
			{
				timer.Stop();
				timer.Dispose();
				_timer = null;
			}
		}

		/// <summary>
		/// The timer is released only on explicit disposal; finalizer-driven calls go straight to
		/// the base.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopTimer();
			}
			base.Dispose (disposing);
		}

		#region Public Properties

		/// <summary>
		/// Defines end of the scroller that is active
		/// </summary>
		[Category("Appearance")]
		[Description("Defines end of the scroller that is active.")]
		[DefaultValue(ScaleEnd.Both)]
		public ScaleEnd ActiveEnd
		{
			get { return _activeEnd; }
			set
			{
				if(_activeEnd != value)
				{
					// Switching the active end moves the thumb's rest centre, changes the rest
					// length and the resize slope, and resets the relative range, so the whole
					// layout is rebuilt.
					_activeEnd = value;
                    InitInitialValues(false, 0);
                    Invalidate();
				}
			}
		}

		[Category("Appearance")]
		public TAIU.ScrollDirection ScrollDirection
		{
			get { 
				return _scrollDirection; 
			}
			set
			{
				if(_scrollDirection != value)
				{
					// A new axis changes which coordinate and which system metrics every
					// calculation uses, so the layout is rebuilt from scratch.
					_scrollDirection = value;
					InitInitialValues(false, 0);
					Invalidate();
				}
			}
		}

		/// <summary>
		/// The getter always reports true whatever is assigned; the setter still forwards the value
		/// to the base.
		/// </summary>
		protected override bool DoubleBuffered
		{
			get
			{
				return true;
			}

			set
			{
				base.DoubleBuffered = value;
			}
		}

		/// <summary>
		/// Always reports the arrow cursor; an assigned value reaches the base but is never
		/// returned here.
		/// </summary>
		public override System.Windows.Forms.Cursor Cursor
		{
			get
			{
				return Cursors.Arrow;
			}

			set
			{
				base.Cursor = value;
			}
		}


		#endregion

		#region Scroll event

		/// <summary>
		/// Raises Scroll only when a handler is attached; ScrollTo is the only caller here.
		/// </summary>
		protected virtual void OnScroll(ScaleScrollEventArgs e)
		{
			if( Scroll != null )
				Scroll(this, e);
		}

		#endregion

		#region Manual Scaling events

		/// <summary>
		/// Called from OnMouseUp with the end the finished press was scaling.
		/// </summary>
		protected virtual void OnManualScaleEnd(ManualScaleEventArgs e)
		{
			if( ManualScaleEnd != null )
				ManualScaleEnd(this, e);
		}

		/// <summary>
		/// Called from OnMouseMove before the handle branch updates _scaledScrollEnd. It therefore
		/// carries the end set at mouse-down or on the previous move.
		/// </summary>
		protected void OnManualScaling(ManualScaleEventArgs e)
		{
			if(ManualScaling != null)
				ManualScaling(this, e);
		}

		/// <summary>
		/// Called at the start of a handle drag so listeners can reset their range before new
		/// relative values arrive.
		/// </summary>
		protected void OnResetRelativeRange(EventArgs e)
		{
			if(ResetRelativeRange != null)
				ResetRelativeRange(this, e);
		}

		/// <summary>
		/// Called at mouse-down for every grabbed part, before any scroll or range event of that
		/// press.
		/// </summary>
		protected void OnManualScaleBegin(EventArgs e)
		{
			if(ManualScaleBegin != null)
				ManualScaleBegin(this, e);
		}


		/// <summary>
		/// Receives the shared _relativeRange object, which later moves overwrite.
		/// </summary>
		protected void OnRelativeRangeChange(RangeChangeEventArgs e)
		{
			if(RelativeRangeChange != null)
				RelativeRangeChange(this, e);
		}

		#endregion

		#region Dimensions

        /// <summary>
        /// Distance from the rectangle edge to the base of the arrow triangle. For x = 15 it gives
        /// 105 / 12 - 1 = 8 - 1 = 7 with integer division.
        /// </summary>
        private static int CalcArrowBack(int x)
        {
            return (7 * x) / 12 - 1;
        }

        /// <summary>
        /// Half the triangle's base and also its height. For x = 15 it gives 5, so the triangle is
        /// 10 px wide at the base and 5 px deep.
        /// </summary>
        private static int CalcArrowSize(int x)
        {
            return x / 3;
        }

        /// <summary>
        /// Rounds x / 4.5 to the nearest integer. For example, 266 / 4.5 = 59.1, plus 0.5 truncates
        /// to 59.
        /// </summary>
        private static int CalcPlotScrollXRange(int x)
        {
            return (int)(x / 4.5 + 0.5);
        }
		
		/// <summary>
		/// Maps a pixel offset from _xMiddle to scale units on the chosen curve.
		/// </summary>
		double CalculateT(double x, int type)
		{
            return _coefficients0[type] * Math.Exp(_coefficients1[type] * x) + _coefficients2[type];
		}

		/// <summary>
		/// Inverse of CalculateT for the same curve. Math.Log yields NaN when (t - c2) / c0 is
		/// negative and -Infinity when it is zero.
		/// </summary>
		double CalculateX(double t, int type)
		{
            return Math.Log((t - _coefficients2[type]) / _coefficients0[type]) / _coefficients1[type];
		}

		/// <summary>
		/// Fits the four curves to _xInitialRange (R). The high curve passes through T(0) = 0 and
		/// satisfies T(R/2) - T(-R/2) = 1. For R = 100: c1 ≈ 0.01253, c0 ≈ 0.748, T(50) ≈ 0.652 and
		/// T(-50) ≈ -0.348. The low curve mirrors it, T_low(x) = -T_high(-x), so both curves grow
		/// steeper away from the middle.
		/// </summary>
		private void CalcCoefficients()
		{
			// high
			_coefficients1[HighCoeffsIndex] = Math.Log(Base) / (_xInitialRange);
            // c0 = 1 / (e^(c1 R/2) - e^(-c1 R/2)) makes the span over [-R/2, R/2] equal 1, and c2
            // = -c0 makes T(0) = 0.
            _coefficients0[HighCoeffsIndex] = 1 / (Math.Exp(_coefficients1[HighCoeffsIndex] * (_xInitialRange / 2)) - Math.Exp(-_coefficients1[HighCoeffsIndex] * (_xInitialRange / 2)));
            _coefficients2[HighCoeffsIndex] = -_coefficients0[HighCoeffsIndex];

			// low
			_coefficients1[LowCoeffsIndex] = -_coefficients1[HighCoeffsIndex];
            // With c1 negated, c0 becomes the negative of the high c0 and c2 its positive, which
            // gives the point-mirror of the high curve through the origin.
            _coefficients0[LowCoeffsIndex] = -1 / (Math.Exp(-_coefficients1[LowCoeffsIndex] * (_xInitialRange / 2)) - Math.Exp(_coefficients1[LowCoeffsIndex] * (_xInitialRange / 2)));
            _coefficients2[LowCoeffsIndex] = -_coefficients0[LowCoeffsIndex];

			// resize
			_coefficients1[ResizeCoeffsIndex] = Math.Log(ResizeBase) / _xInitialRange;
			// A multiplier above 1 makes the resize curve steeper, so the same handle travel moves
			// the range end further.
			_coefficients1[ResizeCoeffsIndex] *=  _rangeMultiplier;
            // Same normalisation as the high curve: T(R/2) - T(-R/2) = 1 for the scaled slope.
            _coefficients0[ResizeCoeffsIndex] = 1 / (Math.Exp(_coefficients1[ResizeCoeffsIndex] * _xInitialRange / 2) - Math.Exp(-_coefficients1[ResizeCoeffsIndex] * _xInitialRange / 2));
            // Shifts the curve so that T(-R/2) = -0.5 and T(R/2) = 0.5. A handle at its rest
            // position therefore maps to the rest end of the relative range.
            _coefficients2[ResizeCoeffsIndex] = -0.5 - _coefficients0[ResizeCoeffsIndex] * Math.Exp(-_coefficients1[ResizeCoeffsIndex] * _xInitialRange / 2);

			// resize both
			_coefficients1[ResizeBothCoeffsIndex] = _coefficients1[ResizeCoeffsIndex];
            // Uses the same slope as single-sided resize, with c0 = 1 / (2 (e^(c1 R/2) - 1)) and
            // c2 = -c0. This makes T(0) = 0 and T(R/2) = 0.5, so symmetric handles at ±R/2 give
            // -0.5..0.5.
            _coefficients0[ResizeBothCoeffsIndex] = 1 / (2*(Math.Exp(_coefficients1[ResizeBothCoeffsIndex] * _xInitialRange / 2) - 1));
			_coefficients2[ResizeBothCoeffsIndex] = -_coefficients0[ResizeBothCoeffsIndex];
		}

		/// <summary>
		/// Each grip stripe takes 4 px: one light line, two dark lines and a gap, matching the
		/// spacing in DrawStripes.
		/// </summary>
		private int GetStripeSize(int nStripes)
		{
            return nStripes * 4;
		}

		/// <summary>
		/// Handle length along the axis: four border widths, two stripes (8 px) and one standard
		/// arrow length. With a 1 px border and a 17 px arrow that is 4 + 8 + 17 = 29.
		/// </summary>
		private int GetResizeArrowSize()
		{
			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
				return 4 * SystemInformation.BorderSize.Width + GetStripeSize(2) + SystemInformation.HorizontalScrollBarArrowWidth;
            else
                return 4 * SystemInformation.BorderSize.Height + GetStripeSize(2) + SystemInformation.VerticalScrollBarArrowHeight;
		}

		/// <summary>
		/// Places the end arrows, then computes the thumb edges xFrom and xTo (relative to
		/// _xMiddle) from pos and _pressedPart, updating _tMiddle and _relativeRange on the way,
		/// and finally places the handles. pos is the pointer minus the grab offset. bothEnds
		/// requests the Shift-driven symmetric resize.
		/// </summary>
		private void CalcScrollPositions(bool bothEnds, int pos)
		{
			Rectangle clientRect = ClientRectangle;
			int resizeArrowSize;
			int horizontalScrollBarArrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
			int verticalScrollBarArrowWidth = SystemInformation.VerticalScrollBarArrowHeight;
            Size borderSize = SystemInformation.BorderSize;
			int xBorderWidth = borderSize.Width;
			int yBorderWidth = borderSize.Height;
            
			// With both ends active, standard-size arrows sit at each end of the control.
			if (_activeEnd == ScaleEnd.Both)
			{
				if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
				{
                    _scrollerPositions.LowArrowStart = 0;
                    _scrollerPositions.LowArrowEnd = horizontalScrollBarArrowWidth;
                    _scrollerPositions.HighArrowEnd = clientRect.Width;
                    _scrollerPositions.HighArrowStart = _scrollerPositions.HighArrowEnd - horizontalScrollBarArrowWidth;
                    resizeArrowSize = 4 * xBorderWidth + GetStripeSize(2) + horizontalScrollBarArrowWidth;
				}
                else
                {
                    _scrollerPositions.LowArrowStart = 0;
                    _scrollerPositions.LowArrowEnd = verticalScrollBarArrowWidth;
                    _scrollerPositions.HighArrowEnd = clientRect.Height;
                    _scrollerPositions.HighArrowStart = _scrollerPositions.HighArrowEnd - verticalScrollBarArrowWidth;
                    resizeArrowSize = 4 * yBorderWidth + GetStripeSize(2) + verticalScrollBarArrowWidth;
                }
            }
			else
			{
                // With one active end there are no end arrows; both pairs collapse to zero width
                // at the edges so the handle can travel right up to them.
                int scrollerLength = (_scrollDirection == TAIU.ScrollDirection.Horizontal) ? clientRect.Width : clientRect.Height;
                _scrollerPositions.LowArrowStart = 0;
                _scrollerPositions.LowArrowEnd = 0;
                _scrollerPositions.HighArrowEnd = scrollerLength;
                _scrollerPositions.HighArrowStart = scrollerLength;
                if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                    resizeArrowSize = 4 * xBorderWidth + GetStripeSize(2) + horizontalScrollBarArrowWidth;
                else
                    resizeArrowSize = 4 * yBorderWidth + GetStripeSize(2) + verticalScrollBarArrowWidth;
		    }

            // Rest thumb spanning ±R/2; this holds for no press and for arrow or shaft presses,
            // which leave the layout unchanged.
            double xFrom = -_xInitialRange / 2;
            double xTo = +_xInitialRange / 2;
			_tMiddle = 0;
			switch(_pressedPart)
			{
                // A thumb drag centres the thumb on the pointer and sizes it so that it spans
                // TRange in T. The farther it moves from the middle, the steeper the curve and the
                // shorter the thumb.
                case ScrollerPart.ScrollBox:
                    int ind;
                    double xCenter = (pos - _xMiddle);
                    // Left of the middle uses the low curve and right of it the high curve, so the
                    // behaviour is mirrored on each side.
                    if(xCenter < 0)
                        ind = 0;
                    else
                        ind = 1;

                    // T at the pointer becomes the scroll offset; it is 0 when the pointer is at
                    // the rest centre.
                    _tMiddle = CalculateT(xCenter, ind);
                    // First guess for the thumb length: the pixel width whose T image, centred on
                    // _tMiddle, spans TRange.
                    double dx = CalculateX(_tMiddle + TRange/2.0, ind) - CalculateX(_tMiddle - TRange/2.0, ind);

                    // Each pass rescales dx by TRange / dt, where dt is the T span of the interval
                    // centred on the pointer. This drives that span toward TRange. The loop always
                    // runs 30 passes without a convergence test.
                    for (int it = 0; it < 30; it++)
                    {
                        double xt1 = CalculateT(xCenter + dx/2, ind);
                        double xt0 = CalculateT(xCenter - dx/2, ind);
                        double dt = xt1 - xt0;
                        dx /= dt / TRange;
                    }
                    // CalculateX(_tMiddle) gives back xCenter, so the thumb stays centred on the
                    // pointer.
                    xFrom = CalculateX( _tMiddle, ind) - dx/2;
                    xTo = xFrom + dx;

                    // If the thumb's outer end would enter the handle space next to the end arrow,
                    // the outer end is pinned there. The inner end is then recomputed so the span
                    // is still TRange, and _tMiddle is set half a range inside the pinned end.
                    if(ind == 1)
                    {
                        if(xTo + _xMiddle > _scrollerPositions.HighArrowStart - resizeArrowSize)
                        {
                            xTo = _scrollerPositions.HighArrowStart - resizeArrowSize - _xMiddle;
                            double xt = CalculateT(xTo, ind);
                            _tMiddle = xt - TRange/2.0;
                            xFrom = CalculateX( xt - TRange, ind);
                        }
                    }
                    else
                    {
                        if(xFrom + _xMiddle < _scrollerPositions.LowArrowEnd + resizeArrowSize)
                        {
                            xFrom = _scrollerPositions.LowArrowEnd + resizeArrowSize - _xMiddle;
                            double xt = CalculateT(xFrom, ind);
                            _tMiddle = xt + TRange/2.0;
                            xTo = CalculateX( xt + TRange, ind);
                        }
                    }

                    break;
                                    
                // The pointer sets the thumb's low edge, which is kept from pushing the handle
                // into the low end arrow.
                case ScrollerPart.LowResizeArrow:
                    xFrom = pos - _xMiddle;
                    
                    xFrom = Math.Max(xFrom, _scrollerPositions.LowArrowEnd + resizeArrowSize - _xMiddle);
                    // Shift with both ends resizes symmetrically. xFrom ≤ -2 border widths keeps
                    // the thumb at least four border widths long, and the high edge mirrors the
                    // low one.
                    if (bothEnds)
                    {
                        if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                        {
                            xFrom = Math.Min(-2 * xBorderWidth, xFrom);
                    
                            // At rest, xFrom = -R/2 gives From = -T(R/2) = -0.5 and To = 0.5;
                            // dragging the handle outward widens both ends equally.
                            _relativeRange.From = -CalculateT(-xFrom, ResizeBothCoeffsIndex);
                            _relativeRange.To = -_relativeRange.From;
                        }
                        else
                        {
                            xFrom = Math.Min(-2 * yBorderWidth, xFrom);

                            // Screen Y grows downward, so for a vertical scroller the top handle
                            // drives To and the signs swap.
                            _relativeRange.To = CalculateT(-xFrom, ResizeBothCoeffsIndex);
                            _relativeRange.From = -_relativeRange.To;
                        }
                        
                        xTo = -xFrom;
                    }
                    else
                    {
                        if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                        {
                            // The low edge stays at least four border widths before the high
                            // handle. Only From moves; To stays at its rest value of 0.5.
                            xFrom = Math.Min(_scrollerPositions.HighResizeArrowStart - 4 * xBorderWidth - _xMiddle, xFrom);

                            _relativeRange.From = -CalculateT(-xFrom, ResizeCoeffsIndex);
                            _relativeRange.To = 0.5;
                        }
                        else
                        {
                            xFrom = Math.Min(_scrollerPositions.HighResizeArrowStart - 4 * yBorderWidth - _xMiddle, xFrom);

                            // Vertical mirror: the top handle moves To while From stays at -0.5.
                            _relativeRange.To = CalculateT(-xFrom, ResizeCoeffsIndex);
                            _relativeRange.From = -0.5;
                        }
                    }
                    break;

                // Mirror of the low handle: the pointer sets the thumb's high edge, kept out of
                // the handle space before the high end arrow.
                case ScrollerPart.HighResizeArrow:
                    xTo = pos - _xMiddle;

                    xTo = Math.Min( xTo, _scrollerPositions.HighArrowStart - resizeArrowSize - _xMiddle);
                    if (bothEnds)
                    {
                        if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                        {
                            // Symmetric case: xTo ≥ 2 border widths keeps a minimum thumb, and the
                            // low edge mirrors it.
                            xTo = Math.Max(2 * xBorderWidth, xTo);

                            _relativeRange.To = CalculateT(xTo, ResizeBothCoeffsIndex);
                            _relativeRange.From = -_relativeRange.To;
                        }
                        else
                        {
                            xTo = Math.Max(2 * yBorderWidth, xTo);
                        
                            _relativeRange.From = -CalculateT(xTo, ResizeBothCoeffsIndex);
                            _relativeRange.To = -_relativeRange.From;
                        }

                        xFrom = -xTo;
                    }
                    else
                    {
                        if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                        {
                            // The high edge stays at least four border widths past the low handle,
                            // and only To moves.
                            xTo = Math.Max(_scrollerPositions.LowResizeArrowEnd + 4 * xBorderWidth - _xMiddle, xTo);

                            _relativeRange.To = CalculateT(xTo, ResizeCoeffsIndex);
                            _relativeRange.From = -0.5;
                        }
                        else
                        {
                            xTo = Math.Max(_scrollerPositions.LowResizeArrowEnd + 4 * yBorderWidth - _xMiddle, xTo);

                            // Vertical mirror: the bottom handle moves From while To stays at 0.5.
                            _relativeRange.From = -CalculateT(xTo, ResizeCoeffsIndex);
                            _relativeRange.To = 0.5;
                        }
                    }
                    break;
            }

			// The low handle ends at the thumb's low edge and the high handle starts at its high
			// edge. The casts truncate toward zero.
			if(_activeEnd == ScaleEnd.Both || _activeEnd == ScaleEnd.Low)
			{
                _scrollerPositions.LowResizeArrowEnd = (int)(xFrom + _xMiddle);
                _scrollerPositions.LowResizeArrowStart = _scrollerPositions.LowResizeArrowEnd - resizeArrowSize;
			}

			if(_activeEnd == ScaleEnd.Both || _activeEnd == ScaleEnd.High)
			{
                _scrollerPositions.HighResizeArrowStart = (int)(xTo + _xMiddle);
                _scrollerPositions.HighResizeArrowEnd = _scrollerPositions.HighResizeArrowStart + resizeArrowSize;
			}
			// The inactive handle collapses to zero width against the end of the control, so it is
			// neither hit-tested nor drawn by the classic painter.
			if(_activeEnd == ScaleEnd.Low)
			{
                _scrollerPositions.HighResizeArrowStart = _scrollerPositions.HighArrowStart;
                _scrollerPositions.HighResizeArrowEnd = _scrollerPositions.HighArrowStart;
			}
			if(_activeEnd == ScaleEnd.High)
			{
                _scrollerPositions.LowResizeArrowStart = _scrollerPositions.LowArrowEnd;
                _scrollerPositions.LowResizeArrowEnd = _scrollerPositions.LowArrowEnd;
			}
            // When either handle would overlap an end arrow, both handles collapse to zero width.
            // They then cannot be hit until the next layout reset.
            if (_scrollerPositions.LowResizeArrowStart < _scrollerPositions.LowArrowEnd ||
                _scrollerPositions.HighResizeArrowEnd > _scrollerPositions.HighArrowStart)
            {
                _scrollerPositions.LowResizeArrowStart = _scrollerPositions.LowResizeArrowEnd;
                _scrollerPositions.HighResizeArrowEnd = _scrollerPositions.HighResizeArrowStart;
            }
		}

        /// <summary>
        /// Rest thumb length. With both ends active it is the length between the end arrows divided
        /// by 4.5, e.g. 300 px with 17 px arrows gives 59. With one end it is half the control
        /// length, e.g. 150.
        /// </summary>
        private int GetInitialRange(ScaleEnd activeEnd)
        {
            Rectangle clientRect = ClientRectangle;
            int horizontalScrollBarArrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
            int verticalScrollBarArrowWidth = SystemInformation.VerticalScrollBarArrowHeight;

            if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
            {
                int scrollerWidth = clientRect.Width;
                if (activeEnd == ScaleEnd.Both)
                    return CalcPlotScrollXRange(scrollerWidth - 2 * horizontalScrollBarArrowWidth);
                else
                    // when there is a single slider, then is is symmetrical
                    return scrollerWidth / 2;
            }
            else
            {
                int scrollerHeight = clientRect.Height;
                if (activeEnd == ScaleEnd.Both)
                    return CalcPlotScrollXRange(scrollerHeight - 2 * verticalScrollBarArrowWidth);
                else
                    // when there is a single slider, then is is symmetrical
                    return scrollerHeight / 2;
            }
        }

		/// <summary>
		/// Sets _xInitialRange, _xMiddle and _rangeMultiplier from the client size;
		/// CalcCoefficients depends on all three.
		/// </summary>
		protected void InitXMiddleNInitialRange()
		{
			Rectangle clientRect = ClientRectangle;

            _xInitialRange = GetInitialRange(_activeEnd);

			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
			{
				if (_activeEnd == ScaleEnd.Both)
				{
                    _xMiddle = clientRect.X + clientRect.Width / 2.0;
				}
				else if (_activeEnd == ScaleEnd.Low)
				{
                    // With only the low handle active, the thumb's rest high edge touches the high
                    // end of the control. The handle then starts at the control's middle.
                    _xMiddle = clientRect.X + clientRect.Width - _xInitialRange / 2;
				}
				else if (_activeEnd == ScaleEnd.High)
				{
                    // With only the high handle active, the rest low edge touches the low end of
                    // the control.
                    _xMiddle = clientRect.X + _xInitialRange / 2;
                }
			}
            else
            {
                if (_activeEnd == ScaleEnd.Both)
                {
                    _xMiddle = clientRect.Y + clientRect.Height / 2.0;
                }
                else if (_activeEnd == ScaleEnd.Low)
                {
                    _xMiddle = clientRect.Y + clientRect.Height - _xInitialRange / 2;
                }
                else if (_activeEnd == ScaleEnd.High)
                {
                    _xMiddle = clientRect.Y + _xInitialRange / 2;
                }
            }

			// Only single-handle layouts need a slope correction.
			if (_activeEnd == ScaleEnd.Both)
				_rangeMultiplier = 1;
			else
			{
				double initialRange = GetInitialRange(ScaleEnd.Both);
				double width;

				int resizeArrowSize = GetResizeArrowSize();

				if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
					width = clientRect.Width - 2 * resizeArrowSize - 2 * SystemInformation.HorizontalScrollBarArrowWidth;
				else
					width = clientRect.Height - 2 * resizeArrowSize - 2 * SystemInformation.VerticalScrollBarArrowHeight;

				double initRange;

				if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                    initRange = clientRect.Width - resizeArrowSize;
				else
					initRange = clientRect.Height - resizeArrowSize;


				// Ratio of this layout's rest length per usable length to the two-handle ratio.
				// Example: 300 px, 17 px arrows, 1 px border, handle 29: (150 / 271) / (59 / 208)
				// ≈ 0.5535 / 0.2837 ≈ 1.95.
				_rangeMultiplier = (_xInitialRange / initRange) / (initialRange / width);
			}
		}

		/// <summary>
		/// Layout data must come before the coefficients that read it. The offset and relative
		/// range are reset before CalcScrollPositions, which may overwrite them for a press in
		/// progress.
		/// </summary>
		private void InitInitialValues(bool bothEnds, int pos)
		{
			InitXMiddleNInitialRange();

			// update coefficients
			CalcCoefficients();
			_lastScrollPosition = 0;
			_relativeRange = new Range(-0.5, 0.5);

			CalcScrollPositions(bothEnds, pos);
		}

		/// <summary>
		/// Takes an absolute offset and reports only its change since the last call. For example,
		/// last 0.2 and pos 0.5 report +0.3 when horizontal and -0.3 when vertical. Both branches
		/// leave _lastScrollPosition equal to pos.
		/// </summary>
		private void ScrollTo(double pos)
		{
			double dif = pos - _lastScrollPosition;
				
			if(_scrollDirection == TAIU.ScrollDirection.Vertical)
				dif = -dif;

			OnScroll(new ScaleScrollEventArgs(dif));

			if(_scrollDirection == TAIU.ScrollDirection.Horizontal)
				_lastScrollPosition += dif;
			else
				_lastScrollPosition -= dif;
		}
			
		#endregion

		#region Drawing

        /// <summary>
        /// Draws nStripes grip stripes 4 px apart: a light line at offset 4i and dark lines at 4i +
        /// 1 and 4i + 2. size is the line length across the axis.
        /// </summary>
        private void DrawStripes(Graphics g, int x, int y, int size, int nStripes)
        {
            for (int i = 0; i < nStripes; i++)
            {
                if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                    g.DrawLine(SystemPens.ControlLightLight, x + i * 4, y, x + i * 4, y + size);
                else
                    g.DrawLine(SystemPens.ControlLightLight, x, y + i * 4, x + size, y + i * 4);
            }
            for (int i = 0; i < nStripes; i++)
            {
                if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
                {
                    g.DrawLine(SystemPens.ControlDark, x + i * 4 + 1, y, x + i * 4 + 1, y + size);
                    g.DrawLine(SystemPens.ControlDark, x + i * 4 + 2, y, x + i * 4 + 2, y + size);
                }
                else
                {
                    g.DrawLine(SystemPens.ControlDark, x, y + i * 4 + 1, x + size, y + i * 4 + 1);
                    g.DrawLine(SystemPens.ControlDark, x, y + i * 4 + 2, x + size, y + i * 4 + 2);
                }
            }

        }

		/// <summary>
		/// A rectangle of exactly the system scroll-arrow size gets the standard scroll button. Any
		/// other size gets a plain button with a filled triangle drawn over it.
		/// </summary>
		private void DrawArrow(Graphics g, Rectangle rect, ArrowDirection arrow, bool pressed)
		{
			bool stdSize;
			int horizontalScrollBarArrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
			int horizontalScrollBarHeight = SystemInformation.HorizontalScrollBarHeight;
			// The vertical check compares against the vertical scroll bar width and arrow height.
			int verticalScrollBarArrowWidth = SystemInformation.VerticalScrollBarWidth;
			int verticalScrollBarArrowHeight = SystemInformation.VerticalScrollBarArrowHeight;
            Size borderSize = SystemInformation.BorderSize;
            int xBorderWidth = borderSize.Width;
            int yBorderWidth = borderSize.Height;

			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
				stdSize = (horizontalScrollBarArrowWidth == rect.Width) && (horizontalScrollBarHeight == rect.Height);
			else
				stdSize = (verticalScrollBarArrowWidth == rect.Width) && (verticalScrollBarArrowHeight == rect.Height);

			if (stdSize)
			{
				ScrollButton b = ScrollButton.Up;
				switch (arrow)
				{
					case ArrowDirection.Left:
						b = ScrollButton.Left;
						break;
					case ArrowDirection.Right:
						b = ScrollButton.Right;
						break;
					case ArrowDirection.Up:
						b = ScrollButton.Up;
						break;
					case ArrowDirection.Down:
						b = ScrollButton.Down;
						break;
					default:
						break;
				}
				ControlPaint.DrawScrollButton(g, rect, b, pressed ? ButtonState.Flat : ButtonState.Normal);
			}
			else
			{
				// draw button
				ControlPaint.DrawButton(g, rect, pressed ? ButtonState.Pushed : ButtonState.Normal);

				// Deflates by the border so the triangle is measured inside the button bevel.
				rect.Inflate(-xBorderWidth, -yBorderWidth);
				int size;

                // The triangle is sized from the rectangle's extent across the arrow's direction.
                if ((arrow == ArrowDirection.Left) || (arrow == ArrowDirection.Right))
                    size = rect.Height;
                else
				    size = rect.Width;
                int arrowSize = CalcArrowSize(size);

				
                Point[] points = new Point[3];
				switch (arrow)
				{
					case ArrowDirection.Left:
                        // Example for Left with the deflated rect at X = 10, Y = 10, Height = 15:
                        // size 15, arrowSize 5, back 7. The points are (17, 11), (12, 16) and (17,
                        // 21): the base is at x = 17 and the tip points left.
                        points[0] = new Point(rect.X + CalcArrowBack(size), rect.Y + (rect.Height / 2) - arrowSize - 1);
					    points[1] = new Point(points[0].X - arrowSize, points[0].Y + arrowSize);
					    points[2] = new Point(points[0].X, points[0].Y + 2 * arrowSize);
					    break;
					case ArrowDirection.Right:
                        points[0] = new Point(rect.Right - CalcArrowBack(size), rect.Y + (rect.Height / 2) - arrowSize - 1);
					    points[1] = new Point(points[0].X + arrowSize, points[0].Y + arrowSize);
					    points[2] = new Point(points[0].X, points[0].Y + 2 * arrowSize);
					    break;
					case ArrowDirection.Up:
                        points[0] = new Point(rect.X + rect.Width / 2 - arrowSize - 1, rect.Y + CalcArrowBack(size));
					    points[1] = new Point(points[0].X + arrowSize, points[0].Y - arrowSize);
					    points[2] = new Point(points[0].X + 2 * arrowSize, points[0].Y);
					    break;
					case ArrowDirection.Down:
                        points[0] = new Point(rect.X + rect.Width / 2 - arrowSize - 1, rect.Bottom - CalcArrowBack(size));
					    points[1] = new Point(points[0].X + arrowSize, points[0].Y + arrowSize);
					    points[2] = new Point(points[0].X + 2 * arrowSize, points[0].Y);
					    break;
				}
                // A pressed arrow shifts the triangle 1 px down and right, in step with the pushed
                // button face.
                if (pressed)
				{
					for (int it = 0; it < 3; it++) {
                        points[it].X += 1;
                        points[it].Y += 1;
					}
				}
				g.FillPolygon(SystemBrushes.ControlText, points);
				rect.Inflate(xBorderWidth, yBorderWidth);

			}
		}

		/// <summary>
		/// Fills the thumb between the two handles as a raised button. With both ends active it
		/// adds a centred framed grip 24 px long (four 4 px stripes × 1.5), but only if the thumb
		/// is longer than that.
		/// </summary>
		private void DrawScrollBox(Graphics g, Rectangle clientRect)
        {
			Rectangle rect = new Rectangle();
			int center, height;
            Size borderSize = SystemInformation.BorderSize;
            int xBorderWidth = borderSize.Width;
            int yBorderWidth = borderSize.Height;

			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
			{
                rect.X = _scrollerPositions.LowResizeArrowEnd;
				rect.Y = clientRect.Y;
                rect.Width = _scrollerPositions.HighResizeArrowStart - rect.X;
				rect.Height = clientRect.Height;

				height = rect.Width - xBorderWidth;
				center = rect.X + rect.Width / 2;
			}
			else
			{
                rect.X = clientRect.X;
				rect.Y = _scrollerPositions.LowResizeArrowEnd;
				rect.Width = clientRect.Width;
                rect.Height = _scrollerPositions.HighResizeArrowStart - rect.Y;

				height = rect.Height - yBorderWidth;
				center = rect.Y + rect.Height / 2;
			}

			ControlPaint.DrawButton(g, rect, ButtonState.Normal);

			if (_activeEnd == ScaleEnd.Both)
			{
				int stripeSize = GetStripeSize(4);
				int stripesSize = 3 * stripeSize / 2;

				if (height > stripesSize)
				{
					int th = stripesSize / 2;
					if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
					{
						// Insets by the border across the axis so the grip frame sits inside the
						// button bevel.
						rect.Inflate(0, -yBorderWidth);
			
						g.DrawLine(SystemPens.ControlLightLight, center - th, rect.Bottom - 1, center - th, rect.Y);
						g.DrawLine(SystemPens.ControlLightLight, center - th, rect.Y, center + th, rect.Y);
						g.DrawLine(SystemPens.ControlDark, center - th, rect.Bottom - 1, center + th, rect.Bottom - 1);
                        g.DrawLine(SystemPens.ControlDark, center + th, rect.Bottom - 1, center + th, rect.Y);
                        g.DrawLine(SystemPens.ControlDark, center + th + 1, rect.Y, center + th + 1, rect.Bottom);

                        DrawStripes(g, center - stripeSize / 2 + 1, rect.Y + 1, rect.Height - 2, 4);
					}
					else
					{
						rect.Inflate(-xBorderWidth, 0);
						g.DrawLine(SystemPens.ControlLightLight, rect.Right - 1, center - th, rect.X, center - th);
						g.DrawLine(SystemPens.ControlLightLight, rect.X, center - th, rect.X, center + th);
						g.DrawLine(SystemPens.ControlDark, rect.Right - 1, center - th, rect.Right - 1, center + th);
						g.DrawLine(SystemPens.ControlDark, rect.Right - 1, center + th, rect.X, center + th);
                        g.DrawLine(SystemPens.ControlDark, rect.X, center + th + 1, rect.Right, center + th + 1);
                        DrawStripes(g, rect.X + 1, center - stripeSize / 2 + 1, rect.Width - 2, 4);
					}
				}
			}
		}


		/// <summary>
		/// ScrollBarRenderer.IsSupported is false when visual styles are off, and then the classic
		/// GDI painter is used.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (ScrollBarRenderer.IsSupported)
				OnPaintNew(e);
			else
				OnPaintOld(e);
		}

		/// <summary>
		/// Draws the thumb with Graphics first and then fills the shafts through the raw HDC. The
		/// HDC must be released before Graphics draws again. The brush is created once per paint
		/// and deleted at the end.
		/// </summary>
		protected void OnPaintOld(PaintEventArgs e)
		{
			Rectangle clientRect = ClientRectangle;
			int horizontalScrollBarArrowWidth = SystemInformation.HorizontalScrollBarArrowWidth;
			int verticalScrollBarArrowHeight = SystemInformation.VerticalScrollBarArrowHeight;
            Size borderSize = SystemInformation.BorderSize;
            int xBorderWidth = borderSize.Width;
            int yBorderWidth = borderSize.Height;
			Graphics g = e.Graphics;
			DrawScrollBox(g, clientRect);
			IntPtr brush = TAIW.Gdi.CreateSolidBrush(TAIW.Gdi.RGB(SystemColors.ScrollBar));
			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
			{
				IntPtr hdc = g.GetHdc();
				IntPtr hOld = TAIW.Gdi.SelectObject(hdc, brush);
                // Fills the low shaft from the end arrow to the low handle with the scroll bar
                // colour. A held shaft gets a second pass with the inverting raster operation.
                TAIW.Gdi.PatBlt(hdc, _scrollerPositions.LowArrowEnd, clientRect.Y, _scrollerPositions.LowResizeArrowStart - _scrollerPositions.LowArrowEnd, clientRect.Height, PatCopy);
				if (_pressedPart == ScrollerPart.LowShaft)
                    TAIW.Gdi.PatBlt(hdc, _scrollerPositions.LowArrowEnd, clientRect.Y, _scrollerPositions.LowResizeArrowStart - _scrollerPositions.LowArrowEnd, clientRect.Height, DstInvert);
                TAIW.Gdi.PatBlt(hdc, _scrollerPositions.HighResizeArrowEnd, clientRect.Y, _scrollerPositions.HighArrowStart - _scrollerPositions.HighResizeArrowEnd, clientRect.Height, PatCopy);
				if (_pressedPart == ScrollerPart.HighShaft)
                    TAIW.Gdi.PatBlt(hdc, _scrollerPositions.HighResizeArrowEnd, clientRect.Y, _scrollerPositions.HighArrowStart - _scrollerPositions.HighResizeArrowEnd, clientRect.Height, DstInvert);
				// The previous object is reselected before the HDC is released.
				TAIW.Gdi.SelectObject(hdc, hOld);
				g.ReleaseHdc(hdc);

				Rectangle rect = new Rectangle(_scrollerPositions.LowArrowStart, clientRect.Y, _scrollerPositions.LowArrowEnd - _scrollerPositions.LowArrowStart, clientRect.Height);
				// End arrows have zero width in single-handle layouts and are skipped.
				if (rect.Width>0)
				{
					DrawArrow(g, rect, ArrowDirection.Left, _pressedPart == ScrollerPart.LowArrow);
				}

                rect.X = _scrollerPositions.HighArrowStart;
                rect.Width = _scrollerPositions.HighArrowEnd - _scrollerPositions.HighArrowStart;
                if (rect.Width>0)
				{
					DrawArrow(g, rect, ArrowDirection.Right, _pressedPart == ScrollerPart.HighArrow);
				}

                // Only handles with non-zero width are drawn, which matches the collapsed state
                // CalcScrollPositions produces.
                if(_scrollerPositions.LowResizeArrowStart != _scrollerPositions.LowResizeArrowEnd)
				{
                    rect.X = _scrollerPositions.LowResizeArrowStart;
                    rect.Width = _scrollerPositions.LowResizeArrowEnd - rect.X;
					DrawArrow(g, rect, ArrowDirection.Left, false);
                    // Centres the two-stripe grip between the triangle's base and the handle's
                    // inner edge. Example: start 100, end 129, arrow 17, so back = 8; (100 + 8 +
                    // 129) / 2 = 118, minus 4 gives 114.
                    int stripe = (_scrollerPositions.LowResizeArrowStart + CalcArrowBack(horizontalScrollBarArrowWidth) + _scrollerPositions.LowResizeArrowEnd)/2 - GetStripeSize(2) / 2;
                    DrawStripes(g, stripe, clientRect.Y + yBorderWidth + 1, clientRect.Height - 2 * yBorderWidth - 2, 2);
				}

                if (_scrollerPositions.HighResizeArrowStart != _scrollerPositions.HighResizeArrowEnd)
				{
                    rect.X = _scrollerPositions.HighResizeArrowStart;
                    rect.Width = _scrollerPositions.HighResizeArrowEnd - rect.X;
					DrawArrow(g, rect, ArrowDirection.Right, false);
                    // Mirror of the low handle: the grip is centred between the handle's inner
                    // start and its triangle base.
                    int stripe = (_scrollerPositions.HighResizeArrowStart + _scrollerPositions.HighResizeArrowEnd - CalcArrowBack(horizontalScrollBarArrowWidth))/2 - GetStripeSize(2) / 2;
                    DrawStripes(g, stripe, clientRect.Y + yBorderWidth + 1, clientRect.Height - 2 * yBorderWidth - 2, 2);
                }
            }
			else
			{
				IntPtr hdc = g.GetHdc();
				IntPtr hOld = TAIW.Gdi.SelectObject(hdc, brush);
				TAIW.Gdi.PatBlt(hdc, clientRect.X, _scrollerPositions.LowArrowEnd, clientRect.Width, _scrollerPositions.LowResizeArrowStart - _scrollerPositions.LowArrowEnd, PatCopy);
				if (_pressedPart == ScrollerPart.LowShaft)
                    TAIW.Gdi.PatBlt(hdc, clientRect.X, _scrollerPositions.LowArrowEnd, clientRect.Width, _scrollerPositions.LowResizeArrowStart - _scrollerPositions.LowArrowEnd, DstInvert);
                TAIW.Gdi.PatBlt(hdc, clientRect.X, _scrollerPositions.HighResizeArrowEnd, clientRect.Width, _scrollerPositions.HighArrowStart - _scrollerPositions.HighResizeArrowEnd, PatCopy);
				if (_pressedPart == ScrollerPart.HighShaft)
                    TAIW.Gdi.PatBlt(hdc, clientRect.X, _scrollerPositions.HighResizeArrowEnd, clientRect.Width, _scrollerPositions.HighArrowStart - _scrollerPositions.HighResizeArrowEnd, DstInvert);
				TAIW.Gdi.SelectObject(hdc, hOld);
				g.ReleaseHdc(hdc);

				Rectangle rect = new Rectangle(clientRect.X, _scrollerPositions.LowArrowStart, clientRect.Width, _scrollerPositions.LowArrowEnd - _scrollerPositions.LowArrowStart);
				DrawArrow(g, rect, ArrowDirection.Up, _pressedPart == ScrollerPart.LowArrow);
                rect.Y = _scrollerPositions.HighArrowStart;
				DrawArrow(g, rect, ArrowDirection.Down, _pressedPart == ScrollerPart.HighArrow);

                if (_scrollerPositions.LowResizeArrowStart != _scrollerPositions.LowResizeArrowEnd)
				{
                    rect.Y = _scrollerPositions.LowResizeArrowStart;
                    rect.Height = _scrollerPositions.LowResizeArrowEnd - rect.Y;
					DrawArrow(g, rect, ArrowDirection.Up, false);

                    // Vertical counterpart: the grip is placed between the triangle base and the
                    // handle's inner end along Y.
                    int stripe = (_scrollerPositions.LowResizeArrowStart + CalcArrowBack(verticalScrollBarArrowHeight) + _scrollerPositions.LowResizeArrowEnd)/2 - GetStripeSize(2) / 2;
                    DrawStripes(g, clientRect.X + xBorderWidth + 1, stripe, clientRect.Width - 2 * xBorderWidth - 2, 2);
				}

                if (_scrollerPositions.HighResizeArrowStart != _scrollerPositions.HighResizeArrowEnd)
				{
                    rect.Y = _scrollerPositions.HighResizeArrowStart;
                    rect.Height = _scrollerPositions.HighResizeArrowEnd - rect.Y;
					DrawArrow(g, rect, ArrowDirection.Down, false);

                    int stripe = (_scrollerPositions.HighResizeArrowStart + _scrollerPositions.HighResizeArrowEnd - CalcArrowBack(verticalScrollBarArrowHeight))/2 - GetStripeSize(2) / 2;
                    DrawStripes(g, clientRect.X + xBorderWidth + 1, stripe, clientRect.Width - 2 * xBorderWidth - 2, 2);
				}
			}
			TAIW.Gdi.DeleteObject(brush);
		}

        /// <summary>
        /// Hot when the cursor is over the rectangle and Pressed when the left button is also down.
        /// It reads the live cursor and buttons, not _pressedPart.
        /// </summary>
        private ScrollBarState GetStateFromMouse(Rectangle buttonRect)
        {
            ScrollBarState state = ScrollBarState.Normal;
            if(buttonRect.Contains(this.PointToClient(MousePosition)))
            {
                state = ScrollBarState.Hot;

                if(MouseButtons == MouseButtons.Left)
                    state = ScrollBarState.Pressed;
            }
            return state;
        }

		/// <summary>
		/// Draws the whole track first, then a pressed shaft area, the arrow buttons, the thumb and
		/// the two handles. Every state comes from the live cursor position and button state.
		/// </summary>
		protected void OnPaintNew(PaintEventArgs e)
		{
            Rectangle clientRect = ClientRectangle;
			Graphics g = e.Graphics;

            bool mouse = clientRect.Contains(this.PointToClient(MousePosition));

			if (_scrollDirection == TAIU.ScrollDirection.Horizontal)
			{
                ScrollBarRenderer.DrawRightHorizontalTrack(g, clientRect, mouse ? ScrollBarState.Hot : ScrollBarState.Normal);

                // The shaft areas take the control's height as the arrow length along the axis,
                // starting after the low arrow and ending before the high arrow.
                Rectangle resizeArrowRegionLeft = new Rectangle(new Point(clientRect.Height, clientRect.Y),
                    new Size(_scrollerPositions.LowResizeArrowStart - clientRect.Height, clientRect.Height));
                Rectangle resizeArrowRegionRight = new Rectangle(new Point(_scrollerPositions.HighResizeArrowEnd, clientRect.Y),
                    new Size(clientRect.Width - clientRect.Height - _scrollerPositions.HighResizeArrowEnd, clientRect.Height));

                bool mouseLeft = resizeArrowRegionLeft.Contains(this.PointToClient(MousePosition));
                bool mouseRight = resizeArrowRegionRight.Contains(this.PointToClient(MousePosition));
                bool mouseAnyPart = (MouseButtons == MouseButtons.Left) && (mouseLeft || mouseRight);

                if(mouseAnyPart)
                    if(mouseRight)
                        ScrollBarRenderer.DrawRightHorizontalTrack(g, resizeArrowRegionRight, ScrollBarState.Pressed);
                    else
                        ScrollBarRenderer.DrawLeftHorizontalTrack(g, resizeArrowRegionLeft, ScrollBarState.Pressed);

                
                Rectangle arrowLeftRect = new Rectangle(clientRect.X, clientRect.Y, SystemInformation.HorizontalScrollBarArrowWidth, clientRect.Height);
                ScrollBarArrowButtonState arrowLeftState = arrowLeftRect.Contains(this.PointToClient(MousePosition)) ? MouseButtons == MouseButtons.Left ? ScrollBarArrowButtonState.LeftPressed : ScrollBarArrowButtonState.LeftHot : ScrollBarArrowButtonState.LeftNormal;
                ScrollBarRenderer.DrawArrowButton(g, arrowLeftRect, arrowLeftState);

                Rectangle arrowRightRect = new Rectangle(clientRect.Width - SystemInformation.HorizontalScrollBarArrowWidth, clientRect.Y, SystemInformation.HorizontalScrollBarArrowWidth, clientRect.Height);
                ScrollBarArrowButtonState arrowRightState = arrowRightRect.Contains(this.PointToClient(MousePosition)) ? MouseButtons == MouseButtons.Left ? ScrollBarArrowButtonState.RightPressed : ScrollBarArrowButtonState.RightHot : ScrollBarArrowButtonState.RightNormal;
                ScrollBarRenderer.DrawArrowButton(g, arrowRightRect, arrowRightState);

                Rectangle scrollBoxRect = new Rectangle(new Point(_scrollerPositions.LowResizeArrowEnd, clientRect.Y), 
                    new Size(_scrollerPositions.HighResizeArrowStart - _scrollerPositions.LowResizeArrowEnd, clientRect.Height));
                // Grows the thumb 1 px along the axis on each side so it overlaps the handles.
                scrollBoxRect.Inflate(1, 0);
                ScrollBarRenderer.DrawHorizontalThumb(g, scrollBoxRect, GetStateFromMouse(scrollBoxRect));

                // Adds a second thumb piece as long as the low handle, centred in the thumb and
                // drawn in the thumb's state.
                int scrollArrowSize = _scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart;
                Rectangle scrollBoxRectUnerpart = new Rectangle(new Point(scrollBoxRect.X + scrollBoxRect.Width/2 - scrollArrowSize /2, clientRect.Y),
                    new Size(scrollArrowSize, clientRect.Height));

                ScrollBarRenderer.DrawHorizontalThumb(g, scrollBoxRectUnerpart, GetStateFromMouse(scrollBoxRect));

                ScrollBarRenderer.DrawHorizontalThumbGrip(g, scrollBoxRect, GetStateFromMouse(scrollBoxRect));


                // Half a handle's length; the grip covers each handle's inner half, next to the
                // thumb.
                int scrollArrowSize2 = (_scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart)/2;
                Rectangle scrollBoxLeftResizeArrow = new Rectangle(new Point(_scrollerPositions.LowResizeArrowStart, clientRect.Y),
                    new Size(_scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart, clientRect.Height));
                ScrollBarRenderer.DrawHorizontalThumb(g, scrollBoxLeftResizeArrow, GetStateFromMouse(scrollBoxLeftResizeArrow));
                ScrollBarRenderer.DrawHorizontalThumbGrip(g, new Rectangle(scrollBoxLeftResizeArrow.X + scrollArrowSize2, clientRect.Y, 
                    scrollBoxLeftResizeArrow.Width - scrollArrowSize2, clientRect.Height), GetStateFromMouse(scrollBoxLeftResizeArrow));

                Rectangle scrollBoxRightResizeArrow = new Rectangle(new Point(_scrollerPositions.HighResizeArrowStart, clientRect.Y),
                    new Size(_scrollerPositions.HighResizeArrowEnd - _scrollerPositions.HighResizeArrowStart, clientRect.Height));
                ScrollBarRenderer.DrawHorizontalThumb(g, scrollBoxRightResizeArrow, GetStateFromMouse(scrollBoxRightResizeArrow));
                ScrollBarRenderer.DrawHorizontalThumbGrip(g,
                    new Rectangle(scrollBoxRightResizeArrow.X, clientRect.Y, scrollBoxRightResizeArrow.Width - scrollArrowSize2, clientRect.Height), GetStateFromMouse(scrollBoxRightResizeArrow));

            }
            else
            {
                // In the vertical layout the track is always drawn in the Normal state.
                ScrollBarRenderer.DrawLowerVerticalTrack(g, clientRect, ScrollBarState.Normal);

                // The shaft areas take the control's width as the arrow length along Y.
                Rectangle resizeArrowRegionUpper = new Rectangle(new Point(clientRect.X, clientRect.Width), 
                    new Size(clientRect.Width, _scrollerPositions.LowResizeArrowStart - clientRect.Width));
                Rectangle resizeArrowRegionLower = new Rectangle(new Point(clientRect.X, _scrollerPositions.HighResizeArrowEnd),
                    new Size(clientRect.Width, clientRect.Height - clientRect.Width - _scrollerPositions.HighResizeArrowEnd));

                bool mouseUpper = resizeArrowRegionUpper.Contains(this.PointToClient(MousePosition));
                bool mouseLower = resizeArrowRegionLower.Contains(this.PointToClient(MousePosition));
                bool mouseAnyPart = (MouseButtons == MouseButtons.Left) && (mouseUpper || mouseLower);

                if(mouseAnyPart)
                    if(mouseUpper)
                        ScrollBarRenderer.DrawUpperVerticalTrack(g, resizeArrowRegionUpper, ScrollBarState.Pressed);
                    else
                        ScrollBarRenderer.DrawLowerVerticalTrack(g, resizeArrowRegionLower, ScrollBarState.Pressed);

                Rectangle arrowUpperRect = new Rectangle(clientRect.X, clientRect.Y, clientRect.Width, SystemInformation.VerticalScrollBarArrowHeight);
                ScrollBarArrowButtonState arrowLeftState = arrowUpperRect.Contains(this.PointToClient(MousePosition)) ? MouseButtons == MouseButtons.Left ? ScrollBarArrowButtonState.UpPressed : ScrollBarArrowButtonState.UpHot : ScrollBarArrowButtonState.UpNormal;
                ScrollBarRenderer.DrawArrowButton(g, arrowUpperRect, arrowLeftState);


                Rectangle arrowDownRect = new Rectangle(clientRect.X, clientRect.Height - SystemInformation.VerticalScrollBarArrowHeight, clientRect.Width, SystemInformation.VerticalScrollBarArrowHeight);
                ScrollBarArrowButtonState arrowDownState = arrowDownRect.Contains(this.PointToClient(MousePosition)) ? MouseButtons == MouseButtons.Left ? ScrollBarArrowButtonState.DownPressed : ScrollBarArrowButtonState.DownHot : ScrollBarArrowButtonState.DownNormal;
                ScrollBarRenderer.DrawArrowButton(g, arrowDownRect, arrowDownState);

                Rectangle scrollBoxRect = new Rectangle(new Point(clientRect.X, _scrollerPositions.LowResizeArrowEnd),
                    new Size(clientRect.Width, _scrollerPositions.HighResizeArrowStart - _scrollerPositions.LowResizeArrowEnd));
                scrollBoxRect.Inflate(0, 1);
                ScrollBarRenderer.DrawVerticalThumb(g, scrollBoxRect, GetStateFromMouse(scrollBoxRect));
                int scrollArrowSize = _scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart;
                Rectangle scrollBoxRectUnerpart = new Rectangle(new Point(clientRect.X,
                    scrollBoxRect.Y + scrollBoxRect.Height/2 - scrollArrowSize /2),
                    new Size(clientRect.Width, scrollArrowSize));
                ScrollBarRenderer.DrawVerticalThumb(g, scrollBoxRectUnerpart, GetStateFromMouse(scrollBoxRect));

                ScrollBarRenderer.DrawVerticalThumbGrip(g, scrollBoxRect, GetStateFromMouse(scrollBoxRect));

                int scrollArrowSize2 = (_scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart)/2;
                Rectangle scrollBoxLowerResizeArrow = new Rectangle(new Point(clientRect.X, _scrollerPositions.LowResizeArrowStart),
                    new Size(clientRect.Width, _scrollerPositions.LowResizeArrowEnd - _scrollerPositions.LowResizeArrowStart));
                ScrollBarRenderer.DrawVerticalThumb(g, scrollBoxLowerResizeArrow, GetStateFromMouse(scrollBoxLowerResizeArrow));
                // The low handle's grip starts halfway down the handle, on its inner side.
                ScrollBarRenderer.DrawVerticalThumbGrip(g, new Rectangle(scrollBoxLowerResizeArrow.X, 
                    scrollBoxLowerResizeArrow.Y + scrollArrowSize2,
                    scrollBoxLowerResizeArrow.Width, scrollBoxLowerResizeArrow.Height - scrollArrowSize2), GetStateFromMouse(scrollBoxLowerResizeArrow));

                Rectangle scrollBoxUpperResizeArrow = new Rectangle(new Point(clientRect.X, _scrollerPositions.HighResizeArrowStart),
                    new Size(clientRect.Width, _scrollerPositions.HighResizeArrowEnd - _scrollerPositions.HighResizeArrowStart));
                ScrollBarRenderer.DrawVerticalThumb(g, scrollBoxUpperResizeArrow, GetStateFromMouse(scrollBoxUpperResizeArrow));
                // The high handle's grip covers its upper part, next to the thumb.
                ScrollBarRenderer.DrawVerticalThumbGrip(g,
                    new Rectangle(scrollBoxUpperResizeArrow.X, scrollBoxUpperResizeArrow.Y, scrollBoxUpperResizeArrow.Width, scrollBoxUpperResizeArrow.Height - scrollArrowSize2), GetStateFromMouse(scrollBoxUpperResizeArrow));


            }
		}
			
		#endregion

		#region Mouse &keyboard

		/// <summary>
		/// After a 500 ms hold, computes the total offset since the wait ended. For arrows that is
		/// 0.001 per ms plus 0.05; for shafts, 0.02 per ms plus 1. Low-side parts negate it, and
		/// ScrollTo turns it into a per-tick change. Example: an arrow held 1500 ms gives 1000 ×
		/// 0.001 + 0.05 = 1.05.
		/// </summary>
		protected void timer_timer(object sender, EventArgs e)
		{
			switch (_pressedPart)
			{
				case ScrollerPart.LowArrow:
				case ScrollerPart.LowShaft:
				case ScrollerPart.HighShaft:
				case ScrollerPart.HighArrow:
                    int t = Environment.TickCount;
                    // Environment.TickCount is read fresh on each tick, so the step grows linearly
                    // with hold time.
                    t -= _arrowScrollStartTickCount + ArrowScrollStartWaitTime;
                    if (t > 0)
                    {
                        double speed;
                        double step;
                        if (_pressedPart == ScrollerPart.LowArrow ||
                            _pressedPart == ScrollerPart.HighArrow)
                        {
                            speed = ArrowScrollSpeed;
                            step = ArrowFirstScrollStep;

                        }
                        else
                        {
                            speed = ShaftScrollSpeed;
                            step = 1;
                        }
                        double dif = t * speed + step;
					    if ((_pressedPart == ScrollerPart.LowArrow) || (_pressedPart == ScrollerPart.LowShaft))
						    dif = -dif;
					    ScrollTo(dif);
				    }
                    break;
			}
		}

		/// <summary>
		/// Hover highlighting needs a repaint on every move; layout and events change only while a
		/// part is held.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Invalidate(true);
			// Subtracts the grab offset so the grabbed point of the part, not its reference edge,
			// follows the pointer.
			int pos = ((_scrollDirection == TAIU.ScrollDirection.Horizontal) ? e.X : e.Y) - _mouseScrollOffset;

			if (_pressedPart != ScrollerPart.None)
			{
				// Holding Shift resizes symmetrically only when both ends are active.
				CalcScrollPositions(ModifierKeys == Keys.Shift && _activeEnd == ScaleEnd.Both, pos);

				OnManualScaling(new ManualScaleEventArgs(_scaledScrollEnd));

				switch (_pressedPart)
				{
					case ScrollerPart.ScrollBox:
						// Repaints synchronously before raising Scroll so the moved thumb appears
						// before handlers run.
						Invalidate();
						Update();
						ScrollTo(_tMiddle);
						break;

					case ScrollerPart.LowResizeArrow:
                        // Shift may be pressed or released mid-drag; the scaled end follows it on
                        // each move.
                        _scaledScrollEnd = ModifierKeys == Keys.Shift ? ScaleEnd.Both : ScaleEnd.Low;
						OnRelativeRangeChange(new RangeChangeEventArgs(_relativeRange));
						Invalidate();
						Update();
						break;

					case ScrollerPart.HighResizeArrow:
                        _scaledScrollEnd = ModifierKeys == Keys.Shift ? ScaleEnd.Both : ScaleEnd.High;
						OnRelativeRangeChange(new RangeChangeEventArgs(_relativeRange));
						Invalidate();
						Update();
						break;
				}
			}
			base.OnMouseMove (e);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected override void OnMouseLeave(EventArgs e)
		{
			Invalidate(true);
			base.OnMouseLeave(e);
		}


		/// <summary>
		/// Left presses do all the work here; other buttons only reach the base handler.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				int pos = (_scrollDirection == TAIU.ScrollDirection.Horizontal) ? e.X : e.Y;
				RetrievePressedPart(pos);

                // Defaults to Both; a handle press without Shift narrows it to that handle's end.
                _scaledScrollEnd = ScaleEnd.Both;

				switch (_pressedPart)
				{
					case ScrollerPart.ScrollBox:
						OnManualScaleBegin(new EventArgs());
						// The offset is measured from the rest centre, so the pointer minus the
						// offset starts at _xMiddle and the first thumb layout is centred at x ≈
						// 0.
						_mouseScrollOffset = (int)(pos - _xMiddle);
						break;
					case ScrollerPart.LowResizeArrow:
                        if (ModifierKeys != Keys.Shift)
                            _scaledScrollEnd = ScaleEnd.Low;

						OnManualScaleBegin(new EventArgs());
                        // The offset is measured from the handle's inner edge, which
                        // CalcScrollPositions moves to the adjusted pointer.
                        _mouseScrollOffset = pos - _scrollerPositions.LowResizeArrowEnd;
						OnResetRelativeRange(new EventArgs());
						break;
					case ScrollerPart.HighResizeArrow:
                        if (ModifierKeys != Keys.Shift)
                            _scaledScrollEnd = ScaleEnd.High;

						OnManualScaleBegin(new EventArgs());
                        _mouseScrollOffset = pos - _scrollerPositions.HighResizeArrowStart;
						OnResetRelativeRange(new EventArgs());
						break;
					case ScrollerPart.LowArrow:
						OnManualScaleBegin(new EventArgs());
						// Emits one step at once; timer_timer continues only after the 500 ms wait
						// measured from this tick count.
						ScrollTo(-ArrowFirstScrollStep);
						_arrowScrollStartTickCount = Environment.TickCount;
						break;
					case ScrollerPart.HighArrow:
						OnManualScaleBegin(new EventArgs());
						ScrollTo(ArrowFirstScrollStep);
						_arrowScrollStartTickCount = Environment.TickCount;
						break;
					case ScrollerPart.LowShaft:
						OnManualScaleBegin(new EventArgs());
						ScrollTo(-1);
						_arrowScrollStartTickCount = Environment.TickCount;
						break;
					case ScrollerPart.HighShaft:
						OnManualScaleBegin(new EventArgs());
						ScrollTo(1);
						_arrowScrollStartTickCount = Environment.TickCount;
						break;
				}
				
				// Rebuilds the layout for the press and resets _lastScrollPosition to 0. This
				// happens after any immediate arrow or shaft step.
				InitInitialValues(ModifierKeys == Keys.Shift && _activeEnd == ScaleEnd.Both, pos-_mouseScrollOffset);
				// to scroll fast
				StartTimer();
				Invalidate();
				Update();
			}
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Picks the first region whose upper bound exceeds pos. Zero-width regions can never
		/// match, and a pos equal to a bound falls into the next region.
		/// </summary>
		private void RetrievePressedPart(int pos)
		{
            if (pos < _scrollerPositions.LowArrowEnd)
                _pressedPart = ScrollerPart.LowArrow;
            else if (pos < _scrollerPositions.LowResizeArrowStart)
                _pressedPart = ScrollerPart.LowShaft;
            else if (pos < _scrollerPositions.LowResizeArrowEnd)
                _pressedPart = ScrollerPart.LowResizeArrow;
            else if (pos < _scrollerPositions.HighResizeArrowStart)
                _pressedPart = ScrollerPart.ScrollBox;
            else if (pos < _scrollerPositions.HighResizeArrowEnd)
                _pressedPart = ScrollerPart.HighResizeArrow;
            else if (pos < _scrollerPositions.HighArrowStart)
                _pressedPart = ScrollerPart.HighShaft;
            else
                _pressedPart = ScrollerPart.HighArrow;

			//Resize only
			if ((_activeEnd == ScaleEnd.Low) && (_pressedPart != ScrollerPart.LowResizeArrow))
				_pressedPart = ScrollerPart.None;
			// In single-handle layouts, a press anywhere except the active handle grabs nothing.
			if ((_activeEnd == ScaleEnd.High) && (_pressedPart != ScrollerPart.HighResizeArrow))
				_pressedPart = ScrollerPart.None;
		}

		/// <summary>
		/// Stops repeat scrolling, reports the end of scaling, and springs the thumb and handles
		/// back to rest. It then moves the cursor so it keeps its place on the grabbed part.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			StopTimer();
			ScrollerPart pressedPart = _pressedPart;
			// Cleared before the relayout so CalcScrollPositions uses the rest layout.
			_pressedPart = ScrollerPart.None;

			OnManualScaleEnd(new ManualScaleEventArgs(_scaledScrollEnd));
            
            InitInitialValues(false, 0);

			// Reads the cursor in screen coordinates through the interop wrapper, then converts it
			// to client coordinates.
			TAIW.POINT p = new TAIW.POINT();
			TAIW.User.GetCursorPos(p);
		
			Point pt = PointToClient(new Point((int)p.x, (int)p.y));

			int pp;
			if(_scrollDirection == TAIU.ScrollDirection.Horizontal)
				pp = pt.X;
			else
				pp = pt.Y;
			
	
			// For drags, the axis coordinate becomes the part's rest position plus the grab
			// offset. Arrow and shaft presses keep the current cursor position.
			switch(pressedPart)
			{
				case ScrollerPart.ScrollBox:
					// _xMiddle plus the offset reproduces the original press point on the rest
					// thumb.
					pp = (int)(_mouseScrollOffset + _xMiddle);
					break;
				case ScrollerPart.LowResizeArrow:
					pp = _mouseScrollOffset + _scrollerPositions.LowResizeArrowEnd;
					break;
				case ScrollerPart.HighResizeArrow:
					pp = _mouseScrollOffset + _scrollerPositions.HighResizeArrowStart;
					break;
			}

			if(_scrollDirection == TAIU.ScrollDirection.Horizontal)
				pt.X = pp;
			else
				pt.Y = pp;

			pt = PointToScreen(pt);
			
			// SetCursorPos takes screen coordinates, hence the PointToScreen conversion before it.
			TAIW.User.SetCursorPos(pt.X, pt.Y);

			Invalidate();
			Update();
			base.OnMouseUp(e);
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// The rest centre, length and handle positions all depend on the client size, so the
			// layout is rebuilt after the base resize handling.
			InitInitialValues(false, 0);
		}

		/// <summary>
		/// Delay before a held arrow or shaft starts repeating, measured with
		/// Environment.TickCount.
		/// </summary>
		private const int ArrowScrollStartWaitTime = 500; //in milliseconds
		private int _arrowScrollStartTickCount = 0;
		/// <summary>
		/// Arrow and shaft speeds are in scroll units per millisecond of hold time after the wait;
		/// the first step is added once.
		/// </summary>
		private const double ArrowFirstScrollStep = 0.05;
		private const double ArrowScrollSpeed = 0.001;
		private const double ShaftScrollSpeed = 0.02;


		#endregion
	}
}
