using System;

namespace CalroVex.CommonComponents.Graph.SciTech.UI.Plots
{
    /// <summary>
    /// Carries the displayed range of an axis relative to the range when scaling began.
    /// </summary>
    public class RangeChangeEventArgs : EventArgs
    {
        private readonly Range _range;

        public RangeChangeEventArgs(Range range)
        {
            _range = range;
        }

        public Range Range
        {
            get { return _range; }
        }
    }
}
