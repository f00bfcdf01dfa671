namespace CalroVex.Common.CachedDataSource
{
    /// <summary>
    /// Central collection of all the notification numbers for Ls1Core exceptions
    /// <seealso cref="MainAppNotify"/>
    /// <seealso cref="NotificationNumber"/>
    /// </summary>
    public class NotificationNumber
    {
        /// <summary>
        /// These codes identify the graph cache failures in notifications sent through
        /// MainAppNotify.
        /// </summary>
        public const ushort Ls1GraphCacheFileCreateOpenFailure = 39007;
        public const ushort Ls1GraphCacheFileDeletionFailure = 39008;
    }
}
