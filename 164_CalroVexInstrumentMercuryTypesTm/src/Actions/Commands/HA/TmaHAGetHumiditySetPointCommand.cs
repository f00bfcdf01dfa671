/*
 * Defines a get-property request with no fields, so its serialization comes from MercuryCommand.
 * Cloning makes a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetHumiditySetPointCommand : MercuryCommand
    {
        public TmaHAGetHumiditySetPointCommand()
            : base(100704260u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaHAGetHumiditySetPointCommand")
        {
        }       
        #region Implemented Methods

        public override string ToString()
        {
            return "TmaHAGetHumiditySetPointCommand";
        }

        public override object Clone()
        {
            TmaHAGetHumiditySetPointCommand temp = new TmaHAGetHumiditySetPointCommand();
            // Checks the types through CheckParameter. The class has no CopyFrom override, so the
            // inherited version does the copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
