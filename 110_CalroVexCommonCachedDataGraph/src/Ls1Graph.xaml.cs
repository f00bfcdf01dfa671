using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Wpf;
using OxyPlot.Series;
using System.Windows.Media;
using CalroVex.Common.CachedDataGraph.GraphDataProvider;
using System.Windows.Threading;

namespace CalroVex.Common.CachedDataGraph
{
    /// <summary>
    /// LS1 DLL specific graph
    /// </summary>
    public partial class Ls1Graph : UserControl
    {
        private LinearAxis _xAxis;
        private LinearAxis _yAxis;
        private LinearAxis _yAxis2;
        private double _viewTimeTotalMinutes = 0.2;
        private string _yAxisName;
        private string _yAxis2Name;
        private double _resetAxisCoef = 0.75;
        private ILs1GraphDataProvider _dataProvider;
        private List<GraphDataPoint> _ls1DataPoints;
        private Ls1OxyPlotLineSeries _curve;
        private Ls1OxyPlotLineSeries _curve2;
        private long _scrollTicks;
        private double _scrollCoef;
        private const double LABEL_PRECISE_ZOOM_FACTOR = 1.1;
        private const double USE_PRECISION_LABELS_RATIO = 0.7;
        private const string Y_AXIS2_KEY = "Y2";
        private long _xAxisRangeTicks;
        private long _defaultXAxisRangeTicks;
        private bool _isXAxisZoomedOrPanned;
        private bool _scrollBarValueChangedFromCode;
        private long _bufferTicks;
        private bool _isUsing2YAxes;
        private double _zoomFactor = 1;
        private int _reductionStepSize;

        // Live-rendering throttle: decouples data arrival from chart redraws.
        // This timer samples the data provider at a fixed interval and
        // re-renders the chart when new data is available.
        private DispatcherTimer _liveRenderTimer;
        private long _lastRenderedDataCount;
        private const int LiveRenderIntervalMs = 60;

        // Y-axis grow-only tracking for live mode.
        // The running min/max are tracked here and the axis is regrown
        // whenever new data falls outside the current window. Initialised
        // to sentinel values so the first live render always accepts the data.
        private double _liveYMin = double.MaxValue;
        private double _liveYMax = double.MinValue;
        private double _liveY2Min = double.MaxValue;
        private double _liveY2Max = double.MinValue;

        private object _documentIdCollectionLock = new object();

        public static readonly DependencyProperty NoTextDataStyleProperty =
            DependencyProperty.Register("NoTextDataStyle", typeof(Style), typeof(Ls1Graph), new PropertyMetadata(null));

        public static readonly DependencyProperty TextStyleProperty =
            DependencyProperty.Register("TextStyle", typeof(Style), typeof(Ls1Graph), new PropertyMetadata(null));

        public static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(Brush), typeof(Ls1Graph), new PropertyMetadata(null));

        /// <summary>
        /// LS1 graph constructor
        /// </summary>
        /// <param name="dataProvider">The graph provider that will provide the data to fill the contained graph</param>
        /// <param name="bufferTicksSeconds">The amount of time that will be generated prior and after the viewable x axis points in seconds</param>
        /// <param name="scrollPercent">(0-100, exclusive) used to set the physical position of the selected data range when the 
        /// LIVE button is clicked.</param>
        public Ls1Graph(ILs1GraphDataProvider dataProvider, double bufferTicksSeconds = 0, double scrollPercent = 85)
        {
            InitializeComponent();
            _dataProvider = dataProvider;
            PlotModel = new PlotModel
            {
                EdgeRenderingMode = EdgeRenderingMode.PreferSharpness
            };

            // Keep the lines sharp at the edges, otherwise data can appear to
            // disappear when regions are spaced close together.

            _defaultXAxisRangeTicks = new DateTime().AddMinutes(_viewTimeTotalMinutes).Ticks;
            _xAxisRangeTicks = _defaultXAxisRangeTicks;
            _isXAxisZoomedOrPanned = false;
            scrollBar.Maximum = 0;
            scrollBar.Minimum = 0;
            scrollBar.Value = 0;
            scrollBar.ViewportSize = _xAxisRangeTicks;
            LiveButton.IsChecked = true;
            // The LIVE toggle starts checked, but real-time mode stays off until InRealTimeMode is
            // set. The live timer therefore does not run straight after construction.
            _inRealTimeMode = false;
            _bufferTicks = new DateTime().AddSeconds(bufferTicksSeconds).Ticks;

            if (scrollPercent <= 0)
            {
                throw new ArgumentException("Scroll percentage must be non zero and greater than zero");
            }
            // Values above 100 are clamped to 1, so the last data point is placed at the right
            // edge of the window. Example: 85 gives 0.85, and with the default 12 s span
            // _scrollTicks becomes 10.2 s, which leaves 1.8 s of empty space to the right of the
            // newest point.
            _scrollCoef = scrollPercent <= 100 ? scrollPercent / 100 : 1;

            // With a null provider both names stay null, so _isUsing2YAxes is false and no second
            // axis or curve is created until a provider with a YAxis2Name arrives.
            _yAxisName = _dataProvider?.Settings.YAxisName;
            _yAxis2Name = _dataProvider?.Settings.YAxis2Name;
            _isUsing2YAxes = !string.IsNullOrEmpty(_yAxis2Name);
        }

        /// <summary>
        /// Set the plot model
        /// </summary>
        public PlotModel PlotModel { get; set; }

        /// <summary>
        /// Style of the content shown when there is no data
        /// </summary>
        public Style NoTextDataStyle
        {
            get => (Style)GetValue(NoTextDataStyleProperty);
            set => SetValue(NoTextDataStyleProperty, value);
        }

        /// <summary>
        /// Style of the header text
        /// </summary>
        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// Background of the header
        /// </summary>
        public Brush HeaderBackground
        {
            get => (Brush)GetValue(HeaderBackgroundProperty);
            set => SetValue(HeaderBackgroundProperty, value);
        }

        /// <summary>
        /// Sets the total number of minutes that should be displayed on the X axis without zooming.
        /// </summary>
        /// <param name="minutes">Total time range in minutes.</param>
        public void SetViewTimeTotalMinutes(double minutes)
        {
            _viewTimeTotalMinutes = minutes;
            _xAxisRangeTicks = new DateTime().AddMinutes(_viewTimeTotalMinutes).Ticks;
            PlotModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Sets the graph data provider
        /// </summary>
        /// <param name="dataProvider">The provider that is providing the data to fill the graph</param>
        public void SetGraphDataProvider(ILs1GraphDataProvider dataProvider)
        {
            // All provider and axis changes are queued onto the UI dispatcher, so this method can
            // be called from any thread. The change is applied later, not before the call returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _dataProvider = dataProvider;
                _yAxisName = _dataProvider?.Settings.YAxisName;
                _yAxis2Name = _dataProvider?.Settings.YAxis2Name;
                _isUsing2YAxes = !string.IsNullOrEmpty(_yAxis2Name);

                if (_xAxis != null)
                {
                    // The X axis title comes from Settings.XAxisNme, the same property SetupXAxis
                    // reads. The titles are only pushed onto axes that already exist, and new axes
                    // pick them up when SyncToDataProvider rebuilds them.
                    _xAxis.Title = _dataProvider?.Settings.XAxisNme;
                }

                if (_yAxis != null)
                {
                    _yAxis.Title = _dataProvider?.Settings.YAxisName;
                }

                if (_yAxis2 != null)
                {
                    _yAxis2.Title = _dataProvider?.Settings.YAxis2Name;
                }

                SetGraphVisible(_dataProvider != null);
                SyncToDataProvider();
            }));
        }

        /// <summary>
        /// Sync the displayed data to the dataprovider's data.  Used when a new dataprovider is set.
        /// </summary>
        public void SyncToDataProvider()
        {
            // This is queued as well. When it is called from SetGraphVisible's dispatcher action,
            // it runs after that action has finished.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // give an initial span for the x axis and clear any previous axes.
                PlotModel.Axes.Clear();
                SetupXAxis();

                // The placeholder range -0.5..0.5 gives the Y axis a non-zero span until
                // PopulateGraph or GrowYAxisForLiveMode applies the real data extremes.
                SetupYAxes((-0.5, 0.5));

                long startTicks = (long)_xAxis.Minimum;
                // The fetch covers one visible window plus _bufferTicks past its right edge.
                // GetDataPoints clamps the end to the last available point.
                long endTicks = (long)(_xAxis.Minimum + _xAxisRangeTicks + _bufferTicks);
                List<GraphDataPoint> curve = _dataProvider != null ? GetDataPoints(startTicks, endTicks) : Enumerable.Empty<GraphDataPoint>().ToList();

                LoadData(curve);
                AddPointsToOxyPlotCurve();
                UpdateScrollBar(true);
                CheckPopulateGraph();
            }));
        }

        /// <summary>
        /// Sets the graph title
        /// </summary>
        /// <param name="title">The title of the graph</param>
        public void SetTitle(string title)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Header.Text = title;
            }));
        }

        /// <summary>
        /// Cleans the data provider and releases all underlying data
        /// </summary>
        public void CleanupDataProvider()
        {
            _dataProvider?.Dispose();
        }

        public void Dispose()
        {
            // The timer is stopped before its Tick handler is removed, so no tick can fire against
            // a half-torn-down control.
            StopLiveRendering();
            if (_liveRenderTimer != null)
            {
                _liveRenderTimer.Tick -= OnLiveRenderTick;
                _liveRenderTimer = null;
            }
            if (_xAxis != null)
            {
                _xAxis.AxisChanged -= OnXAxisChanged;
            }
            if (_yAxis != null)
            {
                _yAxis.AxisChanged -= OnYAxisChanged;
            }
            if (_yAxis2 != null)
            {
                _yAxis2.AxisChanged -= OnYAxis2Changed;
            }
            CleanupDataProvider();
        }

        /// <summary>
        /// Sets whether the data content of the graph should be shown or if the no data content should be shown.
        /// </summary>
        /// <param name="isVisible">If true, will display the graph, otherwise will display the no data content.</param>
        public void SetGraphVisible(bool isVisible)
        {
            if (isVisible)
            {
                NoDataContent.Visibility = Visibility.Collapsed;
                GraphContent.Visibility = Visibility.Visible;
            }
            else
            {
                NoDataContent.Visibility = Visibility.Visible;
                GraphContent.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Live renders the data.  Should be called when the underlying data provider has new data available.
        /// </summary>
        /// <param name="timeData">(Unused) kept for backwards compatibility.</param>
        [Obsolete("Use StartLiveRendering / StopLiveRendering instead. This method is a no-op.")]
        public void OnLiveDataReceived(List<double> timeData)
        {
            // No-op. Caller should now invoke StartLiveRendering() / StopLiveRendering().
        }

        /// <summary>
        /// Starts the internal throttle timer used for live rendering.
        /// Safe to call multiple times; the timer is only created once.
        /// </summary>
        private void StartLiveRendering()
        {
            if (_liveRenderTimer == null)
            {
                _liveRenderTimer = new DispatcherTimer();
                _liveRenderTimer.Interval = TimeSpan.FromMilliseconds(LiveRenderIntervalMs);
                _liveRenderTimer.Tick += OnLiveRenderTick;
            }

            // The count is captured now so the first tick only renders if data has arrived since
            // live mode started.
            _lastRenderedDataCount = _dataProvider?.GetCount() ?? 0;

            // Reset grow-only tracking so the first live render always
            // accepts whatever the provider has.
            _liveYMin = double.MaxValue;
            _liveYMax = double.MinValue;
            _liveY2Min = double.MaxValue;
            _liveY2Max = double.MinValue;

            _liveRenderTimer.Start();
        }

        /// <summary>
        /// Stops the internal live-rendering throttle timer. Safe to call repeatedly.
        /// </summary>
        private void StopLiveRendering()
        {
            _liveRenderTimer?.Stop();
        }

        private void OnLiveRenderTick(object sender, EventArgs e)
        {
            // Ticks are ignored until an X axis exists and real-time mode is on. This covers a
            // timer that was started before plotView_Loaded or SyncToDataProvider built the axes.
            if (_dataProvider == null || !_inRealTimeMode || _xAxis == null)
            {
                return;
            }

            long currentCount = _dataProvider.GetCount();
            // Redraws happen only when the provider count changes. At 60 ms per tick this caps
            // live redraws at roughly 16 per second, however fast data arrives.
            if (currentCount == 0 || currentCount == _lastRenderedDataCount)
            {
                return;
            }

            _lastRenderedDataCount = currentCount;
            ThrottledLiveRender();
        }

        /// <summary>
        /// Live render: reloads the visible data, anchors the X axis to the last data point
        /// and re-renders. Y axis is grow-only (see GrowYAxisForLiveMode).
        /// </summary>
        private void ThrottledLiveRender()
        {
            GraphDataPoint last = _dataProvider.GetLastDataPoint();
            long rightSide = last.X;

            long min = (long)_xAxis.Minimum;
            // The data is always fetched for the default span starting at the current left edge,
            // even when _xAxisRangeTicks has been shrunk.
            long max = min + _defaultXAxisRangeTicks;

            List<GraphDataPoint> curve = GetDataPoints(min, max);

            LoadData(curve);

            scrollBar.ViewportSize = _xAxisRangeTicks;
            // The flag makes ScrollBar_ValueChanged ignore this change. Without it, the handler
            // would treat the change as a user scroll, reload the data and leave real-time mode.
            _scrollBarValueChangedFromCode = true;
            scrollBar.Maximum = rightSide;
            _scrollBarValueChangedFromCode = false;
            ComputeScrollBarRange();
            AddPointsToOxyPlotCurve();

            // Critical for grow-only Y axis: extend the axis range BEFORE
            // rendering so new peaks fit immediately. Doing this after
            // InvalidatePlot would leave at least one visibly-clipped frame.
            GrowYAxisForLiveMode();

            bool inLiveSection = IsInLiveSection();
            // The view only follows the data while the newest point is in the last (default span
            // minus _scrollTicks) of the window. With 12 s and 85 %, that means the point must lie
            // within 1.8 s of the right edge.
            bool inRightMostSection = rightSide >= (_xAxis.Maximum - _scrollTicks);
            if (_inRealTimeMode && _ls1DataPoints != null && !_isXAxisZoomedOrPanned && inLiveSection && inRightMostSection)
            {
                // Example: last point at 60 s, span 12 s, _scrollTicks 10.2 s. Then right is 61.8
                // s and left is 49.8 s, so the newest point sits at 85 % of the width.
                long right = rightSide + (_defaultXAxisRangeTicks - _scrollTicks);
                long left = right - _defaultXAxisRangeTicks;
                if (left < 0)
                {
                    left = 0;
                }

                _xAxis.Minimum = left;
                // The absolute limits are pinned to the visible range, so the user cannot pan
                // outside the window while live. The scroll bar is the only way to move.
                _xAxis.AbsoluteMinimum = _xAxis.Minimum;
                _xAxis.Maximum = right;
                _xAxis.AbsoluteMaximum = _xAxis.Maximum;

                _scrollBarValueChangedFromCode = true;
                scrollBar.Value = _xAxis.Maximum;
                _scrollBarValueChangedFromCode = false;
                ComputeScrollBarRange();
            }

            PlotModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Checks to see if the content can be populated.  If so, populates the graph.
        /// </summary>
        private void CheckPopulateGraph()
        {
            // Populating needs both a loaded PlotView and a provider. Before Loaded,
            // plotView_Loaded calls this again once the control is ready.
            if (graph.IsLoaded && _dataProvider != null)
            {
                PopulateGraph();
            }
        }

        /// <summary>
        /// Sets up the x axis with the appropriate values and event hooks.
        /// </summary>
        private void SetupXAxis()
        {
            // Building the axis resets any shrunk or zoomed span back to the default span.
            _xAxisRangeTicks = _defaultXAxisRangeTicks;

            _xAxis = new LinearAxis
            {
                Minimum = 0,
                Maximum = _xAxisRangeTicks,
                AbsoluteMaximum = _xAxisRangeTicks,
                AbsoluteMinimum = 0
            };
            // MaximumRange equals the initial span, so zooming out cannot show more than one
            // window.
            _xAxis.MaximumRange = _xAxis.Maximum - _xAxis.Minimum;
            _xAxis.MinorStep = _xAxis.Maximum / 2;
            _xAxis.MajorStep = _xAxis.Maximum / 10;
            _xAxis.IsZoomEnabled = true;
            _xAxis.IsPanEnabled = true;
            _xAxis.LabelFormatter = FormatXAxisLabel;
            _xAxis.MajorGridlineStyle = LineStyle.None;
            _xAxis.MinorTickSize = 5;
            _xAxis.MajorTickSize = 10;

            _xAxis.AxisChanged += OnXAxisChanged;
            _xAxis.Title = _dataProvider?.Settings.XAxisNme;
            _xAxis.TitleFontSize = 16;
            _xAxis.Position = AxisPosition.Bottom;

            PlotModel.Axes.Add(_xAxis);
        }

        private void OnXAxisChanged(object sender, AxisChangedEventArgs e)
        {
            double max = _xAxis.ActualMaximum;
            double min = _xAxis.ActualMinimum;
            double range = max - min;
            _xAxis.MinorStep = range / 25;
            _xAxis.MajorStep = range / 5;

            double absoluteRange = _xAxis.Maximum - _xAxis.Minimum;
            double actualRange = _xAxis.ActualMaximum - _xAxis.ActualMinimum;
            // This ratio is above 1 while the user is zoomed in, and formatting labels and leaving
            // live mode both depend on it. The event also fires for changes made in code, so any
            // resize that narrows the actual range below the set range stops live rendering as
            // well.
            _zoomFactor = absoluteRange / actualRange;

            // User manually zoomed in beyond the default - stop the live renderer
            // so the data updates don't silently rescale the visible window.
            if (_zoomFactor > 1)
            {
                _inRealTimeMode = false;
                StopLiveRendering();
            }
        }

        /// <summary>
        /// Label formatter for the X axis
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string FormatXAxisLabel(double arg)
        {
            // The tick value is read as a DateTime offset from zero, so the labels show elapsed
            // time as HH:mm:ss rather than a calendar time.
            DateTime dtParsed = new DateTime((long)arg);

            // set laxer label precision for x axis labels if zoomed IN beyond a certain threshold, otherwise set to same precision as axis
            // or wherever the labels are spaced too closely together
            var labelFraction = (_xAxis.Maximum - _xAxis.Minimum) / _defaultXAxisRangeTicks;
            return _zoomFactor > LABEL_PRECISE_ZOOM_FACTOR || labelFraction <= USE_PRECISION_LABELS_RATIO
                ? dtParsed.ToString($@"HH:mm:ss.fff\s")
                : dtParsed.ToString("HH:mm:ss");
        }

        /// <summary>
        /// Sets up the y axes for the graph
        /// </summary>
        /// <param name="initialYAxisExtents"></param>
        private void SetupYAxes((double min, double max) initialYAxisExtents)
        {
            _yAxis = new LinearAxis();
            SetupYAxis(_dataProvider?.Settings.YAxisName, _yAxis, initialYAxisExtents, AxisPosition.Left,
                new EventHandler<AxisChangedEventArgs>(OnYAxisChanged), FormatYAxisLabel);

            if (_isUsing2YAxes)
            {
                _yAxis2 = new LinearAxis { Key = Y_AXIS2_KEY };
                SetupYAxis(_dataProvider?.Settings.YAxis2Name, _yAxis2, initialYAxisExtents, AxisPosition.Right,
                    new EventHandler<AxisChangedEventArgs>(OnYAxis2Changed), FormatYAxis2Label);
            }
        }

        /// <summary>
        /// Sets up the provided y axis with the proper event hooks etc.
        /// </summary>
        /// <param name="axisName"></param>
        /// <param name="yAxis"></param>
        /// <param name="yAxisExtents"></param>
        /// <param name="axisPosition"></param>
        /// <param name="axisChangedEventHandler"></param>
        /// <param name="yAxisLabelFormatter"></param>
        private void SetupYAxis(string axisName, LinearAxis yAxis, (double min, double max) yAxisExtents, AxisPosition axisPosition, EventHandler<AxisChangedEventArgs> axisChangedEventHandler, Func<double, string> yAxisLabelFormatter)
        {
            // An axis with no name is configured but never added to the plot. With an empty
            // YAxisName the primary axis object exists but is not shown.
            if (!string.IsNullOrEmpty(axisName))
            {
                yAxis.Minimum = yAxisExtents.min;
                yAxis.Maximum = yAxisExtents.max;

                double range = yAxisExtents.max - yAxisExtents.min;
                // An infinite span, for example from ±MaxValue extremes, would give infinite step
                // sizes, so the steps are collapsed to 0 instead.
                range = double.IsInfinity(range) ? 0 : range;
                yAxis.MajorStep = range / 5;
                yAxis.MinorStep = range / 25;
                yAxis.MajorGridlineStyle = LineStyle.None;
                yAxis.MinorTickSize = 5;
                yAxis.MajorTickSize = 10;
                yAxis.AxisChanged += axisChangedEventHandler;
                yAxis.LabelFormatter = yAxisLabelFormatter;
                yAxis.IsZoomEnabled = true;
                yAxis.IsPanEnabled = true;
                yAxis.Position = axisPosition;
                yAxis.Title = axisName;
                yAxis.TitleFontSize = 16;

                PlotModel.Axes.Add(yAxis);
            }
        }

        /// <summary>
        /// Label formatter for the Y axis (Y2 specific label formatter)
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string FormatYAxis2Label(double arg)
        {
            return FormatYAxisLabel(arg);
        }

        /// <summary>
        /// Label formatter for the Y axis
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private string FormatYAxisLabel(double arg)
        {
            string precision = _zoomFactor < LABEL_PRECISE_ZOOM_FACTOR ? "G3" : "G7";
            return arg.ToString(precision);
        }

        private void OnYAxisChanged(object sender, AxisChangedEventArgs e)
        {
            RecomputeYAxisStepSizes();
        }

        private void OnYAxis2Changed(object sender, AxisChangedEventArgs e)
        {
            Console.WriteLine($"Y2 Axis: {e.DeltaMinimum}, {e.DeltaMaximum}");
            RecomputeYAxis2StepSizes();
        }

        /// <summary>
        /// Recomputes the Y axis step sizes and granularity
        /// </summary>
        private void RecomputeYAxisStepSizes()
        {
            double max = _yAxis.ActualMaximum;
            double min = _yAxis.ActualMinimum;
            double range = max - min;
            // Before the first render the actual range is 0, so the configured range is used to
            // avoid zero step sizes.
            range = range == 0 ? _yAxis.Maximum - _yAxis.Minimum : range;
            _yAxis.MinorStep = range / 25;
            _yAxis.MajorStep = range / 5;
        }

        /// <summary>
        /// Recomputes the Y2 axis step sizes and granularity
        /// </summary>
        private void RecomputeYAxis2StepSizes()
        {
            // The secondary axis is shifted by the offset the primary axis has been zoomed or
            // panned by, so the step sizes of both axes follow the same visible window.
            var yAxisOffsetTop = _yAxis.Maximum - _yAxis.ActualMaximum;
            var yAxisOffsetBottom = _yAxis.Minimum - _yAxis.ActualMinimum;

            double yAxis2Max = _yAxis2.Maximum + yAxisOffsetTop;
            double yAxis2Min = _yAxis2.Minimum + yAxisOffsetBottom;

            var range = yAxis2Max - yAxis2Min;
            range = range == 0 ? _yAxis2.Maximum - _yAxis2.Minimum : range;
            _yAxis2.MinorStep = range / 25;
            _yAxis2.MajorStep = range / 5;
        }

        /// <summary>
        /// Sets the graph appropriately given the new data coming from the data provider
        /// </summary>
        private void PopulateGraph()
        {
            if (_xAxis != null && _yAxis != null && _curve != null)
            {
                // Invoke is synchronous, so the axis and scroll bar updates are applied before the
                // redraw is requested below.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    CheckResetXAxis();
                    UpdateYAxis();
                    // An empty curve disables scrolling, because there would be nothing to move
                    // through.
                    scrollBar.IsEnabled = _curve.Points.Count > 0;
                    scrollBar.ViewportSize = _xAxisRangeTicks;
                }));
                PlotModel.InvalidatePlot(false);
            }
        }

        /// <summary>
        /// Updates the Y axis
        /// </summary>
        private void UpdateYAxis()
        {
            UpdateYAxis(_yAxis, isPrimaryAxis: true);

            if (_isUsing2YAxes)
            {
                UpdateYAxis(_yAxis2, isPrimaryAxis: false);
            }

            PlotModel.InvalidatePlot(false);
        }

        /// <summary>
        /// Updates the provided y axis to fit the max and mins of the data from the data provider.
        /// </summary>
        /// <param name="yAxis"></param>
        /// <param name="isPrimaryAxis"></param>
        private void UpdateYAxis(LinearAxis yAxis, bool isPrimaryAxis)
        {
            if (yAxis != null)
            {
                // Expand/contract Y axis based on data span
                double dataMax = isPrimaryAxis ? _dataProvider.MaxY : _dataProvider.MaxY2;
                double dataMin = isPrimaryAxis ? _dataProvider.MinY : _dataProvider.MinY2;
                double span = dataMax - dataMin;
                if (span == 0)
                {
                    // A flat signal would give a zero-height axis, so a span of 5 is assumed. For
                    // a constant value of 10, the axis runs from 9.5 to 10.5.
                    span = 5;
                }

                // There is 10 % headroom on each side. For data from 0 to 100 the axis runs from
                // -10 to 110.
                double padding = span * 0.1;
                double max = dataMax + padding;
                double min = dataMin - padding;

                // keep the middle in the same place
                double delta = (max - min) * 0.5;
                double middle = max - delta;
                yAxis.Maximum = middle + delta;
                yAxis.Minimum = middle - delta;

                // recompute axis steps based on new axis range
                if (isPrimaryAxis)
                {
                    RecomputeYAxisStepSizes();
                }
                else
                {
                    RecomputeYAxis2StepSizes();
                }

                // whole dynamic range
                yAxis.MaximumRange = yAxis.Maximum - yAxis.Minimum;
                yAxis.AbsoluteMaximum = yAxis.Maximum;
                yAxis.AbsoluteMinimum = yAxis.Minimum;
                // don't allow zero size [very bad]
                if (yAxis.AbsoluteMinimum == yAxis.AbsoluteMaximum)
                {
                    yAxis.AbsoluteMinimum = 0;
                }
            }
        }

        /// <summary>
        /// Grows the primary and (if applicable) secondary Y axis to encompass any
        /// data that is currently outside the axis range.
        ///
        /// The axis stays in place across live-render cycles and the new Min/Max
        /// values are pushed onto the existing instance.
        ///
        /// Grow-only semantics: shrinks are deferred until the next SyncToDataProvider
        /// (stop / provider swap), which rebuilds fresh axes for the next session.
        /// </summary>
        private void GrowYAxisForLiveMode()
        {
            if (_dataProvider == null)
            {
                return;
            }

            GrowYAxisForLiveMode(_yAxis, _dataProvider.MinY, _dataProvider.MaxY,
                ref _liveYMin, ref _liveYMax, isPrimaryAxis: true);

            if (_isUsing2YAxes)
            {
                GrowYAxisForLiveMode(_yAxis2, _dataProvider.MinY2, _dataProvider.MaxY2,
                    ref _liveY2Min, ref _liveY2Max, isPrimaryAxis: false);
            }
        }

        private void GrowYAxisForLiveMode(LinearAxis yAxis, double providerMin, double providerMax,
            ref double trackedMin, ref double trackedMax, bool isPrimaryAxis)
        {
            if (yAxis == null)
            {
                return;
            }

            bool grew = false;

            // The tracked extremes only ever widen. A peak that later leaves the visible window
            // still keeps the axis large until the next live start or sync.
            if (providerMin < trackedMin)
            {
                trackedMin = providerMin;
                grew = true;
            }
            if (providerMax > trackedMax)
            {
                trackedMax = providerMax;
                grew = true;
            }

            // When nothing widened, the axis is left untouched, so a user zoom on the Y axis
            // survives ticks that bring no new extremes.
            if (!grew)
            {
                return;
            }

            // Compute padded range around the new tracked extremes
            double span = trackedMax - trackedMin;
            if (span == 0)
            {
                span = 5;
            }
            double padding = span * 0.1;
            double newMin = trackedMin - padding;
            double newMax = trackedMax + padding;

            // Push new range onto the existing axis - no Add/Remove needed
            yAxis.Minimum = newMin;
            yAxis.Maximum = newMax;
            // The absolute limits and MaximumRange are pinned to the new range, so the user cannot
            // pan or zoom out past the data while live.
            yAxis.AbsoluteMinimum = newMin;
            yAxis.AbsoluteMaximum = newMax;
            yAxis.MaximumRange = newMax - newMin;

            if (yAxis.AbsoluteMinimum == yAxis.AbsoluteMaximum)
            {
                yAxis.AbsoluteMinimum = 0;
            }

            if (isPrimaryAxis)
            {
                RecomputeYAxisStepSizes();
            }
            else
            {
                RecomputeYAxis2StepSizes();
            }
        }

        /// <summary>
        /// Event handler attaching the plot model to the view once the control is loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void plotView_Loaded(object sender, RoutedEventArgs e)
        {
            graph.Model = PlotModel;
            // CheckAndHandleRealTimeMode runs first so the button and timer state match the mode.
            // The X axis it may rely on is then recreated by SetupXAxis immediately afterwards.
            graph.Model.PlotType = PlotType.XY;
            CheckAndHandleRealTimeMode();
            _xAxisRangeTicks = new DateTime().AddMinutes(_viewTimeTotalMinutes).Ticks;
            // The scroll offset is always derived from the default span, not from any shrunk one.
            // At 12 s and 85 % it is 10.2 s.
            _scrollTicks = (long)(_defaultXAxisRangeTicks * _scrollCoef);
            if (_xAxis != null)
            {
                _xAxis.AxisChanged -= OnXAxisChanged;
                PlotModel.Axes.Remove(_xAxis);
            }
            SetupXAxis();
            ComputeScrollBarRange();
            if (_curve?.Points.Count > 0)
            {
                CheckPopulateGraph();
            }
            else
            {
                PlotModel.InvalidatePlot(false);
            }

            SetGraphVisible(_dataProvider != null);
        }

        bool _inRealTimeMode = false;
        public bool InRealTimeMode
        {
            set
            {
                _inRealTimeMode = value;
                CheckAndHandleRealTimeMode();
            }
            get => _inRealTimeMode;
        }

        /// <summary>
        /// Checks to see if the graph or data is in real time mode and shows the appropriate controls and content.
        /// </summary>
        private void CheckAndHandleRealTimeMode()
        {
            if (_inRealTimeMode)
            {
                StartButton.Visibility = Visibility.Visible;
                LiveButton.Visibility = Visibility.Visible;
                scrollBar.IsEnabled = true;
                StartLiveRendering();
            }
            else
            {
                StartButton.Visibility = Visibility.Collapsed;
                LiveButton.Visibility = Visibility.Collapsed;
                StopLiveRendering();
            }
        }

        /// <summary>
        /// Calculate the border that allow to set the X axis default frame for the Live Button
        /// </summary>
        /// <returns>The max index from the data provider that can be scrolled to</returns>
        private long CalculateMaxScrollIndex()
        {
            // Going backwards, we check the difference between the points which we add to the counter until the total is
            // at least the x axis range
            var index = _dataProvider?.GetCount() - 1 ?? 0;
            long counter = 0;
            for (; index > 0; index--)
            {
                var point = _dataProvider?.GetPoint(index) ?? default;
                var prevPoint = _dataProvider?.GetPoint(index - 1) ?? default;

                counter += point.X - prevPoint.X;

                if (counter >= _xAxisRangeTicks)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Updates the X axis
        /// </summary>
        private void UpdateXAxis()
        {
            if (_curve?.Points.Count > 0)
            {
                // This places the last point at _scrollCoef of the window width, the same
                // anchoring the LIVE button uses, and the minimum is clamped to 0.
                _xAxis.Minimum = _curve.Points[_curve.Points.Count - 1].X - (_xAxisRangeTicks * _scrollCoef);

                if (_xAxis.Minimum <= 0)
                {
                    _xAxis.Minimum = 0;
                }
                _xAxis.Maximum = _xAxis.Minimum + _xAxisRangeTicks;
            }
        }

        /// <summary>
        /// Resets the X axis if needed
        /// </summary>
        private void CheckResetXAxis()
        {
            double max = _xAxis.ActualMaximum;
            double min = _xAxis.ActualMinimum;

            if (max == 0 && min == 0)
            {
                return;
            }
            // A visible range of 75 % or more of the set span counts as unzoomed. That snaps the
            // view back onto the data tail once, if it had been marked as zoomed or panned.
            if (((max - min) / _xAxisRangeTicks) >= _resetAxisCoef)
            {
                if (_isXAxisZoomedOrPanned)
                {
                    UpdateXAxis();
                    _xAxis.MaximumRange = _xAxisRangeTicks;
                    graph.ResetAllAxes();
                }
                _isXAxisZoomedOrPanned = false;
            }
            else
            {
                _isXAxisZoomedOrPanned = true;
            }
        }

        /// <summary>
        /// Event handler resetting the graph graticule to have a specific range according to _xAxisRangeTicks
        /// and set the scroll bar value to 0
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void Start_Button_Click(object sender, RoutedEventArgs e)
        {
            _xAxis.Minimum = 0;
            _xAxis.Maximum = _xAxisRangeTicks;
            _xAxis.MaximumRange = _xAxis.Maximum - _xAxis.Minimum;
            _xAxis.AbsoluteMinimum = _xAxis.Minimum;
            _xAxis.AbsoluteMaximum = _xAxis.Maximum;
            // The scroll bar value is set without the code flag, so ScrollBar_ValueChanged runs,
            // reloads the data from 0 and keeps real-time mode off.
            scrollBar.Value = 0;
            _inRealTimeMode = false;

            // Returning to start position = user has left the live tail.
            // Stop the live-renderer so subsequent provider publishes don't
            // resnap the viewport.
            StopLiveRendering();
        }

        /// <summary>
        /// Event handler resetting the graph graticule to have a specific range according to _xAxisRangeTicks
        /// and move the scroll bar all the way to the right
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Unused</param>
        private void Live_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!_inRealTimeMode)
            {
                // Take _scrollTicks (scroll percentage of _defaultXAxisRangeTicks) into account.
                // At first start rightSide is < than _defaultXAxisRange
                long xAxisOffset = _defaultXAxisRangeTicks - _scrollTicks;
                long rightSide = (long)(_dataProvider?.GetLastDataPoint().X ?? 0) + xAxisOffset;

                // If rightSide is too small, keep at least the default range visible
                if (rightSide < _defaultXAxisRangeTicks)
                {
                    rightSide = _defaultXAxisRangeTicks;
                }
                _xAxis.Maximum = rightSide;

                var potentialMin = (long)_xAxis.Maximum - _defaultXAxisRangeTicks;
                _xAxis.Minimum = potentialMin < 0 ? 0 : potentialMin;
                _xAxis.MaximumRange = _xAxis.Maximum - _xAxis.Minimum;

                _xAxis.AbsoluteMinimum = _xAxis.Minimum;
                _xAxis.AbsoluteMaximum = _xAxis.Maximum;

                scrollBar.Minimum = _dataProvider?.GetFirstDataPoint().X ?? 0;
                scrollBar.Maximum = _dataProvider?.GetLastDataPoint().X ?? 0;
                // The axes are reset before the scroll range and value are set, so the new minimum
                // and maximum take effect rather than a leftover user zoom.
                graph.ResetAllAxes();
                ComputeScrollBarRange();

                _scrollBarValueChangedFromCode = true;
                scrollBar.Value = _xAxis.Maximum;
                _scrollBarValueChangedFromCode = false;
                _inRealTimeMode = true;
                scrollBar.IsEnabled = true;

                // User has re-engaged live mode. Resume the throttle so data updates
                // start flowing into the visible window again.
                StartLiveRendering();
            }
        }

        /// <summary>
        ///  Event handler used to keep the graph graticule in sync with the scroll bar
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Named values are utilized</param>
        private void ScrollBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Only scroll bar moves made by the user reach this block. Code paths set
            // _scrollBarValueChangedFromCode around their writes.
            if (!_scrollBarValueChangedFromCode)
            {
                // Any zoom is cleared first, so the new window is exactly one set span wide,
                // starting at the scroll bar value.
                graph.ResetAllAxes();
                try
                {
                    _xAxis.Minimum = e.NewValue;
                    _xAxis.Maximum = _xAxis.Minimum + _xAxisRangeTicks;
                    _xAxis.MaximumRange = _xAxis.Maximum - _xAxis.Minimum;
                    _xAxis.AbsoluteMaximum = _xAxis.Maximum;
                    _xAxis.AbsoluteMinimum = _xAxis.Minimum;

                    // fetch the data [using the new min max as bounds ]
                    long startTicks = (long)e.NewValue;
                    long endTicks = (long)(e.NewValue + _xAxisRangeTicks + _bufferTicks);
                    List<GraphDataPoint> curve = _dataProvider != null ? GetDataPoints(startTicks, endTicks) : Enumerable.Empty<GraphDataPoint>().ToList();

                    LoadData(curve);
                    AddPointsToOxyPlotCurve();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                PopulateGraph();
                // Scrolling by hand always leaves real-time mode without stopping the timer, but
                // OnLiveRenderTick returns early while _inRealTimeMode is false.
                _inRealTimeMode = false;
            }
        }

        /// <summary>
        /// Retrieves all data points from the start ticks to end ticks.
        /// </summary>
        /// <param name="startTicks">Starting tick to retrieve data points at (inclusive).</param>
        /// <param name="endTicks">Ending tick to retrieve data points at (inclusive).</param>
        /// <returns>The resulting list of points</returns>
        private List<GraphDataPoint> GetDataPoints(long startTicks, long endTicks)
        {
            List<GraphDataPoint> curve = new List<GraphDataPoint>();
            if (_dataProvider != null)
            {
                // Make sure the provided end ticks isn't larger than the MaxX value of the last data point - would result in 0 results.
                if (endTicks < 0 || endTicks > _dataProvider?.GetLastDataPoint().X)
                {
                    endTicks = _dataProvider?.GetLastDataPoint().X ?? 0;
                }

                curve = _dataProvider?.GetDataPointRange(startTicks, endTicks) ?? null;
            }
            return curve;
        }

        /// <summary>
        /// Determines if the graph is in the realtime area.
        /// </summary>
        /// <returns>True is the graph is in the realtime area.</returns>
        private bool IsInLiveSection()
        {
            var max = _defaultXAxisRangeTicks;
            // The live section is the last default-length window ending at the current axis
            // maximum. It is clamped at 0 for runs shorter than one window.
            var min = Convert.ToInt64(_xAxis.Maximum) - max;
            if (min < 0)
            {
                min = 0;
            }
            return scrollBar.Value >= min;
        }

        /// <summary>
        /// Converts to the correct oxyplot data point format
        /// </summary>
        /// <param name="points"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        private List<DataPoint> ConvertToDataPointCollection(List<GraphDataPoint> points, int axis)
        {
            return points.Select(x => new DataPoint(x.X, axis == 0 ? x.Y : x.Y2)).ToList();
        }

        /// <summary>
        /// Triggers a refresh of the graph to sync it with the data content of the data provider.
        /// </summary>
        /// <param name="curve">The curve to draw on the graph.</param>
        private void LoadData(List<GraphDataPoint> curve)
        {
            if (_dataProvider != null)
            {
                scrollBar.ViewportSize = _xAxisRangeTicks;

                if (_curve == null)
                {
                    InitAndAddCurve(out _curve);
                }
                if (_isUsing2YAxes)
                {
                    if (_curve2 == null)
                    {
                        InitAndAddCurve(out _curve2);
                        _curve2.YAxisKey = Y_AXIS2_KEY;
                    }
                }

                _ls1DataPoints = curve;
                double xMaxValue = _dataProvider.GetLastDataPoint().X;
                // A last X of 0 is treated as an empty provider. The span goes back to the default
                // and the X axis is left as it is.
                if (xMaxValue == 0)
                {
                    // If no points in data provider, reset the X axis to the default value.
                    _xAxisRangeTicks = _defaultXAxisRangeTicks;
                    return;
                }

                // Outside real-time mode, a recording shorter than one window shrinks the span to
                // the data length, so the axis ends at the last point instead of showing empty
                // time.
                if (!_inRealTimeMode && xMaxValue > 0 && xMaxValue < _xAxisRangeTicks)
                {
                    // Clamp the graph to the curve if it's less than the default
                    _xAxisRangeTicks = _dataProvider.GetLastDataPoint().X;
                    if (_xAxis != null)
                    {
                        _xAxis.AbsoluteMaximum = _xAxisRangeTicks;
                        _xAxis.Maximum = _xAxisRangeTicks;
                    }
                    RecomputeXAxisStepSizes();
                }
            }
        }

        /// <summary>
        /// Recomputes the X axis step sizes and granularity
        /// </summary>
        private void RecomputeXAxisStepSizes()
        {
            _xAxis.MaximumRange = _xAxis.Maximum - _xAxis.Minimum;
            _xAxis.MinorStep = _xAxis.Maximum / 2;
            _xAxis.MajorStep = _xAxis.Maximum / 10;
        }

        /// <summary>
        /// Reduces the data to allow the display
        /// </summary>
        /// <param name="curve">Curve to reduce</param>
        private void ReduceCurve(List<GraphDataPoint> curve)
        {
            // The step size is never set anywhere shown, so it stays 0, and a step of 0 would
            // never advance this loop.
            for (var i = 0; i < curve.Count; i += _reductionStepSize)
            {
                _ls1DataPoints.Add(curve[i]);
            }
        }

        /// <summary>
        /// Adds the points to the oxyplot curve
        /// </summary>
        private void AddPointsToOxyPlotCurve()
        {
            // Both curves are rebuilt from scratch each time, so no point from an earlier window
            // remains.
            _curve?.Points.Clear();
            _curve2?.Points.Clear();
            if (_ls1DataPoints != null)
            {
                foreach (var curve in _ls1DataPoints)
                {
                    _curve.Points.Add(new DataPoint(curve.X, curve.Y));
                    if (_isUsing2YAxes)
                    {
                        _curve2.Points.Add(new DataPoint(curve.X, curve.Y2));
                    }
                    // Adding stops after the first point past the axis maximum. That one point is
                    // kept so the line runs to the right edge rather than stopping short of it.
                    if (curve.X > _xAxis.Maximum)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the scroll bar range
        /// </summary>
        /// <param name="resetPosition">Flag to indicate that the scrollbar should be returned to the start position.</param>
        private void UpdateScrollBar(bool resetPosition = false)
        {
            long rightSide = (_dataProvider?.GetLastDataPoint().X ?? 0) - _xAxisRangeTicks;
            // When the data is shorter than one window, the scroll maximum becomes the span
            // itself, not 0.
            rightSide = rightSide < 0 ? _xAxisRangeTicks : rightSide;

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                _scrollBarValueChangedFromCode = true;
                scrollBar.Maximum = rightSide;
                if (resetPosition)
                {
                    scrollBar.Value = 0;
                }
                _scrollBarValueChangedFromCode = false;
                ComputeScrollBarRange();
            }));
        }

        /// <summary>
        /// Sets the scroll bar step sizes and scroll bar granularity
        /// </summary>
        private void ComputeScrollBarRange()
        {
            double range = scrollBar.Maximum - scrollBar.Minimum;
            // With no range, both steps are 0, so the arrow keys and page keys do nothing.
            scrollBar.SmallChange = range * 0.02;
            scrollBar.LargeChange = range * 0.1;
        }

        /// <summary>
        /// Loads the data from the data provider in the background
        /// </summary>
        private void InitializeLoadOnlyMode()
        {
            if (_dataProvider != null)
            {
                List<GraphDataPoint> curve = GetDataPoints((long)_xAxis.Minimum, (long)_xAxis.Maximum);
                LoadData(curve);
            }
            AddPointsToOxyPlotCurve();

            scrollBar.Minimum = 0;
            // This can go negative when the data is shorter than one window.
            scrollBar.Maximum = _dataProvider != null ? _dataProvider.GetLastDataPoint().X - _xAxisRangeTicks : 0;
            _scrollBarValueChangedFromCode = true;
            scrollBar.Value = 0;
            _scrollBarValueChangedFromCode = false;
        }

        /// <summary>
        /// The old series are removed before new ones are created, so the plot never holds
        /// duplicate curves.
        /// </summary>
        private void InitializeCurves(bool checkAxes = false)
        {
            if (_yAxis != null)
            {
                if (_curve != null)
                {
                    PlotModel.Series.Remove(_curve);
                }
                InitAndAddCurve(out _curve);
            }
            if (_isUsing2YAxes)
            {
                if (_curve2 != null)
                {
                    PlotModel.Series.Remove(_curve2);
                }
                InitAndAddCurve(out _curve2);
                _curve2.YAxisKey = Y_AXIS2_KEY;
            }
        }

        private void InitAndAddCurve(out Ls1OxyPlotLineSeries curve)
        {
            curve = new Ls1OxyPlotLineSeries()
            {
                IsVisible = true,
                Color = OxyColor.FromRgb((byte)0, (byte)0, (byte)255),
                LineStyle = LineStyle.Solid,
                LineJoin = LineJoin.Miter,
                // Create a crisp line rendering by using geometric accuracy for the edge rendering modes
                EdgeRenderingMode = EdgeRenderingMode.PreferGeometricAccuracy,
                StrokeThickness = 1.0
            };
            // Both curves are drawn in blue.
            PlotModel.Series.Add(curve);
        }
    }
}
