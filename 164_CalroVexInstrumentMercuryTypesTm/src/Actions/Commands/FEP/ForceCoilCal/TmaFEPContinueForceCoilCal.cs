/*
 * Defines the action command that continues a force coil calibration. It holds no fields, so
 * copying moves base state and then checks that the source is this type. Clone builds a fresh
 * command and copies into it, and ToString returns the name given to the base.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCoilCal
{
    public class TmaFEPContinueForceCoilCal : MercuryCommand
    {
        public TmaFEPContinueForceCoilCal()
            : base(0x06012002, InstrumentCommandType.Action, "TmaFEPContinueForceCoilCal")
        {
        }


        public override string ToString()
        {
            return "TmaFEPContinueForceCoilCal";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);


            CheckParameter.ForNull(o);


            TmaFEPContinueForceCoilCal other = o as TmaFEPContinueForceCoilCal;


            CheckParameter.ForAsFailure(other);
        }


        public override object Clone()
        {

            TmaFEPContinueForceCoilCal cmd = new TmaFEPContinueForceCoilCal();


            cmd.CopyFrom(this);


            return cmd;
        }

    }
}
