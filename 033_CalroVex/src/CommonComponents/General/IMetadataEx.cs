using System.Collections.Generic;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General;

public interface IMetadataEx : IVeryFastSerializable
{
    /// <summary>
    /// The named values, each written and read back as its own serializable record.
    /// </summary>
    Dictionary<string, IVeryFastSerializable> Data { get; }
}
