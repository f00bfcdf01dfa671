namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Undo step for adding or deleting graph objects (drawing objects, cursors, inset graphs,
    /// annotations and point stamps): the graph's objects are stored before the change when the
    /// command is made and after it by StoreMementoNew.
    /// </summary>
    public class ObjectsCommand : GraphCommand
    {
        private const GraphPartsToStore ObjectParts = GraphPartsToStore.DrawingObjects | GraphPartsToStore.Cursors |
            GraphPartsToStore.InsetGraphs | GraphPartsToStore.Annotations;

        private readonly MainGraph _mainGraph;

        public ObjectsCommand(MainGraph mainGraph, GraphAction action, string actionName)
            : base(mainGraph, action, actionName)
        {
            _mainGraph = mainGraph;
            StoreMementoPrevious(mainGraph, ObjectParts);
        }

        /// <summary>
        /// Stores the graph's objects as they are after the change.
        /// </summary>
        public void StoreMementoNew()
        {
            StoreMementoNew(_mainGraph, ObjectParts);
        }
    }
}
