using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.FEP.Segments;
using CalroVex.InstrumentMercuryTypesSdt.Segments;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.Sdt.Model.InstrumentService.InstrumentMercuryTypesSdt
{
    /// <summary>
    /// Segment factory for the Sdt: the SDT segments, then whatever the base factory supports.
    /// </summary>
    public sealed class SDTInstrumentItemSegmentFactory : MercuryInstrumentItemSegmentFactory
    {
        private SDTInstrumentItemSegmentFactory()
        {
        }

        /// <summary>
        /// Maps a segment id to a new segment; ids not handled here go to the base factory.
        /// </summary>
        public override IMercurySegment CreateSegmentForId(uint id)
        {
            switch (id)
            {
                case 0x03030000:
                    return new SDTCmdFEPIsothermalSegment();
                case 50528257:
                    return new SDTFixedPowerSegment();
            }
            return base.CreateSegmentForId(id);
        }

        /// <summary>
        /// The private constructor makes this the only instance.
        /// </summary>
        public static readonly SDTInstrumentItemSegmentFactory Instance = new SDTInstrumentItemSegmentFactory();
    }
}
