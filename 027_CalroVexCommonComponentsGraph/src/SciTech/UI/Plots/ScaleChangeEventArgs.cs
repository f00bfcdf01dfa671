/*
 * Defines event data for scale interactions: a scroll amount for scrolling a scale, and an axis
 * with a scale end for changing one end of a scale.
 */
using System;

namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    public sealed class ScaleScrollEventArgs : EventArgs
    {
        private readonly double _scrollAmount;

        public ScaleScrollEventArgs(double scrollAmount)
        {
            _scrollAmount = scrollAmount;
        }

        public double ScrollAmount
        {
            get { return _scrollAmount; }
        }
    }

    /// <summary>
    /// Unlike the scroll arguments, this class does not derive from EventArgs. Handled is its only
    /// settable member, and it starts false.
    /// </summary>
    public class SingleEndScaleChangeEventArgs
    {
        private readonly AxisType _axisType;
        private readonly ScaleEnd _scaleEnd;

        public SingleEndScaleChangeEventArgs(AxisType axisType, ScaleEnd scaleEnd)
        {
            _axisType = axisType;
            _scaleEnd = scaleEnd;
        }

        public bool Handled { get; set; }

        public AxisType AxisType
        {
            get { return _axisType; }
        }

        public ScaleEnd ScaleEnd
        {
            get { return _scaleEnd; }
        }
    }
}
