using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Title interface.
	/// </summary>
	public interface ITitle : IGraphTextObject
	{
		/// <summary>
		/// Gets or sets the auto size for this title.
		/// </summary>
		AutoSizeType AutoSize{get; set;}
	}
}
