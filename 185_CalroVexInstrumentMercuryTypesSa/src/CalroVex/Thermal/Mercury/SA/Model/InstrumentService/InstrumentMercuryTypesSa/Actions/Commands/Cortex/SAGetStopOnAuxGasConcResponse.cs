/*
 * Carries the reply to the stop-on-aux-gas-concentration query as a single unsigned 32-bit value
 * in StopOnError. ReadFromBinary fills it straight from the reader, CopyFrom copies it after the
 * base state, and Clone runs CopyFrom on a new instance.
 */
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;


namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SAGetStopOnAuxGasConcResponse : MercuryResponse
    {
        //------------------------------------------------------------
        public SAGetStopOnAuxGasConcResponse()
        {
        }

        public uint StopOnError { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Consumes exactly four bytes and reads them as a little-endian unsigned integer.
            this.StopOnError = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "Stop on Error = " + this.StopOnError;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // Direct cast; a mismatched type throws InvalidCastException.
            var p = (SAGetStopOnAuxGasConcResponse)o;

            this.StopOnError = p.StopOnError;
        }

        public override object Clone()
        {
            var copy = new SAGetStopOnAuxGasConcResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
