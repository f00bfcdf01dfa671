/*
 * Defines the step limits for this procedure by registering a single general limit in the
 * constructor. It monitors no scalars and does nothing when the limits are updated.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.General;

namespace CalroVex.Rheology.AR.InstrumentAR.OWCh
{
    internal sealed class OwchLimits : StepLimits
    {
        protected override List<Guid> ScalarsToMonitor { get => _localScalarsToMonitor; }
        private readonly List<Guid> _localScalarsToMonitor = new List<Guid>();

        public OwchLimits(IProcedure step) : base(step)
        {
            // The ID, code and value array are passed to the base class unchanged.
            AddLimits(GeneralLimitID.OneToOneHundredTwenty, 134u, new int[] { 1, 120, 0, 120, 0 });
        }

        protected override void UpdateLimits()
        {
        }
    }
}
