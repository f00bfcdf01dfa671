/*
 * Try-pattern lookup: returns true and sets path when an overriding results save path exists.
 */
namespace CalroVex.Common.RenmeDor
{
    public interface IOverriddenApplicationPropertyProvider
    {
        bool TryGetResultsSavePath(out string path);
    }
}
