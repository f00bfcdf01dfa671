/*
 * Keeps the procedure's NormalForceFactor scalar in step with the instrument's current geometry,
 * writing NaN when no geometry is loaded, and sets it when a procedure is created.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    internal class PowderConsolidationStepScalarHandler : StepScalarHandler
    {
        #region Constructor

        public PowderConsolidationStepScalarHandler(ArProcedureScalarHandler handler)
            : base(handler)
        {
        }
        #endregion

        #region Public Methods

        public override void ProcedureGeometryChanged(ScalarBucket scalarBucket)
        {
            double normalForceFactor = Handler.Instrument.CurrentGeometry != null
                ? Handler.Instrument.CurrentGeometry.NormalForceFactor
                : double.NaN;
            ((SuperValue)scalarBucket[RheologyScalarIds.NormalForceFactor]).SetValue(normalForceFactor);
        }

        public override void ProcedureCreated(ScalarBucket scalarBucket)
        {
            // The factor is written before base.ProcedureCreated runs, so it is already in the
            // bucket when the base handler processes the new procedure.
            ProcedureGeometryChanged(scalarBucket);

            base.ProcedureCreated(scalarBucket);
        }
        #endregion
    }
}
