/*
 * Set command telling the touchscreen whether to show or close the warning window. The payload is
 * the 8-byte header followed by one boolean byte, matching the single byte
 * ArGetWarningDisplayResponse reads after its header.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetWarningDisplayCommand : ArSetMercuryCommand
    {
        public ArSetWarningDisplayCommand() :
            base(134283565, InstrumentCommandType.Set, nameof(ArSetWarningDisplayCommand))
        {
        }
        
        public bool DoDisplay { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // BinaryWriter writes a bool as one byte, 1 for true and 0 for false, so the full
            // payload is 9 bytes.
            writer.Write(DoDisplay);
        }
        
        public override string ToString()
        {
            return $"{nameof(ArSetWarningDisplayCommand)} {(DoDisplay ? "Show window" : "Close window")}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            
            CheckParameter.ForNull(o, nameof(o));          
            var command = o as ArSetWarningDisplayCommand;
            CheckParameter.ForAsFailure(command, nameof(command));

            DoDisplay = command.DoDisplay;
        }

        public override object Clone()
        {
            var clone = new ArSetWarningDisplayCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
