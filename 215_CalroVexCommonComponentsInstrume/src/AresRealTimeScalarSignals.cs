/*
 * Adjusts the instrument's real-time scalar signal display for the ARES G2. The control gap gets a
 * geometry-specific name when a DMA clamp geometry is selected, the grid label carries no count,
 * and numeric scalars whose value is NaN are left out. A geometry change forces a data refresh so
 * the gap name follows the new geometry.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    internal class AresRealTimeScalarSignals : RealTimeScalarSignals
	{
        public AresRealTimeScalarSignals(AresG2Instrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Forces an update so the gap name follows the newly selected geometry.
        /// </summary>
        public void OnGeometryChanged()
        {
            ForceDataUpdate();
        }

        /// <summary>
        /// Null keeps the base class name; only ControlGap is renamed.
        /// </summary>
        protected override string GetOverridenName(Guid scalarId)
        {
            string result = null;

            if (scalarId == RheologyScalarIds.ControlGap)
            {
                result = GetGapName();
            }
            return result;
        }

        protected override void MakeGridLabel()
        {
            GridLabel = SignalViewHelper.MakeGridLabelNoCount();
        }

        /// <summary>
        /// Returns null unless the instrument is an AresG2Instrument whose selected geometry is a
        /// DMAClampGeometry.
        /// </summary>
        private string GetGapName()
        {
            string result = null;
            AresG2Instrument inst = Instrument as AresG2Instrument;
            if (inst != null)
            {
                DMAClampGeometry geometry = inst.GeometryManager.SelectedGeometry as DMAClampGeometry;
                if (geometry != null)
                    result = DMAClampHelpers.GetGapName(geometry);
            }

            return result;
        }

        /// <summary>
        /// Non-numeric scalars are always included; numeric ones only when their value is not NaN.
        /// </summary>
        protected override bool DoIncludeScalar(Scalar scalar)
        {
            if (scalar.IsNumeric)
            {
                double val = scalar.GetDouble();
                return !double.IsNaN(val);
            }
            else
                return true;
        }
    }
}
