/*
 * Wraps a tare status in a response. ReadFromBinary reads the response header through the base
 * class, then the tare items through the embedded status. CopyFrom deep-copies that status, so the
 * copies stay independent.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGATransducerGetTareStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Gets the status.
        /// </summary>
        public TGATransducerTareStatus TareStatus { get; private set; }

        public TGATransducerGetTareStatusResponse()
        {
            // Created here so that ReadFromBinary and CopyFrom can use it without a null check.
            TareStatus = new TGATransducerTareStatus();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Runs after the base read so that the tare status starts at the first byte after the
            // response header.
            this.TareStatus.ReadFromBinary(reader, instrumentVersion);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGATransducerGetTareStatusResponse that = o as TGATransducerGetTareStatusResponse;
            CheckParameter.ForAsFailure(that);
            // Clones the source status so the two responses do not share one status object or its
            // item list.
            this.TareStatus = that.TareStatus.Clone() as TGATransducerTareStatus;
        }

        public override object Clone()
        {
            TGATransducerGetTareStatusResponse result = new TGATransducerGetTareStatusResponse();
            CheckParameter.ForMismatchedType(result, this);
            result.CopyFrom(this);
            return result;
        }
    }
}
