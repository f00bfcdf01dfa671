using System.ComponentModel;
using CalroVex.CommonComponents.Graph.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Defines the arrowheads that can be used with the line to an annotation.
	/// </summary>
	[TypeConverter(typeof(GraphLocalizedEnumConverter))]
	public enum ArrowheadStyle
	{
		/// <summary>
		/// No arrowhead.
		/// </summary>
		None = 0, // None => No arrow

		/// <summary>
		/// SmallArrow.
		/// </summary>
		SmallArrow = 1,

		/// <summary>
		/// LargeArrow.
		/// </summary>
		LargeArrow = 2,

		/// <summary>
		/// Circle.
		/// </summary>
		Circle = 3,

		/// <summary>
		/// Target.
		/// </summary>
		Target = 4,

		/// <summary>
		/// Vertical line .
		/// </summary>
		VerticalLine = 5,

		/// <summary>
		/// Horizontal line.
		/// </summary>
		HorizontalLine = 6,
		Filled = 7,
		FilledArrow = 8,
	}
}
