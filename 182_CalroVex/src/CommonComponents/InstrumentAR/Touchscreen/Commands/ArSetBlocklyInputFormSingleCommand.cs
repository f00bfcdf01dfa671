/*
 * Serializes a single-input form request after the base part, in this order: State, ReturnString,
 * InputMode, Title and Prompt. Integers take 4 bytes each, and each string is a 4-byte UTF-8 byte
 * count plus its bytes. The code 0x08010136 is the Get query's 0x08000136 with the 0x00010000 bit
 * set. Clone goes through CopyFrom, so any new property must be added to both CopyFrom and
 * WriteToBinary.
 */
using System.Text;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetBlocklyInputFormSingleCommand : ArSetMercuryCommand
    {
        #region Public Properties

        public int State
        {
            get;
            set;
        }

        public string ReturnString
        {
            get;
            set;
        }
        public string Title
        {
            get;
            set;
        }
        public string Prompt
        {
            get;
            set;
        }
        public int InputMode
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        public ArSetBlocklyInputFormSingleCommand()
            : base(0x08010136, 
                  InstrumentCommandType.None, 
                  "ArSetBlocklyInputFormSingleCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The order of these writes is the wire layout. InputMode sits between ReturnString
            // and Title and must not be moved.
            writer.Write(State);

            // ReturnString, Title and Prompt must all be non-null, since Encoding.UTF8.GetBytes
            // throws on null. An empty string writes a zero length and no bytes.
            byte[] returnBytes = Encoding.UTF8.GetBytes(ReturnString);
            writer.Write(returnBytes.Length);
            writer.Write(returnBytes);

            // InputMode is a plain 4-byte int, so it needs no length prefix.
            writer.Write(InputMode);

            byte[] titleBytes = Encoding.UTF8.GetBytes(Title);
            writer.Write(titleBytes.Length);
            writer.Write(titleBytes);

            byte[] promptBytes = Encoding.UTF8.GetBytes(Prompt);
            writer.Write(promptBytes.Length);
            writer.Write(promptBytes);
        }


        public override string ToString()
        {
            // Only State shows in the text, for example "ArSetBlocklyInputFormSingleCommand 2".
            return "ArSetBlocklyInputFormSingleCommand " + State.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetBlocklyInputFormSingleCommand command = o as ArSetBlocklyInputFormSingleCommand;
            CheckParameter.ForAsFailure(command);

            State = command.State;
            ReturnString = command.ReturnString;
            InputMode = command.InputMode;
            Title = command.Title;
            Prompt = command.Prompt;
        }

        public override object Clone()
        {
            ArSetBlocklyInputFormSingleCommand clone = new ArSetBlocklyInputFormSingleCommand();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion
    }
}
