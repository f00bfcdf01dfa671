/*
 * Decodes a tare status that lists up to 25 tare items after the base status data. Each item is 28
 * bytes. The reader stops early when the stream ends, which allows shorter payloads. Errors while
 * reading are discarded and the items already read are kept. CopyFrom copies the item list through
 * Clone, and the object Clone builds on CopyFrom.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGATransducerTareStatus : MercuryStatus
    {
        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>
        /// The tare items.
        /// </value>
        public List<MercuryTareStatusItem> TareItems { get; private set; }

        public TGATransducerTareStatus()
            : base(50466823, "TGATransducerTareStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            
            // The base part is read first, so item decoding starts where the base leaves the
            // stream.
            base.ReadFromBinary(reader, instrumentVersion);
            
            // Read in the tare status
            int status = 0;
            try
            {

                // The list is created before the loop, so it is never null after a read, even if
                // the first item fails.
                this.TareItems = new List<MercuryTareStatusItem>();
                // Reads at most 25 items, which is up to 700 bytes after the base data.
                for (; status < 25; status++)
                {
                    MercuryTareStatusItem tareItem = new MercuryTareStatusItem();
                    tareItem.SelectForTare = (reader.ReadUInt32() != 0);
                    tareItem.PanType = (MercuryPanTypesEnum)reader.ReadUInt32();
                    // The sensor location is not part of the item on the wire and is set to its
                    // default.
                    tareItem.SensorLocation = default(MercurySensorLocation);
                    tareItem.TrayLocation = reader.ReadUInt32();
                    tareItem.TareState = (MercuryTareState)reader.ReadUInt32();
                    tareItem.Tare = reader.ReadDouble();
                    tareItem.IsUsed = reader.ReadUInt32() != 0;
                    // Items are added only once all their fields are read, so a partial item is
                    // never kept.
                    this.TareItems.Add(tareItem);

                    // If we have read all the data or received less data than we were expecting because of maintenance 1.1.4 version, break out.
                    if (reader.BaseStream.Position == reader.BaseStream.Length)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }

        public override string ToString()
        {
            return "TGATransducerTareStatus";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGATransducerTareStatus status = o as TGATransducerTareStatus;
            CheckParameter.ForAsFailure(status);
            // A null source list leaves this instance's list as it was.
            if (status.TareItems != null)
            {
                // Uses Clone on the source list and casts the result back to a list, so this
                // status does not hold the source's list reference.
                this.TareItems = status.TareItems.Clone() as List<MercuryTareStatusItem>;
            }
        }

        public override object Clone()
        {
            TGATransducerTareStatus _status = new TGATransducerTareStatus();
            _status.CopyFrom(this);
            return _status;
        }
    }
}
