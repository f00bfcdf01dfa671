/*
 * Parameterless standby-conditions request with code 0x100A011 and no fields of its own;
 * TGAGDMGetStandbyRoomConditionCommand is built with the same code.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    /// <summary>
    /// Command to get standby conditions
    /// </summary>
    public class GetStandbyConditionsCommand : MercuryCommand
    {
        public GetStandbyConditionsCommand()
            : base(0x100A011, InstrumentCommandType.GetProperty, "GetStandbyConditions")
        { }

        #region Base overrides

        public override string ToString()
        {
            return "GetStandbyConditionsCommand";
        }

        /// <summary>
        /// The base CopyFrom carries all state, since this class adds none.
        /// </summary>
        public override object Clone()
        {
            var Clone = new GetStandbyConditionsCommand();
            CheckParameter.ForMismatchedType(Clone, this);
            Clone.CopyFrom(this);
            return Clone;
        }

        #endregion


    }   //  End of class GetStandbyConditionsCommand

}       //  End of namespace
