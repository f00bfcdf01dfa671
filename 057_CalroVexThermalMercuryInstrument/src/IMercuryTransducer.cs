/*
 * Node contract for the weight transducer. It tracks tare sequence, weight calibration and balance
 * states and lists tare status items with a change event. It also has commands to apply the tray
 * configuration, start, stop and clear tare calibration, tare a single pan by location, and stop
 * weight calibration.
 */
#region using

using System;
using System.Collections.Generic;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryTransducer : IMercuryNode
    {
        #region Properties

        MercuryTareSequenceState TareSequenceState { get; set; }

        WeightCalibrationStates CurrentCalibrationState { get; set; }

        BalanceStates BalanceState { get; }

        int TareCyclesRemaining { get; }

        List<MercuryTareStatusItem> TareItems { get; }

        event ChangedEventHandler TareItemChanged;

        MercuryTareStatusItem CurrentSamplePanTaring { get; set; }

        #endregion Properties

        #region Methods


        bool ApplyTrayConfiguration(Action<bool> onCompletion = null);

        bool StartTareCalibration(Action<bool> onCompletion = null);

        bool StopTareCalibration(Action<bool> onCompletion = null);

        bool ClearTares(Action<bool> onCompletion = null);

        bool RefreshTareItems();

        bool TareSinglePan(int location);

        bool StopWeightCal();

        /// <summary>
        /// This is public, so code outside the implementation can raise TareItemChanged.
        /// </summary>
        void RaiseTareItemChanged(object sender, EventArgs e);
        #endregion Methods
    }
}
