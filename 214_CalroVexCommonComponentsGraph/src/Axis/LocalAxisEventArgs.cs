using System;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Event arguments for axis changes issued via the dialog
    /// </summary>
    internal class LocalAxisEventArgs: GraphCommandEventArgs
    {
        /// <summary>
        /// Both values are fixed at construction, so a handler cannot change what it reports to
        /// later handlers of the same event.
        /// </summary>
        private readonly AxisAction _action;
        private readonly AxisPartChanged _partChanged;

        /// <summary>
        /// Leaves both fields at their default enum values and passes nothing to the base
        /// constructor, so instances made this way carry no dialog action, part or command.
        /// </summary>
        protected LocalAxisEventArgs()
        {}

        /// <summary>
        /// Class to propagate new graph axis values to graph
        /// </summary>
        /// <param name="action">Apply</param>
        /// <param name="partChanged">Linear axis or logarithmic axis</param>
        /// <param name="command">Command (graph based)</param>
        public LocalAxisEventArgs(AxisAction action, AxisPartChanged partChanged, GraphCommand command)
            : base(command)
        {
            _action = action;
            _partChanged = partChanged;
        }

        /// <summary>
        /// Gets the action taken on the dialog (apply or ok)
        /// </summary>
        public AxisAction Action
        {
            get { return _action; }
        }

        /// <summary>
        /// Gets the axis part on the dialog (linear or logarithmic)
        /// </summary>
        public AxisPartChanged PartChanged
        {
            get { return _partChanged; }
        }
    }
}
