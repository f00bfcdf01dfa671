/*
 * Extends IVeryFastSerializable with an int version and a flag for whether versioning applies.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization;

public interface IVeryFastSerializableWithVersioning : IVeryFastSerializable
{
    int Version { get; }
    bool IsVersioned { get; }
}
