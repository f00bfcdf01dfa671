/*
 * Defines a get-property request with no fields, so the bytes it sends come from MercuryCommand.
 * Clone makes a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetStandbyHumidityCommand : MercuryCommand
    {
        public TmaHAGetStandbyHumidityCommand()
            : base(100704263u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaHAGetStandbyHumidityCommand")
        {
        }       
        #region Implemented Methods

        public override string ToString()
        {
            return "TmaHAGetStandbyHumidityCommand";
        }

        public override object Clone()
        {
            TmaHAGetStandbyHumidityCommand temp = new TmaHAGetStandbyHumidityCommand();
            // Compares the types through CheckParameter. With no CopyFrom of its own, the class
            // relies on the inherited copy.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
