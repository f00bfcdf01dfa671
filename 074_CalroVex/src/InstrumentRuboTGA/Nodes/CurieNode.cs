/*
 * Curie node: passes role Curie and 6 to the base, sets four message identifiers and its name,
 * registers no extra messages, and is required for experiments.
 */
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga.Nodes
{
    public class CurieNode : MercuryNode, ICurieNode
    {
        public CurieNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.Curie, 6)
        {
            _versionId = 0x1006004;
            _heartbeatStatusId = 0x1026004;
            _getHeartbeatStatusId = 0x1006005;
            _activeErrorsId = 0x1006006;

            LocalizedName = "Curie";
        }

        public override bool RequiredForExperiment => true;
    }
}
