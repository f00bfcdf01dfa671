using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// An instrument item that writes itself in the instrument's binary form.
    /// </summary>
    public interface IInstrumentItemBinaryWritable : IInstrumentItem, IMercuryBinaryWritable
    {
    }
}
