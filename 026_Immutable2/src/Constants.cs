/*
 * Shared sentinels: an entry whose key and value are one internal object.
 */
namespace Immutable2
{
    public static class Constants
    {
        internal static readonly object Default = new();
        
        public static readonly AssociativeEntry IgnoredAssociativeEntry = new AssociativeEntry(Default, Default);
    }
}
