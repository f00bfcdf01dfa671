namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// An instrument item that writes itself both through an IWriter and in the instrument's binary
    /// form.
    /// </summary>
    public interface IInstrumentItemWritableAndBinaryWritable : IInstrumentItemWritable, IInstrumentItemBinaryWritable
    {
    }
}
