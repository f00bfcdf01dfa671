/*
 * Base for touchscreen Set commands that prefixes each payload with a 32-bit message-box version
 * and a 32-bit sender code. The version comes from the virtual CurrentMessageBoxVersion, 5 unless
 * overridden, and the sender is fixed to TRIOS with no setter.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;
using CalroVex.MercuryCommsBase;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{    
    public abstract class ArSetMercuryCommand: MercuryCommand
    {
        public virtual int CurrentMessageBoxVersion => 5;

        public CommandSender Sender { get; } = CommandSender.TRIOS;

        public int MessageBoxVersion { get { return CurrentMessageBoxVersion; } }

        
        public ArSetMercuryCommand(uint id, InstrumentCommandType commandType, string name) : base(id, commandType, name)
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            //add the message box version to the command
            writer.Write(MessageBoxVersion);
            writer.Write((int)Sender);
        }
    }
}
