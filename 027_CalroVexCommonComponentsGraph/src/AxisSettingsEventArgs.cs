/*
 * Event data naming an axis and the graph parts changed on it; the axis is fixed at construction,
 * while PartsChanged stays settable.
 */
using System;

namespace CalroVex.CommonComponents.Graph
{
    public class AxisSettingsEventArgs : EventArgs
    {
        readonly IAxis _axis;

        protected AxisSettingsEventArgs()
        {
        }

        public AxisSettingsEventArgs(IAxis axis, GraphPartsToStore partsChanged)
        {
            _axis = axis;
            PartsChanged = partsChanged;
        }

        public IAxis Axis { get { return _axis; } }

        public GraphPartsToStore PartsChanged { get; set; }
    }
}
