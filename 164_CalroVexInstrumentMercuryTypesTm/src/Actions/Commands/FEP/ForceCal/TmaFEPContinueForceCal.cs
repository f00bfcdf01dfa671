/*
 * Defines the action command that continues a force calibration. It has no fields of its own, so
 * CopyFrom copies the base state and then only checks that the source is this type. Clone builds a
 * new instance and runs that copy.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    public class TmaFEPContinueForceCal : MercuryCommand
    {
        public TmaFEPContinueForceCal()
            : base(0x06012005, InstrumentCommandType.Action, "TmaFEPContinueForceCal")
        {
        }


        public override string ToString()
        {
            return "TmaFEPContinueForceCal";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);


            CheckParameter.ForNull(o);


            TmaFEPContinueForceCal other = o as TmaFEPContinueForceCal;


            CheckParameter.ForAsFailure(other);
        }


        public override object Clone()
        {

            TmaFEPContinueForceCal cmd = new TmaFEPContinueForceCal();


            cmd.CopyFrom(this);


            return cmd;

        }

    }
}
