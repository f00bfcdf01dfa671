/*
 * Carries the kind of selection change to event handlers.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    using System;

    public class GraphSelectionEventArgs : EventArgs
    {
        private readonly GraphSelectionChangeType _changeType;

        public GraphSelectionEventArgs(GraphSelectionChangeType changeType)
        {
            this._changeType = changeType;
        }

        /// <summary>
        /// Leaves the change type at the enum's default value for derived classes.
        /// </summary>
        protected GraphSelectionEventArgs()
        { }

        public GraphSelectionChangeType ChangeType => this._changeType;

        /// <summary>
        /// Shared instances for the two change types, so raising code can reuse them instead of
        /// allocating new arguments each time.
        /// </summary>
        public static readonly GraphSelectionEventArgs ObjectChanged = new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged);
        public static readonly GraphSelectionEventArgs SelectedPointsChanged = new GraphSelectionEventArgs(GraphSelectionChangeType.SelectedPointsChanged);
    }
}
