/*
 * Records one selected label on an axis as an ISubSelection: the axis, which must not be null, and
 * the label's index, which is stored without any range check.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Axis
{
    internal class AxisLabelSelected : ISubSelection
    {
        private readonly AxisDefinition _axis;
        private readonly int _labelIndex;

        public AxisLabelSelected(AxisDefinition axis, int labelIndex)
        {
            CheckParameter.ForNull(axis, "axis in AxisLabelSelected");
            this._axis = axis;
            this._labelIndex = labelIndex;
        }

        public AxisDefinition Axis
        {
            get { return this._axis; }
        }

        public int LabelIndex
        {
            get { return this._labelIndex; }
        }
    }
}
