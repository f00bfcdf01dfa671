/*
 * Immutable snapshot of the real-time status, LCR meter state and allowed temperature range.
 * IsSameAs compares all three values, so callers can tell whether a new snapshot differs from the
 * last one.
 */
using System;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
    public class DHRStatus
    {
        public ArRealTimeStatus RealTimeStatus { get; }
        public ArAccessoryState LCRMeterStatus { get; }
        public DoubleRange TemperatureRange { get; }

        /// <summary>
        /// Defaults to idle, meter not available and the default error temperature limits.
        /// </summary>
        public DHRStatus()
        {
            RealTimeStatus = ArRealTimeStatus.StatusIdle;
            LCRMeterStatus = ArAccessoryState.NotAvailable;
            TemperatureRange = new DoubleRange(ArLimits.DefaultLowErrTemperatureLimit, ArLimits.DefaultUpperErrTemperatureLimit);
        }

        public DHRStatus(ArRealTimeStatus realTimeStatus, ArAccessoryState lcrMeterStatus, DoubleRange tempRange)
        {
            RealTimeStatus = realTimeStatus;
            LCRMeterStatus = lcrMeterStatus;
            TemperatureRange = tempRange;
        }

        /// <summary>
        /// Any object that is not a DHRStatus, including null, compares as different; the range
        /// uses Equals rather than ==.
        /// </summary>
        public bool IsSameAs(Object obj)
        {
            DHRStatus status = obj as DHRStatus;
            if (status != null)
            {
                return (status.RealTimeStatus == RealTimeStatus) && (status.LCRMeterStatus == LCRMeterStatus) && (status.TemperatureRange.Equals(TemperatureRange));
            }
            return false;
        }
    }
}
