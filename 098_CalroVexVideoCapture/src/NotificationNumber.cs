/*
 * Groups three consecutive ushort notification codes, 14400 to 14402, one for each named failure.
 */
namespace CalroVex.VideoCapture
{
        public class NotificationNumber
        {
                public const ushort NotifyStopGraphFailed = 14400;
                public const ushort NotifyClearCaptureDevicesFailed = 14401;
                public const ushort NotifyFailShowProperties = 14402;
        }
}
