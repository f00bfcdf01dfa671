/*
 * Paints a horizontal gauge: translucent low, safe and high bands, an optional in-range band with
 * a center mark, a ticked scale, and a needle with the current value printed below it.
 * OnSizeChanged carves the client area into clip regions that both paint overrides rely on, and
 * the constructor triggers it before any painting. OnPaintBackground draws the frame, bands and
 * scale; OnPaint then draws the needle and value text, and skips them if background painting
 * threw. SetupViewSpace and SetupModelSpace stack transforms that map model values on x to pixels.
 * Most properties guard their fields with the shared _key lock, and color setters rebuild cached
 * pens or brushes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.Misc.CustomControls
{
    /// <summary>
    /// Subclasses can override the virtual Draw and Setup methods and the virtual range and value
    /// properties to change how the gauge is drawn.
    /// </summary>
    public class RangerControl : System.Windows.Forms.Control
    {

        /// <summary>
        /// Clip regions in client pixels, all null until the first size change. On each
        /// OnSizeChanged the old ones are disposed and new ones built. _upperRegion is the area
        /// above the value text, _frameRegion the ring of width FrameThickness around it,
        /// _rangeRegion the ring's interior, _viewRegion that interior narrowed by a further
        /// FrameThickness at left and right, and _indicatorTextRegion the strip below.
        /// </summary>
        Region _frameRegion;
        Region _upperRegion;
        Region _rangeRegion;
        Region _viewRegion;
        Region _indicatorTextRegion;

        /// <summary>
        /// One lock shared by the property accessors, size handling and both paint overrides;
        /// protected so derived classes can take the same lock. Setters that call other locked
        /// setters re-enter it, which Monitor allows on the same thread.
        /// </summary>
        protected object _key = new object();

        public RangerControl()
        {
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint and DoubleBuffer routes background and
            // foreground painting through one buffered paint pass; SupportsTransparentBackColor is
            // what allows ResetBackColor to assign Color.Transparent.
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            SuspendLayout();

            // Each Reset goes through its property setter, which is what creates the cached pens,
            // brushes and font. Those fields start null, so the drawing code and Dispose depend on
            // this sequence having run.
            ResetEnableOrigin();
            ResetEnableFidicuals();
            ResetBackColor();
            ResetIndicatorWidth();
            // The indicator font must exist before the Size assignment below. That size change
            // reaches OnSizeChanged, which measures text with IndicatorFont to size the value
            // strip.
            ResetIndicatorFont();
            Size = new Size(350, 130);
            // This resource text is what DrawInRangeText prints inside the in-range band.
            Text = Properties.Resources.RangerControl_InRange;
            ResetFont();
            ResetFrameColor();
            ResetLoColor();
            ResetHiColor();
            ResetSafeColor();
            ResetInRangeColor();
            ResetScaleColor();
            ResetLoNeedleColor();
            ResetHiNeedleColor();
            ResetSafeNeedleColor();
            ResetCurrentValueColor();
            ResetScaleLocation();
            ResetMinorTickHeight();
            ResetMajorTickHeight();
            ResetMinorTickIncrement();
            ResetMajorTickIncrement();
            ResetViewMin();
            ResetViewMax();
            ResetModelSafeMin();
            ResetModelSafeMax();
            // ShowInRange and ShowInRangeText default to false in their fields; these two resets
            // turn both on.
            ResetInRange();
            ResetInRangeText();
            ResetModelInRangeCenter();
            ResetModelInRangeTolerance();
            // The FrameThickness setter calls OnSizeChanged directly, so the regions are rebuilt
            // once more here.
            ResetFrameThickness();
            ResetUnits();
            // -20.8 is already a multiple of 0.05, so the rounding in the CurrentValue setter
            // leaves it as is.
            ResetCurrentValue();

            ResumeLayout(true);
        }

        /// <summary>
        /// DrawInRangeText reads Text during painting, so reads and writes take _key; Invalidate
        /// runs after the lock is released. The editor attribute lets the designer edit multi-line
        /// text.
        /// </summary>
        [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", "System.Drawing.Design.UITypeEditor")]
        public override string Text
        {
            get
            {
                lock (_key)
                {
                    return base.Text;
                }
            }
            set
            {
                lock (_key)
                {
                    base.Text = value;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Font is only used for the label inside the in-range band; the value under the needle
        /// uses IndicatorFont.
        /// </summary>
        public override void ResetFont()
        {
            Font = new Font("Arial", 9f, FontStyle.Bold);
        }

        /// <summary>
        /// Transparent relies on the SupportsTransparentBackColor style set in the constructor;
        /// base.OnPaintBackground then shows the parent's background behind the gauge.
        /// </summary>
        public override void ResetBackColor()
        {
            BackColor = Color.Transparent;
        }

        #region Debugging Flags

        /// <summary>
        /// The two debug flags are plain fields with no locking. OnPaintBackground draws them last,
        /// in view space, and adds model space only for the fiducial marks.
        /// </summary>
        bool _enableOrigin = false;
        [Description("Toggle origin for debugging/testing."), Category("CalroVex")]
        public bool EnableOrigin
        {
            get
            {
                return _enableOrigin;
            }
            set
            {
                _enableOrigin = value;
                Invalidate();
            }
        }
        public void ResetEnableOrigin()
        {
            EnableOrigin = false;
        }

        bool _enableFidicuals = false;
        [Description("Toggle fidicual marks for debugging/testing."), Category("CalroVex")]
        public bool EnableFidicuals
        {
            get
            {
                return _enableFidicuals;
            }
            set
            {
                _enableFidicuals = value;
                Invalidate();
            }
        }
        public void ResetEnableFidicuals()
        {
            EnableFidicuals = false;
        }

        #endregion Debugging Flags

        #region Colors and Brushes

        /// <summary>
        /// Cached brush for the frame ring. The setter disposes the brush it replaces before
        /// storing the new one and requests a repaint.
        /// </summary>
        Brush _frameBrush = null;
        Brush FrameBrush
        {
            get
            {
                lock (_key)
                {
                    return _frameBrush;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_frameBrush != null) _frameBrush.Dispose();
                    _frameBrush = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// An alpha of 20 out of 255 makes the frame a faint white wash over whatever shows through
        /// the transparent background.
        /// </summary>
        Color _frameColor = Color.FromArgb(20, 255, 255, 255);
        [Description("Color for painting the frame around the scale."), Category("CalroVex")]
        public Color FrameColor
        {
            get
            {
                lock (_key)
                {
                    return _frameColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _frameColor = value;
                    // Assigning through FrameBrush disposes the previous brush and re-enters _key
                    // on the same thread.
                    FrameBrush = new SolidBrush(_frameColor);
                }
            }
        }
        public void ResetFrameColor()
        {
            FrameColor = Color.FromArgb(20, 255, 255, 255);
        }

        Brush _loBrush = null;
        Brush LoBrush
        {
            get
            {
                lock (_key)
                {
                    return _loBrush;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_loBrush != null) _loBrush.Dispose();
                    _loBrush = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// LoBrush fills from the left clip edge up to ModelSafeMin. An alpha of 60 keeps the band
        /// translucent.
        /// </summary>
        Color _loColor = Color.FromArgb(60, 0, 84, 166);
        [Description("Color for low out-of-range region."), Category("CalroVex")]
        public Color LoColor
        {
            get
            {
                lock (_key)
                {
                    return _loColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _loColor = value;
                    LoBrush = new SolidBrush(_loColor);
                }
            }
        }
        public void ResetLoColor()
        {
            LoColor = Color.FromArgb(60, 0, 84, 166);
        }

        /// <summary>
        /// Used for the needle when CurrentValue is below ModelSafeMin, and for the in-range mark
        /// when ModelInRangeCenter is below it. Replacing it disposes the old pen.
        /// </summary>
        Pen _loPen = null;
        Pen LoPen
        {
            get
            {
                lock (_key)
                {
                    return _loPen;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_loPen != null) _loPen.Dispose();
                    _loPen = value;
                    Invalidate();
                }
            }
        }

        Color _loNeedleColor = Color.FromArgb(255, 77, 42, 255);
        [Description("Color for low out-of-range needle."), Category("CalroVex")]
        public Color LoNeedleColor
        {
            get
            {
                lock (_key)
                {
                    return _loNeedleColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _loNeedleColor = value;
                    // Width 0.1 is measured in world units of whatever transform is active when
                    // the pen draws.
                    LoPen = new Pen(_loNeedleColor)
                    {
                        Width = 0.1f,
                        Alignment = PenAlignment.Center
                    };
                }
            }
        }
        public void ResetLoNeedleColor()
        {
            LoNeedleColor = Color.FromArgb(255, 77, 42, 255);
        }

        /// <summary>
        /// HiBrush fills from ModelSafeMax to the right clip edge.
        /// </summary>
        Brush _hiBrush = null;
        Brush HiBrush
        {
            get
            {
                lock (_key)
                {
                    return _hiBrush;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_hiBrush != null) _hiBrush.Dispose();
                    _hiBrush = value;
                    Invalidate();
                }
            }
        }

        Color _hiColor = Color.FromArgb(60, 255, 0, 0);
        [Description("Color for high out-of-range region."), Category("CalroVex")]
        public Color HiColor
        {
            get
            {
                lock (_key)
                {
                    return _hiColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _hiColor = value;
                    HiBrush = new SolidBrush(_hiColor);
                }
            }
        }
        public void ResetHiColor()
        {
            HiColor = Color.FromArgb(60, 255, 0, 0);
        }

        /// <summary>
        /// Used for the needle when CurrentValue is above ModelSafeMax, and for the in-range mark
        /// when the band center is above it.
        /// </summary>
        Pen _hiPen = null;
        Pen HiPen
        {
            get
            {
                lock (_key)
                {
                    return _hiPen;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_hiPen != null) _hiPen.Dispose();
                    _hiPen = value;
                    Invalidate();
                }
            }
        }
        Color _hiNeedleColor = Color.FromArgb(255, 255, 61, 30);
        [Description("Color for high out-of-range needle."), Category("CalroVex")]
        public Color HiNeedleColor
        {
            get
            {
                lock (_key)
                {
                    return _hiNeedleColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _hiNeedleColor = value;
                    HiPen = new Pen(_hiNeedleColor)
                    {
                        Width = 0.1f,
                        Alignment = PenAlignment.Center
                    };
                }
            }
        }
        public void ResetHiNeedleColor()
        {
            HiNeedleColor = Color.FromArgb(255, 255, 61, 30);
        }

        /// <summary>
        /// SafeBrush covers ModelSafeMin to ModelSafeMax. SafePen is the default pen for both the
        /// needle and the mark, kept whenever the value lies in that closed interval.
        /// </summary>
        Brush _safeBrush = null;
        Brush SafeBrush
        {
            get
            {
                lock (_key)
                {
                    return _safeBrush;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_safeBrush != null) _safeBrush.Dispose();
                    _safeBrush = value;
                    Invalidate();
                }
            }
        }

        Color _safeColor = Color.FromArgb(60, 17, 162, 34);
        [Description("Color for safe region."), Category("CalroVex")]
        public Color SafeColor
        {
            get
            {
                lock (_key)
                {
                    return _safeColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _safeColor = value;
                    SafeBrush = new SolidBrush(_safeColor);
                }
            }
        }
        public void ResetSafeColor()
        {
            SafeColor = Color.FromArgb(60, 17, 162, 34);
        }

        Pen _safePen = null;
        Pen SafePen
        {
            get
            {
                lock (_key)
                {
                    return _safePen;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_safePen != null) _safePen.Dispose();
                    _safePen = value;
                    Invalidate();
                }
            }
        }

        Color _safeNeedleColor = Color.FromArgb(255, 0, 181, 0);
        [Description("Color for safe needle."), Category("CalroVex")]
        public Color SafeNeedleColor
        {
            get
            {
                lock (_key)
                {
                    return _safeNeedleColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _safeNeedleColor = value;
                    SafePen = new Pen(_safeNeedleColor)
                    {
                        Width = 0.1f,
                        Alignment = PenAlignment.Center
                    };
                }
            }
        }
        public void ResetSafeNeedleColor()
        {
            SafeNeedleColor = Color.FromArgb(255, 0, 181, 0);
        }

        /// <summary>
        /// Painted last by DrawRanges, so the center plus or minus tolerance band lies over
        /// whichever range band contains it.
        /// </summary>
        Brush _inRangeBrush = null;
        Brush InRangeBrush
        {
            get
            {
                lock (_key)
                {
                    return _inRangeBrush;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_inRangeBrush != null) _inRangeBrush.Dispose();
                    _inRangeBrush = value;
                    Invalidate();
                }
            }
        }

        Color _inRangeColor = Color.FromArgb(30, 255, 255, 255);
        [Description("Color for safe region."), Category("CalroVex")]
        public Color InRangeColor
        {
            get
            {
                lock (_key)
                {
                    return _inRangeColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _inRangeColor = value;
                    InRangeBrush = new SolidBrush(_inRangeColor);
                }
            }
        }
        public void ResetInRangeColor()
        {
            InRangeColor = Color.FromArgb(30, 255, 255, 255);
        }

        /// <summary>
        /// ScalePen draws the scale line and every tick.
        /// </summary>
        Pen _scalePen = null;
        Pen ScalePen
        {
            get
            {
                lock (_key)
                {
                    return _scalePen;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_scalePen != null) _scalePen.Dispose();
                    _scalePen = value;
                    Invalidate();
                }
            }
        }
        Color _scaleColor = Color.FromArgb(60, 255, 255, 255);
        [Description("Color for drawing scale."), Category("CalroVex")]
        public Color ScaleColor
        {
            get
            {
                lock (_key)
                {
                    return _scaleColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _scaleColor = value;
                    ScalePen = new Pen(_scaleColor)
                    {
                        Width = 0.1f,
                        Alignment = PenAlignment.Center
                    };
                }
            }
        }
        public void ResetScaleColor()
        {
            ScaleColor = Color.FromArgb(60, 255, 255, 255);
        }

        #endregion

        #region Drawing Parameters

        /// <summary>
        /// Fraction of the view clip height by which DrawScale moves the scale line away from the
        /// view center. View space has y pointing up, so the negative default moves the line down:
        /// in a 66-pixel-tall view, -0.3 gives -19.8, about 20 pixels below center.
        /// </summary>
        float _scaleLocation = -0.3f;
        [Description("y Location of scale. Range -0.5f to 0.5f.  0.0f is centered."), Category("CalroVex")]
        public float ScaleLocation
        {
            get
            {
                lock (_key)
                {
                    return _scaleLocation;
                }
            }
            set
            {
                lock (_key)
                {
                    _scaleLocation = value;
                }
                Invalidate();
            }
        }
        public void ResetScaleLocation()
        {
            ScaleLocation = -0.3f;
        }

        /// <summary>
        /// DrawTicks multiplies this by the view clip height and centers each tick on the scale
        /// line. In a 66-pixel view, 0.15 gives a 9.9-pixel tick reaching about 5 pixels above and
        /// 5 below the line.
        /// </summary>
        float _minorTickHeight = 0.15f;
        [Description("0.0 to 1.0 as percentage of view region height"), Category("CalroVex")]
        public float MinorTickHeight
        {
            get
            {
                lock (_key)
                {
                    return _minorTickHeight;
                }
            }
            set
            {
                lock (_key)
                {
                    _minorTickHeight = value;
                }
                Invalidate();
            }
        }
        public void ResetMinorTickHeight()
        {
            MinorTickHeight = 0.15f;
        }

        /// <summary>
        /// In a 66-pixel view, 0.3 gives major ticks 19.8 pixels long.
        /// </summary>
        float _majorTickHeight = 0.3f;
        [Description("0.0 to 1.0 as percentage of view region height"), Category("CalroVex")]
        public float MajorTickHeight
        {
            get
            {
                lock (_key)
                {
                    return _majorTickHeight;
                }
            }
            set
            {
                lock (_key)
                {
                    _majorTickHeight = value;
                }
                Invalidate();
            }
        }
        public void ResetMajorTickHeight()
        {
            MajorTickHeight = 0.3f;
        }

        /// <summary>
        /// Spacing of minor ticks in model units. Minor ticks within 0.01 of a major tick are not
        /// drawn, so with 10 and 100 the positions 0 and 100 are drawn once, as majors.
        /// </summary>
        float _minorTickIncrement = 10f;
        [Description("Increment of minor ticks."), Category("CalroVex")]
        public float MinorTickIncrement
        {
            get
            {
                lock (_key)
                {
                    return _minorTickIncrement;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    // The value is stored only when EqualishTo reports a difference. The flag
                    // carries that result out of the lock, so Invalidate is never called while
                    // _key is held.
                    if (!_minorTickIncrement.EqualishTo(value))
                    {
                        b = true;
                        _minorTickIncrement = value;
                    }
                }
                if (b) Invalidate();

            }
        }
        public void ResetMinorTickIncrement()
        {
            MinorTickIncrement = 10f;
        }

        /// <summary>
        /// Spacing of major ticks in model units. DrawTicks rounds each tick position to the
        /// nearest multiple of this value to decide whether a minor tick coincides with a major
        /// one.
        /// </summary>
        float _majorTickIncrement = 100f;
        [Description("Increment of major ticks."), Category("CalroVex")]
        public float MajorTickIncrement
        {
            get
            {
                lock (_key)
                {
                    return _majorTickIncrement;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_majorTickIncrement.EqualishTo(value))
                    {
                        b = true;
                        _majorTickIncrement = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetMajorTickIncrement()
        {
            MajorTickIncrement = 100f;
        }

        // Range
        float _viewMin = -25f;
        /// <summary>
        /// Left end of the model range. SetupModelSpace maps it to the left edge of the view bounds
        /// and divides by ViewMax minus ViewMin, so the two must differ.
        /// </summary>
        [Description("Minimum scale value."), Category("CalroVex")]
        public virtual float ViewMin
        {
            get
            {
                lock (_key)
                {
                    return _viewMin;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_viewMin.EqualishTo(value))
                    {
                        b = true;
                        _viewMin = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetViewMin()
        {
            ViewMin = -25f;
        }

        /// <summary>
        /// Right end of the model range, mapped to the right edge of the view bounds. Nothing here
        /// checks that it exceeds ViewMin.
        /// </summary>
        float _viewMax = 150f;
        [Description("Maximum scale value."), Category("CalroVex")]
        public virtual float ViewMax
        {
            get
            {
                lock (_key)
                {
                    return _viewMax;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_viewMax.EqualishTo(value))
                    {
                        b = true;
                        _viewMax = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetViewMax()
        {
            ViewMax = 150f;
        }

        /// <summary>
        /// Lower bound of the safe band. This setter invalidates on every assignment, with no
        /// EqualishTo check.
        /// </summary>
        float _modelSafeMin =  7f;
        [Description("Minimum safe range value."), Category("CalroVex")]
        public float ModelSafeMin
        {
            get
            {
                lock (_key)
                {
                    return _modelSafeMin;
                }
            }
            set
            {
                lock (_key)
                {
                    _modelSafeMin = value;
                }
                Invalidate();
            }
        }
        public void ResetModelSafeMin()
        {
            ModelSafeMin = 7f;
        }

        /// <summary>
        /// Values strictly greater than this select HiPen for the needle.
        /// </summary>
        float _modelSafeMax = 45f;
        [Description("Maximum safe range value."), Category("CalroVex")]
        public float ModelSafeMax
        {
            get
            {
                lock (_key)
                {
                    return _modelSafeMax;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_modelSafeMax.EqualishTo(value))
                    {
                        b = true;
                        _modelSafeMax = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetModelSafeMax()
        {
            ModelSafeMax = 45f;
        }

        /// <summary>
        /// The band is drawn from center minus tolerance to center plus tolerance; with the
        /// defaults 65 and 0.1 it spans 64.9 to 65.1.
        /// </summary>
        float _modelInRangeCenter = 65f;
        [Description("Center of the Equilibrating region"), Category("CalroVex")]
        public float ModelInRangeCenter
        {
            get
            {
                lock (_key)
                {
                    return _modelInRangeCenter;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_modelInRangeCenter.EqualishTo(value))
                    {
                        b = true;
                        _modelInRangeCenter = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetModelInRangeCenter()
        {
            ModelInRangeCenter = 65f;
        }

        /// <summary>
        /// Half-width of the in-range band in model units, so the band is twice this wide.
        /// </summary>
        float _modelInRangeTolerance = 0.1f;
        [Description("+/- Tolerance value, For example +/- 0.1 degC"), Category("CalroVex")]
        public float ModelInRangeTolerance
        {
            get
            {
                lock (_key)
                {
                    return _modelInRangeTolerance;
                }
            }
            set
            {
                bool b = false;
                lock (_key)
                {
                    if (!_modelInRangeTolerance.EqualishTo(value))
                    {
                        b = true;
                        _modelInRangeTolerance = value;
                    }
                }
                if (b) Invalidate();
            }
        }
        public void ResetModelInRangeTolerance()
        {
            ModelInRangeTolerance = 0.1f;
        }

        /// <summary>
        /// Pixel margin that OnSizeChanged applies twice: once on every side to cut the frame ring,
        /// then again at left and right to narrow the view region. The setter calls OnSizeChanged
        /// directly, so the regions take the new value without a real resize.
        /// </summary>
        int _frameThickness = 10;
        [Description("Thickness of frame around scale."), Category("CalroVex")]
        public int FrameThickness
        {
            get
            {
                lock (_key)
                {
                    return _frameThickness;
                }
            }
            set
            {
                lock (_key)
                {
                    _frameThickness = value;
                }
                OnSizeChanged(EventArgs.Empty);
                Invalidate();
            }
        }
        public void ResetFrameThickness()
        {
            FrameThickness = 10;
        }

        /// <summary>
        /// Width in pixels of the shaded needle body. DrawIndicator also uses it as the diameter of
        /// the rounded ends.
        /// </summary>
        float _indicatorWidth = 20f;
        [Description("Width of indicator in pixels."), Category("CalroVex")]
        public float IndicatorWidth
        {
            get
            {
                lock (_key)
                {
                    return _indicatorWidth;
                }
            }
            set
            {
                lock (_key)
                {
                    _indicatorWidth = value;
                }
                Invalidate();
            }
        }
        public void ResetIndicatorWidth()
        {
            IndicatorWidth = 20f;
        }

        /// <summary>
        /// OnSizeChanged measures this font to set the height of the value strip. A new font
        /// therefore changes the layout only at the next size change or FrameThickness assignment.
        /// The setter disposes the font it replaces.
        /// </summary>
        Font _indicatorFont = null;
        [Description("Font for displaying current value below indicator."), Category("CalroVex")]
        public Font IndicatorFont
        {
            get
            {
                lock (_key)
                {
                    return _indicatorFont;
                }
            }
            set
            {
                lock (_key)
                {
                    if (_indicatorFont != null) _indicatorFont.Dispose();
                    _indicatorFont = value;
                }
                Invalidate();
            }
        }
        public void ResetIndicatorFont()
        {
            IndicatorFont = new Font("Arial Narrow", 28f, FontStyle.Bold);
        }

        string _units = null;
        [Description("String to set displayed units of current value."), Category("CalroVex")]
        public string Units
        {
            get
            {
                lock ( _key ) { return _units; }
            }
            set
            {
                // The equality test reads _units outside the lock. An unchanged string returns
                // without a repaint.
                if (value == _units) return;
                lock (_key) { _units = value; }
                Invalidate();
            }
        }
        public void ResetUnits()
        {
            Units = "°C";
        }

        /// <summary>
        /// A NaN value makes OnPaint print the no-temperature message in place of the needle and
        /// value text.
        /// </summary>
        float _currentValue = -20.8f;
        [Description("Current displayed value."), Category("CalroVex")]
        public virtual float CurrentValue
        {
            get
            {
                lock (_key)
                {
                    return _currentValue;
                }
            }
            set
            {
                bool b1 = false;
                lock (_key)
                {
                    // NaN is kept as is so OnPaint can detect it. Other values snap to 0.05 steps:
                    // -20.83 gives floor(-416.6 + 0.5) = -417 steps, stored as -20.85.
                    float v = float.IsNaN(value) ? value : (float)Round(value, 5, 100);
                    // The rounded value is always stored, but a repaint is requested only when it
                    // differs from the previous one according to EqualishTo.
                    bool b = v.EqualishTo(_currentValue);
                    b1 = !b;
                    _currentValue = v;
                    
                }

                if (b1) Invalidate();
            }
        }
        public void ResetCurrentValue()
        {
            CurrentValue = -20.8f;
        }

        Color _currentValueColor = Color.White;
        [Description("Current value color."), Category("CalroVex")]
        public Color CurrentValueColor
        {
            get
            {
                lock (_key)
                {
                    return _currentValueColor;
                }
            }
            set
            {
                lock (_key)
                {
                    _currentValueColor = value;
                }
                Invalidate();
            }
        }
        public void ResetCurrentValueColor()
        {
            CurrentValueColor = Color.White;
        }

        /// <summary>
        /// Controls both the band and its center mark in DrawRanges. OnPaint draws the band label
        /// only when this and ShowInRangeText are both true. This property takes no lock.
        /// </summary>
        bool _showInRange = false;
        [Description("Toggle the in range region on/off."), Category("CalroVex")]
        public bool ShowInRange
        {
            get
            {
                return _showInRange;
            }
            set
            {
                if (!(_showInRange == value))
                {
                    _showInRange = value;
                    Invalidate();
                }
            }
        }
        public void ResetInRange()
        {
            ShowInRange = true;
        }

        bool _showInRangeText = false;
        [Description("Toggle the in range text on/off."), Category("CalroVex")]
        public bool ShowInRangeText
        {
            get
            {
                return _showInRangeText;
            }
            set
            {
                if (!(_showInRangeText == value))
                {
                    _showInRangeText = value;
                    Invalidate();
                }
            }
        }
        public void ResetInRangeText()
        {
            ShowInRangeText = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Snaps x to the nearest multiple of numerator/denominator, so 5 and 100 give a 0.05 step.
        /// For example, 23.48 gives 2348 / 5 = 469.6, which rounds to 470 steps, so the result
        /// is 23.50.
        /// </summary>
        double Round(double x, int numerator, int denominator)
        {
            // Adding 0.5 before Floor rounds halves upward toward positive infinity: 0.125 gives 3
            // steps (0.15), while -0.125 gives -2 steps (-0.10).
            long i = (long)Math.Floor(x * denominator / numerator + 0.5);
            
            return i * numerator / (double)denominator;
        }

        /// <summary>
        /// Rebuilds the clip regions from ClientRectangle while holding _key, the same lock the
        /// paint overrides take. For the default 350 by 130 size and a text height of, say, 44, the
        /// upper area is (0,0,350,86), the range region is (10,10,330,66) with a FrameThickness of
        /// 10, and the view region is (20,10,310,66).
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {

            ////
            // Request for new regions
            //
            lock (_key)
            {
                base.OnSizeChanged(e);

                // Reduce height of client rect by indicator textual value height
                // it is the dimension that belongs in the model space topside of the scale
                Rectangle exclusionRect = ClientRectangle;
                Size sz;
                using (Graphics measureGraphics = this.CreateGraphics())
                {
                    // Only the height of this sample string is used. It reserves one line of
                    // IndicatorFont below the gauge for the value text.
                    sz = measureGraphics.MeasureString("-1.2", IndicatorFont).ToSize();
                }
                exclusionRect.Height -= sz.Height;
                // DisposeRegions leaves the fields holding disposed regions, so every one of them
                // is reassigned below.
                DisposeRegions();
                _upperRegion = new Region(exclusionRect);

                // Setup frame and its boundaries
                _frameRegion = new Region(exclusionRect);

                // Client rectangle minus the upper area: the strip at the bottom that holds the
                // value text and the no-temperature message.
                _indicatorTextRegion = new Region(ClientRectangle);
                _indicatorTextRegion.Exclude(_frameRegion);

                // Remove frame
                exclusionRect.Inflate(-FrameThickness, -FrameThickness);
                // After shrinking by FrameThickness on every side, the interior becomes
                // _rangeRegion and is cut out of _frameRegion, which leaves the frame as a ring.
                _rangeRegion = new Region(exclusionRect);
                _frameRegion.Exclude(_rangeRegion);

                // Indicator needle extends one needle's height from frame by 1/2 width of needle.
                // Because it would crowd the top indicator textual value and possibly the
                // bottom of the frame
                exclusionRect.Inflate(-FrameThickness, 0);
                // Narrowed again only horizontally. The scale and the needle's travel stay one
                // more FrameThickness clear of the side frames, while the bands, clipped to
                // _rangeRegion, reach the frame.
                _viewRegion = new Region(exclusionRect);
            }
        }

        /// <summary>
        /// Disposes whichever regions exist without clearing the fields; both callers hold _key.
        /// </summary>
        private void DisposeRegions()
        {
            if (_upperRegion != null) _upperRegion.Dispose();
            if (_frameRegion != null) _frameRegion.Dispose();
            if (_indicatorTextRegion != null) _indicatorTextRegion.Dispose();
            if (_rangeRegion != null) _rangeRegion.Dispose();
            if (_viewRegion != null) _viewRegion.Dispose();
        }

        #endregion

        #region Control Paint overrides

        /// <summary>
        /// Draws the static parts of the gauge in two transformed passes. Each pass is bracketed by
        /// Save and Restore, so its transform and clip do not carry into the next pass. Any
        /// exception sets HasPaintException, which makes OnPaint skip the needle, and the first
        /// failure is also reported through MainAppNotify.
        /// </summary>
        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            try
            {
                // Cleared at the start of each pass, so a later successful background paint lets
                // OnPaint draw the needle again.
                HasPaintException = false;

                lock (_key)
                {
                    // Redraw control base background
                    base.OnPaintBackground(pevent);


                    Graphics g = pevent.Graphics;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.PixelOffsetMode = PixelOffsetMode.Half;

                    // Frame is divided into two parts
                    var graphicsState = g.Save();
                    try
                    {
                        // DrawFrame fills the whole client rectangle; this clip limits the fill to
                        // the ring.
                        g.Clip = _frameRegion;
                        // Part 1:  Just paint frame
                        DrawFrame(g);
                        // The bands are clipped to the range region but placed by transforms built
                        // from the view region bounds. The low and high bands run to the clip
                        // edges, so they also fill the strips between the view region and the
                        // frame.
                        g.Clip = _rangeRegion;
                        // Setup model space
                        SetupViewSpace(g, _viewRegion.GetBounds(g));
                        // View space must be set before model space. These transforms are
                        // prepended, so the shift and scale of model space act on points before
                        // the centering and y flip of view space.
                        SetupModelSpace(g, _viewRegion.GetBounds(g));
                        // and draw modal ranges
                        DrawRanges(g);
                    }
                    finally
                    {
                        g.Restore(graphicsState);
                    }
                    // Part 2
                    graphicsState = g.Save();
                    try
                    {
                        // The scale is clipped to the view region itself.
                        g.Clip = _viewRegion;
                        // Setup model space
                        SetupViewSpace(g, _viewRegion.GetBounds(g));
                        SetupModelSpace(g, _viewRegion.GetBounds(g));
                        // Draw frame and scale
                        DrawScale(g);
                    }
                    finally
                    {
                        g.Restore(graphicsState);
                    }

                    // Drawn after both restores, directly in view space: pixel units, origin at
                    // the view center, y pointing up.
                    g.Clip = _viewRegion;
                    SetupViewSpace(g, _viewRegion.GetBounds(g));
                    
                    // Draw debugging marks
                    if (EnableOrigin) DrawOrigin(g, 100);
                    if (EnableFidicuals)
                    {
                        SetupModelSpace(g, _viewRegion.GetBounds(g));
                        DrawFiducialMarks(g);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is traced, but the notification fires only once per control
                // instance.
                Trace.WriteLine("OnPaintBackground failed " + ex);

                if (!PaintBackgroundExceptionNotified)
                {
                    MainAppNotify.NotifyNoDialog( NotificationLevel.Minor, 10472,
                        "Failed to paint the RangerControl background", ex, false );

                    PaintBackgroundExceptionNotified = true;
                }

                HasPaintException = true;
            }
        }

        /// <summary>
        /// Set by OnPaintBackground when it fails and cleared at its start; OnPaint returns early
        /// while it is set.
        /// </summary>
        bool HasPaintException { get; set; }

        bool PaintExceptionNotified { get; set; }

        bool PaintBackgroundExceptionNotified { get; set; }

        /// <summary>
        /// Draws the moving parts: the optional band label, the needle and the value text. It
        /// relies on the regions and pens created during construction, and on OnPaintBackground
        /// having succeeded.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                lock (_key)
                {
                    base.OnPaint(pe);

                    // The background pass failed, so nothing more is painted over the incomplete
                    // gauge.
                    if (HasPaintException) { return; }

                    if (float.IsNaN(CurrentValue))
                    {
                        // Can't get reliable current temp.  Turn off.
                        PaintNoTemperatureSystem(pe.Graphics);
                        return;
                    }

                    Graphics g = pe.Graphics;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.PixelOffsetMode = PixelOffsetMode.Half;

                    // Convert standard view to model-space
                    PointF[] inRangePts;
                    var graphicsState = g.Save();
                    try
                    {
                        g.Clip = _viewRegion;
                        // Setup model space
                        SetupViewSpace(g, g.ClipBounds);
                        // SetupModelSpace uses only the width of the bounds, and the y flip of
                        // view space leaves the width unchanged. The clip bounds read after
                        // SetupViewSpace therefore give the same scale as the view region's
                        // bounds.
                        SetupModelSpace(g, g.ClipBounds);

                        // Compute indicator location:  clamp to range first
                        float value = Math.Min(Math.Max(CurrentValue, ViewMin), ViewMax);
                        // Point 0 is the needle position on the scale axis. Points 1 and 2 are the
                        // edges of the in-range band, and DrawInRangeText uses only their X.
                        inRangePts = new PointF[]
                        {
                        new PointF(value, 0),
                        new PointF(ModelInRangeCenter - ModelInRangeTolerance, g.ClipBounds.Top),
                        new PointF(ModelInRangeCenter + ModelInRangeTolerance, g.ClipBounds.Bottom)
                        };
                        // Converts the model points to pixel coordinates, so they stay usable
                        // after the transforms are restored. With the defaults and a 310-pixel
                        // view starting at x 20, value 7 maps to 20 + 155 + (7 + 25 - 87.5) ×
                        // 309.5 / 175 ≈ 76.8.
                        g.Transform.TransformPoints(inRangePts);

                        if (ShowInRange && ShowInRangeText) { DrawInRangeText(g, inRangePts[1], inRangePts[2]); }
                    }
                    finally
                    {
                        g.Restore(graphicsState);
                    }

                    graphicsState = g.Save();
                    try
                    {
                        // Draw Indicator needle
                        g.Clip = _upperRegion;
                        // Setup color of indicator needle and value color based on range of the indicator
                        Pen indicatorPen = SafePen;
                        // The comparison uses the unclamped value. A value equal to either safe
                        // bound keeps SafePen, so with the defaults 7 counts as safe and 6.95 as
                        // low.
                        if (CurrentValue < ModelSafeMin)
                        {
                            indicatorPen = LoPen;
                        }
                        else if (CurrentValue > ModelSafeMax)
                        {
                            indicatorPen = HiPen;
                        }
                        // The model transforms are removed here, so the pixel X from the
                        // transformed points applies directly. The clip keeps the needle out of
                        // the value strip.
                        DrawIndicator(g, inRangePts[0], indicatorPen);

                        g.Clip = _indicatorTextRegion;
                        // Draw current temperature on indicator needle
                        DrawIndicatorText(g, inRangePts[0]);
                    }
                    finally
                    {
                        g.Restore(graphicsState);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are traced each time and notified once, but unlike background
                // failures they do not set HasPaintException.
                Trace.WriteLine("Exception in OnPaintBackground " + ex);

                if (!PaintExceptionNotified)
                {
                    MainAppNotify.NotifyNoDialog( NotificationLevel.Minor, 10473,
                        "Failed to paint the RangerControl", ex, false );
                    
                    PaintExceptionNotified = true;
                }
            }
        }

        /// <summary>
        /// Sets the model range and the value in one call. Each setter still decides on its own
        /// repaint, and no check is made that the minimum lies below the maximum.
        /// </summary>
        public virtual void Initialize( float viewMin, float viewMax, float modelSafeMin, float modelSafeMax,
            float modelInRangeCenter, float modelInRangeTolerance, float currentValue )
        {
            SuspendLayout();

            ViewMin = viewMin;
            ViewMax = viewMax;
            ModelSafeMin = modelSafeMin;
            ModelSafeMax = modelSafeMax;
            ModelInRangeCenter = modelInRangeCenter;
            ModelInRangeTolerance = modelInRangeTolerance;
            CurrentValue = currentValue;

            ResumeLayout();
        }

        #endregion

        #region Drawing methods

        /// <summary>
        /// Fills the full client rectangle; both callers set a clip that limits it to the frame
        /// ring first.
        /// </summary>
        protected virtual void DrawFrame(Graphics g)
        {
            g.FillRectangle(FrameBrush, this.ClientRectangle);
        }

        /// <summary>
        /// Draws one vertical line across the clip height at the midpoint of x0 and x1, so 64.9 and
        /// 65.1 put the mark at 65.0.
        /// </summary>
        protected virtual void DrawInRangeMark(Graphics g, Brush brush, float x0, float x1, Pen pen)
        {
            RectangleF rect = g.ClipBounds;
            float norm = x0 + 0.5f * (x1 - x0);
            g.DrawLine(pen, norm, rect.Top, norm, rect.Bottom);
        }
        /// <summary>
        /// Fills x0 to x1 in model units over the full clip height. ClipBounds is read in the
        /// current world coordinates, so Top and Height span the clip whatever transform is active.
        /// </summary>
        protected virtual void DrawRange(Graphics g, Brush brush, float x0, float x1)
        {
            RectangleF rect = g.ClipBounds;

            // norm band extends full height
            RectangleF range = new RectangleF(x0, rect.Top, x1 - x0, rect.Height);
            g.FillRectangle(brush, range);
        }

        /// <summary>
        /// Draws three adjoining bands: low from the left clip edge to ModelSafeMin, safe up to
        /// ModelSafeMax, and high to the right clip edge. When ShowInRange is on, the band and its
        /// mark are drawn last.
        /// </summary>
        protected virtual void DrawRanges(Graphics g)
        {
            RectangleF rect = g.ClipBounds;
            DrawRange(g, LoBrush, rect.Left, ModelSafeMin);
            DrawRange(g, SafeBrush, ModelSafeMin, ModelSafeMax);
            DrawRange(g, HiBrush, ModelSafeMax, rect.Right);
            if (ShowInRange)
            {
                DrawRange(g, InRangeBrush, ModelInRangeCenter - ModelInRangeTolerance, ModelInRangeCenter + ModelInRangeTolerance);
                Pen p = SafePen;
                // The mark pen follows the band center. With the default center 65 above the
                // default ModelSafeMax of 45, the mark uses HiPen.
                if (ModelInRangeCenter < ModelSafeMin)
                {
                    p = LoPen;
                }
                else if (ModelInRangeCenter > ModelSafeMax)
                {
                    p = HiPen;
                }
                DrawInRangeMark(g, InRangeBrush, ModelInRangeCenter - ModelInRangeTolerance, ModelInRangeCenter + ModelInRangeTolerance, p);
            }
        }

        /// <summary>
        /// Draws vertical ticks of the given length every lIncrement model units, from near ViewMin
        /// through ViewMax. When minorIncrement is positive, positions within 0.01 of a multiple of
        /// majorIncrement are skipped so minor ticks do not overdraw major ones; otherwise every
        /// position is drawn.
        /// </summary>
        protected virtual void DrawTicks(Graphics g, float length, float majorIncrement, float minorIncrement = -1)
        {
            float lIncrement = ((minorIncrement > 0.0)) ? minorIncrement : majorIncrement;
            var graphicsState = g.Save();
            try
            {
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Each tick runs from 0 to length, so shifting down by half the length centers it
                // on the scale line.
                g.TranslateTransform(0, -0.5f * length);
                // The integer cast truncates toward zero. With ViewMin -25 and step 10, -2.5
                // becomes -2 and ticks start at -20; with step 100, -0.25 becomes 0 and ticks
                // start at 0. For ViewMin 25 and step 10 the start is 20, left of ViewMin, where
                // the view clip hides it.
                for (double v = ((int)(ViewMin / lIncrement)) * lIncrement; v <= ViewMax; v += lIncrement)
                {
                    // Draw a tick
                    int n = (int)Math.Round(v / majorIncrement);
                    // Distance from v to the nearest multiple of the major step. With the
                    // defaults, v = 100 gives 0 and is skipped, while v = 110 gives 10 and is
                    // drawn. The 0.01 tolerance still matches positions built up by repeated
                    // addition.
                    double localIncrement = Math.Abs(v - n * majorIncrement);
                    // Don't draw minor ticks that overlap major ticks
                    if (minorIncrement <= 0 || localIncrement > 0.01)
                    {
                        var state = g.Save();
                        try
                        {
                            // The per-tick Save and Restore keep the translations from piling up
                            // between ticks.
                            g.TranslateTransform((float)v, 0);
                            g.DrawLine(ScalePen, 0f, 0f, 0f, length);
                        }
                        finally
                        {
                            g.Restore(state);
                        }
                    }
                }
            }
            finally
            {
                g.Restore(graphicsState);
            }
        }

        /// <summary>
        /// Moves the axis by ScaleLocation times the clip height and draws the line from ViewMin to
        /// ViewMax. It then draws the major ticks, then the minor ticks with both increments so
        /// that minor ticks on major positions are skipped. Model space scales only x and view
        /// space flips y without scaling, so the clip height here is in pixels.
        /// </summary>
        protected virtual void DrawScale(Graphics g)
        {
            RectangleF rect = g.ClipBounds;
            var graphicsState = g.Save();
            try
            {
                g.TranslateTransform(0, ScaleLocation * rect.Height);
                g.DrawLine(ScalePen, ViewMin, 0, ViewMax, 0);
                DrawTicks(g, MajorTickHeight * rect.Height, MajorTickIncrement, -1);
                DrawTicks(g, MinorTickHeight * rect.Height, MajorTickIncrement, MinorTickIncrement);
            }
            finally { g.Restore(graphicsState); }
        }

        /// <summary>
        /// Builds the label rectangle from the pixel X of the two band edges, with top 0 and the
        /// clip height. It shrinks it by one pixel on each side before drawing Text in Font and
        /// ForeColor.
        /// </summary>
        protected virtual void DrawInRangeText(Graphics g, PointF tlPoint, PointF brPoint)
        {
            // determine where to draw the text
            var rect = new Rectangle((int)tlPoint.X, 0, (int)(brPoint.X - tlPoint.X), (int)g.ClipBounds.Height);
            rect.Inflate(-1, -1);
            // Draw temperature text
            TextRenderer.DrawText(g, Text, Font, rect, ForeColor, Color.Transparent);
        }

        /// <summary>
        /// Rounds the value to one decimal with halves away from zero and appends Units: -20.85
        /// shows as -20.9 °C in a culture with a dot decimal separator. It reads _currentValue
        /// directly because its caller already holds _key.
        /// </summary>
        protected virtual void DrawIndicatorText(Graphics g, PointF point)
        {
            string currentTempString = string.Format("{0:N1} {1}",
                Math.Round(_currentValue, 1, MidpointRounding.AwayFromZero), Units);
            // The width of the integer part alone ("-20" for -20.85) shifts the text left, so the
            // needle falls just after those digits, near the decimal point.
            string needleWidthCurrentToString = string.Format("{0}", (int)_currentValue);
            SizeF TextSize = g.MeasureString(currentTempString, IndicatorFont);
            SizeF NeedleSizeCurrentTo = g.MeasureString(needleWidthCurrentToString, IndicatorFont);

            var rect = _indicatorTextRegion.GetBounds(g);
            // We positon text underneath of indicator
            PointF origin = new PointF(point.X, rect.Top);
            origin.X -= NeedleSizeCurrentTo.Width;

            RectangleF textRect = new RectangleF(origin, TextSize);
            // Keeps the text inside the bottom strip: text starting left of the strip moves right,
            // and text running past the right edge moves left.
            if (textRect.Left < rect.Left)
            {
                textRect.Offset(rect.Left - textRect.Left, 0);
            }
            else if (textRect.Right > rect.Right)
            {
                textRect.Offset(rect.Right - textRect.Right, 0);
            }

            Point drawPoint = new Point((int)(textRect.Location.X), (int)(textRect.Location.Y));
            TextRenderer.DrawText(g, currentTempString, IndicatorFont, drawPoint, CurrentValueColor);
        }

        /// <summary>
        /// Draws the needle as a shaded capsule, IndicatorWidth pixels wide and as tall as the
        /// clip, centered on point.X. It then draws a thin line in the range color across the view
        /// region's height. It expects pixel coordinates with no transform, and OnPaint clips it to
        /// _upperRegion.
        /// </summary>
        protected virtual void DrawIndicator(Graphics g, PointF point, Pen pen)
        {
            RectangleF rect = g.ClipBounds;
            var state = g.Save();
            try
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // Setup fill gradient
                RectangleF rectangle = new RectangleF(point.X, rect.Top, IndicatorWidth, rect.Bottom - rect.Top);
                // Centers the body on the needle: a width of 20 at X 76.8 spans 66.8 to 86.8.
                rectangle.Offset(-0.5f * rectangle.Width, 0);

                // Need to clip the indicator rect to be the correct
                GraphicsPath path = new GraphicsPath();

                // Draw a rounded end bottom and top
                rectangle.Height = rectangle.Width; // Set the ellipse height to the needle width
                // A height equal to the width makes each arc a half circle. Sweeping from 0 to
                // -180 traces the upper half of the circle at the clip top.
                path.AddArc(rectangle, 0, -180);
                // Readjust to bottom of indicator within the clipping rectangle
                rect = g.ClipBounds;
                // Moves the circle so its bottom sits one pixel above the clip bottom. The second
                // arc traces the circle's lower half, and the path joins the two arcs into a
                // capsule outline.
                rectangle.Offset(0, rect.Bottom - rectangle.Bottom - 1);    // ellipse end against clip bottom
                path.AddArc(rectangle, 180, -180);

                // The gradient runs horizontally across the body. SetSigmaBellShape(0.7f) places
                // the full second color at 70% of the width, which gives an off-center shading.
                LinearGradientBrush gradientBrush = new LinearGradientBrush(new PointF(rectangle.Left, 0), new PointF(rectangle.Right, 0),
                                                                            Color.FromArgb(60, 255, 255, 255),
                                                                            Color.FromArgb(150, 50, 50, 50));
                gradientBrush.SetSigmaBellShape(0.7f);
                g.FillPath(gradientBrush, path);
                gradientBrush.Dispose();
                path.Dispose();
            }
            finally
            {
                g.Restore(state);
            }

            // Resotre clip to full view space
            rect = _viewRegion.GetBounds(g);
            // Drawn after the state restore but still inside the caller's clip. It uses the view
            // region's pixel bounds, so the line spans the gauge height.
            g.DrawLine(pen, point.X, rect.Top, point.X, rect.Bottom);
        }

        /// <summary>
        /// Moves the origin to the center of the bounds and flips y so that up is positive. With
        /// view bounds (20,10,310,66) the origin lands at pixel (175,43), and one unit is still one
        /// pixel.
        /// </summary>
        protected virtual void SetupViewSpace(Graphics g, RectangleF bounds)
        {
            // Recenter image from client to client
            g.TranslateTransform(bounds.X, bounds.Y);

            // x-axis at image's vertical center
            g.TranslateTransform(0.5f * bounds.Width, 0.5f * bounds.Height);
            g.ScaleTransform(1, -1);
        }

        protected virtual void SetupModelSpace(Graphics g, RectangleF bounds)
        {
            // Scales x so the span from ViewMin to ViewMax fills the width less half a pixel: 175
            // units over 309.5 pixels gives about 1.769 pixels per unit.
            g.ScaleTransform((bounds.Width - 0.5f) / (ViewMax - ViewMin), 1);

            // Translate to left edge of visible device transform
            g.TranslateTransform(-ViewMin, 0);

            // X-axis centered horizontally at black marks - by: 1/2 of largest image dimension
            g.TranslateTransform(-(0.5f * (ViewMax - ViewMin)), 0);
        }

        #region Debugging

        /// <summary>
        /// Marks the current origin with a translucent filled circle of radius 0.66 × axisSize with
        /// a black outline, a ring of radius 0.33 × axisSize, and black axis lines reaching
        /// axisSize each way.
        /// </summary>
        protected virtual void DrawOrigin(Graphics g, float axisSize)
        {
            float halfSize;
            var state = g.Save();
            try
            {
                // Draw fill circle and a border circle for axis origin mark
                halfSize = 0.66f * axisSize;

                g.TranslateTransform(-halfSize, -halfSize);
                g.FillEllipse(new SolidBrush(Color.FromArgb(128, 255, 245, 149)),
                    0f, 0f, 2f * halfSize, 2f * halfSize);
                g.DrawEllipse(Pens.Black, 0f, 0f, 2f * halfSize, 2f * halfSize);
            }
            finally
            {
                g.Restore(state);
            }
            state = g.Save();
            try
            {
                halfSize = 0.33f * axisSize;

                // Draw a ring for axis origin mark
                g.TranslateTransform(-halfSize, -halfSize);
                g.DrawEllipse(Pens.Black, 0f, 0f, 2f * halfSize, 2f * halfSize);
            }
            finally
            {
                g.Restore(state);
            }

            // Draw the axis
            g.DrawLine(Pens.Black, -axisSize, 0, axisSize, 0);
            g.DrawLine(Pens.Black, 0, -axisSize, 0, axisSize);
        }

        /// <summary>
        /// Draws a plus-shaped cross centered at x, y, with each arm size units long.
        /// </summary>
        protected virtual void DrawPoint(Graphics g, Pen pen, float x, float y, float size)
        {
            g.DrawLine(pen, x - size, y, x + size, y);
            g.DrawLine(pen, x, y - size, x, y + size);
        }

        /// <summary>
        /// Places crosses at the model origin, at (50,50), at ViewMin and ViewMax on the axis, and
        /// at ±100. In model space the ViewMin and ViewMax marks should sit on the left and right
        /// edges of the view region, which checks SetupModelSpace; y offsets stay in pixels.
        /// </summary>
        protected virtual void DrawFiducialMarks(Graphics g)
        {
            DrawPoint(g, Pens.Red, 0, 0, 50);
            DrawPoint(g, Pens.Orange, 50, 50, 50);
            DrawPoint(g, Pens.Green, ViewMin, 0, 50);
            DrawPoint(g, Pens.Blue, ViewMax, 0, 50);

            DrawPoint(g, Pens.Cyan, -100, 0, 20);
            DrawPoint(g, Pens.Cyan, 100, 0, 20);
        }

        #endregion

        #endregion

        #region Methods for TzeroViewButton

        /// <summary>
        /// Sets the value and then the units; each setter decides on its own whether to repaint.
        /// </summary>
        public void SetCurrentValue(float value, string units)
        {
            SuspendLayout();
            try
            {
                CurrentValue = value;
                Units = units;
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Draws the resource message at the left edge of the bottom strip, in the indicator font
        /// and value color.
        /// </summary>
        private void PaintNoTemperatureSystem(Graphics g)
        {
            var rect = _indicatorTextRegion.GetBounds(g);
            TextRenderer.DrawText(g, Misc.CustomControls.Properties.Resources.RangerControl_NoTemperatureSystem,
                IndicatorFont, new Point(0, (int)rect.Top), CurrentValueColor);
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Frees the cached pens, brushes, font and regions. The pen and brush calls assume none of
        /// them is null, which holds once the constructor's resets have run. Assigning null through
        /// each property also clears the field and requests a repaint.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) { components.Dispose(); }

            if (disposing)
            {
                SuspendLayout();

                // Dispose of pens and brushes
                FrameBrush.Dispose();
                FrameBrush = null;
                LoBrush.Dispose();
                LoBrush = null;
                LoPen.Dispose();
                LoPen = null;
                HiBrush.Dispose();
                HiBrush = null;
                HiPen.Dispose();
                HiPen = null;
                SafeBrush.Dispose();
                SafeBrush = null;
                SafePen.Dispose();
                SafePen = null;
                InRangeBrush.Dispose();
                InRangeBrush = null;
                ScalePen.Dispose();
                ScalePen = null;

                lock (_key)
                {
                    if (_indicatorFont != null) _indicatorFont.Dispose();
                    DisposeRegions();
                }

                ResumeLayout( false );
            }

            base.Dispose(disposing);
        }


        #region Designer

        /// <summary>
        /// Designer container; InitializeComponent adds nothing to it, so it stays null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RangerControl
            // 
            this.ResumeLayout(false);

        }

        #endregion Designer



        #endregion
    }
}
