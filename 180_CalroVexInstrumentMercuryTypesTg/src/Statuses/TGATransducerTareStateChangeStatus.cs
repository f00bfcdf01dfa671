/*
 * Decodes a tare state-change record: the base status data, a sequence state, a count of cycles
 * remaining and a single tare item. The item is decoded inside a try block that discards errors. A
 * short item leaves TareItems empty, but the two fields read before it still throw if the data is
 * missing. CopyFrom copies the state, the count and a new list built from the source items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesTga.Statuses
{
    public class TGATransducerTareStateChangeStatus : MercuryStatus
    {
        /// <summary>
        /// Gets the items.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems { get; private set; }

        /// <summary>
        /// Read from the wire as a raw UInt32 and cast, so unknown values keep their number.
        /// </summary>
        public MercuryTareSequenceState TareSequenceState { get; private set; }

        /// <summary>
        /// This is an unsigned count taken directly from the wire.
        /// </summary>
        public uint TareCyclesRemaining { get; private set; }
        public TGATransducerTareStateChangeStatus()
            : base(50466824u, "TGATransducerTareStateChangeStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base reads its part first; the fields below start wherever it leaves the reader.
            base.ReadFromBinary(reader, instrumentVersion);
            this.TareSequenceState = (MercuryTareSequenceState)reader.ReadUInt32();
            this.TareCyclesRemaining = reader.ReadUInt32();

            try
            {
                // The list is created before any item bytes are read, so after a failed item read
                // it is empty rather than null.
                this.TareItems = new List<MercuryTareStatusItem>();

                // Reads one 28-byte item: four UInt32 values (16 bytes), an 8-byte double and a
                // final UInt32.
                MercuryTareStatusItem tareItem = new MercuryTareStatusItem();
                tareItem.SelectForTare = (reader.ReadUInt32() != 0);
                tareItem.PanType = (MercuryPanTypesEnum)reader.ReadUInt32();
                // SensorLocation is never on the wire; it is set to the type's default.
                tareItem.SensorLocation = default(MercurySensorLocation);
                tareItem.TrayLocation = reader.ReadUInt32();
                tareItem.TareState = (MercuryTareState)reader.ReadUInt32();
                tareItem.Tare = reader.ReadDouble();
                tareItem.IsUsed = reader.ReadUInt32() != 0;

                // The item is added only after all its fields are read, so a failure partway
                // through adds nothing.
                this.TareItems.Add(tareItem);
            }
            catch (Exception)
            {

            }
        }

        public override string ToString()
        {
            return "TGATransducerTareStateChangeStatus";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGATransducerTareStateChangeStatus that = o as TGATransducerTareStateChangeStatus;
            CheckParameter.ForAsFailure(that);

            this.TareSequenceState = that.TareSequenceState;
            this.TareCyclesRemaining = that.TareCyclesRemaining;

            // When the source list is null, this instance keeps whatever list it already had.
            if (that.TareItems != null)
            {
                // Builds a new list, so adding or removing items does not affect the source; the
                // items themselves are not cloned.
                this.TareItems = new List<MercuryTareStatusItem>(that.TareItems);
            }
        }

        public override object Clone()
        {
            TGATransducerTareStateChangeStatus that = new TGATransducerTareStateChangeStatus();
            that.CopyFrom(this);
            return that;
        }
    }
}
