using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Event arguments for curve events.
    /// </summary>
    public class CurveEventArgs : EventArgs
    {
        public CurveEventArgs(IGraphCurve graphCurve)
        {
            // Null is rejected here so handlers can use Curve without checking it.
            CheckParameter.ForNull(graphCurve);
            Curve = graphCurve;
        }

        /// <summary>
        /// Gets the graph curve.
        /// </summary>
        public IGraphCurve Curve { get; private set; }
    }
}
