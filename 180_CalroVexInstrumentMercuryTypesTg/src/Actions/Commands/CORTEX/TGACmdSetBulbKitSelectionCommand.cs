/*
 * Defines an action command that sends a bulb kit selection to the instrument. The selection is
 * appended as a 32-bit integer after the data the base command writes. CopyFrom carries the
 * selection across, and Clone uses it to build an independent copy.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdSetBulbKitSelectionCommand: MercuryCommand
    {
        public TGACmdSetBulbKitSelectionCommand():
            base(0x02010014, InstrumentCommandType.Action, "TGACmdSetBulbKitSelectionCommand")
        {
        }

        public MercuryTGABulbKitSelectionEnum BulbKitSelection { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The enum is cast to int, so four bytes go out whatever its underlying type. This
            // matches the width of the 32-bit read in the get response.
            writer.Write((int)BulbKitSelection);
        }

        public override string ToString()
        {
            return "TGACmdSetBulbKitSelectionCommand";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdSetBulbKitSelectionCommand rhs = o as TGACmdSetBulbKitSelectionCommand;
            CheckParameter.ForAsFailure(rhs);
            BulbKitSelection = rhs.BulbKitSelection;
        }

        public override object Clone()
        {
            TGACmdSetBulbKitSelectionCommand clone = new TGACmdSetBulbKitSelectionCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
