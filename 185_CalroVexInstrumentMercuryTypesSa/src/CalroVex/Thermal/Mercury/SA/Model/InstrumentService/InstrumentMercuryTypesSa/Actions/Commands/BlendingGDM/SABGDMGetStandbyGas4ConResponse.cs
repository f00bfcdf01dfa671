/*
 * Holds the reply to a standby gas 4 concentration query as one float. ReadFromBinary lets the
 * base consume its part of the stream first and then reads the value. CopyFrom and Clone carry
 * that value to a new instance along with whatever the base copies.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.BlendingGDM
{
    public class SABGDMGetStandbyGas4ConResponse : MercuryResponse
    {
        //------------------------------------------------------------
        public SABGDMGetStandbyGas4ConResponse()
        {
        }

        public float StandbyGas4Conc { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            this.StandbyGas4Conc = reader.ReadSingle();
        }

        public override string ToString()
        {
            return "Get Standby Gas4 Conc: " + this.StandbyGas4Conc;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // This is a direct cast, so an argument of any other type throws InvalidCastException
            // here.
            var p = (SABGDMGetStandbyGas4ConResponse)o;

            this.StandbyGas4Conc = p.StandbyGas4Conc;
        }

        public override object Clone()
        {
            var copy = new SABGDMGetStandbyGas4ConResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
