using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Annotation interface.
	/// </summary>
	public interface IAnnotation : IGraphTextObject
	{
		/// <summary>
		/// Gets the arrowhead style for this annotation.
		/// </summary>
		ArrowheadStyle AnnotationArrowhead { get; set; }

		/// <summary>
		/// Gets the coordinate system of this object.  It can be based on data coordinates or axis coordinates.
		/// </summary>
		/// <value>POsitioning coordinate system.</value>
		CoordinateSystem CoordinateSystem { get; }

		/// <summary>
		/// Gets the curve associated with this annotation.
		/// </summary>
		/// <value>IGraphCurve associated with this annotation.</value>
		IGraphCurve Curve { get; }

		/// <summary>
		/// Gets or sets whether to draw an arrow from the annotation to its curve.
		/// </summary>
		DrawArrowLine AnnotationDoDrawArrow { get; set; }

		/// <summary>
		/// Gets the results matrix with which this annotation is associated.
		/// </summary>
		/// <value>Results matrix with which this annotation is associated.</value>
		IGraphResultsMatrix GraphResultsMatrix { get; }

		/// <summary>
		/// Gets a flag indicating whether the point that this annotation should
		/// anchor to has be defined or not.
		/// </summary>
		/// <value>
		///     <c>true</c> if the positioning position is defined, otherwise <c>false</c>.
		/// </value>
		/// <remarks>
		///  This is used when stamping points is being done one point at a time.
		/// </remarks>
		bool IsPointDefined{ get; }

		/// <summary>
		/// Gets or sets the width of the line from the annotation to its curve.
		/// </summary>
		int AnnotationLineWidth { get; set; }
		
		/// <summary>
		/// Gets or sets the style to use when drawing the line from the annotation to its curve.
		/// </summary>
		GraphLineStyle AnnotationLineStyle { get; set; }
		
		/// <summary>
		/// Gets or sets the point on the curve to which this annotation is anchored.
		/// </summary>
		int PointIndex { get; set; }

		/// <summary>
		/// Gets a flag indicating whether the annotation is positioned using axis coordinates or not.
		/// </summary>
		bool UsesAxisCoordinates { get; }

		/// <summary>
		/// Gets the X variable associated with this annotation.
		/// </summary>
		/// <value>IVariableDisplay of the X variable associated with this annotation.</value>
		IVariableDisplay XVariable { get; }

		/// <summary>
		/// Gets the Y variable associated with this annotation.
		/// </summary>
		/// <value>IVariableDisplay of the Y variable associated with this annotation.</value>
		IVariableDisplay YVariable { get; }

        /// <summary>
        /// Gets or sets whether or not the text is defined as rich text.
        /// </summary>
        bool TextIsNotRichText { get; set; }

        /// <summary>
        /// Gets or sets whether or not the annotation should be hidden.
        /// </summary>
        bool ShouldBeHidden { get; set; }
	}
}
