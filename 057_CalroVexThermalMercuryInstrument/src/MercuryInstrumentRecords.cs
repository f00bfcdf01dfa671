/*
 * Typed views over raw instrument records. MercuryRecord holds the tag, length, header and payload
 * bytes. It also has a lazily created sequential reader for floats and doubles. Each subclass
 * reads fixed 4-byte fields from Data at set offsets with BitConverter, in the machine's byte
 * order. A payload too short for an offset makes GetRange throw. MercurySgmtRecord turns its
 * payload into a segment through a segment factory. Clone in every class builds a fresh instance
 * and deep-copies through CopyFrom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using System.IO;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Payload: event type at bytes 0–3, event data at 4–7, video state at 8–11.
    /// </summary>
    public class MercuryEventRecord : MercuryRecord
    {
        public UInt32 EventType
        {
            // The Int32 read is cast to UInt32 unchanged bit for bit, so bytes FF FF FF FF give
            // 4294967295.
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(0, 4).ToArray(), 0); }
        }

        public UInt32 EventData
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(4, 4).ToArray(), 0); }
        }

        public UInt32 VideoState
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(8, 4).ToArray(), 0); }
        }

        public override string ToString()
        {
            // Type 1 leaves out VideoState, so an 8-byte payload is enough for it. Other types
            // read bytes 8–11 as well.
            if (EventType == 1)
            {
                return $"EVENT TYPE:{EventType} DATA:{EventData} ";
            }

            return $"EVENT TYPE:{EventType} DATA:{EventData} DATA:{VideoState}";
        }

        public override object Clone()
        {
            var result = new MercuryEventRecord();
            result.CopyFrom(this);
            return result;
        }
    }

    /// <summary>
    /// Payload: instrument type, major, minor, patch and build as five 4-byte fields, 20 bytes in
    /// all. ToString shows only the last four.
    /// </summary>
    public class MercuryVersionRecord : MercuryRecord
    {
        public UInt32 InstrumentType
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(0, 4).ToArray(), 0); }
        }

        public UInt32 Major
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(4, 4).ToArray(), 0); }
        }

        public UInt32 Minor
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(8, 4).ToArray(), 0); }
        }

        public UInt32 Patch
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(12, 4).ToArray(), 0); }
        }

        public UInt32 Build
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(16, 4).ToArray(), 0); }
        }

        public override string ToString()
        {
            return $"VER {Major}.{Minor}.{Patch}.{Build}";
        }

        public override object Clone()
        {
            var result = new MercuryVersionRecord();
            result.CopyFrom(this);
            return result;
        }
    }
    /// <summary>
    /// Payload carries a segment id at bytes 4–7 and a unique tag at 8–11. Bytes 0–3 are not read
    /// here, and the whole payload is parsed into a segment by CreateSegment.
    /// </summary>
    public class MercurySgmtRecord : MercuryRecord
    {
        public IMercuryInstrument Instrument { get; private set; }

        public IInstrumentItemSegmentFactory InstrumentItemSegmentFactory { get; private set; }

        public MercurySgmtRecord(IMercuryInstrument instrument)
        {
            Instrument = instrument;
        }

        public MercurySgmtRecord(IInstrumentItemSegmentFactory instrumentItemSegmentFactory)
        {
            InstrumentItemSegmentFactory = instrumentItemSegmentFactory;
        }

        public UInt32 SegmentId
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(4, 4).ToArray(), 0); }
        }

        public UInt32 UniqueTag
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(8, 4).ToArray(), 0); }
        }

        /// <summary>
        /// A factory passed in wins over the stored one. The Instrument property is not consulted,
        /// so a record built with only an instrument needs a factory argument or this throws.
        /// </summary>
        public IMercurySegment CreateSegment(IInstrumentItemSegmentFactory instrumentItemSegmentFactory = null)
        {
            IMercurySegment result;
            if (instrumentItemSegmentFactory != null)
            {
                result = instrumentItemSegmentFactory.CreateSegmentForId(SegmentId);
            }
            else if (InstrumentItemSegmentFactory != null)
            {
                result = InstrumentItemSegmentFactory.CreateSegmentForId(SegmentId);
            }
            else
            {
                throw new NotSupportedException(
                    "MercurySgmtRecord:INSTRUMENT or InstrumentItemSegmentFactorySingleton.SegmentFactory MUST BE NON NULL");
            }

            // The new segment starts with no tag before FromBinary fills it from Data under this
            // record's persistence constraints.
            result.UniqueTag = null;

            Exception error;
            // Errors from FromBinary are raised, so the segment is returned only when parsing
            // succeeded.
            CalroVex.MercuryDeviceSupport.InstrumentItemBase.FromBinary(result, Data,
                InstrumentItemPersistenceContraints, out error);
            if (error != null)
            {
                // Any parse error is rethrown as the inner exception, so callers never get a
                // half-filled segment.
                throw new InvalidDataException("MercurySgmtRecord: segment data could not be parsed", error);
            }

            return result;
        }

        public override void CopyFrom(object o)
        {
            // Here the type is checked before base copying, so a wrong type leaves this record
            // untouched.
            CheckParameter.ForNull(o);
            var other = o as MercurySgmtRecord;
            CheckParameter.ForAsFailure(other);
            base.CopyFrom(other);
            Instrument = other.Instrument;
            InstrumentItemSegmentFactory = other.InstrumentItemSegmentFactory;
        }

        public override object Clone()
        {
            // CopyFrom then copies the factory as well, so the clone keeps whichever of the two
            // the source had.
            var result = new MercurySgmtRecord(Instrument);
            result.CopyFrom(this);
            return result;
        }
    }

    public class MercuryStatRecord : MercuryRecord
    {
        public UInt32 Substatus
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(0, 4).ToArray(), 0); }
        }

        public override object Clone()
        {
            var result = new MercuryStatRecord();
            result.CopyFrom(this);
            return result;
        }
    }


    public class MercuryGetRecord : MercuryRecord
    {
        public UInt32 Substatus
        {
            get { return (UInt32)BitConverter.ToInt32(Data.GetRange(0, 4).ToArray(), 0); }
        }

        public override string ToString()
        {
            // Hexadecimal without prefix, e.g. 255 prints "FF".
            return Substatus.ToString("X");
        }

        public override object Clone()
        {
            var result = new MercuryGetRecord();
            result.CopyFrom(this);
            return result;
        }
    }

    /// <summary>
    /// Payload is a packed run of 4-byte floats.
    /// </summary>
    public class MercuryDataRecord : MercuryRecord
    {
        public Int32 Points
        {
            // Integer division drops a trailing partial value: 10 bytes give 2 points.
            get { return Data.Count / 4; }
        }

        public float GetValue(int index)
        {
            // Index 2 reads bytes 8–11; an index of Points or more, or below zero, throws.
            return BitConverter.ToSingle(Data.GetRange(index * 4, 4).ToArray(), 0);
        }

        public float this[int index]
        {
            get { return BitConverter.ToSingle(Data.GetRange(index * 4, 4).ToArray(), 0); }
        }

        public override object Clone()
        {
            var result = new MercuryDataRecord();
            result.CopyFrom(this);
            return result;
        }
    }

    public class MercuryRecord : IMercuryRecord, IDeepCopyableFrom, ICloneable, IWritable
    {
        /// <summary>
        /// Cursor shared by GetFloat and GetDouble; it reads a snapshot of Data and not the live
        /// list.
        /// </summary>
        private BinaryReader _reader;

        public InstrumentItemPersistenceContraints InstrumentItemPersistenceContraints { get; set; }

        public String Tag { get; set; }

        public int Length { get; set; }

        public List<byte> Data { get; set; }

        public List<byte> Header { get; set; }

        public void StartReader()
        {
            // Copies Data as it is now; later changes to Data are not seen until this is called
            // again, which also rewinds to the start.
            _reader = new BinaryReader(new MemoryStream(Data.ToArray()));
        }

        /// <summary>
        /// Each call advances 4 bytes past the last float or double read. Reading beyond the
        /// payload throws EndOfStreamException.
        /// </summary>
        public float GetFloat()
        {
            if (_reader == null)
            {
                StartReader();
            }

            return _reader.ReadSingle();
        }

        /// <summary>
        /// Advances 8 bytes on the same cursor as GetFloat, so mixed calls read consecutive bytes.
        /// </summary>
        public double GetDouble()
        {
            if (_reader == null)
            {
                StartReader();
            }

            return _reader.ReadDouble();
        }

        public virtual object Clone()
        {
            var result = new MercuryRecord();
            result.CopyFrom(this);
            return result;
        }

        /// <summary>
        /// Lists and constraints are copied, not shared. The reader is not copied, so a clone
        /// starts reading from byte 0.
        /// </summary>
        public virtual void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);
            var other = o as MercuryRecord;
            CheckParameter.ForAsFailure(other);

            // When the source has no constraints, this record keeps whatever it already had.
            if (other.InstrumentItemPersistenceContraints != null)
            {
                InstrumentItemPersistenceContraints =
                    new InstrumentItemPersistenceContraints(other.InstrumentItemPersistenceContraints);
            }

            Tag = other.Tag;
            Length = other.Length;
            Data = other.Data != null ? new List<byte>(other.Data) : null;
            Header = other.Header != null ? new List<byte>(other.Header) : null;
        }

		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			// Records write nothing; the id passed in is handed back as is.
			return entityIdToUse;
		}
	}
}
