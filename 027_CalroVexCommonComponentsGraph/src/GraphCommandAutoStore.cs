using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// This is a WITHOUT Execute command.
    /// Stores the previous value.
    /// Caller should call StoreMementoNew when comitting to the new value before adding the command to the stack.
    /// </summary>
    public class GraphCommandAutoStore : GraphCommand
    {
        /// <summary>
        /// Create a graph command to automatically do all the resizing needed.
        /// </summary>
        /// <param name="action">What action created this command.</param>
        /// <param name="graphObject">The graph object which will handle the redo/undo</param>
        /// <param name="actionName">The name which describes the action.</param>
        public GraphCommandAutoStore(IGraphObjectUndo graphObject, GraphAction action, string actionName)
            : base(graphObject, action, actionName)
        {
            // Checked here as well because the cast below turns a non-IWritable object into null
            // without an error.
            CheckParameter.ForNull(graphObject, "graphObject");

            // Store the original saved settings
            this.StoreMementoPrevious(graphObject as IWritable, GraphPartsToStore.DefaultSettingsOnly);
        }

        /// <summary>
        /// Create a graph command to automatically do all the resizing needed.
        /// </summary>
        /// <param name="action">What action created this command.</param>
        /// <param name="graphObject">The graph object which will handle the redo/undo</param>
        /// <param name="whatToStore">What to store in the memento</param>
        /// <param name="actionName">The name which describes the action.</param>
        public GraphCommandAutoStore(IGraphObjectUndo graphObject, GraphPartsToStore whatToStore, GraphAction action, string actionName)
            : base(graphObject, action, actionName)
        {
            // Only the 'before' memento is captured; NewValue stays null until StoreMementoNew is
            // called, and Redo fails on a null NewValue.
            CheckParameter.ForNull(graphObject, "graphObject");

            // Store the original saved settings
            this.StoreMementoPrevious(graphObject as IWritable, whatToStore);
        }
    }
}
