/*
 * Sends a message box state to the touchscreen, registered and shown under the name
 * "ArSetMessageBoxCommand". After the 8-byte header it writes State; a negative State adds the
 * button code and three length-prefixed UTF-8 strings for title, message and content, while zero
 * or positive sends State alone.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetTAMessageBoxCommand : ArSetMercuryCommand
    {
        public int State { get; set; }
        public int MessageBoxButtons { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Content { get; set; }

        public ArSetTAMessageBoxCommand() :
            base(134283570, InstrumentCommandType.Set, "ArSetMessageBoxCommand")
        {
        }
        
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(State);
            // The strings are encoded only on this path, so Title, Message and Content may be null
            // when State is zero or more but must be set when it is negative, since
            // Encoding.GetBytes rejects a null string.
            if (State < 0)
            {
                // The legacy strings of the message box has been removed
                // However, to support legacy command sent from scriptconverter to touchscreen, we need to add the strings.
                writer.Write(MessageBoxButtons);
                byte[] bytesTitle = Encoding.UTF8.GetBytes(Title);
                // Each string goes out as a 32-bit byte count then its bytes; counts are in UTF-8
                // bytes, not characters, so "é" is sent with length 2.
                writer.Write(bytesTitle.Length);
                writer.Write(bytesTitle);

                byte[] bytesMessage = Encoding.UTF8.GetBytes(Message);
                writer.Write(bytesMessage.Length);
                writer.Write(bytesMessage);

                byte[] bytesContent = Encoding.UTF8.GetBytes(Content);
                writer.Write(bytesContent.Length);
                writer.Write(bytesContent);
            }
        }
        
        public override string ToString()
        {
            return $"ArSetMessageBoxCommand {Title}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            
            CheckParameter.ForNull(o, nameof(o));          
            var command = o as ArSetTAMessageBoxCommand;
            CheckParameter.ForAsFailure(command, nameof(command));

            State = command.State;
            Title = command.Title;
            Message = command.Message;
            Content = command.Content;
            MessageBoxButtons = command.MessageBoxButtons;
        }

        public override object Clone()
        {
            var clone = new ArSetTAMessageBoxCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
