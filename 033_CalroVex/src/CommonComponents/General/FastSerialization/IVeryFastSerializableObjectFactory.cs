/*
 * Factory that returns an IVeryFastSerializable for a given short object type identifier.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.General.FastSerialization;

public interface IVeryFastSerializableObjectFactory
{
    IVeryFastSerializable GetInstance(short objectTypeId);
}
