/*
 * Holds an axis size and the bounding rectangles of its first and last ticks as plain settable
 * values, with no checks or derived results.
 */
using System.Drawing;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxisSizes
    {
        //-------------------------------------------------------------------------------
        #region Constructors

        public AxisSizes()
        {

        }

        /// <summary>
        /// Stores the values as given; the parameterless constructor leaves all three at their
        /// empty defaults.
        /// </summary>
        public AxisSizes(SizeF axisSize, RectangleF firstTickBounds, RectangleF lastTickBounds)
        {
            AxisSize = axisSize;
            FirstTickBounds = firstTickBounds;
            LastTickBounds = lastTickBounds;
        }
        #endregion

        //-------------------------------------------------------------------------------
        #region Public methods

        public SizeF AxisSize { get; set; }

        public RectangleF FirstTickBounds { get; set; }

        public RectangleF LastTickBounds { get; set; }

        /// <summary>
        /// Returns fixed text, so output shows none of the stored sizes.
        /// </summary>
        public override string ToString()
        {
            return "Axis sizes";
        }
        #endregion
    }
}
