/*
 * Writes a State integer and then Title and Message strings after what base.WriteToBinary writes.
 * Each string goes as a 32-bit byte count followed by its UTF-8 bytes. The class is internal and
 * its strings have no defaults, so both must be set before WriteToBinary runs.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetBlocklyActionRequiredCommand : ArSetMercuryCommand
    {
        public int State { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }

        #region Constructor

        public ArSetBlocklyActionRequiredCommand()
            : base(0x0801013F,
                  InstrumentCommandType.None,
                  "ArSetBlocklyActionRequiredCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            
            writer.Write(State);

            // Encoding.UTF8.GetBytes throws ArgumentNullException on a null string. The prefix is
            // the byte count, so "Café" gives 5, not 4.
            byte[] titleBytes = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleBytes.Length);
            writer.Write(titleBytes);

            // Message always follows Title, and the length prefixes are what let the two strings
            // be split apart again.
            byte[] messageBytes = Encoding.UTF8.GetBytes(Message);
            writer.Write(messageBytes.Length);
            writer.Write(messageBytes);
        }


        public override string ToString()
        {
            return "ArSetBlocklyActionRequiredCommand " + State.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetBlocklyActionRequiredCommand command = o as ArSetBlocklyActionRequiredCommand;
            CheckParameter.ForAsFailure(command);

            // Message is copied before Title here, but the order in CopyFrom has no effect on the
            // written layout.
            State = command.State;
            Message = command.Message;
            Title = command.Title;
        }

        public override object Clone()
        {
            ArSetBlocklyActionRequiredCommand clone = new ArSetBlocklyActionRequiredCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
