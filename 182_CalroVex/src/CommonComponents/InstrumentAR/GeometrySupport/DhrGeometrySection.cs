using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// An ordered list of string items forming one part of DhrGeometryData.
    /// </summary>
    public class DhrGeometrySection : IWritable, ILegacyFormatReadable, ICloneable, IDeepCopyableFrom
    {
        public DhrGeometrySection()
        {
            Items = new List<string>();
        }

        /// <summary>
        /// Copies the item strings into a new list, so later adds to the source do not show here.
        /// </summary>
        public DhrGeometrySection(DhrGeometrySection source)
        {
            Items = new List<string>();
            for (int i = 0; i < source.Count; i++)
            {
                AddItem(source[i]);
            }
        }

        private List<string> Items { get; set; }

        public string this[int index]
        {
            get
            {
                // Allows index == Count, which then throws ArgumentOutOfRangeException from the
                // list.
                CheckParameter.ForOutOfRange(index, 0, Items.Count, nameof(index));
                return Items[index];
            }

            set
            {
                // Only replaces existing items; use AddItem to grow the list. Null values are
                // rejected.
                CheckParameter.ForOutOfRange(index, 0, Items.Count, nameof(index));
                CheckParameter.ForNull(value, nameof(value));
                Items[index] = value;
            }
        }

        public int Count
        {
            get { return Items.Count; }
        }

        public void AddItem(string item)
        {
            Items.Add(item);
        }

        /// <summary>
        /// Read in the content of the section
        /// </summary>
        /// <param name="reader">stream of data to read from</param>
        /// <returns>success or failure</returns>
        private bool FastReadContent(BinaryReader reader)
        {
            // Reads a count followed by that many length-prefixed strings, replacing the current
            // items.
            Items = new List<string>();
            var itemCount = reader.ReadInt32();
            for (int i = 0; i < itemCount; i++)
            {
                string item = reader.ReadString();
                Items.Add(item);
            }

            return true;
        }

        /// <summary>
        /// Write out the content
        /// </summary>
        /// <param name="writer">stream to write to</param>
        /// <param name="entityId">the entity id of the element</param>
        /// <param name="context">application context</param>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            var readBackList = Items;
            var count = readBackList.Count;

            // The count is written separately so the strings can be read back without a
            // terminator.
            writer.WriteField(entityId, Fields.CountInt32, count, TargetFormatFlags.Performance | TargetFormatFlags.Diagnostic);

            writer.WriteExternalDataField(
                entityId,
                Fields.Strings,
                Guid.NewGuid().ToString("n"),
                readBackList,
                (s, w) =>
                {
                    foreach (var item in s)
                    {
                        // BinaryWriter.Write(string) adds a length prefix, which matches
                        // ReadString in FastReadContent; a null item would throw here.
                        w.Write(item);
                    }
                },
                TargetFormatFlags.Performance | TargetFormatFlags.Diagnostic);
        }
        #region IWritable Methods

        /// <summary>
        /// Type id
        /// </summary>
        private short ObjectTypeId => 10794;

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
                canRead = FastReadContent(reader);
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
            DhrGeometrySection clone = new DhrGeometrySection();
            clone.CopyFrom(this);
            return clone;
        }

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, nameof(o));
            var source = o as DhrGeometrySection;
            // Throws unless o is a non-null DhrGeometrySection.
            CheckParameter.ForAsFailure(source, $"{nameof(o)} does not refer to a (non-null) {nameof(DhrGeometrySection)}");

            if (source != null)
            {
                Items = new List<string>();
                for (int i = 0; i < source.Items.Count; i++)
                {
                    // Strings are immutable, so copying the references is enough for an
                    // independent copy.
                    Items.Add(source.Items[i]);
                }
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("DhrGeometrySection count = {0}", Count);
        }
    }
}
