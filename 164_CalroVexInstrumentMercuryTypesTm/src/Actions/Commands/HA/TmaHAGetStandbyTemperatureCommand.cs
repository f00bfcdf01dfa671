/*
 * Defines a get-property request with no fields, so the bytes it sends come only from
 * MercuryCommand. Clone makes a new instance and copies into it after a type comparison.
 */
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA
{
    public class TmaHAGetStandbyTemperatureCommand : MercuryCommand
    {
        public TmaHAGetStandbyTemperatureCommand()
            : base(100704261u, (InstrumentCommandType)(InstrumentCommandType.GetProperty),
            "TmaHAGetStandbyTemperatureCommand")
        {
        }       
        #region Implemented Methods

        public override string ToString()
        {
            return "TmaHAGetStandbyTemperatureCommand";
        }

        public override object Clone()
        {
            TmaHAGetStandbyTemperatureCommand temp = new TmaHAGetStandbyTemperatureCommand();
            // Compares the types through CheckParameter. The class has no CopyFrom override, so
            // the inherited one copies.
            CheckParameter.ForMismatchedType(temp, this);
            temp.CopyFrom(this);
            return temp;
        }
        #endregion
    }
}
