namespace CalroVex.CommonComponents.Variables.Graph
{
    #region using directives
    using System.IO;

    using General;
    using General.FastSerialization;
    
    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    using Common.General.EAVDataFormat;
    using Common.LegacyTriFileFormat;

    #endregion

    /// <summary>
    /// Definition of ticks which are shown on the graph.
    /// </summary>
    public class TickDefinition : IWritable, ILegacyFormatReadable, ITickDefinition
    {
        /// <summary>
        /// Returned through Version, so the read helper can match the stored layout against this
        /// value.
        /// </summary>
        private const int SerializationVersion = 1;
        /// <summary>
        /// Create a TickDefinition
        /// All variables are set to zero.
        /// </summary>
        public TickDefinition()
        {
        }
        
        /// <summary>
        /// Create a Tickdefinition given an existing one.
        /// </summary>
        public TickDefinition(ITickDefinition source)
        {
            // Copies field by field from the interface, so any implementation can be turned into
            // this concrete type.
            LinearTickIntervalCountSpecified = source.LinearTickIntervalCountSpecified;
            LinearTickIntervalCount = source.LinearTickIntervalCount;
            LinearTickInterval = source.LinearTickInterval;
            LinearSubTickIntervalCount = source.LinearSubTickIntervalCount;
            LinearSubTickInterval = source.LinearSubTickInterval;
            LogSubTicksDisplayed = source.LogSubTicksDisplayed;
            LabelOffset = source.LabelOffset;
        }
        
        #region Public Properties
        
        /// <summary>
        /// Returns true if the LinearTickIntervalCount should be determined by the Graph.
        /// It is used as a hint to indicate the number of gaps between the ticks, 
        /// i.e. we want to see about N divisions.
        /// </summary>
        public bool LinearTickIntervalCountSpecified { get; set; }

        /// <summary>
        /// The number of ticks to display on the linear scale.
        /// If a value is specified for LinearTickIntervalCount, then it is 
        /// used. If this value does not fit on the axis nicely, then a nicer 
        /// number will be used.
        /// Note that this variable is only used if 
        /// LinearTickIntervalCountSpecified is set to true.
        /// </summary>
        public int LinearTickIntervalCount { get; set; }

        /// <summary>
        /// Defines the interval for the values. 
        /// Similar to LinearTickIntervalCount but given a TRUE DIFFERENCE in values, i.e. 0-120 or mass 10-15 etc . 
        /// If not specified, then LinearTickIntervalCount defines the ticks.
        /// </summary>
        public double LinearTickInterval { get; set; }

        /// <summary>
        /// Defines the number of ticks to subdivide.
        /// </summary>
        public int LinearSubTickIntervalCount { get; set; }

        /// <summary>
        /// Defines the intervals for the linearSubTick .
        /// Similar to LinearSubTickIntervalCount but given a TRUE DIFFERENCE in values, i.e. 0-120 or mass 10-15 etc . 
        /// If not specified, then LinearSubTickIntervalCount defines the ticks.
        /// </summary>
        public double LinearSubTickInterval { get; set; }

        /// <summary>
        /// Log SubTicks are logaritmic in a Base 10.  If this value is set to true, 
        /// then a sub set of ticks are also displayed.
        /// </summary>
        public bool LogSubTicksDisplayed { get; set; }

        /// <summary>
        /// When the values should be displayed between the ticks but not on the ticks, 
        /// this value is set.
        /// Typically this value is used when we are looking for SampleRate displayed on 
        /// the Y axis, but the majority of the ticks are in the middle of the plot.
        /// </summary>
        public double LabelOffset { get; set; }
        
        #endregion            

        /// <summary>
        /// Clone this TickDefinition
        /// </summary>
        public TickDefinition Clone()
        {
            // Every member is a value type, so this copy shares no state with the original.
            TickDefinition clone = new TickDefinition
                                       {
                                           LinearTickIntervalCountSpecified = this.LinearTickIntervalCountSpecified,
                                           LinearTickIntervalCount = this.LinearTickIntervalCount,
                                           LinearTickInterval = this.LinearTickInterval,
                                           LinearSubTickIntervalCount = this.LinearSubTickIntervalCount,
                                           LinearSubTickInterval = this.LinearSubTickInterval,
                                           LogSubTicksDisplayed = this.LogSubTicksDisplayed,
                                           LabelOffset = this.LabelOffset
                                       };
            return clone;
        }

        #region IVersionable Members

        /// <summary>
        /// Version
        /// </summary>
        public byte Version
        {
            get
            {
                return SerializationVersion;
            }
        }
        #endregion

        #region IWritable Members
        public short ObjectTypeId
        {
            get
            {
                // This identifies the object type in the file and must not change.
                return 10265;
            }
        }

        /// <summary>
        /// The order of the reads must match the order of the fields in FastWriteContent: bool,
        /// int, double, int, double, bool, double.
        /// </summary>
        private bool FastReadContent(BinaryReader reader)
        {
            this.LinearTickIntervalCountSpecified = reader.ReadBoolean();
            this.LinearTickIntervalCount = reader.ReadInt32();
            this.LinearTickInterval = reader.ReadDouble();
            this.LinearSubTickIntervalCount = reader.ReadInt32();
            this.LinearSubTickInterval = reader.ReadDouble();
            this.LogSubTicksDisplayed = reader.ReadBoolean();
            this.LabelOffset = reader.ReadDouble();
            return true;
        }

        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // Every field is written to all target formats, unlike the axis count in the
            // collection.
            writer.WriteField(entityId, Fields.LinearTickIntervalCountSpecified, this.LinearTickIntervalCountSpecified, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LinearTickIntervalCount, this.LinearTickIntervalCount, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LinearTickInterval, this.LinearTickInterval, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LinearSubTickIntervalCount, this.LinearSubTickIntervalCount, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LinearSubTickInterval, this.LinearSubTickInterval, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LogSubTicksDisplayed, this.LogSubTicksDisplayed, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.LabelOffset, this.LabelOffset, TargetFormatFlags.All);
        }

        /// <summary>
        /// Reads the object from the reader.
        /// </summary>
        /// <param name="reader">The reader to read the object from.</param>
        /// <param name="log">The Log.</param>
        /// <param name="o">The parent object.</param>
        /// <returns>
        /// True if the read succeeds.  False otherwise.
        /// </returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 rh = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
            byte version;
            int bytesToSkip;
            // If PreRead fails, the current values are kept, because the content is never read.
            bool b = rh.PreRead(out version, out bytesToSkip);
            if (b)
            {
                b = this.FastReadContent(reader);
                rh.PostRead();
            }
            return b;
        }

        /// <summary>
        /// Writes the content of an object to the stream.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        #endregion
    }
}
