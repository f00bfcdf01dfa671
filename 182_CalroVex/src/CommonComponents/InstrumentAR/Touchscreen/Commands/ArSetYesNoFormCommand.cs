/*
 * Serializes a yes/no form after the base part: State as 4 bytes, DoNotDisplayAgain as one byte,
 * then Title and Message as 4-byte UTF-8 byte counts followed by their bytes. Its code 0x08010135
 * is the Get form code 0x08000135 with the 0x00010000 bit set. ArGetYesNoFormResponse reads back
 * State and the flag in the same order and sizes.
 */
using System.Text;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetYesNoFormCommand : ArSetMercuryCommand
    {
        #region Public Properties

        public int State
        {
            get;
            set;
        }
        public bool DoNotDisplayAgain
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public string Message
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public ArSetYesNoFormCommand()
            : base(0x08010135, 
                  InstrumentCommandType.None, 
                  "ArSetYesNoFormCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            writer.Write(State);
            // BinaryWriter writes a bool as a single byte, 1 or 0.
            writer.Write(DoNotDisplayAgain);

            // Title and Message must be non-null before writing, since Encoding.UTF8.GetBytes
            // throws on null.
            byte[] titleBytes = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleBytes.Length);
            writer.Write(titleBytes);

            byte[] messageBytes = Encoding.UTF8.GetBytes(Message);
            writer.Write(messageBytes.Length);
            writer.Write(messageBytes);
        }


        public override string ToString()
        {
            // Only State shows here, as in "ArSetYesNoFormCommand 1".
            return "ArSetYesNoFormCommand " + State.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetYesNoFormCommand command = o as ArSetYesNoFormCommand;
            CheckParameter.ForAsFailure(command);

            State = command.State;
            DoNotDisplayAgain = command.DoNotDisplayAgain;
            Title = command.Title;
            Message = command.Message;
        }

        public override object Clone()
        {
            ArSetYesNoFormCommand clone = new ArSetYesNoFormCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
