/*
 * Reads the gap monitor mode with GAPMONMODE into the GapMonitorMode scalar. It also derives
 * ControlNormalForceActive from that mode, as 1 or 0, so both scalars stay consistent.
 */
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class GapMonitorModeCommsRequest : ScalarCommsRequest
    {

        #region Construction

        public GapMonitorModeCommsRequest(CommsRequestFlags requestFlags, ArInstrument instrument)
            : base("GAPMONMODE", requestFlags, instrument)
        {
            ScalarId = ARScalarIds.GapMonitorMode;
        }

        protected GapMonitorModeCommsRequest()
        {
        }

        #endregion

        #region Methods

        #region Protected Methods

        /// <summary>
        /// The base call stores the reply first, and the flag is derived from that stored mode.
        /// Both writes happen inside one transaction on the scalars.
        /// </summary>
        protected override void OnCompleteRequest()
        {
            using (Transaction.On(Scalars))
            {
                base.OnCompleteRequest();
                Scalars[ARScalarIds.ControlNormalForceActive].SetNumericValue((ArGapControlHelper.IsControlNormalForceActive(((GapMonitorMode)Scalars[ARScalarIds.GapMonitorMode].GetInt())) ? 1 : 0));
            }
        }

        #endregion

        #endregion

    }
}
