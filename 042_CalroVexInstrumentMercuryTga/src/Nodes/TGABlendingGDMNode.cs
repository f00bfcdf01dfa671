/*
 * Keeps the channel A and B percentages of a TGA blending GDM current from the cortex's real-time
 * signal events. Each event queues a task that reads the signal list, takes the two values at
 * fixed TGASignalEnum positions and stores them through setters that raise PropertyChanged.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury.Nodes;
using System.Threading.Tasks;
using System;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    /// <summary>
    /// This class stores information about a TGA Blending GDM
    /// </summary>
    public class TGABlendingGDMNode : MercuryBlendingGDMNode
    {
        #region Constructors

        public TGABlendingGDMNode(IMercuryInstrument instrument, IMercuryCortex cortex) : base(instrument)
        {
            cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
        }

        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            // The read runs on a background task, so property change notifications are raised off
            // the event's thread.
            Task.Factory.StartNew(() =>
            {
                var status = (MercuryRealTimeSignalsStatus) Instrument.Cortex.RealTimeSignalsStatus;

                // Count must exceed the channel B index, since the last valid position is Count -
                // 1; shorter lists are skipped, keeping the previous values.
                if (status == null || status.SignalList.Count <= (int) TGASignalEnum.PercentChanBEnum)
                    return;

                // Follow the indices defined in TGASignalEnum to read signals by index
                var localChannelA = status.SignalList[(int) TGASignalEnum.PercentChanAEnum];
                var localChannelB = status.SignalList[(int) TGASignalEnum.PercentChanBEnum];

                // Comparing with the backing fields first means PropertyChanged fires only when a
                // value actually changes, e.g. 40.0 followed by 40.0 raises nothing.
                if (_currentChannelAPercent != localChannelA) 
                    CurrentChannelAPercent = localChannelA;
                if(_currentChannelBPercent != localChannelB)
                    CurrentChannelBPercent = localChannelB;
            });
        }

        #endregion

        #region Public propeties

        private float _currentChannelAPercent;
        public override float CurrentChannelAPercent
        {
            get { return _currentChannelAPercent; }
            protected set
            {
                _currentChannelAPercent = value;
                RaisePropertyChanged("CurrentChannelAPercent");
            }
        }

        private float _currentChannelBPercent;
        public override float CurrentChannelBPercent
        {
            get { return _currentChannelBPercent; }
            protected set
            {
                _currentChannelBPercent = value;
                RaisePropertyChanged("CurrentChannelBPercent");
            }
        }

        #endregion
    }
}
