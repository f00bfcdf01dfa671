using System.Drawing;

using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Text
{
	/// <summary>
	/// Header interface.
	/// </summary>
	public interface IHeader : IBorderedGraphObject
	{
		/// <summary>
		/// Gets or sets the text color.
		/// </summary>
		System.Drawing.Color TextColor { get; set; }

        /// <summary>
        /// Gets or sets the Font Settings of the text.
        /// </summary>
        FontSettings Font { get; set;}

		/// <summary>
		/// Text items shown in the header, in list order.
		/// </summary>
		List<GraphTextItem> Items { get; set; }
	}
}
