using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// <para>Log base configuration to be used on graph axes with log scales (not normal scales).</para>
    /// <para>For a log axis any non-zero log base can be used, however, only a restricted set of log bases is meant to be used.</para>
    /// </summary>
    public class LegacyDoNotUseAnalysisAxesLogBase : AnalysisAxesAttributes<int>, IWritable, ILegacyFormatReadable
    {
        #region Construction
        /// <summary>
        /// Default constructor.
        /// <para>Constructs a container of default axes format, which is <code>SingleY</code> and all log bases set to zero</para>
        /// </summary>
        public LegacyDoNotUseAnalysisAxesLogBase()
        {
        }

        /// <summary>
        /// <para>Constructs a container of arbitrary graph variant, all log bases set to zero</para>
        /// </summary>
        /// <param name="type">The graph variant to use</param>
        public LegacyDoNotUseAnalysisAxesLogBase(AnalysisAxesType type) : base(type)
        {
        }

        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="source">Container source to copy from</param>
        public LegacyDoNotUseAnalysisAxesLogBase(LegacyDoNotUseAnalysisAxesLogBase source) : base(source)
        {
        }

        /// <summary>
        /// <para>Constructor from X and Y axis log bases</para>
        /// <para>This constructor may do access restriction, if <code>y</code> list contains less elements than maximum capable.</para>
        /// <para>Any unaccounted Y-axis values will be set to default zero (meaning this axis is a normal axis, rather than a log one)</para>
        /// </summary>
        /// <param name="xLog">Value to set for x-axis</param>
        /// <param name="yLogs">Collection of values to set for all Y axes</param>
        public LegacyDoNotUseAnalysisAxesLogBase(int xLog, List<int> yLogs) : base(xLog, yLogs)
        {
        }
        #endregion

        #region IWritable Implementation
        /// <summary>
        /// The version and type id are written into the file header. Read checks them against the
        /// same values, so changing either breaks loading of existing files.
        /// </summary>
        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            get { return 12067; }
        }
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // Always written with entity id 0 and no id is returned, so this object cannot be
            // referenced by id.
            FastSerializationWriteHelperV2.Write(writer, (EntityId)0L, ObjectTypeId, Version, FastWriteContent, context);
            return null;
        }
        #endregion
        #region ILegacyFormatReadable Implementation

        /// <summary>
        /// The content is read only when the header check succeeds. On failure, the container keeps
        /// its earlier state.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int id;
            bool result = helper.PreRead(out version, out id);
            if (result)
            {
                // The payload must match FastWriteContent: type, count, and then one Int32 per
                // axis.
                FastReadContent(reader);
                helper.PostRead();
            }

            return result;
        }

        #endregion

        #region Private Methods
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The order is type, count, items. FastReadContent reads in this same order.
            writer.WriteLegacyFormatOnly((int)Type);
            int count = TheItems.Count;
            writer.WriteLegacyFormatOnly(count);
            foreach (int x in TheItems)
            {
                writer.WriteLegacyFormatOnly(x);
            }
        }
        private void FastReadContent(BinaryReader reader)
        {
            // Setting Type reallocates the default slots, and the values that follow overwrite
            // them by index. The count must not be greater than the slots of the type.
            Type = (AnalysisAxesType)reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                TheItems[i] = reader.ReadInt32();
            }
        }
        #endregion
    }
    
    /// <summary>
    /// Holds a flag per axis, written in the legacy format only.
    /// </summary>
    public class LegacyDoNotUseAnalysisAxesAbsolute : AnalysisAxesAttributes<bool>, IWritable, ILegacyFormatReadable
    {
        #region Construction
        /// <summary>
        /// Default constructor.
        /// <para>Constructs a container of default axes format, which is <code>SingleY</code> and all flags set to false</para>
        /// </summary>
        public LegacyDoNotUseAnalysisAxesAbsolute()
        {
        }

        /// <summary>
        /// <para>Constructs a container of arbitrary graph variant, all flags set to false</para>
        /// </summary>
        /// <param name="type">The graph variant to use</param>
        public LegacyDoNotUseAnalysisAxesAbsolute(AnalysisAxesType type) : base(type)
        {
        }
        #endregion

        #region IWritable Implementation
        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            get { return 12068; }
        }
        /// <summary>
        /// Like the log-base container, this is always written with entity id 0 and returns no id.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            FastSerializationWriteHelperV2.Write(writer, (EntityId)0L, ObjectTypeId, Version, FastWriteContent, context);
            return null;
        }
        #endregion
        #region ILegacyFormatReadable Implementation

        /// <summary>
        /// The header is checked first. Content is read only after a successful check.
        /// </summary>
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int id;
            bool result = helper.PreRead(out version, out id);
            if (result)
            {
                FastReadContent(reader);
                helper.PostRead();
            }

            return result;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Same layout as the log-base payload, but each item is a boolean.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteLegacyFormatOnly((int)Type);
            int count = TheItems.Count;
            writer.WriteLegacyFormatOnly(count);
            foreach (bool x in TheItems)
            {
                writer.WriteLegacyFormatOnly(x);
            }
        }
        private void FastReadContent(BinaryReader reader)
        {
            // Assigning Type resets and resizes the list before the indexed writes.
            Type = (AnalysisAxesType)reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                TheItems[i] = reader.ReadBoolean();
            }
        }
        #endregion
    }

    /// <summary>
    /// Indicates if an axis requires graphable values.
    /// </summary>
    public class AnalysisAxesNeedGraphValues : AnalysisAxesAttributes<bool>, IWritable, ILegacyFormatReadable
    {
        #region Construction
        /// <summary>
        /// Default constructor.
        /// <para>Constructs a container of default axes format, which is <code>SingleY</code> and all values set to false</para>
        /// </summary>
        public AnalysisAxesNeedGraphValues()
        {
        }

        /// <summary>
        /// <para>Constructs a container of arbitrary graph variant, all values set to false</para>
        /// </summary>
        /// <param name="type">The graph variant to use</param>
        public AnalysisAxesNeedGraphValues(AnalysisAxesType type) : base(type)
        {
        }

        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="source">Container source to copy from</param>
        public AnalysisAxesNeedGraphValues(AnalysisAxesNeedGraphValues source) : base(source)
        {
        }

        /// <summary>
        /// Constructs from array, the variant being chosen from the array length (<code>SingleY</code> unless three values are given)
        /// </summary>
        /// <param name="need">Array with values</param>
        public AnalysisAxesNeedGraphValues(bool[] need) : base(need)
        {
        }
        
        /// <summary>
        /// Constructs from array with a specified variant
        /// </summary>
        /// <param name="need">Array with values</param>
        /// <param name="type">Graph variant</param>
        public AnalysisAxesNeedGraphValues(bool[] need, AnalysisAxesType type) : base(need, type)
        {
        }
        #endregion

        #region IWritable Implementation
        private byte Version
        {
            get { return 1; }
        }
        private short ObjectTypeId
        {
            get { return 12050; }
        }
        /// <summary>
        /// Unlike the legacy containers, this one takes a real entity id so that it can be
        /// referenced.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);
            FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
            return entityId;
        }
        #endregion
        #region ILegacyFormatReadable Implementation

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte version;
            int id;
            bool result = helper.PreRead(out version, out id);
            if (result)
            {
                FastReadContent(reader);
                helper.PostRead();
            }

            return result;
        }

        #endregion

        #region Private Methods
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // The type is written as an enum mapped to the file-format enum, then the count, then
            // the values as an external data block.
            writer.WriteEnumField(entityId, Fields.AnalysisAxesType,
                                  typeof(AnalysisAxesType), typeof(CalroVex.Common.LegacyTriFileFormat.AnalysisAxesType),
                                  (int)Type, TargetFormatFlags.Eav | TargetFormatFlags.Tri);
            int count = TheItems.Count;
            writer.WriteField(entityId, Fields.CountInt32, count, TargetFormatFlags.Eav | TargetFormatFlags.Tri);
            // Each write uses a fresh GUID as the name of the external block, so no two writes
            // share a name.
            writer.WriteExternalDataField(entityId, Fields.BooleanValues, Guid.NewGuid().ToString("n"), TheItems,
                                            (s, w) =>
                                            {
                                                foreach (bool x in TheItems)
                                                {
                                                    w.Write(x);
                                                }
                                            },
                                            TargetFormatFlags.Eav | TargetFormatFlags.Tri);
        }
        private void FastReadContent(BinaryReader reader)
        {
            // This reads the legacy layout: an Int32 type, an Int32 count, and then the booleans.
            Type = (AnalysisAxesType)reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                TheItems[i] = reader.ReadBoolean();
            }
        }
        #endregion
    }

    
    /// <summary>
    /// DEPRECATED class, use new Axis Centric API.
    /// <para>Contains the axis indices used in containers</para>
    /// </summary>
    public static class AnalysisAxis
    {
        #region Public Properties
        /// <summary>
        /// X axis index in containers
        /// </summary>
        public const int X = 0;

        /// <summary>
        /// Y1 axis index in containers
        /// </summary>
        public const int Y = 1;

        /// <summary>
        /// Y1 axis index in containers
        /// </summary>
        public const int Y1 = 1;

        /// <summary>
        /// Y2 axis index in containers
        /// </summary>
        public const int Y2 = 2;

        /// <summary>
        /// Y3 axis index in containers
        /// </summary>
        public const int Y3 = 3;

        /// <summary>
        /// Y4 axis index in containers
        /// </summary>
        public const int Y4 = 4;
        #endregion


        #region Public Fields
        // Maps the axes integer constant value to the equivalent ENUM value to pass in the eavFormat (maps all object Data.
        public static Immutable2.IImmutableDictionary EavFormatMapping = Immutable2.ImmutableDictionary.Create(X, CalroVex.Common.LegacyTriFileFormat.AnalysisAxis.X, Y1, CalroVex.Common.LegacyTriFileFormat.AnalysisAxis.Y1, Y2, CalroVex.Common.LegacyTriFileFormat.AnalysisAxis.Y2, Y3, CalroVex.Common.LegacyTriFileFormat.AnalysisAxis.Y3, Y4, CalroVex.Common.LegacyTriFileFormat.AnalysisAxis.Y4);
        #endregion
    }
}
