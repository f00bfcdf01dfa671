/*
 * Undoes and redoes a move of a graph object by loading a saved memento stream into it. Redo loads
 * NewValue and Undo loads PreviousValue, both taken from the base class.
 */
namespace CalroVex.CommonComponents.Graph {
    using System.IO;

    using CalroVex.CommonComponents.Graph.Interfaces;

    /// <summary>
    /// Undo/redo for changes to an object position.
    /// </summary>
    internal class MoveCommand : GraphCommandAutoStore {
        public MoveCommand(GraphBaseObject graphObject, string actionName)
            : base(graphObject, GraphAction.ObjectMoved, actionName) {
        }

        protected override void ActionRedo() {
            this.ActionMove(this.NewValue as Stream);
        }

        protected override void ActionUndo() {
            this.ActionMove(this.PreviousValue as Stream);
        }

        private void ActionMove(Stream stream) {
            GraphBaseObject graphObject = this.GraphObject as GraphBaseObject;
            if (graphObject != null) {
                // Redraw is called once before and once after loading the memento, so it runs with
                // both the old state and the loaded state. Nothing happens if GraphObject is not a
                // GraphBaseObject.
                graphObject.Redraw();
                graphObject.LoadMemento(stream);
                graphObject.Redraw();
            }
        }
    }
}
