using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// An instrument item that writes itself through an IWriter (its version is passed as the
    /// context).
    /// </summary>
    public interface IInstrumentItemWritable : IInstrumentItem, IWritable
    {
    }
}
