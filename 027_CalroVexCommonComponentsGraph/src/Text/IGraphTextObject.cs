using System;
using System.Drawing;

using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Base for graph objects that show text; TextChanged is raised when Text changes.
	/// </summary>
	public interface IGraphTextObject : IBorderedGraphObject
	{
		/// <summary>
		/// Gets or sets the angle of the text.
		/// </summary>
		int TextAngle { get; set; }
		
		/// <summary>
		/// Gets or sets the color of the text.
		/// </summary>
		Color TextColor { get; set; }

		/// <summary>
		/// Gets or sets the Font Settings of the text.
		/// </summary>
		FontSettings Font { get; set;}

		/// <summary>
		/// Gets or sets the text of this object.
		/// </summary>
		string Text { get; set; }

		/// <summary>
		/// Notify when the text of this GraphTextObject has changed.
		/// </summary>
		event EventHandler<TextChangedEventArgs> TextChanged;
	}
}
