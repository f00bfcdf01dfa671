/*
 * Represents the reply to starting a force coil calibration. Reading goes no further than the base
 * class and no fields are added, so copying moves base state and then checks that the source is
 * this type. Clone copies into a new instance.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCoilCal
{
    public class TmaFEPStartForceCoilCalResponse : MercuryResponse
    {

        public TmaFEPStartForceCoilCalResponse()
        {
        }


        /// <summary>
        /// Bytes after the base data stay unread.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }


        public override string ToString()
        {
            return "TmaFEPStartForceCoilCalResponse ";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);


            CheckParameter.ForNull(o);


            TmaFEPStartForceCoilCalResponse other = o as TmaFEPStartForceCoilCalResponse;

            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TmaFEPStartForceCoilCalResponse c = new TmaFEPStartForceCoilCalResponse();


            c.CopyFrom(this);


            return c;
        }
    }
}
