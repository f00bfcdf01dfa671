/*
 * Sets the instrument limits for a powder compressibility step. A stress limit and a gap limit are
 * registered at construction. The stress high-error limit is then scaled by the step's normal
 * force factor scalar, which is the only scalar the base class is told to monitor. Clone rebuilds
 * the object from the same step and maximum force, then copies the current limit values across.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.AR.InstrumentAR.Powder
{
    /// <summary>
    /// Instrument dependent limits for the powder compressibility step.
    /// </summary>
    internal sealed class PowderCompressibilityLimits : StepLimits
    {
        private static readonly List<Guid> Scalars = new List<Guid>
        {
            RheologyScalarIds.NormalForceFactor
        };

        private static readonly Guid StressLimitId = ARScalarIds.ARProcedurePowderConsolidationStress;

        public static readonly double GapMax = 0.15;
        private readonly double _axialForceMax;

        public PowderCompressibilityLimits(IProcedure step, double axialForceMax)
            : base(step)
        {
            _axialForceMax = axialForceMax;
            AddLimits(StressLimitId, 134u, new double[] { 0, _axialForceMax, 0, 0, 0 });
            AddLimits(RheologyLimitID.Gap, 134u, new double[] { 0, GapMax, 0, 0, 0 });
            // Applies the factor-scaled stress limit at construction.
            UpdateLimits();
        }

        protected override void UpdateLimits()
        {
            // Example: an axial force maximum of 50 and a normal force factor of 0.8 give a
            // high-error stress limit of 40.
            var stepLimit = _axialForceMax*Step.ScalarPool[RheologyScalarIds.NormalForceFactor].GetDouble();

            // Set the external limit ids
            SetLimit(StressLimitId, LimitCheck.HiError, stepLimit);
        }

        protected override List<Guid> ScalarsToMonitor
        {
            get { return Scalars; }
        }

        public override object Clone()
        {
            var obj = new PowderCompressibilityLimits(Step, _axialForceMax);
            CloneLimits(obj);
            return obj;
        }
    }
}
