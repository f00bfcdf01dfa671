namespace Trios.DocumentManagers
{
    /// <summary>
    /// Notification numbers of the results manager's messages.
    /// </summary>
    internal static class Notification
    {
        /// <summary>
        /// Values of our own choosing, in the instrument monitor range (10950 to 10999).
        /// </summary>
        public enum NotificationID : ushort
        {
            BqrExperimentOfflineButInactive = 10969,
        }
    }
}
