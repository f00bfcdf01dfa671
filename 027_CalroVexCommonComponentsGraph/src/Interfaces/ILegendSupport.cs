using System.Collections.Generic;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Legend;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	/// Implemented by graph objects that contribute entries to the legend; LegendItemCount is the
	/// number of entries this object adds, which lets the caller size the legend.
	/// </summary>
	internal interface ILegendSupport
	{
		/// <summary>
		/// Returns the legend items for the legend, returned as a LegendItemCollection.
		/// </summary>
		/// <returns>LegendItemCollection of legend items.</returns>
		LegendItemCollection GetLegendItems(List<System.Guid> automaticTextIds, LegendEntryType legendEntryType, LegendImageContents imageContents,
			Color defaultColor, Font font, int maxDisplayedLegendItems);

		/// <summary>
		/// Returns the number of items this object will contribute to a legend.
		/// </summary>
		/// <value>Integer value for the number of items this object contributes.</value>
		int LegendItemCount { get; }
	}
}
