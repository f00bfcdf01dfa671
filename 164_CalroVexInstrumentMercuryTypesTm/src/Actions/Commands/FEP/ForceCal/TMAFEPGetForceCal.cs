/*
 * Defines the get-property command that reads the force calibration. It carries no payload beyond
 * the base class, and ToString returns the same name given to the base constructor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    public class TMAFEPGetForceCal : MercuryCommand
    {

        public TMAFEPGetForceCal()
            : base(0x06002003, InstrumentCommandType.GetProperty, "TMAFEPGetForceCal")
        {
        }


        public override string ToString()
        {
            return "TMAFEPGetForceCal";
        }


        public override object Clone()
        {

            TMAFEPGetForceCal clone = new TMAFEPGetForceCal();


            CheckParameter.ForMismatchedType(clone, this);


            clone.CopyFrom(this);  // Copy things from this instance to the clone


            return clone;
        }
    }
}
