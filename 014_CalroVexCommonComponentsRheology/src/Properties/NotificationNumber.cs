namespace CalroVex.CommonComponents.RheologyGeneralUI.Properties
{
    /// <summary>
    /// Notification numbers of this assembly
    /// </summary>
    public class NotificationNumber
    {
        /// <summary>
        /// Pairs with the PointGraphControlIdleFailed resource string.
        /// </summary>
        public const ushort NotifyPointGraphControlIdleFailed = 14300;
    }
}
