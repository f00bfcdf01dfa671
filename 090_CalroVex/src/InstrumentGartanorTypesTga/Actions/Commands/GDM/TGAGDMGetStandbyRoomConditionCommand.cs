/*
 * Internal parameterless GetProperty request using code 0x100A011U, the same value
 * GetStandbyConditionsCommand uses, written here as an unsigned literal. Clone relies on the base
 * CopyFrom because no fields are declared.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    internal class TGAGDMGetStandbyRoomConditionCommand : MercuryCommand
    {
        public TGAGDMGetStandbyRoomConditionCommand()
            : base(0x100A011U, InstrumentCommandType.GetProperty, "TGAGDMGetStandbyRoomConditionCommand")
        { }

        #region Base overrides

        public override string ToString()
        {
            return "TGAGDMGetStandbyRoomConditionCommand";
        }

        public override object Clone()
        {
            var clone = new TGAGDMGetStandbyRoomConditionCommand();
            CalroVex.CommonComponents.General.CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }
}
