/*
 * Set command that sends a gap-setting status form state to the touchscreen. Its payload is the
 * 8-byte version and sender header from ArSetMercuryCommand followed by one 32-bit State, 12 bytes
 * in all; CopyFrom and Clone carry State so copies serialize the same bytes.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetGapSettingStatusFormCommand : ArSetMercuryCommand
    {
        public ArSetGapSettingStatusFormCommand()
            : base(134283572, InstrumentCommandType.Set, nameof(ArSetGapSettingStatusFormCommand))
        {
        }
        
        public int State { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Calling the base first puts the version and sender ahead of State, the same order
            // every Set command here uses.
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(State);
        }

        public override string ToString()
        {
            return $"ArSetGapStatusFormCommand {State}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var command = o as ArSetGapSettingStatusFormCommand;
            CheckParameter.ForAsFailure(command, nameof(command));

            State = command.State;
        }

        public override object Clone()
        {
            var clone = new ArSetGapSettingStatusFormCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
