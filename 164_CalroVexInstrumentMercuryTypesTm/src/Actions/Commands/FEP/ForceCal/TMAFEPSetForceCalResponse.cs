/*
 * Represents the empty reply to setting the force calibration. Reading consumes only what the base
 * class reads. Copying carries only base state, after checking that the source is this type, so a
 * clone matches its source only in base-class state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    public class TMAFEPSetForceCalResponse : MercuryResponse
    {

        public TMAFEPSetForceCalResponse()
        {
        }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }


        public override string ToString()
        {
            return "TMAFEPSetForceCalResponse ";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);

            CheckParameter.ForNull(o);


            TMAFEPSetForceCalResponse other = o as TMAFEPSetForceCalResponse;

            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TMAFEPSetForceCalResponse c = new TMAFEPSetForceCalResponse();


            c.CopyFrom(this);
            return c;
        }
    }
}
