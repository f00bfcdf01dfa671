using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercurySdt.Nodes
{
    /// <summary>
    /// PCU contract of the SDT: the furnace moves and states of the common PCU.
    /// </summary>
    public interface ISDTPCU : IMercuryPCU
    {
    }
}
