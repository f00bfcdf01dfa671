using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    ///     Class for all segments
    /// </summary>
    public abstract class InstrumentItemSegment : InstrumentItemBase, IMercurySegment
    {
        /// <summary>
        ///     The segment value
        /// </summary>
        public const int SGMTValue = 0x544D4753;

        /// <summary>
        ///     The length
        /// </summary>
        private const int _length = 12;

        /// <summary>
        ///     The unique tag
        /// </summary>
        private static uint _uniqueTag = 1;

        /// <summary>
        ///     The procedure
        /// </summary>
        private IMercuryProcedure _procedure;

        #region Properties

        /// <summary>
        ///     Gets the length.
        /// </summary>
        public override int Length
        {
            // Adds this class's own fixed 12 bytes to the base length: the header, Id and
            // UniqueTag fields, each 4 bytes, as read back in ReadFromBinary.
            get { return base.Length + _length; }
        }

        /// <summary>
        ///     Gets or sets the procedure.
        /// </summary>
        public IMercuryProcedure Procedure
        {
            get { return _procedure; }
            set { _procedure = value; }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid
        {
            // Always true; no segment state is checked here.
            get { return true; }
        }

        /// <summary>
        ///     Gets the time in seconds to run the segment
        /// </summary>
        public virtual int TimeToRun
        {
            // Zero unless a derived segment overrides it with its own run time in seconds.
            get { return 0; }
        }

        /// <summary>
        ///     Gets or sets the unique tag.
        /// </summary>
        public uint? UniqueTag { get; set; }

        #endregion Properties

        /// <summary>
        ///     Initializes a new instance of the <see cref="InstrumentItemSegment" /> class.
        /// </summary>
        /// <param name="segmentId">The segment identifier.</param>
        public InstrumentItemSegment(uint segmentId) : base(segmentId)
        {
            // Each new segment takes the next value of a static counter shared by all segment
            // types, so tags made in one process start at 1 and do not repeat until the uint
            // wraps. The counter is not guarded against concurrent construction.
            UniqueTag = _uniqueTag++;
        }

        #region IWritable Members

        /// <summary>
        ///     Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="context">The context.</param>
        /// <param name="entityIdToUse">The entity identifier to use.</param>
        /// <param name="elementKeyword">The element keyword.</param>
        /// <returns></returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id must be obtained before anything is written, because every field below
            // is keyed to it.
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            Write((IInstrumentItemWritable)this, writer, entityId);

            // This marker goes only to the legacy format and sits between the base fields and the
            // segment fields, so the order of these writes must match what legacy readers expect.
            writer.WriteLegacyFormatOnly(SGMTValue);

            writer.WriteField(entityId, Fields.SegmentId, Id, TargetFormatFlags.TxtSummary | TargetFormatFlags.Tri);
            // UniqueTag.Value throws if the tag has been set to null; the constructor always
            // assigns it, so it is null only if it was cleared later.
            writer.WriteField(entityId, Fields.SegmentUniqueTag, UniqueTag.Value, TargetFormatFlags.TxtSummary | TargetFormatFlags.Tri);

            return entityId;
        }

        #endregion

        #region IInstrumentItem Members

        /// <summary>
        ///     Writes to binary.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instrumentVersion"></param>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            WriteToBinaryUsingIWriter((IInstrumentItemWritable)this, writer, instrumentVersion);
        }

        /// <summary>
        ///     Reads from binary.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="instrumentVersion"></param>
        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base fields are read first so that the stream position lands on this segment's
            // own data.
            ReadFromBinary((IMercuryVersionable)this, reader);

            // The constructor always assigns a tag, so a freshly built segment returns here and
            // the header, Id and tag bytes that follow are not consumed. The remaining fields are
            // read only when UniqueTag was cleared beforehand.
            if (UniqueTag != null) // if has value
                return;

            // The header word is read and discarded to keep the stream aligned before Id and
            // UniqueTag.
            reader.ReadInt32(); // skip _header
            Id = reader.ReadUInt32();
            UniqueTag = reader.ReadUInt32();
        }

        #endregion IInstrumentItem Members

        #region Other Overrides

        /// <summary>
        ///     Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        ///     A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            string str = base.ToString();

            return $"{str} {UniqueTag}";
        }
        #endregion Other Overrides

        #region IDeepCopyableFrom Members

        /// <summary>
        ///     Copies from.
        /// </summary>
        /// <param name="o">The o.</param>
        public override void CopyFrom(object o)
        {
            // The base copy runs before the null and type checks, so the base state may already be
            // changed when an unsuitable argument is rejected.
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            var seg = o as InstrumentItemSegment;

            CheckParameter.ForAsFailure(seg);

            UniqueTag = seg.UniqueTag;
            // The procedure reference is shared with the source, not duplicated.
            Procedure = seg.Procedure;
        }
        #endregion IDeepCopyableFrom Members
    }
}
