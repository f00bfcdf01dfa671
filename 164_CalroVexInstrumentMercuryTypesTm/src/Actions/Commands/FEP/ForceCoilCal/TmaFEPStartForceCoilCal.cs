/*
 * Defines the action command that starts a force coil calibration. Its WriteToBinary override is
 * empty and does not call the base, so nothing is written, not even base data. Copying and cloning
 * move only base state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCoilCal
{
    public class TmaFEPStartForceCoilCal : MercuryCommand
    {
        public TmaFEPStartForceCoilCal()
            : base(0x06012001, InstrumentCommandType.Action, "TmaFEPStartForceCoilCal")
        {
        }


        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
        }


        public override string ToString()
        {
            return "TmaFEPStartForceCoilCal";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);  // Call base class CopyFrom

            CheckParameter.ForNull(o);


            // A source of another type makes this as-cast null, and the following line checks for
            // that.
            TmaFEPStartForceCoilCal other = o as TmaFEPStartForceCoilCal;


            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TmaFEPStartForceCoilCal cmd = new TmaFEPStartForceCoilCal();


            cmd.CopyFrom(this);  // Copy things from this instance to the clone


            return cmd;
        }

    }
}
