/*
 * Represents the reply to starting a force calibration. It adds no fields and reads nothing past
 * the base class. Its only addition is a CalibrationType fixed to ForceCal, so every instance
 * reports the same type and clones carry base state alone.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.ForceCal
{
    public class TmaFEPStartForceCalResponse : MercuryResponse
    {

        public TmaFEPStartForceCalResponse()
        {
        }

        public CalibrationTypes CalibrationType => CalibrationTypes.ForceCal;

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
        }


        public override string ToString()
        {
            return "TmaFEPStartForceCalResponse ";
        }


        public override void CopyFrom(object o)
        {

            base.CopyFrom(o);
            CheckParameter.ForNull(o);


            // The as-cast yields null for a source of any other type, and the next line checks for
            // that.
            TmaFEPStartForceCalResponse other = o as TmaFEPStartForceCalResponse;
            CheckParameter.ForAsFailure(other);

        }


        public override object Clone()
        {

            TmaFEPStartForceCalResponse c = new TmaFEPStartForceCalResponse();


            c.CopyFrom(this);

            return c;
        }
    }
}
