/*
 * Defines a get-property request with no fields, so the bytes it sends come only from
 * MercuryCommand. Cloning makes a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    public class TmaCmdGetGas1Type : MercuryCommand
    {
        public TmaCmdGetGas1Type() :
            base(16809994u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
                "TmaCmdGetGas1Type")
        {
        }

        #region Operations
        /// <summary>
        /// Returns the (debug level) string for this GDM command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdGetGas1Type";
        }
        #endregion
        #region IMergable interface
        public override object Clone()
        {
            TmaCmdGetGas1Type temp = new TmaCmdGetGas1Type();
            // Compares the fresh instance with this one through CheckParameter. With no CopyFrom
            // override here, the inherited version performs the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
