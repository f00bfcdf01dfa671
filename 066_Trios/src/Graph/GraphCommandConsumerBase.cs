using System.Drawing;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;

using Trios.DocTabs;

namespace Trios.Graph
{
	/// <summary>
	/// Base of the menu command targets that act on one graph tab: each holds its tab and answers
	/// the commands it owns through TweakMenuItem and HandleCmd.
	/// </summary>
	public abstract class GraphCommandConsumerBase : ICmdConsumer
	{
		protected GraphCommandConsumerBase(GraphTab graphTab)
		{
			GraphTab = graphTab;
		}

		/// <summary>
		/// The graph tab the commands act on.
		/// </summary>
		public GraphTab GraphTab { get; }

		public abstract bool TweakMenuItem(MenuItemWrapper mi);

		public abstract bool HandleCmd(MenuItemWrapper mi);

		/// <summary>
		/// The selection rectangle of the graph, when it is the first selected object: returns its
		/// X extent as base values of the active X axis, and gives its Y extent as display
		/// positions (each Y axis converts them itself). Both ranges are ordered, and both are
		/// undefined when no selection rectangle is shown.
		/// </summary>
		protected virtual DoubleRange GetSelectionRectangleRanges(out DoubleRange yPositionRange)
		{
			yPositionRange = DoubleRange.Undefined;

			ElteVan graph = GraphTab?.Graph;
			if (graph == null || graph.Selection == null || !graph.Selection.AnySelected)
				return DoubleRange.Undefined;

			ISelectionRectangle selectionRectangle = graph.Selection[0] as ISelectionRectangle;
			IAxisConvert xAxisConvert = graph.ActiveXAxis as IAxisConvert;
			if (selectionRectangle == null || xAxisConvert == null)
				return DoubleRange.Undefined;

			RectangleF bounds = selectionRectangle.Bounds;
			DoubleRange xRange = new DoubleRange(xAxisConvert.DisplayPositionToBaseValue(bounds.Left, 0),
			                                     xAxisConvert.DisplayPositionToBaseValue(bounds.Right, 0));
			xRange.Order();

			yPositionRange = new DoubleRange(bounds.Top, bounds.Bottom);
			yPositionRange.Order();
			return xRange;
		}
	}
}
