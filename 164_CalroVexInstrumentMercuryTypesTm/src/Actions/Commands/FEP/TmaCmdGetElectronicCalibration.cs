/*
 * Defines a get-property request with no fields, so the bytes it sends come only from
 * MercuryCommand. Cloning creates a new instance and fills it through the inherited copy logic.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    public class TmaCmdGetElectronicCalibration : MercuryCommand
    {
        #region Construction
        public TmaCmdGetElectronicCalibration() :
            base( 100671493u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaCmdGetElectronicCalibration")
        {
        }
        #endregion
        #region Implemented Methods
        /// <summary>
        /// Returns the (debug level) string for this FEP command.
        /// </summary>
        public override string ToString()
        {
            return "TmaCmdGetElectronicCalibration";
        }

        public override object Clone()
        {
            TmaCmdGetElectronicCalibration temp = new TmaCmdGetElectronicCalibration();
            // Checks the new instance against this one through CheckParameter before copying. No
            // CopyFrom override exists here, so the inherited CopyFrom does the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
