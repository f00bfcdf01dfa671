/*
 * Reads the instrument gap for the base GapChecker on a separate worker thread and blocks the
 * caller until that thread signals a ManualResetEvent. The worker reads the gap and then the oven
 * status, and stores both, with the last comms error, in private properties. ReadGap reports
 * success only when that error is clear. CanMoveHeadUp reuses the stored error and oven state, so
 * its answer comes from the last ReadGap. Taring the gap is never allowed, and auto-trim follows
 * the instrument's required control.
 */
using System;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Set gap to required value, check if position is acceptable.
    /// </summary>
    internal class ArGapChecker : GapChecker
    {
        private readonly ManualResetEvent _threadComplete = new ManualResetEvent(false);
        protected ManualResetEvent ThreadComplete { get { return this._threadComplete; } }
        public ArGapChecker(RheologyGeometry geometryToCheck, ArInstrument instrument)
            : base(geometryToCheck, instrument, instrument.GapControl.Bucket, RheologyScalarIds.ControlGap)
        {
            this.InstrumentAr = instrument;
        }

        protected override bool CanTareGap => false;
        protected override bool CanAutoTrim => InstrumentAr.RequiredControl.CanAutoTrim;
        protected ArInstrument InstrumentAr { get; set; }
        private GapValue Gap { get; set; }
        private ActualCommsError FailReason { get; set; }
        private OvenState OvenStatus { get; set; }

        /// <inheritdoc/>
        protected override bool ReadGap(out double instrumentGap)
        {
            InstrumentAr.UserAborted = false;
            instrumentGap = double.NaN;
            var readGapThread = new System.Threading.Thread(ReadGapMethod)
            {
                Name = "AR Read gap"
            };
            // Reset before Start, so that WaitOne cannot return early on a signal left over from a
            // previous read.
            ThreadComplete.Reset();
            readGapThread.Start();
            // ReadGapMethod sets the event in its finally block, so this wait returns even when
            // the worker throws.
            ThreadComplete.WaitOne();
            if (FailReason.IsNoError) { instrumentGap = Gap.InstrumentGap; }
            return FailReason.IsNoError;
        }
        /// <inheritdoc/>
        protected override bool CanMoveHeadUp(double requiredGap)
        {
            // FailReason and OvenStatus here are the values the worker left during the most recent
            // ReadGap.
            if (FailReason.IsNoError)
            {
                return InstrumentAr.GapControl.CanMoveHeadUp(this.OvenStatus, requiredGap);
            }
            return false;
        }

        private void ReadGapMethod()
        {
            try
            {
                CommsReply<GapValue> gapValueReply = InstrumentAr.ReadGap();
                FailReason = gapValueReply.CommsError;
                if (FailReason.IsNoError)
                {
                    this.Gap = gapValueReply.Value;
                    // The oven status is read only after a good gap read, and its error overwrites
                    // FailReason, so ReadGap fails when either read fails.
                    FailReason = InstrumentAr.ReadOvenStatus(CommsRequestFlags.AllowLocalButton, out OvenState status);
                    if (FailReason.IsNoError) { this.OvenStatus = status; }
                }
            }
            catch (Exception ex)
            {
                // An exception becomes error 35201, so ReadGap returns false instead of throwing
                // on the caller's thread.
                FailReason = new ActualCommsError((ushort)35201, Resources.GapReadFailed);
                MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)35201, Resources.GapReadFailed, ex, true);
            }
            finally
            {
                ThreadComplete.Set();
            }
        }
    }
}
