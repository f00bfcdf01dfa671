/*
 * Keeps the channel A and B gas percentages of the SDT blending GDM current. The constructor
 * subscribes to the cortex's real-time signal status event. Each event starts a task that reads
 * both percentages from the latest signal list and stores whichever differs from the value held.
 * The handler sets a property only on a differing value, so each setter's change notification
 * marks a new reading.
 */
using System;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSdt;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>
    /// The SDT blending GDM, written from its caller (SDTInstrument) after the TGA blending GDM
    /// node: the channel A and B gas percentages are read from the cortex real-time signals.
    /// </summary>
    public class SDTBlendingGDMNode : MercuryBlendingGDMNode
    {
        public SDTBlendingGDMNode(IMercuryInstrument instrument, IMercuryCortex cortex) : base(instrument)
        {
            cortex.RealTimeSignalStatusChanged += CortexOnRealTimeSignalStatusChanged;
        }

        private void CortexOnRealTimeSignalStatusChanged(object sender, EventArgs eventArgs)
        {
            // The reading runs as a separate task, so the event handler returns at once and the
            // properties change on whatever thread that task runs on.
            Task.Factory.StartNew(() =>
            {
                var status = (MercuryRealTimeSignalsStatus)Instrument.Cortex.RealTimeSignalsStatus;

                // Channel B has the higher index, so this check covers reading both channels.
                if (status == null || status.SignalList.Count <= (int)SdtSignalIds.IdSecondaryGasBFlowRate_percent)
                    return;

                var localChannelA = status.SignalList[(int)SdtSignalIds.IdPrimaryGasAFlowRate_percent];
                var localChannelB = status.SignalList[(int)SdtSignalIds.IdSecondaryGasBFlowRate_percent];

                // Comparing against the backing field means an unchanged reading raises nothing:
                // 40.0 followed by 40.0 sets nothing, while 40.0 followed by 45.5 sets the
                // property and notifies once.
                if (_currentChannelAPercent != localChannelA)
                    CurrentChannelAPercent = localChannelA;
                if (_currentChannelBPercent != localChannelB)
                    CurrentChannelBPercent = localChannelB;
            });
        }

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
    }
}
