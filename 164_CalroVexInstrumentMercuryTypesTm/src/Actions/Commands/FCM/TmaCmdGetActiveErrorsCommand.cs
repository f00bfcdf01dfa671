/*
 * Defines a get-property command that asks the instrument for its active errors. It adds no
 * payload or fields of its own, so encoding is left to the base class.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FCM
{
    public class TmaCmdGetActiveErrorsCommand : MercuryCommand
    {
        public TmaCmdGetActiveErrorsCommand()
            : base(0x06002008, InstrumentCommandType.GetProperty, "TMAGetFEPGetActiveErrorCommand")
        {

        }


        public override string ToString()
        {
            return "TMAGetFEPGetActiveErrorCommand";
        }


        public override object Clone()
        {

            TmaCmdGetActiveErrorsCommand cloned = new TmaCmdGetActiveErrorsCommand();


            // CopyFrom is the base class version, so a clone carries only base state.
            cloned.CopyFrom(this);


            return cloned;
        }
    }
}
