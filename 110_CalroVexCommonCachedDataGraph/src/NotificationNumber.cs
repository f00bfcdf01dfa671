/*
 * Groups ushort notification codes for cache file create or open failures, deletion failures and a
 * cyclic data processing limit.
 */
namespace CalroVex.Common.CachedDataGraph
{
    public class NotificationNumber
    {
        public const ushort Ls1GraphCacheFileCreateOpenFailure = 39007;

        public const ushort Ls1GraphCacheFileDeletionFailure = 39008;

        public const ushort ApexCyclicDataProcessingLimitReached = 39009;
    }
}
