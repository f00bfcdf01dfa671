/*
 * Copies state into this object from another object passed untyped.
 */
namespace CalroVex.CommonComponents.General;

public interface IDeepCopyableFrom
{
    void CopyFrom(object o);
}
