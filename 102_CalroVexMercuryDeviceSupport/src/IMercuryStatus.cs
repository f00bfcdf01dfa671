namespace CalroVex.MercuryDeviceSupport
{
    /// <summary>
    /// A status item received from a Mercury instrument.
    /// </summary>
    public interface IMercuryStatus : IInstrumentItem, CalroVex.Common.MercuryDeviceSupport.IInstrumentItemBinaryReadable
    {
    }
}
