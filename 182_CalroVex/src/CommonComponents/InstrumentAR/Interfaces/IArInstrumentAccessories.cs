/*
 * Exposes accessories two ways: GetAccessories returns a ReadOnlyCollection that callers cannot
 * modify, and Accessories returns an IArAccessories object.
 */
using System.Collections.ObjectModel;
using CalroVex.CommonComponents.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Interfaces
{
    public interface IArInstrumentAccessories
    {
        ReadOnlyCollection<IArAccessory> GetAccessories();
        IArAccessories Accessories { get; }
    }
}
