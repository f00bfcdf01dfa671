using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Axis {
    /// <summary>
    /// Identifies a sub-selection of a label on an axis.
    /// </summary>
    ///
    internal class AxisLabelSelected : ISubSelection {
        #region Construction

        /// <summary>
        /// Creates an instance of the class with a reference to the given
        /// axis and string contained within the label that is selected.
        /// </summary>
        public AxisLabelSelected(AxisDefinition axis, int labelIndex) {
            CheckParameter.ForNull(axis, "axis in AxisLabelSelected");
            _axis = axis;
            _labelIndex = labelIndex;
        }

        #endregion

        #region Properties

        public AxisDefinition Axis {
            get { return _axis; }
        }

        public int LabelIndex {
            get { return _labelIndex; }
        }

        #endregion

        #region Member Data

        private readonly AxisDefinition _axis;

        private readonly int _labelIndex;

        #endregion
    }
}
