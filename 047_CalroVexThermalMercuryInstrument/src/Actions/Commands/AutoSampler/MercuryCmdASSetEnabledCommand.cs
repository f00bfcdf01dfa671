/*
 * Defines an action command that sends an enabled or disabled flag to the autosampler, with copy
 * and clone support for that flag.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASSetEnabledCommand : MercuryCommand
    {
        public bool Enabled { get; set; }

        public MercuryCmdASSetEnabledCommand() : base(65563U, InstrumentCommandType.Action, "MercuryCmdASSetEnabledCommand")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Encodes the flag as a four-byte unsigned integer, 1 for true and 0 for false, the
            // same encoding MercuryCmdASGetEnabledResponse decodes when reading.
            writer.Write((uint)(Enabled ? 1 : 0));
        }

        public override string ToString()
        {
            return "Autosampler Enabled Set = " + Enabled;
        }

        public override void CopyFrom(object o)
        {
            // The base copy runs before the checks, and the source must be this command type for
            // its Enabled value to be read.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var mercuryCmdASSetEnabledCommand = o as MercuryCmdASSetEnabledCommand;
            CheckParameter.ForAsFailure(mercuryCmdASSetEnabledCommand, null);
            Enabled = mercuryCmdASSetEnabledCommand.Enabled;
        }

        public override object Clone()
        {
            var mercuryCmdASSetEnabledCommand = new MercuryCmdASSetEnabledCommand();
            mercuryCmdASSetEnabledCommand.CopyFrom(this);
            return mercuryCmdASSetEnabledCommand;
        }
    }
}
