/*
 * Carries the graph object being reset to event handlers; the constructor rejects a null object
 * with an ArgumentNullException whose message is built from the GraphObjectFailure resource text.
 */
namespace CalroVex.CommonComponents.Graph.Interfaces
{
    using System;
    using CalroVex.CommonComponents.Graph.Properties;

    public class GraphObjectResetEventArgs : EventArgs
    {
        public GraphObjectResetEventArgs(IGraphObject objectBeingReset)
        {
            if (objectBeingReset == null)
            {
                throw new ArgumentNullException(nameof(objectBeingReset), string.Format(Resources.GraphObjectFailure, "The object being reset cannot be null."));
            }

            this.ObjectBeingReset = objectBeingReset;
        }

        public IGraphObject ObjectBeingReset { get; private set; }
    }
}
