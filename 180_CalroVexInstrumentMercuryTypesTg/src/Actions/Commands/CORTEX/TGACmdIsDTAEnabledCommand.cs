/*
 * Defines a get-property command with no payload that asks whether DTA is enabled. The matching
 * response decodes the answer from one 32-bit unsigned value after the base data. Clone builds a
 * fresh object and copies the current one into it through CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdIsDTAEnabledCommand: MercuryCommand
    {
        public TGACmdIsDTAEnabledCommand():
            base(0x0200001A, InstrumentCommandType.GetProperty, "TGACmdIsDTAEnabledCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdIsDTAEnabledCommand";
        }

        public override object Clone()
        {
            var clone = new TGACmdIsDTAEnabledCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdIsDTAEnabledCommandResponse : MercuryResponse
    {
        public bool IsEnabled { get; set; }

        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // Only a value of exactly 1 counts as enabled; 0 and any other number, such as 2, give
            // false.
            IsEnabled = (reader.ReadUInt32() == 1);
        }

        public override string ToString()
        {
            // Unlike the command, the response text includes the decoded flag.
            return "DTA IsEnabled = " + IsEnabled;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdIsDTAEnabledCommandResponse rhs = o as TGACmdIsDTAEnabledCommandResponse;
            CheckParameter.ForAsFailure(rhs);
            IsEnabled = rhs.IsEnabled;
        }

        public override object Clone()
        {
            TGACmdIsDTAEnabledCommandResponse clone = new TGACmdIsDTAEnabledCommandResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
