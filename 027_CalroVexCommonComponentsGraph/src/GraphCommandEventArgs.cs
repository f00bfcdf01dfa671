using System;


namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Event args pertaining to a graph command.
    /// </summary>
    /// <remarks>
    /// This event allows one to turn a graph command into an undo/redo command through event manipulation.
    /// </remarks>
    public class GraphCommandEventArgs : EventArgs
    {
        /// <summary>
        /// Create the event args from the given command.
        /// </summary>
        /// <param name="command">The command.</param>
        public GraphCommandEventArgs(GraphCommand command)
        {
            // The command is stored as is; handlers may receive null if a null command was passed.
            Command = command;
        }

        /// <summary>
        /// Derived class constructor, where one gets to do something else other the string constructor
        /// </summary>
        protected GraphCommandEventArgs()
        {
        }

        /// <summary>
        /// Command description.
        /// </summary>
        public GraphCommand Command { get; private set; }
    }
}
