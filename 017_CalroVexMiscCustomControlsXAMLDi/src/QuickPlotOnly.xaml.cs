using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
	/// <summary>
	/// Static helper class to do plot drawing in this control.
	/// </summary>
	internal static class QuickPlotDraw
	{
		/// <summary>
		/// Creates and returns a FrameworkElement representing the graph data in the specified plotData string
		/// </summary>
		public static FrameworkElement MakePlot(string plotData)
		{
			//create a geometry drawing that will display the general plot curve
			GeometryDrawing plotCurveAndML = null;

			//some defaults
			//the multiplier for all sizes
			//this is calculated so that the stroke of the drawing is grouted to an 'integer' size when the drawing is actually scaled to actual size
			//if other measurement resulted in fractions, the drawing becomes blury
			int coordinateMult = 1;

			//the highest y-axis point
			int yTop = 1000;
			//the lowest y-axis point (will always be considered zero)
			int yBottom = 0;

			//the ML guideline
			int mlGuideLine = 500;

			//number of data points
			int numberOfDataPoints = 500;

			//if we have valid plot data fill out plotCurveAndML
			if (!string.IsNullOrEmpty(plotData) && !string.IsNullOrEmpty(plotData.Replace('0', ' ').Replace(',', ' ').Trim()))
			{
				// Splits on every comma, so an entry like "0,10,,20" gives an empty string that
				// stops the parse loop below at that point.
				string[] plotDataArray = plotData.Split(',');

				if (plotDataArray.Length > 0)
				{
					//convert from comma separated string to number array, also calc max and min
					int[] plotyArray = new int[plotDataArray.Length];
					int loadedCount = plotDataArray.Length;
					for (int i = 0; i < plotDataArray.Length; i++)
					{


						//on error into loop fail...whatever data is loaded gets displayed.
						if (!int.TryParse(plotDataArray[i], out plotyArray[i]))
						{
							loadedCount = i;
							break;
						}

						//ignore initial value...usually 0 by design here
						if (i == 0)
							continue;

						//determine high and low point of plot
						if (plotyArray[i] > yTop)
							yTop = plotyArray[i];
						else if (plotyArray[i] < yBottom)
							yBottom = plotyArray[i];
					}

					//scale the coordinates to go from yBottom to yTop
					//so it always fits within the same sized plot
					//NOTE:  That since it scales on the y-asis the plot curve is never exactly the same
					//based on the min and max points set.
					coordinateMult = (yTop - yBottom);

					// Integer division: with yTop 1000, yBottom 0 and 250 points the multiplier is
					// 4; with more than 1000 points it is held at 1 so x coordinates and the
					// pen width do not collapse.
					coordinateMult = System.Math.Max(1, coordinateMult / plotDataArray.Length);

					//create the plot path
					plotCurveAndML = new GeometryDrawing();

					StreamGeometry sgCurve = new StreamGeometry();
					using (StreamGeometryContext sgc = sgCurve.Open())
					{
						// Starts at 1 because entry 0 holds the ML guideline value, not a curve
						// point; with only one entry no figure is begun.
						for (int iY = 1; iY < loadedCount; iY++)
						{
							// Only entries parsed before any failed TryParse are drawn.
							int yCoordinate = plotyArray[iY];
							// Each point steps 2 * coordinateMult along x; with a multiplier of 4
							// point 3 sits at x = 24.
							int xCoordinate = iY * coordinateMult * 2;

							// Draw the figures
							if (iY == 1)
								sgc.BeginFigure(new Point(xCoordinate, yCoordinate), false, false);
							else
								sgc.LineTo(new Point(xCoordinate, yCoordinate), true, true);
						}
					}

					plotCurveAndML.Geometry = sgCurve;

					// Pen width scales with the multiplier so the stroke stays in proportion once
					// the image is scaled to its 200 high border.
					plotCurveAndML.Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Black, coordinateMult*10);
					plotCurveAndML.Pen.StartLineCap = plotCurveAndML.Pen.EndLineCap = PenLineCap.Round;

					//set our ML line spot
					mlGuideLine = plotyArray[0];
					// Keeps the count including entry 0, so the guideline and grid span (Length -
					// 1) steps, matching the last curve x.
					numberOfDataPoints = plotDataArray.Length;
				}

			}

			//create a geometry drawing that will dislay the ml dash line marking
			//also lets us use the same 'flip' group as the curve, and the flip group is
			//what the drawing group will use to flip the result to display correctly
			GeometryDrawing mlLine = new GeometryDrawing();

			StreamGeometry sgML = new StreamGeometry();
			using (StreamGeometryContext sgc = sgML.Open())
			{
				// With no valid data this is 499 * 1 * 2 = 998, using the default 500 points and
				// multiplier 1.
				int xEndCoordinate = (numberOfDataPoints - 1) * coordinateMult * 2;
				sgc.BeginFigure(new Point(0, mlGuideLine), false, false);
				sgc.LineTo(new Point(xEndCoordinate, mlGuideLine), true, true);
				// Unstroked move to the horizontal midpoint so the vertical marker starts as a
				// separate segment.
				sgc.LineTo(new Point(xEndCoordinate / 2, 0), false, true);
				sgc.LineTo(new Point(xEndCoordinate / 2, yTop), true, true);
			}

			mlLine.Geometry = sgML;
			mlLine.Pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Red, coordinateMult*10/2);
			mlLine.Pen.StartLineCap = PenLineCap.Round;
			mlLine.Pen.DashStyle = DashStyles.Dash;

			//create a grid and tick lines for the plot subview
			GeometryDrawing gridAndTicks = new GeometryDrawing();

			StreamGeometry linesSGM = new StreamGeometry();
			using (StreamGeometryContext sgc = linesSGM.Open())
			{
				int xMaxSize = ((numberOfDataPoints - 1) * coordinateMult * 2);
				// Grid spacing is ten multiplier units, falling back to 10 when the multiplier is
				// 0 so the loops still advance.
				int stepSize = ((coordinateMult != 0) ? coordinateMult : 1) * 10;
				for (int i = 0; i < yTop; i += stepSize)
				{
					if (i == 0)
					{
						sgc.BeginFigure(new Point(0, 0), false, false);
						sgc.LineTo(new Point(xMaxSize, 0), true, true);
					}
					else
					{
						// Unstroked move between grid lines so no diagonal joins one line to the
						// next.
						sgc.LineTo(new Point(0, i), false, false);
						sgc.LineTo(new Point(xMaxSize, i), true, true);
					}
				}

				// Vertical ticks run to numberOfDataPoints * 2 * mult, one step further than the
				// horizontal lines reach.
				for (int i = 0; i < numberOfDataPoints * coordinateMult * 2; i += stepSize)
				{
					sgc.LineTo(new Point(i, 0), false, false);
					sgc.LineTo(new Point(i, yTop), true, true);
				}
			}

			gridAndTicks.Geometry = linesSGM;
			gridAndTicks.Pen = new System.Windows.Media.Pen(Brushes.LightGray, coordinateMult);

			//the drawing group is what actually does the flip to make the y-axis go up from 0 and
			//for the drawn lines to display
			DrawingGroup drawingGroup = new DrawingGroup();
			// Added first so the guideline and curve are drawn over the grid.
			drawingGroup.Children.Add(gridAndTicks);
			drawingGroup.Children.Add(mlLine);
			if (plotCurveAndML != null)
				drawingGroup.Children.Add(plotCurveAndML);
			
			//image that will represent the plot
			DrawingImage drawingImage = new DrawingImage(drawingGroup);
			// Freezing makes the image read-only; a new one is built on every call rather than
			// edited.
			drawingImage.Freeze();
			
			Image drawingViewer = new System.Windows.Controls.Image()
								{
									Source = drawingImage,
									HorizontalAlignment = System.Windows.HorizontalAlignment.Left
								};

			Border borderedDrawingViewer = new Border()
			{
				Child = drawingViewer,
				BorderBrush = System.Windows.Media.Brushes.Green,
				BorderThickness = new Thickness(1),
				HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
				VerticalAlignment = System.Windows.VerticalAlignment.Top,
				Margin = new Thickness(10),
				Height = 200
			};

			return borderedDrawingViewer;
		}

	}

	/// <summary>
	/// Interaction logic for QuickPlotOnly.xaml
	/// </summary>
	public partial class QuickPlotOnly : UserControl, CalroVex.Utils.IQuickPlot
	{
		public QuickPlotOnly()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Always empty and ignores assignments; the plot is driven only by PlotData.
        /// </summary>
        public string Text
        {
            get { return string.Empty; }
            set { }
        }
        
		#region Dependency Properties
		public static readonly DependencyProperty ImageGuidTextProperty = DependencyProperty.Register("ImageGuidText", typeof(string), typeof(QuickPlotOnly));

		/// <summary>
		/// Defaults to empty, which draws the grid and guideline without a curve.
		/// </summary>
		public static readonly DependencyProperty PlotDataProperty = DependencyProperty.Register("PlotData", typeof(string), typeof(QuickPlotOnly), new PropertyMetadata("", OnPlotDataChanged));
		#endregion

		#region Dependency Properties Methods

		public string ImageGuidText
		{
			get { return (string)GetValue(ImageGuidTextProperty); }
			set { SetValue(ImageGuidTextProperty, value); }
		}

		public System.Guid ImageGuid { get; set; }

		public string PlotData
		{
			get { return (string)GetValue(PlotDataProperty); }
			set { SetValue(PlotDataProperty, value); }
		}

		private static void OnPlotDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as QuickPlotOnly).OnPlotDataChanged(e);
		}

		private void OnPlotDataChanged(DependencyPropertyChangedEventArgs e)
		{
			UpdateDrawing();
		}
		#endregion

		#region UI Helpers

		/// <summary>
		/// Updates the plot drawing.
		/// </summary>
		private void UpdateDrawing()
		{
			// Replaces the whole content, including the Image declared in XAML, with a freshly
			// built plot.
			this.Plot.Children.Clear();
			this.Plot.Children.Add(QuickPlotDraw.MakePlot(this.PlotData));
		}
		#endregion
	}
}
