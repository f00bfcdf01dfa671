/*
 * Sends a real-time signals string to the touchscreen under the name
 * "ArSetTriosRealTimeSignalCommand". The payload is the 8-byte header followed by the string's
 * UTF-8 bytes.
 */
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    internal class ArSetTriosRealTimeSignalsCommand : ArSetMercuryCommand
    {
        public string RealTimeSignals { get; set; }

        public ArSetTriosRealTimeSignalsCommand() :
            base(134283566, InstrumentCommandType.Set, "ArSetTriosRealTimeSignalCommand")
        {
        }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // No length is written before the bytes, so they run to the end of the payload;
            // RealTimeSignals must be non-null, since ToString is called on it, and an empty
            // string adds nothing after the header.
            writer.Write(Encoding.UTF8.GetBytes(RealTimeSignals.ToString()));
        }

        public override string ToString()
        {
            return nameof(ArSetTriosRealTimeSignalsCommand) + " " + RealTimeSignals;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var command = o as ArSetTriosRealTimeSignalsCommand;
            CheckParameter.ForAsFailure(command, nameof(command));

            RealTimeSignals = command.RealTimeSignals;
        }

        public override object Clone()
        {
            var clone = new ArSetTriosRealTimeSignalsCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
