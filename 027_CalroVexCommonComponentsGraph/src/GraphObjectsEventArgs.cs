using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>Event arguments for graph object selection events.
	/// </summary>
	public class GraphObjectsEventArgs : EventArgs
    {
		#region CONSTRUCTION

        /// <summary>
        /// Constructs an instance with the referenced selected objects.
        /// </summary>
        /// <param name="selection">Reference to the currently selected objects.</param>
        public GraphObjectsEventArgs(IEnumerable<IGraphObject> selection)
        {
            // The selection is copied, so later changes to the source collection do not alter
            // these arguments; a null selection throws in the foreach.
            _objects = new List<IGraphObject>();

            foreach (var item in selection)
            {
                _objects.Add(item);
            }
        }

        /// <summary>Protected constructor to ensure event arguments can only be built using one of the patterns specific constructors.
        /// </summary>
        protected GraphObjectsEventArgs()
        {
            _objects = new List<IGraphObject>();
        }

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>Count of currently selected objects.
		/// </summary>
		public int Count
        {
            get{ return _objects.Count; }
        }

		#endregion

		#region PUBLIC METHODS

		/// <summary>The currently selected object in the range 0 to Count-1.
		/// </summary>
		public IGraphObject this[int index]
        {
            get{ return _objects[index]; }
        }

		/// <summary>Returns true if the given item is in the event argument list.
		/// </summary>
		public bool Contains(IGraphObject graphObject)
        {
            bool found = false;

            for(int i = 0; i < _objects.Count; i++)
            {
                // Reference equality: the list holds interfaces, so this finds the same instance,
                // not an equal one.
                if(_objects[i] == graphObject)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }
		#endregion

		#region DATA

		private readonly List<IGraphObject> _objects;

		#endregion
	}
}
