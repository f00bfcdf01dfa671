/*
 * Defines a get-property request with no fields, so the bytes it sends come only from
 * MercuryCommand. Cloning makes a new instance and fills it through the inherited copy logic.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdGetFilmFiberOffset : MercuryCommand
    {
        #region Construction
        public TmaCmdGetFilmFiberOffset() :
            base( 100671512u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaCmdGetFilmFiberOffset")
        {
        }
        #endregion
        #region Implemented Methods
        /// <summary>
        /// Returns the (debug level) string for this FEP command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdGetFilmFiberOffset";
        }

        public override object Clone()
        {
            TmaCmdGetFilmFiberOffset temp = new TmaCmdGetFilmFiberOffset();
            // Compares the new instance with this one through CheckParameter. CopyFrom is not
            // overridden here, so the inherited version then does the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
