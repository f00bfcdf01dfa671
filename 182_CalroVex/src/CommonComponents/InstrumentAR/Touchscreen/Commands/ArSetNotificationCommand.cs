/*
 * Builds a notification for the instrument. After the base part it writes State, a 32-bit level
 * derived from a Windows Forms MessageBoxIcon, and then Title, Message and Content as
 * length-prefixed UTF-8. The string setters turn null into an empty string and the backing fields
 * start empty, so the string writes never meet null. CopyFrom copies the icon rather than the
 * level, and the level is recomputed on every write.
 */
using System.Text;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetNotificationCommand : ArSetMercuryCommand
    {
        #region Public Properties

        public int State
        {
            get;
            set;
        }

        public MessageBoxIcon Icon
        {
            get;
            set;
        }
        public string Title
        {
            get { return _title; }
            // Null becomes "", so Title never returns null and the write gets a zero length prefix
            // instead of failing.
            set { _title = value ?? ""; }
        }
        public string Message
        {
            get { return _message; }
            set { _message = value ?? ""; }
        }
        public string Content
        {
            get { return _content; }
            set { _content = value ?? ""; }
        }

        /// <summary>
        /// Maps the icon to a small number. MessageBoxIcon gives several names the same value, so
        /// Warning maps like Exclamation to 2, Error and Stop map like Hand to 3, and Information,
        /// Asterisk and None fall to 0.
        /// </summary>
        private int NotificationLevel
        {
            get
            {
                switch (Icon)
                {
                    case MessageBoxIcon.Question: return 1;
                    case MessageBoxIcon.Exclamation: return 2;
                    case MessageBoxIcon.Hand: return 3;
                    default: return 0;
                }
            }
        }
        #endregion


        #region Constructor

        public ArSetNotificationCommand()
            : base(0x08010133,
                  InstrumentCommandType.None,
                  "ArSetNotificationCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(State);

            // The level goes out, not the icon's own enum value, so Question sends 1 rather than
            // 32.
            writer.Write(NotificationLevel);

            // Each string goes as a 4-byte byte count followed by its UTF-8 bytes. An empty Title
            // writes 0 and nothing after it.
            byte[] titleBytes = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleBytes.Length);
            writer.Write(titleBytes);

            byte[] messageBytes = Encoding.UTF8.GetBytes(Message);
            writer.Write(messageBytes.Length);
            writer.Write(messageBytes);

            byte[] contentBytes = Encoding.UTF8.GetBytes(Content);
            writer.Write(contentBytes.Length);
            writer.Write(contentBytes);
        }


        public override string ToString()
        {
            // Only the Title is appended, not the message or content.
            return "ArSetNotificationCommand " + Title;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetNotificationCommand command = o as ArSetNotificationCommand;
            CheckParameter.ForAsFailure(command);

            State = command.State;
            Title = command.Title;
            Message = command.Message;
            Content = command.Content;
            // Copying Icon is enough, because NotificationLevel has no storage and is derived from
            // Icon.
            Icon = command.Icon;
        }

        public override object Clone()
        {
            ArSetNotificationCommand clone = new ArSetNotificationCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion

        #region - Private Members

        /// <summary>
        /// Starting as "" keeps Title, Message and Content non-null even on a command whose setters
        /// were never called.
        /// </summary>
        private string _title = "";
        private string _message = "";
        private string _content = "";

        #endregion
    }
}
