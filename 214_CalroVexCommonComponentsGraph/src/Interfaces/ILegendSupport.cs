/*
 * Internal source of legend entries. It reports its item count and builds items from automatic
 * text ids, entry type, image contents, a default colour and a font.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Legend;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	internal interface ILegendSupport
	{
		int LegendItemCount { get; }

		LegendItemCollection GetLegendItems(List<Guid> automaticTextIds, LegendEntryType legendEntryType, LegendImageContents imageContents, Color defaultColor, Font font);
	}
}
