/*
 * Keeps a powder flow conditioning procedure's geometry scalars in step with the mounted
 * instrument geometry. When a procedure is created or its geometry changes, the current geometry's
 * diameter and helix angle are copied into the procedure's scalar bucket. This happens only if
 * that geometry is a FlowCellPowder; otherwise the bucket is left as it was.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    /// <summary>
    /// ProcedureScalarHandler for Powder Flow Conditioning procedure.
    /// </summary>
    internal sealed class PowderFlowConditioningStepScalarHandler : StepScalarHandler
    {
        #region Constructors

        public PowderFlowConditioningStepScalarHandler( ArProcedureScalarHandler handler ) : base( handler )
        {

        }

        #endregion

        #region Logic

        /// <summary>
        /// Returns false with both outputs set to NaN when the current geometry is not a
        /// FlowCellPowder, so callers must check the result before using the values. The diameter
        /// is returned as is, not halved to a radius.
        /// </summary>
        private bool TryGetCurrentGeometryParams(out double diameter, out double helixAngle)
        {
            if (Handler.Instrument.CurrentGeometry is FlowCellPowder geometry)
            {
                diameter = geometry.Diameter;
                // The helix angle is looked up by the scalar id of the geometry's own helix-angle
                // dimension definition.
                helixAngle = geometry.GetDimension(geometry.HelixAngleDimensionDefinition.ScalarId);
                return true;
            }

            diameter = double.NaN;
            helixAngle = double.NaN;
            return false;
        }

        #endregion

        #region Event Overrides

        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            if (TryGetCurrentGeometryParams(out double diameter, out double helixAngle))
            {
                scalarBucket[RheologyScalarIds.FlowCellPowderGeometryHelixAngle].SetValue(helixAngle);
                scalarBucket[RheologyScalarIds.Diameter].SetValue(diameter);
            }
        }

        /// <summary>
        /// Handles the actions to perform when a new Procedure is created:
        ///     - Update Geometry Parameters
        ///     - Perform the base class case ProcedureCreated.
        /// </summary>
        /// <param name="scalarBucket">The ScalarBucket of the new Procedure</param>
        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // The geometry scalars are written before the base handling runs, so base
            // ProcedureCreated sees the current helix angle and diameter.
            ProcedureGeometryChanged(scalarBucket);
            base.ProcedureCreated( scalarBucket );
        }

        #endregion
    }
}
