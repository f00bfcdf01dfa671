/*
 * Set command carrying one RunTestAction to the touchscreen. The payload is the 8-byte version and
 * sender header followed by the action as a 32-bit integer; CopyFrom and Clone carry the action so
 * a copy writes the same bytes.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetRunTestCommand : ArSetMercuryCommand
    {
        public ArSetRunTestCommand() :
            base(134283568, InstrumentCommandType.Set, nameof(ArSetRunTestCommand))
        {
        }
        
        public RunTestAction RunTestAction { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The enum goes out as its underlying integer, the same 32-bit form
            // ArGetRunTestResponse reads back into a RunTestAction.
            writer.Write((int) RunTestAction);
        }
        
        public override string ToString()
        {
            return $"{nameof(ArSetRunTestCommand)} {RunTestAction}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            
            CheckParameter.ForNull(o, nameof(o));          
            var command = o as ArSetRunTestCommand;
            CheckParameter.ForAsFailure(command, nameof(command));
            
            RunTestAction = command.RunTestAction;
        }

        public override object Clone()
        {
            var clone = new ArSetRunTestCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
