using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// Data about a specific DHR geometry.
    /// </summary>
    public class DhrGeometryData : IWritable, ILegacyFormatReadable, ICloneable, IDeepCopyableFrom
    {
        /// <summary>
        /// Section indices. Sections from RotationalMapSection onward hold mapping data, which
        /// copying can leave out.
        /// </summary>
        public const int InstrumentInformationSection = 0;
        public const int TriosDataSection = 1;
        public const int InstrumentDataSection = 2;
        public const int RotationalMapSection = 3;
        public const int AxialMapSection = 4;

        public const int StressFactorItem = 0;
        public const int StrainFactorItem = 1;

        public const int TrimGapItem = 2;
        public const int GapItem = 3;
        public const int LoadingGapItem = 4;

        public DhrGeometryData()
        {
            Sections = new List<DhrGeometrySection>();
        }

        /// <summary>
        /// Copies sections by value. Without includeMapping, only the sections before
        /// RotationalMapSection are kept.
        /// </summary>
        public DhrGeometryData(DhrGeometryData source, bool includeMapping)
        {
            Sections = new List<DhrGeometrySection>();

            for (int i = 0; i < source.Count; i++)
            {
                // A non-short-circuit OR of two bools; it gives the same result as || here.
                if (i < RotationalMapSection | includeMapping)
                {
                    AddSection(new DhrGeometrySection(source[i]));
                }
            }
        }

        private List<DhrGeometrySection> Sections { get; set; }

        public DhrGeometrySection this[int index]
        {
            get
            {
                // Throws when index is outside 0..Count-1.
                CheckParameter.ForOutOfRange(index, 0, Sections.Count - 1, nameof(index));
                return Sections[index];
            }
        }

        public int Count
        {
            get { return Sections.Count; }
        }

        public DateTime TimeOfMapping { get; set; }

        public bool HasMappingData
        {
            get
            {
                // Reports mapping data only when the rotational map section exists and holds at
                // least one item; axial data alone does not count.
                return Count > RotationalMapSection && Sections[RotationalMapSection].Count > 0;
            }
        }

        public void AddSection(DhrGeometrySection section)
        {
            Sections.Add(section);
        }

        /// <summary>
        /// Set the data from trios on a specific item.
        /// </summary>
        /// <param name="itemIndex">index from StressFactorItem, StrainFactorItem, TrimGapItem, or GapItem</param>
        /// <param name="value">value to put away</param>
        public void SetTriosDataItem(int itemIndex, double value)
        {
            // Values are stored as invariant-culture strings so they read back the same under any
            // locale. The trios section and the item must already exist.
            Sections[TriosDataSection][itemIndex] = value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Get the mapping section from the DHR
        /// </summary>
        /// <param name="dhrData">dhr data to get from</param>
        public void SetAxialMappingSectionFrom(DhrGeometryData dhrData)
        {
            // Shares the section instance with dhrData rather than copying it, so later edits to
            // it show in both objects.
            Sections[AxialMapSection] = dhrData[AxialMapSection];
        }

        /// <summary>
        /// Get the mapping section from the DHR
        /// </summary>
        /// <param name="dhrData">dhr data to get from</param>
        public void SetRotationalMappingSectionFrom(DhrGeometryData dhrData)
        {
            Sections[RotationalMapSection] = dhrData[RotationalMapSection];
        }

        #region IWritable Methods

        /// <summary>
        /// Type id
        /// </summary>
        private short ObjectTypeId => 10793;

        /// <summary>
        /// Read in the object. IWritable method
        /// </summary>
        /// <param name="reader">stream to read from</param>
        /// <param name="log">log to use</param>
        /// <param name="o">object</param>
        /// <returns>success or failure</returns>
        public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

            byte internalVersion;
            int count;
            var canRead = readHelper.PreRead(out internalVersion, out count);

            // proceed to Read the content...
            if (canRead)
            {
                canRead = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return canRead;
        }

        /// <summary>
        /// Write the object. IWritable method
        /// </summary>
        /// <param name="writer">stream to write to</param>
        /// <param name="context">context passed in from the application</param>
        /// <param name="entityIdToUse">optional entity id to use</param>
        /// <param name="elementKeyword">optional custom keyword to override Immutable2.Keyword default.  Null means not overridden.</param>
        /// <returns>null on failure</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        /// <summary>
        /// Read the content
        /// </summary>
        /// <param name="reader">reader</param>
        /// <param name="log">log</param>
        /// <param name="o">optional object</param>
        /// <returns>success or failure</returns>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool retVal = true;

            // Replaces any existing sections, so a failed read leaves only the sections read
            // before the failure.
            Sections = new List<DhrGeometrySection>();

            var itemCount = reader.ReadInt32();
            for (int i = 0; i < itemCount; i++)
            {
                var section = new DhrGeometrySection();
                if (section.Read(reader, log, o))
                {
                    Sections.Add(section);
                }
                else
                {
                    retVal = false;
                    // Stops at the first bad section. Reading still carries on to the timestamp
                    // below, which may then come from the wrong position in the stream.
                    break;
                }
            }

            // Mapping time is stored as DateTime ticks; the Kind is not kept.
            TimeOfMapping = new DateTime(reader.ReadInt64());

            return retVal;
        }

        /// <summary>
        /// Write the content - part of IWritable Write family.
        /// </summary>
        /// <param name="writer">stream to write to</param>
        /// <param name="entityId">the entity id of the element</param>
        /// <param name="context">application context</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var readBackList = Sections;
            var count = readBackList.Count;

            // The count goes only to the legacy format; other formats rebuild the order from
            // PositionInParent.
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                var geometrySectionEntityId = readBackList[i].Write(writer, context);
                // Each section's index is recorded so the sections can be reordered on load.
                writer.WriteField(geometrySectionEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.Performance);
                writer.WriteField(entityId, Fields.GeometrySection, geometrySectionEntityId);
            }

            writer.WriteField(entityId, Fields.Ticks, TimeOfMapping.Ticks, TargetFormatFlags.Performance | TargetFormatFlags.Diagnostic);
        }

        /// <summary>
        /// Version reader/writer uses to read or write content
        /// </summary>
        public byte Version => 1;
        #endregion

        #region class ICloneable Members

        /// <summary>
        /// Clone the object
        /// </summary>
        /// <returns>a new object that has the same content</returns>
        public object Clone()
        {
            DhrGeometryData clone = new DhrGeometryData();
            clone.CopyFrom(this);
            return clone;
        }

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));
            var source = o as DhrGeometryData;
            CheckParameter.ForAsFailure(source, $"{nameof(o)} does not refer to a (non-null) {nameof(DhrGeometryData)}");

            if (source != null)
            {
                Sections = new List<DhrGeometrySection>();
                for (int i = 0; i < source.Sections.Count; i++)
                {
                    // Deep copy: each section is cloned, so editing the clone's items leaves the
                    // source untouched.
                    Sections.Add(source.Sections[i].Clone() as DhrGeometrySection);
                }

                TimeOfMapping = source.TimeOfMapping;
            }
        }
        #endregion

        public override string ToString()
        {
            return string.Format("DhrGeometryData count = {0}", Count);
        }
    }
}
