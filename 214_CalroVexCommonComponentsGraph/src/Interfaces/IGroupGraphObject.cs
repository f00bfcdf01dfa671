/*
 * A graph object that groups other base objects and exposes them as a collection. Add returns a
 * bool, and another call adds the selected objects to the selection.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Interfaces
{
	public interface IGroupGraphObject : IGraphBaseObject
	{
		bool Add(IGraphBaseObject objectToAdd);
		bool AddObjectsToSelection(List<IGraphObject> selectedObjects);

		ICollection<IGraphBaseObject> Objects { get; }

		void Remove(IGraphBaseObject objectToRemove);
	}
}
