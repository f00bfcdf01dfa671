/*
 * Defines a get-property request with no fields, so its serialized form comes only from
 * MercuryCommand. Clone creates a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.GDM
{
    public class TmaCmdGetGas2Type : MercuryCommand
    {
        public TmaCmdGetGas2Type() :
            base(16809992u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
                "TmaCmdGetGas2Type")
        {
        }

        #region Operations
        /// <summary>
        /// Returns the (debug level) string for this GDM command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdGetGas2Type";
        }
        #endregion

        #region IMergable interface
        public override object Clone()
        {
            TmaCmdGetGas2Type temp = new TmaCmdGetGas2Type();
            // Compares the new object with this one through CheckParameter. The class has no
            // CopyFrom of its own, so the inherited one does the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
