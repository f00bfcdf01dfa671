using System.ComponentModel;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	///  Specifies if an anchor line should be drawn for an annotation and how the anchor line is drawn.
	/// </summary>
	[TypeConverter(typeof(GraphLocalizedEnumConverter))]
    public enum DrawArrowLine
	{
		/// <summary>
		/// Do not draw an anchor line.
		/// </summary>
		No,
		
		/// <summary>
		/// Draw a line from the annotation to its curve.
		/// </summary>
		Yes,

		/// <summary>
		/// Arrowhead positioned on a curve.
		/// </summary>
		ArrowheadOnly,
		ToFirstPointInZone,
		YAxisToEndPoint,
		// Members the main program's callers use.
		UseDrawArrowLineValue = 1000,
	}
}
