/*
 * Graph layout settings: axis sizing and label spacing, the curve-area border and shadow,
 * stacking, Y-axis arrangement, and per-axis widths and heights. SettingsChanged and
 * YAxesLayoutChanged are the events for listeners.
 */
using System;
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphLayout
	{
		bool AutoSizeAxes { get; set; }

		bool AxesAllOutside { get; }
		bool AxesInsideAndOutside { get; }

		int AxisToLabelSpacing { get; set; }
	    CurvesBorderStyle BorderCurvesArea { get; set; }
	    int ShadowWidth { get; set; }
	    ShadowStyle ShadowStyle { get; set; }
	    Color ShadowColor { get; set; }

	    event EventHandler<GraphCommandEventArgs> SettingsChanged;

		bool StackedAxes { get; set; }
		YAxesLayout YAxesLayout { get; set; }
		event EventHandler<GraphCommandEventArgs> YAxesLayoutChanged;

		/// <summary>
		/// Widths and heights are kept per axis index. The RectangleF overloads take a bounding
		/// rectangle to measure against.
		/// </summary>
		int GetYAxisWidth(int index);
		int GetYAxisWidth(int index, RectangleF boundingRect);
		void SetYAxisWidth(int index, int width);

		int GetXAxisHeight(int index);
		int GetXAxisHeight(int index, RectangleF boundingRect);
		void SetXAxisHeight(int index, int height);

		void ResetWidthsAndHeights();

		void ResetToDefaults();
	}
}
