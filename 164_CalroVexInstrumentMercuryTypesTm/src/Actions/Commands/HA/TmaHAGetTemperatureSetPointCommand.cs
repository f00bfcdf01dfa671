/*
 * Defines a get-property request with no fields, so its serialized form comes from MercuryCommand.
 * Clone makes a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetTemperatureSetPointCommand : MercuryCommand
    {
        public TmaHAGetTemperatureSetPointCommand()
            : base(100704259u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaHAGetTemperatureSetPointCommand")
        {
        }       
        #region Implemented Methods

        public override string ToString()
        {
            return "TmaHAGetTemperatureSetPointCommand";
        }

        public override object Clone()
        {
            TmaHAGetTemperatureSetPointCommand temp = new TmaHAGetTemperatureSetPointCommand();
            // Checks the types through CheckParameter. With no CopyFrom override here, the
            // inherited version does the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
