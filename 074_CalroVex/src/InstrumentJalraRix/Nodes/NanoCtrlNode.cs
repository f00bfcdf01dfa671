/*
 * Defines the NanoCtrl node, which passes its role and 10u to the base, sets its version,
 * heartbeat and active-error ids, and is marked as required for experiments.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentJalraRix.Nodes;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentGartanorTypesTga;
using CalroVex.InstrumentJalraRix.Nodes;


namespace CalroVex.InstrumentJalraRix.Nodes
{
    public class NanoCtrlNode : MercuryNode, INanoCtrlNode
    {
        public NanoCtrlNode(IMercuryInstrument instrument)
               : base(instrument, MercuryNodeRole.NanoCtrl, 10u)

        {
            _versionId = 16809988u;
            _heartbeatStatusId = 16941060u;
            _getHeartbeatStatusId = 16809989u;
            _activeErrorsId = 16809990u;
            LocalizedName = "NanoCtrl";

        }

        public override bool RequiredForExperiment => true;
    }
}
