using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	/// <summary>
	///  Interface implemented by objects which have a bounding rectangle.
	/// </summary>
	public interface ISelectionRectangle
	{
		/// <summary>
		/// Gets the bounding rectangle of the object.
		/// </summary>
		/// <value>Rectangle which bounds the object.</value>
		RectangleF Bounds{get;}
	}
}
