/*
 * Gives the TMA RH node its signal lists and tracks live force and dimension. Each status goes to
 * the base node first. Real-time signal statuses then set CurrentForce and CurrentDimension from
 * list slots that the instrument chooses.
 */
using System.Collections.Generic;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTmaRH;
using CalroVex.InstrumentMercuryTmaRH.ProcedureClasses;
using MercuryTmaInstrument = CalroVex.InstrumentMercuryTma.Nodes.TmaCortexNode;

namespace CalroVex.InstrumentMercuryTmaRH.Nodes
{
    public class TmaRHCortexNode : MercuryTmaInstrument
    {
        public TmaRHCortexNode(IMercuryInstrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Returns a new list filled from the shared static list, so a caller that edits the result
        /// leaves TmaRHStandardSignalList intact.
        /// </summary>
        public override List<int> GetBasicSignals()
        {
            List<int> good = new List<int>();
            good.AddRange(TmaRHSignalLists.TmaRHStandardSignalList);   // TMARH standard list
            return good;
        }

        public override List<int> GetExtendedSignals()
        {
            List<int> good = new List<int>();

            good.AddRange(TmaRHSignalLists.TmaRHExtendedSignalList);
            return good;
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is MercuryRealTimeSignalsStatus)
            {
                MercuryRealTimeSignalsStatus realtime = status as MercuryRealTimeSignalsStatus;
                MercuryTmaRHInstrument mercTmaRH = Instrument as MercuryTmaRHInstrument;
                // The instrument's positions are one-based, so one is subtracted before indexing;
                // a force position of 3 reads SignalList[2].
                CurrentForce = realtime.SignalList[mercTmaRH.GetForceEnum() - 1];
                CurrentDimension = realtime.SignalList[mercTmaRH.GetDimensionEnum() - 1];
            }
        }
    }
}
