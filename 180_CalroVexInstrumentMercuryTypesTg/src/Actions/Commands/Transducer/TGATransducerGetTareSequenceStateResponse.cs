/*
 * Decodes the instrument's tare sequence status: a state value, the count of tare cycles remaining
 * and, where the stream holds it, one pan status entry. The setters are private, so ReadFromBinary
 * and CopyFrom are the only ways to fill the object. Clone goes through CopyFrom, which puts the
 * source's items into a new list.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{

    public class TGATransducerGetTareSequenceStateResponse : MercuryResponse
    {
        public List<MercuryTareStatusItem> TareItems { get; private set; }
        public MercuryTareSequenceState TareSequenceState { get; private set; }
        public uint TareCyclesRemaining { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            this.TareSequenceState = (MercuryTareSequenceState)reader.ReadUInt32();
            this.TareCyclesRemaining = reader.ReadUInt32();

            try
            {
                // The list is created before any item field is read, so if the stream ends early
                // the catch leaves TareItems as an empty list rather than null. A failure in the
                // two reads above the try is not caught.
                this.TareItems = new List<MercuryTareStatusItem>();

                MercuryTareStatusItem item = new MercuryTareStatusItem()
                {
                    SelectForTare = (reader.ReadUInt32() != 0),
                    PanType = (MercuryPanTypesEnum)reader.ReadUInt32(),
                    SensorLocation = (MercurySensorLocation)0,
                    TrayLocation = reader.ReadUInt32(),
                    TareState = (MercuryTareState)reader.ReadUInt32(),
                    Tare = reader.ReadDouble(),
                    IsUsed = (reader.ReadUInt32() != 0),
                };

                this.TareItems.Add(item);

            }
            catch
            {
                //old versions did not support this feature
            }
        }

        public override string ToString()
        {
            return "TGATransducerGetTareSequenceStateResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerGetTareSequenceStateResponse src = o as TGATransducerGetTareSequenceStateResponse;
            CheckParameter.ForAsFailure(src, null);
            this.TareSequenceState = src.TareSequenceState;
            this.TareCyclesRemaining = src.TareCyclesRemaining;
            // When the source was never read, its TareItems is null and this instance keeps
            // whatever list it already had.
            if (src.TareItems != null)
            {
                this.TareItems = new List<MercuryTareStatusItem>(src.TareItems);
            }
        }

        public override object Clone()
        {
            TGATransducerGetTareSequenceStateResponse resp = new TGATransducerGetTareSequenceStateResponse();
            resp.CopyFrom(this);
            return resp;
        }

    }

}
