using System;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Event arguments for the curves display event.
    /// </summary>
    public class CurvesDisplayEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CurvesDisplayEventArgs class.
        /// </summary>
        public CurvesDisplayEventArgs
        (
            RepositionObjects repositionRequired,
            ForceUpdate forceUpdate = ForceUpdate.No
        )
        {
            // ForceUpdate defaults to No, so callers that only signal repositioning can pass a
            // single argument.
            RepositionRequired = repositionRequired;
            ForceUpdate = forceUpdate;
        }

        /// <summary>
        /// Gets a value indicating whether repositioning of objects need to be done.
        /// </summary>
        public RepositionObjects RepositionRequired { get; private set; }

        /// <summary>
        /// Gets value to indicate whether it should be force refreshed.
        /// </summary>
        public ForceUpdate ForceUpdate { get; private set; }
    }
}
