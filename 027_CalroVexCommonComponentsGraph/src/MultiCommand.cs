/*
 * Groups several graph commands so that they undo and redo as one step on a MainGraph. Commands
 * run in the order they were added on Redo and in reverse order on Undo, so later changes are
 * reverted first. Redraw is suspended for the whole batch and resumed in a finally block. After
 * each batch, the objects touched by the child commands can be selected.
 */
#region File (UTF-8) BOM test
#pragma warning disable 1587
#pragma warning restore 1587
#endregion // File (UTF-8) BOM test

namespace CalroVex.CommonComponents.Graph {
    using System;
    using System.Collections.Generic;

    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Interfaces;

    /// <summary>
    /// For undo/redo when a combination of several commands is required.
    /// </summary>
    public class MultiCommand : GraphCommand {
        #region " Data members "

        /// <summary>
        /// The graph whose redraw is suspended around each batch and whose selection is updated
        /// afterwards.
        /// </summary>
        readonly MainGraph _mainGraph;
        /// <summary>
        /// Child commands in the order they were added; Undo walks this list backwards.
        /// </summary>
        private readonly List<GraphCommand> _commands = new List<GraphCommand>();

        #endregion

        public MultiCommand(GraphAction graphAction, string actionName, MainGraph mainGraph)
            : base(graphAction) {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            this.ActionName = actionName;
            this._mainGraph = mainGraph;
        }

        public void AddCommand(GraphCommand command) {
            CheckParameter.ForNull(command, "command");
            this._commands.Add(command);
        }

        /// <summary>
        /// The index is passed straight to the list, so an out-of-range index throws as
        /// List&lt;T&gt; does.
        /// </summary>
        public GraphCommand this[Int32 index] {
            get {
                return this._commands[index];
            }
        }

        public Int32 Count {
            get {
                return this._commands.Count;
            }
        }

        #region " Public methods "

        /// <summary>
        /// Redo this command
        /// </summary>
        /// <returns>True if already undone</returns>
        public override Boolean Redo() {
            // Suspending redraw means each child command's change does not repaint the graph on
            // its own. The finally block resumes drawing even if a child throws partway through.
            this._mainGraph.SuspendRedraw();
            try {
                foreach (GraphCommand command in this._commands) {
                    command.Redo();
                }
                this.SelectObjects(this.RedoSelectionType);
            }
            finally {
                this._mainGraph.ResumeRedraw();
            }

            // The result is always true, whatever the child commands return.
            return true;
        }

        /// <summary>
        /// Undo this command
        /// </summary>
        /// <returns>True if already redone</returns>
        public override Boolean Undo() {
            this._mainGraph.SuspendRedraw();
            try {
                // Reverse order matters when commands depend on each other: a command added after
                // another is undone before it.
                for (Int32 index = this._commands.Count - 1; index >= 0; index--) {
                    this._commands[index].Undo();
                }
                this.SelectObjects(this.UndoSelectionType);
            }
            finally {
                this._mainGraph.ResumeRedraw();
            }

            return true;
        }

        #endregion

        #region " Private methods "

        /// <summary>
        /// Update the selection state of the command.
        /// </summary>
        private void SelectObjects(CommandSelectionType selectionType) {
            // With CommandSelectionType.None the current selection is left alone. Otherwise every
            // child command's graph object is selected together, and commands without an object
            // are skipped.
            if (selectionType != CommandSelectionType.None) {
                List<IGraphObject> graphObjectList = new List<IGraphObject>(this._commands.Count);
                foreach (GraphCommand command in this._commands) {
                    if (command.GraphObject != null) {
                        graphObjectList.Add(command.GraphObject as IGraphObject);
                    }
                }
                this._mainGraph.SelectObjects(graphObjectList);
            }
        }

        #endregion
    }
}
