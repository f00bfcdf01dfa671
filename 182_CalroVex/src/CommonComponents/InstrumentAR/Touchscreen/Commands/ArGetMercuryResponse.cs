/*
 * Base for touchscreen Get responses whose payload may begin with a 32-bit message-box version and
 * a 32-bit sender code, in the order ArSetMercuryCommand writes them; derived readers call this
 * first and read their own fields from where it stops.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public abstract class ArGetMercuryResponse : MercuryResponse
    {
        public CommandSender Sender { get; set; }

        public int MessageBoxVersion { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // With fewer than 8 bytes left the header is taken as absent and nothing is read.
            // Example: a bare 4-byte State payload leaves 4 bytes, so Sender becomes Unknown,
            // MessageBoxVersion int.MaxValue, and the derived class reads the int.
            if (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
            {
                MessageBoxVersion = reader.ReadInt32();
                Sender = (CommandSender)reader.ReadInt32();
            }
            else
            {
                Sender = CommandSender.Unknown;
                MessageBoxVersion = int.MaxValue;
            }
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            ArGetMercuryResponse response = o as ArGetMercuryResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            this.Sender = response.Sender;
            this.MessageBoxVersion = response.MessageBoxVersion;
        }
    }
}
