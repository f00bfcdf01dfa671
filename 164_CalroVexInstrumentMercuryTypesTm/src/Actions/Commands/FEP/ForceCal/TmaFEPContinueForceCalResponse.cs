/*
 * Represents the reply to the continue-force-calibration action. No payload is read past the base
 * class and no fields are added, so CopyFrom and Clone move only base state. CopyFrom checks that
 * the source is this type.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    public class TmaFEPContinueForceCalResponse : MercuryResponse
    {

        public TmaFEPContinueForceCalResponse()
        {
        }


        /// <summary>
        /// Any bytes after the base data are left unread.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }


        public override string ToString()
        {
            return "TmaFEPContinueForceCalResponse";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);


            CheckParameter.ForNull(o);


            TmaFEPContinueForceCalResponse other = o as TmaFEPContinueForceCalResponse;


            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TmaFEPContinueForceCalResponse c = new TmaFEPContinueForceCalResponse();


            c.CopyFrom(this);


            return c;
        }

    }
}
