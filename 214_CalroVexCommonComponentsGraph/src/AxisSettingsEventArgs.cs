/*
 * Event data holding an axis and a GraphPartsToStore value. The axis is fixed at construction, and
 * the parts value can still be changed.
 */
using System;

namespace CalroVex.CommonComponents.Graph {
    public class AxisSettingsEventArgs : EventArgs {
        readonly IAxis _axis;

        protected AxisSettingsEventArgs() { }

        public AxisSettingsEventArgs(IAxis axis, GraphPartsToStore partsChanged) {
            _axis = axis;
            PartsChanged = partsChanged;
        }

        public IAxis Axis {
            get { return _axis; }
        }

        public GraphPartsToStore PartsChanged { get; set; }
    }
}
