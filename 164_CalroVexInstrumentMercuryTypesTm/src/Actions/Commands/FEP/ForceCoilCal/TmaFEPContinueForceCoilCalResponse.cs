/*
 * Represents the reply to continuing a force coil calibration. Parsing stops at whatever the base
 * class reads and the type adds no fields, so CopyFrom copies only base state and then checks the
 * source's type. Clone relies on that copy.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCoilCal
{
    public class TmaFEPContinueForceCoilCalResponse : MercuryResponse
    {

        public TmaFEPContinueForceCoilCalResponse()
        {
        }


        /// <summary>
        /// Any bytes past the base data are ignored.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }


        public override string ToString()
        {
            return "TmaFEPContinueForceCoilCalResponse";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);


            CheckParameter.ForNull(o);


            TmaFEPContinueForceCoilCalResponse other = o as TmaFEPContinueForceCoilCalResponse;


            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TmaFEPContinueForceCoilCalResponse c = new TmaFEPContinueForceCoilCalResponse();


            c.CopyFrom(this);


            return c;

        }

    }
}
