/*
 * Describes a furnace-lifespan read command to the instrument that carries no payload beyond its
 * numeric code, command type and name. Clone makes a fresh instance, checks that its type matches
 * this one, then copies the base state across with CopyFrom.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGACmdGetFurnaceLifespanCommand : MercuryCommand
    {
        public TGACmdGetFurnaceLifespanCommand() : base(50335758U, (InstrumentCommandType)InstrumentCommandTypeTga.ReadProperty, "TGACmdGetFurnaceLifespanCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdGetFurnaceLifespanCommand";
        }

        public override object Clone()
        {
            TGACmdGetFurnaceLifespanCommand result = new TGACmdGetFurnaceLifespanCommand();
            // Run before CopyFrom so that a type mismatch is raised before any state is copied.
            CheckParameter.ForMismatchedType(result, this);
            result.CopyFrom(this);
            return result;
        }

    }
}
