/*
 * Defines a get-property command with no payload of its own and its matching response. The
 * response reads one 32-bit unsigned value after the base response data and casts it to the bulb
 * kit selection enum. Both types are copied through CopyFrom, and Clone builds a fresh instance
 * and fills it from the current one.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdGetBulbKitSelectionCommand: MercuryCommand
    {
        public TGACmdGetBulbKitSelectionCommand():
            base(0x02000019, InstrumentCommandType.GetProperty, "TGACmdGetBulbKitSelectionCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdGetBulbKitSelectionCommand";
        }

        public override object Clone()
        {
            TGACmdGetBulbKitSelectionCommand clone = new TGACmdGetBulbKitSelectionCommand();
            // Compares the runtime types of the new instance and this one before copying state
            // across.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdGetBulbKitSelectionCommandResponse : MercuryResponse
    {
        public MercuryTGABulbKitSelectionEnum BulbKitSelection { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The cast has no range check, so a number that matches none of the enum's defined
            // members is kept as it is.
            BulbKitSelection = (MercuryTGABulbKitSelectionEnum) reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "TGACmdGetBulbKitSelectionCommandResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdGetBulbKitSelectionCommandResponse rhs = o as TGACmdGetBulbKitSelectionCommandResponse;
            CheckParameter.ForAsFailure(rhs);

            BulbKitSelection = rhs.BulbKitSelection;
        }

        public override object Clone()
        {
            TGACmdGetBulbKitSelectionCommandResponse clone = new TGACmdGetBulbKitSelectionCommandResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
