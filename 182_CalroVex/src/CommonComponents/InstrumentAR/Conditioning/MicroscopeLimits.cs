/*
 * Checks microscope procedure values against limits. Frame rate and exposure time each get high
 * and low error limits, and the exposure time's high limit is then set from the procedure's frame
 * rate. Only the frame rate scalar is listed for monitoring, and UpdateLimits recomputes the
 * exposure ceiling as MicroscopeAccessory.GetMaxExposureTime of that rate.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

#endregion //Using

#region RestSharper

#pragma warning disable 168

#endregion //RestSharper

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning {

    /// <summary>
    ///     Internal handler for microscope limit checks
    /// </summary>
    internal class MicroscopeLimits : StepLimits {
        /// <summary>
        /// The frame rate is the only scalar listed, because the exposure limit is derived from it.
        /// </summary>
        private static readonly System.Collections.Generic.List<Guid> Scalars =
            new System.Collections.Generic.List<Guid> {
                ARScalarIds.ArProcedureMicroscopeFrameRate
            };

        public MicroscopeLimits(IProcedure step) : base(step) {
            AddLimits(
                ArLimitId.MicroscopeFrameRate,
                (uint)(LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr),
                ArLimits.MicroscopeFrameRateLimits);
            AddLimits(
                ArLimitId.MicroscopeProcedureExposureTime,
                (uint)(LimitsRecord.LimitsFlags.HiErr | LimitsRecord.LimitsFlags.LoErr),
                ArLimits.MicroscopeExposureTimeLimits);
            // Called once in the constructor so the exposure limit matches the step's frame rate
            // from the start.
            UpdateMicroscopeLimits();
        }

        protected override System.Collections.Generic.List<Guid> ScalarsToMonitor => Scalars;

        protected override void UpdateLimits() {
            UpdateMicroscopeLimits();
        }

        private void UpdateMicroscopeLimits() {
            // With no step the limits keep the values set by AddLimits.
            if (Step != null) {
                using (var transaction = Transaction.On(Step)) {
                    var procedureFrameRate = ((IHasScalars)Step).ScalarPool[ARScalarIds.ArProcedureMicroscopeFrameRate]
                        .GetDouble();
                    var procedureMaxExposureTime = MicroscopeAccessory.GetMaxExposureTime(
                        procedureFrameRate);

                    // Only the high error bound of the exposure time is replaced; its low bound
                    // keeps the value from ArLimits.MicroscopeExposureTimeLimits.
                    SetLimit(
                        ArLimitId.MicroscopeProcedureExposureTime, LimitCheck.HiError,
                        procedureMaxExposureTime);
                }
            }
        }

        /// <summary>
        /// The new instance recomputes its exposure limit from the same step in its constructor,
        /// and CloneLimits is then applied to it.
        /// </summary>
        public override object Clone() {
            var limits = new MicroscopeLimits(Step);
            CloneLimits(limits);
            return limits;
        }
    }
}
