namespace CalroVex.InstrumentMercurySdt;

using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.Thermal.Mercury.InstrumentSupport;

/// <summary>
/// Represents an SDT instrument.
/// </summary>
public interface ISDTInstrument : IMercuryInstrument
{
    /// <summary>
    /// Gets the SDT Pcu.
    /// </summary>
    /// <returns>
    /// A SdtPcu object.
    /// </returns>
    ISDTPCU SdtPcu { get; }

    /// <summary>
    /// Gets the SDT Transducer.
    /// </summary>
    /// <returns>
    /// A SdtTransducer object.
    /// </returns>
    ISDTTransducer SdtTransducer { get; }
}
