using System;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// This class is used in conjunction with the Curve Added Event on 
    /// Curves Display. It contains the added line.
    /// </summary>
    public class CurveEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of CurveEventArgs
        /// </summary>
        /// <param name="graphCurve">Graph curve</param>
        public CurveEventArgs(IGraphCurve graphCurve)
        {
            // A null curve is rejected here, so handlers may rely on Curve being set.
            General.CheckParameter.ForNull(graphCurve);
            Curve = graphCurve;
        }

        /// <summary>
        /// Gets the curve that changed.
        /// </summary>
        public IGraphCurve Curve { get; private set; }
    }
}
