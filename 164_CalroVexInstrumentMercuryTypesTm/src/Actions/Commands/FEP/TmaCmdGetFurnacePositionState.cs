/*
 * Defines a get-property request with no fields, so its serialization comes from MercuryCommand.
 * It overrides CopyFrom only to add a check on the exact type, and Clone relies on that check.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdGetFurnacePositionState : MercuryCommand
    {
        #region Construction
        public TmaCmdGetFurnacePositionState() :
            base( 100671509u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaCmdGetFurnacePositionState")
        {
        }
        #endregion
        #region Implemented Methods
        /// <summary>
        /// Returns the (debug level) string for this FEP command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdGetFurnacePositionState";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // CheckParameter.ForAsFailure receives null when o is of another type. Nothing is
            // copied afterward because the class holds no state.
            CheckParameter.ForAsFailure(o as TmaCmdGetFurnacePositionState);
        }

        public override object Clone()
        {
            TmaCmdGetFurnacePositionState temp = new TmaCmdGetFurnacePositionState();
            // The type check here comes through CopyFrom, not a separate ForMismatchedType call.
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
