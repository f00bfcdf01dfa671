using System;
using System.Drawing;
using CalroVex.Common.LightListView;
using CalroVex.Common.TAXmlRpcLib;

namespace CalroVex.CommonComponents.UI
{
    /// <summary>
    /// A notification record shown as one row of the notification list view. The data columns are
    /// the ones the notification controls add: 0 code, 1 log time, 2 time elapsed, 3 description,
    /// 8 machine ID and 9 user ID.
    /// </summary>
    [CLSCompliant(false)]
    public class LightListViewNotifyRecord : NotifyRecord, IObjectList
    {
        private Color backgroundColor = Color.Empty;
        private int imageIndex = -1;
        private bool visible = true;

        /// <summary>
        /// Copies every field of the given record.
        /// </summary>
        public LightListViewNotifyRecord(NotifyRecord recIn)
        {
            byteCount = recIn.byteCount;
            notificationType = recIn.notificationType;
            notificationNumber = recIn.notificationNumber;
            senderID = recIn.senderID;
            ipAddress = recIn.ipAddress;
            messageCounter = recIn.messageCounter;
            timeSent = recIn.timeSent;
            message = recIn.message;
            machineID = recIn.machineID;
            userID = recIn.userID;
            checksum = recIn.checksum;
            messageID = recIn.messageID;
            timeOffset = recIn.timeOffset;
            validData = recIn.validData;
        }

        /// <summary>
        /// Time since the first record the control received.
        /// </summary>
        public TimeSpan TimeElapsed { get; set; }

        public object GetColumnObjectData(int i)
        {
            switch (i)
            {
                case 0:
                    return (int)notificationNumber;
                case 1:
                    return new DateTime(timeSent);
                case 2:
                    return TimeElapsed;
                case 3:
                    return message;
                case 8:
                    return machineID;
                case 9:
                    return userID;
                default:
                    return null;
            }
        }

        public bool SetColumnObjectData(int i, object newValue)
        {
            return false;
        }

        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
