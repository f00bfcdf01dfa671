/*
 * Gives an object a fixed internal id. UpdatePositionAndFont copies position and font from a
 * source, with initialUpdate marking the first update.
 */
using System;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGraphBaseObjectIdentifier
	{
		Guid InternalId { get; }
		bool UpdatePositionAndFont(IGraphBaseObject source, bool initialUpdate);
	}
}
