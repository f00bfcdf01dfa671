using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// An instrument item that reads itself from the instrument's binary form.
    /// </summary>
    public interface IInstrumentItemBinaryReadable : IInstrumentItem, IMercuryBinaryReadable
    {
    }
}
