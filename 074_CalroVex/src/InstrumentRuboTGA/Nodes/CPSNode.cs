/*
 * CPS node: passes role CPS and 4 to the base, sets four message identifiers and its name,
 * registers no extra messages, and is required for experiments.
 */
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga.Nodes
{
    public class CPSNode : MercuryNode, ICPSNode
    {
        public CPSNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.CPS, 4)
        {
            _versionId = 0x1004004;
            _heartbeatStatusId = 0x1024004;
            _getHeartbeatStatusId = 0x1004005;
            _activeErrorsId = 0x1004006;

            LocalizedName = "CPS";
        }

        public override bool RequiredForExperiment => true;
    }
}
