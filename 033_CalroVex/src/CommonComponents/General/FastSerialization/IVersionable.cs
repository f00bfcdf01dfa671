/*
 * Exposes a version number typed as byte, so its range is 0 to 255.
 */
namespace CalroVex.CommonComponents.General.FastSerialization;

public interface IVersionable
{
    byte Version { get; }
}
