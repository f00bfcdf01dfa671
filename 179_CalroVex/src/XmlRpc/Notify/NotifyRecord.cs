/*
 * Extends NotifyData with the pieces that notification senders use: mappings from severity names
 * to a type enum and to a NotificationLevel, naming patterns for daily log files, and constructors
 * that fill the inherited fields. Both filling constructors go through SetInternals, which
 * converts the time to ticks, packs four address bytes into the long ipAddress field and takes the
 * next value from a static counter under a lock, so records built on different threads get
 * distinct messageCounter values. SendData(IPAddress) forwards to the inherited send using the
 * default PortNumber.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

namespace CalroVex.XmlRpc.Notify
{
    /// <summary>
    /// NotificationRecord
    /// </summary>
    [CLSCompliant(false)]
    public class NotifyRecord : Notify.NotifyData
    {
        /// <summary>
        /// Members take the implicit values 0 to 13 in declaration order, so inserting or
        /// reordering names changes their numbers.
        /// </summary>
        public enum NotificationType
        {
            // lowest severity values are strings that the notifcation
            // control expects
            User, Debug, Information, Caution, Warning,

            // this values are in the HRESULT range used for error states
            Forbidden, Abort, SystemError, EnvironmentalError, Error, Critical, Catastrophic, Apocalypse,

            // none of the above matched
            Unknown
        }

        /// <summary>
        /// convert a string name into a NotificationType value
        /// </summary>
        /// <param name="stringName"></param>
        /// <returns></returns>
        public static NotificationType NotificationTypeFromString(string stringName)
        {
            // Null or empty input returns Unknown without asserting, while an unrecognised name
            // returns Unknown after Debug.Assert, which fires only when the build defines DEBUG.
            // Matching ignores case because the input is lowered first. Example: "SystemError"
            // becomes "systemerror" and maps to SystemError.
            NotificationType type = NotificationType.Unknown;

            if (!string.IsNullOrEmpty(stringName))
            {
                switch (stringName.ToLower())
                {
                    case "user":
                        type = NotificationType.User;
                        break;

                    case "debug":
                        type = NotificationType.Debug;
                        break;

                    case "information":
                        type = NotificationType.Information;
                        break;

                    case "caution":
                        type = NotificationType.Caution;
                        break;

                    case "warning":
                        type = NotificationType.Warning;
                        break;

                    case "forbidden":
                        type = NotificationType.Forbidden;
                        break;

                    case "abort":
                        type = NotificationType.Abort;
                        break;

                    case "systemerror":
                        type = NotificationType.SystemError;
                        break;

                    case "environmentalerror":
                        type = NotificationType.EnvironmentalError;
                        break;

                    case "error":
                        type = NotificationType.Error;
                        break;

                    case "critical":
                        type = NotificationType.Critical;
                        break;

                    case "catastrophic":
                        type = NotificationType.Catastrophic;
                        break;

                    case "apocalypse":
                        type = NotificationType.Apocalypse;
                        break;

                    default:
                        Debug.Assert(false);
                        break;
                }
            }

            return type;
        }

        /// <summary>
        /// convert a string name into a NotificationLevel value
        /// </summary>
        /// <param name="stringName"></param>
        /// <returns></returns>
        public static NotificationLevel NotifcationLevelFromString(string stringName)
        {
            // Collapses the thirteen type names into fewer levels: debug and information keep
            // their own level, user, caution and warning all become Warning, and the eight names
            // from forbidden to apocalypse become Error. Null, empty or unknown names give None.
            // Example: "User" yields Warning.
            NotificationLevel level = NotificationLevel.None;

            if (!string.IsNullOrEmpty(stringName))
            {
                switch (stringName.ToLower())
                {
                    case "debug":
                        level = NotificationLevel.Debug;
                        break;

                    case "information":
                        level = NotificationLevel.Information;
                        break;

                    case "caution":
                    case "user":
                    case "warning":
                        level = NotificationLevel.Warning;
                        break;

                    case "forbidden":
                    case "abort":
                    case "systemerror":
                    case "environmentalerror":
                    case "error":
                    case "critical":
                    case "catastrophic":
                    case "apocalypse":
                        level = NotificationLevel.Error;
                        break;

                    default:
                        Debug.Assert(false);
                        break;
                }
            }

            return level;
        }

        public const string ExceptionMarker = "\n#Exception#\n";

        // file extension
        public const string LifelineFileExtension = ".tlog";

        // the file name for Lifeline logs
        public const string TriosDailyFileName = "Trios-{1:D2}-{2:D2}-{3:D4}.tlog";

        // the file name for TRIOS XML logs
        public const string TriosDailyFileNameXML = "Trios-{1:D2}-{2:D2}-{3:D4}.xml";

        // the file name for the log
        public const string LifelineDailyFileName = "Lifeline{0:D4}-{1:D2}-{2:D2}-{3:D4}.tlog";

        // default value for the port Lifeline Browser listens on
        public const int PortNumber = 1966;

        //this string is passed as the first parameter to Lifeline to indicate the
        // /liveupdates data are coming
        public const string KeepUpdatedString = "/liveupdates";

        // message counter shared by all notify records; each record takes the next serial number
        private static ulong _instanceMessageCounter = 1;
        /// <summary>
        /// Guards _instanceMessageCounter so the read-and-increment in SetInternals happens as one
        /// step across threads.
        /// </summary>
        private static readonly object _instanceMessageCounterLock = new object();


        #region Constructors
        /// <summary>
        /// Takes no serial number; messageCounter stays at the zero set by the base constructor.
        /// </summary>
        public NotifyRecord()
        {
        }

        public NotifyRecord(byte notificationTypeIn, ushort notificationNumberIn, string messageIn,
            uint messageIDIn, Guid senderIDIn, string machineIDIn, string userIDIn)
        {
            string hostName = Dns.GetHostName();
            IPHostEntry iphe = Dns.GetHostEntry(hostName);

            IPAddress[] serverIPAddresses = iphe.AddressList;

            SetInternals(notificationTypeIn, notificationNumberIn, messageIn, messageIDIn,
                senderIDIn, DateTime.Now, serverIPAddresses.Length > 0 ? serverIPAddresses[serverIPAddresses.Length - 1] : new IPAddress(0), machineIDIn, userIDIn);
        }

        public NotifyRecord(byte notificationTypeIn, ushort notificationNumberIn, string messageIn,
            uint messageIDIn, Guid senderIDIn, DateTime timeIn, IPAddress ipAddressIn, string machineIDIn, string userIDIn)
        {
            SetInternals(notificationTypeIn, notificationNumberIn, messageIn, messageIDIn,
                senderIDIn, timeIn, ipAddressIn, machineIDIn, userIDIn);
        }

        private void SetInternals(byte notificationTypeIn, ushort notificationNumberIn, string messageIn,
            uint messageIDIn, Guid senderIDIn, DateTime timeIn, IPAddress ipAddressIn, string machineIDIn, string userIDIn)
        {
            notificationType = notificationTypeIn;
            notificationNumber = notificationNumberIn;
            message = messageIn;
            messageID = messageIDIn;
            senderID = senderIDIn;
            timeSent = timeIn.Ticks;
            machineID = machineIDIn;
            userID = userIDIn;

            // Only the first four address bytes are used, with bytes[0] in the lowest byte.
            // Example: address bytes {10, 1, 2, 3} give 3<<24 + 2<<16 + 1<<8 + 10 = 50462986.
            byte[] bytes = ipAddressIn.GetAddressBytes();
            ipAddress = (uint)(bytes[3] << 24);
            ipAddress += (uint)(bytes[2] << 16);
            ipAddress += (uint)(bytes[1] << 8);
            ipAddress += (uint)bytes[0];
            lock (_instanceMessageCounterLock)
            {
                // The counter starts at 1, so the first record built through SetInternals gets 1
                // and each later one gets the next value.
                this.messageCounter = _instanceMessageCounter++;
            }
        }
        #endregion

        /// <summary>
        /// Formats friendlyName with the port as {0} and the current local month, day and year as
        /// {1}, {2} and {3}. LifelineDailyFileName pads the port to four digits, so port 42 gives
        /// "Lifeline0042-" followed by a two-digit month and day and a four-digit year, while the
        /// Trios patterns leave the port out.
        /// </summary>
        public static string GetDailyFileName(string friendlyName, int portNumber)
        {
            DateTime now = DateTime.Now;
            String fileName =
                String.Format(friendlyName, portNumber, now.Month, now.Day, now.Year);

            return fileName;
        }

        public bool SendData(IPAddress toAddress)
        {
            // Uses the class's default PortNumber as the destination port.
            return SendData(toAddress, PortNumber);
        }
    }
}
